using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BeltaVik
{
    // The obfuscator's string table of BeltaVik. Its text is not in the tree: ResourceCache.tsv holds only
    // the ids whose text the project's own files show; any other id fails with an exception naming it.
    public static class ResourceCache
    {
        private static Dictionary<int, string> metinler;

        public static string GetString(int id)
        {
            if (metinler == null)
                metinler = Oku(typeof(ResourceCache).Assembly.GetManifestResourceStream("BeltaVik.ResourceCache.tsv"));
            string metin;
            if (!metinler.TryGetValue(id, out metin))
                throw new KeyNotFoundException("ResourceCache.GetString(" + id + "): the text of this id is not in the tree");
            return metin;
        }

        // One line an id: id (decimal, or hex after 0x) <TAB> text <TAB> evidence; '#' starts a comment line; \t, \n and \\ stand escaped.
        public static Dictionary<int, string> Oku(Stream stream)
        {
            var sozluk = new Dictionary<int, string>();
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            {
                string satir;
                while ((satir = reader.ReadLine()) != null)
                {
                    if (satir.Length == 0 || satir[0] == '#')
                        continue;
                    string[] parca = satir.Split('\t');
                    sozluk[parca[0].StartsWith("0x") ? Convert.ToInt32(parca[0].Substring(2), 16) : int.Parse(parca[0])] = parca[1].Replace("\\t", "\t").Replace("\\n", "\n").Replace("\\\\", "\\");
                }
            }
            return sozluk;
        }
    }
}
