/*
 * Logs into an insurer's web portal with the user account in kullaniciAdi/sifre and a captcha text
 * supplied by the caller, visits its production pages, builds report requests and passes the
 * resulting report, or a local file in Dosya, to excelOku. The session lives in cookieBilgisi:
 * cookieOlustur fills it from Set-Cookie headers, and every request copies it into a fresh
 * CookieContainer. The caller must run ResimAl first to get a session cookie and the captcha
 * image, then set cappaTxt and call Transfer, which logs in again and runs the report steps.
 * Collected records in Hatalilar go to a pool through the police WCF service, and each status line
 * is also posted there by logEkle.
 */
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using BeltaVik;
using TransferLibrary.ServicePolice;
using Renci.SshNet;
using Renci.SshNet.Sftp;
using tbar;
using ActiveUp.Net.Mail;

namespace TransferLibrary
{
    public partial class tQuick
    {
        /// <summary>
        /// Last status text from Durum.Log; each step overwrites it, and login failures append the
        /// exception message.
        /// </summary>
        public string log = string.Empty;

        /// <summary>
        /// Set to true when login1 throws or the login response has no "Logout" marker. Nothing in
        /// this class reads it, so stopping is left to the caller.
        /// </summary>
        public bool dur = false;

        public string kullaniciAdi = string.Empty;

        public string sifre = string.Empty;

        public string proxy = string.Empty;

        public bool isProxy = false;

        /// <summary>
        /// Set by kosul1 to the full URL it requested, token included.
        /// </summary>
        public string link = string.Empty;

        /// <summary>
        /// URL-encoded date/time token most recently built by getCaptcha or kosul1; each call
        /// overwrites it.
        /// </summary>
        public string link2 = string.Empty;

        private string versiyon = string.Empty;

        private string geciciBilgi = string.Empty;

        /// <summary>
        /// Value cut out of kosul1's response after the "GlobalPK:" label; stays empty if the label
        /// is not found.
        /// </summary>
        private string sessID = string.Empty;

        /// <summary>
        /// Parsed with DateTime.Parse under the current culture; when Transfer splits the range it
        /// overwrites this and bitisTarihi with each window's dates.
        /// </summary>
        public string baslangicTarihi = string.Empty;

        public string bitisTarihi = string.Empty;

        public int SirketSifre = 0;

        /// <summary>
        /// When non-empty, Transfer skips the portal and reads this path with excelOku.
        /// </summary>
        public string Dosya = string.Empty;

        public bool isFolder = false;

        public string Folder = string.Empty;

        private string ExcelText = string.Empty;

        public int PerID = 0;

        public bool isDisAcente = false;

        public string perKullanici = string.Empty;

        public string perSifre = string.Empty;

        public string SirketAdi = string.Empty;

        public int IsKayitli = 0;

        /// <summary>
        /// Raised only by the asynchronous pool-save handler, so it can change after Transfer has
        /// returned.
        /// </summary>
        public int IsKaydedilen = 0;

        /// <summary>
        /// Raised by the pool-save handler when reading the service result throws.
        /// </summary>
        public int IsHatali = 0;

        /// <summary>
        /// Only reported in log lines here; Transfer logs it only when it is above zero.
        /// </summary>
        public int IsOkunan = 0;

        public int IsTransfer = 0;

        /// <summary>
        /// Longest report window in days. Transfer may shrink it while splitting a range and does
        /// not restore it.
        /// </summary>
        public int Limit = 0;

        /// <summary>
        /// Length of the requested date range; Transfer compares its Days with Limit to choose one
        /// report or several windows.
        /// </summary>
        public TimeSpan Fark = new TimeSpan();

        public bool SanalPos = false;

        /// <summary>
        /// Captcha text typed by the user; when empty, Transfer fetches nothing from the portal.
        /// </summary>
        public string cappaTxt = string.Empty;

        private string capRgxTxt = string.Empty;

        public bool isKosullu = false;

        public EndpointAddress epPolice;

        /// <summary>
        /// Session cookies replayed on every request; cookieOlustur adds new names only while fewer
        /// than 8 are stored, while login3 appends without that limit.
        /// </summary>
        private List<CookieBilgisi> cookieBilgisi = new List<CookieBilgisi>();

        /// <summary>
        /// Progress counter; steps bump Durum by one, and a failed login2 bumps it twice.
        /// </summary>
        public BarDurum barDurum = new BarDurum();

        private string captchaInformation = string.Empty;

        public List<HavuzKontrol> kontrol = new List<HavuzKontrol>();

        /// <summary>
        /// Records sent to the pool and returned by Transfer; the service is called only if this
        /// list is non-empty.
        /// </summary>
        private List<PoliceSurrogate> Hatalilar = new List<PoliceSurrogate>();

        public List<PoliceSurrogate> police = new List<PoliceSurrogate>();

        public List<PoliceEklerSurregate> ekler = new List<PoliceEklerSurregate>();

        private PoliceSurrogate kont = new PoliceSurrogate();

        /// <summary>
        /// Fixed en-US culture, independent of the machine's culture.
        /// </summary>
        private CultureInfo culture = new CultureInfo("en-US");

        public tQuick()
        {
        }

        /// <summary>
        /// Parses a Set-Cookie line into cookieBilgisi. The response header collection joins
        /// several Set-Cookie values into one comma-separated line, which is why the text is split
        /// on commas. For each piece the name is the text before the first "=" and the value runs
        /// up to the first "; ": "SID=abc; path=/" gives Name "SID", Value "abc". An empty piece,
        /// or one with no "; " after "=", throws in Substring; the empty catch then stops the
        /// remaining pieces, and cookies already stored stay as they are.
        /// </summary>
        private void cookieOlustur(string cookie, string domain)
        {
            try
            {
                string[] strArrays = cookie.Split(',');
                for (int i = 0; i < (int)strArrays.Length; i++)
                {
                    string str = strArrays[i];
                    // Pieces that start with "|" are skipped.
                    if (str.Substring(0, 1) != "|")
                    {
                        CookieBilgisi bilgi = new CookieBilgisi();
                        int num = str.IndexOf("=");
                        bilgi.Name = str.Substring(0, num);
                        int num1 = str.IndexOf("; ");
                        bilgi.Value = str.Substring(num + 1, num1 - num - 1);
                        // Matching is by exact name only, so a known cookie is updated in place
                        // instead of being added twice.
                        CookieBilgisi cookieBilgisi2 = this.cookieBilgisi.Where<CookieBilgisi>((CookieBilgisi x) => x.Name == bilgi.Name).FirstOrDefault<CookieBilgisi>();
                        if (cookieBilgisi2 == null)
                        {
                            // New cookies with an empty value are dropped, and at most 8 entries
                            // are kept; an existing cookie, by contrast, takes the new value even
                            // when it is empty.
                            if (bilgi.Value != string.Empty && this.cookieBilgisi.Count < 8)
                            {
                                bilgi.Path = "/";
                                bilgi.Domain = domain;
                                bilgi.Expires = DateTime.Now.AddYears(1);
                                this.cookieBilgisi.Add(bilgi);
                            }
                        }
                        else
                        {
                            cookieBilgisi2.Path = "/";
                            cookieBilgisi2.Value = bilgi.Value;
                            cookieBilgisi2.Domain = domain;
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs one full transfer and returns Hatalilar. Any exception from the steps ends the run
        /// in the catch, which logs status 5 as "HATA"; the list is still returned. Saving to the
        /// pool is asynchronous, so the counters that save updates may change after this method
        /// returns.
        /// </summary>
        public List<PoliceSurrogate> Transfer()
        {
            this.log = Durum.Log(0);
            BarDurum barDurum = this.barDurum;
            barDurum.Durum = barDurum.Durum + 1;
            this.logEkle("Transfer Başladı", string.Empty);
            try
            {
                // A local file takes priority: with Dosya set, no login or portal request is made.
                if (this.Dosya == string.Empty)
                {
                    // With no captcha text, this branch does nothing, and only the final status
                    // and pool step below run.
                    if (!string.IsNullOrEmpty(this.cappaTxt))
                    {
                        this.login2();
                        this.login3();
                        this.uretimKosullari1();
                        this.getKosul1IsToplami();
                        this.getKosul2Degerleri();
                        // A range no longer than Limit days gets one report; a longer one is split
                        // into windows of Limit days each.
                        if (this.Fark.Days <= this.Limit)
                        {
                            this.kosul1();
                            this.kosul2();
                            this.kosul3();
                            this.kosul4();
                            this.kosul5();
                            this.kosul6();
                            this.kosul7();
                            this.kosul8();
                            this.kosul9();
                            this.kosul10();
                            this.kosul11();
                            this.kosul12();
                            this.kosul13();
                            this.kosul14();
                            this.kosul15();
                            this.kosul16();
                            this.kosul17();
                            this.kosul18();
                            this.kosul19();
                            this.kosul20();
                            this.kosul21();
                            // getRaporSonucu is polled until it returns false, and only then is
                            // the report URL read.
                            while (this.getRaporSonucu())
                            {
                            }
                            this.excelOku(this.getRaporUrl());
                        }
                        else
                        {
                            // parse keeps the original start date, so each window is computed from
                            // it plus num days rather than from the rewritten baslangicTarihi.
                            DateTime parse = DateTime.Parse(this.baslangicTarihi);
                            int num = 0;
                            while ((double)num < this.Fark.TotalDays)
                            {
                                // Shrinks the last window to the days left. Example: Fark 10 days,
                                // Limit 4 gives windows at num 0 (days 0–3) and num 4 (days 4–7);
                                // at num 8, 10 < 12, so Limit becomes 2 (days 8–9).
                                if (this.Fark.Days < num + this.Limit)
                                {
                                    this.Limit = this.Fark.Days - num;
                                }
                                // If TotalDays has a fraction, for example 10.5, num 10 still
                                // enters the loop and Limit would be 0; it is raised to 1 so the
                                // window covers day 10 only and num still moves forward.
                                if (this.Limit < 1)
                                {
                                    this.Limit = 1;
                                }
                                // bitisTarihi is start plus Limit−1, so both ends of the window
                                // are inclusive.
                                TransferLibrary.tQuick quick = this;
                                DateTime dateTime = parse.AddDays((double)num);
                                quick.baslangicTarihi = dateTime.ToShortDateString();
                                TransferLibrary.tQuick quick1 = this;
                                dateTime = DateTime.Parse(this.baslangicTarihi);
                                dateTime = dateTime.AddDays((double)(this.Limit - 1));
                                quick1.bitisTarihi = dateTime.ToShortDateString();
                                this.kosul1();
                                this.kosul2();
                                this.kosul3();
                                this.kosul4();
                                this.kosul5();
                                this.kosul6();
                                this.kosul7();
                                this.kosul8();
                                this.kosul9();
                                this.kosul10();
                                this.kosul11();
                                this.kosul12();
                                this.kosul13();
                                this.kosul14();
                                this.kosul15();
                                this.kosul16();
                                this.kosul17();
                                this.kosul18();
                                this.kosul19();
                                this.kosul20();
                                this.kosul21();
                                bool flag = true;
                                while (flag)
                                {
                                    flag = this.getRaporSonucu();
                                }
                                this.excelOku(this.getRaporUrl());
                                // Moves to the next window by the size just used.
                                num = num + this.Limit;
                            }
                        }
                    }
                }
                else
                {
                    this.excelOku(this.Dosya);
                }
                this.log = Durum.Log(10);
                BarDurum barDurum1 = this.barDurum;
                barDurum1.Durum = barDurum1.Durum + 1;
                // Records go to the pool only when at least one exists; otherwise only the read
                // count is logged.
                if (this.Hatalilar.Count <= 0)
                {
                    if (this.IsOkunan > 0)
                    {
                        object[] objArray = new object[] { this.IsOkunan, ")" };
                        this.logEkle(string.Concat(objArray), string.Empty);
                    }
                }
                else
                {
                    this.SaveOnHavuz();
                }
            }
            catch
            {
                // This catch also covers network exceptions from login2, login3 and the page
                // requests, which do not catch them themselves.
                this.log = Durum.Log(5);
                BarDurum barDurum2 = this.barDurum;
                barDurum2.Durum = barDurum2.Durum + 1;
                this.logEkle(this.log, "HATA");
            }
            return this.Hatalilar;
        }

        /// <summary>
        /// Starts the pool save and returns at once; the result arrives later in
        /// policeServiceClient_HavuzEkleSPCompleted. A new client is built on epPolice with the
        /// named binding configuration.
        /// </summary>
        private void SaveOnHavuz()
        {
            object[] isOkunan = new object[] { this.IsOkunan, ") Havuz'a Transfer Edilecek (", this.IsTransfer, ")" };
            this.logEkle(string.Concat(isOkunan), string.Empty);
            PoliceServiceClient policeServiceClient = new PoliceServiceClient("BasicHttpBinding_IPoliceService", this.epPolice);
            policeServiceClient.HavuzEkleSPCompleted += new EventHandler<HavuzEkleSPCompletedEventArgs>(this.policeServiceClient_HavuzEkleSPCompleted);
            policeServiceClient.HavuzEkleSPAsync(this.perKullanici, this.perSifre, this.Hatalilar);
        }

        /// <summary>
        /// Counts a record as saved when it has a policy number (PolNo or RencPoliceNo) and no Hata
        /// text. If none are saved but some carry Hata, it logs instead how many numbered records
        /// have an error, under "HATA". A failed service call makes e.Result throw, which the catch
        /// counts in IsHatali.
        /// </summary>
        private void policeServiceClient_HavuzEkleSPCompleted(object sender, HavuzEkleSPCompletedEventArgs e)
        {
            try
            {
                List<PoliceSurrogate> result = e.Result;
                if (result.Count<PoliceSurrogate>() > 0)
                {
                    int i;
                    // Only this branch adds to IsKaydedilen; the error branch below runs only when
                    // no record was saved cleanly.
                    if (result.Where<PoliceSurrogate>((PoliceSurrogate x) => (!string.IsNullOrEmpty(x.PolNo) || !string.IsNullOrEmpty(x.RencPoliceNo)) && string.IsNullOrEmpty(x.Hata)).Count<PoliceSurrogate>() > 0)
                    {
                        this.IsKaydedilen = this.IsKaydedilen + result.Where<PoliceSurrogate>((PoliceSurrogate x) => (!string.IsNullOrEmpty(x.PolNo) || !string.IsNullOrEmpty(x.RencPoliceNo)) && string.IsNullOrEmpty(x.Hata)).Count<PoliceSurrogate>();
                        BarDurum barDurum = this.barDurum;
                        int durum = barDurum.Durum;
                        barDurum.Durum = durum + 1;
                        object[] isOkunan = new object[] { this.IsOkunan, ") Havuz'a Transfer Edilecek (", this.IsKaydedilen, ") Kayıt" };
                        this.logEkle(string.Concat(isOkunan), string.Empty);
                    }
                    else if (result.Where<PoliceSurrogate>((PoliceSurrogate x) => !string.IsNullOrEmpty(x.Hata)).Count<PoliceSurrogate>() > 0)
                    {
                        string str = this.IsKaydedilen.ToString();
                        string str1 = ") Havuz'a Transfer Edilecek (";
                        i = result.Where<PoliceSurrogate>((PoliceSurrogate x) => (!string.IsNullOrEmpty(x.PolNo) || !string.IsNullOrEmpty(x.RencPoliceNo)) && !string.IsNullOrEmpty(x.Hata)).Count<PoliceSurrogate>();
                        this.logEkle(string.Concat(new string[] { str, str1, i.ToString(), ") Kayıt. Kaydedilen Kayıtlar Olası Hatalar İçerebilir!" }), "HATA");
                    }
                }
            }
            catch (Exception exception)
            {
                // An empty result list ends up here only if it throws; with zero records neither
                // branch runs and nothing is logged.
                this.IsHatali = this.IsHatali + 1;
                this.logEkle(exception.Message, "HATA");
            }
        }

        /// <summary>
        /// Posts one log record to the service and does not wait; no completion handler is
        /// attached, so a failed log call goes unnoticed here. Each call creates its own client.
        /// </summary>
        private void logEkle(string log, string logTanim)
        {
            PoliceLogSurregate policeLogSurregate = new PoliceLogSurregate()
            {
                TabloAdi = "Acente Transfer RPA",
                FormAdi = this.SirketAdi,
                IslemTarihi = DateTime.Now,
                LogIslemTipiNo = PoliceLogIslemTipi.Transfer,
                LogAciklama = log,
                LogTanim = logTanim,
                PerID = this.PerID
            };
            PoliceServiceClient policeServiceClient = new PoliceServiceClient("BasicHttpBinding_IPoliceService", this.epPolice);
            policeServiceClient.PoliceLogEkleAsync(this.perKullanici, this.perSifre, policeLogSurregate);
        }

        /// <summary>
        /// First step of the login: gets the session cookie from the login page, then the captcha
        /// image for the user to read. Returns null if the image request fails.
        /// </summary>
        public Bitmap ResimAl()
        {
            this.login1();
            return this.getCaptcha();
        }

        /// <summary>
        /// Returns login2's result unchanged, so true means the login failed.
        /// </summary>
        public bool LoginOl()
        {
            return this.login2();
        }

        #region Authentication Methods with Error Handling
        /// <summary>
        /// Opens the login page to get the first session cookie. If there is no Set-Cookie header,
        /// Substring(12) on the empty match throws, and the catch sets dur and appends the message
        /// to log.
        /// </summary>
        public void login1()
        {
            this.log = Durum.Log(9);
            // These ServicePointManager settings are process-wide, so they apply to every later
            // request in the application, not just this class.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            // Accepts a server certificate only when it has no policy errors, and replaces any
            // callback set elsewhere.
            ServicePointManager.ServerCertificateValidationCallback = (object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://www.tarsus.com.tr/login.aspx");
            // A proxy is used when either flag is on; passing true to WebProxy skips the proxy for
            // local addresses, and credentials are added only with the password flag.
            if (this.isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(this.proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                request.Proxy = webProxy;
            }
            // Redirects are not followed so the Set-Cookie header of this response can be read.
            request.AllowAutoRedirect = false;
            request.Method = "GET";
            request.Accept = "*/*";
            request.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 1.1.4322)";
            request.Host = "www.tarsus.com.tr";
            request.Headers.Add("Pragma", "no-cache");
            request.Headers.Add("Cache-Control", "no-cache");

            try
            {
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                string headers = response.Headers.ToString() + Environment.NewLine + Environment.NewLine;
                Regex regex = new Regex("Set-Cookie:.*", RegexOptions.IgnoreCase);
                // Substring(12) removes the 12-character "Set-Cookie: " prefix; only the first
                // Set-Cookie line is matched.
                string cookie = regex.Match(headers).Value.Substring(12);
                this.cookieOlustur(cookie, request.Host);
                (new StreamReader(response.GetResponseStream())).ReadToEnd();
            }
            catch (Exception exception)
            {
                this.log = Durum.Log(9) + exception.Message;
                this.dur = true;
            }
        }

        /// <summary>
        /// Posts the login form with the stored cookies and returns true on failure. It succeeds
        /// only if the response contains both a fixed marker phrase and "Logout". When captcha text
        /// is present it is sent in txfCodeImg. Network exceptions are not caught here.
        /// </summary>
        public bool login2()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = (object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;

            // Values are URL-encoded so characters such as "&" or "=" in the password do not break
            // the form body.
            string postData = string.IsNullOrEmpty(this.cappaTxt)
                ? $"__EVENTTARGET=&__EVENTARGUMENT=&__VIEWSTATE=&txfKullaniciAdi={HttpUtility.UrlEncode(this.kullaniciAdi)}&txfSifre={HttpUtility.UrlEncode(this.sifre)}&btnSubmit=Login"
                : $"__EVENTTARGET=&__EVENTARGUMENT=&__VIEWSTATE=&txfKullaniciAdi={HttpUtility.UrlEncode(this.kullaniciAdi)}&txfSifre={HttpUtility.UrlEncode(this.sifre)}&txfCodeImg={HttpUtility.UrlEncode(this.cappaTxt)}&btnSubmit=Login";
            bool hasError = false;
            byte[] postBytes = Encoding.UTF8.GetBytes(postData);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://www.tarsus.com.tr/login.aspx");
            if (this.isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(this.proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                request.Proxy = webProxy;
            }
            // A fresh container is built from cookieBilgisi on every request, so the list is the
            // only session state.
            CookieContainer cookieContainer = new CookieContainer();
            foreach (CookieBilgisi cookieBilgisi2 in this.cookieBilgisi)
            {
                cookieContainer.Add(new Uri("https://www.tarsus.com.tr"), new System.Net.Cookie(cookieBilgisi2.Name, cookieBilgisi2.Value));
            }
            request.AllowAutoRedirect = false;
            request.Method = "POST";
            request.ContentLength = postBytes.Length;
            request.CookieContainer = cookieContainer;
            request.Referer = "https://www.tarsus.com.tr/login.aspx";
            request.Accept = "image/gif, image/jpeg, image/pjpeg, application/x-ms-application, application/xaml+xml, application/x-ms-xbap, application/x-shockwave-flash, application/msword, application/vnd.ms-excel, application/vnd.ms-powerpoint, */*";
            request.ContentType = "application/x-www-form-urlencoded";
            request.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 1.1.4322)";
            request.Host = "www.tarsus.com.tr";
            request.Headers.Add("Pragma", "no-cache");
            Stream postStream = request.GetRequestStream();
            postStream.Write(postBytes, 0, postBytes.Length);
            postStream.Close();
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            // The page is read as ISO-8859-9, the Turkish Latin encoding, so the Turkish marker
            // phrase compares correctly.
            string responseBody = (new StreamReader(response.GetResponseStream(), Encoding.GetEncoding("iso-8859-9"))).ReadToEnd();
            // Only the return value uses the marker phrase; dur and the log below depend on
            // "Logout" alone.
            if (responseBody.IndexOf("gösterilmeyecektir") == -1 || responseBody.IndexOf("Logout") == -1)
            {
                hasError = true;
            }
            string headers = response.Headers.ToString() + Environment.NewLine + Environment.NewLine;
            Regex regex = new Regex("Set-Cookie:.*", RegexOptions.IgnoreCase);
            Match cookieMatch = regex.Match(headers);
            // Unlike login1 and getCaptcha, a missing Set-Cookie header is checked here rather
            // than allowed to throw.
            if (cookieMatch.Success)
            {
                string cookie = cookieMatch.Value.Substring(12);
                this.cookieOlustur(cookie, request.Host);
            }

            try
            {
                // On failure the progress counter is raised twice, once here and once after the
                // branch.
                if (responseBody.IndexOf("Logout") == -1)
                {
                    this.dur = true;
                    this.log = Durum.Log(1);
                    this.barDurum.Durum++;
                }
                else
                {
                    this.log = Durum.Log(2);
                }
                this.barDurum.Durum++;
            }
            catch
            {
            }

            // hasError can be true while dur stays false, when "Logout" is present but the marker
            // phrase is missing.
            return hasError;
        }

        /// <summary>
        /// Downloads the captcha image for the current session. Any failure returns null. If the
        /// image loads but the Set-Cookie parse then throws, the image is still returned.
        /// </summary>
        private Bitmap getCaptcha()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = (object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;

            Bitmap captchaImage = null;

            DateTime now = DateTime.Now;
            int year = now.Year;
            int month = now.Month;
            int day = now.Day;

            // Pads the day to two digits, so the 5th becomes "05".
            string dayString = day >= 10 ? day.ToString() : "0" + day.ToString();
            string timeString = now.ToLongTimeString();

            DateTime date1 = new DateTime(year, month, day);
            string date1Str = date1.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
            date1 = new DateTime(year, month, day);
            string date2Str = date1.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);

            // Token of today's date in several formats. For 5 March 2024:
            // "05.03.2024|05-Mar-2024|05|<long time>|2024"; the time part follows the current
            // culture.
            string captchaParams = $"{date2Str}|{date1Str}|{dayString}|{timeString}|{year}";
            this.link2 = HttpUtility.UrlEncode(captchaParams);

            // UrlEncode turns spaces into "+", and this Replace removes them, so a time such as
            // "2:07:09 PM" is sent without the space.
            string captchaUrl = $"https://www.tarsus.com.tr/CaptchaHandle.aspx?id={this.link2}".Replace("+", "");
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(captchaUrl);
            CookieContainer cookieContainer = new CookieContainer();
            foreach (CookieBilgisi cookieBilgisi2 in this.cookieBilgisi)
            {
                cookieContainer.Add(new Uri("https://www.tarsus.com.tr"), new System.Net.Cookie(cookieBilgisi2.Name, cookieBilgisi2.Value));
            }
            if (this.isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(this.proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                request.Proxy = webProxy;
            }
            request.CookieContainer = cookieContainer;
            request.Method = "GET";
            request.Accept = "image/gif, image/x-xbitmap, image/jpeg, image/pjpeg, image/png, */*";
            request.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 1.1.4322)";
            request.Host = "www.tarsus.com.tr";
            request.Headers.Add("Pragma", "no-cache");
            request.Headers.Add("Cache-Control", "no-cache");
            request.Referer = "https://www.tarsus.com.tr/login.aspx";

            try
            {
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                // The image is taken straight from the response stream; a non-image body throws
                // and the method returns null.
                captchaImage = (Bitmap)Image.FromStream(response.GetResponseStream());
                string headers = response.Headers.ToString() + Environment.NewLine + Environment.NewLine;
                Regex regex = new Regex("Set-Cookie:.*", RegexOptions.IgnoreCase);
                string cookie = regex.Match(headers).Value.Substring(12);
                this.cookieOlustur(cookie, request.Host);
            }
            catch (Exception)
            {
            }

            return captchaImage;
        }

        /// <summary>
        /// Second login step after login2. Appends a fixed CaptchaInformation cookie, then calls
        /// the portal's clear-captcha handler with a date/time token built like getCaptcha's.
        /// Unlike getCaptcha, "+" signs are kept. Exceptions propagate to Transfer.
        /// </summary>
        public void login3()
        {
            this.log = Durum.Log(10);
            // Added without the 8-cookie limit or a duplicate check, so each call adds another
            // entry.
            this.cookieBilgisi.Add(new CookieBilgisi()
            {
                Name = "CaptchaInformation",
                Value = "str2t9"
            });
            var now = DateTime.Now;
            object obj = (now.Day >= 10 ? now.Day.ToString() : "0" + now.Day.ToString());

            DateTime date1 = new DateTime(now.Year, now.Month, now.Day);
            string date1Str = date1.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
            date1 = new DateTime(now.Year, now.Month, now.Day);
            string date2Str = date1.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);

            this.captchaInformation = $"{date2Str}|{date1Str}|{obj}|{now.ToLongTimeString()}|{now.Year}";
            this.captchaInformation = HttpUtility.UrlEncode(this.captchaInformation);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://www.tarsus.com.tr/Handlers/ClearCaptchaInformation.ashx?id=" + this.captchaInformation);
            if (this.isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(this.proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                request.Proxy = webProxy;
            }
            CookieContainer cookieContainer = new CookieContainer();
            foreach (CookieBilgisi cookieBilgisi2 in this.cookieBilgisi)
            {
                cookieContainer.Add(new Uri("https://www.tarsus.com.tr"), new System.Net.Cookie(cookieBilgisi2.Name, cookieBilgisi2.Value));
            }
            request.CookieContainer = cookieContainer;
            request.AllowAutoRedirect = false;
            request.Method = "GET";
            request.Accept = "*/*";
            request.Referer = "https://www.tarsus.com.tr/login.aspx";
            request.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 1.1.4322)";
            request.Host = "www.tarsus.com.tr";
            request.Headers.Add("Pragma", "no-cache");
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            (new StreamReader(response.GetResponseStream())).ReadToEnd();
        }

        /// <summary>
        /// Opens the production page with the session cookies before the report steps; the response
        /// body is read and thrown away.
        /// </summary>
        private void uretimKosullari1()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://www.tarsus.com.tr/policy/policyproduction/policyproduction.aspx");
            if (this.isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(this.proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                request.Proxy = webProxy;
            }
            CookieContainer cookieContainer = new CookieContainer();
            foreach (CookieBilgisi cookieBilgisi2 in this.cookieBilgisi)
            {
                cookieContainer.Add(new Uri("https://www.tarsus.com.tr"), new System.Net.Cookie(cookieBilgisi2.Name, cookieBilgisi2.Value));
            }
            request.CookieContainer = cookieContainer;
            request.Method = "GET";
            request.Accept = "image/gif, image/jpeg, image/pjpeg, application/x-ms-application, application/xaml+xml, application/x-ms-xbap, application/x-shockwave-flash, application/msword, application/vnd.ms-excel, application/vnd.ms-powerpoint, */*";
            request.Referer = "https://www.tarsus.com.tr/login.aspx";
            request.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 1.1.4322)";
            request.Host = "www.tarsus.com.tr";
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            (new StreamReader(response.GetResponseStream())).ReadToEnd();
        }

        /// <summary>
        /// Requests the total-business page and returns its HTML; Transfer calls it only for the
        /// request and does not keep the text.
        /// </summary>
        private string getKosul1IsToplami()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://www.tarsus.com.tr/policy/policyproduction/UretimToplamIsler.aspx");
            if (this.isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(this.proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                request.Proxy = webProxy;
            }
            CookieContainer cookieContainer = new CookieContainer();
            foreach (CookieBilgisi cookieBilgisi2 in this.cookieBilgisi)
            {
                cookieContainer.Add(new Uri("https://www.tarsus.com.tr"), new System.Net.Cookie(cookieBilgisi2.Name, cookieBilgisi2.Value));
            }
            request.CookieContainer = cookieContainer;
            request.Method = "GET";
            request.Accept = "image/gif, image/jpeg, image/pjpeg, application/x-ms-application, application/xaml+xml, application/x-ms-xbap, application/x-shockwave-flash, application/msword, application/vnd.ms-excel, application/vnd.ms-powerpoint, */*";
            request.Referer = "https://www.tarsus.com.tr/login.aspx";
            request.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 1.1.4322)";
            request.Host = "www.tarsus.com.tr";
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            return (new StreamReader(response.GetResponseStream())).ReadToEnd();
        }

        /// <summary>
        /// Requests the published-policy accrual page and returns its HTML; Transfer likewise does
        /// not keep the text.
        /// </summary>
        private string getKosul2Degerleri()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://www.tarsus.com.tr/policy/policyProduction/YayimlanmisPoliceTahakkuk.aspx");
            if (this.isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(this.proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                request.Proxy = webProxy;
            }
            CookieContainer cookieContainer = new CookieContainer();
            foreach (CookieBilgisi cookieBilgisi2 in this.cookieBilgisi)
            {
                cookieContainer.Add(new Uri("https://www.tarsus.com.tr"), new System.Net.Cookie(cookieBilgisi2.Name, cookieBilgisi2.Value));
            }
            request.CookieContainer = cookieContainer;
            request.Method = "GET";
            request.Accept = "image/gif, image/jpeg, image/pjpeg, application/x-ms-application, application/xaml+xml, application/x-ms-xbap, application/x-shockwave-flash, application/msword, application/vnd.ms-excel, application/vnd.ms-powerpoint, */*";
            request.Referer = "https://www.tarsus.com.tr/login.aspx";
            request.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 1.1.4322)";
            request.Host = "www.tarsus.com.tr";
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            return (new StreamReader(response.GetResponseStream())).ReadToEnd();
        }

        /// <summary>
        /// First report step: requests the total-business page with a fresh date/time token in the
        /// id parameter, stores the URL in link and, if found, the GlobalPK value in sessID.
        /// Returns the response body.
        /// </summary>
        private string kosul1()
        {
            string str;
            DateTime now = DateTime.Now;
            int year = now.Year;
            int month = now.Month;
            int day = now.Day;
            object obj = (now.Day >= 10 ? now.Day.ToString() : "0" + now.Day.ToString());
            string longTimeString = now.ToLongTimeString();
            DateTime dateTime = new DateTime(year, month, day);
            string str1 = dateTime.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
            dateTime = new DateTime(year, month, day);
            string str2 = dateTime.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
            // Same token format as getCaptcha, but without removing "+"; link2 is overwritten.
            this.link2 = HttpUtility.UrlEncode(string.Concat(new string[] { str2, "|", str1, "|", obj.ToString(), "|", longTimeString, "|", year.ToString() }));
            str = string.Concat("https://www.tarsus.com.tr/policy/policyproduction/UretimToplamIsler.aspx?id=", this.link2);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(str);
            if (this.isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(this.proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                request.Proxy = webProxy;
            }
            CookieContainer cookieContainer = new CookieContainer();
            foreach (CookieBilgisi cookieBilgisi2 in this.cookieBilgisi)
            {
                cookieContainer.Add(new Uri("https://www.tarsus.com.tr"), new System.Net.Cookie(cookieBilgisi2.Name, cookieBilgisi2.Value));
            }
            request.CookieContainer = cookieContainer;
            request.Method = "GET";
            request.Accept = "text/js, text/javascript, */*";
            request.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1; SV1; .NET CLR 1.1.4322)";
            request.Host = "www.tarsus.com.tr";
            request.Headers.Add("Pragma", "no-cache");
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            string str3 = (new StreamReader(response.GetResponseStream())).ReadToEnd();
            // The check is "> 1", so a label at index 0 or 1 is treated like a missing one and
            // sessID keeps its old value.
            if (str3.IndexOf("GlobalPK:") > 1)
            {
                // Starts 13 characters after the label position, that is 4 past the end of the
                // 9-character "GlobalPK:", and reads up to the next `",`. If no `",` follows,
                // Substring gets a negative length and throws.
                int num = str3.IndexOf("GlobalPK:") + 13;
                int num1 = str3.IndexOf("\",", num);
                this.sessID = str3.Substring(num, num1 - num);
            }
            // link is set even when no session id was found.
            this.link = str;
            return str3;
        }
        #endregion
    }
}
