using System.Collections.Generic;
using BeltaVik;

namespace TransferLibrary
{
    // The obfuscator's string tables (dz.ctf and ProjectData.Decode are one table, Transfer.nwu another with hex ids, Dil.Get
    // tNippon's with small ids).
    // Their text is not in the tree: StringTable.tsv holds only the ids whose text the project's own files show,
    // with the evidence; any other id fails with an exception naming it.
    internal static class StringTable
    {
        private static Dictionary<int, string> metinler;

        public static string Metin(string tablo, int id)
        {
            if (metinler == null)
                metinler = ResourceCache.Oku(typeof(StringTable).Assembly.GetManifestResourceStream("TransferLibrary.StringTable.tsv"));
            string metin;
            if (!metinler.TryGetValue(id, out metin))
                throw new KeyNotFoundException(tablo + "(" + id + "): the text of this id is not in the tree");
            return metin;
        }
    }

    public static class dz
    {
        public static string ctf(int id)
        {
            return StringTable.Metin("dz.ctf", id);
        }
    }

    public static class ProjectData
    {
        public static string Decode(int id)
        {
            return StringTable.Metin("ProjectData.Decode", id);
        }
    }

    public static class Transfer
    {
        public static string nwu(int id)
        {
            return StringTable.Metin("Transfer.nwu", id);
        }
    }

    public static class Dil
    {
        public static string Get(int id)
        {
            return StringTable.Metin("Dil.Get", id);
        }
    }
}
