using System;

namespace TransferLibrary
{
    // tNippon's members that the class calls and no file of the tree holds. The three fields keep what the old SFS
    // steps pass on (the time stamp, the SFS session, the download form); the steps below have no body anywhere and
    // no file shows what they send or read, so each one stops the job with its name (the README's jobs table lists
    // them).
    public partial class tNippon
    {
        private string nav = string.Empty, naw = string.Empty, nay = string.Empty;

        static NotSupportedException Kayip(string adim) => new NotSupportedException("tNippon." + adim + ": no file of the tree holds this step");

        // Reads the export or a local file into cekilenPoliceler.
        void excelOku(string dosya) => throw Kayip("excelOku(" + dosya + ")");
        // The query steps per date window (one sets sorguSonucu), the poll and the download.
        void scg() => throw Kayip("scg");
        void sci() => throw Kayip("sci");
        void nbe() => throw Kayip("nbe");
        void nbg() => throw Kayip("nbg");
        void nbh() => throw Kayip("nbh");
        void nbi() => throw Kayip("nbi");
        void nbj() => throw Kayip("nbj");
        void nbk() => throw Kayip("nbk");
        void nbl() => throw Kayip("nbl");
        void nbm() => throw Kayip("nbm");
        void nbn() => throw Kayip("nbn");
        bool scf() => throw Kayip("scf");
        string scj() => throw Kayip("scj");
        // The old SFS portal's login chain.
        void HavuzEkle() => throw Kayip("HavuzEkle");
        void Cok() => throw Kayip("Cok");
        void Login1() => throw Kayip("Login1");
        void Login2() => throw Kayip("Login2");
        void Login4() => throw Kayip("Login4");
        void Login6() => throw Kayip("Login6");
        void Ana() => throw Kayip("Ana");
    }
}
