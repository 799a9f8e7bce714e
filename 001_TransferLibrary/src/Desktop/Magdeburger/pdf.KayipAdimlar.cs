using System;

namespace TransferLibrary
{
    // tMagdeburger's members that the class calls and no file of the tree holds. lxn and lxq keep the offer number
    // and the document id that the PDF steps cut and pass on; the steps below have no body anywhere and no file shows
    // what they send or read, so each one stops the job with its name (the README's jobs table lists them).
    public partial class tMagdeburger
    {
        private string lxn = string.Empty, lxq = string.Empty;

        static NotSupportedException Kayip(string adim) => new NotSupportedException("tMagdeburger." + adim + ": no file of the tree holds this step");

        // The start page after the login (tQuick's nyt).
        void lxs() => throw Kayip("lxs");
        // The report steps after OpenSessionStep3 (tQuick's kosul5..kosul21), the poll and the report's address.
        void lxx() => throw Kayip("lxx");
        void lxy() => throw Kayip("lxy");
        void lya() => throw Kayip("lya");
        void lyb() => throw Kayip("lyb");
        void lyd() => throw Kayip("lyd");
        void lye() => throw Kayip("lye");
        void lyf() => throw Kayip("lyf");
        void lyg() => throw Kayip("lyg");
        void lyh() => throw Kayip("lyh");
        void lyi() => throw Kayip("lyi");
        void lyj() => throw Kayip("lyj");
        void lyk() => throw Kayip("lyk");
        void lyl() => throw Kayip("lyl");
        void lym() => throw Kayip("lym");
        void lyn() => throw Kayip("lyn");
        void lyo() => throw Kayip("lyo");
        void lyp() => throw Kayip("lyp");
        bool rzy() => throw Kayip("rzy");
        string lyq() => throw Kayip("lyq");
        // Reads the report or a local Excel file into transferPolicies.
        void excelOku(string dosya) => throw Kayip("excelOku(" + dosya + ")");
    }
}
