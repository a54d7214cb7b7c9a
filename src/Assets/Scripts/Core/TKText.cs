using Assets.Scripts.Core.GameObjectManager;
using UnityEngine;

namespace Assets.Scripts.Core
{
    /// <summary>
    /// A text of a view: the tk2dTextMesh on the object itself, or on its child "Label" (and,
    /// with a shadow, its child "LabelShadow").
    /// </summary>
    public class TKText
    {
        private tk2dTextMesh _label;
        private tk2dTextMesh _shadow;

        public TKText(GameObject go, bool shadow)
        {
            _label = go.GetComponent<tk2dTextMesh>();
            if (_label == null)
            {
                _label = go.GetChildByName("Label").GetComponent<tk2dTextMesh>();
            }

            if (shadow)
            {
                GameObject shadowGo = go.GetChildByName("LabelShadow");
                if (shadowGo != null)
                {
                    _shadow = shadowGo.GetComponent<tk2dTextMesh>();
                }
            }
        }

        public void SetText(string text)
        {
            _label.text = text;
            _label.Commit();
            if (_shadow != null)
            {
                _shadow.text = text;
                _shadow.Commit();
            }
        }
    }
}
