/*
 * Logs into a remote web portal over HttpWebRequest, pulls policy data and sends the collected
 * list to a WCF policy service. Login is split into separate calls so a person can take part:
 * ResimAl loads the login page, saves its hidden form values and cookies, and returns the captcha
 * image. login2 then posts the credentials, login2a opens the policy search page, and loginSms
 * posts a verification code. Every request rebuilds its cookies from the shared kukiler list, and
 * fields such as state, link and guid carry values from one call to the next, so login2 depends on
 * a prior page load. Transfer runs the remaining numbered steps, and the dur flag and log string
 * report progress and failures to the caller.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using Newtonsoft.Json;
using tbar;
using BeltaVik;
using HtmlAgilityPack;
using ActiveUp.Net.Mail;
using System.Net;
using TransferLibrary.ServicePolice;
using Microsoft.Office.Interop.Excel;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Renci.SshNet;
using System.Web;
using System.IO.Compression;

namespace TransferLibrary
{
    public partial class tSompoJapan
    {
        #region instance variables
        /// <summary>
        /// Stop flag: set to true by the login and session methods when a request fails or the site
        /// reports an error; it is never reset here.
        /// </summary>
        public bool dur = false;
        public bool SanalPos;
        public bool isProxy;
        public int SirketSifre;
        public bool isDisAcente;
        public int IsOkunan;
        public int IsTransfer;
        /// <summary>
        /// Largest number of days fetched in one pass of Transfer; Transfer overwrites it when
        /// shortening the last window, so the changed value remains after the call.
        /// </summary>
        public int Limit;
        /// <summary>
        /// Length of the requested date range; Transfer compares Fark.Days with Limit to decide
        /// whether the range must be split.
        /// </summary>
        public TimeSpan Fark;
        public int IsKaydedilen;
        public BarDurum barDurum = new BarDurum();
        public List<HavuzKontrol> kontrol = new List<HavuzKontrol>();
        public EndpointAddress epPolice;
        private List<TransferLibrary.ServicePolice.PoliceSurrogate> policeListesi = new List<ServicePolice.PoliceSurrogate>();
        public List<TransferLibrary.ServicePolice.HasarSurregate> hasarListesi = new List<ServicePolice.HasarSurregate>();
        public List<TransferLibrary.ServicePolice.HasarSurregate> hasar = new List<ServicePolice.HasarSurregate>();
        public int PerID;
        private List<TahsilatHavuzuSurregate> tahsilatListesi = new List<TahsilatHavuzuSurregate>();
        public int IsKayitli;
        public int IsHatali;
        /// <summary>
        /// Initialising this field creates the COM object from the given class id when each
        /// instance is constructed and casts it to the Excel Application interface.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Application xlApp = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
        public string log = string.Empty;
        public string kullaniciAdi = string.Empty;
        public string sifre = string.Empty;
        public string proxy = string.Empty;
        public string link = string.Empty;
        public string link2 = string.Empty;
        public string Dosya = string.Empty;
        private string __RequestVerificationToken = string.Empty;
        private string state = string.Empty;
        public string baslangicTarihi = string.Empty;
        public string bitisTarihi = string.Empty;
        public int EkranSecimi = 1;
        public bool isKosullu;
        public string guid = string.Empty;
        public string cappa = string.Empty;
        private string session = string.Empty;
        private string guidCookie = string.Empty;
        private string formId = "151bbc33-bc46-e611-80c4-00155ddc5800";
        public string perKullanici = string.Empty;
        public string perSifre = string.Empty;
        public string SirketAdi = string.Empty;
        private string pcode = string.Empty;
        private string sigortaliTCPatent = string.Empty;
        private HtmlNodeCollection nodes;
        public List<PoliceSurrogate> police = new List<PoliceSurrogate>();
        public List<PoliceEklerSurregate> ekler = new List<PoliceEklerSurregate>();
        private PoliceSurrogate p = new PoliceSurrogate();

        /// <summary>
        /// Cookie store shared by all requests; each request copies these name/value pairs into a
        /// fresh CookieContainer, so only cookies added through AddCookieToContainer outlive one
        /// request.
        /// </summary>
        public List<CookieBilgisi> kukiler = new List<CookieBilgisi>();
        private string provKod = string.Empty;
        int attempt = 1;
        string lastResponse = string.Empty;
        #endregion

        #region reusable methods
        /// <summary>
        /// Parses the value of one Set-Cookie header line into kukiler, updating a cookie with the
        /// same name or adding a new one.
        /// </summary>
        private void AddCookieToContainer(string CookieString, string domain)
        {
            try
            {
                // Splitting on commas also cuts any expires date that contains a comma; the pieces
                // after such a cut begin with a space and are skipped below.
                foreach (string cookieData in CookieString.Split(','))
                {
                    if (cookieData.Substring(0, 1) != " ")
                    {
                        CookieBilgisi cerez = new CookieBilgisi();
                        // For the segment "sid=abc; path=/" the '=' sits at index 3 and the ';' at
                        // index 7, so Name is "sid" and Value is Substring(4, 3), "abc".
                        int i = cookieData.IndexOf('=');
                        cerez.Name = cookieData.Substring(0, i);
                        int e = cookieData.IndexOf(';');
                        cerez.Value = cookieData.Substring(i + 1, e - i - 1);
                        CookieBilgisi c = kukiler.Where(a => a.Name == cerez.Name).FirstOrDefault();
                        // An existing cookie is always refreshed, even when the new value is
                        // empty.
                        if (c != null) { c.Path = "/"; c.Value = cerez.Value; c.Domain = domain; }
                        else if (cerez.Value != string.Empty && kukiler.Count < 8)
                        {
                            // A new cookie is stored only when its value is non-empty and fewer
                            // than 8 cookies are held, so once 8 exist further new names are
                            // dropped.
                            cerez.Path = "/";
                            cerez.Domain = domain;
                            cerez.Expires = DateTime.Now.AddYears(1);
                            kukiler.Add(cerez);
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Loads the login page first because resimAlYeni needs the captcha path in link and the
        /// session cookies that girisSayfasiAl collects.
        /// </summary>
        public Bitmap ResimAl()
        {
            girisSayfasiAl();
            return resimAlYeni();
        }

        #endregion

        #region Transfer Methods
        /// <summary>
        /// Runs the data pull and returns policeListesi; any exception is caught, logged with
        /// status 5 and the list is returned as it stands.
        /// </summary>
        public List<PoliceSurrogate> Transfer()
        {
            try
            {
                log = Durum.Log(0); barDurum.Durum += 1;
                logYaz("test service", string.Empty);
                // A non-empty Dosya skips every web step and is handed straight to excelOku.
                if (Dosya == string.Empty)
                {
                    log = Durum.Log(2); barDurum.Durum += 1;
                    loginSFS();
                    loginSFS1();
                    loginSFS2();
                    loginSFS3();
                    sfsAna1();
                    sfsAna2();
                    sfsAna3();
                    // Ranges longer than Limit days are fetched in windows of Limit days, each
                    // running the full step chain.
                    if (Fark.Days > Limit)
                    {
                        DateTime basTarihi = DateTime.Parse(baslangicTarihi);
                        // With Fark.Days 10 and Limit 4, j takes 0, 4 and 8; at j 8 the check
                        // below lowers Limit to 2, giving windows of days 0 to 3, 4 to 7 and 8 to
                        // 9 from the start date.
                        for (int j = 0; j < Fark.TotalDays; j += Limit)
                        {
                            if (Fark.Days < j + Limit)
                            {
                                Limit = Fark.Days - j;
                            }
                            baslangicTarihi = basTarihi.AddDays(j).ToShortDateString();
                            // The end date is start plus Limit minus 1, so each window covers
                            // Limit days including both ends.
                            bitisTarihi = DateTime.Parse(baslangicTarihi).AddDays(Limit - 1).ToShortDateString();
                            sfsAna4(); sfsAna5(); sfsAna6(); sfsAna7(); sfsAna8(); sfsAna9(); sfsAna9_1(); sfsAna10();
                            sfsAna11(); sfsAna11a(); sfsAna12();
                            // The later steps run only when guidCookie has been filled by an
                            // earlier step; otherwise status 7 is logged and the window is counted
                            // as done.
                            if (guidCookie != string.Empty)
                            {
                                sfsAna13(); sfsAna14(); sfsAna15(); sfsAna16(); sfsAna17(); sfsAna18();
                                sfsAna19(); sfsAna20(); sfsAna21(); sfsAna22();
                                sfsAna23(); sfsAna24(); sfsAna25();
                                bool b = true;
                                // sfsAna27 is repeated until it returns false.
                                while (b) { b = sfsAna27(); }
                                // Whatever sfsAna28 returns is passed to excelOku, the same method
                                // used for a local Dosya.
                                excelOku(sfsAna28());
                            }
                            else { log = Durum.Log(7); }
                            // The progress bar advances once per window, whether or not the later
                            // steps ran.
                            barDurum.Durum += 1;
                        }
                    }
                    else
                    {
                        sfsAna4(); sfsAna5(); sfsAna6(); sfsAna7(); sfsAna8(); sfsAna9(); sfsAna9_1(); sfsAna10();
                        sfsAna11(); sfsAna11a(); sfsAna12();
                        if (guidCookie != string.Empty)
                        {
                            sfsAna13(); sfsAna14(); sfsAna15(); sfsAna16(); sfsAna17(); sfsAna18();
                            sfsAna19(); sfsAna20(); sfsAna21(); sfsAna22();
                            sfsAna23(); sfsAna24(); sfsAna25();
                            bool b = true;
                            while (b) { b = sfsAna27(); }
                            excelOku(sfsAna28());
                        }
                        else { log = Durum.Log(7); }
                        barDurum.Durum += 1;
                    }
                }
                else
                {
                    excelOku(Dosya);
                }
                log = Durum.Log(10); barDurum.Durum += 1;
                // The upload runs only when policies were collected; otherwise only the read count
                // is logged, and only if it is above zero.
                if (policeListesi.Count > 0)
                {
                    policeYukle();
                }
                else
                {
                    if (IsOkunan > 0)
                    {
                        logYaz(IsOkunan.ToString() + " NOLU POLŠE OKUNDU", "");
                    }
                }
            }
            catch (Exception e)
            {
                // The exception text is built and discarded; only the fixed status message reaches
                // the log service.
                e.ToString();
                log = Durum.Log(5); barDurum.Durum += 1;
                logYaz(log, "HATA!");
            }
            return policeListesi;
        }
        /// <summary>
        /// Starts the upload of policeListesi through the event-based async client and returns at
        /// once, so Transfer can return before the service answers.
        /// </summary>
        private void policeYukle()
        {
            logYaz(IsOkunan.ToString() + " NOLU POLŠE OKUNDU" + " VE " + IsTransfer.ToString() + " NOLŪ POLŠE TRANSFER EDŁLMŠTŠR.", string.Empty);
            PoliceServiceClient islem = new PoliceServiceClient("BasicHttpBinding_IPoliceService", epPolice);
            // The completion handler is the overload below, which updates IsKaydedilen when the
            // call finishes.
            islem.HavuzEkleSPCompleted += new EventHandler<HavuzEkleSPCompletedEventArgs>(policeYukle);
            islem.HavuzEkleSPAsync(perKullanici, perSifre, policeListesi);
        }
        /// <summary>
        /// Handles the upload result: adds the number of records flagged Kaydedildi to
        /// IsKaydedilen, or, when none were saved, logs how many failed without an error text.
        /// </summary>
        private void policeYukle(object sender, HavuzEkleSPCompletedEventArgs e)
        {
            try
            {
                // Reading e.Result throws when the async call ended with an error, which lands in
                // the catch below and logs the message.
                List<PoliceSurrogate> donen = (List<PoliceSurrogate>)e.Result;
                if (donen.Count() > 0)
                {
                    if (donen.Where(a => a.Kaydedildi == true).Count() > 0)
                    {
                        IsKaydedilen += donen.Where(a => a.Kaydedildi == true).Count();
                        barDurum.Durum += 1;

                        logYaz(IsOkunan.ToString() + " NOLU POLŠE OKUNDU" + " VE " + IsKaydedilen.ToString() + " NOLŪ POLŠE KAYIT EDŁLMŠTŠR.", string.Empty);
                    }
                    else
                    {
                        // Records that failed with a Hata value set are not counted in this
                        // message.
                        if (donen.Where(a => a.Kaydedildi == false && a.Hata == null).Count() > 0)
                        {
                            logYaz(IsKaydedilen.ToString() + " NOLU POLŠE OKUNDU" + " VE " + donen.Where(a => a.Kaydedildi == false && a.Hata == null).Count() + " NOLU POLŠE YŪKLENEMEDŠ.", "HATA!");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logYaz(ex.Message, "HATA!");
            }
        }
        /// <summary>
        /// Sends one log entry to the policy service, tagged with SirketAdi and PerID; a new client
        /// is made each time and the call's completion is not observed.
        /// </summary>
        private void logYaz(string aciklama, string tanim)
        {
            PoliceLogSurregate p = new PoliceLogSurregate();
            p.TabloAdi = "Police";
            p.FormAdi = SirketAdi;
            p.IslemTarihi = DateTime.Now;
            p.LogIslemTipiNo = PoliceLogIslemTipi.Transfer;
            p.LogAciklama = aciklama;
            p.LogTanim = tanim;
            p.PerID = PerID;
            PoliceServiceClient islem = new PoliceServiceClient("BasicHttpBinding_IPoliceService", epPolice);
            islem.PoliceLogEkleAsync(perKullanici, perSifre, p);
        }

        #endregion

        #region Otantikasyon

        /// <summary>
        /// Opens the site's home page only to collect the first session cookies; the body is read
        /// and discarded.
        /// </summary>
        private void startSession()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://www.sompojapan.com.tr");
            // A proxy is used when either the instance flag or the global setting asks for one;
            // credentials are attached only with the global setting. The same block is repeated in
            // every request method.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy wp = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    wp.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                request.Proxy = wp;
            }
            // Redirects are not followed so the Set-Cookie header of this first response is read
            // directly.
            request.AllowAutoRedirect = false;
            request.Method = "GET";
            request.Accept = "text/html, */*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            request.Host = "www.sompojapan.com.tr";
            request.Headers.Add("Accept-Language: tr-TR");
            request.Headers.Add("Accept-Encoding: gzip, deflate");
            try
            {
                WebResponse response = request.GetResponse();
                WebHeaderCollection header = response.Headers;
                new StreamReader(response.GetResponseStream()).ReadToEnd();
                // WebHeaderCollection prints headers as "Name: value" lines and joins repeated
                // Set-Cookie values with commas, which is the form AddCookieToContainer splits.
                string generatedHeaders = header.ToString() + Environment.NewLine + Environment.NewLine;

                //========= Parse Cookies ===================
                Regex regx = new Regex("Set-Cookie:(.*)", RegexOptions.IgnoreCase);
                Match match = regx.Match(generatedHeaders);
                if (match.Value != string.Empty)
                {
                    // Skipping 12 characters drops the "Set-Cookie: " prefix, leaving only the
                    // cookie list; only the first matching header line is used.
                    string cook = match.Value.Substring(12);
                    AddCookieToContainer(cook, request.Host);
                }
            }
            catch (Exception ex)
            {
                // Failures are reported through dur and log rather than thrown.
                dur = true;
                log = "Havale işlemi sırasında bir hata meydana geldi. Lütfen daha sonra tekrar deneyiniz." + ex.Message;
            }
        }
        /// <summary>
        /// Loads the login page with the session cookies and saves the hidden form values, the
        /// login field nodes and the captcha image path for login2 and resimAlYeni.
        /// </summary>
        private void girisSayfasiAl()
        {
            startSession();
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://www.sompojapan.com.tr");
            System.Net.CookieContainer c = new CookieContainer();
            foreach (CookieBilgisi ck in kukiler)
            {
                c.Add(new Uri("https://www.sompojapan.com.tr"), new Cookie(ck.Name, ck.Value));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy wp = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    wp.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                request.Proxy = wp;
            }
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            request.CookieContainer = c;
            request.Method = "GET";
            request.Accept = "text/html, */*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            request.Host = "www.sompojapan.com.tr";
            request.Headers.Add("Accept-Language: tr-TR");
            request.Headers.Add("Accept-Encoding: gzip, deflate");
            try
            {
                WebResponse response = request.GetResponse();
                WebHeaderCollection header = response.Headers;
                string output = new StreamReader(response.GetResponseStream()).ReadToEnd();
                string generatedHeaders = header.ToString() + Environment.NewLine + Environment.NewLine;

                //========= Parse Cookies ===================
                Regex regx = new Regex("Set-Cookie:(.*)", RegexOptions.IgnoreCase);
                Match match = regx.Match(generatedHeaders);
                if (match.Value != string.Empty)
                {
                    string cook = match.Value.Substring(12);
                    AddCookieToContainer(cook, request.Host);
                }
                HtmlDocument doc = new HtmlDocument();
                doc.LoadHtml(output);
                // The values are URL-encoded here because login2 concatenates them directly into
                // its form body.
                state = HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode("XPATH_STATE").GetAttributeValue("ATTR_VALUE", string.Empty));
                __RequestVerificationToken = HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode("XPATH_VERIFICATION_TOKEN").GetAttributeValue("ATTR_VALUE", string.Empty));
                session = HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode("XPATH_SESSION").GetAttributeValue("ATTR_VALUE", string.Empty));
                provKod = HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode("XPATH_PROVKOD").GetAttributeValue("ATTR_VALUE", string.Empty));
                // These nodes are kept for login2, which reads the generated field names from
                // them.
                nodes = doc.DocumentNode.SelectNodes("XPATH_LOGIN_FIELDS");
                // link is only overwritten when a captcha image is present; otherwise it keeps its
                // previous value.
                if (doc.DocumentNode.SelectSingleNode("XPATH_CAPTCHA_IMAGE") != null)
                {
                    link = doc.DocumentNode.SelectSingleNode("XPATH_CAPTCHA_IMAGE").GetAttributeValue("ATTR_IMAGE_LINK", string.Empty);
                }
            }
            catch (Exception ex)
            {
                log = "Havale işlemi sırasında bir hata meydana geldi. Lütfen daha sonra tekrar deneyiniz." + ex.Message;
                dur = true;
            }
        }
        /// <summary>
        /// Fetches the captcha image at the path held in link using the current cookies; there is
        /// no try block, so network or image errors reach the caller.
        /// </summary>
        public Bitmap resimAlYeni()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://www.sompojapan.com.tr" + link);
            System.Net.CookieContainer c = new CookieContainer();
            foreach (CookieBilgisi ck in kukiler)
            {
                c.Add(new Uri("https://www.sompojapan.com.tr"), new Cookie(ck.Name, ck.Value));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy wp = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    wp.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                request.Proxy = wp;
            }
            request.CookieContainer = c;
            request.Method = "GET";
            request.Referer = "https://www.sompojapan.com.tr";
            request.Accept = "ACCEPT_IMAGE";
            request.UserAgent = "USER_AGENT_IMAGE";
            request.Host = "www.sompojapan.com.tr";
            WebResponse response = request.GetResponse();
            WebHeaderCollection header = response.Headers;
            return (Bitmap)Image.FromStream(response.GetResponseStream());
        }
        /// <summary>
        /// Posts the login form and returns kukiler itself; a reply containing HasError true sets
        /// dur and a failure message.
        /// </summary>
        public List<CookieBilgisi> login2()
        {
            log = "2. Login Gerçekleştiriliyor";
            string kullaniciAlani = string.Empty;
            string sifreAlani = string.Empty;
            // The value attributes of the nodes with id "state" and "__RequestVerificationToken"
            // become suffixes of two form field names; nodes must have been filled by
            // girisSayfasiAl or this loop throws.
            foreach (HtmlNode node in nodes)
            {
                if (node.GetAttributeValue("id", string.Empty) == "state")
                {
                    kullaniciAlani = node.GetAttributeValue("value", string.Empty);
                }
                if (node.GetAttributeValue("id", string.Empty) == "__RequestVerificationToken")
                {
                    sifreAlani = node.GetAttributeValue("value", string.Empty);
                }
            }
            // Each suffix is appended to a fixed field prefix, giving names such as PARAM_5
            // followed by the suffix; only the password is URL-encoded here, and cappa goes out as
            // UUID.
            string url = "MessageType=Error&Code=&state=" + state + "&PARAM_2=" + provKod + "&__RequestVerificationToken=" + __RequestVerificationToken + "&PARAM_4=" + session + "&PARAM_5" + kullaniciAlani + "=" + kullaniciAdi
                + "&PARAM_6" + sifreAlani + "=" + HttpUtility.UrlEncode(sifre) + "&UUID=" + cappa + "&MailDogrulamaKodu=&HdnUserNameTxt=&HdnPasswordTxt=";
            System.Net.CookieContainer c = new CookieContainer();
            foreach (CookieBilgisi ck in kukiler)
            {
                c.Add(new Uri("https://www.sompojapan.com.tr"), new Cookie(ck.Name, ck.Value));
            }
            byte[] byte1 = Encoding.UTF8.GetBytes(url);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://www.sompojapan.com.tr/Account/ValidateLogOn");
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy wp = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    wp.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                request.Proxy = wp;
            }
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            request.Method = "POST";
            request.ContentLength = byte1.Length;
            // The container also receives any cookies this response sets, but it is discarded, so
            // they never reach kukiler.
            request.CookieContainer = c;
            request.Referer = "https://www.sompojapan.com.tr/Account/ValidateLogOn";
            request.Accept = "application/json, text/javascript, */*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            request.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";
            request.Host = "www.sompojapan.com.tr";
            request.Headers.Add("Accept-Language: tr-TR");
            request.Headers.Add("Accept-Encoding: gzip, deflate");
            WebHeaderCollection allRequestHeader = request.Headers;
            Stream sw = request.GetRequestStream();
            sw.Write(byte1, 0, byte1.Length);
            sw.Close();
            // The response is read outside the try, so transport errors reach the caller rather
            // than setting dur.
            string output = new StreamReader(request.GetResponse().GetResponseStream()).ReadToEnd();
            try
            {
                if (output.IndexOf("HasError\":true") > -1)
                {
                    log = "HATA! E_LOGIN_FAILED_WITH_WARNING";
                    dur = true;
                }
            }
            catch { }
            return kukiler;
        }
        /// <summary>
        /// Loads the policy search page and pulls the next link and, when present, the session_id
        /// value into guid; returns true when link ends up non-empty.
        /// </summary>
        public bool login2a()
        {
            log = "loading policy search screen";
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://www.sompojapan.com.tr/PolicaIscilik/Arama");
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy wp = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    wp.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                request.Proxy = wp;
            }
            request.AllowAutoRedirect = false;
            request.Method = "GET";
            System.Net.CookieContainer c = new CookieContainer();
            foreach (CookieBilgisi ck in kukiler)
            {
                c.Add(new Uri("https://www.sompojapan.com.tr"), new Cookie(ck.Name, ck.Value));
            }
            request.CookieContainer = c;
            request.Referer = "https://www.sompojapan.com.tr";
            request.Accept = "text/html, */*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 6.3; WOW64; Trident/7.0; rv:11.0) like Gecko";
            request.Host = "www.sompojapan.com.tr";
            request.Headers.Add("Origin: https://www.sompojapan.com.tr");
            request.Headers.Add("Accept-Language: tr-TR");
            WebResponse response = request.GetResponse();
            WebHeaderCollection header = response.Headers;
            string output = new StreamReader(response.GetResponseStream()).ReadToEnd();
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(output);
            try
            {
                int i = output.IndexOf("KesiĢim");
                // The marker text is looked up as it stands; when it is missing the method returns
                // false before link is touched.
                if (i == -1) { return false; }
                // The link starts 14 characters after the start of the marker and runs to the next
                // single quote.
                i += 14;
                int j = output.IndexOf("'", i);
                link = output.Substring(i, j - i);
                if (output.IndexOf("=\"session_id\" value=\"") > -1)
                {
                    // Adding 21 skips exactly the matched text ="session_id" value=" so guid gets
                    // the attribute value up to its closing quote.
                    i = output.IndexOf("=\"session_id\" value=\"") + 21;
                    j = output.IndexOf("\"", i);
                    guid = output.Substring(i, j - i);
                }
            }
            catch { }
            return link != string.Empty;
        }
        /// <summary>
        /// Posts the verification code, stores any returned cookies, sets dur when the response no
        /// longer contains the MailDogrulamaKodu field name, and returns the code it was given.
        /// </summary>
        public string loginSms(string smsCode)
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            //============== Step 1 ===============
            string requestPostData = "MailDogrulamaKodu=" + smsCode + "&__BVID__6InputHidden=";
            System.Net.CookieContainer c = new CookieContainer();
            foreach (CookieBilgisi ck in kukiler)
            {
                c.Add(new Uri("https://www.sompojapan.com.tr"), new Cookie(ck.Name, ck.Value));
            }
            byte[] byte1 = Encoding.UTF8.GetBytes(requestPostData);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://www.sompojapan.com.tr/Account/LogOnViaMail");
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy wp = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    wp.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                request.Proxy = wp;
            }
            request.Method = "POST";
            request.ContentLength = byte1.Length;
            request.CookieContainer = c;
            request.Referer = "https://www.sompojapan.com.tr";
            request.Accept = "text/html, application/xhtml+xml, */*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            request.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";
            request.Host = "www.sompojapan.com.tr";
            request.Headers.Add("Origin: https://www.sompojapan.com.tr");
            request.Headers.Add("Accept-Language: tr-TR");
            WebHeaderCollection allRequestHeader = request.Headers;
            Stream sw = request.GetRequestStream();
            sw.Write(byte1, 0, byte1.Length);
            sw.Close();
            // This request and response are not wrapped in a try, so connection errors propagate
            // to the caller.
            WebResponse response = request.GetResponse();
            string output = new StreamReader(response.GetResponseStream()).ReadToEnd();
            string generatedHeaders = response.Headers.ToString() + Environment.NewLine + Environment.NewLine;

            //========= Parse Cookies ==========
            Regex regx = new Regex("Set-Cookie:(.*)", RegexOptions.IgnoreCase);
            Match match = regx.Match(generatedHeaders);
            if (match.Value != string.Empty)
            {
                string cook = match.Value.Substring(12);
                AddCookieToContainer(cook, request.Host);
            }
            try
            {
                if (output.IndexOf("MailDogrulamaKodu") == -1)
                {
                    dur = true;
                }
            }
            catch { }
            return smsCode;
        }
        #endregion

    }
}
