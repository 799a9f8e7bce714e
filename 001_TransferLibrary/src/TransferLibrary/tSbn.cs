/*
 * Pulls policy records either from a web service or from a local XML file and turns each one into
 * a PoliceSurrogate. New records go to PoliceService's pool. transferAl is the entry point: with
 * no Dosya it splits the date range into windows of at most Limit days and calls WebServistenAl
 * for each window, which posts a form request and hands the response XML to xmlOku1; with a Dosya
 * it runs xmlOku on that file. Both parsers filter records against kontrol, append to the shared
 * private policeler list, and raise the IsOkunan, IsTransfer, IsKayitli, IsHatali and
 * barDurum.Durum counters. HavuzaGonder then submits policeler asynchronously, HavuzEkleTamamlandi
 * counts what the service saved, and LogEkle writes progress entries to the service log all along.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text;
using System.Web;
using System.Xml.Linq;
using tbar;
using BeltaVik;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    public class tSbn
    {
        /// <summary>
        /// Credentials for the source web service. WebServistenAl puts Kullanici into the form body
        /// as is and Sifre URL-encoded.
        /// </summary>
        public string Kullanici = string.Empty;
        public string Sifre = string.Empty;
        /// <summary>
        /// Requested range as date strings. transferAl overwrites both for every window and strips
        /// the dz.ctf(-1751815718) value from them, so after a windowed run they hold the last
        /// window, not the caller's range.
        /// </summary>
        public string baslangicTarihi = string.Empty;
        public string bitisTarihi = string.Empty;
        /// <summary>
        /// Last status text from Durum.Log. transferAl overwrites it at each stage and passes it to
        /// LogEkle on failure.
        /// </summary>
        public string log = string.Empty;
        public bool dur;
        /// <summary>
        /// Progress counter raised by transferAl's stages, by HavuzEkleTamamlandi and by every
        /// parsed record. Nothing in this class resets it.
        /// </summary>
        public BarDurum barDurum = new BarDurum();
        /// <summary>
        /// Copied onto each accepted record and onto each of its installments.
        /// </summary>
        public bool SanalPos;
        /// <summary>
        /// Written into each record's SirketID.
        /// </summary>
        public int SirketSifre;
        public bool isDisAcente;
        /// <summary>
        /// IsOkunan counts every record the parsers enumerate, across calls, including skipped and
        /// failed ones.
        /// </summary>
        public int IsOkunan;
        /// <summary>
        /// Counts records actually appended to policeler.
        /// </summary>
        public int IsTransfer;
        /// <summary>
        /// Window size in days. It must be positive whenever Fark.Days exceeds it, since the loop
        /// advances by it. transferAl may shrink it for the last window, and the smaller value
        /// stays for later calls.
        /// </summary>
        public int Limit;
        /// <summary>
        /// Only Days is read: it decides whether the range is split and how far the windows reach
        /// from baslangicTarihi.
        /// </summary>
        public TimeSpan Fark;
        /// <summary>
        /// Raised in the asynchronous completion handler, so it changes after transferAl has
        /// already returned.
        /// </summary>
        public int IsKaydedilen;
        /// <summary>
        /// Known policy numbers. A record counts as already registered when any entry's PoliceNo
        /// equals its policeNo.
        /// </summary>
        public List<HavuzKontrol> kontrol = new List<HavuzKontrol>();
        /// <summary>
        /// Accumulates across transferAl calls on the same instance; transferAl returns this same
        /// list object.
        /// </summary>
        private List<PoliceSurrogate> policeler = new List<PoliceSurrogate>();



        /// <summary>
        /// When non-empty, transferAl reads this file through xmlOku instead of calling the web
        /// service.
        /// </summary>
        public String Dosya = String.Empty;
        /// <summary>
        /// perKullanici and perSifre go with every PoliceService call; SirketAdi becomes FormAdi in
        /// each log record.
        /// </summary>
        public String perKullanici = String.Empty;
        public String perSifre = String.Empty;
        public String SirketAdi = String.Empty;
        /// <summary>
        /// Endpoint for each PoliceServiceClient created here, both for the pool submission and for
        /// every log call.
        /// </summary>
        public EndpointAddress epPolice;
        /// <summary>
        /// Written into every log record.
        /// </summary>
        public int PerID;
        /// <summary>
        /// Counts records skipped by the kontrol filter.
        /// </summary>
        public int IsKayitli;
        /// <summary>
        /// Counts records whose conversion threw; such records are never added to policeler.
        /// </summary>
        public int IsHatali;
        /// <summary>
        /// Flips the filter: false keeps only records absent from kontrol, true keeps only records
        /// present in it.
        /// </summary>
        public bool isKosullu;

        #region Transfer Alma Temel Fonksiyonları
        /// <summary>
        /// Runs one transfer and returns policeler. HavuzaGonder only starts an asynchronous call,
        /// so the list comes back before the pool has answered. Exceptions from date parsing, the
        /// file load or a parser's projection land in the catch, which logs and still returns
        /// whatever policeler holds.
        /// </summary>
        public List<PoliceSurrogate> transferAl()
        {
            log = Durum.Log(0);
            barDurum.Durum += 1;

            // Start entry in the service log, sent before any fetching.
            LogEkle(dz.ctf(-1751888187), string.Empty);

            try
            {
                // An empty Dosya selects the web service path; anything else is treated as a file
                // path.
                if (Dosya == string.Empty)
                {
                    // Splitting example: with Fark.Days 10 and Limit 4, ds takes 0, 4 and 8. The
                    // windows cover day offsets 0–3 and 4–7, and then 8–9 once Limit shrinks to 2,
                    // after which ds reaches 10 and the loop ends.
                    if (Fark.Days > Limit)
                    {
                        // DateTime.Parse and ToShortDateString use the current culture, so
                        // baslangicTarihi must be parseable in that culture, and the window
                        // strings come out in its short format.
                        DateTime dt = DateTime.Parse(baslangicTarihi);
                        int ds = 0;
                        while (ds < Fark.Days)
                        {
                            // Shrinks the last window so it ends at offset Fark.Days - 1 instead
                            // of running past it.
                            if (Fark.Days < (ds + Limit))
                            {
                                Limit = Fark.Days - ds;
                            }

                            baslangicTarihi = dt.AddDays(ds).ToShortDateString();
                            bitisTarihi = DateTime.Parse(baslangicTarihi).AddDays(Limit - 1).ToShortDateString().Replace(dz.ctf(-1751815718), string.Empty);
                            baslangicTarihi = baslangicTarihi.Replace(dz.ctf(-1751815718), string.Empty);

                            // Each window is a separate request. WebServistenAl catches its own
                            // failures, so a failed window is logged and the loop moves on to the
                            // next one.
                            WebServistenAl();

                            ds += Limit;
                        }
                    }
                    else
                    {
                        // Single-request path: both strings get the same stripping the windowed
                        // path applies.
                        baslangicTarihi = baslangicTarihi.Replace(dz.ctf(-1751815718), string.Empty);
                        bitisTarihi = bitisTarihi.Replace(dz.ctf(-1751815718), string.Empty);

                        WebServistenAl();
                    }
                }
                else
                {
                    // Passing an empty string makes xmlOku load Dosya from disk instead of parsing
                    // text.
                    xmlOku(string.Empty);
                }

                log = Durum.Log(10);
                barDurum.Durum += 1;

                // The check is on the whole list, so records left from an earlier call on this
                // instance are sent again along with new ones. When the list is empty but records
                // were read, all of them were skipped or failed, and only the read count is
                // logged.
                if (policeler.Count > 0)
                {
                    HavuzaGonder();
                }
                else
                {
                    if (IsOkunan > 0)
                    {
                        LogEkle(IsOkunan + dz.ctf(-1751877463), string.Empty);
                    }
                }
            }
            catch (Exception)
            {
                // Failure path: status text, progress step and a log entry tagged with
                // dz.ctf(-1751787449), the same tag used by the other failure logs.
                log = Durum.Log(5);
                barDurum.Durum += 1;
                LogEkle(log, dz.ctf(-1751787449));


            }
            return policeler;
        }
        #endregion

        #region Web Servis Fonksiyonları
        /// <summary>
        /// Logs the read and transfer counts, then sends the entire policeler list in one
        /// asynchronous call using the endpoint configuration dz.ctf(-1751816097) and epPolice. The
        /// handler is attached before the call starts so the completion cannot be missed; the
        /// method returns at once.
        /// </summary>
        void HavuzaGonder()
        {
            LogEkle(IsOkunan + dz.ctf(-1751887191) + IsTransfer + dz.ctf(-1751887218), string.Empty);

            PoliceServiceClient policeService = new PoliceServiceClient(dz.ctf(-1751816097), epPolice);
            policeService.HavuzEkleSPCompleted += HavuzEkleTamamlandi;
            policeService.HavuzEkleSPAsync(perKullanici, perSifre, policeler);
        }
        /// <summary>
        /// Completion handler for the pool submission. Reading e.Result throws when the call failed
        /// or was cancelled; that exception is caught and logged with Durum.Log(5). An empty result
        /// does nothing.
        /// </summary>
        void HavuzEkleTamamlandi(object sender, HavuzEkleSPCompletedEventArgs e)
        {
            try
            {
                List<PoliceSurrogate> sonuc = e.Result;
                if (sonuc.Count() > 0)
                {
                    // Records flagged isPolice in the reply are counted as saved; for example, 5
                    // returned items with 3 flagged add 3 to IsKaydedilen.
                    if (sonuc.Where(m => m.isPolice).Count() > 0)
                    {
                        IsKaydedilen += sonuc.Where(m => m.isPolice).Count();
                        barDurum.Durum += 1;

                        LogEkle(IsOkunan + dz.ctf(-1751887191) + IsKaydedilen + dz.ctf(-1751887139), string.Empty);
                    }
                    else if (sonuc.Where(m => m.isSPolice).Count() > 0)
                    {
                        LogEkle(IsKaydedilen + dz.ctf(-1751887191) + sonuc.Where(m => m.isSPolice).Count() + dz.ctf(-1751887354), dz.ctf(-1751787449));
                    }
                }
            }
            catch (Exception)
            {
                LogEkle(Durum.Log(5), dz.ctf(-1751787449));
            }
        }
        /// <summary>
        /// Sends one log record per call through a new client, without waiting and without a
        /// completion handler, so a failed log call goes unnoticed. The parameter log shadows the
        /// field of the same name; inside this method, log means the argument.
        /// </summary>
        void LogEkle(string log, string log2)
        {
            PoliceLogSurregate pls = new PoliceLogSurregate();
            pls.TabloAdi = dz.ctf(-1751823841);
            pls.FormAdi = SirketAdi;
            // Local time at the moment the entry is built, not when the service stores it.
            pls.IslemTarihi = DateTime.Now;
            pls.LogIslemTipiNo = PoliceLogIslemTipi.Transfer;
            pls.LogAciklama = log;
            pls.LogTanim = log2;
            pls.PerID = PerID;

            PoliceServiceClient policeService = new PoliceServiceClient(dz.ctf(-1751816097), epPolice);
            policeService.PoliceLogEkleAsync(perKullanici, perSifre, pls);
        }
        /// <summary>
        /// Fetches one date window from the source service and parses the reply. Every exception
        /// here is caught and logged: network errors, non-success responses, malformed XML, and a
        /// projection failure inside xmlOku1. The caller therefore never sees a failure from one
        /// window.
        /// </summary>
        void WebServistenAl()
        {
            try
            {
                // ServicePointManager settings are process-wide, so these two lines affect every
                // later HTTP request in the process. The callback accepts a server certificate
                // only when there are no SSL policy errors.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                System.Net.ServicePointManager.ServerCertificateValidationCallback = ((sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == System.Net.Security.SslPolicyErrors.None);


                HttpWebRequest httpWebRequest1 = (HttpWebRequest)HttpWebRequest.Create(dz.ctf(-1752042481));
                // The form body is built by concatenation. Only Sifre is URL-encoded; Kullanici
                // and the window dates, already stripped of the dz.ctf(-1751815718) value, go in
                // as they are.
                string strParam = dz.ctf(-1752042428) + Kullanici + dz.ctf(-1752042167) + HttpUtility.UrlEncode(Sifre) + dz.ctf(-1752041812) + baslangicTarihi + dz.ctf(-1752041935) + bitisTarihi + dz.ctf(-1752041868);
                byte[] bytes = Encoding.UTF8.GetBytes(strParam);

                httpWebRequest1.Method = dz.ctf(-1751901272);
                // ContentLength uses the UTF-8 byte count, not the string length; the two differ
                // when the body holds non-ASCII characters.
                httpWebRequest1.ContentLength = bytes.Length;
                httpWebRequest1.UserAgent = dz.ctf(-1752041474);
                httpWebRequest1.Host = dz.ctf(-1752041721);
                httpWebRequest1.Headers.Add(dz.ctf(-1752041624));
                httpWebRequest1.ContentType = dz.ctf(-1751886769);
                // The body must be written and the stream closed before GetResponse, which then
                // sends the completed request.
                Stream os = httpWebRequest1.GetRequestStream();
                os.Write(bytes, 0, bytes.Length);
                os.Close();

                // GetResponse throws a WebException for non-success HTTP status codes, which ends
                // in the catch below.
                WebResponse webResponse = httpWebRequest1.GetResponse();
                System.IO.StreamReader sr = new System.IO.StreamReader(webResponse.GetResponseStream(), System.Text.Encoding.UTF8);
                string resultString = sr.ReadToEnd();

                // The whole reply is read as UTF-8 text and parsed in memory. Accepted records
                // join policeler and the counters rise right away.
                xmlOku1(resultString);
            }
            catch (Exception)
            {
                // Only failures are logged here; a successful window leaves no log entry of its
                // own.
                LogEkle(Durum.Log(5), dz.ctf(-1751787449));
            }
        }
        #endregion

        #region Transfer Alma Yardımcı Fonksiyonları
        /// <summary>
        /// Reorders an ISO-like timestamp into day, month and year joined by the
        /// dz.ctf(-1751815718) value. For example, "YYYY-MM-DDThh:mm:ss" is cut at 'T' to
        /// "YYYY-MM-DD", split on '-' into three parts, and returned as DD, MM, YYYY with that
        /// value between them. Fewer than three '-' parts throw IndexOutOfRangeException; inside
        /// the parsers, the record is then counted in IsHatali.
        /// </summary>
        string TarihCevir(string tarih)
        {
            string[] parca = tarih.Split(new char[] { 'T' });
            parca = parca[0].Split(new char[] { '-' });

            return tarih = parca[2] + dz.ctf(-1751815718) + parca[1] + dz.ctf(-1751815718) + parca[0];
        }
        /// <summary>
        /// Parses the given XML text, or the Dosya file when given an empty string, and converts
        /// each record into a PoliceSurrogate. The conversion steps are the same as in xmlOku1,
        /// except that installments here sit in nested groups and identity types are computed.
        /// Accepted records are appended to policeler.
        /// </summary>
        public void xmlOku(string xml)
        {
            XDocument xDocument;
            // An empty argument means "read Dosya"; any other string must itself be a complete XML
            // document.
            if (xml != string.Empty)
            {
                xDocument = XDocument.Parse(xml);
            }
            else
            {
                xDocument = XDocument.Load(Dosya);
            }

            // The query is lazy. Each Element(...).Value throws NullReferenceException when that
            // child element is missing, and because the projection first runs in Count below,
            // outside the per-record try, one record missing a field aborts the whole call. The
            // four identity fields turn empty text into null. Empty amounts are replaced by the
            // dz.ctf(-1751815967) value before Convert.ToDecimal, which parses with the current
            // culture.
            var select = from ec in xDocument.Descendants(dz.ctf(-1751691673))
                         select new
                         {
                             policeNo = ec.Element(dz.ctf(-1752042233)).Value,
                             tanzimTarihi = ec.Element(dz.ctf(-1752042206)).Value,
                             baslangicTarihi = ec.Element(dz.ctf(-1752042096)).Value,
                             bitisTarihi = ec.Element(dz.ctf(-1752042063)).Value,
                             urunKodu = ec.Element(dz.ctf(-1752042370)).Value,
                             zeyilKodu = ec.Element(dz.ctf(-1752041999)).Value,
                             zeyilNo = ec.Element(dz.ctf(-1752042015)).Value,
                             yenilemeNo = ec.Element(dz.ctf(-1752042002)).Value,
                             sirketAdi = ec.Element(dz.ctf(-1752042185)).Value,
                             sirketKodu = ec.Element(dz.ctf(-1752042149)).Value,
                             acenteKodu = ec.Element(dz.ctf(-1752042250)).Value,
                             dovizTipi = ec.Element(dz.ctf(-1752041912)).Value,
                             sigortaEttirenAdi = ec.Element(dz.ctf(-1752042531)).Value,
                             sigortaettirenSoyadi = ec.Element(dz.ctf(-1752042489)).Value,
                             sigortaEttirenKurumsal = ec.Element(dz.ctf(-1752042779)).Value == string.Empty ? null : ec.Element(dz.ctf(-1752042779)).Value,
                             sigortaEttirenBireysel = ec.Element(dz.ctf(-1752042716)).Value == string.Empty ? null : ec.Element(dz.ctf(-1752042716)).Value,
                             sigortaliBireysel = ec.Element(dz.ctf(-1752042686)).Value == string.Empty ? null : ec.Element(dz.ctf(-1752042686)).Value,
                             sigortaliKurumsal = ec.Element(dz.ctf(-1752042660)).Value == string.Empty ? null : ec.Element(dz.ctf(-1752042660)).Value,
                             sigortaliAdi = ec.Element(dz.ctf(-1752042563)).Value,
                             sigortaliIl = ec.Element(dz.ctf(-1752042624)).Value,
                             sigortaliIlce = ec.Element(dz.ctf(-1752042593)).Value,
                             sigortaliSoyadi = ec.Element(dz.ctf(-1752042489)).Value,
                             sigortaliUnvan = ec.Element(dz.ctf(-1752042428)).Value,
                             sigortaliAdres = ec.Element(dz.ctf(-1752042655)).Value,
                             netPrim = Convert.ToDecimal(ec.Element(dz.ctf(-1752042440)).Value == string.Empty ? dz.ctf(-1751815967) : ec.Element(dz.ctf(-1752042440)).Value),
                             brutPrim = Convert.ToDecimal(ec.Element(dz.ctf(-1752042393)).Value == string.Empty ? dz.ctf(-1751815967) : ec.Element(dz.ctf(-1752042393)).Value),
                             komisyon = Convert.ToDecimal(ec.Element(dz.ctf(-1752042311)).Value == string.Empty ? dz.ctf(-1751815967) : ec.Element(dz.ctf(-1752042311)).Value),
                             dKomisyon = decimal.Zero,
                             odemeBicimi = ec.Element(dz.ctf(-1752042548)).Value,
                             giderVergisi = Convert.ToDecimal(ec.Element(dz.ctf(-1752041836)).Value == string.Empty ? dz.ctf(-1751815967) : ec.Element(dz.ctf(-1752041836)).Value),
                             trafikGelistirmeFonu = Convert.ToDecimal(ec.Element(dz.ctf(-1752041823)).Value == string.Empty ? dz.ctf(-1751815967) : ec.Element(dz.ctf(-1752041823)).Value),
                             ysv = Convert.ToDecimal(ec.Element(dz.ctf(-1752041673)).Value == string.Empty ? dz.ctf(-1751815967) : ec.Element(dz.ctf(-1752041673)).Value),
                             guvenceHesabi = Convert.ToDecimal(ec.Element(dz.ctf(-1752042203)).Value == string.Empty ? dz.ctf(-1751815967) : ec.Element(dz.ctf(-1752042203)).Value),
                             tCNo = ec.Element(dz.ctf(-1752042149)).Value,
                             tCVNo = ec.Element(dz.ctf(-1752042129)).Value,
                             plaka = ec.Descendants(dz.ctf(-1752041800)),
                             taksit = ec.Descendants(dz.ctf(-1752042504)).Select(t => new
                             {
                                 taksitler = t.Elements().Select(tk => new
                                 {
                                     taksitToplamTutari = Convert.ToDecimal(tk.Element(dz.ctf(-1752041874)).Value),
                                     vadeTarihi = tk.Element(dz.ctf(-1752042533)).Value
                                 })
                             })
                         };

            // Count, the check below and the foreach each enumerate the query, so the projection
            // runs three times over the document.
            IsOkunan += select.Count();
            barDurum.Durum += 1;

            if (select.Count() > 0)
            {
                foreach (var kayit in select)
                {
                    // An empty renewal number is replaced by the dz.ctf(-1751815979) value; the
                    // same value is used later as a plate prefix.
                    string yenilemeNo = kayit.yenilemeNo == string.Empty ? dz.ctf(-1751815979) : kayit.yenilemeNo;
                    try
                    {
                        PoliceSurrogate policeSurrogate = new PoliceSurrogate();
                        // Matching is exact string equality on the policy number, and any number
                        // of matching entries counts as one.
                        bool isKayitli = kontrol.Where(m => m.PoliceNo == kayit.policeNo).Count() > 0;

                        // Equivalent to isKayitli == isKosullu. With isKosullu false, a number
                        // found in kontrol is skipped; with isKosullu true, only numbers found in
                        // kontrol pass. Skipped records only raise IsKayitli.
                        if ((!isKayitli & !isKosullu) | (isKayitli & isKosullu))
                        {
                            policeSurrogate.PoliceNo = kayit.policeNo;

                            // Only tanzimTarihi is tested, and that one test decides the format
                            // for all three dates. If the issue date contains the
                            // dz.ctf(-1751897284) value, all three go through TarihCevir;
                            // otherwise each is cut as fixed-width text.
                            if (kayit.tanzimTarihi.IndexOf(dz.ctf(-1751897284)) > -1)
                            {
                                policeSurrogate.TanzimTarihi = DateTime.Parse(TarihCevir(kayit.tanzimTarihi));
                                policeSurrogate.BaslangicTarihi = DateTime.Parse(TarihCevir(kayit.baslangicTarihi));
                                policeSurrogate.BitisTarihi = DateTime.Parse(TarihCevir(kayit.bitisTarihi));
                            }
                            else
                            {
                                // Fixed-width cut: characters 0–1, 2–3 and 4–7 are joined with the
                                // dz.ctf(-1751815718) value and parsed with the current culture. A
                                // string shorter than 8 characters throws, and the record goes to
                                // IsHatali.
                                policeSurrogate.TanzimTarihi = DateTime.Parse(kayit.tanzimTarihi.Substring(0, 2) + dz.ctf(-1751815718) + kayit.tanzimTarihi.Substring(2, 2) + dz.ctf(-1751815718) + kayit.tanzimTarihi.Substring(4, 4));
                                policeSurrogate.BaslangicTarihi = DateTime.Parse(kayit.baslangicTarihi.Substring(0, 2) + dz.ctf(-1751815718) + kayit.baslangicTarihi.Substring(2, 2) + dz.ctf(-1751815718) + kayit.baslangicTarihi.Substring(4, 4));
                                policeSurrogate.BitisTarihi = DateTime.Parse(kayit.bitisTarihi.Substring(0, 2) + dz.ctf(-1751815718) + kayit.bitisTarihi.Substring(2, 2) + dz.ctf(-1751815718) + kayit.bitisTarihi.Substring(4, 4));
                            }

                            policeSurrogate.UrunKodu = kayit.urunKodu;
                            policeSurrogate.ZeyilNo = kayit.zeyilNo;
                            policeSurrogate.ZeyilKodu = kayit.zeyilKodu;
                            policeSurrogate.YenilemeNo = yenilemeNo;
                            // The company name and code come from fixed dz values, not from the
                            // sirketAdi and sirketKodu read from the XML.
                            policeSurrogate.SirketAdi = dz.ctf(-1751814291);
                            policeSurrogate.SirketKodu = dz.ctf(-1751823841);
                            policeSurrogate.AcenteNo = kayit.acenteKodu;
                            policeSurrogate.DovizTipi = kayit.dovizTipi;
                            policeSurrogate.SirketID = SirketSifre;
                            policeSurrogate.SigortaEttirenAdi = kayit.sigortaEttirenAdi;
                            policeSurrogate.SigortaEttirenSoyadi = kayit.sigortaettirenSoyadi;
                            policeSurrogate.SanalPos = SanalPos;

                            // When both policyholder identity fields are filled, the individual
                            // one wins. An 11-character value gives SEKimlikTipi 0 and any other
                            // length gives 1. If both fields were empty the value is null, Length
                            // throws, and the record is counted in IsHatali.
                            if (kayit.sigortaEttirenBireysel != null)
                            {
                                policeSurrogate.SigortaEttirenisTC = true;
                                policeSurrogate.SigortaEttirenTCVergi = kayit.sigortaEttirenBireysel;

                                policeSurrogate.SEKimlikTipi = (policeSurrogate.SigortaEttirenTCVergi.Length == 11 ? 0 : 1);
                            }
                            else
                            {
                                policeSurrogate.SigortaEttirenTCVergi = kayit.sigortaEttirenKurumsal;
                                policeSurrogate.SigortaEttirenisTC = false;

                                policeSurrogate.SEKimlikTipi = (policeSurrogate.SigortaEttirenTCVergi.Length == 11 ? 0 : 1);
                            }

                            policeSurrogate.SigortaliAdi = kayit.sigortaliAdi;
                            policeSurrogate.SigortaliIlAdi = kayit.sigortaliIl;
                            policeSurrogate.SigortaliIlceAdi = kayit.sigortaliIlce;
                            policeSurrogate.SigortaliSoyadi = kayit.sigortaliSoyadi;
                            policeSurrogate.SigortaliAdres = kayit.sigortaliAdres;

                            // Same rule for the insured: individual before corporate, length 11
                            // gives 0, and a null value makes the record fail.
                            if (kayit.sigortaliBireysel != null)
                            {
                                policeSurrogate.TCVergiNo = kayit.sigortaliBireysel;
                                policeSurrogate.isTC = true;

                                policeSurrogate.SKimlikTipi = (policeSurrogate.TCVergiNo.Length == 11 ? 0 : 1);
                            }
                            else
                            {
                                policeSurrogate.TCVergiNo = kayit.sigortaliKurumsal;
                                policeSurrogate.isTC = false;

                                policeSurrogate.SKimlikTipi = (policeSurrogate.TCVergiNo.Length == 11 ? 0 : 1);
                            }

                            // Month and year come from the issue date, not from the start date.
                            policeSurrogate.Ay = policeSurrogate.TanzimTarihi.Month;
                            policeSurrogate.Yil = policeSurrogate.TanzimTarihi.Year;

                            // Every payment method other than the dz.ctf(-1751662605) value
                            // negates all seven amounts; for example, a net premium of 100 is
                            // stored as -100. The sign chosen here later drives isAktif and the
                            // installment signs.
                            if (kayit.odemeBicimi != dz.ctf(-1751662605))
                            {
                                policeSurrogate.NetPrim = kayit.netPrim * decimal.MinusOne;
                                policeSurrogate.BrutPrim = kayit.brutPrim * decimal.MinusOne;
                                policeSurrogate.Komisyon = kayit.komisyon * decimal.MinusOne;
                                policeSurrogate.GiderVergisi = kayit.giderVergisi * decimal.MinusOne;
                                policeSurrogate.TrafikGelistirmeFonu = kayit.trafikGelistirmeFonu * decimal.MinusOne;
                                policeSurrogate.YSV = kayit.ysv * decimal.MinusOne;
                                policeSurrogate.GuvenceHesapPayi = kayit.guvenceHesabi * decimal.MinusOne;
                            }
                            else
                            {
                                policeSurrogate.NetPrim = kayit.netPrim;
                                policeSurrogate.BrutPrim = kayit.brutPrim;
                                policeSurrogate.Komisyon = kayit.komisyon;
                                policeSurrogate.GiderVergisi = kayit.giderVergisi;
                                policeSurrogate.TrafikGelistirmeFonu = kayit.trafikGelistirmeFonu;
                                policeSurrogate.YSV = kayit.ysv;
                                policeSurrogate.GuvenceHesapPayi = kayit.guvenceHesabi;
                            }

                            // Always zero here, whatever the source holds.
                            policeSurrogate.DKomisyon = decimal.Zero;

                            try
                            {
                                // Kur defaults to 1 when it is 0 or null and is not assigned
                                // anywhere else in this class. For currencies other than
                                // dz.ctf(-1751816181), each amount passes through float, is
                                // multiplied by Kur and rounded to 2 places; float keeps about 7
                                // significant digits, so large amounts can shift before rounding.
                                // Any failure is swallowed and the TL fields stay unset.
                                if (policeSurrogate.Kur == 0 || policeSurrogate.Kur == null)
                                {
                                    policeSurrogate.Kur = 1;
                                }

                                if (policeSurrogate.DovizTipi == dz.ctf(-1751816181))
                                {
                                    //TL
                                    policeSurrogate.NetPrimTL = policeSurrogate.NetPrim;
                                    policeSurrogate.BrutPrimTL = policeSurrogate.BrutPrim;
                                    policeSurrogate.KomisyonTL = policeSurrogate.Komisyon;
                                    policeSurrogate.GiderVergisiTL = policeSurrogate.GiderVergisi;
                                    policeSurrogate.YSVTL = policeSurrogate.YSV;
                                    policeSurrogate.TrafikGelistirmeFonuTL = policeSurrogate.TrafikGelistirmeFonu;
                                    policeSurrogate.GuvenceHesapPayiTL = policeSurrogate.GuvenceHesapPayi;
                                }
                                else
                                {
                                    policeSurrogate.NetPrimTL = Math.Round(Convert.ToDecimal((float)policeSurrogate.NetPrim * policeSurrogate.Kur), 2);
                                    policeSurrogate.BrutPrimTL = Math.Round(Convert.ToDecimal((float)policeSurrogate.BrutPrim * policeSurrogate.Kur), 2);
                                    policeSurrogate.KomisyonTL = Math.Round(Convert.ToDecimal((float)policeSurrogate.Komisyon * policeSurrogate.Kur), 2);
                                    policeSurrogate.GiderVergisiTL = Math.Round(Convert.ToDecimal((float)policeSurrogate.GiderVergisi * policeSurrogate.Kur), 2);
                                    policeSurrogate.YSVTL = Math.Round(Convert.ToDecimal((float)policeSurrogate.YSV * policeSurrogate.Kur), 2);
                                    policeSurrogate.TrafikGelistirmeFonuTL = Math.Round(Convert.ToDecimal((float)policeSurrogate.TrafikGelistirmeFonu * policeSurrogate.Kur), 2);
                                    policeSurrogate.GuvenceHesapPayiTL = Math.Round(Convert.ToDecimal((float)policeSurrogate.GuvenceHesapPayi * policeSurrogate.Kur), 2);
                                }
                            }
                            catch { }

                            // Reset so the checks below work when the record has no vehicle
                            // element. With several vehicle elements, each pass overwrites the
                            // fields, so the last element wins.
                            policeSurrogate.Plaka = string.Empty;
                            foreach (var pk in kayit.plaka)
                            {
                                policeSurrogate.Plaka = pk.Element(dz.ctf(-1752042311)).Value;
                                policeSurrogate.AracMarkasi = pk.Element(dz.ctf(-1752042362)).Value;
                                // The vehicle code is the plain concatenation of two child
                                // elements, with no separator.
                                policeSurrogate.AracKodu = pk.Element(dz.ctf(-1752042388)).Value + pk.Element(dz.ctf(-1752042150)).Value;
                                policeSurrogate.AracMarkaTipi = pk.Element(dz.ctf(-1752041863)).Value;
                                policeSurrogate.AracModelYili = pk.Element(dz.ctf(-1752041892)).Value;
                                policeSurrogate.AracMotorNo = pk.Element(dz.ctf(-1752041775)).Value;
                                policeSurrogate.AracSasiNo = pk.Element(dz.ctf(-1752042308)).Value;
                            }

                            // First pass counts the digits among the first two characters. One
                            // digit means a single-digit prefix, which gets the
                            // dz.ctf(-1751815979) value put in front; for example, "6ABC12" has
                            // one digit in "6A" and gets prefixed. Plates shorter than 2
                            // characters throw inside this try and are left unchanged.
                            if (policeSurrogate.Plaka != string.Empty)
                            {
                                try
                                {
                                    string plakaIlkIki = string.Empty;
                                    foreach (char chr in policeSurrogate.Plaka.Substring(0, 2))
                                    {
                                        if (Char.IsDigit(chr))
                                        {
                                            plakaIlkIki += chr;
                                        }
                                    }
                                    if (plakaIlkIki.Length == 1)
                                    {
                                        policeSurrogate.Plaka = dz.ctf(-1751815979) + policeSurrogate.Plaka;
                                    }
                                    else if (plakaIlkIki.Length == 3)
                                    {
                                        policeSurrogate.Plaka = policeSurrogate.Plaka.Substring(1);
                                    }
                                }
                                catch
                                {

                                }
                            }

                            // Second pass: when the first three characters are all digits, the
                            // first one is dropped, so "034ABC123" becomes "34ABC123". A plate
                            // shorter than 3 characters makes Substring throw outside the inner
                            // try, so the whole record is counted in IsHatali.
                            string plaki = string.Empty;
                            if (policeSurrogate.Plaka != null && policeSurrogate.Plaka.Length > 0)
                            {
                                foreach (char chr in policeSurrogate.Plaka.Substring(0, 3).ToCharArray())
                                {
                                    if (Char.IsDigit(chr))
                                    {
                                        plaki += chr;
                                    }
                                }
                                if (plaki.Length == 3)
                                {
                                    policeSurrogate.Plaka = policeSurrogate.Plaka.Substring(1);
                                }
                            }

                            // Each installment group's child elements are installments. They are
                            // numbered 1, 2, 3… across all groups, not per group.
                            policeSurrogate.Taksit = new List<TaksitlerSurregate>();
                            int ts = 1;
                            foreach (var pk in kayit.taksit)
                            {
                                foreach (var t in pk.taksitler)
                                {
                                    TaksitlerSurregate tsr = new TaksitlerSurregate();
                                    tsr.TaksitNo = ts;
                                    // A due date containing the dz.ctf(-1751897284) value goes
                                    // through TarihCevir. Otherwise the installment gets the issue
                                    // date from the fixed-width cut of tanzimTarihi, not its own
                                    // due date.
                                    if (t.vadeTarihi.IndexOf(dz.ctf(-1751897284)) > -1)
                                    {
                                        tsr.Tarih = DateTime.Parse(TarihCevir(t.vadeTarihi));
                                    }
                                    else
                                    {
                                        tsr.Tarih = DateTime.Parse(kayit.tanzimTarihi.Substring(0, 2) + dz.ctf(-1751815718) + kayit.tanzimTarihi.Substring(2, 2) + dz.ctf(-1751815718) + kayit.tanzimTarihi.Substring(4, 4));
                                    }
                                    tsr.Tutar = t.taksitToplamTutari;
                                    // Makes installments follow the premium's sign: with BrutPrim
                                    // -200, an installment of 50 becomes -50. Installments that
                                    // are already negative, or a non-negative premium, leave the
                                    // amount unchanged.
                                    if (policeSurrogate.BrutPrim < decimal.Zero & tsr.Tutar > decimal.Zero)
                                    {
                                        tsr.Tutar *= decimal.MinusOne;
                                    }
                                    // Installments start unpaid and are marked as coming from the
                                    // company side.
                                    tsr.OdenenTutar = decimal.Zero;
                                    tsr.AlinanTutar = decimal.Zero;
                                    tsr.SanalPos = policeSurrogate.SanalPos;
                                    tsr.isPolice = false;
                                    tsr.isSirket = true;

                                    policeSurrogate.Taksit.Add(tsr);
                                    ts++;
                                }
                            }

                            // Default activity comes from the sign of the gross premium, so
                            // negated premiums start inactive; the lookup below may override this.
                            policeSurrogate.isAktif = policeSurrogate.BrutPrim >= 0;

                            try
                            {
                                // The lookup gives the normalised endorsement code in slot 0, or
                                // the dz.ctf(-1751817934) value when that slot is null, and an
                                // optional activity flag in slot 1. Any failure here, such as a
                                // short array or a non-boolean flag, is swallowed and leaves the
                                // values set so far.
                                object[] zeyilTipi = ZeyilTipi.Zeyil(policeSurrogate.ZeyilKodu, dz.ctf(-1751823841));
                                policeSurrogate.ZeyilKodu = zeyilTipi[0] != null ? zeyilTipi[0].ToString() : dz.ctf(-1751817934);
                                if (zeyilTipi[1] != null)
                                {
                                    policeSurrogate.isAktif = bool.Parse(zeyilTipi[1].ToString());
                                }
                            }
                            catch
                            {

                            }

                            try
                            {
                                // The branch is found by exact match of UrunKodu against
                                // BransKodu. When no branch matches, only BransNo is set to 19 and
                                // Brans stays unset. Errors are ignored.
                                Branslar.Brans salsa = Branslar.branslar.Find(m => m.BransKodu == policeSurrogate.UrunKodu);
                                if (salsa != null)
                                {
                                    policeSurrogate.Brans = salsa.BransAdi;
                                    policeSurrogate.BransNo = salsa.BransNo;
                                }
                                else
                                {
                                    policeSurrogate.BransNo = 19;
                                }
                            }
                            catch
                            {

                            }

                            policeSurrogate.isPolice = false;
                            // The insured title is always rebuilt from first name, the
                            // dz.ctf(-1751816141) value and surname, whatever title the source
                            // held.
                            policeSurrogate.SigortaliUnvan = policeSurrogate.SigortaliAdi + dz.ctf(-1751816141) + policeSurrogate.SigortaliSoyadi;
                            policeSurrogate.DisAcente = isDisAcente;

                            // Appended only after every step above has succeeded, so a record that
                            // throws earlier never reaches policeler.
                            policeler.Add(policeSurrogate);

                            IsTransfer += 1;
                            barDurum.Durum += 1;
                        }
                        else
                        {
                            // Registration filter rejected the record; no surrogate is kept.
                            IsKayitli++;
                        }

                        // Runs for every record that did not throw, so accepted records advance
                        // the bar by two and skipped ones by one.
                        barDurum.Durum += 1;
                    }
                    catch
                    {
                        // Any exception in a record's conversion counts it as faulty and moves on
                        // to the next record; a failed record advances the bar by one.
                        IsHatali++;
                        barDurum.Durum += 1;
                    }
                }
            }
        }
        /// <summary>
        /// Parses a web service reply and converts each record the same way as xmlOku, with three
        /// differences. It always parses the given string, its installment elements are found
        /// directly rather than in nested groups, and it does not set SEKimlikTipi or SKimlikTipi.
        /// </summary>
        public void xmlOku1(string xml)
        {
            // XDocument.Parse throws on an empty or malformed reply. That exception, like a
            // missing element met during the projection, propagates to WebServistenAl's catch.
            var select = from ec in XDocument.Parse(xml).Descendants(dz.ctf(-1751691673))
                         select new
                         {
                             policeNo = ec.Element(dz.ctf(-1752042233)).Value,
                             tanzimTarihi = ec.Element(dz.ctf(-1752042206)).Value,
                             baslangicTarihi = ec.Element(dz.ctf(-1752042096)).Value,
                             bitisTarihi = ec.Element(dz.ctf(-1752042063)).Value,
                             urunKodu = ec.Element(dz.ctf(-1752042370)).Value,
                             zeyilKodu = ec.Element(dz.ctf(-1752041999)).Value,
                             zeyilNo = ec.Element(dz.ctf(-1752042015)).Value,
                             yenilemeNo = ec.Element(dz.ctf(-1752042002)).Value,
                             sirketAdi = ec.Element(dz.ctf(-1752042185)).Value,
                             sirketKodu = ec.Element(dz.ctf(-1752042149)).Value,
                             acenteKodu = ec.Element(dz.ctf(-1752042250)).Value,
                             dovizTipi = ec.Element(dz.ctf(-1752041912)).Value,
                             sigortaEttirenAdi = ec.Element(dz.ctf(-1752042531)).Value,
                             sigortaettirenSoyadi = ec.Element(dz.ctf(-1752042489)).Value,
                             sigortaEttirenKurumsal = ec.Element(dz.ctf(-1752042779)).Value == string.Empty ? null : ec.Element(dz.ctf(-1752042779)).Value,
                             sigortaEttirenBireysel = ec.Element(dz.ctf(-1752042716)).Value == string.Empty ? null : ec.Element(dz.ctf(-1752042716)).Value,
                             sigortaliBireysel = ec.Element(dz.ctf(-1752042686)).Value == string.Empty ? null : ec.Element(dz.ctf(-1752042686)).Value,
                             sigortaliKurumsal = ec.Element(dz.ctf(-1752042660)).Value == string.Empty ? null : ec.Element(dz.ctf(-1752042660)).Value,
                             sigortaliAdi = ec.Element(dz.ctf(-1752042563)).Value,
                             sigortaliIl = ec.Element(dz.ctf(-1752042624)).Value,
                             sigortaliIlce = ec.Element(dz.ctf(-1752042593)).Value,
                             sigortaliSoyadi = ec.Element(dz.ctf(-1752042489)).Value,
                             sigortaliUnvan = ec.Element(dz.ctf(-1752042428)).Value,
                             sigortaliAdres = ec.Element(dz.ctf(-1752042655)).Value,
                             netPrim = Convert.ToDecimal(ec.Element(dz.ctf(-1752042440)).Value == string.Empty ? dz.ctf(-1751815967) : ec.Element(dz.ctf(-1752042440)).Value),
                             brutPrim = Convert.ToDecimal(ec.Element(dz.ctf(-1752042393)).Value == string.Empty ? dz.ctf(-1751815967) : ec.Element(dz.ctf(-1752042393)).Value),
                             komisyon = Convert.ToDecimal(ec.Element(dz.ctf(-1752042311)).Value == string.Empty ? dz.ctf(-1751815967) : ec.Element(dz.ctf(-1752042311)).Value),
                             dKomisyon = decimal.Zero,
                             odemeBicimi = ec.Element(dz.ctf(-1752042548)).Value,
                             giderVergisi = Convert.ToDecimal(ec.Element(dz.ctf(-1752041836)).Value == string.Empty ? dz.ctf(-1751815967) : ec.Element(dz.ctf(-1752041836)).Value),
                             trafikGelistirmeFonu = Convert.ToDecimal(ec.Element(dz.ctf(-1752041823)).Value == string.Empty ? dz.ctf(-1751815967) : ec.Element(dz.ctf(-1752041823)).Value),
                             ysv = Convert.ToDecimal(ec.Element(dz.ctf(-1752041673)).Value == string.Empty ? dz.ctf(-1751815967) : ec.Element(dz.ctf(-1752041673)).Value),
                             guvenceHesabi = Convert.ToDecimal(ec.Element(dz.ctf(-1752042203)).Value == string.Empty ? dz.ctf(-1751815967) : ec.Element(dz.ctf(-1752042203)).Value),
                             tCNo = ec.Element(dz.ctf(-1752042149)).Value,
                             tCVNo = ec.Element(dz.ctf(-1752042129)).Value,
                             plaka = ec.Descendants(dz.ctf(-1752041800)),
                             taksit = ec.Descendants(dz.ctf(-1752042185)).Select(t => new
                             {
                                 taksitToplamTutari = Convert.ToDecimal(t.Element(dz.ctf(-1752041874)).Value),
                                 vadeTarihi = t.Element(dz.ctf(-1752042533)).Value
                             })
                         };

            // Three enumerations here as well: Count, the check and the foreach each rerun the
            // projection.
            IsOkunan += select.Count();
            barDurum.Durum += 1;

            if (select.Count() > 0)
            {
                foreach (var kayit in select)
                {
                    // Empty renewal numbers get the same default as in xmlOku.
                    string yenilemeNo = kayit.yenilemeNo == string.Empty ? dz.ctf(-1751815979) : kayit.yenilemeNo;
                    try
                    {
                        PoliceSurrogate policeSurrogate = new PoliceSurrogate();
                        bool isKayitli = kontrol.Where(m => m.PoliceNo == kayit.policeNo).Count() > 0;

                        // Same rule as xmlOku: a record passes only when its presence in kontrol
                        // equals isKosullu.
                        if ((!isKayitli & !isKosullu) | (isKayitli & isKosullu))
                        {
                            policeSurrogate.PoliceNo = kayit.policeNo;

                            // Only the issue date decides whether all three dates use TarihCevir
                            // or the fixed 2-2-4 character cut; short strings make the record
                            // fail.
                            if (kayit.tanzimTarihi.IndexOf(dz.ctf(-1751897284)) > -1)
                            {
                                policeSurrogate.TanzimTarihi = DateTime.Parse(TarihCevir(kayit.tanzimTarihi));
                                policeSurrogate.BaslangicTarihi = DateTime.Parse(TarihCevir(kayit.baslangicTarihi));
                                policeSurrogate.BitisTarihi = DateTime.Parse(TarihCevir(kayit.bitisTarihi));
                            }
                            else
                            {
                                policeSurrogate.TanzimTarihi = DateTime.Parse(kayit.tanzimTarihi.Substring(0, 2) + dz.ctf(-1751815718) + kayit.tanzimTarihi.Substring(2, 2) + dz.ctf(-1751815718) + kayit.tanzimTarihi.Substring(4, 4));
                                policeSurrogate.BaslangicTarihi = DateTime.Parse(kayit.baslangicTarihi.Substring(0, 2) + dz.ctf(-1751815718) + kayit.baslangicTarihi.Substring(2, 2) + dz.ctf(-1751815718) + kayit.baslangicTarihi.Substring(4, 4));
                                policeSurrogate.BitisTarihi = DateTime.Parse(kayit.bitisTarihi.Substring(0, 2) + dz.ctf(-1751815718) + kayit.bitisTarihi.Substring(2, 2) + dz.ctf(-1751815718) + kayit.bitisTarihi.Substring(4, 4));
                            }

                            policeSurrogate.UrunKodu = kayit.urunKodu;
                            policeSurrogate.ZeyilNo = kayit.zeyilNo;
                            policeSurrogate.ZeyilKodu = kayit.zeyilKodu;
                            policeSurrogate.YenilemeNo = yenilemeNo;
                            // Company name and code again come from fixed dz values rather than
                            // from the XML.
                            policeSurrogate.SirketAdi = dz.ctf(-1751814291);
                            policeSurrogate.SirketKodu = dz.ctf(-1751823841);
                            policeSurrogate.AcenteNo = kayit.acenteKodu;
                            policeSurrogate.DovizTipi = kayit.dovizTipi;
                            policeSurrogate.SirketID = SirketSifre;
                            policeSurrogate.SigortaEttirenAdi = kayit.sigortaEttirenAdi;
                            policeSurrogate.SigortaEttirenSoyadi = kayit.sigortaettirenSoyadi;
                            policeSurrogate.SanalPos = SanalPos;

                            // No identity type is computed here, so a record with both identity
                            // fields empty keeps a null value instead of failing.
                            if (kayit.sigortaEttirenBireysel != null)
                            {
                                policeSurrogate.SigortaEttirenisTC = true;
                                policeSurrogate.SigortaEttirenTCVergi = kayit.sigortaEttirenBireysel;
                            }
                            else
                            {
                                policeSurrogate.SigortaEttirenTCVergi = kayit.sigortaEttirenKurumsal;
                                policeSurrogate.SigortaEttirenisTC = false;
                            }

                            policeSurrogate.SigortaliAdi = kayit.sigortaliAdi;
                            policeSurrogate.SigortaliIlAdi = kayit.sigortaliIl;
                            policeSurrogate.SigortaliIlceAdi = kayit.sigortaliIlce;
                            policeSurrogate.SigortaliSoyadi = kayit.sigortaliSoyadi;
                            policeSurrogate.SigortaliAdres = kayit.sigortaliAdres;

                            // Insured identity: individual before corporate, null when both are
                            // empty.
                            if (kayit.sigortaliBireysel != null)
                            {
                                policeSurrogate.TCVergiNo = kayit.sigortaliBireysel;
                                policeSurrogate.isTC = true;
                            }
                            else
                            {
                                policeSurrogate.TCVergiNo = kayit.sigortaliKurumsal;
                                policeSurrogate.isTC = false;
                            }

                            // Month and year come from the issue date.
                            policeSurrogate.Ay = policeSurrogate.TanzimTarihi.Month;
                            policeSurrogate.Yil = policeSurrogate.TanzimTarihi.Year;

                            // Every payment method other than the dz.ctf(-1751662605) value
                            // negates all seven amounts, as in xmlOku.
                            if (kayit.odemeBicimi != dz.ctf(-1751662605))
                            {
                                policeSurrogate.NetPrim = kayit.netPrim * decimal.MinusOne;
                                policeSurrogate.BrutPrim = kayit.brutPrim * decimal.MinusOne;
                                policeSurrogate.Komisyon = kayit.komisyon * decimal.MinusOne;
                                policeSurrogate.GiderVergisi = kayit.giderVergisi * decimal.MinusOne;
                                policeSurrogate.TrafikGelistirmeFonu = kayit.trafikGelistirmeFonu * decimal.MinusOne;
                                policeSurrogate.YSV = kayit.ysv * decimal.MinusOne;
                                policeSurrogate.GuvenceHesapPayi = kayit.guvenceHesabi * decimal.MinusOne;
                            }
                            else
                            {
                                policeSurrogate.NetPrim = kayit.netPrim;
                                policeSurrogate.BrutPrim = kayit.brutPrim;
                                policeSurrogate.Komisyon = kayit.komisyon;
                                policeSurrogate.GiderVergisi = kayit.giderVergisi;
                                policeSurrogate.TrafikGelistirmeFonu = kayit.trafikGelistirmeFonu;
                                policeSurrogate.YSV = kayit.ysv;
                                policeSurrogate.GuvenceHesapPayi = kayit.guvenceHesabi;
                            }

                            // Always zero here, whatever the source holds.
                            policeSurrogate.DKomisyon = decimal.Zero;

                            try
                            {
                                // Same currency handling as xmlOku: Kur defaults to 1, amounts are
                                // copied for the dz.ctf(-1751816181) currency, otherwise they pass
                                // through float, Kur and rounding to 2 places, and failures are
                                // swallowed.
                                if (policeSurrogate.Kur == 0 || policeSurrogate.Kur == null)
                                {
                                    policeSurrogate.Kur = 1;
                                }

                                if (policeSurrogate.DovizTipi == dz.ctf(-1751816181))
                                {
                                    //TL
                                    policeSurrogate.NetPrimTL = policeSurrogate.NetPrim;
                                    policeSurrogate.BrutPrimTL = policeSurrogate.BrutPrim;
                                    policeSurrogate.KomisyonTL = policeSurrogate.Komisyon;
                                    policeSurrogate.GiderVergisiTL = policeSurrogate.GiderVergisi;
                                    policeSurrogate.YSVTL = policeSurrogate.YSV;
                                    policeSurrogate.TrafikGelistirmeFonuTL = policeSurrogate.TrafikGelistirmeFonu;
                                    policeSurrogate.GuvenceHesapPayiTL = policeSurrogate.GuvenceHesapPayi;
                                }
                                else
                                {
                                    policeSurrogate.NetPrimTL = Math.Round(Convert.ToDecimal((float)policeSurrogate.NetPrim * policeSurrogate.Kur), 2);
                                    policeSurrogate.BrutPrimTL = Math.Round(Convert.ToDecimal((float)policeSurrogate.BrutPrim * policeSurrogate.Kur), 2);
                                    policeSurrogate.KomisyonTL = Math.Round(Convert.ToDecimal((float)policeSurrogate.Komisyon * policeSurrogate.Kur), 2);
                                    policeSurrogate.GiderVergisiTL = Math.Round(Convert.ToDecimal((float)policeSurrogate.GiderVergisi * policeSurrogate.Kur), 2);
                                    policeSurrogate.YSVTL = Math.Round(Convert.ToDecimal((float)policeSurrogate.YSV * policeSurrogate.Kur), 2);
                                    policeSurrogate.TrafikGelistirmeFonuTL = Math.Round(Convert.ToDecimal((float)policeSurrogate.TrafikGelistirmeFonu * policeSurrogate.Kur), 2);
                                    policeSurrogate.GuvenceHesapPayiTL = Math.Round(Convert.ToDecimal((float)policeSurrogate.GuvenceHesapPayi * policeSurrogate.Kur), 2);
                                }
                            }
                            catch { }

                            // Vehicle fields: the last vehicle element wins, and AracKodu joins
                            // two child elements.
                            policeSurrogate.Plaka = string.Empty;
                            foreach (var pk in kayit.plaka)
                            {
                                policeSurrogate.Plaka = pk.Element(dz.ctf(-1752042311)).Value;
                                policeSurrogate.AracMarkasi = pk.Element(dz.ctf(-1752042362)).Value;
                                policeSurrogate.AracKodu = pk.Element(dz.ctf(-1752042388)).Value + pk.Element(dz.ctf(-1752042150)).Value;
                                policeSurrogate.AracMarkaTipi = pk.Element(dz.ctf(-1752041863)).Value;
                                policeSurrogate.AracModelYili = pk.Element(dz.ctf(-1752041892)).Value;
                                policeSurrogate.AracMotorNo = pk.Element(dz.ctf(-1752041775)).Value;
                                policeSurrogate.AracSasiNo = pk.Element(dz.ctf(-1752042308)).Value;
                            }

                            // Same first plate pass: a single digit in the first two characters
                            // gets the dz.ctf(-1751815979) prefix, and a too-short plate is
                            // silently left alone.
                            if (policeSurrogate.Plaka != string.Empty)
                            {
                                try
                                {
                                    string plakaIlkIki = string.Empty;
                                    foreach (char chr in policeSurrogate.Plaka.Substring(0, 2))
                                    {
                                        if (Char.IsDigit(chr))
                                        {
                                            plakaIlkIki += chr;
                                        }
                                    }
                                    if (plakaIlkIki.Length == 1)
                                    {
                                        policeSurrogate.Plaka = dz.ctf(-1751815979) + policeSurrogate.Plaka;
                                    }
                                    else if (plakaIlkIki.Length == 3)
                                    {
                                        policeSurrogate.Plaka = policeSurrogate.Plaka.Substring(1);
                                    }
                                }
                                catch
                                {

                                }
                            }

                            // Same second pass: three leading digits lose the first one, and a
                            // plate shorter than 3 characters makes the record fail.
                            string plaki = string.Empty;
                            if (policeSurrogate.Plaka != null && policeSurrogate.Plaka.Length > 0)
                            {
                                foreach (char chr in policeSurrogate.Plaka.Substring(0, 3).ToCharArray())
                                {
                                    if (Char.IsDigit(chr))
                                    {
                                        plaki += chr;
                                    }
                                }
                                if (plaki.Length == 3)
                                {
                                    policeSurrogate.Plaka = policeSurrogate.Plaka.Substring(1);
                                }
                            }

                            // Installments are numbered from 1 in document order across the whole
                            // record.
                            policeSurrogate.Taksit = new List<TaksitlerSurregate>();
                            int ts = 1;
                            // Each matched element is one installment, read directly with no inner
                            // group.
                            foreach (var t in kayit.taksit)
                            {
                                TaksitlerSurregate tsr = new TaksitlerSurregate();
                                tsr.TaksitNo = ts;
                                // A due date without the dz.ctf(-1751897284) value falls back to
                                // the issue date's fixed-width cut, as in xmlOku.
                                if (t.vadeTarihi.IndexOf(dz.ctf(-1751897284)) > -1)
                                {
                                    tsr.Tarih = DateTime.Parse(TarihCevir(t.vadeTarihi));
                                }
                                else
                                {
                                    tsr.Tarih = DateTime.Parse(kayit.tanzimTarihi.Substring(0, 2) + dz.ctf(-1751815718) + kayit.tanzimTarihi.Substring(2, 2) + dz.ctf(-1751815718) + kayit.tanzimTarihi.Substring(4, 4));
                                }
                                tsr.Tutar = t.taksitToplamTutari;
                                // Installment signs follow a negative gross premium, as in xmlOku.
                                if (policeSurrogate.BrutPrim < decimal.Zero & tsr.Tutar > decimal.Zero)
                                {
                                    tsr.Tutar *= decimal.MinusOne;
                                }
                                tsr.OdenenTutar = decimal.Zero;
                                tsr.AlinanTutar = decimal.Zero;
                                tsr.SanalPos = policeSurrogate.SanalPos;
                                tsr.isPolice = false;
                                tsr.isSirket = true;

                                policeSurrogate.Taksit.Add(tsr);
                                ts++;
                            }

                            // Activity starts from the premium sign and may be overridden by the
                            // endorsement lookup below.
                            policeSurrogate.isAktif = policeSurrogate.BrutPrim >= 0;

                            try
                            {
                                // Endorsement lookup as in xmlOku: slot 0 or the default code,
                                // slot 1 as an optional activity flag, and failures ignored.
                                object[] zeyilTipi = ZeyilTipi.Zeyil(policeSurrogate.ZeyilKodu, dz.ctf(-1751823841));
                                policeSurrogate.ZeyilKodu = zeyilTipi[0] != null ? zeyilTipi[0].ToString() : dz.ctf(-1751817934);
                                if (zeyilTipi[1] != null)
                                {
                                    policeSurrogate.isAktif = bool.Parse(zeyilTipi[1].ToString());
                                }
                            }
                            catch
                            {

                            }

                            try
                            {
                                // Branch lookup by UrunKodu; with no match, BransNo becomes 19 and
                                // Brans stays unset.
                                Branslar.Brans salsa = Branslar.branslar.Find(m => m.BransKodu == policeSurrogate.UrunKodu);
                                if (salsa != null)
                                {
                                    policeSurrogate.Brans = salsa.BransAdi;
                                    policeSurrogate.BransNo = salsa.BransNo;
                                }
                                else
                                {
                                    policeSurrogate.BransNo = 19;
                                }
                            }
                            catch
                            {

                            }

                            policeSurrogate.isPolice = false;
                            // The title is rebuilt from name and surname, as in xmlOku.
                            policeSurrogate.SigortaliUnvan = policeSurrogate.SigortaliAdi + dz.ctf(-1751816141) + policeSurrogate.SigortaliSoyadi;
                            policeSurrogate.DisAcente = isDisAcente;

                            // Added only after every step succeeded; IsTransfer and the bar then
                            // advance.
                            policeler.Add(policeSurrogate);

                            IsTransfer += 1;
                            barDurum.Durum += 1;
                        }
                        else
                        {
                            // Record rejected by the kontrol filter.
                            IsKayitli++;
                        }

                        // One extra progress step for every record that did not throw.
                        barDurum.Durum += 1;
                    }
                    catch
                    {
                        // Any conversion exception counts the record as faulty without stopping
                        // the loop.
                        IsHatali++;
                        barDurum.Durum += 1;
                    }
                }
            }
        }
        #endregion
    }
}
