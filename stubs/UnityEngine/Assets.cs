// Stand-in for Unity's engine: TextAsset, Texture2D, Sprite, Resources and AssetBundle (a pack is a zip of asset files).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] _bytes;
        internal TextAsset(byte[] bytes) { _bytes = bytes; }
        public byte[] bytes { get { return _bytes; } }
        public string text { get { return Asset.Utf8(_bytes); } }
    }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        // size from the PNG header; anything else gives Unity's 8x8 placeholder size
        internal Texture2D(byte[] png)
        {
            width = height = 8;
            if (png != null && png.Length >= 24 && png[1] == 'P' && png[2] == 'N' && png[3] == 'G')
            {
                width = (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19];
                height = (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23];
            }
        }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // Only the texture's name is kept; the rect and pivot are ignored.
            return new Sprite { name = texture.name };
        }
    }

    internal static class Asset
    {
        internal static string Utf8(byte[] b)
        {
            int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(b, skip, b.Length - skip);
        }

        // .png -> Texture2D, .prefab -> GameObject asset, anything else -> TextAsset
        internal static Type TypeOf(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            return ext == ".png" ? typeof(Texture2D) : ext == ".prefab" ? typeof(GameObject) : typeof(TextAsset);
        }

        internal static Object Make(string file, byte[] bytes)
        {
            Type t = TypeOf(file);
            Object o = t == typeof(Texture2D) ? new Texture2D(bytes) : t == typeof(GameObject) ? Prefab.Load(Utf8(bytes)) : (Object)new TextAsset(bytes);
            o.name = Path.GetFileNameWithoutExtension(file);
            return o;
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            // Assets are read from a Resources folder beside the program, where Unity loads them
            // from the built game data.
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            foreach (string f in Directory.GetFiles(dir, name + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(f) == name && typeof(T).IsAssignableFrom(Asset.TypeOf(f)))
                    return (T)Asset.Make(f, File.ReadAllBytes(f));
            }
            return null;
        }
    }

    public class AssetBundle : Object
    {
        private Dictionary<string, byte[]> _entries = new Dictionary<string, byte[]>();
        private readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        /// <summary>
        /// Reads a zip that holds a ".bundlename" entry, not Unity's bundle format. Any other
        /// input, and a zip without that entry, gives null.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            if (binary == null) return null;
            AssetBundle bundle = new AssetBundle();
            try
            {
                using (ZipArchive zip = new ZipArchive(new MemoryStream(binary), ZipArchiveMode.Read))
                {
                    foreach (ZipArchiveEntry e in zip.Entries)
                    {
                        MemoryStream ms = new MemoryStream();
                        using (Stream s = e.Open()) s.CopyTo(ms);
                        bundle._entries[e.Name] = ms.ToArray();
                    }
                }
            }
            catch (InvalidDataException)
            {
                return null;
            }
            byte[] own;
            if (!bundle._entries.TryGetValue(".bundlename", out own)) return null;
            bundle._entries.Remove(".bundlename");
            bundle.name = Asset.Utf8(own).Trim();
            return bundle;
        }

        private string Find(string assetName, Type type)
        {
            foreach (string e in _entries.Keys)
            {
                if (string.Equals(Path.GetFileNameWithoutExtension(e), assetName, StringComparison.OrdinalIgnoreCase)
                    && type.IsAssignableFrom(Asset.TypeOf(e)))
                    return e;
            }
            return null;
        }

        public bool Contains(string name) { return Find(name, typeof(Object)) != null; }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

        private Object LoadAsset(string name, Type type)
        {
            string e = Find(name, type);
            if (e == null) return null;
            Object o;
            if (!_loaded.TryGetValue(e, out o)) _loaded[e] = o = Asset.Make(e, _entries[e]);
            return o;
        }

        /// <summary>
        /// The flag is ignored: objects already handed out stay usable either way, where Unity
        /// destroys them when it is true.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            _entries = new Dictionary<string, byte[]>();
            _loaded.Clear();
        }

        // for the host: packs every file of the folder (recursively) under its file name, plus ".bundlename"
        public static byte[] BuildFromFolder(string folder, string bundleName)
        {
            MemoryStream ms = new MemoryStream();
            using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
            {
                string[] files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string f in files)
                {
                    using (Stream s = zip.CreateEntry(Path.GetFileName(f)).Open()) s.Write(File.ReadAllBytes(f));
                }
                using (Stream s = zip.CreateEntry(".bundlename").Open()) s.Write(Encoding.UTF8.GetBytes(bundleName));
            }
            return ms.ToArray();
        }
    }
}
