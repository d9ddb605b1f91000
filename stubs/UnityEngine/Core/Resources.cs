// Stands in for the Unity engine's Resources and TextAsset: prefabs registered with Engine.RegisterPrefab,
// else a data file under Engine.ResourcesFolder read as a TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] data;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            data = Encoding.UTF8.GetBytes(text ?? "");
        }

        internal TextAsset(byte[] bytes, string name)
        {
            data = bytes;
            this.name = name;
        }

        public string text { get { return Encoding.UTF8.GetString(data); } }

        public byte[] bytes { get { return data; } }

        public override string ToString()
        {
            return text;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Only these four extensions load here, tried in this order; Unity also imports other text
        /// files, such as .xml or .yaml, as TextAssets.
        /// </summary>
        static readonly string[] extensions = { ".json", ".txt", ".bytes", ".csv" };

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object found;
            if (Engine.prefabs.TryGetValue(path, out found) && Object.IsAlive(found))
                return Fit(found, systemTypeInstance);
            string folder = Engine.ResourcesFolder;
            if (folder == null)
                return null;
            foreach (string ext in extensions)
            {
                string file = Path.Combine(folder, path + ext);
                if (File.Exists(file))
                    return Fit(new TextAsset(File.ReadAllBytes(file), Path.GetFileName(path)), systemTypeInstance);
            }
            return null;
        }

        // A GameObject asked for as one of its components gives the component, as in the engine.
        static Object Fit(Object found, Type type)
        {
            if (type.IsInstanceOfType(found))
                return found;
            GameObject go = found as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type))
                return go.GetComponent(type);
            return null;
        }
    }
}
