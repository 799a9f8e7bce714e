using System;
using BeltaVik;
using Newtonsoft.Json.Linq;

namespace TransferLibrary
{
    // tSompoJapan's members that the class calls and no file of the tree holds. The three fields keep what the
    // parts pass between them (the AP2 session, the form/export name, the policy number); the steps below have no
    // body anywhere and no file shows what they send or read, so each one stops the job with its name (the
    // README's jobs table lists them).
    public partial class tSompoJapan
    {
        private string pjd = string.Empty, pjj = string.Empty, pjc = string.Empty, pjf = string.Empty;

        // The claims query's branch look-up; its predicate is lost.
        class pd
        {
            public JToken plm;
            public bool pln(Branslar.Brans b) => throw Kayip("pd.pln");
        }

        static NotSupportedException Kayip(string adim) => new NotSupportedException("tSompoJapan." + adim + ": no file of the tree holds this step");

        // Entering AP2 after the www login.
        void loginSFS() => throw Kayip("loginSFS");
        void loginSFS1() => throw Kayip("loginSFS1");
        void loginSFS2() => throw Kayip("loginSFS2");
        void loginSFS3() => throw Kayip("loginSFS3");
        void loginSFS4() => throw Kayip("loginSFS4");
        // The policy report steps before sfsAna17 (one sets guidCookie, pjd and pjc).
        void sfsAna1() => throw Kayip("sfsAna1");
        void sfsAna2() => throw Kayip("sfsAna2");
        void sfsAna3() => throw Kayip("sfsAna3");
        void sfsAna4() => throw Kayip("sfsAna4");
        void sfsAna5() => throw Kayip("sfsAna5");
        void sfsAna6() => throw Kayip("sfsAna6");
        void sfsAna7() => throw Kayip("sfsAna7");
        void sfsAna8() => throw Kayip("sfsAna8");
        void sfsAna9() => throw Kayip("sfsAna9");
        void sfsAna9_1() => throw Kayip("sfsAna9_1");
        void sfsAna10() => throw Kayip("sfsAna10");
        void sfsAna11() => throw Kayip("sfsAna11");
        void sfsAna11a() => throw Kayip("sfsAna11a");
        void sfsAna12() => throw Kayip("sfsAna12");
        void sfsAna13() => throw Kayip("sfsAna13");
        void sfsAna14() => throw Kayip("sfsAna14");
        void sfsAna15() => throw Kayip("sfsAna15");
        void sfsAna16() => throw Kayip("sfsAna16");
        // Reads the exported or a local Excel file into policeListesi.
        void excelOku(string dosya) => throw Kayip("excelOku(" + dosya + ")");
        // AP2 navigation for one policy.
        void PoliceMenu1() => throw Kayip("PoliceMenu1");
        void PoliceMenu2() => throw Kayip("PoliceMenu2");
        void PoliceMenu3() => throw Kayip("PoliceMenu3");
        void PoliceMenu4() => throw Kayip("PoliceMenu4");
        void PoliceMenu5() => throw Kayip("PoliceMenu5");
        void PoliceMenu6() => throw Kayip("PoliceMenu6");
        void PoliceGetir() => throw Kayip("PoliceGetir");
        void PoliceGetir1() => throw Kayip("PoliceGetir1");
        void PoliceGoruntule() => throw Kayip("PoliceGoruntule");
        // The collections report.
        void TahsilatMenu2() => throw Kayip("TahsilatMenu2");
        void TahsilatMenu3() => throw Kayip("TahsilatMenu3");
        void TahsilatMenu4() => throw Kayip("TahsilatMenu4");
        void TahsilatMenu5() => throw Kayip("TahsilatMenu5");
        void TahsilatRapor() => throw Kayip("TahsilatRapor");
        void TahsilatRapor1() => throw Kayip("TahsilatRapor1");
        void TahsilatRapor2() => throw Kayip("TahsilatRapor2");
        void TahsilatRapor3() => throw Kayip("TahsilatRapor3");
        bool TahsilatRaporGetir() => throw Kayip("TahsilatRaporGetir");
        void TahsilatRaporGoster() => throw Kayip("TahsilatRaporGoster");
        void TahsilatRaporGoster1() => throw Kayip("TahsilatRaporGoster1");
    }

    // The claim status names of the claims query; no file holds the list.
    public static class Hasar
    {
        public static string DurumListesi(int durum) => throw new NotSupportedException("Hasar.DurumListesi(" + durum + "): no file of the tree holds this list");
    }
}
