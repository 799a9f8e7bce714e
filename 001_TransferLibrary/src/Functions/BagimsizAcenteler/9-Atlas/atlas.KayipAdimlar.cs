using System;

namespace TransferLibrary
{
    // tAtlas's report steps: the class calls them and no file of the tree holds them, nor shows what they send or
    // read, so each one stops the job with its name (the README's jobs table lists them).
    public partial class tAtlas
    {
        static NotSupportedException Kayip(string adim) => new NotSupportedException("tAtlas." + adim + ": no file of the tree holds this step");

        void customReport() => throw Kayip("customReport");
        void coliteReport() => throw Kayip("coliteReport");
        void customReport1() => throw Kayip("customReport1");
        void coliteReport2() => throw Kayip("coliteReport2");
        void customReport11() => throw Kayip("customReport11");
        void coliteReport3() => throw Kayip("coliteReport3");
        void report1() => throw Kayip("report1");
        void report2() => throw Kayip("report2");
        // Reads a local report file into _policeListesi.
        void excelOku(string dosya) => throw Kayip("excelOku(" + dosya + ")");
    }
}
