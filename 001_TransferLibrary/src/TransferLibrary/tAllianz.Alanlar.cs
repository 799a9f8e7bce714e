using System;
using System.Collections.Generic;
using System.ServiceModel;
using BeltaVik;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    // tAllianz's fields (neither part declares one; names and types follow their use, as in tAnadolu's block) and
    // the members that no file of the tree holds nor shows what they send or read: each one stops the job with its
    // name (the README's jobs table lists them).
    public partial class tAllianz
    {
        public tbar.BarDurum barDurum = new tbar.BarDurum();
        public int IsOkunan = 0, IsTransfer = 0, IsKayitli = 0, IsHatali = 0, SirketSifre = 0;
        public List<HavuzKontrol> kontrol = new List<HavuzKontrol>();
        public List<PoliceSurrogate> havuz = new List<PoliceSurrogate>();
        public bool isKosullu = false, SanalPos = false, isDisAcente = false, isProxy = false;
        public string proxy = string.Empty;
        public EndpointAddress epPolice;

        // The virtual-POS payments of the policies (its source is not in the tree).
        public class Odeme
        {
            public string PoliceNo, ZeyilNo, URunKodu, OdemeTipi;
        }
        private List<Odeme> gpz = new List<Odeme>();
        private List<CookieBilgisi> gqd = new List<CookieBilgisi>();
        private bool gqg = false;
        private string gqj = string.Empty, adi = string.Empty;

        static NotSupportedException Kayip(string adim) => new NotSupportedException("tAllianz." + adim + ": no file of the tree holds this step");

        // Merges a Set-Cookie line into the cookie list.
        List<CookieBilgisi> grs(List<CookieBilgisi> kukiler, string cerez) => throw Kayip("grs");
        // The vehicle usage code's text.
        string kullanimTipi(string kod) => throw Kayip("kullanimTipi(" + kod + ")");
        // digitalGiris's login chain and pages.
        string loginCas1() => throw Kayip("loginCas1");
        string grx(string s) => throw Kayip("grx");
        string gry(string s) => throw Kayip("gry");
        string grz(string s) => throw Kayip("grz");
        string gsa(string s = null) => throw Kayip("gsa");
        string gsb(string s = null) => throw Kayip("gsb");
        string gsc(string s = null) => throw Kayip("gsc");
        string gsd(string s = null) => throw Kayip("gsd");
        string gse(string s = null) => throw Kayip("gse");
        void rpf() => throw Kayip("rpf");
        void rpg() => throw Kayip("rpg");
        void rph() => throw Kayip("rph");
        void rpi() => throw Kayip("rpi");
        void rpj() => throw Kayip("rpj");
        void gsh() => throw Kayip("gsh");
        // digitalMernis's steps.
        void rop() => throw Kayip("rop");
        void ror() => throw Kayip("ror");
        void rot() => throw Kayip("rot");
        void row() => throw Kayip("row");
        string grv(string s) => throw Kayip("grv");
        string grw(string s) => throw Kayip("grw");
        void rpc(string s) => throw Kayip("rpc");
        void rpa() => throw Kayip("rpa");
        void rpe() => throw Kayip("rpe");
        void gsf() => throw Kayip("gsf");
    }
}
