/*
 * Logs in to a remote ASP.NET web site with HttpWebRequest and keeps the session cookies in
 * kukiler. It pulls policy reports for a date range, or reads an Excel file, and sends the
 * collected policies to a pool service over WCF. On the web path, login2 or linkAl first load the
 * login page and store its hidden form fields. girisKontrolEt then posts the credentials and
 * verification data and fetches default.aspx to scrape __coolite. Transfer drives the report or
 * Excel steps, splitting long date ranges into chunks of Limit days, and hands the result to
 * havuzaYukle for an asynchronous upload. Shared mutable state runs through every step: the cookie
 * list, the hidden fields, the dur flag, barDurum and the counters; Kaydet writes each stage to a
 * remote log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using HtmlAgilityPack;
using Microsoft.Office.Interop.Excel;
using BeltaVik;
using Police = TransferLibrary.tAcnTurk.Police;
using TransferLibrary.ServicePolice;
using Excel = Microsoft.Office.Interop.Excel;

namespace TransferLibrary
{
    public partial class tAtlas
    {
        /// <summary>
        /// Progress counter bumped once per stage (start, end of reading, errors, login outcome) so
        /// a caller can follow the run; nothing here ever decreases it.
        /// </summary>
        public tbar.BarDurum barDurum = new tbar.BarDurum();

        /// <summary>
        /// The policies sent by havuzaYukle; Transfer also returns this same list, and the upload
        /// is only attempted when it holds at least one entry.
        /// </summary>
        List<PoliceSurrogate> _policeListesi = new List<PoliceSurrogate>();

        /// <summary>
        /// Endpoint handed to every PoliceServiceClient built here; a fresh client is created for
        /// each upload and each log call rather than reusing one.
        /// </summary>
        public System.ServiceModel.EndpointAddress epPolice;

        public List<TransferLibrary.ServicePolice.HasarSurregate> hasarListesi = new List<TransferLibrary.ServicePolice.HasarSurregate>();
        public List<TransferLibrary.ServicePolice.HavuzKontrol> kontrol = new List<TransferLibrary.ServicePolice.HavuzKontrol>();
        public List<TransferLibrary.ServicePolice.PoliceSurrogate> police = new List<TransferLibrary.ServicePolice.PoliceSurrogate>();
        public List<TransferLibrary.ServicePolice.PoliceEklerSurregate> ekler = new List<TransferLibrary.ServicePolice.PoliceEklerSurregate>();

        TransferLibrary.ServicePolice.PoliceSurrogate _policeItem = new TransferLibrary.ServicePolice.PoliceSurrogate();

        /// <summary>
        /// The Excel Application COM object is created as soon as a tAtlas is constructed, whether
        /// or not a file is ever read.
        /// </summary>
        Excel.Application xlApp = new Excel.Application();

        /// <summary>
        /// Either this flag or Degiskenler.isProxySifreKullan being true is enough to route every
        /// request through the proxy.
        /// </summary>
        public bool isProxy;

        public string Kullanici = string.Empty;
        public string Sifre = string.Empty;
        /// <summary>
        /// Proxy address used by every request; it is also read when only
        /// Degiskenler.isProxySifreKullan is true, so it needs a value in that case as well.
        /// </summary>
        public string proxy = string.Empty;

        public int PerID = 0;
        /// <summary>
        /// Set to true when a login reply lacks the expected marker, when loginOl sees a warning,
        /// or when linkAl fails; nothing here resets it to false, so it stays set for later
        /// attempts on the same instance.
        /// </summary>
        public bool dur = false;

        public string log = string.Empty;

        /// <summary>
        /// When non-empty, Transfer reads this file through excelOku and skips every web report
        /// step.
        /// </summary>
        public string Dosya = string.Empty;
        public string link = string.Empty;

        public string bolgeNo = string.Empty;
        public string bolgeAdi = string.Empty;

        /// <summary>
        /// Parsed with DateTime.Parse and rewritten with ToShortDateString by Transfer for each
        /// chunk, so both sides use the current culture, and after a chunked run they hold the last
        /// chunk's range.
        /// </summary>
        public string baslangicTarihi = string.Empty;
        public string bitisTarihi = string.Empty;

        public string acenteNo = string.Empty;
        public string acenteAdi = string.Empty;
        public string acenteAdi1 = string.Empty;

        /// <summary>
        /// Scraped from default.aspx by login3; it stays empty if that scrape fails.
        /// </summary>
        public string __coolite = string.Empty;
        /// <summary>
        /// Hidden ASP.NET form fields, stored already URL-encoded by login2 or linkAl so the POST
        /// builders can paste them straight into the body.
        /// </summary>
        public string __EVENTVALIDATION = string.Empty;
        public string __VIEWSTATE = string.Empty;
        public string __VIEWSTATEGENERATOR = string.Empty;

        public bool SanalPos = false;
        public int SirketSifre = 0;

        public string Folder = string.Empty;
        public string perKullanici = string.Empty;
        public string perSifre = string.Empty;

        public string SirketAdi = string.Empty;

        /// <summary>
        /// Counters quoted in log messages; IsKaydedilen grows inside the async completion handler,
        /// possibly after Transfer has already returned.
        /// </summary>
        public int IsOkunan = 0;
        public int IsTransfer = 0;
        public int IsKaydedilen = 0;
        public int IsKayitli = 0;
        public int IsHatali = 0;

        public bool isFolder = false;

        public bool isDisAcente = false;

        /// <summary>
        /// Maximum number of days per report chunk; Transfer lowers it for the final partial chunk
        /// and leaves it at that lower value. Only Fark.Days and Fark.TotalDays are read from Fark.
        /// </summary>
        public int Limit = 0;
        public TimeSpan Fark;

        string Policeler = string.Empty;
        string PolicelerDetay = string.Empty;

        public bool isKosullu = false;
        /// <summary>
        /// Currency code; Transfer rewrites "19" as "01", and for "01" it fills DovizAdi and
        /// DovizIndex, while any other code keeps whatever name and index were already set.
        /// </summary>
        public string Doviz = string.Empty;
        public string DovizAdi = string.Empty;
        public string DovizIndex = string.Empty;

        string _policeNo = string.Empty;
        string _policeYeniLink = string.Empty;

        /// <summary>
        /// cappaTxt is inserted into recaptcha_challenge_field without URL-encoding; authCode is
        /// appended unchanged to the end of the verification POST body.
        /// </summary>
        public string cappaTxt = string.Empty;
        public string apiCode = string.Empty;

        List<Police> policeler = new List<Police>();

        public string authCode = string.Empty;

        /// <summary>
        /// All setup happens in the field initializers, including the Excel instance.
        /// </summary>
        public tAtlas()
        {

        }
        /// <summary>
        /// Session cookies shared by every request: each request copies them into a new
        /// CookieContainer for the site root, and each reply's Set-Cookie value is fed back through
        /// kukiAl.
        /// </summary>
        public List<CookieBilgisi> kukiler = new List<CookieBilgisi>();

        /// <summary>
        /// Parses one Set-Cookie header value into name/value pairs and merges them into kukiler,
        /// updating cookies that already exist by name and adding new ones. Any exception silently
        /// ends processing of the remaining fragments, and the catch keeps whatever was merged up
        /// to that point.
        /// </summary>
        public void kukiAl(string cookie, string domain)
        {
            //Cookie değerleri alındı! 
            try
            {
                // Cookies are split on commas; a fragment that begins with a space, such as the
                // tail of a date that itself contained a comma, is skipped by the check below.
                string[] txt = cookie.Split(',');

                foreach (var item in txt)
                {
                    // An empty fragment makes Substring(0, 1) throw, which stops the whole parse
                    // through the catch.
                    if (item.Substring(0, 1) != " ")
                    {
                        CookieBilgisi cerez = new CookieBilgisi();

                        // Example: "ASP.NET_SessionId=abc; path=/" gives x = 17 and y = 21, so
                        // Name is "ASP.NET_SessionId" and Value is the 3 characters "abc"; a
                        // fragment with no ";" gives y = -1, a negative length, and the parse
                        // stops.
                        int x = item.IndexOf("=");
                        cerez.Name = item.Substring(0, x);

                        int y = item.IndexOf(";");
                        cerez.Value = item.Substring(x + 1, y - x - 1);

                        // An existing cookie with the same name is overwritten even when the new
                        // value is empty, and its path and domain are reset as well.
                        CookieBilgisi cerez1 = kukiler.Where(n => n.Name == cerez.Name).FirstOrDefault();

                        if (cerez1 != null)
                        {
                            cerez1.Path = "/";
                            cerez1.Value = cerez.Value;
                            cerez1.Domain = domain;
                        }
                        else
                        {
                            // A new name is only added when its value is non-empty and fewer than
                            // 8 cookies are stored; beyond that, new names are dropped while
                            // updates to known names still apply.
                            if (cerez.Value != string.Empty)
                            {
                                if (kukiler.Count<8 )
                                {
                                    cerez.Path = "/";
                                    cerez.Domain = domain;
                                    cerez.Expires = DateTime.Now.AddYears(1);

                                    kukiler.Add(cerez);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Runs one full transfer: it either queries the site through the report steps or reads the
        /// Excel file in Dosya, then starts the upload of _policeListesi. It returns that list
        /// immediately, without waiting for the upload result.
        /// </summary>
        public List<TransferLibrary.ServicePolice.PoliceSurrogate> Transfer()
        {
            // Durum.Log codes used here: 0 at start, 10 once reading finishes, 5 on an exception.
            log = Durum.Log(0);
            barDurum.Durum++;

            Kaydet("Transfer başlatıldı.", string.Empty);

            try
            {
                if (Dosya == string.Empty)
                {
                    // The report steps run in this fixed order before the date range is processed;
                    // they share instance state, so reordering them changes what later steps see.
                    customReport();

                    coliteReport();

                    customReport1();

                    coliteReport2();

                    customReport11();

                    coliteReport3();

                    // Ranges longer than Limit days are split. Example: Fark.Days = 10, TotalDays
                    // = 10, Limit = 4 gives chunks starting on days 0, 4 and 8; the last one
                    // shrinks Limit to 2, so the ranges are days 0–3, 4–7 and 8–9.
                    if (Fark.Days > Limit)
                    {
                        var baslangic = DateTime.Parse(baslangicTarihi);

                        for (int i = 0; i < Fark.TotalDays; i += Limit)
                        {
                            // Shrinks the final chunk so it does not run past Fark.Days; i then
                            // advances by this smaller Limit.
                            if (Fark.Days < i + Limit)
                            {
                                Limit = Fark.Days - i;
                            }

                            baslangicTarihi = baslangic.AddDays(i).ToShortDateString();
                            // The end date is inclusive: start plus Limit − 1 days, so a 4-day
                            // chunk starting on day 0 ends on day 3.
                            bitisTarihi = DateTime.Parse(baslangicTarihi).AddDays(Limit-1).ToShortDateString();
                            report1();

                            // "19" is replaced by "01" permanently, so from the second chunk on
                            // the "01" branch below handles it; report2 runs once per chunk on
                            // either branch.
                            if (Doviz == "19")
                            {
                                Doviz = "01";
                                DovizAdi = "TURKISH LIRA";
                                DovizIndex = "13";

                                report2();
                            }
                            else
                            {
                                if (Doviz == "01")
                                {
                                    DovizAdi = "TURKISH LIRA";
                                    DovizIndex = "13";
                                }

                                report2();
                            }
                        }
                    }
                    else
                    {
                        // The whole range fits in one chunk, so report1 and report2 each run once
                        // with the dates as given.
                        report1();

                        if (Doviz == "19")
                        {
                            Doviz = "01";
                            DovizAdi = "TURKISH LIRA";
                            DovizIndex = "13";

                            report2();
                        }
                        else
                        {
                            if (Doviz == "01")
                            {
                                DovizAdi = "TURKISH LIRA";
                                DovizIndex = "13";
                            }

                            report2();
                        }
                    }
                }
                else
                {
                    // The Excel path skips the login-dependent report steps entirely.
                    excelOku(Dosya);
                }

                log = Durum.Log(10);
                barDurum.Durum++;

                // The upload runs only if reading produced policies; if policies were read but the
                // list is empty, a service error message is logged instead.
                if (_policeListesi.Count > 0)
                {
                    havuzaYukle();
                }
                else
                {
                    if (IsOkunan > 0)
                        Kaydet(IsOkunan + " adet poliçe okundu, ancak Arbitraj'a gönderken servis hatası oluştu!", string.Empty);
                }
            }
            catch
            {
                // Any exception from the report, Excel or upload-start steps lands here; the
                // partially filled list is still returned below.
                log = Durum.Log(5);
                barDurum.Durum++;
                Kaydet(log, "Transfer Aşamasında Hata Var!");
            }

            // Because havuzaYukle is asynchronous, IsKaydedilen and the success log may change
            // after this return.
            return _policeListesi;
        }

        /// <summary>
        /// Logs the read and ready counts, then sends the whole policy list to HavuzEkleSPAsync
        /// using the per-user service credentials.
        /// </summary>
        private void havuzaYukle()
        {
            Kaydet(IsOkunan + " adet poliçe okundu, " + IsTransfer + " adeti Arbitraj'a gönderilmek üzere hazır...", string.Empty);

            PoliceServiceClient sc = new PoliceServiceClient("WSHttpBinding_PoliceService", epPolice);
            // The handler is attached before the call starts so the completion event cannot be
            // missed.
            sc.HavuzEkleSPCompleted += sc_HavuzEkleSPCompleted;

            sc.HavuzEkleSPAsync(perKullanici, perSifre, _policeListesi);
        }

        /// <summary>
        /// Handles the pool upload result: entries with LogDurum 0 are counted as saved, and only
        /// when there are none are entries with LogDurum 2 reported as already uploaded. Other
        /// LogDurum values are not counted.
        /// </summary>
        void sc_HavuzEkleSPCompleted(object sender, HavuzEkleSPCompletedEventArgs e)
        {
            try
            {
                // If the call failed, reading Result throws; the catch below logs the message as a
                // transfer error.
                var items = e.Result;

                if (items.Count() > 0)
                {
                    // When both 0 and 2 entries come back, only the 0 entries are logged.
                    if (items.Where(n => n.LogDurum == 0).Count() > 0)
                    {
                        IsKaydedilen += items.Where(n => n.LogDurum == 0).Count();
                        barDurum.Durum++;

                        Kaydet(IsOkunan + " adet poliçe okundu, " + IsKaydedilen + " adeti Arbitraj'a yüklendi.", string.Empty);
                    }
                    else
                    {
                        if (items.Where(n => n.LogDurum == 2).Count() > 0)
                        {
                            Kaydet(IsKaydedilen.ToString() + " adet poliçe okundu, " + items.Where(n => n.LogDurum == 2).Count().ToString() + " adet poliçe daha önceden Arbitraj'a yüklendi.", "Transfer Aşamasında Hata Var!");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Kaydet(ex.Message, "Transfer Aşamasında Hata Var!");
            }
        }

        /// <summary>
        /// Sends one log record for the Police table, with the action type Transfer, the company
        /// name and PerID; Tanim is empty for progress messages and holds the error title for
        /// failures.
        /// </summary>
        void Kaydet(string Log, string Tanim)
        {
            var items = new TransferLibrary.ServicePolice.PoliceLogSurregate();

            items.TabloAdi = "Police";
            items.FormAdi = SirketAdi;
            items.IslemTarihi = DateTime.Now;
            items.LogIslemTipiNo = TransferLibrary.ServicePolice.PoliceLogIslemTipi.Transfer;
            items.LogAciklama = Log;
            items.LogTanim = Tanim;
            items.PerID = PerID;

            PoliceServiceClient sc = new PoliceServiceClient("WSHttpBinding_PoliceService", epPolice);
            // Fire-and-forget: no completion handler is attached, so a failed log call goes
            // unnoticed here.
            sc.PoliceLogEkleAsync(perKullanici, perSifre, items);
        }

        /// <summary>
        /// Completes the login sequence in a fixed order (credentials post, verification post,
        /// default page) and returns the accumulated cookies. It uses whatever hidden fields login2
        /// or linkAl stored beforehand, and it does not check dur between steps.
        /// </summary>
        public List<CookieBilgisi> girisKontrolEt()
        {
            girisGonder();

            dogrulamaGonder();

            login3();

            return kukiler;
        }


        /// <summary>
        /// GETs the site root only to collect its first cookies; it always returns true, and a
        /// network error propagates as an exception.
        /// </summary>
        private bool login1()
        {
            // Both settings are process-wide on ServicePointManager, so they affect every later
            // request in the application, not only this one.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => errors == SslPolicyErrors.None;

            bool giris = true;

            HttpWebRequest myHttp = (HttpWebRequest)WebRequest.Create("https://atlas.acenta.com.tr");

            // Credentials are attached only when the global proxy-password flag is set; the
            // address always comes from the proxy field.
            if (isProxy == true || Degiskenler.isProxySifreKullan == true)
            {
                WebProxy p = new WebProxy(proxy, true);

                if(Degiskenler.isProxySifreKullan==true)
                {
                    p.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }

                myHttp.Proxy = p;
            }

            // Redirects are not followed, so the Set-Cookie of this reply itself is captured
            // rather than that of the page it redirects to.
            myHttp.AllowAutoRedirect = false;

            myHttp.Method = "GET";
            myHttp.Accept = "text/html, application/xhtml+xml, */*";
            myHttp.UserAgent = "Mozilla/5.0";
            myHttp.Host = "atlas.acenta.com.tr";

            myHttp.Headers.Add("Cache-Control", "no-cache");
            myHttp.Headers.Add("Accept-Encoding", "gzip, deflate");
            myHttp.Headers.Add("Accept-Language", "tr,en-US;q=0.9,en;q=0.8,lv;q=0.7");

            WebResponse response = myHttp.GetResponse();

            WebHeaderCollection header = response.Headers;

            string strResponse = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();

            string h = header.ToString() + Environment.NewLine + Environment.NewLine;

            // Only the first Set-Cookie line in the formatted headers is matched; "." stops at the
            // line break, so the match runs to the end of that line.
            Regex _regex = new Regex(@"(?<=Set-Cookie: )(.*)", RegexOptions.IgnoreCase);
            Match _match = _regex.Match(h);

            if (_match.Value != string.Empty)
            {
                //1.Adım:
                string setcookie = _match.Value;

                //1 Kere Cookie Al:
                kukiAl(setcookie, myHttp.Host);
            }

            response.Close();

            // The result is always true; failures surface only as exceptions.
            return giris;
        }

        /// <summary>
        /// GETs the login page with the current cookies and stores its three hidden ASP.NET fields,
        /// URL-encoded, for the POST builders. If any of those inputs is missing, SelectSingleNode
        /// returns null and the call throws, since nothing here catches it.
        /// </summary>
        private bool login2()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => errors == SslPolicyErrors.None;
            
            bool giris = true;

            HttpWebRequest myHttp = (HttpWebRequest)WebRequest.Create("https://atlas.acenta.com.tr/Start/Login.aspx");

            //200 Cookie değerini al!
            CookieContainer myCookie = new CookieContainer();

            //2. Durum:
            foreach (var item in kukiler)
            {
                // Every stored cookie is sent for the site root, whatever path or domain was
                // recorded for it.
                myCookie.Add(new Uri("https://atlas.acenta.com.tr/"), new Cookie(item.Name, item.Value));
            }

            if (isProxy == true || Degiskenler.isProxySifreKullan == true)
            {
                WebProxy p = new WebProxy(proxy, true);

                if (Degiskenler.isProxySifreKullan == true)
                {
                    p.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }

                myHttp.Proxy = p;
            }

            myHttp.AllowAutoRedirect = false;
            // Decompression is enabled because the reply body is parsed as HTML below.
            myHttp.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            myHttp.Method = "GET";
            myHttp.Accept = "text/html, application/xhtml+xml, */*";
            myHttp.UserAgent = "Mozilla/5.0";
            myHttp.Host = "atlas.acenta.com.tr";

            myHttp.Headers.Add("Cache-Control", "no-cache");
            myHttp.Headers.Add("Accept-Encoding", "gzip, deflate");
            myHttp.Headers.Add("Accept-Language", "tr,en-US;q=0.9,en;q=0.8,lv;q=0.7");

            myHttp.CookieContainer = myCookie;

            WebResponse response = myHttp.GetResponse();

            WebHeaderCollection header = response.Headers;

            //Get the response stream
            string strResponse = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();

            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(strResponse);

            __VIEWSTATE = HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode("//input[@name='__VIEWSTATE']").GetAttributeValue("value", string.Empty));
            __EVENTVALIDATION = HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode("//input[@name='__EVENTVALIDATION']").GetAttributeValue("value", string.Empty));
            __VIEWSTATEGENERATOR = HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode("//input[@name='__VIEWSTATEGENERATOR']").GetAttributeValue("value", string.Empty));

            string h = header.ToString() + Environment.NewLine + Environment.NewLine;

            Regex _regex = new Regex(@"(?<=Set-Cookie: )(.*)", RegexOptions.IgnoreCase);
            Match _match = _regex.Match(h);

            if (_match.Value != string.Empty)
            {
                //1.Adım:
                string setcookie = _match.Value;

                //1 Kere Cookie Al:
                kukiAl(setcookie, myHttp.Host);
            }

            response.Close();

            return giris;
        }

        /// <summary>
        /// Posts the username, password and challenge text to the login page with the stored hidden
        /// fields and cookies, sets dur when the reply lacks the "divEkrani" marker, and merges any
        /// new cookie.
        /// </summary>
        private void girisGonder()
        {
            // The hidden fields are already encoded and the credentials are encoded here; cappaTxt
            // goes in raw, so any reserved characters in it reach the form as they stand.
            string postData = "__EVENTTARGET=&__EVENTARGUMENT=&__LASTFOCUS=&__VIEWSTATE=" + __VIEWSTATE + "" +
                                  "&__VIEWSTATEGENERATOR=" + __VIEWSTATEGENERATOR + "&__VIEWSTATEENCRYPTED=&__EVENTVALIDATION=" + __EVENTVALIDATION + "" +
                                  "&ctl00$ContentPlaceHolder1$HKullaniciAdi=" + HttpUtility.UrlEncode(Kullanici) + "&ctl00$ContentPlaceHolder1$HSifre=" + HttpUtility.UrlEncode(Sifre) + "" +
                                  "&recaptcha_challenge_field=" + cappaTxt + "&recaptcha_response_field=manual_challenge&ctl00$ContentPlaceHolder1$BtnGiris=Giri%C5%9F";

            byte[] dataStream = Encoding.UTF8.GetBytes(postData);

            // Prepare web request...
            HttpWebRequest myHttp = (HttpWebRequest)WebRequest.Create("https://atlas.acenta.com.tr/Start/Login.aspx");

            //200 Cookie değerini al!
            CookieContainer myCookie = new CookieContainer();

            foreach (var item in kukiler)
            {
                myCookie.Add(new Uri("https://atlas.acenta.com.tr/"), new Cookie(item.Name, item.Value));
            }

            if (isProxy == true || Degiskenler.isProxySifreKullan == true)
            {
                WebProxy p = new WebProxy(proxy, true);

                if (Degiskenler.isProxySifreKullan == true)
                {
                    p.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }

                myHttp.Proxy = p;
            }

            myHttp.AllowAutoRedirect = false;
            myHttp.Method = "POST";
            // ContentLength must equal the UTF-8 byte count written below, not the character
            // count, for the request to be sent correctly.
            myHttp.ContentLength = dataStream.Length;
            myHttp.CookieContainer = myCookie;

            myHttp.Referer = "https://atlas.acenta.com.tr/Start/Login.aspx";
            myHttp.Accept = "text/html, application/xhtml+xml, */*";
            myHttp.UserAgent = "Mozilla/5.0";
            myHttp.ContentType = "application/x-www-form-urlencoded";
            myHttp.Host = "atlas.acenta.com.tr";

            myHttp.Headers.Add("Cache-Control", "no-cache");

            myHttp.Headers.Add("Accept-Language", "tr,en-US;q=0.9,en;q=0.8,lv;q=0.7");

            Stream d = myHttp.GetRequestStream();
            d.Write(dataStream, 0, dataStream.Length);
            d.Close();

            WebResponse response = myHttp.GetResponse();

            WebHeaderCollection header = response.Headers;

            //Get the response stream
            string strResponse = new StreamReader(response.GetResponseStream()).ReadToEnd();

            //login durum login
            try
            {
                // A missing "divEkrani" marker is treated as a failed login; the flag is only ever
                // set here, never cleared.
                if (strResponse.IndexOf("divEkrani") == -1)
                {
                    dur = true;
                }
            }
            catch { }

            string h = header.ToString() + Environment.NewLine + Environment.NewLine;

            Regex _regex = new Regex(@"(?<=Set-Cookie: )(.*)", RegexOptions.IgnoreCase);
            Match _match = _regex.Match(h);

            if (_match.Value != string.Empty)
            {
                //3.Adım:
                string setcookie = _match.Value;

                //Cookie Al:
                kukiAl(setcookie, myHttp.Host);
            }
        }

        /// <summary>
        /// Sends the same login form again with authCode appended, using the same success check and
        /// cookie merge as girisGonder.
        /// </summary>
        private void dogrulamaGonder()
        {
            // authCode is joined directly onto the button value, so any field it carries needs its
            // own leading "&" or it becomes part of that value.
            string postData = "__EVENTTARGET=&__EVENTARGUMENT=&__LASTFOCUS=&__VIEWSTATE=" + __VIEWSTATE + "" +
                                  "&__VIEWSTATEGENERATOR=" + __VIEWSTATEGENERATOR + "&__VIEWSTATEENCRYPTED=&__EVENTVALIDATION=" + __EVENTVALIDATION + "" +
                                  "&ctl00$ContentPlaceHolder1$HKullaniciAdi=" + HttpUtility.UrlEncode(Kullanici) + "&ctl00$ContentPlaceHolder1$HSifre=" + HttpUtility.UrlEncode(Sifre) + "" +
                                  "&recaptcha_challenge_field=" + cappaTxt + "&recaptcha_response_field=manual_challenge&ctl00$ContentPlaceHolder1$BtnGiris=Giri%C5%9F" + authCode;

            byte[] dataStream = Encoding.UTF8.GetBytes(postData);

            // Prepare web request...
            HttpWebRequest myHttp = (HttpWebRequest)WebRequest.Create("https://atlas.acenta.com.tr/Start/Login.aspx");

            //200 Cookie değerini al!
            CookieContainer myCookie = new CookieContainer();

            foreach (var item in kukiler)
            {
                myCookie.Add(new Uri("https://atlas.acenta.com.tr/"), new Cookie(item.Name, item.Value));
            }

            if (isProxy == true || Degiskenler.isProxySifreKullan == true)
            {
                WebProxy p = new WebProxy(proxy, true);

                if (Degiskenler.isProxySifreKullan == true)
                {
                    p.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }

                myHttp.Proxy = p;
            }

            myHttp.AllowAutoRedirect = false;
            myHttp.Method = "POST";
            myHttp.ContentLength = dataStream.Length;
            myHttp.CookieContainer = myCookie;

            myHttp.Referer = "https://atlas.acenta.com.tr/Start/Login.aspx";
            myHttp.Accept = "text/html, application/xhtml+xml, */*";
            myHttp.UserAgent = "Mozilla/5.0";
            myHttp.ContentType = "application/x-www-form-urlencoded";
            myHttp.Host = "atlas.acenta.com.tr";

            myHttp.Headers.Add("Cache-Control", "no-cache");

            myHttp.Headers.Add("Accept-Language", "tr,en-US;q=0.9,en;q=0.8,lv;q=0.7");

            Stream d = myHttp.GetRequestStream();
            d.Write(dataStream, 0, dataStream.Length);
            d.Close();

            WebResponse response = myHttp.GetResponse();

            WebHeaderCollection header = response.Headers;

            //Get the response stream
            string strResponse = new StreamReader(response.GetResponseStream()).ReadToEnd();

            //login durum login
            try
            {
                if (strResponse.IndexOf("divEkrani") == -1)
                {
                    dur = true;
                }
            }
            catch { }

            string h = header.ToString() + Environment.NewLine + Environment.NewLine;

            Regex _regex = new Regex(@"(?<=Set-Cookie: )(.*)", RegexOptions.IgnoreCase);
            Match _match = _regex.Match(h);

            if (_match.Value != string.Empty)
            {
                //3.Adım:
                string setcookie = _match.Value;

                //Cookie Al:
                kukiAl(setcookie, myHttp.Host);
            }
        }

        /// <summary>
        /// GETs default.aspx with the session cookies and scrapes __coolite from the page; it
        /// returns true once that substring is taken, and false if the extraction throws.
        /// </summary>
        public bool login3()
        {
            HttpWebRequest myHttp = (HttpWebRequest)WebRequest.Create("https://atlas.acenta.com.tr/default.aspx");

            //200 Cookie değerini al!
            CookieContainer myCookie = new CookieContainer();

            foreach (var item in kukiler)
            {
                myCookie.Add(new Uri("https://atlas.acenta.com.tr/"), new Cookie(item.Name, item.Value));
            }

            if (isProxy == true || Degiskenler.isProxySifreKullan == true)
            {
                WebProxy p = new WebProxy(proxy, true);

                if (Degiskenler.isProxySifreKullan == true)
                {
                    p.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }

                myHttp.Proxy = p;
            }

            myHttp.AllowAutoRedirect = false;
            myHttp.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

            myHttp.CookieContainer = myCookie;
            myHttp.Method = "GET";
            myHttp.Accept = "text/html, application/xhtml+xml, */*";
            myHttp.UserAgent = "Mozilla/5.0";
            myHttp.Host = "atlas.acenta.com.tr";

            myHttp.Headers.Add("Cache-Control", "no-cache");
            myHttp.Headers.Add("Accept-Encoding", "gzip, deflate");
            myHttp.Headers.Add("Accept-Language", "tr,en-US;q=0.9,en;q=0.8,lv;q=0.7");

            bool giris = false;

            // The login page is sent as Referer.
            myHttp.Referer = "https://atlas.acenta.com.tr/Start/Login.aspx";

            WebResponse response = myHttp.GetResponse();

            WebHeaderCollection header = response.Headers;

            string strResponse = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();

            response.Close();

            int c;
            int currentIndex;

            try
            {
                // Example: if "__coolite " is found at index 100, c = 139, and with the next "&"
                // at 170 the value is the 31 characters from 139; if no "&" follows, the length is
                // negative, Substring throws and giris stays false.
                c = strResponse.IndexOf("__coolite ") + 39;
                currentIndex = strResponse.IndexOf("&", c);

                __coolite = strResponse.Substring(c, currentIndex - c);


                giris = true;
            }
            catch
            {

            }

            return giris;
        }

        /// <summary>
        /// GETs the login page, stores its hidden fields, merges cookies and returns the page HTML;
        /// on any failure it sets dur, logs code 1, bumps progress and returns an empty string.
        /// </summary>
        public string linkAl()
        {
            HttpWebRequest myHttp = (HttpWebRequest)WebRequest.Create("https://atlas.acenta.com.tr/Start/Login.aspx");

            if (isProxy == true || Degiskenler.isProxySifreKullan == true)
            {
                WebProxy p = new WebProxy(proxy, true);

                if (Degiskenler.isProxySifreKullan == true)
                {
                    p.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }

                myHttp.Proxy = p;
            }

            CookieContainer myCookie = new CookieContainer();

            foreach (var item in kukiler)
            {
                myCookie.Add(new Uri("https://atlas.acenta.com.tr/"), new Cookie(item.Name, item.Value));
            }

            myHttp.Method = "GET";
            myHttp.CookieContainer = myCookie;
            myHttp.Accept = "text/html, application/xhtml+xml, image/jxr, */*";
            myHttp.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            myHttp.Host = "atlas.acenta.com.tr";
            myHttp.Headers.Add("Cache-Control", "no-cache");

            // This local variable hides the link field, so the field is not changed by this
            // method.
            string link = string.Empty;

            try
            {
                WebResponse response = myHttp.GetResponse();

                WebHeaderCollection header = response.Headers;

                // This page is decoded as ISO-8859-9, unlike the UTF-8 used by the other readers.
                link = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding("ISO-8859-9")).ReadToEnd();

                HtmlDocument doc = new HtmlDocument();
                doc.LoadHtml(link);

                __VIEWSTATE = HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode("//input[@name='__VIEWSTATE']").GetAttributeValue("value", string.Empty));
                __VIEWSTATEGENERATOR = HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode("//input[@name='__VIEWSTATEGENERATOR']").GetAttributeValue("value", string.Empty));
                __EVENTVALIDATION = HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode("//input[@name='__EVENTVALIDATION']").GetAttributeValue("value", string.Empty));

                string h = header.ToString() + Environment.NewLine + Environment.NewLine;

                Regex _regex = new Regex(@"(?<=Set-Cookie: )(.*)", RegexOptions.IgnoreCase);
                Match _match = _regex.Match(h);

                if (_match.Value != string.Empty)
                {
                    //3.Adım:
                    string setcookie = _match.Value;

                    //Cookie Al:
                    kukiAl(setcookie, myHttp.Host);
                }



            }
            catch (Exception)
            {
                dur = true;
                log = Durum.Log(1);
                barDurum.Durum++;
            }

            return link;
        }

        /// <summary>
        /// Posts only the hidden fields plus username and password, merges cookies, and judges the
        /// result by the "UyariSmj" marker; it returns the reply HTML.
        /// </summary>
        public string loginOl()
        {
            // The username field name is percent-encoded while the password field name keeps its
            // raw "$"; both are sent exactly as written.
            string postData = "__EVENTTARGET=&__EVENTARGUMENT=&__LASTFOCUS=&__VIEWSTATE=" + __VIEWSTATE + "&__VIEWSTATEGENERATOR=" + __VIEWSTATEGENERATOR + "" +
                                  "&__VIEWSTATEENCRYPTED=&__EVENTVALIDATION=" + __EVENTVALIDATION + "&ctl00%24ContentPlaceHolder1%24HKullaniciAdi=" + HttpUtility.UrlEncode(Kullanici) + "" +
                                  "&ctl00$ContentPlaceHolder1$HSifre=" + HttpUtility.UrlEncode(Sifre);

            byte[] dataStream = Encoding.UTF8.GetBytes(postData);

            // Prepare web request...
            HttpWebRequest myHttp = (HttpWebRequest)WebRequest.Create("https://atlas.acenta.com.tr/Start/Login.aspx");

            //200 Cookie değerini al!
            CookieContainer myCookie = new CookieContainer();

            foreach (var item in kukiler)
            {
                myCookie.Add(new Uri("https://atlas.acenta.com.tr/"), new Cookie(item.Name, item.Value));
            }

            if (isProxy == true || Degiskenler.isProxySifreKullan == true)
            {
                WebProxy p = new WebProxy(proxy, true);

                if (Degiskenler.isProxySifreKullan == true)
                {
                    p.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }

                myHttp.Proxy = p;
            }

            myHttp.AllowAutoRedirect = false;
            myHttp.Method = "POST";
            myHttp.ContentLength = dataStream.Length;
            myHttp.CookieContainer = myCookie;
            myHttp.Referer = "https://atlas.acenta.com.tr/Start/Login.aspx";
            myHttp.Accept = "text/html, application/xhtml+xml, */*";
            myHttp.UserAgent = "Mozilla/5.0 (Windows NT 6.1; Trident/7.0; rv:11.0) like Gecko";
            myHttp.ContentType = "application/x-www-form-urlencoded";
            myHttp.Host = "atlas.acenta.com.tr";

            myHttp.Headers.Add("Cache-Control", "no-cache");
            myHttp.Headers.Add("Accept-Language", "tr-TR,tr;q=0.8,en-US;q=0.5,en;q=0.3");


            Stream d = myHttp.GetRequestStream();
            d.Write(dataStream, 0, dataStream.Length);
            d.Close();

            WebResponse response = myHttp.GetResponse();

            WebHeaderCollection header = response.Headers;

            //Get the response stream
            string strResponse = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();

            string h = header.ToString() + Environment.NewLine + Environment.NewLine;

            Regex _regex = new Regex(@"(?<=Set-Cookie: )(.*)", RegexOptions.IgnoreCase);
            Match _match = _regex.Match(h);

            if (_match.Value != string.Empty)
            {
                //3.Adım:
                string setcookie = _match.Value;

                //Cookie Al:
                kukiAl(setcookie, myHttp.Host);
            }

            //login durum login
            try
            {
                // The marker counts only at an index above 1; when it is found, dur is set and
                // code 3 is logged, otherwise code 2 is logged.
                if (strResponse.IndexOf("UyariSmj") > 1)
                {
                    dur = true;
                    log = Durum.Log(3);
                    barDurum.Durum++;
                }
                else
                {
                    log = Durum.Log(2);
                }

                // This extra increment runs on both branches, so a failed login advances the
                // progress counter by two and a successful one by one.
                barDurum.Durum++;
            }
            catch { }

            return strResponse;
        }



    }
}
