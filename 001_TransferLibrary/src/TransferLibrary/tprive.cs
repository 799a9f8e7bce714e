/*
 * Fetches policy records either from a remote HTTP service or from a local XML file, and maps each
 * record into a PoliceSurrogate carrying premiums, currency values, identity numbers, vehicle,
 * DASK, address and installment data, then submits the collected list through PoliceServiceClient.
 * TransferAl is the entry point: it chooses the source from Klasor, splits a long date range into
 * windows of at most Limit days, and calls PoliceleriAl once per window or xmlOku once for the
 * file. Both readers append to the shared aktarilanlar list and raise the shared counters and
 * barDurum.Durum. HavuzaGonder sends the list asynchronously, and HavuzEkleTamamlandi logs the
 * reply through LogEkle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Net;
using System.Web;
using System.ServiceModel;
using TransferLibrary.ServicePolice;
using System.Net.Security;
using TransferLibrary;
using BeltaVik;

namespace TransferLibrary
{
    /// <summary>
    /// Holds the caller-set configuration (credentials, endpoint, proxy, date window, flags)
    /// together with the run state, so one instance drives one transfer. Nothing in the class
    /// resets the counters or aktarilanlar. A second TransferAl call on the same instance therefore
    /// adds to the earlier totals and returns the earlier policies again.
    /// </summary>
    public class tPrive
    {
        public List<PoliceSurrogate> police = new List<PoliceSurrogate>();
        public List<PoliceEklerSurregate> ekler = new List<PoliceEklerSurregate>();
        public List<HasarSurregate> hasar = new List<HasarSurregate>();
        public List<TahsilatHavuzuSurregate> tahsilat = new List<TahsilatHavuzuSurregate>();
        /// <summary>
        /// Both readers check each record against these entries. A record matches when sGrNo is 2,
        /// Police equals its policy number and PoliceDet equals its raw renewal number. With
        /// isKosullu false, matches are skipped and counted in IsKayitli. With isKosullu true, only
        /// matches are transferred.
        /// </summary>
        public List<HavuzKontrol> kontrol = new List<HavuzKontrol>();
        /// <summary>
        /// Every PoliceServiceClient built here receives this endpoint address, together with a
        /// configuration name taken from dz.ctf. The log calls and the pool submission therefore
        /// always go to the same place.
        /// </summary>
        public EndpointAddress epPolice;
        /// <summary>
        /// Holds the text of the latest Durum.Log call. The catch paths pass this text straight to
        /// LogEkle, so the logged message is whatever Durum.Log last returned.
        /// </summary>
        public string log = string.Empty;
        /// <summary>
        /// TransferAl uses Klasor to choose the source. An empty string means the remote service,
        /// and any other value is wrapped in a FileInfo and read as an XML file path.
        /// </summary>
        public string Folder = string.Empty, Klasor = string.Empty;
        /// <summary>
        /// IsOkunan counts records read from the source and IsTransfer counts policies added to
        /// aktarilanlar. IsKayitli counts records the kontrol filter skipped, IsHatali counts
        /// policies whose mapping threw, and IsKaydedilen is raised from the pool service reply.
        /// SirketSifre is copied into every policy's SirketID.
        /// </summary>
        public int IsDogaOkunan, IsOkunan, IsTransfer, IsKaydedilen, IsKayitli, IsHatali, SirketSifre;
        /// <summary>
        /// kullaniciAdi, sifre and acentekodu go into the HTTP request bodies. perKullanici and
        /// perSifre are the credentials sent with every PoliceServiceClient call, both for logging
        /// and for the pool submission.
        /// </summary>
        public string kullaniciAdi = string.Empty;
        public string sifre = string.Empty;
        public string perKullanici = string.Empty, perSifre = string.Empty, acentekodu = string.Empty;
        /// <summary>
        /// Written into the PerID of every log entry built by LogEkle.
        /// </summary>
        public int PerID;
        /// <summary>
        /// Used as the FormAdi of every log entry. It is not copied into the policies, which
        /// receive a fixed dz.ctf value as SirketAdi instead.
        /// </summary>
        public string SirketAdi = string.Empty;
        public bool isFolder, isDelete;
        /// <summary>
        /// t1 and t2 bound the query window, and policeListeAl reads them directly. When TransferAl
        /// splits a range it overwrites both fields for each window, so after a split run they hold
        /// the last window rather than the original range.
        /// </summary>
        public DateTime t1, t2;
        /// <summary>
        /// Fark.Days is the number of days after t1 that the run must cover. Limit is the largest
        /// window length in days. TransferAl shrinks Limit for the final window and does not
        /// restore it afterwards.
        /// </summary>
        public TimeSpan Fark;
        public int Limit;
        /// <summary>
        /// When isProxy or the global Degiskenler.isProxySifreKullan flag is set, both HTTP calls
        /// go through the proxy address held in proxy. Because isProxy defaults to true, requests
        /// use the proxy unless the caller clears the flag.
        /// </summary>
        public bool isProxy = true;
        public string proxy = string.Empty;
        public bool isKosullu;
        /// <summary>
        /// Copied into DisAcente on each policy that PoliceleriAl builds. xmlOku does not set
        /// DisAcente.
        /// </summary>
        public bool isDisAcente;
        /// <summary>
        /// Gives the starting SanalPos value for each policy. A flagged installment can later
        /// switch a policy's SanalPos on, but nothing here switches it off.
        /// </summary>
        public bool SanalPos;
        private System.Timers.Timer zamanlayici = new System.Timers.Timer();
        /// <summary>
        /// Progress counter, incremented at each stage and for each record processed. The code
        /// never resets it and has no upper bound for it.
        /// </summary>
        public tbar.BarDurum barDurum = new tbar.BarDurum();
        private PoliceSurrogate seciliPolice = new PoliceSurrogate();
        /// <summary>
        /// The accumulated result. PoliceleriAl and xmlOku append to it, HavuzaGonder sends all of
        /// it, and TransferAl returns it.
        /// </summary>
        private List<PoliceSurrogate> aktarilanlar = new List<PoliceSurrogate>();
        private string mesaj = string.Empty;
        public bool dur;
        /// <summary>
        /// Runs the transfer from the source chosen by Klasor. It calls HavuzaGonder only when at
        /// least one policy was collected. If records were read but none qualified, it logs the
        /// read count instead.
        /// </summary>
        public List<PoliceSurrogate> TransferAl()
        {
            // Logs the start of the run and advances the progress counter before any work begins.
            log = Durum.Log(0); barDurum.Durum++;
            LogEkle(dz.ctf(-1751888187), string.Empty);

            if (Klasor == string.Empty)
            {
                // Splits long ranges into inclusive windows. For example, with Fark.Days 10 and
                // Limit 4, the windows are gun 0 to 3 and gun 4 to 7. At gun 8 the check 11 < 12
                // shrinks Limit to 3, giving gun 8 to 10. Then gun reaches 11, which is past 10,
                // and the loop stops after covering 11 days. Limit must be at least 1, or gun
                // never advances.
                if (Fark.Days > Limit)
                {
                    DateTime baslangic = t1;
                    int gun = 0;
                    while (gun <= Fark.Days)
                    {
                        // Trims the final window so that t2 never goes past the last day of the
                        // range.
                        if (Fark.Days + 1 < gun + Limit)
                            Limit = Fark.Days + 1 - gun;
                        // Each window is computed from the saved baslangic rather than from t1,
                        // because t1 itself is overwritten on every pass.
                        t1 = baslangic.AddDays(gun);
                        t2 = t1.AddDays(Limit - 1);
                        PoliceleriAl();
                        gun += Limit;
                    }
                }
                else
                {
                    PoliceleriAl();
                }

                // At this point every window has been fetched, and each window's failures have
                // already been logged inside PoliceleriAl.
                log = Durum.Log(10); barDurum.Durum++;

                // Submission is asynchronous. TransferAl returns the list before the pool service
                // replies, and the reply is handled later by HavuzEkleTamamlandi.
                if (aktarilanlar.Count > 0)
                { HavuzaGonder(); }
                else if (IsOkunan > 0)
                    LogEkle(IsOkunan + dz.ctf(-1751877463), string.Empty);
            }
            else
            {
                try
                {
                    // FileInfo normalizes Klasor into a full path for xmlOku. An invalid path
                    // throws here and lands in the catch below.
                    FileInfo fi = new FileInfo(Klasor);
                    log = Durum.Log(6); barDurum.Durum++;
                    // xmlOku has no per-record catch. Any record that fails to map aborts the
                    // whole file at this call, and the catch below only logs. Policies already
                    // appended stay in aktarilanlar but are not sent.
                    xmlOku(fi.FullName);
                    log = Durum.Log(10); barDurum.Durum++;
                    if (aktarilanlar.Count > 0)
                    { HavuzaGonder(); }
                    else if (IsOkunan > 0)
                        LogEkle(IsOkunan + dz.ctf(-1751877463), string.Empty);
                }
                catch
                {
                    // Any failure on the file path is logged with the Durum.Log(5) text and an
                    // empty description. The method still returns whatever aktarilanlar holds.
                    log = Durum.Log(5);
                    barDurum.Durum++;
                    LogEkle(log, string.Empty);
                }
            }
            // The returned list is the same instance that HavuzaGonder passed to the service call,
            // so later changes to it are visible to the caller.
            return aktarilanlar;
        }
        /// <summary>
        /// Logs the read and transfer counts, then starts the pool submission on a fresh client. It
        /// subscribes to the completion event before calling, so the reply reaches
        /// HavuzEkleTamamlandi.
        /// </summary>
        private void HavuzaGonder()
        {
            LogEkle(IsOkunan + dz.ctf(-1751887191) + IsTransfer + dz.ctf(-1751887218), string.Empty);
            PoliceServiceClient js = new PoliceServiceClient(dz.ctf(-1751816097), epPolice);
            js.HavuzEkleSPCompleted += new EventHandler<HavuzEkleSPCompletedEventArgs>(HavuzEkleTamamlandi);
            // Sends every collected policy in a single call, authenticated with perKullanici and
            // perSifre.
            js.HavuzEkleSPAsync(perKullanici, perSifre, aktarilanlar);
        }
        /// <summary>
        /// Interprets the pool service reply. Policies returned with a null KayitTarihi are counted
        /// as saved. Only when there are none does it count and log the returned policies that do
        /// have a KayitTarihi, under a separate description.
        /// </summary>
        private void HavuzEkleTamamlandi(object sender, HavuzEkleSPCompletedEventArgs e)
        {
            try
            {
                // Reading e.Result rethrows the error when the asynchronous call failed. The catch
                // then logs that exception's message.
                List<PoliceSurrogate> pol = e.Result;
                if (pol.Count() > 0)
                {
                    // The two branches exclude each other. A reply that mixes null and non-null
                    // KayitTarihi values logs only the null count, which is also added to
                    // IsKaydedilen.
                    if (pol.Where(p => p.KayitTarihi == null).Count() > 0)
                    {
                        IsKaydedilen += pol.Where(p => p.KayitTarihi == null).Count();
                        barDurum.Durum++;
                        LogEkle(IsOkunan + dz.ctf(-1751887191) + IsKaydedilen + dz.ctf(-1751887139), string.Empty);
                    }
                    else if (pol.Where(p => p.KayitTarihi != null).Count() > 0)
                    {
                        // This path does not change IsKaydedilen. It only logs the earlier saved
                        // count next to the number of returned policies whose KayitTarihi is set.
                        LogEkle(IsKaydedilen
                            + dz.ctf(-1751887191) + pol.Where(p => p.KayitTarihi != null).Count()
                            + dz.ctf(-1751887354),
                            dz.ctf(-1751787449));
                    }
                }
            }
            catch (Exception ex)
            {
                LogEkle(ex.Message, dz.ctf(-1751787449));
            }
        }
        /// <summary>
        /// Writes one log entry per call. Each entry is stamped with DateTime.Now, the Transfer
        /// operation type, SirketAdi as the form name and PerID. The caller supplies the
        /// description and the tag text.
        /// </summary>
        void LogEkle(string aciklama, string tanim)
        {
            var data = new PoliceLogSurregate();
            data.TabloAdi = dz.ctf(-1751823795);
            data.FormAdi = SirketAdi;
            data.IslemTarihi = DateTime.Now;
            data.LogIslemTipiNo = PoliceLogIslemTipi.Transfer;
            data.LogAciklama = aciklama;
            data.LogTanim = tanim;
            data.PerID = PerID;
            // A new client is created for every entry, and the asynchronous call is started
            // without a completion handler. Its result and any error are never observed here.
            PoliceServiceClient js = new PoliceServiceClient(dz.ctf(-1751816097), epPolice);
            js.PoliceLogEkleAsync(perKullanici, perSifre, data);
        }
        /// <summary>
        /// Posts the agent's credentials and the t1 to t2 date range to the list endpoint, then
        /// returns the raw response body. PoliceleriAl parses that body as XML.
        /// </summary>
        public string policeListeAl(string kullaniciAdi, string sifre, string acenteNo, string baslangicTarihi, string bitisTarihi)
        {
            // The body is built from dz.ctf separators and the field values. Only sifre passes
            // through HttpUtility.UrlEncode. The dates are t1 and t2 formatted with
            // ToShortDateString, so their format follows the current culture.
            var data = dz.ctf(-1751692278) + kullaniciAdi + dz.ctf(-1751692266) + HttpUtility.UrlEncode(sifre) + dz.ctf(-1751692183) + acenteNo + dz.ctf(-1751692170) + t1.ToShortDateString() + dz.ctf(-1751691842) + t2.ToShortDateString();
            // ContentLength must be the UTF-8 byte count rather than the character count.
            // Non-ASCII characters in the body take more than one byte each.
            byte[] sentData = Encoding.UTF8.GetBytes(data);
            HttpWebRequest httpWReq = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752062965));

            // A proxy is used when either flag is set. The WebProxy bypasses local addresses, and
            // it takes credentials only when the global proxy-credential flag is on.
            if (isProxy || TransferLibrary.Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyHttp = new WebProxy(proxy, true);
                if (TransferLibrary.Degiskenler.isProxySifreKullan)
                    proxyHttp.Credentials = new NetworkCredential(TransferLibrary.Degiskenler.proxyKullaniciAdi, TransferLibrary.Degiskenler.proxySifre);
                httpWReq.Proxy = proxyHttp;
            }
            // Sets the method, Accept, Host, one extra header and the content type from dz.ctf
            // values. Host and ContentLength must be set before GetRequestStream is called.
            httpWReq.Method = dz.ctf(-1751901272);
            httpWReq.ContentLength = sentData.Length;
            httpWReq.Accept = dz.ctf(-1751691988);
            httpWReq.Host = dz.ctf(-1752062548);
            httpWReq.Headers.Add(dz.ctf(-1751901870));
            httpWReq.ContentType = dz.ctf(-1751901249);

            // The request stream is closed before GetResponse, which completes the upload. A
            // non-success HTTP status makes GetResponse throw a WebException, and that exception
            // propagates to the caller's catch.
            Stream httpWReqST = httpWReq.GetRequestStream();
            httpWReqST.Write(sentData, 0, sentData.Length);
            httpWReqST.Close();
            WebResponse httpWRes = httpWReq.GetResponse();

            // Reads the entire response as UTF-8. Neither the reader nor the response is disposed
            // here.
            var reader = new StreamReader(httpWRes.GetResponseStream(), Encoding.UTF8);
            return reader.ReadToEnd();

        }
        /// <summary>
        /// Does the same as policeListeAl but asks the detail endpoint for one policy. That policy
        /// is identified by product code and by policy, renewal and endorsement numbers. This
        /// method does not send a date range.
        /// </summary>
        public string policeTekListeAl(string kullaniciAdi, string sifre, string acenteNo, string urunKodu, string pNo, string yNo, string zNo)
        {
            // The identifying values are concatenated without encoding, in the order product code,
            // policy number, renewal number, endorsement number. The caller passes them straight
            // from the summary list.
            var data = dz.ctf(-1751692278) + kullaniciAdi + dz.ctf(-1751692266) + HttpUtility.UrlEncode(sifre) + dz.ctf(-1751692183) + acenteNo + dz.ctf(-1751691647) + urunKodu + dz.ctf(-1751691629)
                + pNo + dz.ctf(-1751691552) + yNo + dz.ctf(-1751691535) + zNo;
            byte[] sentData = Encoding.UTF8.GetBytes(data);
            HttpWebRequest httpWReq = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752062578));

            if (isProxy || TransferLibrary.Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyHttp = new WebProxy(proxy, true);
                if (TransferLibrary.Degiskenler.isProxySifreKullan)
                    proxyHttp.Credentials = new NetworkCredential(TransferLibrary.Degiskenler.proxyKullaniciAdi, TransferLibrary.Degiskenler.proxySifre);
                httpWReq.Proxy = proxyHttp;
            }
            httpWReq.Method = dz.ctf(-1751901272);
            httpWReq.ContentLength = sentData.Length;
            httpWReq.Accept = dz.ctf(-1751691988);
            httpWReq.Host = dz.ctf(-1752062548);
            httpWReq.Headers.Add(dz.ctf(-1751901870));
            httpWReq.ContentType = dz.ctf(-1751901249);

            Stream httpWReqST = httpWReq.GetRequestStream();
            httpWReqST.Write(sentData, 0, sentData.Length);
            httpWReqST.Close();
            WebResponse httpWRes = httpWReq.GetResponse();

            var reader = new StreamReader(httpWRes.GetResponseStream(), Encoding.UTF8);
            return reader.ReadToEnd();
        }
        /// <summary>
        /// Fetches one date window. It reads the summary list first, then requests the details of
        /// each summary entry and maps every detail record into a PoliceSurrogate. A failure in the
        /// summary call abandons the whole window. A failure in one detail call skips only that
        /// policy, and a failure while mapping counts toward IsHatali.
        /// </summary>
        private void PoliceleriAl()
        {
            // Sets the process-wide protocols to TLS 1.0, 1.1 and 1.2 before any request in this
            // window is made. The setting also affects every other connection in the process.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            // Replaces the process-wide certificate callback. HTTPS connections are accepted only
            // when validation reports SslPolicyErrors.None, and this applies to all later requests
            // in the process.
            ServicePointManager.ServerCertificateValidationCallback = (s, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
            try
            {
                // ToList forces the HTTP call, the parse and the projection to run here. Each
                // summary element yields four values, each taken from the first matching child
                // under a shared parent element. A missing child casts to null rather than
                // throwing.
                var liste = (from pl in XDocument.Parse(policeListeAl(kullaniciAdi, sifre, acentekodu, t1.Date.ToShortDateString(), t2.Date.ToShortDateString())).Descendants(dz.ctf(-1751691673))
                             select new
                             {
                                 PoliceNo = (string)pl.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements(TransferLibrary.Transfer.nwu(0x9bdd061)).FirstOrDefault(),
                                 ZeyilNo = (string)pl.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements(TransferLibrary.Transfer.nwu(0x9bdc9fc)).FirstOrDefault(),
                                 YenilemeNo = (string)pl.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements(TransferLibrary.Transfer.nwu(0x9bdc9c4)).FirstOrDefault(),
                                 UrunKodu = (string)pl.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements(TransferLibrary.Transfer.nwu(0x9bdca54)).FirstOrDefault()
                             }).ToList();

                // An empty summary list leaves the counters untouched, so TransferAl sees nothing
                // read for this window.
                if (liste.Count > 0)
                {
                    IsOkunan += liste.Count;
                    barDurum.Durum++;
                    // Each summary entry causes one more HTTP request. A window with N entries
                    // therefore makes N+1 calls in sequence.
                    foreach (var sh in liste)
                    {
                        try
                        {
                            // XDocument.Parse and the detail request run immediately, inside this
                            // try. The nested collections below stay lazy. A failed request or
                            // malformed XML goes to the per-policy catch, which logs it and moves
                            // on to the next entry.
                            var poltek = from p in XDocument.Parse(policeTekListeAl(kullaniciAdi, sifre, acentekodu, sh.UrunKodu, sh.PoliceNo, sh.YenilemeNo, sh.ZeyilNo)).Descendants(dz.ctf(-1751691673))
                                         select new
                                         {
                                             // Kayitlar is evaluated only when enumerated below,
                                             // inside the per-record try. Any conversion error,
                                             // such as a malformed rate in the (float?) cast, is
                                             // then counted in IsHatali. A missing element gives
                                             // null for strings and 0 for the rate.
                                             Kayitlar = from tek in p.Descendants(TransferLibrary.Transfer.nwu(0x9bdd322))
                                                        select new
                                                        {
                                                            PoliceNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements(TransferLibrary.Transfer.nwu(0x9bdd061)).FirstOrDefault(),
                                                            ZeyilNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements(TransferLibrary.Transfer.nwu(0x9bdc9fc)).FirstOrDefault(),
                                                            ZeyilKodu = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements("zeyilKodu").FirstOrDefault(),
                                                            ZeyilAdi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements(TransferLibrary.Transfer.nwu(0x9bdc7dc)).FirstOrDefault(),
                                                            YenilemeNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements(TransferLibrary.Transfer.nwu(0x9bdc9c4)).FirstOrDefault(),
                                                            AcenteNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements(TransferLibrary.Transfer.nwu(0x9bdcc11)).FirstOrDefault(),
                                                            UrunKodu = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements(TransferLibrary.Transfer.nwu(0x9bdca54)).FirstOrDefault(),
                                                            TanzimTarihi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements(TransferLibrary.Transfer.nwu(0x9bdcaa1)).FirstOrDefault(),
                                                            BaslangicTarihi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements(TransferLibrary.Transfer.nwu(0x9bdca93)).FirstOrDefault(),
                                                            BitisTarihi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements(TransferLibrary.Transfer.nwu(0x9bdca9e)).FirstOrDefault(),
                                                            Plaka = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd4d)).Elements(TransferLibrary.Transfer.nwu(0x9bdcbdf)).FirstOrDefault(),
                                                            SatisAktif = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements(TransferLibrary.Transfer.nwu(0x9bdcc9a)).FirstOrDefault(),
                                                            OncekiPoliceNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements("oncekiPoliceNo").FirstOrDefault(),
                                                            OncekiYenilemeNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements("oncekiYenilemeNo").FirstOrDefault(),
                                                            OncekiTakibeGirenYenilemeNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements("oncekiTakibeGirenYenilemeNo").FirstOrDefault(),
                                                            OncekiAcenteKodu = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements("oncekiAcenteKodu").FirstOrDefault(),
                                                            OncekiTakibeGirenAcenteKodu = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements("oncekiTakibeGirenAcenteKodu").FirstOrDefault(),
                                                            OncekiSirketKodu = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements("oncekiSirketKodu").FirstOrDefault(),
                                                            SigortaEttirenAdi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcdc7)).Elements(TransferLibrary.Transfer.nwu(0x9bdcdb5)).FirstOrDefault(),
                                                            SigortaEttirenSoyadi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcdc7)).Elements(TransferLibrary.Transfer.nwu(0x9bdcb92)).FirstOrDefault(),
                                                            SigortaEttirenTcKimlikNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcdc7)).Elements(TransferLibrary.Transfer.nwu(0x9bdc8b1)).FirstOrDefault(),
                                                            SigortaEttirenVergiNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcdc7)).Elements("vergiNo").FirstOrDefault(),
                                                            SigortaEttirenIlceAdi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcdc7)).Elements(TransferLibrary.Transfer.nwu(0x9bdccc9)).FirstOrDefault(),
                                                            SigortaEttirenIlAdi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcdc7)).Elements(TransferLibrary.Transfer.nwu(0x9bdccd5)).FirstOrDefault(),
                                                            SigortaEttirenIlceKodu = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcdc7)).Elements(TransferLibrary.Transfer.nwu(0x9bdcd78)).FirstOrDefault(),
                                                            SigortaEttirenIlKodu = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcdc7)).Elements(TransferLibrary.Transfer.nwu(0x9bdd021)).FirstOrDefault(),
                                                            SigortaEttirenPasaportNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcdc7)).Elements("pasaportNo").FirstOrDefault(),
                                                            SigortaliTcKimlikNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd2e)).Elements(TransferLibrary.Transfer.nwu(0x9bdcca5)).FirstOrDefault(),
                                                            SigortaliVergiNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd2e)).Elements("vergiNo").FirstOrDefault(),
                                                            SigortaliAdi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd2e)).Elements(TransferLibrary.Transfer.nwu(0x9bdcd09)).FirstOrDefault(),
                                                            SigortaliSoyadi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd2e)).Elements(TransferLibrary.Transfer.nwu(0x9bdce3b)).FirstOrDefault(),
                                                            SigortaliDogumTarihi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd2e)).Elements(TransferLibrary.Transfer.nwu(0x9bdcfa2)).FirstOrDefault(),
                                                            SigortaliEPosta = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd2e)).Elements(TransferLibrary.Transfer.nwu(0x9bdcf65)).FirstOrDefault(),
                                                            SigortaliIlceAdi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd2e)).Elements(TransferLibrary.Transfer.nwu(0x9bdcfc1)).FirstOrDefault(),
                                                            SigortaliIlAdi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd2e)).Elements(TransferLibrary.Transfer.nwu(0x9bdcfec)).FirstOrDefault(),
                                                            SigortaliPasaportNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd2e)).Elements("pasaportNo").FirstOrDefault(),
                                                            NetPrim = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd5d7)).Elements(TransferLibrary.Transfer.nwu(0x9bdd9ac)).FirstOrDefault(),
                                                            BrutPrim = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd5d7)).Elements(TransferLibrary.Transfer.nwu(0x9bdd8d9)).FirstOrDefault(),
                                                            Komisyon = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd5d7)).Elements(TransferLibrary.Transfer.nwu(0x9bdd8fc)).FirstOrDefault(),
                                                            EkPrim = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd284)).Elements(TransferLibrary.Transfer.nwu(0x9bdd064)).FirstOrDefault(),
                                                            ParaKuru = (float?)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd261)).Elements(TransferLibrary.Transfer.nwu(0x9bdccfc)).FirstOrDefault() ?? 0f,
                                                            ParaBirimi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd261)).Elements(TransferLibrary.Transfer.nwu(0x9bdd0eb)).FirstOrDefault(),
                                                            AracMarkasi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd4d)).Elements(TransferLibrary.Transfer.nwu(0x9bdc8ee)).FirstOrDefault(),
                                                            AracKodu = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd4d)).Elements(TransferLibrary.Transfer.nwu(0x9bdc94c)).FirstOrDefault(),
                                                            AracModelYili = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd4d)).Elements(TransferLibrary.Transfer.nwu(0x9bdc952)).FirstOrDefault(),
                                                            AracMarkaTipi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd4d)).Elements(TransferLibrary.Transfer.nwu(0x9bdc927)).FirstOrDefault(),
                                                            AracSasiNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd4d)).Elements(TransferLibrary.Transfer.nwu(0x9bdc8bc)).FirstOrDefault(),
                                                            AracMotorNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd4d)).Elements("motorNo").FirstOrDefault(),
                                                            AracKullanimTarzi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd4d)).Elements("kullanimTarzi").FirstOrDefault(),
                                                            TescilKod = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd4d)).Elements("tescilKod").FirstOrDefault(),
                                                            TescilNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd4d)).Elements("tescilNo").FirstOrDefault(),
                                                            DaskPoliceNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdca02)).Elements(TransferLibrary.Transfer.nwu(0x9bdc8e0)).FirstOrDefault(),
                                                            DaskKatSayisi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdca02)).Elements(TransferLibrary.Transfer.nwu(0x9bdca91)).FirstOrDefault(),
                                                            DaskKullanimSekli = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdca02)).Elements(TransferLibrary.Transfer.nwu(0x9bdc8fb)).FirstOrDefault(),
                                                            DaskBrutAlan = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdca02)).Elements(TransferLibrary.Transfer.nwu(0x9bdc9b5)).FirstOrDefault(),
                                                            DaskYapi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdca02)).Elements(TransferLibrary.Transfer.nwu(0x9bdcb0d)).FirstOrDefault(),
                                                            DaskPaftaNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdca02)).Elements(TransferLibrary.Transfer.nwu(0x9bdc919)).FirstOrDefault(),
                                                            DaskParselNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdca02)).Elements(TransferLibrary.Transfer.nwu(0x9bdca71)).FirstOrDefault(),
                                                            DaskSayfaNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdca02)).Elements(TransferLibrary.Transfer.nwu(0x9bdca80)).FirstOrDefault(),
                                                            DaskAdaNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdca02)).Elements(TransferLibrary.Transfer.nwu(0x9bdca8e)).FirstOrDefault(),
                                                            DaskSigortaEttirenAdresKodu = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdca02)).Elements(TransferLibrary.Transfer.nwu(0x9bdcac8)).FirstOrDefault(),
                                                            AcikAdres = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdc89d)).Elements(TransferLibrary.Transfer.nwu(0x9bdcead)).FirstOrDefault(),
                                                            AdresBinaAdi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdc89d)).Elements(TransferLibrary.Transfer.nwu(0x9bdcaf0)).FirstOrDefault(),
                                                            AdresKapiNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdc89d)).Elements(TransferLibrary.Transfer.nwu(0x9bdcb94)).FirstOrDefault(),
                                                            AdresSokakAdi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdc89d)).Elements(TransferLibrary.Transfer.nwu(0x9bdcd68)).FirstOrDefault(),
                                                            AdresIlceAdi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdc89d)).Elements(TransferLibrary.Transfer.nwu(0x9bdcda2)).FirstOrDefault(),
                                                            AdresIlAdi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdc89d)).Elements(TransferLibrary.Transfer.nwu(0x9bdce9a)).FirstOrDefault(),
                                                            AdresIlceKodu = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdc89d)).Elements("ilceKodu").FirstOrDefault(),
                                                            AdresIlKodu = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdc89d)).Elements("ilKodu").FirstOrDefault(),
                                                            AdresBinaNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdc89d)).Elements(TransferLibrary.Transfer.nwu(0x9bdc98d)).FirstOrDefault(),
                                                            AdresKapiAdi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdc89d)).Elements(TransferLibrary.Transfer.nwu(0x9bdcb8f)).FirstOrDefault()
                                                        },
                                             TaksitGruplari = from grup in p.Descendants(TransferLibrary.Transfer.nwu(0x9bdddaf))
                                                              select new
                                                              {
                                                                  // Each installment's date, amount, card details and
                                                                  // virtual-POS flag are read as strings from direct
                                                                  // children, using Element. A missing child gives
                                                                  // null.
                                                                  Taksitler = from taks in grup.Descendants(TransferLibrary.Transfer.nwu(0x9bdd80c))
                                                                              select new
                                                                              {
                                                                                  tksTarihi = (string)taks.Element(TransferLibrary.Transfer.nwu(0x9bdd8b0)),
                                                                                  tksTutari = (string)taks.Element(TransferLibrary.Transfer.nwu(0x9bdd68e)),
                                                                                  tksKKNo = (string)taks.Element(TransferLibrary.Transfer.nwu(0x9bdd61b)),
                                                                                  tksKKAdSoyad = (string)taks.Element(TransferLibrary.Transfer.nwu(0x9bdd64c)),
                                                                                  tksKKSKT = (string)taks.Element(TransferLibrary.Transfer.nwu(0x9bdd602)),
                                                                                  IsSanalPos = (string)taks.Element(TransferLibrary.Transfer.nwu(0x9bdd9c2))
                                                                              }
                                                              },
                                             OdemeGruplari = from grup in p.Descendants(TransferLibrary.Transfer.nwu(0x9bdddaf))
                                                             select new
                                                             {
                                                                 // Built from the same group elements as
                                                                 // TaksitGruplari but reads different children. The
                                                                 // fallback installment branch uses those values as
                                                                 // the date and the amount.
                                                                 Gruplar = from z in grup.Descendants(TransferLibrary.Transfer.nwu(0x9bdd284))
                                                                           select new
                                                                           {
                                                                               yilTaksit = (string)z.Element(TransferLibrary.Transfer.nwu(0x9bdd9d5)),
                                                                               ayTaksit = (string)z.Element(TransferLibrary.Transfer.nwu(0x9bdd99c))
                                                                           }
                                                             }
                                         };
                            // One PoliceSurrogate is created per summary entry. Every Kayitlar
                            // record writes into this same object, so with several records a later
                            // record's values overwrite an earlier one's.
                            PoliceSurrogate pol = new PoliceSurrogate();
                            foreach (var jk in poltek)
                            {
                                try
                                {
                                    // No keeps the kontrol result of the last record seen, and the
                                    // decision after the loop reuses it. If Kayitlar is empty, No
                                    // stays false.
                                    bool No = false;
                                    foreach (var kayit in jk.Kayitlar)
                                    {
                                        // int.Parse removes leading zeros, so "007" becomes "7".
                                        // An empty string falls back to a fixed dz.ctf value. A
                                        // missing element is null, which makes int.Parse throw,
                                        // and the record is counted in IsHatali.
                                        pol.ZeyilNo = kayit.ZeyilNo != string.Empty ? int.Parse(kayit.ZeyilNo).ToString() : dz.ctf(-1751815979);
                                        // Only an empty string gets the fallback here. A missing
                                        // element stays null.
                                        pol.YenilemeNo = kayit.YenilemeNo == string.Empty ? dz.ctf(-1751815979) : kayit.YenilemeNo;
                                        // The comparison uses the raw kayit.YenilemeNo rather than
                                        // the substituted pol.YenilemeNo. An empty renewal number
                                        // therefore matches only kontrol entries whose PoliceDet
                                        // is also empty.
                                        No = kontrol.Where(k => k.sGrNo == 2 && k.Police == kayit.PoliceNo && k.PoliceDet == kayit.YenilemeNo).Count() > 0;

                                        // The condition is equivalent to No == isKosullu. Records
                                        // with no kontrol match pass in normal mode, and records
                                        // with a match pass in conditional mode. Records that fail
                                        // the test are counted in IsKayitli.
                                        if ((No == false && !isKosullu) || (No == true && isKosullu))
                                        {
                                            pol.PoliceNo = kayit.PoliceNo;
                                            // DateTime.Parse uses the current culture. A null or
                                            // unparsable date throws, which skips the rest of this
                                            // policy and raises IsHatali.
                                            pol.TanzimTarihi = DateTime.Parse(kayit.TanzimTarihi);
                                            pol.BaslangicTarihi = DateTime.Parse(kayit.BaslangicTarihi);
                                            pol.BitisTarihi = DateTime.Parse(kayit.BitisTarihi);
                                            pol.UrunKodu = kayit.UrunKodu == null ? dz.ctf(-1751815979) : kayit.UrunKodu;
                                            pol.ZeyilKodu = kayit.ZeyilKodu;
                                            pol.ZeyilAdi = kayit.ZeyilAdi;
                                            pol.SirketAdi = dz.ctf(-1752062505);
                                            pol.SirketKodu = dz.ctf(-1751810938);
                                            pol.AcenteNo = kayit.AcenteNo;
                                            pol.SirketID = SirketSifre;
                                            // KayitTarihi is set to the issue date, so every
                                            // submitted policy has a non-null KayitTarihi.
                                            // HavuzEkleTamamlandi later splits the service reply
                                            // on that field.
                                            pol.KayitTarihi = DateTime.Parse(kayit.TanzimTarihi);
                                            // A missing SatisAktif element is null and yields
                                            // false. An empty element yields true, and any text at
                                            // all also yields false.
                                            pol.isAktif = kayit.SatisAktif == string.Empty;

                                            pol.SigortaEttirenAdi = kayit.SigortaEttirenAdi;
                                            pol.SigortaEttirenSoyadi = kayit.SigortaEttirenSoyadi;
                                            pol.SigortaEttirenIlAdi = kayit.SigortaEttirenIlAdi;
                                            pol.SigortaEttirenIlceAdi = kayit.SigortaEttirenIlceAdi;
                                            pol.SigortaEttirenIlceKodu = kayit.SigortaEttirenIlceKodu;
                                            pol.SigortaEttirenIlKodu = kayit.SigortaEttirenIlKodu;
                                            // When both the TC and tax numbers are empty, the
                                            // passport number is used if present, with
                                            // SEKimlikTipi 3. With no passport either, the
                                            // policyholder ID fields are left unset.
                                            if (string.IsNullOrEmpty(kayit.SigortaEttirenTcKimlikNo) && string.IsNullOrEmpty(kayit.SigortaEttirenVergiNo))
                                            {
                                                if (!string.IsNullOrEmpty(kayit.SigortaEttirenPasaportNo))
                                                {
                                                    pol.SigortaEttirenTCVergi = kayit.SigortaEttirenPasaportNo;
                                                    pol.PasaportNo = kayit.SigortaEttirenPasaportNo;
                                                    pol.SEKimlikTipi = 3;
                                                }
                                            }
                                            else
                                            {
                                                // isTC requires an 11-character TC number. A TC
                                                // value of any other length falls back to the tax
                                                // number.
                                                pol.SigortaEttirenisTC = kayit.SigortaEttirenTcKimlikNo != null && kayit.SigortaEttirenTcKimlikNo.Length == 11;
                                                if (pol.SigortaEttirenisTC)
                                                    pol.SigortaEttirenTCVergi = kayit.SigortaEttirenTcKimlikNo;
                                                else
                                                    pol.SigortaEttirenTCVergi = kayit.SigortaEttirenVergiNo;
                                                // The type comes from the length of the chosen
                                                // value: 0 for 11 characters, 1 otherwise. A chosen
                                                // value that is null throws here and the policy is
                                                // counted in IsHatali.
                                                pol.SEKimlikTipi = pol.SigortaEttirenTCVergi.Length == 11 ? 0 : 1;
                                            }

                                            pol.SigortaliAdi = kayit.SigortaliAdi;
                                            pol.SigortaliDogumTarihi = kayit.SigortaliDogumTarihi;
                                            pol.SigortaliEPosta = kayit.SigortaliEPosta;
                                            pol.SigortaliIlAdi = kayit.SigortaliIlAdi;
                                            pol.SigortaliIlceAdi = kayit.SigortaliIlceAdi;
                                            pol.SigortaliSoyadi = kayit.SigortaliSoyadi;
                                            // The title joins the first and last names with a
                                            // separator from dz.ctf. A missing part contributes an
                                            // empty string.
                                            pol.SigortaliUnvan = kayit.SigortaliAdi + dz.ctf(-1751816141) + kayit.SigortaliSoyadi;
                                            // The insured person's identity uses the same passport
                                            // fallback as the policyholder and sets SKimlikTipi to
                                            // 3. It also writes PasaportNo, so this passport
                                            // replaces any passport stored for the policyholder.
                                            if (string.IsNullOrEmpty(kayit.SigortaliTcKimlikNo) && string.IsNullOrEmpty(kayit.SigortaliVergiNo))
                                            {
                                                if (!string.IsNullOrEmpty(kayit.SigortaliPasaportNo))
                                                {
                                                    pol.TCVergiNo = kayit.SigortaliPasaportNo;
                                                    pol.PasaportNo = kayit.SigortaliPasaportNo;
                                                    pol.SKimlikTipi = 3;
                                                }
                                            }
                                            else
                                            {
                                                // SKimlikTipi is decided from this first choice,
                                                // which prefers a non-empty TC number. TCVergiNo is
                                                // then reassigned from isTC. For example, a 10-digit
                                                // TC value with a tax number present gives type 1
                                                // but stores the tax number.
                                                pol.TCVergiNo = string.IsNullOrEmpty(kayit.SigortaliTcKimlikNo) ? kayit.SigortaliVergiNo : kayit.SigortaliTcKimlikNo;
                                                pol.isTC = kayit.SigortaliTcKimlikNo != null && kayit.SigortaliTcKimlikNo.Length == 11;
                                                pol.SKimlikTipi = pol.TCVergiNo.Length == 11 ? 0 : 1;
                                                if (pol.isTC)
                                                    pol.TCVergiNo = kayit.SigortaliTcKimlikNo;
                                                else
                                                    pol.TCVergiNo = kayit.SigortaliVergiNo;
                                            }

                                            // Month and year are derived from the issue date.
                                            pol.Ay = pol.TanzimTarihi.Month;
                                            pol.Yil = pol.TanzimTarihi.Year;

                                            pol.SanalPos = SanalPos;

                                            // Premiums are negated when the policy is inactive,
                                            // the endorsement number is not the fallback value,
                                            // and the endorsement code is not empty and not one of
                                            // six fixed dz.ctf codes. A null code passes every
                                            // inequality, so it leads to negation.
                                            if (!pol.isAktif && pol.ZeyilNo != dz.ctf(-1751815979) && (pol.ZeyilKodu != dz.ctf(-1751904065) && pol.ZeyilKodu != dz.ctf(-1751900273) && pol.ZeyilKodu != dz.ctf(-1751887782) && pol.ZeyilKodu != dz.ctf(-1751904076) && pol.ZeyilKodu != dz.ctf(-1751900596) && pol.ZeyilKodu != dz.ctf(-1751900381) && pol.ZeyilKodu != string.Empty))
                                            {
                                                pol.NetPrim = (decimal)this.TutarCevir(kayit.NetPrim) * -1;
                                                pol.BrutPrim = (decimal)this.TutarCevir(kayit.BrutPrim) * -1;
                                                pol.Komisyon = (decimal)this.TutarCevir(kayit.Komisyon) * -1;
                                                // EkPrim is added to the gross premium only, with
                                                // the same sign treatment as the other amounts. Net
                                                // premium and commission do not include it.
                                                if (kayit.EkPrim != null)
                                                    pol.BrutPrim += (decimal)(this.TutarCevir(kayit.EkPrim) * -1d);
                                            }
                                            else
                                            {
                                                pol.NetPrim = (decimal)this.TutarCevir(kayit.NetPrim);
                                                pol.Komisyon = (decimal)this.TutarCevir(kayit.Komisyon);
                                                pol.BrutPrim = (decimal)this.TutarCevir(kayit.BrutPrim);
                                                if (kayit.EkPrim != null)
                                                    pol.BrutPrim += (decimal)this.TutarCevir(kayit.EkPrim);
                                            }

                                            // For endorsements, the sign of NetPrim decides
                                            // whether all three amounts flip, so active policies
                                            // end up positive and inactive ones negative. For
                                            // example, an active policy with net -100, gross -118
                                            // and commission -15 becomes +100, +118 and +15.
                                            if (pol.ZeyilNo != dz.ctf(-1751815979) && (pol.isAktif && pol.NetPrim < 0 || !pol.isAktif && pol.NetPrim > 0))
                                            {
                                                pol.NetPrim *= -1;
                                                pol.BrutPrim *= -1;
                                                pol.Komisyon *= -1;
                                            }
                                            // DKomisyon is always zero for policies built here.
                                            pol.DKomisyon = 0;
                                            // Two source currency codes are mapped to internal
                                            // dz.ctf values, and any other code passes through
                                            // unchanged, including null.
                                            if (kayit.ParaBirimi == dz.ctf(-1751900360))
                                            {
                                                pol.DovizTipi = dz.ctf(-1751816181);
                                            }
                                            else if (kayit.ParaBirimi == dz.ctf(-1751900314))
                                            {
                                                pol.DovizTipi = dz.ctf(-1751691656);
                                            }
                                            else
                                            {
                                                pol.DovizTipi = kayit.ParaBirimi;
                                            }
                                            pol.Kur = kayit.ParaKuru;
                                            try
                                            {
                                                // A missing or zero rate becomes 1, because a
                                                // missing rate element was turned into 0 during the
                                                // projection.
                                                if (pol.Kur == 0)
                                                    pol.Kur = 1;
                                                // For the local currency the TL fields simply copy
                                                // the amounts. GiderVergisi, YSV,
                                                // TrafikGelistirmeFonu and GuvenceHesapPayi are not
                                                // filled from the XML here.
                                                if (pol.DovizTipi == dz.ctf(-1751816181))
                                                {
                                                    pol.NetPrimTL = pol.NetPrim;
                                                    pol.BrutPrimTL = pol.BrutPrim;
                                                    pol.KomisyonTL = pol.Komisyon;
                                                    pol.GiderVergisiTL = pol.GiderVergisi;
                                                    pol.YSVTL = pol.YSV;
                                                    pol.TrafikGelistirmeFonuTL = pol.TrafikGelistirmeFonu;
                                                    pol.GuvenceHesapPayiTL = pol.GuvenceHesapPayi;
                                                }
                                                else
                                                {
                                                    // Each amount is multiplied through float and
                                                    // rounded to 2 places with Math.Round's default
                                                    // to-even rule. A net of 100 at rate 30.5 gives
                                                    // 3050.00. An overflow in Convert.ToDecimal leaves
                                                    // the remaining TL fields unset, because the empty
                                                    // catch swallows it.
                                                    pol.NetPrimTL = Math.Round(Convert.ToDecimal((float)pol.NetPrim * pol.Kur), 2);
                                                    pol.BrutPrimTL = Math.Round(Convert.ToDecimal((float)pol.BrutPrim * pol.Kur), 2);
                                                    pol.KomisyonTL = Math.Round(Convert.ToDecimal((float)pol.Komisyon * pol.Kur), 2);
                                                    pol.GiderVergisiTL = Math.Round(Convert.ToDecimal((float)pol.GiderVergisi * pol.Kur), 2);
                                                    pol.YSVTL = Math.Round(Convert.ToDecimal((float)pol.YSV * pol.Kur), 2);
                                                    pol.TrafikGelistirmeFonuTL = Math.Round(Convert.ToDecimal((float)pol.TrafikGelistirmeFonu * pol.Kur), 2);
                                                    pol.GuvenceHesapPayiTL = Math.Round(Convert.ToDecimal((float)pol.GuvenceHesapPayi * pol.Kur), 2);

                                                    // For the second mapped currency, the converted
                                                    // amounts replace the originals and the policy is
                                                    // relabelled as local currency with rate 1. Other
                                                    // foreign currencies keep their original amounts and
                                                    // rate.
                                                    if (pol.DovizTipi == dz.ctf(-1751691656))
                                                    {
                                                        pol.NetPrim = pol.NetPrimTL;
                                                        pol.BrutPrim = pol.BrutPrimTL;
                                                        pol.Komisyon = pol.KomisyonTL;
                                                        pol.Kur = 1;
                                                        pol.DovizTipi = dz.ctf(-1751816181);
                                                    }
                                                }
                                            }
                                            catch { }

                                            try
                                            {
                                                // When the primary previous-agent code or
                                                // previous-renewal number is missing (null), the
                                                // value from the second element is used instead. An
                                                // empty string does not trigger this fallback.
                                                pol.OncekiAcenteKodu = kayit.OncekiAcenteKodu == null ? kayit.OncekiTakibeGirenAcenteKodu : kayit.OncekiAcenteKodu;
                                                pol.OncekiPoliceNo = kayit.OncekiPoliceNo;
                                                pol.OncekiSirketKodu = kayit.OncekiSirketKodu;
                                                pol.OncekiYenilemeNo = kayit.OncekiYenilemeNo == null ? kayit.OncekiTakibeGirenYenilemeNo : kayit.OncekiYenilemeNo;
                                            }
                                            catch { }

                                            // Null or empty plates become empty. If the first
                                            // character equals a fixed dz.ctf value, that
                                            // character is dropped before the check below.
                                            pol.Plaka = kayit.Plaka == null | kayit.Plaka == string.Empty ? string.Empty : kayit.Plaka.Substring(0, 1) == dz.ctf(-1751815979) ? kayit.Plaka.Substring(1) : kayit.Plaka;
                                            pol.AracMarkasi = kayit.AracMarkasi;
                                            pol.AracMarkaTipi = kayit.AracMarkaTipi;
                                            pol.AracKodu = kayit.AracKodu;
                                            pol.AracModelYili = kayit.AracModelYili;
                                            pol.AracMotorNo = kayit.AracMotorNo;
                                            pol.AracSasiNo = kayit.AracSasiNo;
                                            pol.tescilKod = kayit.TescilKod;
                                            pol.tescilNo = kayit.TescilNo;
                                            pol.AracKullanimTarzi = kayit.AracKullanimTarzi;
                                            if (!string.IsNullOrEmpty(pol.Plaka))
                                            {
                                                try
                                                {
                                                    string s = string.Empty;
                                                    // Counts the digits among the first two characters.
                                                    // A one-character plate throws on Substring, and the
                                                    // empty catch leaves it as read.
                                                    string n = pol.Plaka.Substring(0, 2);
                                                    for (int i = 0; i < n.Length; i++)
                                                    {
                                                        char c = n[i];
                                                        if (Char.IsDigit(c))
                                                        {
                                                            s += c.ToString();
                                                        }
                                                    }
                                                    // Exactly one digit in the first two characters, as
                                                    // in "6A…", prefixes the plate with the fixed dz.ctf
                                                    // value.
                                                    if (s.Length == 1)
                                                        pol.Plaka = dz.ctf(-1751815979) + pol.Plaka;
                                                    else if (s.Length == 3)
                                                        pol.Plaka = pol.Plaka.Substring(1);
                                                }
                                                catch { }
                                            }

                                            try
                                            {
                                                // The text fields are assigned before int.Parse. A
                                                // non-numeric or missing area then throws only after
                                                // the other DASK values have been stored.
                                                pol.YapiTarzi = kayit.DaskYapi;
                                                pol.ToplatKat = kayit.DaskKatSayisi;
                                                pol.KKullanimSekli = kayit.DaskKullanimSekli;
                                                pol.Pafta = kayit.DaskPaftaNo;
                                                pol.DaskPoliceNo = kayit.DaskPoliceNo;
                                                pol.SigortaEttirenAdresNo = kayit.DaskSigortaEttirenAdresKodu;
                                                pol.SayfaNo = kayit.DaskSayfaNo;
                                                pol.Parsel = kayit.DaskParselNo;
                                                pol.Ada = kayit.DaskAdaNo;
                                                pol.YuzOlcumu = int.Parse(kayit.DaskBrutAlan);
                                            } catch { }

                                            try
                                            {
                                                // Builds the risk address by appending each
                                                // non-empty part with a dz.ctf separator. The
                                                // province name uses a different separator. A
                                                // missing part is null, which passes the !=
                                                // string.Empty test and adds only the separator.
                                                pol.RizikoAdres = kayit.AcikAdres;
                                                if (kayit.AdresBinaAdi != string.Empty)
                                                    pol.RizikoAdres += dz.ctf(-1751816141) + kayit.AdresBinaAdi;
                                                if (kayit.AdresSokakAdi != string.Empty)
                                                    pol.RizikoAdres += dz.ctf(-1751816141) + kayit.AdresSokakAdi;
                                                if (kayit.AdresBinaNo != string.Empty)
                                                    pol.RizikoAdres += dz.ctf(-1751816141) + kayit.AdresBinaNo;
                                                if (kayit.AdresKapiAdi != string.Empty)
                                                    pol.RizikoAdres += dz.ctf(-1751816141) + kayit.AdresKapiAdi;
                                                if (kayit.AdresKapiNo != string.Empty)
                                                    pol.RizikoAdres += dz.ctf(-1751816141) + kayit.AdresKapiNo;
                                                if (kayit.AdresIlceAdi != string.Empty)
                                                    pol.RizikoAdres += dz.ctf(-1751816141) + kayit.AdresIlceAdi;
                                                if (kayit.AdresIlAdi != string.Empty)
                                                    pol.RizikoAdres += dz.ctf(-1751805671) + kayit.AdresIlAdi;
                                                pol.RizikoIl = kayit.AdresIlAdi;
                                                pol.RizikoIlce = kayit.AdresIlceAdi;
                                                pol.RizikoIlceKodu = kayit.AdresIlceKodu;
                                                pol.RizikoIlKodu = kayit.AdresIlKodu;
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        else
                                            IsKayitli++;
                                        barDurum.Durum++;
                                    }

                                    // The same inclusion test is applied again, this time with the
                                    // last record's No, and it decides whether the policy is
                                    // added.
                                    if ((No == false && !isKosullu) || (No == true && isKosullu))
                                    {
                                        try
                                        {
                                            // Looks up the branch by product code. When no branch
                                            // matches, BransNo becomes 19 and Brans stays unset.
                                            Branslar.Brans brans = Branslar.branslar.Find(b => b.BransKodu == pol.UrunKodu);
                                            if (brans != null)
                                            {
                                                pol.Brans = brans.BransAdi;
                                                pol.BransNo = brans.BransNo;
                                            }
                                            else
                                                pol.BransNo = 19;
                                        }
                                        catch { }

                                        try
                                        {
                                            // An empty endorsement code becomes the fallback
                                            // value. Any code other than that value or null is
                                            // then translated through ZeyilTipi.Zeyil. A null
                                            // first result becomes another fixed dz.ctf value.
                                            if (pol.ZeyilKodu == string.Empty)
                                                pol.ZeyilKodu = dz.ctf(-1751815979);
                                            if (pol.ZeyilKodu != dz.ctf(-1751815979) && pol.ZeyilKodu != null)
                                            {
                                                var zt = ZeyilTipi.Zeyil(pol.ZeyilKodu, dz.ctf(-1751810938));
                                                pol.ZeyilKodu = zt[0] == null ? dz.ctf(-1751817934) : zt[0].ToString();
                                            }
                                        }
                                        catch { }

                                        // Installment numbers start at 1 and run across all groups
                                        // in document order.
                                        pol.Taksit = new List<TaksitlerSurregate>();
                                        int ts = 1;
                                        if (jk.TaksitGruplari != null)
                                        {
                                            foreach (var zs in jk.TaksitGruplari)
                                            {
                                                foreach (var kk in zs.Taksitler)
                                                {
                                                    // Once any installment carries the flag value,
                                                    // SanalPos stays true for the policy and for every
                                                    // installment after it.
                                                    if (!pol.SanalPos)
                                                        pol.SanalPos = kk.IsSanalPos == dz.ctf(-1751691698);
                                                    TaksitlerSurregate tsh = new TaksitlerSurregate();
                                                    tsh.TaksitNo = ts;
                                                    // Convert.ToDateTime returns DateTime.MinValue for a
                                                    // null string. An unparsable date throws, and the
                                                    // policy is counted in IsHatali.
                                                    tsh.Tarih = Convert.ToDateTime(kk.tksTarihi);
                                                    tsh.Tutar = (decimal)TutarCevir(kk.tksTutari);
                                                    // Installments follow the sign of the gross premium.
                                                    // A positive installment on a negative policy is
                                                    // negated. A negative installment on a positive
                                                    // policy is left unchanged.
                                                    if (pol.BrutPrim < 0 & tsh.Tutar > 0)
                                                        tsh.Tutar *= -1;
                                                    tsh.OdenenTutar = 0; tsh.AlinanTutar = 0;
                                                    tsh.SanalPos = pol.SanalPos;
                                                    tsh.isPolice = false;
                                                    tsh.isSirket = true;
                                                    tsh.KKAdi = kk.tksKKAdSoyad;
                                                    tsh.KKNo = kk.tksKKNo;
                                                    tsh.KKSK = kk.tksKKSKT;
                                                    pol.Taksit.Add(tsh);
                                                    ts++;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            foreach (var zs in jk.OdemeGruplari)
                                            {
                                                foreach (var kk in zs.Gruplar)
                                                {
                                                    TaksitlerSurregate tsh = new TaksitlerSurregate();
                                                    tsh.TaksitNo = ts;
                                                    tsh.Tarih = Convert.ToDateTime(kk.yilTaksit);
                                                    tsh.Tutar = (decimal)TutarCevir(kk.ayTaksit);
                                                    if (pol.BrutPrim < 0 & tsh.Tutar > 0)
                                                        tsh.Tutar *= -1;
                                                    tsh.OdenenTutar = 0; tsh.AlinanTutar = 0;
                                                    tsh.SanalPos = pol.SanalPos;
                                                    tsh.isPolice = false;
                                                    tsh.isSirket = true;
                                                    pol.Taksit.Add(tsh);
                                                    ts++;
                                                }
                                            }
                                        }
                                        // Any rounding gap between the installments and the gross
                                        // premium is put on the first installment. For example, a
                                        // gross of 100 split into 33.33 three times leaves 0.01,
                                        // so the first installment becomes 33.34.
                                        if (pol.Taksit.Sum(s => s.Tutar) != pol.BrutPrim && pol.Taksit.Count > 0)
                                            pol.Taksit.FirstOrDefault().Tutar += pol.BrutPrim - pol.Taksit.Sum(s => s.Tutar);

                                        // The policy is counted as transferred only here, after
                                        // every mapping step has succeeded.
                                        pol.isPolice = false;
                                        pol.DisAcente = isDisAcente;
                                        aktarilanlar.Add(pol);
                                        IsTransfer++;
                                        barDurum.Durum++;
                                    }
                                }
                                catch
                                {
                                    // A failure anywhere in one detail entry counts once in
                                    // IsHatali. A partly filled policy is not added.
                                    IsHatali++;
                                    barDurum.Durum++;
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // A failed detail request or parse is logged with the Durum.Log(5)
                            // text and an error tag from dz.ctf. Processing continues with the
                            // next summary entry.
                            log = Durum.Log(5);
                            barDurum.Durum++;
                            LogEkle(log, dz.ctf(-1751787449));
                        }
                    }
                }
            }
            catch (Exception)
            {
                // A failed summary call abandons the whole window and logs it. TransferAl then
                // continues with the next window.
                log = Durum.Log(5);
                barDurum.Durum++;
                LogEkle(log, dz.ctf(-1751787449));
            }
        }
        /// <summary>
        /// Maps records from an XML file with the same element names as the detail response and
        /// follows the same pipeline. It differs in identity handling, in the currency-replacement
        /// test and in endorsement handling. It has no per-record catch, so the first failure
        /// aborts the remaining records.
        /// </summary>
        public List<PoliceSurrogate> xmlOku(string dosya)
        {
            // XDocument.Load reads the file once. The outer projection is lazy, so Count and the
            // foreach below each enumerate it again over the loaded tree.
            var polc = from pl in XDocument.Load(dosya).Descendants(dz.ctf(-1751691673))
                       select new
                       {
                           Kayitlar = from tek in pl.Descendants(TransferLibrary.Transfer.nwu(0x9bdd322))
                                      select new
                                      {
                                          PoliceNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements(TransferLibrary.Transfer.nwu(0x9bdd061)).FirstOrDefault(),
                                          ZeyilNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements(TransferLibrary.Transfer.nwu(0x9bdc9fc)).FirstOrDefault(),
                                          ZeyilKodu = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements("zeyilKodu").FirstOrDefault(),
                                          YenilemeNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements(TransferLibrary.Transfer.nwu(0x9bdc9c4)).FirstOrDefault(),
                                          AcenteNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements(TransferLibrary.Transfer.nwu(0x9bdcc11)).FirstOrDefault(),
                                          UrunKodu = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements(TransferLibrary.Transfer.nwu(0x9bdca54)).FirstOrDefault(),
                                          TanzimTarihi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements(TransferLibrary.Transfer.nwu(0x9bdcaa1)).FirstOrDefault(),
                                          BaslangicTarihi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements(TransferLibrary.Transfer.nwu(0x9bdca93)).FirstOrDefault(),
                                          BitisTarihi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements(TransferLibrary.Transfer.nwu(0x9bdca9e)).FirstOrDefault(),
                                          Plaka = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd4d)).Elements(TransferLibrary.Transfer.nwu(0x9bdcbdf)).FirstOrDefault(),
                                          SatisAktif = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements(TransferLibrary.Transfer.nwu(0x9bdcc9a)).FirstOrDefault(),
                                          OncekiPoliceNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements("oncekiPoliceNo").FirstOrDefault(),
                                          OncekiYenilemeNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements("oncekiYenilemeNo").FirstOrDefault(),
                                          OncekiAcenteKodu = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements("oncekiAcenteKodu").FirstOrDefault(),
                                          OncekiSirketKodu = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements("oncekiSirketKodu").FirstOrDefault(),
                                          SigortaEttirenAdi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcdc7)).Elements(TransferLibrary.Transfer.nwu(0x9bdcdb5)).FirstOrDefault(),
                                          SigortaEttirenSoyadi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcdc7)).Elements(TransferLibrary.Transfer.nwu(0x9bdcb92)).FirstOrDefault(),
                                          SigortaEttirenTcKimlikNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcdc7)).Elements(TransferLibrary.Transfer.nwu(0x9bdc8b1)).FirstOrDefault(),
                                          SigortaEttirenVergiNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcdc7)).Elements("vergiNo").FirstOrDefault(),
                                          SigortaEttirenIlceAdi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcdc7)).Elements(TransferLibrary.Transfer.nwu(0x9bdccc9)).FirstOrDefault(),
                                          SigortaEttirenIlAdi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcdc7)).Elements(TransferLibrary.Transfer.nwu(0x9bdccd5)).FirstOrDefault(),
                                          SigortaEttirenIlceKodu = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcdc7)).Elements(TransferLibrary.Transfer.nwu(0x9bdcd78)).FirstOrDefault(),
                                          SigortaEttirenIlKodu = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcdc7)).Elements(TransferLibrary.Transfer.nwu(0x9bdd021)).FirstOrDefault(),
                                          SigortaliKimlikNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd2e)).Elements("kimlikNo").FirstOrDefault(),
                                          SigortaliTcKimlikNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd2e)).Elements(TransferLibrary.Transfer.nwu(0x9bdcca5)).FirstOrDefault(),
                                          SigortaliVergiNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd2e)).Elements("vergiNo").FirstOrDefault(),
                                          SigortaliAdi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd2e)).Elements(TransferLibrary.Transfer.nwu(0x9bdcd09)).FirstOrDefault(),
                                          SigortaliSoyadi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd2e)).Elements(TransferLibrary.Transfer.nwu(0x9bdce3b)).FirstOrDefault(),
                                          SigortaliDogumTarihi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd2e)).Elements(TransferLibrary.Transfer.nwu(0x9bdcfa2)).FirstOrDefault(),
                                          SigortaliEPosta = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd2e)).Elements(TransferLibrary.Transfer.nwu(0x9bdcf65)).FirstOrDefault(),
                                          SigortaliIlceAdi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd2e)).Elements(TransferLibrary.Transfer.nwu(0x9bdcfc1)).FirstOrDefault(),
                                          SigortaliIlAdi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd2e)).Elements(TransferLibrary.Transfer.nwu(0x9bdcfec)).FirstOrDefault(),
                                          SigortaStopaj = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd11d)).Elements("sigortaStopaj").FirstOrDefault(),
                                          NetPrim = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd5d7)).Elements(TransferLibrary.Transfer.nwu(0x9bdd9ac)).FirstOrDefault(),
                                          BrutPrim = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd5d7)).Elements(TransferLibrary.Transfer.nwu(0x9bdd8d9)).FirstOrDefault(),
                                          Komisyon = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd5d7)).Elements(TransferLibrary.Transfer.nwu(0x9bdd8fc)).FirstOrDefault(),
                                          EkPrim = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd284)).Elements(TransferLibrary.Transfer.nwu(0x9bdd064)).FirstOrDefault(),
                                          ParaKuru = (float?)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd261)).Elements(TransferLibrary.Transfer.nwu(0x9bdccfc)).FirstOrDefault() ?? 0f,
                                          ParaBirimi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdd261)).Elements(TransferLibrary.Transfer.nwu(0x9bdd0eb)).FirstOrDefault(),
                                          AracMarkasi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd4d)).Elements(TransferLibrary.Transfer.nwu(0x9bdc8ee)).FirstOrDefault(),
                                          AracKodu = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd4d)).Elements(TransferLibrary.Transfer.nwu(0x9bdc94c)).FirstOrDefault(),
                                          AracModelYili = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd4d)).Elements(TransferLibrary.Transfer.nwu(0x9bdc952)).FirstOrDefault(),
                                          AracMarkaTipi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd4d)).Elements(TransferLibrary.Transfer.nwu(0x9bdc927)).FirstOrDefault(),
                                          AracSasiNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd4d)).Elements(TransferLibrary.Transfer.nwu(0x9bdc8bc)).FirstOrDefault(),
                                          AracMotorNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdcd4d)).Elements("motorNo").FirstOrDefault(),
                                          DaskPoliceNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdca02)).Elements(TransferLibrary.Transfer.nwu(0x9bdc8e0)).FirstOrDefault(),
                                          DaskKatSayisi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdca02)).Elements(TransferLibrary.Transfer.nwu(0x9bdca91)).FirstOrDefault(),
                                          DaskKullanimSekli = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdca02)).Elements(TransferLibrary.Transfer.nwu(0x9bdc8fb)).FirstOrDefault(),
                                          DaskBrutAlan = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdca02)).Elements(TransferLibrary.Transfer.nwu(0x9bdc9b5)).FirstOrDefault(),
                                          DaskYapi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdca02)).Elements(TransferLibrary.Transfer.nwu(0x9bdcb0d)).FirstOrDefault(),
                                          DaskPaftaNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdca02)).Elements(TransferLibrary.Transfer.nwu(0x9bdc919)).FirstOrDefault(),
                                          DaskParselNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdca02)).Elements(TransferLibrary.Transfer.nwu(0x9bdca71)).FirstOrDefault(),
                                          DaskSayfaNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdca02)).Elements(TransferLibrary.Transfer.nwu(0x9bdca80)).FirstOrDefault(),
                                          DaskAdaNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdca02)).Elements(TransferLibrary.Transfer.nwu(0x9bdca8e)).FirstOrDefault(),
                                          DaskSigortaEttirenAdresKodu = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdca02)).Elements(TransferLibrary.Transfer.nwu(0x9bdcac8)).FirstOrDefault(),
                                          AcikAdres = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdc89d)).Elements(TransferLibrary.Transfer.nwu(0x9bdcead)).FirstOrDefault(),
                                          AdresBinaAdi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdc89d)).Elements(TransferLibrary.Transfer.nwu(0x9bdcaf0)).FirstOrDefault(),
                                          AdresKapiNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdc89d)).Elements(TransferLibrary.Transfer.nwu(0x9bdcb94)).FirstOrDefault(),
                                          AdresSokakAdi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdc89d)).Elements(TransferLibrary.Transfer.nwu(0x9bdcd68)).FirstOrDefault(),
                                          AdresIlceAdi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdc89d)).Elements(TransferLibrary.Transfer.nwu(0x9bdcda2)).FirstOrDefault(),
                                          AdresIlAdi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdc89d)).Elements(TransferLibrary.Transfer.nwu(0x9bdce9a)).FirstOrDefault(),
                                          AdresIlceKodu = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdc89d)).Elements("ilceKodu").FirstOrDefault(),
                                          AdresIlKodu = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdc89d)).Elements("ilKodu").FirstOrDefault(),
                                          AdresBinaNo = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdc89d)).Elements(TransferLibrary.Transfer.nwu(0x9bdc98d)).FirstOrDefault(),
                                          AdresKapiAdi = (string)tek.Descendants(TransferLibrary.Transfer.nwu(0x9bdc89d)).Elements(TransferLibrary.Transfer.nwu(0x9bdcb8f)).FirstOrDefault()
                                      },
                           TaksitGruplari = from grup in pl.Descendants(TransferLibrary.Transfer.nwu(0x9bdddaf))
                                            select new
                                            {
                                                Taksitler = from taks in grup.Descendants(TransferLibrary.Transfer.nwu(0x9bdd80c))
                                                            select new
                                                            {
                                                                tksTarihi = (string)taks.Element(TransferLibrary.Transfer.nwu(0x9bdd8b0)),
                                                                tksTutari = (string)taks.Element(TransferLibrary.Transfer.nwu(0x9bdd68e)),
                                                                tksKKNo = (string)taks.Element(TransferLibrary.Transfer.nwu(0x9bdd61b)),
                                                                tksKKAdSoyad = (string)taks.Element(TransferLibrary.Transfer.nwu(0x9bdd64c)),
                                                                tksKKSKT = (string)taks.Element(TransferLibrary.Transfer.nwu(0x9bdd602)),
                                                                IsSanalPos = (string)taks.Element(TransferLibrary.Transfer.nwu(0x9bdd9c2))
                                                            }
                                            },
                           OdemeGruplari = from grup in pl.Descendants(TransferLibrary.Transfer.nwu(0x9bdddaf))
                                           select new
                                           {
                                               Gruplar = from z in grup.Descendants(TransferLibrary.Transfer.nwu(0x9bdd284))
                                                         select new
                                                         {
                                                             yilTaksit = (string)z.Element(TransferLibrary.Transfer.nwu(0x9bdd9d5)),
                                                             ayTaksit = (string)z.Element(TransferLibrary.Transfer.nwu(0x9bdd99c))
                                                         }
                                           }
                       };
            // IsOkunan counts top-level policy elements in the file, not the records nested inside
            // them.
            IsOkunan += polc.Count();
            barDurum.Durum++;
            foreach (var jk in polc)
            {
                PoliceSurrogate pol = new PoliceSurrogate();
                bool No = false;
                foreach (var kayit in jk.Kayitlar)
                {
                    pol.ZeyilNo = kayit.ZeyilNo != string.Empty ? int.Parse(kayit.ZeyilNo).ToString() : dz.ctf(-1751815979);
                    pol.YenilemeNo = kayit.YenilemeNo == string.Empty ? dz.ctf(-1751815979) : kayit.YenilemeNo;
                    // Uses the same kontrol rule as the remote path, comparing the raw renewal
                    // number. When Kayitlar is empty, No stays false.
                    No = kontrol.Where(k => k.sGrNo == 2 && k.Police == kayit.PoliceNo && k.PoliceDet == kayit.YenilemeNo).Count() > 0;

                    if ((No == false && !isKosullu) || (No == true && isKosullu))
                    {
                        pol.PoliceNo = kayit.PoliceNo;
                        pol.TanzimTarihi = DateTime.Parse(kayit.TanzimTarihi);
                        pol.BaslangicTarihi = DateTime.Parse(kayit.BaslangicTarihi);
                        pol.BitisTarihi = DateTime.Parse(kayit.BitisTarihi);

                        pol.UrunKodu = kayit.UrunKodu == null ? dz.ctf(-1751815979) : kayit.UrunKodu;
                        pol.ZeyilKodu = kayit.ZeyilKodu;
                        pol.SirketAdi = dz.ctf(-1752062505);
                        pol.SirketKodu = dz.ctf(-1751810938);
                        pol.AcenteNo = kayit.AcenteNo;
                        pol.SirketID = SirketSifre;
                        pol.KayitTarihi = DateTime.Parse(kayit.TanzimTarihi);
                        pol.isAktif = kayit.SatisAktif == string.Empty;

                        pol.SigortaEttirenAdi = kayit.SigortaEttirenAdi;
                        pol.SigortaEttirenIlAdi = kayit.SigortaEttirenIlAdi;
                        pol.SigortaEttirenIlceAdi = kayit.SigortaEttirenIlceAdi;
                        pol.SigortaEttirenIlceKodu = kayit.SigortaEttirenIlceKodu;
                        pol.SigortaEttirenIlKodu = kayit.SigortaEttirenIlKodu;
                        // The policyholder number is picked only by TC length, with no passport
                        // fallback. SEKimlikTipi is not set on this path.
                        pol.SigortaEttirenisTC = kayit.SigortaEttirenTcKimlikNo != null && kayit.SigortaEttirenTcKimlikNo.Length == 11;
                        pol.SigortaEttirenSoyadi = kayit.SigortaEttirenSoyadi;
                        if (pol.SigortaEttirenisTC)
                            pol.SigortaEttirenTCVergi = kayit.SigortaEttirenTcKimlikNo;
                        else
                            pol.SigortaEttirenTCVergi = kayit.SigortaEttirenVergiNo;
                        // A non-empty kimlikNo is stored first, but the assignments further down
                        // always overwrite TCVergiNo.
                        if (kayit.SigortaliKimlikNo != string.Empty)
                            pol.TCVergiNo = kayit.SigortaliKimlikNo;

                        pol.SigortaliAdi = kayit.SigortaliAdi;
                        pol.SigortaliDogumTarihi = kayit.SigortaliDogumTarihi;
                        pol.SigortaliEPosta = kayit.SigortaliEPosta;
                        pol.SigortaliIlAdi = kayit.SigortaliIlAdi;
                        pol.SigortaliIlceAdi = kayit.SigortaliIlceAdi;
                        pol.SigortaliSoyadi = kayit.SigortaliSoyadi;

                        // A missing TC element is null, so reading Length throws. The exception
                        // leaves xmlOku and ends in TransferAl's catch.
                        pol.TCVergiNo = kayit.SigortaliTcKimlikNo;
                        pol.isTC = kayit.SigortaliTcKimlikNo.Length == 11;

                        pol.Ay = pol.TanzimTarihi.Month;
                        pol.Yil = pol.TanzimTarihi.Year;

                        pol.SanalPos = SanalPos;

                        try
                        {
                            pol.OncekiAcenteKodu = kayit.OncekiAcenteKodu;
                            pol.OncekiPoliceNo = kayit.OncekiPoliceNo;
                            pol.OncekiSirketKodu = kayit.OncekiSirketKodu;
                            pol.OncekiYenilemeNo = kayit.OncekiYenilemeNo;
                        }
                        catch { }
                        // Chooses between TC and tax number by isTC. A non-empty SigortaStopaj
                        // then overrides the result.
                        if (pol.isTC)
                            pol.TCVergiNo = kayit.SigortaliTcKimlikNo;
                        else
                            pol.TCVergiNo = kayit.SigortaliVergiNo;
                        if (!string.IsNullOrEmpty(kayit.SigortaStopaj))
                            pol.TCVergiNo = kayit.SigortaStopaj;

                        if (!pol.isAktif && pol.ZeyilNo != dz.ctf(-1751815979) && (pol.ZeyilKodu != dz.ctf(-1751904065) && pol.ZeyilKodu != dz.ctf(-1751900273) && pol.ZeyilKodu != dz.ctf(-1751887782) && pol.ZeyilKodu != dz.ctf(-1751904076) && pol.ZeyilKodu != dz.ctf(-1751900596) && pol.ZeyilKodu != dz.ctf(-1751900381) && pol.ZeyilKodu != string.Empty))
                        {
                            pol.NetPrim = (decimal)this.TutarCevir(kayit.NetPrim) * -1;
                            pol.BrutPrim = (decimal)this.TutarCevir(kayit.BrutPrim) * -1;
                            pol.Komisyon = (decimal)this.TutarCevir(kayit.Komisyon) * -1;
                            if (kayit.EkPrim != null)
                                pol.BrutPrim += (decimal)(this.TutarCevir(kayit.EkPrim) * -1d);
                        }
                        else
                        {
                            pol.NetPrim = (decimal)this.TutarCevir(kayit.NetPrim);
                            pol.Komisyon = (decimal)this.TutarCevir(kayit.Komisyon);
                            pol.BrutPrim = (decimal)this.TutarCevir(kayit.BrutPrim);

                            if (kayit.EkPrim != null)
                                pol.BrutPrim += (decimal)this.TutarCevir(kayit.EkPrim);
                        }

                        if (pol.ZeyilNo != dz.ctf(-1751815979) && (pol.isAktif && pol.NetPrim < 0 || !pol.isAktif && pol.NetPrim > 0))
                        {
                            pol.NetPrim *= -1;
                            pol.BrutPrim *= -1;
                            pol.Komisyon *= -1;
                        }

                        pol.DKomisyon = 0;
                        if (kayit.ParaBirimi == dz.ctf(-1751900360))
                        {
                            pol.DovizTipi = dz.ctf(-1751816181);
                        }
                        else if (kayit.ParaBirimi == dz.ctf(-1751900314))
                        {
                            pol.DovizTipi = dz.ctf(-1751691656);
                        }
                        else
                        {
                            pol.DovizTipi = kayit.ParaBirimi;
                        }
                        pol.Kur = kayit.ParaKuru;
                        try
                        {
                            if (pol.Kur == 0)
                                pol.Kur = 1;
                            if (pol.DovizTipi == dz.ctf(-1751816181))
                            {
                                pol.NetPrimTL = pol.NetPrim;
                                pol.BrutPrimTL = pol.BrutPrim;
                                pol.KomisyonTL = pol.Komisyon;
                                pol.GiderVergisiTL = pol.GiderVergisi;
                                pol.YSVTL = pol.YSV;
                                pol.TrafikGelistirmeFonuTL = pol.TrafikGelistirmeFonu;
                                pol.GuvenceHesapPayiTL = pol.GuvenceHesapPayi;
                            }
                            else
                            {
                                pol.NetPrimTL = Math.Round(Convert.ToDecimal((float)pol.NetPrim * pol.Kur), 2);
                                pol.BrutPrimTL = Math.Round(Convert.ToDecimal((float)pol.BrutPrim * pol.Kur), 2);
                                pol.KomisyonTL = Math.Round(Convert.ToDecimal((float)pol.Komisyon * pol.Kur), 2);
                                pol.GiderVergisiTL = Math.Round(Convert.ToDecimal((float)pol.GiderVergisi * pol.Kur), 2);
                                pol.YSVTL = Math.Round(Convert.ToDecimal((float)pol.YSV * pol.Kur), 2);
                                pol.TrafikGelistirmeFonuTL = Math.Round(Convert.ToDecimal((float)pol.TrafikGelistirmeFonu * pol.Kur), 2);
                                pol.GuvenceHesapPayiTL = Math.Round(Convert.ToDecimal((float)pol.GuvenceHesapPayi * pol.Kur), 2);

                                // Here the converted amounts replace the originals only when the
                                // product code equals a fixed dz.ctf value, not when the currency
                                // does.
                                if (pol.UrunKodu == dz.ctf(-1751691706))
                                {
                                    pol.NetPrim = pol.NetPrimTL;
                                    pol.BrutPrim = pol.BrutPrimTL;
                                    pol.Komisyon = pol.KomisyonTL;
                                    pol.Kur = 1;
                                    pol.DovizTipi = dz.ctf(-1751816181);
                                }
                            }
                        }
                        catch { }

                        pol.Plaka = kayit.Plaka == null | kayit.Plaka == string.Empty ? string.Empty : kayit.Plaka.Substring(0, 1) == dz.ctf(-1751815979) ? kayit.Plaka.Substring(1) : kayit.Plaka;
                        pol.AracMarkasi = kayit.AracMarkasi;
                        pol.AracMarkaTipi = kayit.AracMarkaTipi;
                        pol.AracKodu = kayit.AracKodu;
                        pol.AracModelYili = kayit.AracModelYili;
                        pol.AracMotorNo = kayit.AracMotorNo;
                        pol.AracSasiNo = kayit.AracSasiNo;
                        if (!string.IsNullOrEmpty(pol.Plaka))
                        {
                            try
                            {
                                string s = string.Empty;
                                string n = pol.Plaka.Substring(0, 2);
                                for (int i = 0; i < n.Length; i++)
                                {
                                    char c = n[i];
                                    if (Char.IsDigit(c))
                                    {
                                        s += c.ToString();
                                    }
                                }
                                if (s.Length == 1)
                                    pol.Plaka = dz.ctf(-1751815979) + pol.Plaka;
                                else if (s.Length == 3)
                                    pol.Plaka = pol.Plaka.Substring(1);
                            }
                            catch { }
                        }

                        try
                        {
                            pol.YapiTarzi = kayit.DaskYapi;
                            pol.ToplatKat = kayit.DaskKatSayisi;
                            pol.KKullanimSekli = kayit.DaskKullanimSekli;
                            pol.Pafta = kayit.DaskPaftaNo;
                            pol.DaskPoliceNo = kayit.DaskPoliceNo;
                            pol.SigortaEttirenAdresNo = kayit.DaskSigortaEttirenAdresKodu;
                            pol.SayfaNo = kayit.DaskSayfaNo;
                            pol.Parsel = kayit.DaskParselNo;
                            pol.Ada = kayit.DaskAdaNo;
                            pol.YuzOlcumu = int.Parse(kayit.DaskBrutAlan);
                        }
                        catch { }

                        try
                        {
                            pol.RizikoAdres = kayit.AcikAdres;
                            if (kayit.AdresBinaAdi != string.Empty)
                                pol.RizikoAdres += dz.ctf(-1751816141) + kayit.AdresBinaAdi;
                            if (kayit.AdresSokakAdi != string.Empty)
                                pol.RizikoAdres += dz.ctf(-1751816141) + kayit.AdresSokakAdi;
                            if (kayit.AdresBinaNo != string.Empty)
                                pol.RizikoAdres += dz.ctf(-1751816141) + kayit.AdresBinaNo;
                            if (kayit.AdresKapiAdi != string.Empty)
                                pol.RizikoAdres += dz.ctf(-1751816141) + kayit.AdresKapiAdi;
                            if (kayit.AdresKapiNo != string.Empty)
                                pol.RizikoAdres += dz.ctf(-1751816141) + kayit.AdresKapiNo;
                            if (kayit.AdresIlceAdi != string.Empty)
                                pol.RizikoAdres += dz.ctf(-1751816141) + kayit.AdresIlceAdi;
                            if (kayit.AdresIlAdi != string.Empty)
                                pol.RizikoAdres += dz.ctf(-1751805671) + kayit.AdresIlAdi;
                            pol.RizikoIl = kayit.AdresIlAdi;
                            pol.RizikoIlce = kayit.AdresIlceAdi;
                            pol.RizikoIlceKodu = kayit.AdresIlceKodu;
                            pol.RizikoIlKodu = kayit.AdresIlKodu;
                        }
                        catch
                        {
                        }
                    }
                }

                // Installments are built before the branch lookup, in contrast to the remote path.
                // The sign and rounding rules are the same.
                if ((No == false && !isKosullu) || (No == true && isKosullu))
                {
                    pol.Taksit = new List<TaksitlerSurregate>();
                    int ts = 1;
                    if (jk.TaksitGruplari != null)
                    {
                        foreach (var zs in jk.TaksitGruplari)
                        {
                            if (zs.Taksitler != null)
                            {
                                foreach (var kk in zs.Taksitler)
                                {
                                    if (!pol.SanalPos)
                                        pol.SanalPos = kk.IsSanalPos == dz.ctf(-1751691698);
                                    TaksitlerSurregate tsh = new TaksitlerSurregate();
                                    tsh.TaksitNo = ts;
                                    tsh.Tarih = Convert.ToDateTime(kk.tksTarihi);
                                    tsh.Tutar = (decimal)TutarCevir(kk.tksTutari);
                                    if (pol.BrutPrim < 0 & tsh.Tutar > 0)
                                        tsh.Tutar *= -1;
                                    tsh.OdenenTutar = 0; tsh.AlinanTutar = 0;
                                    tsh.SanalPos = pol.SanalPos;
                                    tsh.isPolice = false;
                                    tsh.isSirket = true;
                                    tsh.KKAdi = kk.tksKKAdSoyad;
                                    tsh.KKNo = kk.tksKKNo;
                                    tsh.KKSK = kk.tksKKSKT;
                                    pol.Taksit.Add(tsh);
                                    ts++;
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (var zs in jk.OdemeGruplari)
                        {
                            foreach (var kk in zs.Gruplar)
                            {
                                TaksitlerSurregate tsh = new TaksitlerSurregate();
                                tsh.TaksitNo = ts;
                                tsh.Tarih = Convert.ToDateTime(kk.yilTaksit);
                                tsh.Tutar = (decimal)TutarCevir(kk.ayTaksit);
                                if (pol.BrutPrim < 0 & tsh.Tutar > 0)
                                    tsh.Tutar *= -1;
                                tsh.OdenenTutar = 0; tsh.AlinanTutar = 0;
                                tsh.SanalPos = pol.SanalPos;
                                tsh.isPolice = false;
                                tsh.isSirket = true;
                                pol.Taksit.Add(tsh);
                                ts++;
                            }
                        }
                    }
                    // Adds the rounding gap to the first installment, with the same reconciliation
                    // as the remote path.
                    if (pol.Taksit.Sum(s => s.Tutar) != pol.BrutPrim && pol.Taksit.Count > 0)
                        pol.Taksit.FirstOrDefault().Tutar += pol.BrutPrim - pol.Taksit.Sum(s => s.Tutar);

                    try
                    {
                        Branslar.Brans brans = Branslar.branslar.Find(b => b.BransKodu == pol.UrunKodu);
                        if (brans != null)
                        {
                            pol.Brans = brans.BransAdi;
                            pol.BransNo = brans.BransNo;
                        }
                        else
                            pol.BransNo = 19;
                    }
                    catch { }

                    try
                    {
                        // ZeyilTipi.Zeyil is called with the code read from the file. Its result
                        // must be taken before the next step replaces pol.ZeyilKodu.
                        var zt = ZeyilTipi.Zeyil(pol.ZeyilKodu, dz.ctf(-1751810938));
                        // The endorsement code is set from the sign of the gross premium alone:
                        // positive gets one fixed value, and zero or negative gets another.
                        pol.ZeyilKodu = pol.BrutPrim > 0 ? dz.ctf(-1751815979) : dz.ctf(-1751817934);
                        // A null second element leaves the policy active. Otherwise its text is
                        // parsed as a boolean, and a parse failure keeps the isAktif value set
                        // earlier.
                        pol.isAktif = zt[1] == null || bool.Parse(zt[1].ToString());
                    }
                    catch { }

                    pol.isPolice = false;
                    // The title is built from the already-assigned names, so missing parts
                    // contribute empty strings.
                    pol.SigortaliUnvan = pol.SigortaliAdi + dz.ctf(-1751816141) + pol.SigortaliSoyadi;

                    aktarilanlar.Add(pol);
                    IsTransfer++;
                    barDurum.Durum++;
                }
            }
            // Returns the shared list, which includes any policies that were already collected
            // before this call.
            return aktarilanlar;
        }
        /// <summary>
        /// Converts an amount string to double using a culture named by dz.ctf. Signs, thousands
        /// separators, a decimal point and currency symbols are allowed. Null or unparsable input
        /// gives 0 rather than throwing.
        /// </summary>
        private double TutarCevir(string deger)
        {
            double s;
            // TryParse's result is ignored because a failed parse sets s to 0. Callers cast that 0
            // to decimal, so a bad amount quietly becomes zero.
            double.TryParse(deger, System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowTrailingSign | System.Globalization.NumberStyles.AllowDecimalPoint | System.Globalization.NumberStyles.AllowThousands | System.Globalization.NumberStyles.AllowCurrencySymbol, CultureInfo.CreateSpecificCulture(dz.ctf(-1751877363)), out s);
            return s;
        }
    }

}
