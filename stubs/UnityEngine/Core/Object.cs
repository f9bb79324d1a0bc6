// Stand-in for UnityEngine.Object (Unity engine): base of engine objects: name, destroyed-equals-null, Destroy, Instantiate, Find.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool isDestroyed;

        public string name
        {
            get => GetObjectName();
            set => SetObjectName(value);
        }

        internal virtual string GetObjectName() => objectName;

        internal virtual void SetObjectName(string value)
        {
            objectName = value;
        }

        public static implicit operator bool(Object exists) => IsAlive(exists);

        internal static bool IsAlive(Object o) => !ReferenceEquals(o, null) && !o.isDestroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = !IsAlive(x);
            bool yNull = !IsAlive(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (!IsAlive(obj))
            {
                return;
            }
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsAlive(obj))
            {
                return;
            }
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!IsAlive(go))
            {
                return;
            }
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad('" + go.name + "') is skipped: the object has a parent, and only whole trees are kept.");
                return;
            }
            if (go.sceneData != null)
            {
                go.sceneData = Engine.DontDestroyScene;
            }
        }

        // Objects that are neither GameObjects nor Components are copied member by member.
        internal virtual Object CloneObject() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original, null, false, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Engine.Instantiate(original, parent, false, position, rotation);
        }

        // The newest one: a loaded scene's own object before one kept from an earlier scene (the boot scene's fade canvas).
        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)Engine.FindObjects(typeof(T), false, false).LastOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object o in Engine.FindObjects(typeof(T), false, false))
            {
                result.Add((T)o);
            }
            return result.ToArray();
        }

    }
}
