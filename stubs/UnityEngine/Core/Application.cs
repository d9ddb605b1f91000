// Stands in for the Unity engine's Application (data paths under Engine.DataFolder, URL opening logged).
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = "";
        public static string streamingAssetsPath { get; internal set; } = "";
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static int targetFrameRate { get; set; } = -1;
        public static string version { get { return "1.0"; } }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            Engine.Quit();
        }
    }
}
