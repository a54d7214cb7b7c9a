using UnityEngine;

namespace Assets.Scripts.Core.GameObjectManager
{
    /// <summary>
    /// Helpers for the object tree: child lookup, parenting, positions and loading views from
    /// Resources.
    /// </summary>
    public static class GOManager
    {
        /// <summary>
        /// First object named name under parent, searched depth-first; null if there is none.
        /// </summary>
        public static GameObject GetChildByName(this GameObject parent, string name)
        {
            Transform parentTransform = parent.transform;
            for (int i = 0; i < parentTransform.childCount; i++)
            {
                GameObject child = parentTransform.GetChild(i).gameObject;
                if (child.name == name)
                {
                    return child;
                }

                GameObject found = GetChildByName(child, name);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Puts child under parent; the child keeps its local position.
        /// </summary>
        public static void SetParent(this GameObject parent, GameObject child)
        {
            child.transform.SetParent(parent.transform, false);
        }

        public static void SetActive(GameObject go, bool state)
        {
            go.SetActive(state);
        }

        public static void SetX(this GameObject go, float x)
        {
            Vector3 position = go.transform.localPosition;
            position.x = x;
            go.transform.localPosition = position;
        }

        public static void SetZ(this GameObject go, float z, bool local = false)
        {
            if (local)
            {
                Vector3 localPosition = go.transform.localPosition;
                localPosition.z = z;
                go.transform.localPosition = localPosition;
            }
            else
            {
                Vector3 position = go.transform.position;
                position.z = z;
                go.transform.position = position;
            }
        }

        public static void SetPosition(this GameObject go, Vector3 position, bool local = false)
        {
            if (local)
            {
                go.transform.localPosition = position;
            }
            else
            {
                go.transform.position = position;
            }
        }

        /// <summary>
        /// Offset from a to b (b minus a), in world space.
        /// </summary>
        public static Vector3 Distance(GameObject a, GameObject b)
        {
            return b.transform.position - a.transform.position;
        }

        /// <summary>
        /// The Resources prefab itself, as a template: it is not placed in the scene.
        /// </summary>
        public static GameObject Load(string path)
        {
            return Resources.Load(path) as GameObject;
        }

        /// <summary>
        /// An active copy of the Resources prefab, placed in the scene.
        /// </summary>
        public static GameObject LoadFromResources(string path)
        {
            return Instantiate(Load(path));
        }

        /// <summary>
        /// An active copy of template in the scene, under the template's own name.
        /// </summary>
        public static GameObject Instantiate(GameObject template)
        {
            GameObject copy = Object.Instantiate(template);
            copy.name = template.name;
            copy.SetActive(true);
            return copy;
        }

        public static void Destroy(GameObject go)
        {
            Object.Destroy(go);
        }

        /// <summary>
        /// The z that keeps lower objects in front: the world y over 1000.
        /// </summary>
        public static float FixZIndex(Transform transform)
        {
            return transform.position.y / 1000f;
        }
    }
}
