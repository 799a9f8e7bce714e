/*
 * Pulls PoliceSurrogate records for one agency, either from two HTTP endpoints or from a local XML
 * file, and sends them to the PoliceService pool. griTransfer is the entry point. With Klasor
 * empty it calls PoliceleriAl, once or once per Limit-day window of the date range; otherwise
 * xmlOku reads the file named by Klasor. Both readers keep or skip each record against the kontrol
 * list and isKosullu, fill a PoliceSurrogate with signed premiums, TL amounts, plate, address and
 * Taksit rows, and append it to the shared policeler list while raising counters and
 * barDurum.Durum. HavuzaYaz then starts an asynchronous pool write, and HavuzEkleTamamlandi counts
 * the saved records when the reply arrives.
 */
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Security;
using System.Text;
using System.Web;
using tbar;
using BeltaVik;

namespace TransferLibrary
{
    /// <summary>
    /// All settings and counters are public fields that the caller sets before calling griTransfer.
    /// Nothing here resets them, so counters and the policeler list keep growing across repeated
    /// calls on one instance.
    /// </summary>
    public class tGri
    {
        /// <summary>
        /// Endpoint used, together with the BasicHttpBinding_IPoliceService configuration name, by
        /// every PoliceServiceClient created here, both for pool writes and for log entries.
        /// </summary>
        public System.ServiceModel.EndpointAddress epPolice;
        /// <summary>
        /// Shared result list. PoliceleriAl and xmlOku append to it, HavuzaYaz sends all of it and
        /// griTransfer returns it. It is never cleared, so a second transfer on the same instance
        /// sends the earlier records again together with the new ones.
        /// </summary>
        List<ServicePolice.PoliceSurrogate> policeler = new List<ServicePolice.PoliceSurrogate>();
        public int IsDogaOkunan;
        public bool dur;
        /// <summary>
        /// Starting SanalPos value copied into every mapped record. A record can still switch to
        /// true when one of its OdemeSekilleri Taksit entries carries KrediKartOdemeTipi 4.
        /// </summary>
        public bool SanalPos;
        /// <summary>
        /// Counts what was read: list entries in PoliceleriAl and polices elements in xmlOku, so
        /// the two modes count different units.
        /// </summary>
        public int IsOkunan;
        /// <summary>
        /// Incremented once for each add to policeler.
        /// </summary>
        public int IsTransfer;
        /// <summary>
        /// Raised only inside HavuzEkleTamamlandi. It stays behind griTransfer's return until the
        /// asynchronous pool reply arrives.
        /// </summary>
        public int IsKaydedilen;
        /// <summary>
        /// Counts Police elements that PoliceleriAl skipped through the kontrol/isKosullu filter;
        /// xmlOku skips records without counting them. It is separate from the local isKayitli
        /// flags used in the loops.
        /// </summary>
        public int IsKayitli;
        /// <summary>
        /// Counts polices elements in PoliceleriAl whose mapping threw, for example on a
        /// non-numeric ZeyilNo or an absent date element.
        /// </summary>
        public int IsHatali;
        /// <summary>
        /// Copied into SirketID of each mapped record.
        /// </summary>
        public int SirketSifre;
        /// <summary>
        /// Stored as PerID on every log entry that LogYaz sends.
        /// </summary>
        public int PerID;
        public bool isFolder;
        public bool isDelete;
        /// <summary>
        /// Start of the inclusive date range. The chunked fetch in griTransfer overwrites t1 and t2
        /// window by window and restores them afterwards, because policeListeAl builds its request
        /// dates from these fields.
        /// </summary>
        public DateTime t1;
        public DateTime t2;
        /// <summary>
        /// When set, or when Degiskenler.isProxySifreKullan is set, both HTTP requests go through
        /// the proxy address.
        /// </summary>
        public bool isProxy;
        /// <summary>
        /// Filter mode. False keeps only records absent from kontrol; true keeps only records
        /// already present in it.
        /// </summary>
        public bool isKosullu;
        /// <summary>
        /// Copied into DisAcente of each record added by PoliceleriAl.
        /// </summary>
        public bool isDisAcente;
        /// <summary>
        /// Window size in days for API fetches. It only matters when Fark.Days exceeds it, and in
        /// that case a value of zero or less makes the loop stop before any fetch.
        /// </summary>
        public int Limit;
        /// <summary>
        /// Only Days is read. The windows cover t1 through t1 + Fark.Days, whatever t2 holds.
        /// </summary>
        public TimeSpan Fark;
        /// <summary>
        /// Its Durum value is incremented once per stage and per record. Nothing in this class
        /// reads it back.
        /// </summary>
        public BarDurum barDurum = new BarDurum();
        /// <summary>
        /// Pool entries matched by PoliceNo, normalized ZeyilNo and UrunKodu. It has to be filled
        /// before griTransfer runs for the isKosullu filter to have any effect; while it is empty
        /// every record counts as unknown.
        /// </summary>
        public List<ServicePolice.HavuzKontrol> kontrol = new List<ServicePolice.HavuzKontrol>();
        ServicePolice.PoliceSurrogate bosPolice = new ServicePolice.PoliceSurrogate();

        /// <summary>
        /// Holds the last text returned by Durum.Log. The failure paths pass it on to LogYaz.
        /// </summary>
        public string log = string.Empty;
        string mesaj = string.Empty;
        public string Folder = string.Empty;
        /// <summary>
        /// A non-empty value switches griTransfer from the API to reading the XML file at this
        /// path.
        /// </summary>
        public string Klasor = string.Empty;
        /// <summary>
        /// Credentials for the insurer API. Both are URL-encoded into the form body of each
        /// request.
        /// </summary>
        public string kullaniciAdi = string.Empty;
        public string sifre = string.Empty;
        /// <summary>
        /// Credentials sent with every PoliceService call, covering both the pool write and each
        /// log entry.
        /// </summary>
        public string perKullanici = string.Empty;
        public string perSifre = string.Empty;
        /// <summary>
        /// Posted as acenteKodu in both requests without URL encoding, so characters such as &amp;
        /// or = in it would split the form body.
        /// </summary>
        public string acentekodu = string.Empty;
        /// <summary>
        /// Used as FormAdi on every log entry. It is not the SirketAdi written into records, which
        /// is fixed text.
        /// </summary>
        public string SirketAdi = string.Empty;
        /// <summary>
        /// Proxy address. The WebProxy built from it has bypass-on-local turned on.
        /// </summary>
        public string proxy = string.Empty;
        string hataMetni = string.Empty;
        string ekBilgi = string.Empty;
        /// <summary>
        /// Runs one transfer and returns the shared policeler list. The pool write started by
        /// HavuzaYaz is asynchronous, so when this method returns, neither IsKaydedilen nor the
        /// pool reflects the save result yet.
        /// </summary>
        public List<ServicePolice.PoliceSurrogate> griTransfer()
        {

            // Each stage stores the text Durum.Log returns for its code in log and increments
            // barDurum.Durum. Code 0 marks the start here, 10 the end of reading and 5 a failure.
            log = Durum.Log(0);
            barDurum.Durum++;
            LogYaz("EVDAREN SİRKETİNDEN BİLGİLERİ ALIYOR.", string.Empty);
            if (Klasor == string.Empty)
            {
                // A range longer than Limit days is split into windows of at most Limit days. Each
                // window gets its own list request, so one request never covers more than Limit
                // days.
                if (Fark.Days > Limit)
                {
                    DateTime ct = t1;
                    DateTime cb = t2;
                    int adim = Limit;
                    // i is the window's day offset from the saved start ct. Each pass moves t1 and
                    // t2 to that window and fetches it.
                    for (int i = 0; i <= Fark.Days; i += adim)
                    {
                        int gun = adim;
                        // Only the last window shrinks. With Fark.Days 10 and Limit 4, windows
                        // start at offsets 0, 4 and 8; the third has 10 - 8 + 1 = 3 days, so
                        // offsets 0 through 10 are each fetched exactly once.
                        if (Fark.Days < i + adim)
                            gun = Fark.Days - i + 1;
                        // gun can only be zero or negative when Limit is zero or negative, since
                        // the shortened size is at least 1 while i stays within Fark.Days.
                        // Breaking here keeps i += 0 from looping forever.
                        if (gun <= 0)
                            break;
                        t1 = ct.AddDays(i);
                        // t2 is inclusive, so a window of gun days ends gun - 1 days after t1. For
                        // example, 4 days starting at offset 4 end at offset 7.
                        t2 = t1.AddDays(gun - 1);
                        PoliceleriAl();
                    }
                    // Restores the caller's range so that the caller and any later call see the
                    // original t1 and t2 instead of the last window.
                    t1 = ct;
                    t2 = cb;
                }
                else
                {
                    PoliceleriAl();
                }
                log = Durum.Log(10);
                barDurum.Durum++;
                // Nothing goes to the pool when the filter dropped every record. In that case only
                // the read count is logged, and when nothing was read either, no log entry is
                // written at all.
                if (policeler.Count > 0)
                    HavuzaYaz();
                else if (IsOkunan > 0)
                    LogYaz(IsOkunan + " KAYIT OKUNDU", string.Empty);
            }
            else
            {
                try
                {
                    // FileInfo turns Klasor into a full path. A bad path, a malformed file or any
                    // exception thrown inside xmlOku lands in the catch below. Records appended
                    // before the throw stay in policeler but are not sent, because HavuzaYaz is
                    // skipped.
                    FileInfo fi = new FileInfo(Klasor);
                    log = Durum.Log(6);
                    barDurum.Durum++;
                    xmlOku(fi.FullName);
                    log = Durum.Log(10);
                    barDurum.Durum++;
                    if (policeler.Count > 0)
                        HavuzaYaz();
                    else if (IsOkunan > 0)
                        LogYaz(IsOkunan + " KAYIT OKUNDU", string.Empty);

                }
                catch
                {
                    // File-mode failures are logged with code 5 and an empty tanim. The API-mode
                    // failures inside PoliceleriAl use tanim 3 instead.
                    log = Durum.Log(5);
                    barDurum.Durum++;
                    LogYaz(log, string.Empty);
                }
            }
            // Returns the same list instance the class keeps appending to. Callers holding it see
            // later additions.
            return policeler;
        }
        /// <summary>
        /// Logs the counts, then starts the pool write for the whole policeler list. A new client
        /// is created for each call, and the completion handler is attached before the call starts
        /// so the reply is not missed. The method returns immediately.
        /// </summary>
        void HavuzaYaz()
        {
            LogYaz(IsOkunan + " KAYIT OKUNDU" + "\n" + IsTransfer + " HAVUZA YAZILIYOR", string.Empty);
            ServicePolice.PoliceServiceClient tc = new ServicePolice.PoliceServiceClient("BasicHttpBinding_IPoliceService", epPolice);
            tc.HavuzEkleSPCompleted += HavuzEkleTamamlandi;
            tc.HavuzEkleSPAsync(perKullanici, perSifre, policeler);
        }
        /// <summary>
        /// Runs when HavuzEkleSPAsync finishes. Reading e.Result rethrows a failed call, which the
        /// catch logs with its message and tanim 3. An empty reply logs nothing.
        /// </summary>
        void HavuzEkleTamamlandi(object c, ServicePolice.HavuzEkleSPCompletedEventArgs e)
        {
            try
            {
                var ve = (e.Result).ToList<ServicePolice.PoliceSurrogate>();
                if ((ve).Count() > 0)
                {
                    // When at least one returned record has isKayitDurumu set, only the saved
                    // count is added to IsKaydedilen and logged. Unsaved records in the same reply
                    // are reported only when nothing at all was saved.
                    if ((from j in (ve) where j.isKayitDurumu select j).Count() > 0)
                    {
                        IsKaydedilen += (from j in ve where j.isKayitDurumu select j).Count();
                        barDurum.Durum++;
                        LogYaz(IsOkunan + " KAYIT OKUNDU" + "\n" + IsKaydedilen + " HAVUZA YAZILDI", string.Empty);
                    }
                    else if ((from j in (ve) where !j.isKayitDurumu select j).Count() > 0)
                    {
                        LogYaz(IsKaydedilen + " KAYIT OKUNDU" + "\n" + (from j in (ve) where !j.isKayitDurumu select j).Count() + " KAYDEDİLİRKEN HATA OLUŞTU", "3");
                    }
                }
            }
            catch (Exception ex)
            {
                LogYaz(ex.Message, "3");
            }
        }
        /// <summary>
        /// Builds one log entry marked PoliceLogIslemTipi.Transfer, stamped with the local time,
        /// SirketAdi and PerID, and fires PoliceLogEkleAsync with no completion handler. A failed
        /// log write therefore goes unnoticed here, and entries may reach the service in any order.
        /// tanim is passed through as LogTanim; callers here pass empty text or 3.
        /// </summary>
        void LogYaz(string aciklama, string tanim)
        {
            ServicePolice.PoliceLogSurregate tc = new ServicePolice.PoliceLogSurregate();
            tc.TabloAdi = "[PoliceTransferHavuz]";
            tc.FormAdi = SirketAdi;
            tc.IslemTarihi = DateTime.Now;
            tc.LogIslemTipiNo = ServicePolice.PoliceLogIslemTipi.Transfer;
            tc.LogAciklama = aciklama;
            tc.LogTanim = tanim;
            tc.PerID = PerID;
            ServicePolice.PoliceServiceClient ta = new ServicePolice.PoliceServiceClient("BasicHttpBinding_IPoliceService", epPolice);
            ta.PoliceLogEkleAsync(perKullanici, perSifre, tc);
        }
        /// <summary>
        /// Posts a form-urlencoded request to the list endpoint and returns the whole response body
        /// read as UTF-8. The dates in the body come from the t1 and t2 fields, formatted with
        /// ToShortDateString under the current culture, so the server receives whatever short date
        /// pattern the machine uses.
        /// </summary>
        public string policeListeAl(string kullaniciAdi, string sifre, string acenteNo, string baslangicTarihi, string bitisTarihi)
        {
            // Only username and password are URL-encoded. The agency code and the dates go in as
            // they are.
            string kt = "APIAccess=true&" +
                "username=" + HttpUtility.UrlEncode(kullaniciAdi) + "&" +
                "password=" + HttpUtility.UrlEncode(sifre) + "&" +
                "acenteKodu=" + acenteNo + "&" +
                "baslangicTarihi=" + t1.ToShortDateString() + "&" +
                "bitisTarihi=" + t2.ToShortDateString();
            byte[] byteArray = Encoding.UTF8.GetBytes(kt);
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create("https://transferapi.insurer.example/api/transfer/KaskoPoliceTransfer");
            // The proxy is applied when either flag is on. Credentials from Degiskenler are
            // attached only when isProxySifreKullan is set; with isProxy alone the proxy is used
            // without credentials.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy prx = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    prx.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                req.Proxy = prx;
            }
            req.Method = "POST";
            // ContentLength is the byte count of the UTF-8 body, not the character count, so
            // non-ASCII characters in the credentials still produce a matching length.
            req.ContentLength = byteArray.Length;
            req.Accept = "*/*";
            req.Host = "transferapi.insurer.example";
            req.Headers.Add("Cache-Control", "no-cache");
            req.ContentType = "application/x-www-form-urlencoded";
            // The body is written and the request stream is closed before GetResponse. GetResponse
            // throws WebException for a failed HTTP status, and that exception reaches the
            // caller's catch.
            Stream dataStream = req.GetRequestStream();
            dataStream.Write(byteArray, 0, byteArray.Length);
            dataStream.Close();
            WebResponse resp = req.GetResponse();
            StreamReader sr = new StreamReader(resp.GetResponseStream(), Encoding.UTF8);
            string tc = sr.ReadToEnd();
            return tc;
        }
        /// <summary>
        /// Fetches the detail XML for one list entry, identified by product code, number, renewal
        /// number and ZeyilNo, from the second endpoint. It uses the same credentials, proxy
        /// handling and headers as policeListeAl, and the four identifiers are posted without URL
        /// encoding.
        /// </summary>
        public string policeTekListeAl(string kullaniciAdi, string sifre, string acenteNo, string urunKodu, string pNo, string yNo, string zNo)
        {
            string kt = "APIAccess=true&" +
              "username=" + HttpUtility.UrlEncode(kullaniciAdi) + "&" +
              "password=" + HttpUtility.UrlEncode(sifre) + "&" +
              "acenteKodu=" + acenteNo + "&" +
              "urunKodu=" + urunKodu + "&" +
             "policeNo=" + pNo + "&" +
             "yenilemeNo=" + yNo + "&" +
             "zeyilNo=" + zNo;
            byte[] byteArray = Encoding.UTF8.GetBytes(kt);
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create("https://transferapi.insurer.example/api/transfer/KaskoPolice");
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy prx = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    prx.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                req.Proxy = prx;
            }
            req.Method = "POST";
            req.ContentLength = byteArray.Length;
            req.Accept = "*/*";
            req.Host = "transferapi.insurer.example";
            req.Headers.Add("Cache-Control", "no-cache");
            req.ContentType = "application/x-www-form-urlencoded";
            Stream dataStream = req.GetRequestStream();
            dataStream.Write(byteArray, 0, byteArray.Length);
            dataStream.Close();
            WebResponse resp = req.GetResponse();
            StreamReader sr = new StreamReader(resp.GetResponseStream(), Encoding.UTF8);
            string tc = sr.ReadToEnd();
            return tc;
        }

        /// <summary>
        /// Fetches the list for the current t1..t2 window, then fetches and maps each entry's
        /// detail XML into policeler. One failed detail call is logged and skipped, while a failed
        /// list call ends the window. Mapping errors inside a detail response count toward IsHatali
        /// instead of being logged.
        /// </summary>
        void PoliceleriAl()
        {
            // Both settings are process-wide in ServicePointManager. From here on, every
            // HttpWebRequest in the process uses TLS 1.2 and accepts only certificates that report
            // no SslPolicyErrors.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback((sender, cert, chain, error) => error == SslPolicyErrors.None);

            try
            {
                // The list request and the XML parse happen here when the query source is built,
                // and ToList materializes the result at once. Each polices element yields the four
                // identifiers needed for the detail call; absent elements come through as null.
                var liste = (from c in System.Xml.Linq.XDocument.Parse(policeListeAl(kullaniciAdi, sifre, acentekodu, t1.Date.ToShortDateString(), t2.Date.ToShortDateString())).Descendants("polices")
                             select new
                             {
                                 pNo = (string)c.Element("PoliceNo"),
                                 zNo = (string)c.Element("ZeyilNo"),
                                 yNo = (string)c.Element("YenilemeNo"),
                                 urunKodu = (string)c.Element("UrunKodu")
                             }).ToList();
                if (liste.Count > 0)
                {
                    // IsOkunan counts list entries here, not the Police elements inside the detail
                    // responses.
                    IsOkunan += liste.Count;
                    barDurum.Durum++;
                    foreach (var item in liste)
                    {
                        // Each entry has its own try, so a failed detail call or unparsable detail
                        // XML is logged with code 5 and tanim 3, and the loop moves on to the next
                        // entry.
                        try
                        {
                            // The detail request and parse run immediately when this source
                            // expression is evaluated. Only the projection is deferred, and it is
                            // rebuilt every time pol or one of its nested sequences is enumerated.
                            var pol = from c in System.Xml.Linq.XDocument.Parse(policeTekListeAl(kullaniciAdi, sifre, acentekodu, item.urunKodu, item.pNo, item.yNo, item.zNo)).Descendants("polices")
                                      select new
                                      {
                                          kayitlar = from p in c.Descendants("Police")
                                                     select new
                                                     {
                                                         // Every value is a cast from the child element, so
                                                         // an absent element becomes null instead of
                                                         // throwing. Those nulls matter later in
                                                         // DateTime.Parse, int.Parse and the string.Empty
                                                         // comparisons.
                                                         PoliceNo = (string)p.Element("PoliceNo"),
                                                         ZeyilNo = (string)p.Element("ZeyilNo"),
                                                         ZeyilKodu = (string)p.Element("ZeyilKodu"),
                                                         ZeyilAciklama = (string)p.Element("ZeyilAciklama"),
                                                         YenilemeNo = (string)p.Element("YenilemeNo"),
                                                         AcenteKodu = (string)p.Element("AcenteKodu"),
                                                         UrunKodu = (string)p.Element("UrunKodu"),
                                                         TanzimTarihi = (string)p.Element("TanzimTarihi"),
                                                         BaslangicTarihi = (string)p.Element("BaslangicTarihi"),
                                                         BitisTarihi = (string)p.Element("BitisTarihi"),
                                                         Plaka = (string)p.Element("Plaka"),
                                                         IptalTarihi = (string)p.Element("IptalTarihi"),
                                                         OncekiPoliceNo = (string)p.Element("OncekiPoliceNo"),
                                                         OncekiYenilemeNo = (string)p.Element("OncekiYenilemeNo"),
                                                         EskiYenilemeNo = (string)p.Element("EskiYenilemeNo"),
                                                         OncekiAcenteKodu = (string)p.Element("OncekiAcenteKodu"),
                                                         EskiAcenteKodu = (string)p.Element("EskiAcenteKodu"),
                                                         OncekiSirketKodu = (string)p.Element("OncekiSirketKodu"),
                                                         SigortaEttirenAdi = (string)p.Element("SigortaEttirenAdi"),
                                                         SigortaEttirenSoyadi = (string)p.Element("SigortaEttirenSoyadi"),
                                                         SigortaEttirenTCKimlikNo = (string)p.Element("SigortaEttirenTCKimlikNo"),
                                                         SigortaEttirenVergiNo = (string)p.Element("SigortaEttirenVergiNo"),
                                                         SigortaEttirenIlceAdi = (string)p.Element("SigortaEttirenIlceAdi"),
                                                         SigortaEttirenIlAdi = (string)p.Element("SigortaEttirenIlAdi"),
                                                         SigortaEttirenIlceKodu = (string)p.Element("SigortaEttirenIlceKodu"),
                                                         SigortaEttirenIlKodu = (string)p.Element("SigortaEttirenIlKodu"),
                                                         SigortaEttirenPasaportNo = (string)p.Element("SigortaEttirenPasaportNo"),
                                                         SigortaliTCKimlikNo = (string)p.Element("SigortaliTCKimlikNo"),
                                                         SigortaliVergiNo = (string)p.Element("SigortaliVergiNo"),
                                                         SigortaliAd = (string)p.Element("SigortaliAd"),
                                                         SigortaliSoyad = (string)p.Element("SigortaliSoyad"),
                                                         SigortaliDogumTarihi = (string)p.Element("SigortaliDogumTarihi"),
                                                         SigortaliEposta = (string)p.Element("SigortaliEposta"),
                                                         SigortaliIlceAdi = (string)p.Element("SigortaliIlceAdi"),
                                                         SigortaliIlAdi = (string)p.Element("SigortaliIlAdi"),
                                                         SigortaliPasaportNo = (string)p.Element("SigortaliPasaportNo"),
                                                         NetPrim = (string)p.Element("NetPrim"),
                                                         BrutPrim = (string)p.Element("BrutPrim"),
                                                         Komisyon = (string)p.Element("Komisyon"),
                                                         GiderVergisi = (string)p.Element("GiderVergisi"),
                                                         KurTL = (float?)p.Element("KurTL") ?? 0f,
                                                         DovizTipi = (string)p.Element("DovizTipi"),
                                                         AracMarka = (string)p.Element("AracMarka"),
                                                         AracKodu = (string)p.Element("AracKodu"),
                                                         AracModelYili = (string)p.Element("AracModelYili"),
                                                         AracMarkaTipi = (string)p.Element("AracMarkaTipi"),
                                                         AracSasiNo = (string)p.Element("AracSasiNo"),
                                                         AracMotorNo = (string)p.Element("AracMotorNo"),
                                                         AracKullanimTarzi = (string)p.Element("AracKullanimTarzi"),
                                                         AracTescilBirim = (string)p.Element("AracTescilBirim"),
                                                         AracTescilPlaka = (string)p.Element("AracTescilPlaka"),
                                                         DaskPoliceNo = (string)p.Element("DaskPoliceNo"),
                                                         ToplamKat = (string)p.Element("ToplamKat"),
                                                         KullanimSekli = (string)p.Element("KullanimSekli"),
                                                         BrutMetreKare = (string)p.Element("BrutMetreKare"),
                                                         YapiTarzi = (string)p.Element("YapiTarzi"),
                                                         Pafta = (string)p.Element("Pafta"),
                                                         Parsel = (string)p.Element("Parsel"),
                                                         Sayfa = (string)p.Element("Sayfa"),
                                                         Ada = (string)p.Element("Ada"),
                                                         SigortaEttirenAdresNo = (string)p.Element("SigortaEttirenAdresNo"),
                                                         RizikoAdres = (string)p.Element("RizikoAdres"),
                                                         Mah_Koy_Koyu = (string)p.Element("Mah_Koy_Koyu"),
                                                         KapiNo = (string)p.Element("KapiNo"),
                                                         IcKapiNo = (string)p.Element("IcKapiNo"),
                                                         CadSokakBulAptSiteBlok = (string)p.Element("CadSokakBulAptSiteBlok"),
                                                         Bucak = (string)p.Element("Bucak"),
                                                         IlceAdi = (string)p.Element("IlceAdi"),
                                                         IlAdi = (string)p.Element("IlAdi"),
                                                         IlceKodu = (string)p.Element("IlceKodu"),
                                                         IlKodu = (string)p.Element("IlKodu")
                                                     },
                                          taksitKomisyon = c.Element("OdemeSekilleri") == null ? null :
                                                     from o in c.Descendants("OdemeSekilleri")
                                                     select new
                                                     {
                                                         // taksitKomisyon is null when the polices element
                                                         // has no direct OdemeSekilleri child. Otherwise
                                                         // every OdemeSekilleri element contributes its
                                                         // Taksit entries, read from attributes.
                                                         tck = from l in o.Descendants("Taksit")
                                                               select new
                                                               {
                                                                   // Attribute casts give null for absent attributes.
                                                                   // KrediKartOdemeTipi 4 is the value that later turns
                                                                   // SanalPos on.
                                                                   Tarih = (string)l.Attribute("OdemeTarihi"),
                                                                   Tutar = (string)l.Attribute("Tutar"),
                                                                   KKNo = (string)l.Attribute("KrediKartNo"),
                                                                   KKAdi = (string)l.Attribute("KrediKartSahibiAdSoyad"),
                                                                   KKSK = (string)l.Attribute("KrediKartSonKullanmaTarihi"),
                                                                   OdemeTipi = (string)l.Attribute("KrediKartOdemeTipi")
                                                               }
                                                     },
                                          taksitPrimi = from t in c.Descendants("TaksitPrimi")
                                                        select new
                                                        {
                                                            // taksitPrimi reads Tarih and Tutar from child
                                                            // elements of each Taksit. It is used only when
                                                            // taksitKomisyon is null.
                                                            tpi = from l in t.Descendants("Taksit")
                                                                  select new
                                                                  {
                                                                      trh = (string)l.Element("Tarih"),
                                                                      ToL = (string)l.Element("Tutar")
                                                                  }
                                                        }
                                      };

                            // One PoliceSurrogate is created per detail response and shared by
                            // every polices element in it. When several Police elements occur,
                            // later ones overwrite the same fields.
                            ServicePolice.PoliceSurrogate ps = new ServicePolice.PoliceSurrogate();
                            foreach (var ek in pol)
                            {
                                try
                                {
                                    // isKayitli is reset for each polices element. The add check
                                    // after the Police loop sees the value from the last Police
                                    // element, and with no Police element it stays false.
                                    bool isKayitli = false;
                                    foreach (var imr in ek.kayitlar)
                                    {
                                        // int.Parse drops leading zeros, so 007 becomes 7, and
                                        // empty text becomes 0. kontrol is compared against this
                                        // normalized value. An absent or non-numeric ZeyilNo
                                        // throws into the catch that counts IsHatali.
                                        ps.ZeyilNo = (imr.ZeyilNo == string.Empty ? "0" : int.Parse(imr.ZeyilNo).ToString());
                                        ps.YenilemeNo = (imr.YenilemeNo == string.Empty ? "0" : imr.YenilemeNo);
                                        // A record counts as known when kontrol holds an entry
                                        // with the same PoliceNo, normalized ZeyilNo and UrunKodu.
                                        isKayitli = kontrol.Where(k => k.PoliceNo == imr.PoliceNo & k.ZeyilNo == ps.ZeyilNo & k.UrunKodu == imr.UrunKodu).Count() > 0;
                                        // The condition equals isKayitli == isKosullu. By default
                                        // only unknown records are mapped; with isKosullu set,
                                        // only known ones are.
                                        if ((!isKayitli & !isKosullu) | (isKayitli & isKosullu))
                                        {
                                            ps.PoliceNo = imr.PoliceNo;
                                            // DateTime.Parse uses the current culture. An absent
                                            // date element passes null and throws, which sends the
                                            // whole polices element to the IsHatali count.
                                            ps.TanzimTarihi = DateTime.Parse(imr.TanzimTarihi);
                                            ps.BaslangicTarihi = DateTime.Parse(imr.BaslangicTarihi);
                                            ps.BitisTarihi = DateTime.Parse(imr.BitisTarihi);
                                            ps.UrunKodu = imr.UrunKodu == null ? "0" : imr.UrunKodu;
                                            ps.ZeyilKodu = imr.ZeyilKodu;
                                            ps.ZeyilAdi = imr.ZeyilAciklama;
                                            // SirketAdi and SirketKodu are fixed texts here,
                                            // independent of the SirketAdi field used for logging.
                                            ps.SirketAdi = "KOCAELİ SİGORTA";
                                            ps.SirketKodu = "KCKSIGORTASTAR";
                                            ps.AcenteNo = imr.AcenteKodu;
                                            ps.SirketID = SirketSifre;
                                            ps.KayitTarihi = DateTime.Parse(imr.TanzimTarihi);
                                            // isAktif is true only when IptalTarihi is present and
                                            // empty. An absent element yields null, and the record
                                            // is treated as inactive.
                                            ps.isAktif = imr.IptalTarihi == string.Empty;
                                            ps.SigortaEttirenAdi = imr.SigortaEttirenAdi;
                                            ps.SigortaEttirenSoyadi = imr.SigortaEttirenSoyadi;
                                            ps.SigortaEttirenIlAdi = imr.SigortaEttirenIlAdi;
                                            ps.SigortaEttirenIlceAdi = imr.SigortaEttirenIlceAdi;
                                            ps.SigortaEttirenIlceKodu = imr.SigortaEttirenIlceKodu;
                                            ps.SigortaEttirenIlKodu = imr.SigortaEttirenIlKodu;
                                            // When both the TC and Vergi numbers are empty or
                                            // absent, a passport number, if given, fills
                                            // SigortaEttirenTCVergi and PasaportNo with
                                            // SEKimlikTipi 3. If no passport is given either,
                                            // these fields keep whatever they held.
                                            if (string.IsNullOrEmpty(imr.SigortaEttirenTCKimlikNo) && string.IsNullOrEmpty(imr.SigortaEttirenVergiNo))
                                            {
                                                if (!string.IsNullOrEmpty(imr.SigortaEttirenPasaportNo))
                                                {
                                                    ps.SigortaEttirenTCVergi = imr.SigortaEttirenPasaportNo;
                                                    ps.PasaportNo = imr.SigortaEttirenPasaportNo;
                                                    ps.SEKimlikTipi = 3;
                                                }
                                            }
                                            else
                                            {
                                                // An 11-character TCKimlikNo counts as TC; otherwise
                                                // the VergiNo is used. SEKimlikTipi is then 0 for an
                                                // 11-character value and 1 for anything else, so a
                                                // 10-character VergiNo gives 1.
                                                ps.SigortaEttirenisTC = imr.SigortaEttirenTCKimlikNo != null && imr.SigortaEttirenTCKimlikNo.Length == 11;
                                                if (ps.SigortaEttirenisTC)
                                                    ps.SigortaEttirenTCVergi = imr.SigortaEttirenTCKimlikNo;
                                                else
                                                    ps.SigortaEttirenTCVergi = imr.SigortaEttirenVergiNo;
                                                ps.SEKimlikTipi = ps.SigortaEttirenTCVergi.Length == 11 ? 0 : 1;
                                            }
                                            ps.SigortaliAdi = imr.SigortaliAd;
                                            ps.SigortaliDogumTarihi = imr.SigortaliDogumTarihi;
                                            ps.SigortaliEPosta = imr.SigortaliEposta;
                                            ps.SigortaliIlAdi = imr.SigortaliIlAdi;
                                            ps.SigortaliIlceAdi = imr.SigortaliIlceAdi;
                                            ps.SigortaliSoyadi = imr.SigortaliSoyad;
                                            ps.SigortaliUnvan = imr.SigortaliAd + " " + imr.SigortaliSoyad;
                                            // Sigortali side: the same passport fallback applies,
                                            // with SKimlikTipi 3 when only a passport number is
                                            // present.
                                            if (string.IsNullOrEmpty(imr.SigortaliTCKimlikNo) && string.IsNullOrEmpty(imr.SigortaliVergiNo))
                                            {
                                                if (!string.IsNullOrEmpty(imr.SigortaliPasaportNo))
                                                {
                                                    ps.TCVergiNo = imr.SigortaliPasaportNo;
                                                    ps.PasaportNo = imr.SigortaliPasaportNo;
                                                    ps.SKimlikTipi = 3;
                                                }
                                            }
                                            else
                                            {
                                                ps.TCVergiNo = imr.SigortaliTCKimlikNo;
                                                ps.isTC = imr.SigortaliTCKimlikNo.Length == 11;
                                                ps.SKimlikTipi = ps.TCVergiNo.Length == 11 ? 0 : 1;
                                                if (ps.isTC)
                                                    ps.TCVergiNo = imr.SigortaliTCKimlikNo;
                                                else
                                                    ps.TCVergiNo = imr.SigortaliVergiNo;
                                            }
                                            // Ay and Yil are derived from TanzimTarihi.
                                            ps.Ay = ps.TanzimTarihi.Month;
                                            ps.Yil = ps.TanzimTarihi.Year;
                                            ps.SanalPos = SanalPos;
                                            // Amounts are negated for an inactive record whose
                                            // ZeyilNo is non-zero and whose ZeyilKodu is non-empty
                                            // and not one of the six codes listed. Because & binds
                                            // tighter than &&, this reads !isAktif && (ZeyilNo
                                            // test & code test). Example: NetPrim 100, BrutPrim
                                            // 110 and GiderVergisi 5 become -100 and -115.
                                            if (!ps.isAktif && ps.ZeyilNo != "0" & (ps.ZeyilKodu != "DS023" & ps.ZeyilKodu != "KS023" &
                                                ps.ZeyilKodu != "KS024" & ps.ZeyilKodu != "DS027S" & ps.ZeyilKodu != "KS027C" & ps.ZeyilKodu != "DS029" &
                                                ps.ZeyilKodu != string.Empty))
                                            {
                                                // SayiCevir returns 0 for absent or unparsable text,
                                                // so a missing amount becomes zero here instead of
                                                // failing.
                                                ps.NetPrim = (Decimal)SayiCevir(imr.NetPrim) * decimal.MinusOne;
                                                ps.BrutPrim = (Decimal)SayiCevir(imr.BrutPrim) * decimal.MinusOne;
                                                ps.Komisyon = (Decimal)SayiCevir(imr.Komisyon) * decimal.MinusOne;
                                                // GiderVergisi is folded into BrutPrim with the same
                                                // sign as the other amounts. An absent element
                                                // leaves BrutPrim as parsed.
                                                if (imr.GiderVergisi != null)
                                                    ps.BrutPrim = ps.BrutPrim + (Decimal)(SayiCevir(imr.GiderVergisi) * -1);
                                            }
                                            else
                                            {
                                                ps.NetPrim = (Decimal)SayiCevir(imr.NetPrim);
                                                ps.Komisyon = (Decimal)SayiCevir(imr.Komisyon);
                                                ps.BrutPrim = (Decimal)SayiCevir(imr.BrutPrim);
                                                if (imr.GiderVergisi != null)
                                                    ps.BrutPrim = ps.BrutPrim + (Decimal)SayiCevir(imr.GiderVergisi);
                                            }
                                            // For a non-zero ZeyilNo, this second pass aligns the
                                            // signs with isAktif. An active record with negative
                                            // NetPrim, or an inactive one with positive NetPrim,
                                            // has all three amounts flipped; for example, active
                                            // NetPrim -50 and BrutPrim -55 become 50 and 55. Only
                                            // NetPrim's sign decides.
                                            if (ps.ZeyilNo != "0" && (ps.isAktif && ps.NetPrim < decimal.Zero ||
                                                !ps.isAktif && ps.NetPrim > decimal.Zero))
                                            {
                                                ps.NetPrim *= -1;
                                                ps.BrutPrim *= -1;
                                                ps.Komisyon *= -1;
                                            }
                                            ps.DKomisyon = 0;
                                            // DovizTipi code 0 maps to YTL and 1 to USD. Any other
                                            // value is copied unchanged and goes through the
                                            // conversion branch below.
                                            if (imr.DovizTipi == "0")
                                                ps.DovizTipi = "YTL";
                                            else if (imr.DovizTipi == "1")
                                                ps.DovizTipi = "USD";
                                            else
                                                ps.DovizTipi = imr.DovizTipi;
                                            ps.Kur = imr.KurTL;
                                            try
                                            {
                                                // An absent KurTL is read as 0f and then treated as
                                                // rate 1, so converted amounts keep their value.
                                                if (ps.Kur == 0)
                                                    ps.Kur = 1;
                                                // TL records copy their amounts into the TL fields
                                                // unchanged.
                                                if (ps.DovizTipi == "YTL")
                                                {
                                                    ps.NetPrimTL = ps.NetPrim;
                                                    ps.BrutPrimTL = ps.BrutPrim;
                                                    ps.KomisyonTL = ps.Komisyon;
                                                    ps.GiderVergisiTL = ps.GiderVergisi;
                                                    ps.YSVTL = ps.YSV;
                                                    ps.TrafikGelistirmeFonuTL = ps.TrafikGelistirmeFonu;
                                                    ps.GuvenceHesapPayiTL = ps.GuvenceHesapPayi;
                                                }
                                                else
                                                {
                                                    // Other currencies are converted by multiplying
                                                    // through float and rounding to two places; for
                                                    // example, NetPrim 100 at Kur 30.5 gives NetPrimTL
                                                    // 3050.00. Any exception here is swallowed by the
                                                    // empty catch, leaving the TL fields partly set.
                                                    ps.NetPrimTL = Math.Round(Convert.ToDecimal((float)ps.NetPrim * ps.Kur), 2);
                                                    ps.BrutPrimTL = Math.Round(Convert.ToDecimal((float)ps.BrutPrim * ps.Kur), 2);
                                                    ps.KomisyonTL = Math.Round(Convert.ToDecimal((float)ps.Komisyon * ps.Kur), 2);
                                                    ps.GiderVergisiTL = Math.Round(Convert.ToDecimal((float)ps.GiderVergisi * ps.Kur), 2);
                                                    ps.YSVTL = Math.Round(Convert.ToDecimal((float)ps.YSV * ps.Kur), 2);
                                                    ps.TrafikGelistirmeFonuTL = Math.Round(Convert.ToDecimal((float)ps.TrafikGelistirmeFonu * ps.Kur), 2);
                                                    ps.GuvenceHesapPayiTL = Math.Round(Convert.ToDecimal((float)ps.GuvenceHesapPayi * ps.Kur), 2);
                                                    // Only USD records are rewritten in TL. The
                                                    // converted amounts replace NetPrim, BrutPrim and
                                                    // Komisyon, Kur becomes 1 and DovizTipi becomes YTL.
                                                    // Other currencies keep their original amounts and
                                                    // rate.
                                                    if (ps.DovizTipi == "USD")
                                                    {
                                                        ps.NetPrim = ps.NetPrimTL;
                                                        ps.BrutPrim = ps.BrutPrimTL;
                                                        ps.Komisyon = ps.KomisyonTL;
                                                        ps.Kur = 1;
                                                        ps.DovizTipi = "YTL";
                                                    }
                                                }
                                            }
                                            catch { }
                                            try
                                            {
                                                // The Onceki values fall back to the Eski elements
                                                // only when the Onceki element is absent (null), not
                                                // when it is present but empty.
                                                ps.OncekiAcenteKodu = imr.OncekiAcenteKodu == null ? imr.EskiAcenteKodu : imr.OncekiAcenteKodu;
                                                ps.OncekiPoliceNo = imr.OncekiPoliceNo;
                                                ps.OncekiSirketKodu = imr.OncekiSirketKodu;
                                                ps.OncekiYenilemeNo = imr.OncekiYenilemeNo == null ? imr.EskiYenilemeNo : imr.OncekiYenilemeNo;
                                            }
                                            catch { }
                                            // Drops one leading zero from the plate, so 06ABC123
                                            // becomes 6ABC123. Null or empty gives empty text,
                                            // which the padding step below then skips.
                                            ps.Plaka = imr.Plaka == null | imr.Plaka == string.Empty ? string.Empty : imr.Plaka.Substring(0, 1) == "0" ? imr.Plaka.Substring(1) : imr.Plaka;
                                            ps.AracMarkasi = imr.AracMarka;
                                            ps.AracMarkaTipi = imr.AracMarkaTipi;
                                            ps.AracKodu = imr.AracKodu;
                                            ps.AracModelYili = imr.AracModelYili;
                                            ps.AracMotorNo = imr.AracMotorNo;
                                            ps.AracSasiNo = imr.AracSasiNo;
                                            ps.tescilKod = imr.AracTescilBirim;
                                            ps.tescilNo = imr.AracTescilPlaka;
                                            ps.AracKullanimTarzi = imr.AracKullanimTarzi;
                                            // Re-pads the plate by counting the digits among its
                                            // first two characters. A single digit gets a 0 prefix
                                            // back, so 6ABC123 returns to 06ABC123 while 34ABC12
                                            // stays as it is. A one-character plate makes
                                            // Substring throw and is left unchanged by the empty
                                            // catch.
                                            if (!string.IsNullOrEmpty(ps.Plaka))
                                            {
                                                try
                                                {
                                                    string text = string.Empty;
                                                    foreach (char ch in ps.Plaka.Substring(0, 2))
                                                    {
                                                        if (char.IsDigit(ch))
                                                            text += ch;
                                                    }
                                                    if (text.Length == 1)
                                                        ps.Plaka = "0" + ps.Plaka;
                                                    else if (text.Length == 3)
                                                        ps.Plaka = ps.Plaka.Substring(1);
                                                }
                                                catch { }
                                            }
                                            // int.Parse of BrutMetreKare comes last in this block,
                                            // so the other property fields are already copied when
                                            // an absent or non-numeric value throws; YuzOlcumu
                                            // alone then stays unset.
                                            try
                                            {
                                                ps.YapiTarzi = imr.YapiTarzi;
                                                ps.ToplatKat = imr.ToplamKat;
                                                ps.KKullanimSekli = imr.KullanimSekli;
                                                ps.Pafta = imr.Pafta;
                                                ps.DaskPoliceNo = imr.DaskPoliceNo;
                                                ps.SigortaEttirenAdresNo = imr.SigortaEttirenAdresNo;
                                                ps.SayfaNo = imr.Sayfa;
                                                ps.Parsel = imr.Parsel;
                                                ps.Ada = imr.Ada;
                                                ps.YuzOlcumu = int.Parse(imr.BrutMetreKare);
                                            }
                                            catch { }
                                            // Builds the risk address by appending each non-empty
                                            // part after a dash and IlAdi after a slash; for
                                            // example, RizikoAdres A, KapiNo 5 and IlAdi X give
                                            // A-5/X. Parts are compared with string.Empty only, so
                                            // an absent element (null) still appends its
                                            // separator.
                                            try
                                            {
                                                ps.RizikoAdres = imr.RizikoAdres;
                                                if (imr.Mah_Koy_Koyu != string.Empty)
                                                    ps.RizikoAdres = ps.RizikoAdres + "-" + imr.Mah_Koy_Koyu;
                                                if (imr.KapiNo != string.Empty)
                                                    ps.RizikoAdres = ps.RizikoAdres + "-" + imr.KapiNo;
                                                if (imr.IcKapiNo != string.Empty)
                                                    ps.RizikoAdres = ps.RizikoAdres + "-" + imr.IcKapiNo;
                                                if (imr.CadSokakBulAptSiteBlok != string.Empty)
                                                    ps.RizikoAdres = ps.RizikoAdres + "-" + imr.CadSokakBulAptSiteBlok;
                                                if (imr.Bucak != string.Empty)
                                                    ps.RizikoAdres = ps.RizikoAdres + "-" + imr.Bucak;
                                                if (imr.IlceAdi != string.Empty)
                                                    ps.RizikoAdres = ps.RizikoAdres + "-" + imr.IlceAdi;
                                                if (imr.IlAdi != string.Empty)
                                                    ps.RizikoAdres = ps.RizikoAdres + "/" + imr.IlAdi;
                                                ps.RizikoIl = imr.IlAdi;
                                                ps.RizikoIlce = imr.IlceAdi;
                                                ps.RizikoIlceKodu = imr.IlceKodu;
                                                ps.RizikoIlKodu = imr.IlKodu;
                                            }
                                            catch { }
                                        }
                                        else
                                            IsKayitli++;
                                        barDurum.Durum++;
                                    }
                                    // The same isKayitli/isKosullu test decides whether the mapped
                                    // ps is completed and added, using the flag left by the last
                                    // Police element.
                                    if ((!isKayitli & !isKosullu) | (isKayitli & isKosullu))
                                    {
                                        try
                                        {
                                            // Looks up Branslar.branslar by the record's BransAdi.
                                            // With a match, Brans and BransNo come from it;
                                            // otherwise BransNo falls back to 19 and Brans keeps
                                            // its previous value.
                                            var brn = Branslar.branslar.Find(ih => ih.BransAdi == ps.BransAdi);
                                            if (brn != null)
                                            {
                                                ps.Brans = brn.BransAdi;
                                                ps.BransNo = brn.BransNo;
                                            }
                                            else
                                            {
                                                ps.BransNo = 19;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            // An empty ZeyilKodu is stored as 0. Any other
                                            // non-null code is replaced by the first element
                                            // ZeyilTipi.Zeyil returns for it, or by -99 when that
                                            // element is null. Lookup failures leave the code as
                                            // read.
                                            if (ps.ZeyilKodu == string.Empty)
                                                ps.ZeyilKodu = "0";
                                            if (ps.ZeyilKodu != "0" && ps.ZeyilKodu != null)
                                            {
                                                string[] zeyil = ZeyilTipi.Zeyil(ps.ZeyilKodu, "BUGSAD");
                                                ps.ZeyilKodu = zeyil[0] == null ? "-99" : zeyil[0].ToString();
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        // The Taksit list is rebuilt for each added record.
                                        // Numbering starts at 1 and keeps running across all
                                        // OdemeSekilleri groups.
                                        ps.Taksit = new List<ServicePolice.TaksitlerSurregate>();
                                        int taksitNo = 1;
                                        if (ek.taksitKomisyon != null)
                                        {
                                            foreach (var ih in ek.taksitKomisyon)
                                            {
                                                foreach (var zx in ih.tck)
                                                {
                                                    // SanalPos turns true at the first Taksit with
                                                    // KrediKartOdemeTipi 4 and stays true. Installments
                                                    // before it keep false in val.SanalPos, while later
                                                    // ones and the record itself carry true.
                                                    if (!ps.SanalPos)
                                                        ps.SanalPos = zx.OdemeTipi == "4";
                                                    var val = new ServicePolice.TaksitlerSurregate();
                                                    val.TaksitNo = taksitNo;
                                                    // Convert.ToDateTime uses the current culture and
                                                    // returns DateTime.MinValue for an absent attribute
                                                    // (null). Unparsable text throws into the IsHatali
                                                    // catch.
                                                    val.Tarih = Convert.ToDateTime(zx.Tarih);
                                                    val.Tutar = (Decimal)SayiCevir(zx.Tutar);
                                                    // For a record with negative BrutPrim, positive
                                                    // installment amounts are negated so their signs
                                                    // match. Amounts that are already negative are left
                                                    // as they are.
                                                    if (ps.BrutPrim < decimal.Zero & val.Tutar > decimal.Zero)
                                                        val.Tutar *= decimal.MinusOne;
                                                    val.OdenenTutar = decimal.Zero;
                                                    val.AlinanTutar = decimal.Zero;
                                                    val.SanalPos = ps.SanalPos;
                                                    val.isPolice = false;
                                                    val.isSirket = true;
                                                    val.KKAdi = zx.KKAdi;
                                                    val.KKNo = zx.KKNo;
                                                    val.KKSK = zx.KKSK;
                                                    ps.Taksit.Add(val);
                                                    taksitNo++;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Without OdemeSekilleri, installments come from
                                            // TaksitPrimi. These carry no card data, and SanalPos
                                            // is not changed by them.
                                            foreach (var ih in ek.taksitPrimi)
                                            {
                                                foreach (var zx in ih.tpi)
                                                {
                                                    var val = new ServicePolice.TaksitlerSurregate();
                                                    val.TaksitNo = taksitNo;
                                                    val.Tarih = Convert.ToDateTime(zx.trh);
                                                    val.Tutar = (Decimal)SayiCevir(zx.ToL);
                                                    if (ps.BrutPrim < decimal.Zero & val.Tutar > decimal.Zero)
                                                        val.Tutar *= decimal.MinusOne;
                                                    val.OdenenTutar = decimal.Zero;
                                                    val.AlinanTutar = decimal.Zero;
                                                    val.SanalPos = ps.SanalPos;
                                                    val.isPolice = false;
                                                    val.isSirket = true;
                                                    ps.Taksit.Add(val);
                                                    taksitNo++;
                                                }
                                            }
                                        }
                                        // When the installments do not add up to BrutPrim, the
                                        // first installment absorbs the difference. For example,
                                        // BrutPrim 100 with three installments of 33.33 makes the
                                        // first 33.34. With no installments the record is added
                                        // with an empty list.
                                        if (ps.Taksit.Sum(tk => tk.Tutar) != ps.BrutPrim && ps.Taksit.Count > 0)
                                            ps.Taksit.First().Tutar += ps.BrutPrim - ps.Taksit.Sum(tk => tk.Tutar);
                                        ps.isPolice = false;
                                        ps.DisAcente = isDisAcente;
                                        // The record is appended to the shared list, and
                                        // IsTransfer and the progress counter are raised.
                                        policeler.Add(ps);
                                        IsTransfer++;
                                        barDurum.Durum++;
                                    }
                                }
                                catch
                                {
                                    // Any exception while mapping a polices element counts it once
                                    // in IsHatali. Values already written into the shared ps stay
                                    // there.
                                    IsHatali++;
                                    barDurum.Durum++;
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // Failures in the detail call or its parse are logged with code 5 and
                            // tanim 3, then the next list entry is processed.
                            log = Durum.Log(5);
                            barDurum.Durum++;
                            LogYaz(log, "3");
                        }

                    }
                }
            }
            catch (Exception)
            {
                // Failures in the list call or its parse end this window. They are logged with
                // code 5 and tanim 3.
                log = Durum.Log(5);
                barDurum.Durum++;
                LogYaz(log, "3");
            }
        }

        /// <summary>
        /// Reads a saved XML file with the same polices/Police layout and maps it much like
        /// PoliceleriAl. It creates a new PoliceSurrogate per polices element and catches no
        /// exceptions per record, so one bad record stops the file and the exception reaches
        /// griTransfer's catch. It returns the shared policeler list.
        /// </summary>
        public List<ServicePolice.PoliceSurrogate> xmlOku(string dosya)
        {
            // XDocument.Load reads the whole file when the query is built. The projection is
            // deferred, so both pol.Count() and the foreach below rebuild the anonymous objects.
            var pol = from c in System.Xml.Linq.XDocument.Load(dosya)
                           .Descendants("polices")
                      select new
                      {
                          kayitlar = from p in c.Descendants("Police")
                                     select new
                                     {
                                         PoliceNo = (string)p.Element("PoliceNo"),
                                         ZeyilNo = (string)p.Element("ZeyilNo"),
                                         ZeyilKodu = (string)p.Element("ZeyilKodu"),
                                         YenilemeNo = (string)p.Element("YenilemeNo"),
                                         AcenteKodu = (string)p.Element("AcenteKodu"),
                                         UrunKodu = (string)p.Element("UrunKodu"),
                                         TanzimTarihi = (string)p.Element("TanzimTarihi"),
                                         BaslangicTarihi = (string)p.Element("BaslangicTarihi"),
                                         BitisTarihi = (string)p.Element("BitisTarihi"),
                                         Plaka = (string)p.Element("Plaka"),
                                         IptalTarihi = (string)p.Element("IptalTarihi"),
                                         OncekiPoliceNo = (string)p.Element("OncekiPoliceNo"),
                                         OncekiYenilemeNo = (string)p.Element("OncekiYenilemeNo"),
                                         OncekiAcenteKodu = (string)p.Element("OncekiAcenteKodu"),
                                         OncekiSirketKodu = (string)p.Element("OncekiSirketKodu"),
                                         SigortaEttirenAdi = (string)p.Element("SigortaEttirenAdi"),
                                         SigortaEttirenSoyadi = (string)p.Element("SigortaEttirenSoyadi"),
                                         SigortaEttirenTCKimlikNo = (string)p.Element("SigortaEttirenTCKimlikNo"),
                                         SigortaEttirenVergiNo = (string)p.Element("SigortaEttirenVergiNo"),
                                         SigortaEttirenIlceAdi = (string)p.Element("SigortaEttirenIlceAdi"),
                                         SigortaEttirenIlAdi = (string)p.Element("SigortaEttirenIlAdi"),
                                         SigortaEttirenIlceKodu = (string)p.Element("SigortaEttirenIlceKodu"),
                                         SigortaEttirenIlKodu = (string)p.Element("SigortaEttirenIlKodu"),
                                         TCVergiNo = (string)p.Element("TCVergiNo"),
                                         SigortaliTCKimlikNo = (string)p.Element("SigortaliTCKimlikNo"),
                                         SigortaliVergiNo = (string)p.Element("SigortaliVergiNo"),
                                         SigortaliAd = (string)p.Element("SigortaliAd"),
                                         SigortaliSoyad = (string)p.Element("SigortaliSoyad"),
                                         SigortaliDogumTarihi = (string)p.Element("SigortaliDogumTarihi"),
                                         SigortaliEposta = (string)p.Element("SigortaliEposta"),
                                         SigortaliIlceAdi = (string)p.Element("SigortaliIlceAdi"),
                                         SigortaliIlAdi = (string)p.Element("SigortaliIlAdi"),
                                         SigortaliKimlikNo = (string)p.Element("SigortaliKimlikNo"),
                                         NetPrim = (string)p.Element("NetPrim"),
                                         BrutPrim = (string)p.Element("BrutPrim"),
                                         Komisyon = (string)p.Element("Komisyon"),
                                         GiderVergisi = (string)p.Element("GiderVergisi"),
                                         KurTL = (float?)p.Element("KurTL") ?? 0f,
                                         DovizTipi = (string)p.Element("DovizTipi"),
                                         AracMarka = (string)p.Element("AracMarka"),
                                         AracKodu = (string)p.Element("AracKodu"),
                                         AracModelYili = (string)p.Element("AracModelYili"),
                                         AracMarkaTipi = (string)p.Element("AracMarkaTipi"),
                                         AracSasiNo = (string)p.Element("AracSasiNo"),
                                         AracMotorNo = (string)p.Element("AracMotorNo"),
                                         DaskPoliceNo = (string)p.Element("DaskPoliceNo"),
                                         ToplamKat = (string)p.Element("ToplamKat"),
                                         KullanimSekli = (string)p.Element("KullanimSekli"),
                                         BrutMetreKare = (string)p.Element("BrutMetreKare"),
                                         YapiTarzi = (string)p.Element("YapiTarzi"),
                                         Pafta = (string)p.Element("Pafta"),
                                         Parsel = (string)p.Element("Parsel"),
                                         Sayfa = (string)p.Element("Sayfa"),
                                         Ada = (string)p.Element("Ada"),
                                         SigortaEttirenAdresNo = (string)p.Element("SigortaEttirenAdresNo"),
                                         RizikoAdres = (string)p.Element("RizikoAdres"),
                                         Mah_Koy_Koyu = (string)p.Element("Mah_Koy_Koyu"),
                                         KapiNo = (string)p.Element("KapiNo"),
                                         IcKapiNo = (string)p.Element("IcKapiNo"),
                                         CadSokakBulAptSiteBlok = (string)p.Element("CadSokakBulAptSiteBlok"),
                                         Bucak = (string)p.Element("Bucak"),
                                         IlceAdi = (string)p.Element("IlceAdi"),
                                         IlAdi = (string)p.Element("IlAdi"),
                                         IlceKodu = (string)p.Element("IlceKodu"),
                                         IlKodu = (string)p.Element("IlKodu")
                                     },
                          taksitKomisyon = c.Element("OdemeSekilleri") == null ? null :
                                     from o in c.Descendants("OdemeSekilleri")
                                     select new
                                     {
                                         tck = from l in o.Descendants("Taksit")
                                               select new
                                               {
                                                   Tarih = (string)l.Attribute("OdemeTarihi"),
                                                   Tutar = (string)l.Attribute("Tutar"),
                                                   KKNo = (string)l.Attribute("KrediKartNo"),
                                                   KKAdi = (string)l.Attribute("KrediKartSahibiAdSoyad"),
                                                   KKSK = (string)l.Attribute("KrediKartSonKullanmaTarihi"),
                                                   OdemeTipi = (string)l.Attribute("KrediKartOdemeTipi")
                                               }
                                     },
                          taksitPrimi = from t in c.Descendants("TaksitPrimi")
                                        select new
                                        {
                                            tpi = from l in t.Descendants("Taksit")
                                                  select new
                                                  {
                                                      trh = (string)l.Element("Tarih"),
                                                      ToL = (string)l.Element("Tutar")
                                                  }
                                        }
                      };
            // IsOkunan counts polices elements here, not Police entries.
            IsOkunan += pol.Count();
            barDurum.Durum++;
            foreach (var upl in pol)
            {
                ServicePolice.PoliceSurrogate ps = new ServicePolice.PoliceSurrogate();
                // isKayitli is reset per polices element. The add check after the loop uses the
                // value from its last Police element, or false when there is none.
                bool isKayitli = false;
                foreach (var imr in upl.kayitlar)
                {
                    // ZeyilNo is normalized with int.Parse as in PoliceleriAl, so 007 becomes 7
                    // and empty becomes 0. Here an absent or non-numeric value ends the whole file
                    // read.
                    ps.ZeyilNo = (imr.ZeyilNo == string.Empty ? "0" : int.Parse(imr.ZeyilNo).ToString());
                    ps.YenilemeNo = (imr.YenilemeNo == string.Empty ? "0" : imr.YenilemeNo);
                    isKayitli = kontrol.Where(k => k.PoliceNo == imr.PoliceNo & k.ZeyilNo == ps.ZeyilNo & k.UrunKodu == imr.UrunKodu).Count() > 0;
                    // The condition equals isKayitli == isKosullu. Skipped records are not counted
                    // in this mode.
                    if ((!isKayitli & !isKosullu) | (isKayitli & isKosullu))
                    {
                        ps.PoliceNo = imr.PoliceNo;
                        ps.TanzimTarihi = DateTime.Parse(imr.TanzimTarihi);
                        ps.BaslangicTarihi = DateTime.Parse(imr.BaslangicTarihi);
                        ps.BitisTarihi = DateTime.Parse(imr.BitisTarihi);
                        ps.UrunKodu = imr.UrunKodu == null ? "0" : imr.UrunKodu;
                        ps.ZeyilKodu = imr.ZeyilKodu;
                        ps.SirketAdi = "KOCAELİ SİGORTA";
                        ps.SirketKodu = "KCKSIGORTASTAR";
                        ps.AcenteNo = imr.AcenteKodu;
                        ps.SirketID = SirketSifre;
                        ps.KayitTarihi = DateTime.Parse(imr.TanzimTarihi);
                        ps.isAktif = imr.IptalTarihi == string.Empty;
                        ps.SigortaEttirenAdi = imr.SigortaEttirenAdi;
                        ps.SigortaEttirenIlAdi = imr.SigortaEttirenIlAdi;
                        ps.SigortaEttirenIlceAdi = imr.SigortaEttirenIlceAdi;
                        ps.SigortaEttirenIlceKodu = imr.SigortaEttirenIlceKodu;
                        ps.SigortaEttirenIlKodu = imr.SigortaEttirenIlKodu;
                        // There is no passport fallback here. An 11-character
                        // SigortaEttirenTCKimlikNo is used; otherwise SigortaEttirenVergiNo is
                        // used, even when it is null.
                        ps.SigortaEttirenisTC = imr.SigortaEttirenTCKimlikNo != null && imr.SigortaEttirenTCKimlikNo.Length == 11;
                        ps.SigortaEttirenSoyadi = imr.SigortaEttirenSoyadi;
                        if (ps.SigortaEttirenisTC)
                            ps.SigortaEttirenTCVergi = imr.SigortaEttirenTCKimlikNo;
                        else
                            ps.SigortaEttirenTCVergi = imr.SigortaEttirenVergiNo;
                        if (imr.TCVergiNo != string.Empty)
                            ps.TCVergiNo = imr.TCVergiNo;
                        ps.SigortaliAdi = imr.SigortaliAd;
                        ps.SigortaliDogumTarihi = imr.SigortaliDogumTarihi;
                        ps.SigortaliEPosta = imr.SigortaliEposta;
                        ps.SigortaliIlAdi = imr.SigortaliIlAdi;
                        ps.SigortaliIlceAdi = imr.SigortaliIlceAdi;
                        ps.SigortaliSoyadi = imr.SigortaliSoyad;
                        ps.TCVergiNo = imr.SigortaliTCKimlikNo;
                        ps.isTC = imr.SigortaliTCKimlikNo.Length == 11;
                        ps.Ay = ps.TanzimTarihi.Month;
                        ps.Yil = ps.TanzimTarihi.Year;
                        ps.SanalPos = SanalPos;
                        try
                        {
                            ps.OncekiAcenteKodu = imr.OncekiAcenteKodu;
                            ps.OncekiPoliceNo = imr.OncekiPoliceNo;
                            ps.OncekiSirketKodu = imr.OncekiSirketKodu;
                            ps.OncekiYenilemeNo = imr.OncekiYenilemeNo;
                        }
                        catch { }
                        if (ps.isTC)
                            ps.TCVergiNo = imr.SigortaliTCKimlikNo;
                        else
                            ps.TCVergiNo = imr.SigortaliVergiNo;
                        // TCVergiNo is assigned several times, and the last assignment wins:
                        // SigortaliKimlikNo replaces it whenever that value is not the empty
                        // string.
                        if (imr.SigortaliKimlikNo != string.Empty)
                            ps.TCVergiNo = imr.SigortaliKimlikNo;
                        // Sign rule shared with PoliceleriAl: inactive records with a non-zero
                        // ZeyilNo and a non-empty code outside the six listed have their amounts
                        // negated, and GiderVergisi follows the same sign.
                        if (!ps.isAktif && ps.ZeyilNo != "0" & (ps.ZeyilKodu != "DS023" & ps.ZeyilKodu != "KS023" &
                            ps.ZeyilKodu != "KS024" & ps.ZeyilKodu != "DS027S" & ps.ZeyilKodu != "KS027C" & ps.ZeyilKodu != "DS029" &
                            ps.ZeyilKodu != string.Empty))
                        {
                            ps.NetPrim = (Decimal)SayiCevir(imr.NetPrim) * decimal.MinusOne;
                            ps.BrutPrim = (Decimal)SayiCevir(imr.BrutPrim) * decimal.MinusOne;
                            ps.Komisyon = (Decimal)SayiCevir(imr.Komisyon) * decimal.MinusOne;
                            if (imr.GiderVergisi != null)
                                ps.BrutPrim = ps.BrutPrim + (Decimal)(SayiCevir(imr.GiderVergisi) * -1);
                        }
                        else
                        {
                            ps.NetPrim = (Decimal)SayiCevir(imr.NetPrim);
                            ps.Komisyon = (Decimal)SayiCevir(imr.Komisyon);
                            ps.BrutPrim = (Decimal)SayiCevir(imr.BrutPrim);
                            if (imr.GiderVergisi != null)
                                ps.BrutPrim = ps.BrutPrim + (Decimal)SayiCevir(imr.GiderVergisi);
                        }
                        // Signs are aligned with isAktif for any non-zero ZeyilNo, with NetPrim's
                        // sign alone deciding whether all three amounts flip.
                        if (ps.ZeyilNo != "0" && (ps.isAktif && ps.NetPrim < decimal.Zero ||
                            !ps.isAktif && ps.NetPrim > decimal.Zero))
                        {
                            ps.NetPrim *= -1;
                            ps.BrutPrim *= -1;
                            ps.Komisyon *= -1;
                        }
                        ps.DKomisyon = 0;
                        if (imr.DovizTipi == "0")
                            ps.DovizTipi = "YTL";
                        else if (imr.DovizTipi == "1")
                            ps.DovizTipi = "USD";
                        else
                            ps.DovizTipi = imr.DovizTipi;
                        ps.Kur = imr.KurTL;
                        try
                        {
                            // A zero rate becomes 1, as in PoliceleriAl, so conversion keeps
                            // values unchanged when KurTL is absent.
                            switch (ps.Kur)
                            {
                                case 0:
                                    ps.Kur = 1;
                                    break;
                            }
                            if (ps.DovizTipi == "YTL")
                            {
                                ps.NetPrimTL = ps.NetPrim;
                                ps.BrutPrimTL = ps.BrutPrim;
                                ps.KomisyonTL = ps.Komisyon;
                                ps.GiderVergisiTL = ps.GiderVergisi;
                                ps.YSVTL = ps.YSV;
                                ps.TrafikGelistirmeFonuTL = ps.TrafikGelistirmeFonu;
                                ps.GuvenceHesapPayiTL = ps.GuvenceHesapPayi;
                            }
                            else
                            {
                                ps.NetPrimTL = Math.Round(Convert.ToDecimal((float)ps.NetPrim * ps.Kur), 2);
                                ps.BrutPrimTL = Math.Round(Convert.ToDecimal((float)ps.BrutPrim * ps.Kur), 2);
                                ps.KomisyonTL = Math.Round(Convert.ToDecimal((float)ps.Komisyon * ps.Kur), 2);
                                ps.GiderVergisiTL = Math.Round(Convert.ToDecimal((float)ps.GiderVergisi * ps.Kur), 2);
                                ps.YSVTL = Math.Round(Convert.ToDecimal((float)ps.YSV * ps.Kur), 2);
                                ps.TrafikGelistirmeFonuTL = Math.Round(Convert.ToDecimal((float)ps.TrafikGelistirmeFonu * ps.Kur), 2);
                                ps.GuvenceHesapPayiTL = Math.Round(Convert.ToDecimal((float)ps.GuvenceHesapPayi * ps.Kur), 2);
                                // Here the TL rewrite depends on UrunKodu DOVKS rather than on
                                // USD. A USD record with another product keeps its USD amounts and
                                // rate, with TL copies only in the TL fields.
                                if (ps.UrunKodu == "DOVKS")
                                {
                                    ps.NetPrim = ps.NetPrimTL;
                                    ps.BrutPrim = ps.BrutPrimTL;
                                    ps.Komisyon = ps.KomisyonTL;
                                    ps.Kur = 1;
                                    ps.DovizTipi = "YTL";
                                }
                            }
                        }
                        catch { }
                        // Plate handling matches PoliceleriAl: one leading zero is dropped, then a
                        // single leading digit is padded back with 0.
                        ps.Plaka = imr.Plaka == null | imr.Plaka == string.Empty ? string.Empty : imr.Plaka.Substring(0, 1) == "0" ? imr.Plaka.Substring(1) : imr.Plaka;
                        ps.AracMarkasi = imr.AracMarka;
                        ps.AracMarkaTipi = imr.AracMarkaTipi;
                        ps.AracKodu = imr.AracKodu;
                        ps.AracModelYili = imr.AracModelYili;
                        ps.AracMotorNo = imr.AracMotorNo;
                        ps.AracSasiNo = imr.AracSasiNo;
                        if (!string.IsNullOrEmpty(ps.Plaka))
                        {
                            try
                            {
                                string text = string.Empty;
                                foreach (char ch in ps.Plaka.Substring(0, 2))
                                {
                                    if (char.IsDigit(ch))
                                        text += ch;
                                }
                                if (text.Length == 1)
                                    ps.Plaka = "0" + ps.Plaka;
                                else if (text.Length == 3)
                                    ps.Plaka = ps.Plaka.Substring(1);
                            }
                            catch { }
                        }
                        // The property fields are copied before int.Parse of BrutMetreKare, so a
                        // bad area value leaves only YuzOlcumu unset.
                        try
                        {
                            ps.YapiTarzi = imr.YapiTarzi;
                            ps.ToplatKat = imr.ToplamKat;
                            ps.KKullanimSekli = imr.KullanimSekli;
                            ps.Pafta = imr.Pafta;
                            ps.DaskPoliceNo = imr.DaskPoliceNo;
                            ps.SigortaEttirenAdresNo = imr.SigortaEttirenAdresNo;
                            ps.SayfaNo = imr.Sayfa;
                            ps.Parsel = imr.Parsel;
                            ps.Ada = imr.Ada;
                            ps.YuzOlcumu = int.Parse(imr.BrutMetreKare);
                        }
                        catch { }
                        // The risk address is built as in PoliceleriAl: dashes between the
                        // non-empty parts and a slash before IlAdi.
                        try
                        {
                            ps.RizikoAdres = imr.RizikoAdres;
                            if (imr.Mah_Koy_Koyu != string.Empty)
                                ps.RizikoAdres = ps.RizikoAdres + "-" + imr.Mah_Koy_Koyu;
                            if (imr.KapiNo != string.Empty)
                                ps.RizikoAdres = ps.RizikoAdres + "-" + imr.KapiNo;
                            if (imr.IcKapiNo != string.Empty)
                                ps.RizikoAdres = ps.RizikoAdres + "-" + imr.IcKapiNo;
                            if (imr.CadSokakBulAptSiteBlok != string.Empty)
                                ps.RizikoAdres = ps.RizikoAdres + "-" + imr.CadSokakBulAptSiteBlok;
                            if (imr.Bucak != string.Empty)
                                ps.RizikoAdres = ps.RizikoAdres + "-" + imr.Bucak;
                            if (imr.IlceAdi != string.Empty)
                                ps.RizikoAdres = ps.RizikoAdres + "-" + imr.IlceAdi;
                            if (imr.IlAdi != string.Empty)
                                ps.RizikoAdres = ps.RizikoAdres + "/" + imr.IlAdi;
                            ps.RizikoIl = imr.IlAdi;
                            ps.RizikoIlce = imr.IlceAdi;
                            ps.RizikoIlceKodu = imr.IlceKodu;
                            ps.RizikoIlKodu = imr.IlKodu;
                        }
                        catch { }

                    }
                }
                // The record is completed and added only when the last Police element passed the
                // filter. This is the same add check PoliceleriAl uses.
                if ((!isKayitli & !isKosullu) | (isKayitli & isKosullu))
                {
                    ps.Taksit = new List<ServicePolice.TaksitlerSurregate>();
                    int taksitNo = 1;
                    if (upl.taksitKomisyon != null)
                    {
                        foreach (var ih in upl.taksitKomisyon)
                        {
                            // tck comes from a query and is never null. The check keeps the same
                            // loop shape as PoliceleriAl.
                            if (ih.tck != null)
                            {
                                foreach (var zx in ih.tck)
                                {
                                    if (!ps.SanalPos)
                                        ps.SanalPos = zx.OdemeTipi == "4";
                                    var val = new ServicePolice.TaksitlerSurregate();
                                    val.TaksitNo = taksitNo;
                                    val.Tarih = Convert.ToDateTime(zx.Tarih);
                                    val.Tutar = (Decimal)SayiCevir(zx.Tutar);
                                    // Positive installments are negated for a negative BrutPrim so
                                    // they follow the record's sign.
                                    if (ps.BrutPrim < decimal.Zero & val.Tutar > decimal.Zero)
                                        val.Tutar *= decimal.MinusOne;
                                    val.OdenenTutar = decimal.Zero;
                                    val.AlinanTutar = decimal.Zero;
                                    val.SanalPos = ps.SanalPos;
                                    val.isPolice = false;
                                    val.isSirket = true;
                                    val.KKAdi = zx.KKAdi;
                                    val.KKNo = zx.KKNo;
                                    val.KKSK = zx.KKSK;
                                    ps.Taksit.Add(val);
                                    taksitNo++;
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (var ih in upl.taksitPrimi)
                        {
                            foreach (var zx in ih.tpi)
                            {
                                var val = new ServicePolice.TaksitlerSurregate();
                                val.TaksitNo = taksitNo;
                                val.Tarih = Convert.ToDateTime(zx.trh);
                                val.Tutar = (Decimal)SayiCevir(zx.ToL);
                                if (ps.BrutPrim < decimal.Zero & val.Tutar > decimal.Zero)
                                    val.Tutar *= decimal.MinusOne;
                                val.OdenenTutar = decimal.Zero;
                                val.AlinanTutar = decimal.Zero;
                                val.SanalPos = ps.SanalPos;
                                val.isPolice = false;
                                val.isSirket = true;
                                ps.Taksit.Add(val);
                                taksitNo++;
                            }
                        }
                    }
                    // The first installment absorbs any difference from BrutPrim. For example, 100
                    // split as 33.33 three times makes the first 33.34.
                    if (ps.Taksit.Sum(tk => tk.Tutar) != ps.BrutPrim && ps.Taksit.Count > 0)
                        ps.Taksit.First().Tutar += ps.BrutPrim - ps.Taksit.Sum(tk => tk.Tutar);
                    try
                    {
                        // Branch lookup by BransAdi, with BransNo 19 when nothing matches. Any
                        // exception is ignored.
                        var brn = Branslar.branslar.Find(ih => ih.BransAdi == ps.BransAdi);
                        if (brn != null)
                        {
                            ps.Brans = brn.BransAdi;
                            ps.BransNo = brn.BransNo;
                        }
                        else
                        {
                            ps.BransNo = 19;
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        string[] zeyil = ZeyilTipi.Zeyil(ps.ZeyilKodu, "BUGSAD");
                        ps.ZeyilKodu = ps.BrutPrim > decimal.Zero ? "0" : "-99";
                        ps.isAktif = zeyil[1] == null || bool.Parse(zeyil[1].ToString());
                    }
                    catch
                    {
                    }
                    ps.isPolice = false;
                    // SigortaliUnvan joins the copied first and last names with a space. An absent
                    // part becomes empty text in the joined value.
                    ps.SigortaliUnvan = ps.SigortaliAdi + " " + ps.SigortaliSoyadi;
                    // The record is appended to the shared list, and the progress counters are
                    // raised.
                    policeler.Add(ps);
                    IsTransfer++;
                    barDurum.Durum++;
                }
            }
            return policeler;
        }
        /// <summary>
        /// Parses amounts with tr-TR rules, where a comma is the decimal point and a period groups
        /// thousands: 1.234,56 gives 1234.56, and a trailing sign is accepted, so 12,5- gives
        /// -12.5. TryParse's result is not checked, so null, empty or unparsable text returns 0.
        /// That is why absent amount elements become zero.
        /// </summary>
        double SayiCevir(string c)
        {
            double value;
            NumberStyles styles = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowCurrencySymbol;
            // A new tr-TR culture object is created on every call, so parsing does not depend on
            // the machine's current culture.
            CultureInfo culture = CultureInfo.CreateSpecificCulture("tr-TR");
            double.TryParse(c, styles, culture, out value);
            return value;
        }
    }
}
