using System;
using System.Collections.Generic;
using BeltaVik;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    // tNeova's fields (neither part declares one; names and types follow their use, as in the other portal classes)
    // and the steps that no file of the tree holds nor shows what they send or read: each one stops the job with its
    // name (the README's jobs table lists them).
    public partial class tNeova
    {
        public bool isProxy = false, isKosullu = false, SanalPos = false, isDisAcente = false;
        public string proxy = string.Empty, log = string.Empty, Dosya = string.Empty, link = string.Empty, kullaniciAdi = string.Empty;
        public string baslangicTarihi = string.Empty, bitisTarihi = string.Empty, bolgeAdi = string.Empty;
        public int IsOkunan = 0, IsTransfer = 0, IsKayitli = 0, IsHatali = 0, SirketSifre = 0;
        public tbar.BarDurum barDurum = new tbar.BarDurum();
        public List<CookieBilgisi> kukiler = new List<CookieBilgisi>();
        public List<HavuzKontrol> kontrol = new List<HavuzKontrol>();
        public List<PoliceSurrogate> police = new List<PoliceSurrogate>();
        public List<PoliceEklerSurregate> ekler = new List<PoliceEklerSurregate>();
        // xmlOku's output, the PDF run's current policy.
        public List<PoliceSurrogate> mus = new List<PoliceSurrogate>();
        private PoliceSurrogate mut = new PoliceSurrogate();
        private string __VIEWSTATE = string.Empty, __VIEWSTATEGENERATOR = string.Empty, __EVENTVALIDATION = string.Empty;
        // The ALU token and the product lists of the report form.
        private string muw = string.Empty, ALU = string.Empty, mvh = string.Empty;
        private List<string> mvj = new List<string>(), mvk = new List<string>();

        static NotSupportedException Kayip(string adim) => new NotSupportedException("tNeova." + adim + ": no file of the tree holds this step");

        void login5() => throw Kayip("login5");
        void sbq() => throw Kayip("sbq");
        string pdfRaporAl(string policeNo, string zeyilNo) => throw Kayip("pdfRaporAl");
    }
}
