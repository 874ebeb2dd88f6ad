// Stand-in for the Unity engine's Resources: a file under the Resources folder copied beside the
// build (Resources/<path>.json or .txt) loads as a TextAsset; any other path is a prefab, which the
// stand-in answers with a blank placeholder, one per path.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();

        /// <summary>Stand-in only: the Resources folder (beside the build by default).</summary>
        public static string Root = Path.Combine(System.AppContext.BaseDirectory, "Resources");

        /// <summary>Stand-in only: paths of assets the project lacks, answered with null.</summary>
        public static readonly HashSet<string> Absent = new HashSet<string>();

        public static Object Load(string path)
        {
            if (Absent.Contains(path)) return null;
            TextAsset text = LoadText(path);
            if (text != null) return text;
            if (!s_prefabs.TryGetValue(path, out GameObject prefab) || prefab == null)
                s_prefabs[path] = prefab = new GameObject(Path.GetFileName(path), null, true, true);
            return prefab;
        }

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset)) return Absent.Contains(path) ? null : LoadText(path) as T;
            return Load(path) as T;
        }

        static TextAsset LoadText(string path)
        {
            foreach (string ext in new[] { ".json", ".txt", ".bytes" })
            {
                string file = Path.Combine(Root, path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }
    }
}
