using System;
using System.Collections.Generic;
using BeltaVik;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    // tTurkland's fields (the file holds only the PDF part; the types follow their use, the names tUnico's same
    // template) and its login, which no file of the tree holds nor shows what it sends: each step stops the job with
    // its name (the README's jobs table lists them).
    public partial class tTurkland
    {
        public bool isProxy = false;
        public string proxy = string.Empty, kullanici = string.Empty, log = string.Empty;
        public tbar.BarDurum barDurum = new tbar.BarDurum();
        public List<PoliceSurrogate> police = new List<PoliceSurrogate>();
        public List<PoliceEklerSurregate> ekler = new List<PoliceEklerSurregate>();
        public List<CookieBilgisi> kukiler = new List<CookieBilgisi>();
        private PoliceSurrogate qpo = new PoliceSurrogate();
        private string __VIEWSTATE = string.Empty, __EVENTVALIDATION = string.Empty, __VIEWSTATEGENERATOR = string.Empty, link = string.Empty;

        static NotSupportedException Kayip(string adim) => new NotSupportedException("tTurkland." + adim + ": no file of the tree holds this step");

        void linkAl() => throw Kayip("linkAl");
        void loginOl() => throw Kayip("loginOl");
    }
}
