// Stands in for the Unity engine, which no registry serves: only what src/ and example/ call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Base of all that the engine holds. Destroy is deferred until the frame ends, as in Unity.
    /// </summary>
    public class Object
    {
        private static List<GameObject> destroyed = new List<GameObject>();
        private string objectName;

        public virtual string name
        {
            get
            {
                return objectName;
            }
            set
            {
                objectName = value;
            }
        }

        public static void Destroy(GameObject obj)
        {
            destroyed.Add(obj);
        }

        /// <summary>
        /// The end of a frame, called by the player: what was destroyed leaves the scene.
        /// </summary>
        public static void RemoveDestroyed()
        {
            foreach (GameObject obj in destroyed)
            {
                obj.transform.parent = null;
            }

            destroyed.Clear();
        }

        /// <summary>
        /// Copies the object with its children and their components, as the parent's last child.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            foreach (Component component in original.Components)
            {
                if (!(component is Transform))
                {
                    Component clone = (Component)component.MemberwiseClone();
                    clone.gameObject = copy;
                    copy.Components.Add(clone);
                }
            }

            copy.transform.parent = parent;
            foreach (Transform child in original.transform)
            {
                Instantiate(child.gameObject, copy.transform);
            }

            return copy;
        }
    }

    public class ScriptableObject : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        private string content;

        public TextAsset(string text)
        {
            content = text;
        }

        public string text
        {
            get
            {
                return content;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        private string assetFileName;
        private string assetMenuName;
        private int menuOrder;

        public string fileName
        {
            get
            {
                return assetFileName;
            }
            set
            {
                assetFileName = value;
            }
        }

        public string menuName
        {
            get
            {
                return assetMenuName;
            }
            set
            {
                assetMenuName = value;
            }
        }

        public int order
        {
            get
            {
                return menuOrder;
            }
            set
            {
                menuOrder = value;
            }
        }
    }
}
