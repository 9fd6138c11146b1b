// The update server's content: copies Content/waifu3dvr (config, ini, news image) and zips each pack
// (Content/packs/<name>/, the four maids from the template Content/maid.prefab, database_waifuvr with
// the build's Resources/configlocal.txt) into <outFolder>/waifu3dvr/<name>.pk.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Content
{
    /// <summary>
    /// Pack names generated from the maid template. Each becomes a folder in the temporary tree and
    /// so a &lt;name&gt;.pk, alongside whatever folders Content/packs holds.
    /// </summary>
    static readonly string[] Maids = { "kiki", "yumi", "lina", "ayane" };

    public static string Build(string outFolder)
    {
        string src = Path.Combine(AppContext.BaseDirectory, "Content");
        // CreateDirectory returns the folder even if it already exists, and File.Copy with
        // overwrite true lets a rebuild into the same folder replace the earlier files.
        string web = Directory.CreateDirectory(Path.Combine(outFolder, "waifu3dvr")).FullName;
        foreach (string file in Directory.GetFiles(Path.Combine(src, "waifu3dvr")))
            File.Copy(file, Path.Combine(web, Path.GetFileName(file)), true);

        string tmp = Directory.CreateTempSubdirectory("packs").FullName;
        string maid = File.ReadAllText(Path.Combine(src, "maid.prefab"));
        foreach (string name in Maids)
        {
            string dir = Directory.CreateDirectory(Path.Combine(tmp, name)).FullName;
            // Every "kiki" in the template text becomes the pack name, so the kiki pack holds the
            // template unchanged.
            File.WriteAllText(Path.Combine(dir, name + ".prefab"), maid.Replace("kiki", name));
            // Relies on news.png having been copied into web by the loop above; the news image
            // also serves as each maid's avatar.
            File.Copy(Path.Combine(web, "news.png"), Path.Combine(dir, name + "_avatar.png"));
        }
        string db = Directory.CreateDirectory(Path.Combine(tmp, "database_waifuvr")).FullName;
        File.Copy(Path.Combine(AppContext.BaseDirectory, "Resources", "configlocal.txt"), Path.Combine(db, "configlocal.txt"));

        // Hand-made packs from Content/packs are zipped first, then the generated ones. A
        // generated folder with the same name as a hand-made one writes the same .pk path, and
        // WriteAllBytes replaces the earlier file.
        foreach (string dir in Directory.GetDirectories(Path.Combine(src, "packs")).Concat(Directory.GetDirectories(tmp)))
        {
            string pack = Path.GetFileName(dir) + ".pk";
            File.WriteAllBytes(Path.Combine(web, pack), AssetBundle.BuildFromFolder(dir, pack));
        }
        Directory.Delete(tmp, true);
        // Returns the parent of waifu3dvr, which the caller hands to the server.
        return outFolder;
    }
}
