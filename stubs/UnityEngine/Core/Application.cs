// Stand-in for UnityEngine.Application (Unity engine): data path, version, OpenURL and Quit.
using System;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>Settable by the host.</summary>
        public static string dataPath { get; set; } = Environment.CurrentDirectory;

        /// <summary>Settable by the host.</summary>
        public static string version { get; set; } = "1.0";

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }
}
