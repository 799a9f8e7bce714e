/*
 * Drives the portal's agent web pages with HttpWebRequest to fetch policy PDFs and update policy
 * records. pdftransfer chains login, navigation and form posts, then for each entry in police it
 * posts the policy and renewal numbers, scrapes a form value, and downloads the PDF into ekler.
 * Every request rebuilds its cookie jar from the shared kukiler list and applies the same optional
 * proxy. Later calls depend on values earlier calls leave in fields: pjd (read from a page), pjj
 * (read from headers or page HTML) and link2 (a time-based query string), so the call order
 * matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using tbar;
using BeltaVik;
using TransferLibrary.ServicePolice;
using System.Net;
using HtmlAgilityPack;
using System.Text.RegularExpressions;
using System.IO;
using System.Globalization;
using System.Web;

namespace TransferLibrary
{
    public partial class tSompoJapan
    {
        /// <summary>
        /// Downloads an export as a PDF named by pjj and saves it under the temp folder. Returns
        /// the saved path, or an empty string if any step throws, including the copy, because
        /// dosyaAdi is only set after CopyStreamFile returns.
        /// </summary>
        public string TahsilatRaporKaydet()
        {
            HttpWebRequest Istek;
            string dosyaAdi = string.Empty;
            // pjj is read here before this method overwrites it from the response headers, so it
            // must already hold the export name set by an earlier step.
            Istek = (HttpWebRequest)WebRequest.Create("https://ap.sompojapan.com.tr:2018/export?filename=" + pjj + "&ext=pdf&i=1&f=1&p=0");
            CookieContainer cerezler = new CookieContainer();
            // Copies each shared cookie into a fresh container scoped to the portal's port-2018
            // address; nothing received in this response is written back to kukiler.
            foreach (var cerez in kukiler) cerezler.Add(new Uri("https://ap.sompojapan.com.tr:2018"), new Cookie(cerez.Name, cerez.Value));

            // A proxy is used when either flag is on; credentials are attached only when the
            // password flag is set, and bypassOnLocal is true.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan) myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                Istek.Proxy = myProxy;
            }
            // Lets the runtime inflate gzip or deflate bodies, so the saved file holds decoded
            // bytes.
            Istek.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;

            Istek.CookieContainer = cerezler;
            Istek.Method = WebRequestMethods.Http.Get;
            Istek.Accept = "*/*";
            Istek.UserAgent = "ReguBot/1.0";
            Istek.Host = "ap.sompojapan.com.tr:2018";
            Istek.Headers.Add("Accept-Encoding: gzip, deflate");
            Istek.Headers.Add("Accept-Language: tr-TR,tr;q=0.9,en-US;q=0.8,en;q=0.7");

            try
            {
                HttpWebResponse response = (HttpWebResponse)Istek.GetResponse();
                WebHeaderCollection myWebHeaderCollection = response.Headers;
                Stream dosya = response.GetResponseStream();

                // Headers are flattened to text with a trailing blank line so the regex below can
                // anchor on the CRLF that ends each header line.
                String responseHeader = myWebHeaderCollection.ToString() + Environment.NewLine + Environment.NewLine;
                // Finds the first header text starting at "form=" and running to the end of its
                // line.
                Regex r = new Regex(@"form=.* *?\r\n", RegexOptions.IgnoreCase);
                Match m = r.Match(responseHeader);
                if (m.Success)
                {
                    // Drops the first nine characters of the match, then strips the line break and
                    // spaces; when there is no match, pjj keeps its previous value.
                    pjj = m.Value.Substring(9);
                    pjj = pjj.Replace("\r\n", string.Empty).Trim();
                }

                // The temp path and pjj are joined by plain concatenation before Path.Combine, so
                // pjj is used as a bare file name directly after the temp folder's trailing
                // separator.
                CopyStreamFile(dosya, Path.Combine(Path.GetTempPath() + pjj));
                dosyaAdi = Path.Combine(Path.GetTempPath() + pjj);
            }
            catch { }

            return dosyaAdi;
        }
        /// <summary>
        /// Runs the full PDF-fetch sequence: four login steps, three page visits that set up pjd
        /// and link2, two policy-page loads, then one pass per entry in police. Returns true only
        /// if police holds at least one entry whose UrunKodu is not "0350"; any exception logs
        /// status 5, advances the progress counter once and returns false.
        /// </summary>
        public bool pdftransfer()
        {
            bool sonuc = false;
            try
            {
                loginSFS();
                loginSFS1();
                loginSFS2();
                loginSFS3();
                detayGetir();
                giris();
                Gotoyaz();
                policeekleriGetir();
                poleDetayyaSifi();
                // p is set first because pdfIste reads it when building the attachment for this
                // policy.
                foreach (var poleleveek in police)
                {
                    p = poleleveek;
                    // Five posts to the same handler: an empty message, the policy number and the
                    // renewal number each followed by '#', another empty message, then a bare
                    // session value; the replies are not read.
                    veriGonder("sessionid=" + pjd + "&message=");
                    veriGonder("sessionid=" + pjd + "&message=" + poleleveek.PoliceNo + "#");
                    veriGonder("sessionid=" + pjd + "&message=" + poleleveek.YenilemeNo + "#");
                    veriGonder("sessionid=" + pjd + "&message=");
                    veriGonder("sessionid=+");
                    // polGoster returns true when the page contains the login-link marker, which
                    // ends the whole loop, so later policies are skipped too; otherwise it has
                    // refreshed pjj for the next three calls.
                    if (polGoster())
                    {
                        break;
                    }
                    cikisDonusum();
                    veriGonder2();
                    pdfIste();
                }
                // Counted over the whole police list, whether or not the loop finished or broke
                // early.
                sonuc = police.Where(x => x.UrunKodu != "0350").Count() > 0;
            }
            catch (Exception)
            {
                // Only reached on an exception; the result stays false.
                log = Durum.Log(5);
                barDurum.Durum++;
            }
            return sonuc;
        }
        /// <summary>
        /// Loads the portal's policy detail frame with the shared cookies and reads the response to
        /// its end; nothing from the reply is kept, and the call throws on any HTTP error status.
        /// </summary>
        private void detayGetir()
        {
            HttpWebRequest Istek = (HttpWebRequest)WebRequest.Create("https://ap.sompojapan.com.tr:2018/SP.AP2.PRP/PRP_P_W_UNDT.aspx?LastForm=SP.AP2.ACNT.ACNT_W_PNSR.aspx&KeepMenu=1");
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);

                Istek.Proxy = myProxy;
            }
            CookieContainer cerezler = new CookieContainer();
            foreach (var cerez in kukiler) cerezler.Add(new Uri("https://ap.sompojapan.com.tr:2018"), new Cookie(cerez.Name, cerez.Value));
            Istek.CookieContainer = cerezler;
            Istek.Method = WebRequestMethods.Http.Get;
            Istek.Accept = "*/*";
            Istek.Referer = "https://ap.sompojapan.com.tr:2018";
            Istek.UserAgent = "ReguBot/1.0";
            Istek.Host = "ap.sompojapan.com.tr:2018";
            WebResponse response = Istek.GetResponse();
            string h = response.Headers.ToString();
            string zxc = Environment.NewLine;
            string asss = Environment.NewLine;
            string html2 = new StreamReader(response.GetResponseStream()).ReadToEnd();
        }

        /// <summary>
        /// Same kind of GET as detayGetir but against the port-2443 address; the body is read and
        /// nothing from it is kept.
        /// </summary>
        private void giris()
        {
            HttpWebRequest Istek = (HttpWebRequest)WebRequest.Create("https://ap.sompojapan.com.tr:2443/SP.AP2.IND.IND_W_CM_ST.aspx");
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan) myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                Istek.Proxy = myProxy;
            }
            CookieContainer cerezler = new CookieContainer();
            foreach (var cerez in kukiler) cerezler.Add(new Uri("https://ap.sompojapan.com.tr:2018"), new Cookie(cerez.Name, cerez.Value));
            Istek.CookieContainer = cerezler;
            Istek.Method = WebRequestMethods.Http.Get;
            Istek.Accept = "*/*";
            Istek.Referer = "https://ap.sompojapan.com.tr:2018";
            Istek.UserAgent = "ReguBot/1.0";
            Istek.Host = "ap.sompojapan.com.tr:2018";
            WebResponse response = Istek.GetResponse();
            string h = response.Headers.ToString();
            string z = Environment.NewLine;
            string a = Environment.NewLine;
            string html = new StreamReader(response.GetResponseStream()).ReadToEnd();
        }
        /// <summary>
        /// Builds the time-stamped link2 value, loads the main frame with it, and scrapes pjd from
        /// the returned HTML.
        /// </summary>
        private void Gotoyaz()
        {
            DateTime d = DateTime.Now;
            int yil = d.Year;
            int ay = d.Month;
            int gun = d.Day;
            // Two-digit day: day 7 gives "07", day 12 gives "12".
            string n = d.Day >= 10 ? d.Day.ToString() : "0" + d.Day.ToString();
            // The long time string follows the current thread culture, so separators and any AM/PM
            // suffix vary by machine settings.
            String timeLocalShort = d.ToLongTimeString();
            DateTime myDate = new DateTime(yil, ay, gun);
            string date = myDate.ToString("ddMMyyyy", CultureInfo.InvariantCulture);
            DateTime myDatee = new DateTime(yil, ay, gun);
            string datee = myDatee.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            // Joins yyyyMMdd, ddMMyyyy, two-digit day, long time and year with '#', then
            // URL-encodes the whole string, so each '#' becomes %23 and a space becomes '+'.
            // polGoster, cikisDonusum and pdfIste rebuild link2 the same way from the clock at
            // their own call time.
            link2 = HttpUtility.UrlEncode(datee + "#" + date + "#" + n + "#" + timeLocalShort + "#" + yil.ToString());
            HttpWebRequest Istek = (HttpWebRequest)WebRequest.Create("https://ap.sompojapan.com.tr:2018/SP.AP2.PRP.PRP_P_W_UNDT.aspx?framepath=%2FSP.AP2%2FMap_ANA%2FANA_ACENT_MAIN_FRAME.aspx?timers=" + link2);
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);

                Istek.Proxy = myProxy;
            }
            CookieContainer cerezler = new CookieContainer();
            foreach (var cerez in kukiler) cerezler.Add(new Uri("https://ap.sompojapan.com.tr:2018"), new Cookie(cerez.Name, cerez.Value));
            Istek.CookieContainer = cerezler;
            Istek.Method = WebRequestMethods.Http.Get;
            Istek.Accept = "*/*";
            Istek.UserAgent = "ReguBot/1.0";
            Istek.Host = "ap.sompojapan.com.tr:2018";
            WebResponse response = Istek.GetResponse();
            string h = response.Headers.ToString();
            string zxc = Environment.NewLine;
            string asss = Environment.NewLine;
            string html = new StreamReader(response.GetResponseStream()).ReadToEnd();

            // The marker must be found at index 2 or later; otherwise pjd keeps whatever value it
            // had before.
            if (html.IndexOf("timerurl=javascript") > 1)
            {
                // The value starts 13 characters after the start of the marker and runs up to the
                // next double quote.
                int start_pos = html.IndexOf("timerurl=javascript") + 13;
                int end_pos = html.IndexOf("\"", start_pos);
                pjd = html.Substring(start_pos, end_pos - start_pos);
            }
        }
        /// <summary>
        /// Opens the policy-list page with PlyAdd=0 for the session in pjd; it needs the link2
        /// value that Gotoyaz left, which is sent in the Referer.
        /// </summary>
        private void policeekleriGetir()
        {
            HttpWebRequest Istek = (HttpWebRequest)WebRequest.Create("https://ap.sompojapan.com.tr:2443/SP.AP2.ACNT.ACNT_P_W_PNDT.aspx?session=" + pjd + "&PlyAdd=0");
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);

                Istek.Proxy = myProxy;
            }
            CookieContainer cerezler = new CookieContainer();
            foreach (var cerez in kukiler) cerezler.Add(new Uri("https://ap.sompojapan.com.tr:2018"), new Cookie(cerez.Name, cerez.Value));
            Istek.CookieContainer = cerezler;
            Istek.Method = WebRequestMethods.Http.Get;
            Istek.Accept = "*/*";
            Istek.UserAgent = "ReguBot/1.0";
            Istek.Host = "ap.sompojapan.com.tr:2018";
            // The Referer repeats the main-frame address built in Gotoyaz.
            Istek.Referer = "https://ap.sompojapan.com.tr:2018/SP.AP2.PRP.PRP_P_W_UNDT.aspx?framepath=%2FSP.AP2%2FMap_ANA%2FANA_ACENT_MAIN_FRAME.aspx?timers=" + link2;
            WebResponse response = Istek.GetResponse();
            string h = response.Headers.ToString();
            string zxc = Environment.NewLine;
            string asss = Environment.NewLine;
            string html2 = new StreamReader(response.GetResponseStream()).ReadToEnd();
        }
        /// <summary>
        /// Opens the same policy page without PlyAdd, giving the page opened by policeekleriGetir
        /// as the Referer; nothing from the reply is kept.
        /// </summary>
        private void poleDetayyaSifi()
        {
            HttpWebRequest Istek = (HttpWebRequest)WebRequest.Create("https://ap.sompojapan.com.tr:2443/SP.AP2.ACNT.ACNT_P_W_PNDT.aspx?session=" + pjd);
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);

                Istek.Proxy = myProxy;
            }
            CookieContainer cerezler = new CookieContainer();
            foreach (var cerez in kukiler) cerezler.Add(new Uri("https://ap.sompojapan.com.tr:2018"), new Cookie(cerez.Name, cerez.Value));
            Istek.CookieContainer = cerezler;
            Istek.Method = WebRequestMethods.Http.Get;
            Istek.Accept = "*/*";
            Istek.UserAgent = "ReguBot/1.0";
            Istek.Host = "ap.sompojapan.com.tr:2018";
            Istek.Referer = "https://ap.sompojapan.com.tr:2443/SP.AP2.ACNT.ACNT_P_W_PNDT.aspx?session=" + pjd + "&PlyAdd=0";
            WebResponse response = Istek.GetResponse();
            string h = response.Headers.ToString();
            string zxc = Environment.NewLine;
            string asss = Environment.NewLine;
            string html2 = new StreamReader(response.GetResponseStream()).ReadToEnd();
        }
        /// <summary>
        /// Posts the given string as a form body, UTF-8 encoded, to the proposal handler and
        /// returns the reply text. The caller must already have URL-encoded any values inside it.
        /// </summary>
        private string veriGonder(string xx)
        {
            var postData = xx;
            byte[] data = Encoding.UTF8.GetBytes(postData);
            HttpWebRequest Istek = (HttpWebRequest)WebRequest.Create("https://ap.sompojapan.com.tr:2018/SP.AP2/SP.AP2.PRP/PRP_P_W_UNDT_DB.aspx");
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);

                Istek.Proxy = myProxy;
            }
            CookieContainer cerezler = new CookieContainer();
            foreach (var cerez in kukiler) cerezler.Add(new Uri("https://ap.sompojapan.com.tr:2018"), new Cookie(cerez.Name, cerez.Value));
            // Redirects are not followed, so a redirect comes back as the response itself and its
            // body is what gets returned.
            Istek.AllowAutoRedirect = false;
            Istek.Method = WebRequestMethods.Http.Post;
            Istek.ContentLength = data.Length;
            Istek.CookieContainer = cerezler;
            Istek.Referer = "https://ap.sompojapan.com.tr:2443/SP.AP2.ACNT.ACNT_P_W_PNDT.aspx?session=" + pjd + "&PlyAdd=0";
            Istek.Accept = "*/*";
            Istek.UserAgent = "ReguBot/1.0";
            Istek.ContentType = "application/x-www-form-urlencoded";
            Istek.Host = "ap.sompojapan.com.tr:2018";
            Istek.Headers.Add("Accept-Language: en-US;q=0.5,en;q=0.3");
            Stream stream1 = Istek.GetRequestStream();
            stream1.Write(data, 0, data.Length);
            stream1.Close();
            var response = Istek.GetResponse();
            var cerezler2 = response.Headers;
            // The reply is decoded as ISO-8859-9 (Latin-5) rather than the UTF-8 used for the
            // request body.
            return new StreamReader(response.GetResponseStream(), Encoding.GetEncoding("ISO-8859-9")).ReadToEnd();
        }

        /// <summary>
        /// Loads the policy display page for pjd with a fresh link2. It returns whether the page
        /// carries the login-link marker and, when a form action with "?compid" is present,
        /// refreshes pjj from it.
        /// </summary>
        private bool polGoster()
        {
            DateTime d = DateTime.Now;
            int yil = d.Year;
            int ay = d.Month;
            int gun = d.Day;
            string n = d.Day >= 10 ? d.Day.ToString() : "0" + d.Day.ToString();
            String timeLocalShort = d.ToLongTimeString();
            DateTime myDate = new DateTime(yil, ay, gun);
            string date = myDate.ToString("ddMMyyyy", CultureInfo.InvariantCulture);
            DateTime myDatee = new DateTime(yil, ay, gun);
            string datee = myDatee.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            // Overwrites link2; later requests in this pass use this new value in their URLs and
            // Referers.
            link2 = HttpUtility.UrlEncode(datee + "#" + date + "#" + n + "#" + timeLocalShort + "#" + yil.ToString());
            HttpWebRequest Istek = (HttpWebRequest)WebRequest.Create("https://ap.sompojapan.com.tr:2018/SP.AP2.ACNT/ACNT_W_PNDT.aspx?session=" + pjd + "&t=" + link2);
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);

                Istek.Proxy = myProxy;
            }
            CookieContainer cerezler = new CookieContainer();
            foreach (var cerez in kukiler) cerezler.Add(new Uri("https://ap.sompojapan.com.tr:2018"), new Cookie(cerez.Name, cerez.Value));
            Istek.CookieContainer = cerezler;
            Istek.Method = WebRequestMethods.Http.Get;
            Istek.Accept = "*/*";
            Istek.UserAgent = "ReguBot/1.0";
            Istek.Host = "ap.sompojapan.com.tr:2018";
            Istek.Referer = "https://ap.sompojapan.com.tr:2443/SP.AP2.ACNT.ACNT_P_W_PNDT.aspx?session=" + pjd + "&PlyAdd=0";
            Istek.Headers.Add("Accept-Language: en-US;q=0.5,en;q=0.3");
            WebResponse response = Istek.GetResponse();
            string h = response.Headers.ToString();
            string zxc = Environment.NewLine;
            string asss = Environment.NewLine;
            string html = new StreamReader(response.GetResponseStream()).ReadToEnd();
            // Any occurrence at all, at index 0 or later, counts as found.
            var loginmi = html.IndexOf("SP.OTP.WebController.SESSION_PrepareLoginLinkMenu") > -1;
            // Both markers must exist, and "?compid" is searched only after the form action, so an
            // earlier "?compid" elsewhere is not picked up.
            if (html.IndexOf("form action=") > -1 && html.IndexOf("?compid", html.IndexOf("form action=")) > -1)
            {
                // start_pos only locates the form action; the slice taken starts three characters
                // into the "?compid" marker and ends three characters past the next double quote.
                int start_pos = html.IndexOf("form action=") + 13;
                int end_pos = html.IndexOf("?compid", start_pos) + 3;
                int end_pos3 = html.IndexOf("\"", end_pos) + 3;
                pjj = html.Substring(end_pos, end_pos3 - end_pos);
            }
            return loginmi;
        }

        /// <summary>
        /// Opens the proposal page with a ControlSession call in the query that carries pjd and
        /// pjj. The fresh link2 is used as both the t and actiontype values.
        /// </summary>
        private void cikisDonusum()
        {
            DateTime d = DateTime.Now;
            int yil = d.Year;
            int ay = d.Month;
            int gun = d.Day;
            string n = d.Day >= 10 ? d.Day.ToString() : "0" + d.Day.ToString();
            String timeLocalShort = d.ToLongTimeString();
            DateTime myDate = new DateTime(yil, ay, gun);
            string date = myDate.ToString("ddMMyyyy", CultureInfo.InvariantCulture);
            DateTime myDatee = new DateTime(yil, ay, gun);
            string datee = myDatee.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            link2 = HttpUtility.UrlEncode(datee + "#" + date + "#" + n + "#" + timeLocalShort + "#" + yil.ToString());
            // The query is built by plain concatenation, so pjd and pjj go into it unencoded; the
            // t value appears inside the form value after a '?'.
            HttpWebRequest Istek = (HttpWebRequest)WebRequest.Create("https://ap.sompojapan.com.tr:2443/SP.AP2.PRP.PRP_P_W_UNDT.aspx?timerurl=javascript:ControlSession('proposal','goto.detail','" + pjd + "');&form=" + pjj + "?t=" + link2 + "&actiontype=" + link2);
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);

                Istek.Proxy = myProxy;
            }
            CookieContainer cerezler = new CookieContainer();
            foreach (var cerez in kukiler) cerezler.Add(new Uri("https://ap.sompojapan.com.tr:2018"), new Cookie(cerez.Name, cerez.Value));
            Istek.CookieContainer = cerezler;
            Istek.Method = WebRequestMethods.Http.Get;
            Istek.Accept = "*/*";
            Istek.UserAgent = "ReguBot/1.0";
            Istek.Host = "ap.sompojapan.com.tr:2018";
            WebResponse response = Istek.GetResponse();
            string h = response.Headers.ToString();
            string zxc = Environment.NewLine;
            string asss = Environment.NewLine;
            string html2 = new StreamReader(response.GetResponseStream()).ReadToEnd();
        }

        /// <summary>
        /// Posts one empty message for the session in pjd, giving the page built by cikisDonusum as
        /// the Referer; the reply is read and dropped.
        /// </summary>
        private void veriGonder2()
        {
            var postData = "sessionid=" + pjd + "&message=";
            byte[] data = Encoding.UTF8.GetBytes(postData);
            HttpWebRequest Istek = (HttpWebRequest)WebRequest.Create("https://ap.sompojapan.com.tr:2018/SP.AP2/SP.AP2.PRP/PRP_P_W_UNDT_DB.aspx");
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);

                Istek.Proxy = myProxy;
            }
            CookieContainer cerezler = new CookieContainer();
            foreach (var cerez in kukiler) cerezler.Add(new Uri("https://ap.sompojapan.com.tr:2018"), new Cookie(cerez.Name, cerez.Value));
            Istek.AllowAutoRedirect = false;
            Istek.Method = WebRequestMethods.Http.Post;
            Istek.ContentLength = data.Length;
            Istek.CookieContainer = cerezler;
            Istek.Referer = "https://ap.sompojapan.com.tr:2443/SP.AP2.PRP.PRP_P_W_UNDT.aspx?timerurl=javascript:ControlSession('proposal','goto.detail','" + pjd + "');&form=" + pjj + "?t=" + link2 + "&actiontype=" + link2;
            Istek.Accept = "*/*";
            Istek.UserAgent = "ReguBot/1.0";
            Istek.ContentType = "application/x-www-form-urlencoded";
            Istek.Host = "ap.sompojapan.com.tr:2018";
            Istek.Headers.Add("Accept-Language: en-US;q=0.5,en;q=0.3");
            Stream stream1 = Istek.GetRequestStream();
            stream1.Write(data, 0, data.Length);
            stream1.Close();
            var response = Istek.GetResponse();
            var cerezler2 = response.Headers;
            new StreamReader(response.GetResponseStream(), Encoding.GetEncoding("ISO-8859-9")).ReadToEnd();
        }

        /// <summary>
        /// Requests the PDF action for the current form and saves the reply as a temp file. It then
        /// loads that file's bytes into a new attachment for policy p and adds it to ekler.
        /// </summary>
        private void pdfIste()
        {
            DateTime d = DateTime.Now;
            int yil = d.Year;
            int ay = d.Month;
            int gun = d.Day;
            string n = d.Day >= 10 ? d.Day.ToString() : "0" + d.Day.ToString();
            String timeLocalShort = d.ToLongTimeString();
            DateTime myDate = new DateTime(yil, ay, gun);
            string date = myDate.ToString("ddMMyyyy", CultureInfo.InvariantCulture);
            DateTime myDatee = new DateTime(yil, ay, gun);
            string datee = myDatee.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            link2 = HttpUtility.UrlEncode(datee + "#" + date + "#" + n + "#" + timeLocalShort + "#" + yil.ToString());
            // Unlike the Referer below, this URL ends with actiontype=PDF and has no t value.
            HttpWebRequest Istek = (HttpWebRequest)WebRequest.Create("https://ap.sompojapan.com.tr:2018/SP.AP2.PRP.PRP_P_W_UNDT.aspx?timerurl=javascript:ControlSession('proposal','goto.detail','" + pjd + "');&form=" + pjj + "&actiontype=PDF");
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);

                Istek.Proxy = myProxy;
            }
            CookieContainer cerezler = new CookieContainer();
            foreach (var cerez in kukiler) cerezler.Add(new Uri("https://ap.sompojapan.com.tr:2018"), new Cookie(cerez.Name, cerez.Value));
            Istek.CookieContainer = cerezler;
            Istek.Method = WebRequestMethods.Http.Get;
            Istek.Accept = "*/*";
            Istek.UserAgent = "ReguBot/1.0";
            Istek.Host = "ap.sompojapan.com.tr:2018";
            Istek.Referer = "https://ap.sompojapan.com.tr:2443/SP.AP2.PRP.PRP_P_W_UNDT.aspx?timerurl=javascript:ControlSession('proposal','goto.detail','" + pjd + "');&form=" + pjj + "?t=" + link2 + "&actiontype=" + link2;

            WebResponse response = Istek.GetResponse();
            string h = response.Headers.ToString();
            string zxc = Environment.NewLine;
            string asss = Environment.NewLine;
            Stream pdfAkisi = response.GetResponseStream();
            var readStream1 = new StreamReader(pdfAkisi);
            try
            {
                // pjj must contain a pair of single quotes; the text between them names the file,
                // and if a quote is missing the Substring throws and the catch drops this policy's
                // PDF.
                int start_pos = pjj.IndexOf("'") + 1;
                int end_pos = pjj.IndexOf("'", start_pos);
                // Overwrites pjj with the full file path; for example, a quoted value of 123 gives
                // police_123.pdf in the temp folder.
                pjj = Path.Combine(Path.GetTempPath()) + "police_" + pjj.Substring(start_pos, end_pos - start_pos) + ".pdf";
                // The raw response stream is copied; the StreamReader wrapped around it above is
                // never read, so no bytes are taken from the stream before the copy.
                CopyStreamFile(pdfAkisi, pjj);
                p.Dokuman = pjj;
                PoliceEklerSurregate ek = new PoliceEklerSurregate();
                ek.PoliceID = p.PolId;
                ek.Aciklama = pjj;
                ek.PoliceNo = p.PoliceNo;
                ek.ZeyilNo = p.ZeyilNo;
                ek.MusID = p.MusID;
                // Reads the whole saved file back into memory; the cast limits this to files under
                // 2 GB.
                FileStream fs = new FileStream(pjj, FileMode.Open, FileAccess.Read);
                BinaryReader br = new BinaryReader(fs);
                byte[] dosyaBaytlari = br.ReadBytes((int)fs.Length);
                br.Close();
                fs.Close();
                ek.Dosya = dosyaBaytlari;
                ek.DosyaAdi = Path.GetFileName(pjj);
                ek.DosyaUzanti = Path.GetExtension(pjj);
                // Added only when every step above succeeded; on any failure the catch leaves
                // ekler unchanged.
                ekler.Add(ek);
            }
            catch { }
        }

        /// <summary>
        /// When guid is non-empty, logs in through five steps, then runs ten menu and fetch steps
        /// for each given policy, advancing the progress counter after every step. It returns the
        /// same list instance it was given.
        /// </summary>
        public List<PoliceSurrogate> PoliceGuncelle(List<PoliceSurrogate> policeler)
        {

            // An empty guid skips every request and the list comes back untouched, without
            // advancing progress.
            if (guid != string.Empty)
            {
                loginSFS();
                barDurum.Durum++;
                loginSFS1();
                barDurum.Durum++;
                loginSFS2();
                barDurum.Durum++;
                loginSFS3();
                barDurum.Durum++;
                loginSFS4();
                barDurum.Durum++;
                // pcode and pjf are set before the menu steps, which read them from the fields
                // rather than taking arguments.
                foreach (var poilice in policeler)
                {
                    pcode = poilice.UrunKodu;
                    pjf = poilice.PoliceNo;
                    PoliceMenu();
                    barDurum.Durum++;
                    PoliceMenu1();
                    barDurum.Durum++;
                    PoliceMenu2();
                    barDurum.Durum++;
                    PoliceMenu3();
                    barDurum.Durum++;
                    PoliceMenu4();
                    barDurum.Durum++;
                    PoliceMenu5();
                    barDurum.Durum++;
                    PoliceMenu6();
                    barDurum.Durum++;
                    PoliceGetir();
                    barDurum.Durum++;
                    PoliceGetir1();
                    barDurum.Durum++;
                    PoliceGoruntule();
                    barDurum.Durum++;
                }
            }
            // Exceptions from any step are not caught here and go to the caller.
            return policeler;
        }

        /// <summary>
        /// Opens the policy menu frame with redirects off, reads the state cookie from the response
        /// headers and registers it for Istek.Host. Always returns an empty string.
        /// </summary>
        public string PoliceMenu()
        {
            HttpWebRequest Istek;
            Istek = (HttpWebRequest)WebRequest.Create("https://ap.sompojapan.com.tr:2018/SP.AP2.PRP/PRP_P_W_UNDT.aspx?LastForm=SP.AP2.ACNT.ACNT_W_PNSR.aspx&KeepMenu=1");
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                Istek.Proxy = myProxy;
            }
            // Appends to the shared kukiler list on every call, so each policy processed in
            // PoliceGuncelle adds one more entry with the same name and value.
            kukiler.Add(new CookieBilgisi { Name = "SP.AP2_GUID", Value = "GUID_PLACEHOLDER" });
            CookieContainer cerezler = new CookieContainer();
            foreach (var cerez in kukiler) cerezler.Add(new Uri("https://ap.sompojapan.com.tr:2018/"), new Cookie(cerez.Name, cerez.Value));
            // With redirects off, the Set-Cookie headers of a redirect reply stay readable below.
            Istek.AllowAutoRedirect = false;
            Istek.Method = WebRequestMethods.Http.Get;
            Istek.CookieContainer = cerezler;
            Istek.Referer = "https://ap.sompojapan.com.tr:2018";
            Istek.Accept = "*/*";
            Istek.UserAgent = "ReguBot/1.0";
            Istek.Host = "ap.sompojapan.com.tr:2018";
            WebResponse response = Istek.GetResponse();
            WebHeaderCollection h = response.Headers;
            var html = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding("ISO-8859-9")).ReadToEnd();

            HtmlDocument pdc = new HtmlDocument();
            pdc.LoadHtml(html);
            string responseHeader = h.ToString() + Environment.NewLine + Environment.NewLine;

            // Non-greedy, so the match ends at the first semicolon and holds one "name=value;"
            // pair from the flattened header text.
            Regex r = new Regex(@"SP.AP2_STATE_COOKIE=.*?;", RegexOptions.IgnoreCase);
            Match m = r.Match(responseHeader);

            if (m.Value != string.Empty)
            {
                string stateCookie = m.Value;
                // The match is passed on whole, including the name and trailing semicolon, and the
                // host includes the port.
                AddCookieToContainer(stateCookie, Istek.Host);
            }
            response.Close();
            // The parsed HtmlDocument is not used; only the cookie side effect matters to callers.
            return string.Empty;
        }
    }
}
