// Stand-in for UnityEngine.Component (Unity engine): something attached to a GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectRef;

        public GameObject gameObject => gameObjectRef;

        public Transform transform => gameObjectRef?.transformComponent;

        internal override string GetObjectName() => gameObjectRef != null ? gameObjectRef.name : base.GetObjectName();

        internal override void SetObjectName(string value)
        {
            if (gameObjectRef != null)
            {
                gameObjectRef.name = value;
            }
            else
            {
                base.SetObjectName(value);
            }
        }

        public bool CompareTag(string tag) => gameObjectRef.tag == tag;

        public T GetComponent<T>() => gameObjectRef.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObjectRef.GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => gameObjectRef.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>() => gameObjectRef.GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObjectRef.GetComponentsInChildren<T>(includeInactive);

        public T GetComponentInParent<T>() => gameObjectRef.GetComponentInParent<T>(false);
    }
}
