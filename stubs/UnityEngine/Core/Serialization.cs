// Stand-in for Unity's serialized-field copy used by Instantiate (Unity engine): which fields Unity keeps and how they are copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // Script fields are copied when public or [SerializeField] (not static/const/readonly/[NonSerialized]).
    // Fields of the stand-in engine's own types are copied at any visibility, readonly too, unless [NonSerialized];
    // there delegates are copied too, rebound to the copy when their target is inside the tree. Lists, arrays and
    // [Serializable] objects are deep-copied; references to objects inside the copied tree point at
    // the copies; fields of other types (Dictionary, interfaces, delegates...) keep the new instance's value.
    internal static class Serialization
    {
        private const int MaxDepth = 10;
        private static readonly Assembly EngineAssembly = typeof(Object).Assembly;
        private static readonly Dictionary<Type, FieldInfo[]> FieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static void CopyComponent(Component source, Component target, Dictionary<Object, Object> map)
        {
            if (source is Behaviour sb)
            {
                ((Behaviour)target).enabledValue = sb.enabledValue;
            }
            CopyFields(source, target, map, 0);
        }

        private static FieldInfo[] SerializedFields(Type type)
        {
            lock (FieldCache)
            {
                if (FieldCache.TryGetValue(type, out FieldInfo[] cached))
                {
                    return cached;
                }
                List<FieldInfo> fields = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                    && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ValueType); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        bool engineType = t.Assembly == EngineAssembly;
                        if ((f.IsInitOnly && !engineType) || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
                        {
                            continue;
                        }
                        if (!engineType && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                        {
                            continue;
                        }
                        if (IsSerializable(f.FieldType, true, engineType))
                        {
                            fields.Add(f);
                        }
                    }
                }
                cached = fields.ToArray();
                FieldCache[type] = cached;
                return cached;
            }
        }

        private static bool IsSerializable(Type t, bool allowCollections, bool engineField)
        {
            if (typeof(Delegate).IsAssignableFrom(t))
            {
                return engineField;
            }
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return allowCollections && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false, engineField);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return allowCollections && IsSerializable(t.GetGenericArguments()[0], false, engineField);
            }
            if (t.IsInterface || t.IsAbstract || t.IsPointer || t == typeof(object))
            {
                return false;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Nullable<>))
            {
                return false;
            }
            if (t.Assembly == EngineAssembly)
            {
                return true;
            }
            if (t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal)))
            {
                return false;
            }
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static readonly Dictionary<Type, bool> ReferenceCache = new Dictionary<Type, bool>();

        private static bool ContainsReferences(Type t)
        {
            lock (ReferenceCache)
            {
                if (!ReferenceCache.TryGetValue(t, out bool result))
                {
                    MethodInfo method = typeof(RuntimeHelpers).GetMethod(nameof(RuntimeHelpers.IsReferenceOrContainsReferences)).MakeGenericMethod(t);
                    result = (bool)method.Invoke(null, null);
                    ReferenceCache[t] = result;
                }
                return result;
            }
        }

        // Listeners on objects inside the copied tree are bound to the copies (like Unity's persistent calls).
        private static Delegate CopyDelegate(Delegate d, Dictionary<Object, Object> map)
        {
            Delegate result = null;
            foreach (Delegate call in d.GetInvocationList())
            {
                Delegate copy = call;
                if (call.Target is Object target && map.TryGetValue(target, out Object mapped))
                {
                    copy = Delegate.CreateDelegate(call.GetType(), mapped, call.Method);
                }
                result = Delegate.Combine(result, copy);
            }
            return result;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType()))
            {
                f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object copy) ? copy : o;
            }
            if (value is Delegate d)
            {
                return CopyDelegate(d, map);
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string)
            {
                return value;
            }
            if (t.IsValueType && !ContainsReferences(t))
            {
                return value;
            }
            if (depth >= MaxDepth)
            {
                return null;
            }
            if (value is Array array)
            {
                Array copyArray = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copyArray.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                }
                return copyArray;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copyList = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    copyList.Add(CopyValue(item, map, depth + 1));
                }
                return copyList;
            }
            object result = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                ? RuntimeHelpers.GetUninitializedObject(t)
                : Activator.CreateInstance(t, true);
            if (t.IsValueType)
            {
                // Unserialized struct fields keep their values.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    f.SetValue(result, f.GetValue(value));
                }
            }
            CopyFields(value, result, map, depth + 1);
            return result;
        }
    }
}
