// Stand-in for the Unity engine's UnityEngine.SceneManagement.SceneManager. Scenes are not written:
// the host registers a builder per scene name. LoadScene ends the frame, destroys every root not kept
// by DontDestroyOnLoad, then runs the scene's builder.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> s_builders = new Dictionary<string, Action>();
        static string s_pending;
        static string s_active = "";

        /// <summary>Stand-in only: the host's builder for a scene.</summary>
        public static void Register(string name, Action build) { s_builders[name] = build; }

        public static Scene GetActiveScene() { return new Scene { name = s_active }; }

        public static void LoadScene(string sceneName) { s_pending = sceneName; }

        internal static void LoadPending()
        {
            if (s_pending == null) return;
            string name = s_pending;
            s_pending = null;
            if (!s_builders.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
            foreach (GameObject root in Engine.GetRoots())
                if (!root.m_isKept) Engine.DestroyNow(root);
            s_active = name;
            s_builders[name]();
        }

        internal static void Reset() { s_pending = null; s_active = ""; }
    }
}
