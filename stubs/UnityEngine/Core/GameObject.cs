// Stand-in for UnityEngine.GameObject (Unity engine): a node of the object tree holding components, active state and layer.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal SceneData sceneData;
        internal Transform transformComponent;
        private bool activeSelfValue = true;

        public GameObject(string name)
        {
            this.name = name;
            sceneData = Engine.SceneForNewObject();
            Engine.RegisterGameObject(this);
            transformComponent = new Transform();
            AttachComponent(transformComponent);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, SceneData scene)
        {
            this.name = name;
            sceneData = scene;
            Engine.RegisterGameObject(this);
            transformComponent = new Transform();
            AttachComponent(transformComponent);
        }

        public Transform transform => transformComponent;

        public GameObject gameObject => this;

        public int layer { get; set; }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelfValue)
                {
                    return false;
                }
                Transform parent = transformComponent.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        // The scene of the tree's root object; null for a prefab.
        internal SceneData SceneOfRoot()
        {
            Transform t = transformComponent;
            while (t.parentTransform != null)
            {
                t = t.parentTransform;
            }
            return t.gameObject.sceneData;
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
            {
                return;
            }
            activeSelfValue = value;
            Engine.SyncTree(this);
        }

        internal void SetActiveSilently(bool value)
        {
            activeSelfValue = value;
        }

        internal void AttachComponent(Component component)
        {
            component.gameObjectRef = this;
            components.Add(component);
        }

        public Component AddComponent(Type componentType)
        {
            return Engine.AddComponent(this, componentType, true);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.isDestroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (!c.isDestroyed && c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        private void CollectOwn<T>(List<T> result)
        {
            foreach (Component c in components)
            {
                if (!c.isDestroyed && c is T t)
                {
                    result.Add(t);
                }
            }
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        // The object itself is always searched; children only when active themselves (or includeInactive), as Unity documents.
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in transformComponent.children)
            {
                if (!includeInactive && !child.gameObject.activeSelf)
                {
                    continue;
                }
                T found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> result = new List<T>();
            CollectInChildren(result, includeInactive);
            return result.ToArray();
        }

        private void CollectInChildren<T>(List<T> result, bool includeInactive)
        {
            CollectOwn(result);
            foreach (Transform child in transformComponent.children)
            {
                if (includeInactive || child.gameObject.activeSelf)
                {
                    child.gameObject.CollectInChildren(result, includeInactive);
                }
            }
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = transformComponent; t != null; t = t.parentTransform)
            {
                if (includeInactive || t.gameObject.activeInHierarchy)
                {
                    T found = t.gameObject.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return default;
        }

    }
}
