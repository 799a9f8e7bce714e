using System;

namespace TransferLibrary
{
    // tGulf's query steps: the class calls them and no file of the tree holds them. tNippon.transferAl and
    // tSompoJapan.Transfer show the same template (query steps that set the query id, a poll, a download), but not
    // Gulf's pages, so each one stops the job with its name (the README's jobs table lists them).
    public partial class tGulf
    {
        static NotSupportedException Kayip(string adim) => new NotSupportedException("tGulf." + adim + ": no file of the tree holds this step");

        // The steps before the sorguId guard (one of them sets sorguId).
        void koi() => throw Kayip("koi");
        void koj() => throw Kayip("koj");
        void kok() => throw Kayip("kok");
        void kol() => throw Kayip("kol");
        void kom() => throw Kayip("kom");
        void kon() => throw Kayip("kon");
        void koo() => throw Kayip("koo");
        void kop() => throw Kayip("kop");
        void ryw() => throw Kayip("ryw");
        void ryy() => throw Kayip("ryy");
        void ryz() => throw Kayip("ryz");
        void rza() => throw Kayip("rza");
        void rzb() => throw Kayip("rzb");
        void koq() => throw Kayip("koq");
        // True while the report runs; sets excelLink.
        bool ryx() => throw Kayip("ryx");
        // Downloads the report; returns its local path.
        string rzc() => throw Kayip("rzc");
        // Reads the report file into policeler.
        void excelOku(string dosya) => throw Kayip("excelOku(" + dosya + ")");
    }
}
