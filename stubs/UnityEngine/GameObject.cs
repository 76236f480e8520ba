// Stands in for the Unity engine, which no registry serves: only what src/ and example/ call.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An object of the scene: a name, an active flag and its components, the first of which is
    /// its Transform.
    /// </summary>
    public class GameObject : Object
    {
        private List<Component> components = new List<Component>();
        private Transform ownTransform;
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = AddComponent<Transform>();
        }

        public Transform transform
        {
            get
            {
                return ownTransform;
            }
        }

        public bool activeSelf
        {
            get
            {
                return active;
            }
        }

        /// <summary>
        /// Shown on screen: active, and so is every parent.
        /// </summary>
        public bool activeInHierarchy
        {
            get
            {
                return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
            }
        }

        internal List<Component> Components
        {
            get
            {
                return components;
            }
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    return (T)component;
                }
            }

            return null;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        private GameObject owner;

        public GameObject gameObject
        {
            get
            {
                return owner;
            }
            internal set
            {
                owner = value;
            }
        }

        /// <summary>
        /// A component goes by the name of its object.
        /// </summary>
        public override string name
        {
            get
            {
                return owner.name;
            }
            set
            {
                owner.name = value;
            }
        }

        public T GetComponent<T>() where T : Component
        {
            return owner.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
    }

    /// <summary>
    /// Place in the tree: the parent and the ordered children, which foreach goes over.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        private List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        /// <summary>
        /// Setting it makes the object the new parent's last child.
        /// </summary>
        public Transform parent
        {
            get
            {
                return parentTransform;
            }
            set
            {
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }

                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
            }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string childName)
        {
            foreach (Transform child in children)
            {
                if (child.name == childName)
                {
                    return child;
                }
            }

            return null;
        }

        public void SetAsLastSibling()
        {
            // Setting the parent again moves this object to the end of its children.
            parent = parentTransform;
        }

        public IEnumerator GetEnumerator()
        {
            return children.GetEnumerator();
        }
    }
}
