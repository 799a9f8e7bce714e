using System;
using System.Collections.Generic;
using BeltaVik;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    // tUnico's fields (tUnico.cs holds only the PDF and collection parts; the types follow their use) and the
    // steps that no file of the tree holds nor shows what they send or read: each one stops the job with its name
    // (the README's jobs table lists them).
    public partial class tUnico
    {
        public bool isProxy = false;
        public int IsOkunan = 0;
        public string proxy = string.Empty, Kullanici = string.Empty, log = string.Empty;
        public tbar.BarDurum barDurum = new tbar.BarDurum();
        public List<PoliceSurrogate> police = new List<PoliceSurrogate>();
        public List<PoliceEklerSurregate> ekler = new List<PoliceEklerSurregate>();
        public List<TahsilatHavuzuSurregate> tahsilat = new List<TahsilatHavuzuSurregate>();
        public List<CookieBilgisi> kukiler = new List<CookieBilgisi>();
        private PoliceSurrogate qpo = new PoliceSurrogate();
        private string __VIEWSTATE = string.Empty, __EVENTVALIDATION = string.Empty, __VIEWSTATEGENERATOR = string.Empty, __coolite = string.Empty, link = string.Empty;
        private string bolgeAdi = string.Empty, bolgeNo = string.Empty, acenteAdi = string.Empty, acenteNo = string.Empty;

        static NotSupportedException Kayip(string adim) => new NotSupportedException("tUnico." + adim + ": no file of the tree holds this step");

        // The login.
        void linkAl() => throw Kayip("linkAl");
        void loginOl() => throw Kayip("loginOl");
        // Reads the collections report into tahsilat and IsOkunan.
        void qqj() => throw Kayip("qqj");
        // The log writer and the collections' sending to the pool (tDoga's LogEkle and tahsilatGonder stand in the same
        // places); their table name and endpoint are not shown.
        void logtransferO(string aciklama, string tanim) => throw Kayip("logtransferO");
        void logtransferI() => throw Kayip("logtransferI");
    }
}
