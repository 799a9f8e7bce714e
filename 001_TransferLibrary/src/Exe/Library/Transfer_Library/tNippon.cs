/*
 * Downloads policy documents from a remote web portal over HTTP and reports saved policies to a
 * policy web service, logging each step through the same service. pdftransfer drives the flow:
 * after the setup and login steps it runs Log1–Log5 to build the session, then, for each policy,
 * posts form data, polls until a download link appears, and saves the returned file as an
 * attachment. The steps share the fields naw, nav and nay, which carry tokens between requests,
 * and one step's URL often becomes the next step's Referer, so the calls must run in this order.
 * Saving to the pool runs asynchronously, and its completion handler updates the saved count and
 * the progress bar.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Linq;
using System.Data;
using System.ServiceModel;
using System.Globalization;
using System.Web;
using System.Collections.Generic;
using System.ServiceModel.Description;
using Microsoft.Office.Interop.Excel;
using System.Runtime.CompilerServices;
using TransferLibrary.ServicePolice;
using System.IO.Compression;
using BeltaVik;
using tbar;
using static TransferLibrary.Dosyalar;

namespace TransferLibrary
{
    public partial class tNippon
    {
        #region HavuzEkleMetodlari

        /// <summary>
        /// Logs the read and transfer counts, then sends cekilenPoliceler to the pool service
        /// asynchronously; the result arrives later in HavuzEkleSPCompleted, so this method returns
        /// before anything is saved.
        /// </summary>
        private void HavuzaKaydet()
        {
            LogEkle(IsOkunan.ToString() + Dil.Get(87) + IsTransfer.ToString() + Dil.Get(353), string.Empty);
            PoliceServiceClient servis = new PoliceServiceClient("PoliceService", epPolice);
            // The handler must be attached before the async call starts, or the completion would
            // go unobserved.
            servis.HavuzEkleSPCompleted += new EventHandler<HavuzEkleSPCompletedEventArgs>(HavuzEkleSPCompleted);
            servis.HavuzEkleSPAsync(perKullanici, perSifre, cekilenPoliceler);
        }
        /// <summary>
        /// Runs when the pool call finishes and updates IsKaydedilen, the progress bar and the log
        /// from the per-record Kaydedildi flags.
        /// </summary>
        private void HavuzEkleSPCompleted(object sender, HavuzEkleSPCompletedEventArgs e)
        {
            try
            {
                // Reading e.Result throws if the service call failed; the catch below turns that
                // into a log entry tagged with Dil.Get(332).
                List<PoliceSurrogate> list = e.Result;
                // An empty result list changes nothing and writes no log.
                if (list.Count() > 0)
                {
                    // The failure branch runs only when no record was saved. For example, 3 saved
                    // and 2 unsaved adds 3 to IsKaydedilen and writes no failure entry for the
                    // other 2.
                    if (list.Where(i => i.Kaydedildi == true).Count() > 0)
                    {
                        // IsKaydedilen accumulates across calls rather than being reset, and the
                        // progress bar advances once per successful call, not once per record.
                        IsKaydedilen += list.Where(i => i.Kaydedildi == true).Count();
                        barDurum.Durum++;
                        LogEkle(IsOkunan.ToString() + Dil.Get(87) + IsKaydedilen.ToString() + Dil.Get(354), string.Empty);
                    }
                    else if (list.Where(i => i.Kaydedildi == false).Count() > 0)
                        LogEkle(IsKaydedilen.ToString() + Dil.Get(87) + list.Where(i => i.Kaydedildi == false).Count().ToString() + Dil.Get(355), Dil.Get(332));
                }
            }
            catch (Exception ex)
            {
                LogEkle(ex.Message, Dil.Get(332));
            }
        }
        public partial class kuki
        {
            private string isimAlani;
            private string nmu;

            /// <summary>
            /// Plain get/set over isimAlani with no checks; null is stored as given.
            /// </summary>
            public string isim
            {
                get { return isimAlani; }
                set { isimAlani = value; }
            }
        }
        #endregion
        /// <summary>
        /// Builds a transfer-type log record, with c as the description and e as the definition,
        /// and sends it on a new client without waiting. No completion handler is attached, so a
        /// failed log write is never seen here.
        /// </summary>
        private void LogEkle(string c, string e)
        {
            PoliceLogSurregate log = new PoliceLogSurregate();
            log.TabloAdi = Dil.Get(331);
            log.FormAdi = SirketAdi;
            log.IslemTarihi = DateTime.Now;
            log.LogIslemTipiNo = PoliceLogIslemTipi.Transfer;
            log.LogAciklama = c;
            log.LogTanim = e;
            log.PerID = PerID;
            PoliceServiceClient servis2 = new PoliceServiceClient("PoliceService", epPolice);
            servis2.PoliceLogEkleAsync(perKullanici, perSifre, log);
        }
        /// <summary>
        /// Returns true only if the whole sequence runs and at least one entry in police has a
        /// non-empty PoliceNo. Any exception stops the remaining steps, sets log from Durum.Log(5),
        /// advances the progress bar and returns false.
        /// </summary>
        public bool pdftransfer()
        {
            bool status = false;
            try
            {
                // The order below matters: Log3 sets naw, which Log4, Log5 and every later request
                // place in their URLs, and each Log step's Referer repeats the URL of an earlier
                // request.
                HavuzEkle();
                Cok();
                Login1();
                Login2();
                Login3();
                Login4();
                Login5();
                Login6();
                Ana();
                Log1();
                Log2();
                Log3();
                Log4();
                Log5();
                // aktifPolice is shared state that Log23 reads when it builds the attachment, so
                // it must be set before the per-policy requests.
                foreach (PoliceSurrogate pol in police)
                {
                    aktifPolice = pol;
                    // Five form posts build the query for this policy from Dil fragments, the
                    // session token naw and the policy's product code, number and renewal number;
                    // their responses are not inspected.
                    Log20(Dil.Get(340) + naw + Dil.Get(344) + pol.UrunKodu + Dil.Get(343));
                    Log20(Dil.Get(340) + naw + Dil.Get(345) + pol.PoliceNo + Dil.Get(343));
                    Log20(Dil.Get(340) + naw + Dil.Get(346) + pol.YenilemeNo + Dil.Get(343));
                    Log20(Dil.Get(340) + naw + Dil.Get(347));
                    Log20(Dil.Get(342));
                    while (!Log38()) ;
                    Log21();
                    Log22();
                    Log23();
                }
                // Any one policy with a number is enough to count as success, even if other
                // downloads produced nothing.
                status = police.Where(i => !string.IsNullOrEmpty(i.PoliceNo)).Count() > 0;
            }
            catch (Exception ex)
            {
                log = Durum.Log(5);
                barDurum.Durum++;

            }
            return status;
        }
        /// <summary>
        /// Sends a GET to the login page and reads the body without keeping it, so the method
        /// matters only for the request it sends.
        /// </summary>
        void Log1()
        {
            HttpWebRequest i = (HttpWebRequest)WebRequest.Create("http://" + sfsYolu + "SFS/Login.asp");
            // A proxy is used when either flag is set, but credentials are attached only when
            // isProxySifreKullan is true; the second WebProxy argument bypasses the proxy for
            // local addresses.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy prx = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    prx.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                i.Proxy = prx;
            }
            // A new container is filled from kukiler on every request and scoped to the index.asp
            // URI. Cookies returned in a response land in this local container and are dropped
            // when the method returns.
            CookieContainer cookies = new CookieContainer();
            foreach (CookieBilgisi ck in kukiler)
                cookies.Add(new Uri("http://" + sfsYolu + "SFS/index.asp"), new System.Net.Cookie(ck.Name, ck.Value));
            i.CookieContainer = cookies;
            i.Method = "GET";
            i.Accept = "text/html, application/xhtml+xml, */*";
            i.Referer = "http://" + sfsYolu + "SFS/index.asp";
            i.UserAgent = "Nippon";
            i.Host = "yonetici.nipponsigorta.com.tr";
            // GetResponse throws WebException on an error status; nothing here catches it, so it
            // reaches pdftransfer and ends the whole transfer.
            WebResponse resp = i.GetResponse();
            string header = resp.Headers.ToString();
            string Lf = System.Environment.NewLine;
            string data = Lf;
            StreamReader read2 = new StreamReader(resp.GetResponseStream());
            string html = read2.ReadToEnd();
        }
        /// <summary>
        /// Same request setup as Log1, aimed at the login header page; the response is read and
        /// discarded.
        /// </summary>
        void Log2()
        {
            HttpWebRequest i = (HttpWebRequest)WebRequest.Create("http://" + sfsYolu + "SFS/Login_header.jsp");
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy prx = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    prx.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                i.Proxy = prx;
            }
            CookieContainer cookies = new CookieContainer();
            foreach (CookieBilgisi ck in kukiler)
                cookies.Add(new Uri("http://" + sfsYolu + "SFS/index.asp"), new System.Net.Cookie(ck.Name, ck.Value));
            i.CookieContainer = cookies;
            i.Method = "GET";
            i.Accept = "text/html, application/xhtml+xml, */*";
            i.Referer = "http://" + sfsYolu + "SFS/index.asp";
            i.UserAgent = "Nippon";
            i.Host = "yonetici.nipponsigorta.com.tr";
            WebResponse resp = i.GetResponse();
            string header = resp.Headers.ToString();
            string Lf = System.Environment.NewLine;
            string data = Lf;
            StreamReader read2 = new StreamReader(resp.GetResponseStream());
            string html = read2.ReadToEnd();
        }
        /// <summary>
        /// Builds the time-based nav token, calls the header page and extracts the session token
        /// naw from the response, which Log4, Log5 and every per-policy request need.
        /// </summary>
        void Log3()
        {
            DateTime application = System.DateTime.Now;
            var Year = application.Year;
            var Month = application.Month;
            var Day = application.Day;
            string Days;
            // Pads the day to two digits: day 7 gives "07", day 12 stays "12".
            if(application.Day>=10)
            Days = Convert.ToString(application.Day);
            else
            Days="0" + Convert.ToString(application.Day);

            // ToLongTimeString follows the current culture, unlike the two invariant date strings
            // below, so the time part of nav depends on the machine's settings.
            string Time = application.ToLongTimeString();
            DateTime date = new DateTime(Year, Month, Day);
            string dateAsString = date.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
            DateTime date1 = new DateTime(Year, Month, Day);
            string date2 = date1.ToString("D", CultureInfo.InvariantCulture);
            // nav joins the long date, the dd.MM.yyyy date, the padded day, the time and the year
            // with a fixed separator, then URL-encodes the result. Because it uses the current
            // second, two calls can produce different values.
            nav = HttpUtility.UrlEncode(date2 + "Xx7mXx7mp" + dateAsString + "Xx7mXx7mp" + Days + "Xx7mXx7mp" + Time + "Xx7mXx7mp" + Year);
            // This exact URL, including nav, is reused as Log4's Referer, so nav must not change
            // between Log3 and Log4.
            HttpWebRequest i = (HttpWebRequest)WebRequest.Create("http://" + sfsYolu + "SFS/header.jsp?javax.portlet.prp_" + "ef11df6ae8250387b7f99a0000a1b311545c4842d7638762f30a9e271e7148d3" + "Xx8Xx8Xx7B7cmVwb3J0ID1QT0xJQ0VfRkVDSCZyeGlkPWZtZjZlMzg0ZjlmNzkwNzZmYmM5ODY0Zi0xM2YyOTI1MzRmNS1YeDhYeDhYeDhYeDhYeDhYeDhYeDhGZjg3ZkxocHcmcG9saV9ubz1MNDQ3Jmp3dF9jb2RlPW51bGwmcGFyYW1ldGVycz1yekJwbCglMjdQT0xJQ0VfTk8lMkMlMjdKV1RfQ09ERSUyNyk=" + "Xx8Xx8aWQ=141" + nav);
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy prx = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    prx.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                i.Proxy = prx;
            }
            CookieContainer cookies = new CookieContainer();
            foreach (CookieBilgisi ck in kukiler)
                cookies.Add(new Uri("http://" + sfsYolu + "SFS/index.asp"), new System.Net.Cookie(ck.Name, ck.Value));
            i.CookieContainer = cookies;
            i.Method = "GET";
            i.Accept = "text/html, application/xhtml+xml, */*";
            i.UserAgent = "Nippon";
            i.Host = "yonetici.nipponsigorta.com.tr";
            WebResponse resp = i.GetResponse();
            string header = resp.Headers.ToString();
            string Lf = System.Environment.NewLine;
            string data = Lf;

            String responseString = new StreamReader(resp.GetResponseStream()).ReadToEnd();

            // naw is updated only when the marker is found beyond index 1; if it is missing or
            // appears at position 0 or 1, naw keeps its previous value.
            if (responseString.IndexOf("Cookie2=") > 1)
            {
                int end;
                int end2;
                // The token runs from 13 characters past the start of the marker up to the next
                // double quote. If no quote follows, IndexOf returns -1 and Substring throws.
                end = responseString.IndexOf("Cookie2=") + 13;
                end2 = responseString.IndexOf("\"", end);
                naw = responseString.Substring(end, end2 - end);
            }

        }
        /// <summary>
        /// Requests the first body page with naw and the Dil.Get(350) suffix. Its Referer repeats
        /// Log3's URL, so it relies on nav still holding the value Log3 built.
        /// </summary>
        void Log4()
        {
            HttpWebRequest i = (HttpWebRequest)WebRequest.Create("http://" + sfsYolu + "SFS/body_1.jsp?x=f577cc4137e5694f19fae9b789e979" + "Xx8Xx8Xx7Czz0=" + naw + Dil.Get(350));
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy prx = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    prx.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                i.Proxy = prx;
            }
            CookieContainer cookies = new CookieContainer();
            foreach (CookieBilgisi ck in kukiler)
                cookies.Add(new Uri("http://" + sfsYolu + "SFS/index.asp"), new System.Net.Cookie(ck.Name, ck.Value));
            i.CookieContainer = cookies;
            i.Method = "GET";
            i.Accept = "text/html, application/xhtml+xml, */*";
            i.UserAgent = "Nippon";
            i.Host = "yonetici.nipponsigorta.com.tr";
            i.Referer = "http://" + sfsYolu + "SFS/header.jsp?javax.portlet.prp_" + "ef11df6ae8250387b7f99a0000a1b311545c4842d7638762f30a9e271e7148d3" + "Xx8Xx8Xx7B7cmVwb3J0ID1QT0xJQ0VfRkVDSCZyeGlkPWZtZjZlMzg0ZjlmNzkwNzZmYmM5ODY0Zi0xM2YyOTI1MzRmNS1YeDhYeDhYeDhYeDhYeDhYeDhYeDhGZjg3ZkxocHcmcG9saV9ubz1MNDQ3Jmp3dF9jb2RlPW51bGwmcGFyYW1ldGVycz1yekJwbCglMjdQT0xJQ0VfTk8lMkMlMjdKV1RfQ09ERSUyNyk=" + "Xx8Xx8aWQ=141" + nav;
            WebResponse resp = i.GetResponse();
            string header = resp.Headers.ToString();
            string Lf = System.Environment.NewLine;
            string data = Lf;
            StreamReader read2 = new StreamReader(resp.GetResponseStream());
            string html = read2.ReadToEnd();
        }
        /// <summary>
        /// Requests the second body page; its Referer is exactly the URL Log4 requested.
        /// </summary>
        void Log5()
        {
            HttpWebRequest i = (HttpWebRequest)WebRequest.Create("http://" + sfsYolu + "SFS/body_2.jsp?x=476d1e264eaa6a5c465c11154fe852" + "Xx8Xx8Xx7Czz0=" + naw);
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy prx = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    prx.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                i.Proxy = prx;
            }
            CookieContainer cookies = new CookieContainer();
            foreach (CookieBilgisi ck in kukiler)
                cookies.Add(new Uri("http://" + sfsYolu + "SFS/index.asp"), new System.Net.Cookie(ck.Name, ck.Value));
            i.CookieContainer = cookies;
            i.Method = "GET";
            i.Accept = "text/html, application/xhtml+xml, */*";
            i.UserAgent = "Nippon";
            i.Host = "yonetici.nipponsigorta.com.tr";
            i.Referer = "http://" + sfsYolu + "SFS/body_1.jsp?x=f577cc4137e5694f19fae9b789e979" + "Xx8Xx8Xx7Czz0=" + naw + Dil.Get(350);
            WebResponse resp = i.GetResponse();
            string header = resp.Headers.ToString();
            string Lf = System.Environment.NewLine;
            string data = Lf;
            StreamReader read2 = new StreamReader(resp.GetResponseStream());
            string html = read2.ReadToEnd();
        }

        /// <summary>
        /// Posts l as a form body to the submenu controller and returns the response decoded as
        /// ISO-8859-1. pdftransfer ignores the returned text.
        /// </summary>
        string Log20(string l)
        {
            string appp = l;
            // ContentLength below comes from the UTF-8 byte count, not the character count, so a
            // body containing "ş" counts 2 bytes for that character.
            byte[] req = Encoding.UTF8.GetBytes(appp);
            HttpWebRequest t = (HttpWebRequest)WebRequest.Create("http://" + sfsYolu + "SFS/servlet/PortalSubMenuController?x=190aad811285c4ec7fe06228b0f927" + "Xx8Xx8Xx7Czz0=");
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy prx = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    prx.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                t.Proxy = prx;
            }
            CookieContainer cookies = new CookieContainer();
            foreach (CookieBilgisi ck in kukiler)
                cookies.Add(new Uri("http://" + sfsYolu + "SFS/index.asp"), new System.Net.Cookie(ck.Name, ck.Value));
            // With redirects off, a redirect response is returned as-is rather than followed, so
            // its body is what gets read.
            t.AllowAutoRedirect = false;
            t.Method = "POST";
            t.ContentLength = req.Length;
            t.CookieContainer = cookies;
            t.Referer = "http://" + sfsYolu + "SFS/body_1.jsp?x=f577cc4137e5694f19fae9b789e979" + "Xx8Xx8Xx7Czz0=" + naw + Dil.Get(350);
            t.Accept = "text/html, application/xhtml+xml, */*";
            t.UserAgent = "Nippon";
            t.ContentType = "application/x-www-form-urlencoded";
            t.Host = "yonetici.nipponsigorta.com.tr";
            t.Headers.Add("Pragma: no-cache");
            Stream s = t.GetRequestStream();
            s.Write(req, 0, req.Length);
            s.Close();
            WebResponse resp = t.GetResponse();
            WebHeaderCollection head = resp.Headers;
            Encoding encoding = Encoding.GetEncoding("iso-8859-1");
            StreamReader read2 = new StreamReader(resp.GetResponseStream(), encoding);
            string html = read2.ReadToEnd();

            // Callers that need the page get it only from this return value; nothing is stored in
            // fields.
            return html;
        }
        /// <summary>
        /// Rebuilds nav, requests the policy query page and returns true once that page contains
        /// the download-controller link. As a side effect it may set nay, which Log21 and Log23
        /// use.
        /// </summary>
        bool Log38()
        {
            DateTime application = System.DateTime.Now;
            var Year = application.Year;
            var Month = application.Month;
            var Day = application.Day;
            string Days;
            if(application.Day>=10)
            Days = Convert.ToString(application.Day);
            else
            Days="0" + Convert.ToString(application.Day);

            string Time = application.ToLongTimeString();
            DateTime date = new DateTime(Year, Month, Day);
            string dateAsString = date.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
            DateTime date1 = new DateTime(Year, Month, Day);
            string date2 = date1.ToString("D", CultureInfo.InvariantCulture);
            // A new nav is built on every poll, so each request in the while loop carries the
            // current time.
            nav = HttpUtility.UrlEncode(date2 + "Xx7mXx7mp" + dateAsString + "Xx7mXx7mp" + Days + "Xx7mXx7mp" + Time + "Xx7mXx7mp" + Year);
            HttpWebRequest kk = (HttpWebRequest)WebRequest.Create("http://" + sfsYolu + "SFS/servlet/PortalSubMenuController?x=190aad811285c4ec7fe06228b0f927" + "Xx8Xx8Xx7Czz0=" + naw + "Xx7CmXx7CmxXx5CXx7Czz0Xx5CXx28Xx29Xx7Cz=" + nav);
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy prx = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    prx.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                kk.Proxy = prx;
            }
            CookieContainer cookies = new CookieContainer();
            foreach (CookieBilgisi ck in kukiler)
                cookies.Add(new Uri("http://" + sfsYolu + "SFS/index.asp"), new System.Net.Cookie(ck.Name, ck.Value));

            kk.CookieContainer = cookies;
            kk.Referer = "http://" + sfsYolu + "SFS/body_1.jsp?x=f577cc4137e5694f19fae9b789e979" + "Xx8Xx8Xx7Czz0=" + naw + Dil.Get(350);
            kk.Method = "GET";
            kk.Accept = "text/html, application/xhtml+xml, */*";
            kk.UserAgent = "Nippon";
            kk.Host = "yonetici.nipponsigorta.com.tr";
            kk.Headers.Add("Accept-Language: tr-TR,en-US;q=0.7,en;q=0.3");
            kk.Headers.Add("Pragma: no-cache");
            WebResponse resp = kk.GetResponse();
            string header = resp.Headers.ToString();
            string Lf = System.Environment.NewLine;
            string data = Lf;
            var html = new StreamReader(resp.GetResponseStream()).ReadToEnd();
            // A link found at any index, including 0, counts as ready.
            bool isuc = html.IndexOf("/SFS/OutPutController?scmd=download")>-1;
            // nay is taken only when this marker appears after index 0; otherwise it keeps the
            // value from an earlier policy or poll.
            if (html.IndexOf("UretimSayisi = 0") > 0)
            {
                // The three offsets are chained: end2 searches from end and end3 from end2. For
                // example, if the second marker starts at 100 and the third at 200, then end2 is
                // 103, end3 is 203, and nay is the 100 characters in between. A missing marker
                // makes IndexOf return -1 and can throw in Substring.
                int end = html.IndexOf(Dil.Get(349)) + 13;
                int end2 = html.IndexOf("guncelpolice') - w23", end) + 3;
                int end3 = html.IndexOf("UretimSayisi = 0", end2) + 3;
                nay = html.Substring(end2, end3 - end2);
            }
            // The return value depends only on the download link, not on whether nay was
            // extracted.
            return isuc;
        }
        /// <summary>
        /// Rebuilds nav and sends a GET carrying naw, nay and nav; the response is read and
        /// discarded. Log22 uses this exact URL as its Referer.
        /// </summary>
        void Log21()
        {
            DateTime application = System.DateTime.Now;
            var Year = application.Year;
            var Month = application.Month;
            var Day = application.Day;
            string Days;
            if(application.Day>=10)
            Days = Convert.ToString(application.Day);
            else
            Days="0" + Convert.ToString(application.Day);

            string Time = application.ToLongTimeString();
            DateTime date = new DateTime(Year, Month, Day);
            string dateAsString = date.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
            DateTime date1 = new DateTime(Year, Month, Day);
            string date2 = date1.ToString("D", CultureInfo.InvariantCulture);
            nav = HttpUtility.UrlEncode(date2 + "Xx7mXx7mp" + dateAsString + "Xx7mXx7mp" + Days + "Xx7mXx7mp" + Time + "Xx7mXx7mp" + Year);
            // nav appears twice in the query, both times with the value built just above.
            HttpWebRequest i = (HttpWebRequest)WebRequest.Create("http://" + sfsYolu + "SFService/sfsteklif?x=30ff59dc67a8446ebd19f51a91f1c3" + "Xx8Xx8Xx7Czz0=" + naw + "Xx7Cz=" + nay + "Xx7Cxe92f34014b134ce7bae2de84ea67ca85x="+nav+"Xx7Cx=" + nav);
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy prx = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    prx.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                i.Proxy = prx;
            }
            CookieContainer cookies = new CookieContainer();
            foreach (CookieBilgisi ck in kukiler)
                cookies.Add(new Uri("http://" + sfsYolu + "SFS/index.asp"), new System.Net.Cookie(ck.Name, ck.Value));
            i.CookieContainer = cookies;
            i.Method = "GET";
            i.Accept = "text/html, application/xhtml+xml, */*";
            i.UserAgent = "Nippon";
            i.Host = "yonetici.nipponsigorta.com.tr";
            WebResponse resp = i.GetResponse();
            string header = resp.Headers.ToString();
            string Lf = System.Environment.NewLine;
            string data = Lf;
            StreamReader read2 = new StreamReader(resp.GetResponseStream());
            string html = read2.ReadToEnd();

        }
        /// <summary>
        /// Posts a fixed form made of Dil fragments around naw. Unlike Log21 and Log23 it does not
        /// rebuild nav, so its Referer matches the URL Log21 just requested.
        /// </summary>
        void Log22()
        {
            string appp = Dil.Get(340) + naw + Dil.Get(348);
            byte[] req = Encoding.UTF8.GetBytes(appp);
            HttpWebRequest t = (HttpWebRequest)WebRequest.Create("http://" + sfsYolu + "SFS/servlet/PortalSubMenuController?x=190aad811285c4ec7fe06228b0f927" + "Xx8Xx8Xx7Czz0=");
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy prx = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    prx.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                t.Proxy = prx;
            }
            CookieContainer cookies = new CookieContainer();
            foreach (CookieBilgisi ck in kukiler)
                cookies.Add(new Uri("http://" + sfsYolu + "SFS/index.asp"), new System.Net.Cookie(ck.Name, ck.Value));
            t.AllowAutoRedirect = false;
            t.Method = "POST";
            t.ContentLength = req.Length;
            t.CookieContainer = cookies;
            t.Referer = "http://" + sfsYolu + "SFService/sfsteklif?x=30ff59dc67a8446ebd19f51a91f1c3" + "Xx8Xx8Xx7Czz0=" + naw + "Xx7Cz=" + nay + "Xx7Cxe92f34014b134ce7bae2de84ea67ca85x=" + nav + "Xx7Cx=" + nav;
            t.Accept = "text/html, application/xhtml+xml, */*";
            t.UserAgent = "Nippon";
            t.ContentType = "application/x-www-form-urlencoded";
            t.Host = "yonetici.nipponsigorta.com.tr";
            t.Headers.Add("Pragma: no-cache");
            Stream s = t.GetRequestStream();
            s.Write(req, 0, req.Length);
            s.Close();
            WebResponse resp = t.GetResponse();
            WebHeaderCollection head = resp.Headers;
            Encoding encoding = Encoding.GetEncoding("iso-8859-1");
            StreamReader read2 = new StreamReader(resp.GetResponseStream(), encoding);
            string html = read2.ReadToEnd();
        }
        /// <summary>
        /// Downloads the policy file named by nay into the temp folder, then reads it back and adds
        /// it to ekler as an attachment of aktifPolice. Any failure inside the try block is
        /// discarded, so that policy gets no attachment and no log entry.
        /// </summary>
        void Log23()
        {
            Stream o;

            DateTime application = System.DateTime.Now;
            var Year = application.Year;
            var Month = application.Month;
            var Day = application.Day;
            string Days;
            if(application.Day>=10)
            Days = Convert.ToString(application.Day);
            else
            Days="0" + Convert.ToString(application.Day);

            string Time = application.ToLongTimeString();
            DateTime date = new DateTime(Year, Month, Day);
            string dateAsString = date.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
            DateTime date1 = new DateTime(Year, Month, Day);
            string date2 = date1.ToString("D", CultureInfo.InvariantCulture);
            nav = HttpUtility.UrlEncode(date2 + "Xx7mXx7mp" + dateAsString + "Xx7mXx7mp" + Days + "Xx7mXx7mp" + Time + "Xx7mXx7mp" + Year);
            // The download URL carries naw and nay; nav is rebuilt above and used only in the
            // Referer.
            HttpWebRequest kk = (HttpWebRequest)WebRequest.Create("http://" + sfsYolu + "SFS/DownloadServlet?x=" + "Xx7C" + naw + "Xx7Cz=" + nay + "Xx7Cz|=segitimdokuman/jump.jsp");
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy prx = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    prx.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                kk.Proxy = prx;
            }
            CookieContainer cookies = new CookieContainer();

            foreach (CookieBilgisi ck in kukiler)
                cookies.Add(new Uri("http://" + sfsYolu + "SFS/index.asp"), new System.Net.Cookie(ck.Name, ck.Value));

            kk.CookieContainer = cookies;
            kk.Method = "GET";
            kk.Accept = "text/html, application/xhtml+xml, */*";
            kk.UserAgent = "Nippon";
            kk.Host = "yonetici.nipponsigorta.com.tr";
            kk.Referer = "http://" + sfsYolu + "SFService/sfsteklif?x=30ff59dc67a8446ebd19f51a91f1c3" + "Xx8Xx8Xx7Czz0=" + naw + "Xx7Cz=" + nay + "Xx7Cxe92f34014b134ce7bae2de84ea67ca85x=" + nav + "Xx7Cx=" + nav;

            WebResponse resp = kk.GetResponse();
            string header = resp.Headers.ToString();
            string Lf = System.Environment.NewLine;
            string data = Lf;
            o = resp.GetResponseStream();
            var sr = new StreamReader(o);
            try
            {
                // The file name is the part of nay from "POLfilename" up to, but not including,
                // "&showApp". For example, "...POLfilename=123&showApp..." gives
                // "POLfilename=123". If either marker is missing, the index is -1 and Substring
                // throws into the empty catch.
                var a = nay.IndexOf("POLfilename");
                var b = nay.IndexOf("&showApp");
                // Path.Combine with a single element returns that element, so this is the temp
                // path plus a backslash, the extracted name and ".zip".
                string dosyaYolu = System.IO.Path.Combine(new string[]
                {
                    System.IO.Path.GetTempPath()
                }) + "\\" + nay.Substring(a, b - a) + ".zip";
                // The temp folder gets a trailing separator so that the prefix check below cannot
                // match a sibling folder whose name only starts with the same text.
                string tempKlasor = System.IO.Path.GetFullPath(System.IO.Path.GetTempPath());
                if (!tempKlasor.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                    tempKlasor += System.IO.Path.DirectorySeparatorChar;
                // If the resolved path leaves the temp folder, for example because the name
                // contains "..\", the method returns quietly without saving or attaching anything.
                if (!System.IO.Path.GetFullPath(dosyaYolu).StartsWith(tempKlasor, StringComparison.OrdinalIgnoreCase))
                    return;
                // nay is overwritten with the local file path here, so it no longer holds the page
                // fragment; Log38 must extract it again for the next policy.
                nay = dosyaYolu;
                // The response stream goes to CopyStreamFile together with the target path; the
                // file is then read back from disk below.
                CopyStreamFile(o, nay);
                aktifPolice.Dokuman = nay;
                // The attachment copies its identifiers from aktifPolice, so it belongs to the
                // policy pdftransfer set for this loop pass.
                PoliceEklerSurregate ee = new PoliceEklerSurregate();
                ee.PoliceID = aktifPolice.PolId;
                ee.Aciklama = nay;
                ee.PoliceNo = aktifPolice.PoliceNo;
                ee.ZeyilNo = aktifPolice.ZeyilNo;
                ee.MusID = aktifPolice.MusID;
                // The whole file is read into memory; the cast to int limits this to files below 2
                // GB.
                FileStream fs = new FileStream(nay, System.IO.FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fs);
                byte[] byt = br.ReadBytes((int)fs.Length);
                br.Close();
                fs.Close();
                ee.Dosya = byt;
                ee.DosyaAdi = System.IO.Path.GetFileName(nay);
                ee.DosyaUzanti = System.IO.Path.GetExtension(nay);
                // ekler grows by one attachment per successful download.
                ekler.Add(ee);

            }
            catch
            {
            }
        }
    }
}
