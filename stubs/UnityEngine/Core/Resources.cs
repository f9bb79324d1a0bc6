// Stand-in for UnityEngine.Resources (Unity engine): loads text assets from Engine.ResourcesPath and lists all loaded objects.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, TextAsset> Cache = new Dictionary<string, TextAsset>();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        // Only text assets exist outside Unity; any other asset type is not found (null).
        private static Object Load(string path, Type systemTypeInstance)
        {
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) || string.IsNullOrEmpty(Engine.ResourcesPath))
            {
                return null;
            }
            if (Cache.TryGetValue(path, out TextAsset cached))
            {
                return cached;
            }
            string full = Path.Combine(Engine.ResourcesPath, path.Replace('/', Path.DirectorySeparatorChar));
            string directory = Path.GetDirectoryName(full);
            string fileName = Path.GetFileName(full);
            if (!Directory.Exists(directory))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(directory))
            {
                if (Path.GetFileNameWithoutExtension(file) == fileName && !file.EndsWith(".meta", StringComparison.Ordinal))
                {
                    TextAsset asset = new TextAsset(File.ReadAllBytes(file)) { name = fileName };
                    Cache[path] = asset;
                    return asset;
                }
            }
            return null;
        }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return new List<Object>(Engine.FindObjects(type, true, true)).ToArray();
        }

        internal static void ClearCache()
        {
            Cache.Clear();
        }
    }
}
