/*
 * Logs in to an insurer's corporate web portal by replaying browser-like HTTP requests, walks
 * through its pages to the open-policies screen, and collects policy records either from that
 * session or from a local file, then sends them to a policy pool service. transfer drives the
 * whole run: login1, login2 and login3 set up the session, the page-opening methods follow in a
 * fixed order, and a long date range is cut into windows of Limit days that each run the same
 * request chain. Every request builds a new cookie container from the shared kukiler list, which
 * CookieEkle and the login steps fill, so a step only sends cookies that earlier steps collected.
 * Progress is reported by incrementing barDurum.Durum and setting log, and messages go to the
 * service through LogEkle.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Mime;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using System.Web;
using Renci.SshNet;
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using Newtonsoft.Json;

namespace TransferLibrary
{
    public partial class tGulf
    {
        /// <summary>
        /// Progress counter that each stage increments, so one stage can add more than one step;
        /// login2 adds two when the credentials are rejected.
        /// </summary>
        public tbar.BarDurum barDurum = new tbar.BarDurum();
        public List<ServicePolice.HavuzKontrol> kontrol = new List<ServicePolice.HavuzKontrol>();

        /// <summary>
        /// Records gathered during one transfer run; transfer resets it at the start, returns it,
        /// and HavuzaEkle sends it to the pool.
        /// </summary>
        private List<ServicePolice.PoliceSurrogate> policeler = new List<ServicePolice.PoliceSurrogate>();
        public string kullanici = string.Empty, sifre = string.Empty;
        public string proxy = string.Empty, log = string.Empty;
        public string nipponlink = string.Empty, teklifNo = string.Empty;
        public string PoliceKomisyon = "0";
        /// <summary>
        /// Rebuilt from the current date and time by login3 and by AcikPolicelerAc; each call
        /// overwrites the previous value.
        /// </summary>
        string timeOffset = string.Empty;
        /// <summary>
        /// Address of the open-policies page from the most recent AcikPolicelerAc call, sent as
        /// Referer by the policy-screen requests; it stays empty until that call has run.
        /// </summary>
        string acikPoliceUrl = string.Empty;
        public string baslangicTarihi = string.Empty, bitisTarihi = string.Empty, Dosya = string.Empty, AcenteNo = string.Empty;
        string sorguId = string.Empty;
        /// <summary>
        /// Identifier inserted into the policy-screen URLs; it starts as "101" and changes only
        /// when AcikPolicelerAc finds its marker in the page.
        /// </summary>
        string svId = "101";

        /// <summary>
        /// dur is set to true when login1 throws or login2 finds the invalid-credentials text.
        /// </summary>
        public bool isProxy = false, SanalPos=false,SanalPos1=false, indirim = false, dur = false;
        public int SirketSifre = 0;
        public bool isDisAcente = false;
        /// <summary>
        /// Limit is the window length in days used by transfer to split the date range; transfer
        /// can shorten it for the last window, and because it is a field the shorter value stays
        /// after the run.
        /// </summary>
        public int IsOkunan = 0, IsTransfer = 0, Limit = 0;
        /// <summary>
        /// Length of the requested date range; transfer compares its whole days with Limit to
        /// choose between one window and several.
        /// </summary>
        public TimeSpan Fark;
        public int IsKaydedilen = 0;

        public EndpointAddress epPolice;
        public string perKullanici = string.Empty, perSifre = string.Empty;
        public string SirketAdi = string.Empty;
        public int PerID = 0;
        public int IsKayitli = 0, IsHatali = 0;

        /// <summary>
        /// Cookie store shared by every request; items hold a name and a value and are copied into
        /// a new CookieContainer for each request.
        /// </summary>
        public List<BeltaVik.CookieBilgisi> kukiler = new List<BeltaVik.CookieBilgisi>();
        public bool isKosullu=false;
        /// <summary>
        /// transfer calls excelOku(rzc()) only when this is non-empty.
        /// </summary>
        string excelLink = string.Empty;

        /// <summary>
        /// Merges cookies from header text into kukiler. Each comma-separated piece becomes one
        /// cookie: the name is the text before the first '=' and the value runs up to the first
        /// ';'. Example: "JSESSIONID=abc123;" gives '=' at index 10 and ';' at 17, so the value is
        /// Substring(11, 17 - 10 - 1), which is "abc123".
        /// </summary>
        private void CookieEkle(String cookieMetni, String domain)
        {
            BeltaVik.CookieBilgisi mevcut;
            // Any parse error is swallowed and the remaining pieces are skipped. This covers empty
            // text, where Substring(0, 1) throws (as when login1's regex finds nothing), and a
            // piece with no '=' or ';'.
            try
            {
                // Pieces whose first character is an underscore are skipped.
                foreach (String cookieI in cookieMetni.Split(','))
                {
                    if (cookieI.Substring(0, 1) != "_")
                    {
                        int headerName = cookieI.IndexOf("=");
                        BeltaVik.CookieBilgisi yeniCookie = new BeltaVik.CookieBilgisi();
                        yeniCookie.Name = cookieI.Substring(0, headerName);

                        int headerEnd = cookieI.IndexOf(";");
                        yeniCookie.Value = cookieI.Substring(headerName + 1, headerEnd - headerName - 1);

                        // Cookies are matched by name only, so a newer value for a known name
                        // replaces the stored one and its domain is reset.
                        mevcut = kukiler.Where(kuki => kuki.Name == yeniCookie.Name).FirstOrDefault();
                        if (mevcut != null)
                        {
                            mevcut.Path = "/";
                            mevcut.Value = yeniCookie.Value;
                            mevcut.Domain = domain;
                        }
                        else if (yeniCookie.Value != string.Empty && kukiler.Count < 8)
                        {
                            // This branch runs only for a new name with a non-empty value while
                            // fewer than eight cookies are stored; otherwise the new cookie is
                            // dropped without notice.
                            yeniCookie.Path = "/";
                            yeniCookie.Domain = domain;
                            yeniCookie.Expires = DateTime.Now.AddYears(1);
                            kukiler.Add(yeniCookie);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Runs one full transfer and returns the records it collected. If Dosya is set, the
        /// records come only from that file. Otherwise the portal is logged in to, and each date
        /// window runs the policy-screen chain followed by the query and download steps. Records
        /// are sent to the pool asynchronously when any were collected.
        /// </summary>
        public List<ServicePolice.PoliceSurrogate> transfer()
        {
            try
            {
                LogEkle("Havuz Transfer Deðeri:", "");
                // A fresh list for each run, so records from earlier calls are never returned
                // again.
                policeler = new List<ServicePolice.PoliceSurrogate>();
                if (Dosya != string.Empty)
                    excelOku(Dosya);
                else
                {

                    // The login steps must run in this order because each one adds cookies the
                    // next one sends. Network errors in login2, login3 and the page steps are not
                    // caught inside them, so they end the run through the catch below.
                    login1();
                    login2();
                    login3();
                    PortalAc();
                    AnaSayfaAc();
                    HaberlerAc();
                    // Example: Fark.Days 10 and Limit 4 give windows starting at offsets 0, 4 and
                    // 8. At i = 8, 10 < 12, so Limit becomes 2 and the last window covers days 8
                    // and 9.
                    if (Fark.Days > Limit)
                    {
                        DateTime dt = DateTime.Parse(baslangicTarihi);
                        for (int i = 0; i < Fark.TotalDays; i += Limit)
                        {
                            // Shortens the last window so it does not run past the end of the
                            // range.
                            if (Fark.Days < i + Limit)
                                Limit = Fark.Days - i;
                            baslangicTarihi = dt.AddDays(i).ToShortDateString();
                            // The end date is inclusive: start plus Limit - 1 days, so Limit 4
                            // from offset 0 covers offsets 0 to 3.
                            bitisTarihi = DateTime.Parse(baslangicTarihi).AddDays(Limit - 1).ToShortDateString();
                            // AcikPolicelerAc must come first in each window: it refreshes svId
                            // and acikPoliceUrl, which the following requests put in their URLs
                            // and Referer headers.
                            AcikPolicelerAc();
                            PoliceEkraniAc();
                            PoliceEkraniAction1();
                            PoliceEkraniAction2();
                            PoliceEkraniAction2Tekrar();
                            koi();
                            koj();
                            kok();
                            kol();
                            // The rest of the chain runs only when sorguId is non-empty; otherwise
                            // log is set from Durum.Log(7) and the window adds one progress step.
                            if (sorguId != string.Empty)
                            {
                                kom();
                                kon();
                                koo();
                                kop();
                                ryw();
                                ryy();
                                ryz();
                                rza();
                                rzb();
                                koq();
                                // Calls ryx again and again until it returns false; the loop body
                                // is empty.
                                while (ryx())
                                { }

                                if (excelLink != string.Empty)
                                    excelOku(rzc());
                            }
                            else
                            {
                                log = Durum.Log(7);
                            }
                            // One progress step for each window, whatever its outcome.
                            barDurum.Durum++;
                        }
                    }

                    else
                    {
                        // Single-window path for ranges no longer than Limit days; it runs the
                        // same chain once with the dates as given.
                        AcikPolicelerAc();
                        PoliceEkraniAc();
                        PoliceEkraniAction1();
                        PoliceEkraniAction2();
                        PoliceEkraniAction2Tekrar();
                        koi();
                        koj();
                        kok();
                        kol();
                        if (sorguId != string.Empty)
                        {
                            kom();
                            kon();
                            koo();
                            kop();
                            ryw();
                            ryy();
                            ryz();
                            rza();
                            rzb();
                            koq();
                            while (ryx())
                            { }

                            if (excelLink != string.Empty)
                                excelOku(rzc());
                        }
                        else
                        {
                            log = Durum.Log(7);
                        }
                        barDurum.Durum++;


                    }



                }
                // Reached after either the file path or the portal path has finished without an
                // exception.
                log = Durum.Log(10);
                barDurum.Durum++;
                // Records are sent to the pool only when some were collected. If some were read
                // but none kept, only the read count is logged.
                if (policeler.Count > 0)
                {
                    HavuzaEkle();
                }
                else if (this.IsOkunan > 0)
                    LogEkle(this.IsOkunan.ToString() + " KayÄ±t Okundu Ve AktarÄ±lmaya Uygun DeÄŸildir.", "");
            }
            catch
            {
                // An exception at any stage ends the run here with an error log tagged "HATA"; the
                // records collected before the failure are still returned.
                log = Durum.Log(5);
                barDurum.Durum++;
                LogEkle(log, "HATA");
            }
            // Returns before the asynchronous pool call finishes, so IsKaydedilen may still change
            // after this method has returned.
            return policeler;
        }

        /// <summary>
        /// Logs the read and eligible counts, then starts an asynchronous pool insert; the result
        /// is handled in Client_HavuzEkleSPCompleted.
        /// </summary>
        private void HavuzaEkle()
        {
            LogEkle(IsOkunan + " KayÄ±t Okundu " + IsTransfer + " KayÄ±t AktarÄ±ma Uygun", "");
            // The client is built from the named binding configuration and the epPolice address.
            ServicePolice.PoliceServiceClient client = new ServicePolice.PoliceServiceClient("BasicHttpBinding_PoliceService", epPolice);
            client.HavuzEkleSPCompleted += Client_HavuzEkleSPCompleted;
            client.HavuzEkleSPAsync(perKullanici, perSifre, policeler);
        }

        /// <summary>
        /// Handles the pool service's answer. Items marked "100" are added to IsKaydedilen with one
        /// progress step; items marked "300" are logged only when no item is marked "100". Example:
        /// three "100" and two "300" items raise IsKaydedilen by 3 and log nothing about the two.
        /// </summary>
        private void Client_HavuzEkleSPCompleted(object sender, ServicePolice.HavuzEkleSPCompletedEventArgs e)
        {
            try
            {
                // e.Result throws when the service call failed, so the catch logs that exception's
                // message.
                List<ServicePolice.PoliceSurrogate> tcs = e.Result;
                if (tcs.Count() > 0)
                {
                    if (tcs.Where(tcr => tcr.HataMesaj == "100").Count() > 0)
                    { this.IsKaydedilen += tcs.Where(tc => tc.HataMesaj == "100").Count(); barDurum.Durum++; LogEkle(this.IsOkunan + " KayÄ±t Okundu " + this.IsKaydedilen + " KayÄ±t AktarÄ±ma Uygun,Havuza EklenmiÅŸtir.", ""); }
                    else if (tcs.Where(tcr => tcr.HataMesaj == "300").Count() > 0)
                        LogEkle(this.IsKaydedilen + " KayÄ±t Okundu " + tcs.Where(tcr => tcr.HataMesaj == "300").Count() + " KayÄ±t Hata AldÄ± Hata Nedeni:", "HATA");
                }
            }
            catch (Exception ex) { LogEkle(ex.Message, "HATA"); }
        }

        /// <summary>
        /// Writes one log record to the service. Each call creates its own client and starts the
        /// call without waiting for it or reading its result. tanim holds the tag, such as "HATA"
        /// for errors or empty for information.
        /// </summary>
        private void LogEkle(String aciklama, String tanim)
        {
            ServicePolice.PoliceLogSurregate logKaydi = new ServicePolice.PoliceLogSurregate();
            logKaydi.TabloAdi = "OdatasPolice";
            logKaydi.FormAdi = SirketAdi;
            logKaydi.IslemTarihi = DateTime.Now;
            logKaydi.LogIslemTipiNo = ServicePolice.PoliceLogIslemTipi.Transfer;
            logKaydi.LogAciklama = aciklama;
            logKaydi.LogTanim = tanim;
            logKaydi.PerID = PerID;
            ServicePolice.PoliceServiceClient client = new ServicePolice.PoliceServiceClient("BasicHttpBinding_PoliceService", epPolice);
            client.PoliceLogEkleAsync(perKullanici, perSifre, logKaydi);
        }

        /// <summary>
        /// First request of the session: a GET to the portal root with redirects turned off, so the
        /// first response's own headers, including its session cookie, can be read.
        /// </summary>
        public void login1()
        {
            log = TransferLibrary.Durum.Log(0);
            barDurum.Durum++;
            HttpWebRequest Request = (HttpWebRequest)WebRequest.Create("https://corporate.gulfinsurance.com/wps/portal");

            // A proxy is used when isProxy or the global password flag is set, and credentials are
            // attached only with the global flag; every request method repeats this block.
            if (isProxy || TransferLibrary.Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new System.Net.NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                Request.Proxy = myProxy;
            }

            Request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            Request.AllowAutoRedirect = false;
            Request.Method = "GET";
            Request.Accept = "application/x-ms-application, image/jpeg, application/xaml+xml, image/gif, image/pjpeg, application/x-ms-xbap, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, */*";
            Request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; Trident/7.0; rv:11.0) like Gecko";
            Request.Host = "corporate.gulfinsurance.com";
            Request.Headers.Add("Accept-Language", "tr-TR,tr;q=0.8,en-US;q=0.5,en;q=0.3");
            Request.SendChunked = false;
            Request.Headers.Add("Pragma", "no-cache");
            // On any failure dur is set and log is set from Durum.Log(1); transfer still goes on
            // to call login2.
            try
            {

                WebResponse response = Request.GetResponse();
                String header = response.Headers.ToString() + System.Environment.NewLine + System.Environment.NewLine;
                // Finds the first JSESSIONID entry in the header text. '.' does not cross line
                // breaks, and the greedy quantifier may carry the match on to a later ';' on the
                // same line, but CookieEkle cuts the value at the first ';' anyway.
                Regex r = new Regex("JSESSIONID=.{1,100};", RegexOptions.IgnoreCase);
                String retCookie = r.Match(header).Value;
                CookieEkle(retCookie, Request.Host);
                var reader = new StreamReader(response.GetResponseStream());
                var txtResp = reader.ReadToEnd();

            }
            catch (Exception) { dur = true; log = TransferLibrary.Durum.Log(1); barDurum.Durum++; }
        }
        /// <summary>
        /// Posts the login form with the stored cookies, redirects turned off, and checks the reply
        /// text for the credential-rejection message.
        /// </summary>
        public void login2()
        {
            // The password is URL-encoded so characters such as '&' or '=' cannot break the form
            // body.
            String login = "loginAction=Login&userid=" + kullanici + "&passwd=" + HttpUtility.UrlEncode(sifre) + "&submit=Submit";
            byte[] bytes;
            bytes = ASCIIEncoding.UTF8.GetBytes(login);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://corporate.gulfinsurance.com/wps/guardian.logon.do");

            // Adds a cookie holding the user name directly to kukiler, without going through
            // CookieEkle.
            kukiler.Add(new BeltaVik.CookieBilgisi() { Name = "Stake", Value = kullanici });

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new System.Net.NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = myProxy;
            }
            // A new container for each request, filled with every stored cookie under the host
            // root; cookies in the reply do not reach kukiler unless a method copies them there.
            CookieContainer container = new CookieContainer();
            foreach (BeltaVik.CookieBilgisi cookieI in kukiler)
            {
                container.Add(new Uri("https://corporate.gulfinsurance.com/"), new Cookie(cookieI.Name, cookieI.Value));
            }
            request.AllowAutoRedirect = false;
            request.Method = "POST";
            request.ContentLength = bytes.Length;
            request.CookieContainer = container;
            request.Referer = "https://corporate.gulfinsurance.com/wps/guardian.logon.do";
            request.Accept = "image/jpeg, application/x-ms-application, image/gif, application/xaml+xml, image/pjpeg, application/x-ms-xbap, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, */*";
            request.ContentType = "application/x-www-form-urlencoded";
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; Trident/7.0; rv:11.0) like Gecko";
            request.Host = "corporate.gulfinsurance.com";
            request.Headers.Add("Pragma", "no-cache");
            // Request and response errors here come before the try block, so they reach transfer's
            // catch.
            Stream stream = request.GetRequestStream();
            stream.Write(bytes, 0, bytes.Length);
            stream.Close();
            WebResponse response2 = request.GetResponse();
            // The reply is decoded as ISO-8859-9, the Turkish Latin code page.
            var reader = new StreamReader(response2.GetResponseStream(), Encoding.GetEncoding("iso-8859-9"));
            string txtResp = reader.ReadToEnd();

            try
            {
                // An ordinal substring search on the decoded page; when it matches, dur is set and
                // the failure is logged.
                if (txtResp.IndexOf("Username and password are Invalid or your account is not active") > -1)
                {
                    dur = true;
                    log = TransferLibrary.Durum.Log(3);
                    barDurum.Durum++;
                }
                else
                    log = TransferLibrary.Durum.Log(2);
                
                // Runs in both branches, so a rejected login moves the counter by two.
                barDurum.Durum++;



            }
            catch { }


        }

        /// <summary>
        /// Adds a fixed cookie and requests the page that login2 leads to, with a time-offset query
        /// built from the current time.
        /// </summary>
        public void login3()
        {
            kukiler.Add(new BeltaVik.CookieBilgisi() { Name = "corporatetimeoffsetCookk", Value = "4%20Haziran%20202120Haziran20211657804620" });



            DateTime simdi = DateTime.Now;
            int year = simdi.Year, month = simdi.Month, day = simdi.Day;
            // Day of the month padded to two digits, the same text "dd" gives.
            var d = simdi.Day >= 10 ? simdi.Day.ToString() : "0" + simdi.Day.ToString();
            var t = simdi.ToLongTimeString();
            var ts = new DateTime(year, month, day).ToString("yyyy_MM_dd", System.Globalization.CultureInfo.InvariantCulture);
            var tss = new DateTime(year, month, day).ToString("dd MMMM yyyy", System.Globalization.CultureInfo.InvariantCulture);
            // Pattern before encoding: "dd MMMM yyyy_yyyy_MM_dd_dd_time_year". The month name is
            // English through the invariant culture, while the time part uses the current
            // culture's long time format.
            timeOffset = HttpUtility.UrlEncode(tss + "_" + ts + "_" + d + "_" + t + "_" + year);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://corporate.gulfinsurance.com/corporate/162578825019439-0525620?timeoffset=" + timeOffset);

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new System.Net.NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = myProxy;
            }
            CookieContainer container = new CookieContainer();
            foreach (BeltaVik.CookieBilgisi cookieI in kukiler)
            {
                container.Add(new Uri("https://corporate.gulfinsurance.com/"), new Cookie(cookieI.Name, cookieI.Value));
            }
            request.CookieContainer = container;
            request.AllowAutoRedirect = false;

            request.Method = "GET";
            request.Accept = "image/jpeg, application/x-ms-application, image/gif, application/xaml+xml, image/pjpeg, application/x-ms-xbap, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, */*";
            request.Referer = "https://corporate.gulfinsurance.com/wps/guardian.logon.do";
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; Trident/7.0; rv:11.0) like Gecko";
            request.Host = "corporate.gulfinsurance.com";
            request.Headers.Add("Accept-Language", "tr-TR,tr;q=0.8,en-US;q=0.5,en;q=0.3");
            WebResponse response2 = request.GetResponse();

            String header = response2.Headers.ToString() + System.Environment.NewLine + System.Environment.NewLine;
            var reader = new StreamReader(response2.GetResponseStream());
            var txtResp = reader.ReadToEnd();
        }


        /// <summary>
        /// Opens the portal root with the current cookies and redirects turned off; the reply is
        /// read as ISO-8859-9 and closed.
        /// </summary>
        private void PortalAc()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://corporate.gulfinsurance.com/wps/portal/");
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new System.Net.NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = myProxy;
            }
            CookieContainer container = new CookieContainer();
            foreach (BeltaVik.CookieBilgisi cookieI in kukiler)
            {
                container.Add(new Uri("https://corporate.gulfinsurance.com/"), new Cookie(cookieI.Name, cookieI.Value));
            }
            request.AllowAutoRedirect = false;
            request.Method = "GET";
            request.CookieContainer = container;
            request.Referer = "https://corporate.gulfinsurance.com/";
            request.Accept = "image/jpeg, application/x-ms-application, image/gif, application/xaml+xml, image/pjpeg, application/x-ms-xbap, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, */*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; Trident/7.0; rv:11.0) like Gecko";
            request.Host = "corporate.gulfinsurance.com";

            WebResponse response2 = request.GetResponse();

            var headers = response2.Headers;
            var reader = new StreamReader(response2.GetResponseStream(), Encoding.GetEncoding("iso-8859-9"));
            string txtResp = reader.ReadToEnd();


            response2.Close();
        }
        /// <summary>
        /// Same request pattern as PortalAc, aimed at the home page; transfer calls it right after
        /// PortalAc.
        /// </summary>
        private void AnaSayfaAc()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://corporate.gulfinsurance.com//wps/myportal/Home");
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new System.Net.NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = myProxy;
            }
            CookieContainer container = new CookieContainer();
            foreach (BeltaVik.CookieBilgisi cookieI in kukiler)
            {
                container.Add(new Uri("https://corporate.gulfinsurance.com/"), new Cookie(cookieI.Name, cookieI.Value));
            }

            request.AllowAutoRedirect = false;
            request.Method = "GET";
            request.CookieContainer = container;
            request.Referer = "https://corporate.gulfinsurance.com/";
            request.Accept = "image/jpeg, application/x-ms-application, image/gif, application/xaml+xml, image/pjpeg, application/x-ms-xbap, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, */*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; Trident/7.0; rv:11.0) like Gecko";
            request.Host = "corporate.gulfinsurance.com";

            WebResponse response2 = request.GetResponse();
            var headers = response2.Headers;
            var reader = new StreamReader(response2.GetResponseStream(), Encoding.GetEncoding("iso-8859-9"));
            string txtResp = reader.ReadToEnd();


            response2.Close();

        }
        /// <summary>
        /// Same request pattern, aimed at the news page; it is the last navigation step before the
        /// per-window chain.
        /// </summary>
        private void HaberlerAc()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://corporate.gulfinsurance.com//wps/myportal/Latest%20News");
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new System.Net.NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = myProxy;
            }
            CookieContainer container = new CookieContainer();
            foreach (BeltaVik.CookieBilgisi cookieI in kukiler)
            {
                container.Add(new Uri("https://corporate.gulfinsurance.com/"), new Cookie(cookieI.Name, cookieI.Value));
            }

            request.AllowAutoRedirect = false;
            request.Method = "GET";
            request.CookieContainer = container;
            request.Referer = "https://corporate.gulfinsurance.com/";
            request.Accept = "image/jpeg, application/x-ms-application, image/gif, application/xaml+xml, image/pjpeg, application/x-ms-xbap, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, */*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; Trident/7.0; rv:11.0) like Gecko";
            request.Host = "corporate.gulfinsurance.com";

            WebResponse response2 = request.GetResponse();

            var headers = response2.Headers;
            var reader = new StreamReader(response2.GetResponseStream(), Encoding.GetEncoding("iso-8859-9"));
            string txtResp = reader.ReadToEnd();


            response2.Close();
        }
        /// <summary>
        /// Opens the open-policies page with a fresh time offset, reads svId from the page, and
        /// records the page address for later Referer headers.
        /// </summary>
        private void AcikPolicelerAc()
        {
            DateTime simdi = DateTime.Now;
            int year = simdi.Year, month = simdi.Month, day = simdi.Day;
            var d = simdi.Day >= 10 ? simdi.Day.ToString() : "0" + simdi.Day.ToString();
            var t = simdi.ToLongTimeString();
            var ts = new DateTime(year, month, day).ToString("yyyy_MM_dd", System.Globalization.CultureInfo.InvariantCulture);
            var tss = new DateTime(year, month, day).ToString("dd MMMM yyyy", System.Globalization.CultureInfo.InvariantCulture);
            // Recomputed here so each window sends the current time, the same way login3 builds
            // it.
            timeOffset = HttpUtility.UrlEncode(tss + "_" + ts + "_" + d + "_" + t + "_" + year);
            var url = "https://corporate.gulfinsurance.com/wps/portal/Home/CorporateSales/Transport/openPolicies?timeoffset=" + timeOffset;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new System.Net.NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = myProxy;
            }
            CookieContainer container = new CookieContainer();
            foreach (BeltaVik.CookieBilgisi cookieI in kukiler)
            {
                container.Add(new Uri("https://corporate.gulfinsurance.com/"), new Cookie(cookieI.Name, cookieI.Value));
            }
            // AllowAutoRedirect keeps its default of true here, unlike the login and navigation
            // steps.
            request.Method = "GET";
            request.CookieContainer = container;
            request.Accept = "image/jpeg, application/x-ms-application, image/gif, application/xaml+xml, image/pjpeg, application/x-ms-xbap, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, */*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; Trident/7.0; rv:11.0) like Gecko";
            request.Host = "corporate.gulfinsurance.com";
            request.Headers.Add("Pragma", "no-cache");
            WebResponse response2 = request.GetResponse();

            var headers = response2.Headers;
            var reader = new StreamReader(response2.GetResponseStream(), Encoding.GetEncoding("iso-8859-9"));
            string txtResp = reader.ReadToEnd();
            // svId becomes the text between the marker and the next double quote; for example, a
            // marker followed by 12345" sets svId to "12345". When the marker is absent, svId
            // keeps its previous value.
            if (txtResp.IndexOf("InsurancePeriod: DateInput1@wps.portlets") > 1)
            {
                int headerName = txtResp.IndexOf("InsurancePeriod: DateInput1@wps.portlets") + "InsurancePeriod: DateInput1@wps.portlets".Length;
                int headerEnd = txtResp.IndexOf("\"", headerName);
                svId = txtResp.Substring(headerName, headerEnd - headerName);
            }
            // Later steps send this as Referer, so it must be set before PoliceEkraniAc and
            // PoliceEkraniAction2 run.
            acikPoliceUrl = url;

            response2.Close();
        }
        /// <summary>
        /// Requests the policy screen with svId plus the suffix "_1" and the open-policies page as
        /// Referer, so it depends on AcikPolicelerAc having run first.
        /// </summary>
        private void PoliceEkraniAc()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://corporate.gulfinsurance.com/wps/PA_1_48OBVEWYOTCKAG08EIC13011OK/EE/UI/ee-door/service?screen=AddPolicyScreenCallCenter&sv.id=" + svId + "_1&_=1600000000000");
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new System.Net.NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = myProxy;
            }
            CookieContainer container = new CookieContainer();
            foreach (BeltaVik.CookieBilgisi cookieI in kukiler)
            {
                container.Add(new Uri("https://corporate.gulfinsurance.com/"), new Cookie(cookieI.Name, cookieI.Value));
            }
            request.Method = "GET";
            request.CookieContainer = container;
            request.Accept = "image/jpeg, application/x-ms-application, image/gif, application/xaml+xml, image/pjpeg, application/x-ms-xbap, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, */*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; Trident/7.0; rv:11.0) like Gecko";
            request.Host = "corporate.gulfinsurance.com";
            request.Headers.Add("Pragma", "no-cache");
            request.Referer = acikPoliceUrl;

            WebResponse response2 = request.GetResponse();

            var headers = response2.Headers;
            var reader = new StreamReader(response2.GetResponseStream(), Encoding.GetEncoding("iso-8859-9"));
            string txtResp = reader.ReadToEnd();

            response2.Close();

        }
        /// <summary>
        /// Logs progress through Durum.Log(4), then sends the screen's action 1 with the
        /// PoliceEkraniAc address as Referer, so it must follow that call.
        /// </summary>
        private void PoliceEkraniAction1()
        {
            log = TransferLibrary.Durum.Log(4);
            barDurum.Durum++;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://corporate.gulfinsurance.com/wps/PA_1_5T3VBVEWYOTSMG08EI8C17011CL/EE/UI/ee-door/service/?screen=AddPolicyScreenCallCenter&action=1&sv.id=" + svId + "&_=1600000000000");
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new System.Net.NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = myProxy;
            }
            CookieContainer container = new CookieContainer();
            foreach (BeltaVik.CookieBilgisi cookieI in kukiler)
            {
                container.Add(new Uri("https://corporate.gulfinsurance.com/"), new Cookie(cookieI.Name, cookieI.Value));
            }
            request.Method = "GET";
            request.CookieContainer = container;
            request.Accept = "application/x-ms-application, image/jpeg, application/xaml+xml, image/gif, image/pjpeg, application/x-ms-xbap, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, */*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; Trident/7.0; rv:11.0) like Gecko";
            request.Host = "corporate.gulfinsurance.com";
            request.Referer = "https://corporate.gulfinsurance.com/wps/PA_1_48OBVEWYOTCKAG08EIC13011OK/EE/UI/ee-door/service?screen=AddPolicyScreenCallCenter&sv.id=" + svId + "_1&_=1600000000000";
            request.Headers.Add("Pragma", "no-cache");
            WebResponse response2 = request.GetResponse();

            var headers = response2.Headers;
            var reader = new StreamReader(response2.GetResponseStream(), Encoding.GetEncoding("iso-8859-9"));
            string txtResp = reader.ReadToEnd();
            response2.Close();
        }
        /// <summary>
        /// Sends action 2 of the policy screen and copies any JSESSIONID from the reply into
        /// kukiler, so the following requests carry the updated session.
        /// </summary>
        private void PoliceEkraniAction2()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://corporate.gulfinsurance.com/wps/PA_1_5T3VBVEWYOTSMG08EI8C17011CL/EE/UI/ee-door/service?screen=AddPolicyScreenCallCenter&action=2&sv.id=" + svId);
            CookieContainer container = new CookieContainer();
            foreach (BeltaVik.CookieBilgisi cookieI in kukiler)
            {
                container.Add(new Uri("https://corporate.gulfinsurance.com/"), new Cookie(cookieI.Name, cookieI.Value));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new System.Net.NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = myProxy;
            }
            request.CookieContainer = container;
            request.Referer = acikPoliceUrl;
            request.Method = "GET";
            request.Accept = "image/jpeg, application/x-ms-application, image/gif, application/xaml+xml, image/pjpeg, application/x-ms-xbap, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, */*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; Trident/7.0; rv:11.0) like Gecko";
            request.Host = "corporate.gulfinsurance.com";
            request.Headers.Add("Pragma", "no-cache");
            WebResponse response2 = request.GetResponse();
            var headers = response2.Headers;
            // No encoding is given here, so StreamReader uses its default UTF-8 decoding, unlike
            // the ISO-8859-9 steps.
            var reader = new StreamReader(response2.GetResponseStream());
            var txtResp = reader.ReadToEnd();
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(txtResp);

            String header = response2.Headers.ToString() + System.Environment.NewLine + System.Environment.NewLine;
            Regex r = new Regex("JSESSIONID=.{1,100};", RegexOptions.IgnoreCase);
            // Same pattern as in login1; CookieEkle runs only when a match is found, so a reply
            // without a session header leaves the stored value unchanged.
            Match bulunan = r.Match(header);

            if (bulunan.Value != string.Empty)
            {
                String retCookie = bulunan.Value;
                CookieEkle(retCookie, request.Host);
            }

            response2.Close();

        }
        /// <summary>
        /// Repeats the action 2 request; it sends any session cookie the first call stored and
        /// again copies a new JSESSIONID from the reply if one arrives.
        /// </summary>
        private void PoliceEkraniAction2Tekrar()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://corporate.gulfinsurance.com/wps/PA_1_5T3VBVEWYOTSMG08EI8C17011CL/EE/UI/ee-door/service?screen=AddPolicyScreenCallCenter&action=2&sv.id=" + svId);
            CookieContainer container = new CookieContainer();
            foreach (BeltaVik.CookieBilgisi cookieI in kukiler)
            {
                container.Add(new Uri("https://corporate.gulfinsurance.com/"), new Cookie(cookieI.Name, cookieI.Value));
            }

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new System.Net.NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = myProxy;
            }

            request.CookieContainer = container;
            request.Referer = acikPoliceUrl;
            request.Method = "GET";
            request.Accept = "image/jpeg, application/x-ms-application, image/gif, application/xaml+xml, image/pjpeg, application/x-ms-xbap, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, */*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Win64; x64; Trident/7.0; rv:11.0) like Gecko";
            request.Host = "corporate.gulfinsurance.com";
            request.Headers.Add("Pragma", "no-cache");
            WebResponse response2 = request.GetResponse();
            var headers = response2.Headers;
            var reader = new StreamReader(response2.GetResponseStream());
            var txtResp = reader.ReadToEnd();

            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(txtResp);

            String header = response2.Headers.ToString() + System.Environment.NewLine + System.Environment.NewLine;
            // Same header scan as in PoliceEkraniAction2.
            Regex r = new Regex("JSESSIONID=.{1,100};", RegexOptions.IgnoreCase);
            Match bulunan = r.Match(header);

            if (bulunan.Value != string.Empty)
            {
                String retCookie = bulunan.Value;
                CookieEkle(retCookie, request.Host);
            }

            response2.Close();
        }
    }
}
