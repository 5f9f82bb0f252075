// Stand-in for Unity's Resources: the files under the Resources folder beside the running
// assembly, named without their extension. Text files become TextAsset, .png Sprite, .wav
// AudioClip; each file is read once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        private static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static Object Load(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir))
                return null;
            foreach (string file in Directory.GetFiles(dir))
            {
                if (Path.GetFileNameWithoutExtension(file) == name)
                {
                    Object asset = LoadFile(file);
                    if (asset != null)
                        return asset;
                }
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            // The first same-named file that loads is cast, so a wrong type gives null even if
            // another file of that name has the type; Unity's Load<T> picks the asset by type.
            return Load(path) as T;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> found = new List<T>();
            string dir = Path.Combine(Root, path);
            if (Directory.Exists(dir))
            {
                string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    if (LoadFile(file) is T asset)
                        found.Add(asset);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// The asset is loaded before returning and the request starts done, unlike Unity, which
        /// loads in the background over later frames.
        /// </summary>
        public static ResourceRequest LoadAsync(string path)
        {
            return new ResourceRequest(Load(path));
        }

        private static Object LoadFile(string file)
        {
            if (loaded.TryGetValue(file, out Object asset))
                return asset;
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".json":
                case ".txt":
                case ".csv":
                    asset = new TextAsset(File.ReadAllText(file, Encoding.UTF8));
                    break;
                case ".png":
                    asset = Sprite.FromPng(File.ReadAllBytes(file));
                    break;
                case ".wav":
                    asset = AudioClip.FromWav(File.ReadAllBytes(file));
                    break;
                // Other formats that Unity imports, such as .jpg or .mp3, are skipped, so no asset
                // is made for them.
                default:
                    return null;
            }
            asset.name = name;
            loaded[file] = asset;
            return asset;
        }
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        internal ResourceRequest(Object asset)
        {
            this.asset = asset;
            isDone = true;
        }

        public Object asset { get; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public class Sprite : Object
    {
        public Rect textureRect { get; private set; }

        // Width and height are read from the PNG header (IHDR).
        internal static Sprite FromPng(byte[] data)
        {
            int width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            int height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return new Sprite { textureRect = new Rect(0, 0, width, height) };
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        // The length is the size of the data chunk over the byte rate of the fmt chunk.
        internal static AudioClip FromWav(byte[] data)
        {
            int byteRate = BitConverter.ToInt32(data, 28);
            int pos = 12;
            int dataSize = 0;
            while (pos + 8 <= data.Length)
            {
                int size = BitConverter.ToInt32(data, pos + 4);
                if (Encoding.ASCII.GetString(data, pos, 4) == "data")
                {
                    dataSize = size;
                    break;
                }
                pos += 8 + size + (size & 1);
            }
            return new AudioClip { length = byteRate > 0 ? (float)dataSize / byteRate : 0f };
        }
    }
}
