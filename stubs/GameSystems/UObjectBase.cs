// Stand-in for a usable object of the level: a plain component with no behaviour.
using UnityEngine;

namespace Assets.Scripts.SceneObjects
{
    public class UObjectBase : MonoBehaviour
    {
    }
}
