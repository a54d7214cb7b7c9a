// Stand-in for the tk2d 2D toolkit: plain components. A text mesh draws the text it last committed (or the text
// its view was made with); the host's `screen` command lists what is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text = string.Empty;
    public Color color = Color.white;

    private string drawn;

    public string DrawnText
    {
        get { return drawn ?? text; }
    }

    public void Commit()
    {
        drawn = text;
    }
}

public class tk2dSprite : MonoBehaviour
{
    public Color color = Color.white;
}

public class tk2dClippedSprite : MonoBehaviour
{
    public Color color = Color.white;
    public Rect ClipRect = new Rect(0, 0, 1, 1);
}

public class tk2dCamera : MonoBehaviour
{
    public float ZoomFactor = 1f;
}
