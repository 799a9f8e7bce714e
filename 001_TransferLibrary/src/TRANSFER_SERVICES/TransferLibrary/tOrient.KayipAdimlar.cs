using System;

namespace TransferLibrary
{
    // tOrient's members that the class calls and no file of the tree holds. DovizTipi is written from its use (a
    // currency's name and value, sent as <symbol_degerler> and <exch_deger>); the report steps below have no body
    // anywhere and no file shows what they send or read, so each one stops the job with its name (the README's jobs
    // table lists them).
    public partial class tOrient
    {
        public class DovizTipi
        {
            public string isim, deger;
        }

        static NotSupportedException Kayip(string adim) => new NotSupportedException("tOrient." + adim + ": no file of the tree holds this step");

        // Opens the asistan report page; must fill bolge (bolge[0] is sent as <bolge_id>).
        void customReport() => throw Kayip("customReport");
        // Fills dovizler.
        void dovizYukle() => throw Kayip("dovizYukle");
        // Prepares the report for one currency.
        void customReport1(string isim, string deger) => throw Kayip("customReport1(" + isim + ", " + deger + ")");
        // Reads a local report file into havuz.
        void excelOku(string dosya) => throw Kayip("excelOku(" + dosya + ")");
    }
}
