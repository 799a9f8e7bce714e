using System.IO;

namespace TransferLibrary
{
    // The stream-to-file copy that tTurkiye and tSompoJapan hold as members, for the classes that call it without
    // holding it (tNippon, tQuick, tMagdeburger: `using static TransferLibrary.Dosyalar;`).
    public static class Dosyalar
    {
        public static void CopyStreamFile(Stream stream, string destPath)
        {
            using (var dosya = new FileStream(destPath, FileMode.Create, FileAccess.Write))
            {
                stream.CopyTo(dosya);
            }
        }
    }
}
