// Stand-in for Photon's view: marks a networked object; every view here already belongs to the one local machine.
using UnityEngine;

public class PhotonView : MonoBehaviour
{
    public void RequestOwnership()
    {
    }
}
