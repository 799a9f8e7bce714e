using System;
using BeltaVik;

namespace TransferLibrary
{
    // tRay's members that the class calls and no file of the tree holds. The cookie lambda is written out; the
    // steps below have no body anywhere and no file shows what they send or read, so each one stops the job with
    // its name (the README's jobs table lists them).
    public partial class tRay
    {
        // k => k.Name == pec.Name
        class om
        {
            public CookieBilgisi pec;
            public bool ped(CookieBilgisi k) => k.Name == pec.Name;
        }

        static NotSupportedException Kayip(string adim) => new NotSupportedException("tRay." + adim + ": no file of the tree holds this step");

        // Maps the day's policies of policeListesi into okunanPoliceler.
        void sdu() => throw Kayip("sdu");
        // Reads the invoice list (faturalistesi_eba.xls) or Dosya into okunanPoliceler.
        void excelOku(string dosya) => throw Kayip("excelOku(" + dosya + ")");
        // The invoice-list report steps between ListeVerisiGonder and GeriSayimFaturalarAl.
        void onm() => throw Kayip("onm");
        void onn() => throw Kayip("onn");
        void ono() => throw Kayip("ono");
        void onp() => throw Kayip("onp");
        void onq() => throw Kayip("onq");
        void onr() => throw Kayip("onr");
        void ons() => throw Kayip("ons");
        void ont() => throw Kayip("ont");
        void onu() => throw Kayip("onu");
        void onv() => throw Kayip("onv");
        void onw() => throw Kayip("onw");
        void onx() => throw Kayip("onx");
        void ony() => throw Kayip("ony");
        void onz() => throw Kayip("onz");
        void ooa() => throw Kayip("ooa");
    }
}
