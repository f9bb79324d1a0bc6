// Stand-in for Unity's message dispatch (Unity engine): finds Awake/Start/Update/... by reflection, cached per type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class Messages
    {
        private sealed class TypeMessages
        {
            internal MethodInfo Awake;
            internal MethodInfo OnEnable;
            internal MethodInfo Start;
            internal MethodInfo Update;
            internal MethodInfo LateUpdate;
            internal MethodInfo OnDisable;
            internal MethodInfo OnDestroy;
        }

        private static readonly Dictionary<Type, TypeMessages> Cache = new Dictionary<Type, TypeMessages>();

        internal Action Awake;
        internal Action OnEnable;
        internal Action Start;
        internal Func<IEnumerator> StartRoutine;
        internal Action Update;
        internal Action LateUpdate;
        internal Action OnDisable;
        internal Action OnDestroy;

        internal static Messages For(MonoBehaviour behaviour)
        {
            Type type = behaviour.GetType();
            TypeMessages tm;
            lock (Cache)
            {
                if (!Cache.TryGetValue(type, out tm))
                {
                    tm = new TypeMessages
                    {
                        Awake = Find(type, "Awake"),
                        OnEnable = Find(type, "OnEnable"),
                        Start = Find(type, "Start"),
                        Update = Find(type, "Update"),
                        LateUpdate = Find(type, "LateUpdate"),
                        OnDisable = Find(type, "OnDisable"),
                        OnDestroy = Find(type, "OnDestroy")
                    };
                    Cache[type] = tm;
                }
            }
            Messages m = new Messages
            {
                Awake = Bind(tm.Awake, behaviour),
                OnEnable = Bind(tm.OnEnable, behaviour),
                Update = Bind(tm.Update, behaviour),
                LateUpdate = Bind(tm.LateUpdate, behaviour),
                OnDisable = Bind(tm.OnDisable, behaviour),
                OnDestroy = Bind(tm.OnDestroy, behaviour)
            };
            if (tm.Start != null)
            {
                if (tm.Start.ReturnType == typeof(IEnumerator))
                {
                    m.StartRoutine = (Func<IEnumerator>)tm.Start.CreateDelegate(typeof(Func<IEnumerator>), behaviour);
                }
                else
                {
                    m.Start = Bind(tm.Start, behaviour);
                }
            }
            return m;
        }

        // The most derived parameterless instance method of that name, at any visibility, below MonoBehaviour.
        private static MethodInfo Find(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name == name && method.GetParameters().Length == 0 && !method.IsGenericMethodDefinition
                        && (method.ReturnType == typeof(void) || (name == "Start" && method.ReturnType == typeof(IEnumerator))))
                    {
                        return method;
                    }
                }
            }
            return null;
        }

        private static Action Bind(MethodInfo method, MonoBehaviour behaviour)
        {
            return method == null ? null : (Action)method.CreateDelegate(typeof(Action), behaviour);
        }
    }
}
