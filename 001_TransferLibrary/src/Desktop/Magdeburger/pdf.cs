/*
 * Runs a fixed sequence of HTTP requests against one web portal to fetch a PDF for each entry in
 * police and attach its bytes to ekler. pdftransfer is the entry point. After the login and lxs
 * calls it opens two pages and copies a number from a response into lxn. Then, for each policy, it
 * posts a series of page addresses, polls durumKontrol until the response stops showing the
 * waiting text, and runs policeSayfasiAc, policeGonder and pdfIndir in that order. The methods
 * share state through fields rather than parameters: lxn feeds later URLs and Referers, link2
 * holds the latest encoded timestamp, lxq carries the document reference to pdfIndir, and
 * currentPolicy is the policy being processed.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Excel;
using System.Net;
using System.IO.Compression;
using BeltaVik;
using TransferLibrary.ServicePolice;
using tbar;
using System.Web;
using System.Globalization;
using static TransferLibrary.Dosyalar;

namespace TransferLibrary
{
    public partial class tMagdeburger
    {
        /// <summary>
        /// Returns true when at least one entry in police has a non-null tUrun and a positive
        /// MusID; that test does not check whether any PDF was downloaded. An exception from any
        /// step, including a failed request partway through the loop, ends the whole run, so
        /// policies not yet reached get no document.
        /// </summary>
        public bool pdftransfer()
        {
            bool durum = false;
            try
            {
             
                // The requests below reuse whatever cookies holds at that point, so these calls
                // run before all of them.
                login1();
                login2();
                login3();

                lxs();
                birinciSayfaAc();
                ikinciSayfaAc();
                // teklifNoAl sets lxn, which teklifAc and teklifDetayAc then put in their URLs;
                // reordering these three would send a previous or unset lxn.
                teklifNoAl();
                teklifAc();
                teklifDetayAc();
                // Every policy reuses the single lxn obtained above; only currentPolicy and the
                // values refreshed inside the loop change per iteration.
                foreach (var item in police)
                {
                    // pdfIndir reads currentPolicy to fill the attachment, so it must be set
                    // before the download step of the same iteration.
                    currentPolicy = item;
                    get("https://online.magdeburger.com.tr");
                    get("https://online.magdeburger.com.tr/VE1/VE.aspx?b=9&s=77&el=" + item.PoliceNo + "&tus=True");
                    get("https://online.magdeburger.com.tr/VE1/VE.aspx?b=9&s=77&en=" + item.YenilemeNo + "&tus=True");
                    get("https://online.magdeburger.com.tr/VE1/BLGTS.aspx");
                    get("https://online.magdeburger.com.tr/VE1/GELIRKONTROL.aspx");
                    get("https://online.magdeburger.com.tr/VE1/POLICEPDF.aspx");
                    get("https://online.magdeburger.com.tr/VE1/VE.aspx?b=1");

                    // Each get call above posts the address string itself as the request body to
                    // the fixed endpoint inside get, rather than requesting that address. This
                    // empty loop then calls durumKontrol back to back with no delay for as long as
                    // the response contains the waiting text; when it ends, lxq holds the last
                    // document reference found.
                    while (durumKontrol())
                    {
                    }

                    // These three run in a fixed order: policeSayfasiAc refreshes link2 and uses
                    // lxq, policeGonder builds its Referer from that same link2, and pdfIndir
                    // downloads with lxq and then replaces lxq with a local file path.
                    policeSayfasiAc();
                    policeGonder();
                    pdfIndir();
                }

                // Count() > 0 becomes true as soon as one policy qualifies; an empty police list
                // gives false.
                durum = police.Where(x => x.tUrun != null && x.MusID > 0).Count() > 0 ? true : false;
            }
            catch (Exception ex)
            {
                // On failure the log field is overwritten with Durum.Log(5), the counter on
                // barDurum goes up by one, and durum stays false.
                log = Durum.Log(5);
                barDurum.Durum++;
            }
            return durum;
        }

        /// <summary>
        /// Requests the page with b=1 using the shared proxy and cookie setup; the body is read and
        /// dropped, so the only effect is the request itself.
        /// </summary>
        void birinciSayfaAc()
        {
            var link = "https://online.magdeburger.com.tr/VE1/VE.aspx?b=1";

            var httReq = (HttpWebRequest)WebRequest.Create(link);

            WebProxy proxy;
            // A proxy is attached when either flag is set, but credentials are added only when
            // Degiskenler.isProxySifreKullan is true; the second WebProxy argument lets local
            // addresses bypass the proxy. The same block repeats in each request method below.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                proxy = new WebProxy(this.proxy, true);

                if (Degiskenler.isProxySifreKullan)
                {
                    proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }

                httReq.Proxy = proxy;
            }

            // A new container is filled from cookies on every call, so cookies the server sets in
            // this response stay in this local container and are not written back to cookies.
            CookieContainer _Cookie = new CookieContainer();
            foreach (var item in cookies)
            {
                _Cookie.Add(new Uri("https://online.magdeburger.com.tr"), new Cookie(item.Name, item.Value));
            }
           
            httReq.CookieContainer = _Cookie;

            httReq.Method = "GET";
            httReq.Accept = "text/html, application/xhtml+xml, */*";
            httReq.Referer = "https://online.magdeburger.com.tr/";
            httReq.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Windows; U; Windows NT 6.1; tr-TR) WindowsPowerShell/5.1.14393.2791";
            httReq.Host = "online.magdeburger.com.tr";

            // GetResponse throws WebException for error status codes, and nothing in this method
            // catches it, so it propagates to the catch in pdftransfer.
            WebResponse httRes = httReq.GetResponse();


            string suwait = httRes.Headers.ToString();
            string sonuc = Environment.NewLine;
            string sonuc1 = Environment.NewLine;
            StreamReader sr = new StreamReader(httRes.GetResponseStream());
            string sonucBodrum = sr.ReadToEnd();
        }

        /// <summary>
        /// Same pattern as birinciSayfaAc but for b=6; nothing from the response is kept.
        /// </summary>
        void ikinciSayfaAc()
        {
            var link = "https://online.magdeburger.com.tr/VE1/VE.aspx?b=6";

            var httReq = (HttpWebRequest)WebRequest.Create(link);

            WebProxy proxy;
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                proxy = new WebProxy(this.proxy, true);

                if (Degiskenler.isProxySifreKullan)
                {
                    proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }

                httReq.Proxy = proxy;
            }

            CookieContainer _Cookie = new CookieContainer();
            foreach (var item in cookies)
            {
                _Cookie.Add(new Uri("https://online.magdeburger.com.tr"), new Cookie(item.Name, item.Value));
            }
          
            httReq.CookieContainer = _Cookie;

            httReq.Method = "GET";
            httReq.Accept = "text/html, application/xhtml+xml, */*";
            httReq.Referer = "https://online.magdeburger.com.tr/";
            httReq.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Windows; U; Windows NT 6.1; tr-TR) WindowsPowerShell/5.1.14393.2791";
            httReq.Host = "online.magdeburger.com.tr";

            WebResponse httRes = httReq.GetResponse();


            string suwait = httRes.Headers.ToString();
            string sonuc = Environment.NewLine;
            string sonuc1 = Environment.NewLine;
            StreamReader sr = new StreamReader(httRes.GetResponseStream());
            string sonucBodrum = sr.ReadToEnd();
        }

        /// <summary>
        /// Builds a timestamp query value, requests that URL, and copies a number out of the body
        /// into lxn.
        /// </summary>
        void teklifNoAl()
        {
            HttpWebRequest httReq;

            DateTime now = DateTime.Now;
            int year = now.Year;
            int month = now.Month;
            int day = now.Day;
            // The day is zero-padded by hand, so day 5 becomes "05" and day 12 stays "12"; month
            // and year come from a date rebuilt from the same parts and formatted with the
            // invariant culture.
            string day2 = now.Day >= 10 ? now.Day.ToString() : "0" + now.Day;
            string time = now.ToLongTimeString();
            string ay = (new DateTime(year, month, day)).ToString("MM", CultureInfo.InvariantCulture);
            string yil = (new DateTime(year, month, day)).ToString("yyyy", CultureInfo.InvariantCulture);
            // The parts are joined as yyyy-MM-dd-time-yyyy, with the year appearing twice. The
            // time comes from ToLongTimeString and so follows the current culture, and UrlEncode
            // escapes characters in it such as spaces and colons. link2 is stored on the instance
            // and read later in Referer headers.
            string startDate = yil + "-" + ay + "-" + day2 + "-" + time + "-" + year;
            link2 = HttpUtility.UrlEncode(startDate);
            var link = "https://online.magdeburger.com.tr/VE1/VE.aspx?b=9&s=77&hc=" + link2;

            httReq = (HttpWebRequest)WebRequest.Create(link);

            WebProxy proxy;
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                proxy = new WebProxy(this.proxy, true);

                if (Degiskenler.isProxySifreKullan)
                {
                    proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }

                httReq.Proxy = proxy;
            }

            CookieContainer _Cookie = new CookieContainer();
            foreach (var item in cookies)
            {
                _Cookie.Add(new Uri("https://online.magdeburger.com.tr"), new Cookie(item.Name, item.Value));
            }
            httReq.CookieContainer = _Cookie;

            httReq.Method = "GET";
            httReq.Accept = "application/xml, text/xml, */*; q=0.01";
            httReq.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Windows; U; Windows NT 6.1; tr-TR) WindowsPowerShell/5.1.14393.2791";
            httReq.Host = "online.magdeburger.com.tr";

            WebResponse httRes = httReq.GetResponse();


            string suwait = httRes.Headers.ToString();
            string sonuc = Environment.NewLine;
            string sonuc1 = Environment.NewLine;
            StreamReader sr = new StreamReader(httRes.GetResponseStream());
            string sonucBodrum = sr.ReadToEnd();

            // IndexOf returns -1 when the marker is absent, and matches at index 0 or 1 are also
            // rejected by > 1; in those cases lxn keeps whatever value it had before.
            if (sonucBodrum.IndexOf("TeklifNo") > 1)
            {
                // The value starts 13 characters after the marker's first letter (8 for the marker
                // plus 5 more) and ends at the next '<'. For example, a marker at 100 gives a
                // start of 113, and a '<' at 120 yields a 7-character lxn. If no '<' follows,
                // indis1 is -1 and Substring throws.
                int indis = sonucBodrum.IndexOf("TeklifNo") + 13;
                int indis1 = sonucBodrum.IndexOf("<", indis);

                lxn = sonucBodrum.Substring(indis, indis1 - indis);
            }
        }

        /// <summary>
        /// Requests the page for lxn with tus=True. Its Referer repeats the hc URL built from link2
        /// in teklifNoAl, so it relies on that call having run first.
        /// </summary>
        void teklifAc()
        {
            var link = "https://online.magdeburger.com.tr/VE1/VE.aspx?b=9&s=77&teo=" + lxn + "&tus=True";

            var httReq = (HttpWebRequest)WebRequest.Create(link);

            WebProxy proxy;
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                proxy = new WebProxy(this.proxy, true);

                if (Degiskenler.isProxySifreKullan)
                {
                    proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }

                httReq.Proxy = proxy;
            }

            CookieContainer _Cookie = new CookieContainer();
            foreach (var item in cookies)
            {
                _Cookie.Add(new Uri("https://online.magdeburger.com.tr"), new Cookie(item.Name, item.Value));
            }
            httReq.CookieContainer = _Cookie;

            httReq.Method = "GET";
            httReq.Accept = "application/xml, text/xml, */*; q=0.01";
            httReq.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Windows; U; Windows NT 6.1; tr-TR) WindowsPowerShell/5.1.14393.2791";
            httReq.Host = "online.magdeburger.com.tr";
            httReq.Referer = "https://online.magdeburger.com.tr/VE1/VE.aspx?b=9&s=77&hc=" + link2;

            WebResponse httRes = httReq.GetResponse();


            string suwait = httRes.Headers.ToString();
            string sonuc = Environment.NewLine;
            string sonuc1 = Environment.NewLine;
            StreamReader sr = new StreamReader(httRes.GetResponseStream());
            string sonucBodrum = sr.ReadToEnd();
        }

        /// <summary>
        /// Requests the view for lxn with teon=0 and sends the teklifAc URL as the Referer; the
        /// body is dropped.
        /// </summary>
        void teklifDetayAc()
        {
            var link = "https://online.magdeburger.com.tr/VE1/VE.aspx?b=9&s=77&teon=0&teo=" + lxn;

            var httReq = (HttpWebRequest)WebRequest.Create(link);

            WebProxy proxy;
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                proxy = new WebProxy(this.proxy, true);

                if (Degiskenler.isProxySifreKullan)
                {
                    proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }

                httReq.Proxy = proxy;
            }

            CookieContainer _Cookie = new CookieContainer();
            foreach (var item in cookies)
            {
                _Cookie.Add(new Uri("https://online.magdeburger.com.tr"), new Cookie(item.Name, item.Value));
            }
            httReq.CookieContainer = _Cookie;

            httReq.Method = "GET";
            httReq.Accept = "application/xml, text/xml, */*; q=0.01";
            httReq.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Windows; U; Windows NT 6.1; tr-TR) WindowsPowerShell/5.1.14393.2791";
            httReq.Host = "online.magdeburger.com.tr";
            httReq.Referer = "https://online.magdeburger.com.tr/VE1/VE.aspx?b=9&s=77&teo=" + lxn + "&tus=True";

            WebResponse httRes = httReq.GetResponse();


            string suwait = httRes.Headers.ToString();
            string sonuc = Environment.NewLine;
            string sonuc1 = Environment.NewLine;
            StreamReader sr = new StreamReader(httRes.GetResponseStream());
            string sonucBodrum = sr.ReadToEnd();
        }

        /// <summary>
        /// Although it takes a full address, this sends veri as the UTF-8 body of a POST to the
        /// fixed b=99 endpoint and returns the decoded response body. The Referer is built from
        /// lxn, so lxn should already be set.
        /// </summary>
        string get(string veri)
        {
            byte[] sentData;

            var str = veri;
            sentData = Encoding.UTF8.GetBytes(str);

            var httReq = (HttpWebRequest)WebRequest.Create("https://online.magdeburger.com.tr/VE1/VE.aspx?b=99");

            WebProxy proxy;
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                proxy = new WebProxy(this.proxy, true);

                if (Degiskenler.isProxySifreKullan)
                {
                    proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }

                httReq.Proxy = proxy;
            }
            CookieContainer _Cookie = new CookieContainer();
            foreach (var item in cookies)
            {
                _Cookie.Add(new Uri("https://online.magdeburger.com.tr"), new Cookie(item.Name, item.Value));
            }

            // Redirects are not followed, so a 3xx reply is returned as the response itself, and
            // its body is what this method returns.
            httReq.AllowAutoRedirect = false;
            httReq.Method = "POST";
            // ContentLength is the byte count of the UTF-8 data, not the character count, so any
            // non-ASCII character in veri counts as two or more bytes.
            httReq.ContentLength = sentData.Length;
            httReq.CookieContainer = _Cookie;
            httReq.Referer = "https://online.magdeburger.com.tr/VE1/VE.aspx?b=9&s=77&teo=" + lxn + "&tus=True";
            httReq.Accept = "text/html, application/xhtml+xml, */*";
            httReq.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Windows; U; Windows NT 6.1; tr-TR) WindowsPowerShell/5.1.14393.2791";
            httReq.ContentType = "text/plain;charset=UTF-8";
            httReq.Host = "online.magdeburger.com.tr";
            httReq.Headers.Add("X-Requested-With: XMLHttpRequest");

            // The whole body is written and the stream closed before GetResponse, because the
            // declared ContentLength has to match what was actually sent.
            Stream stream1 = httReq.GetRequestStream();

            //  Send the data.
            stream1.Write(sentData, 0, sentData.Length);

            stream1.Close();
            WebResponse httRes1 = httReq.GetResponse();

            var suwait1 = httRes1.Headers;

            Encoding encoding = Encoding.GetEncoding("utf-8");
            StreamReader sr = new StreamReader(httRes1.GetResponseStream(), encoding);
            string sonucBodrum1 = sr.ReadToEnd();
            return sonucBodrum1;
        }

        /// <summary>
        /// Polls the status URL for lxn with a fresh hc timestamp and returns true while the body
        /// contains the waiting text, which keeps the loop in pdftransfer running.
        /// </summary>
        bool durumKontrol()
        {
            HttpWebRequest httReq;

            DateTime now = DateTime.Now;
            int year = now.Year;
            int month = now.Month;
            int day = now.Day;
            string day2 = now.Day >= 10 ? now.Day.ToString() : "0" + now.Day;
            string time = now.ToLongTimeString();
            string ay = (new DateTime(year, month, day)).ToString("MM", CultureInfo.InvariantCulture);
            string yil = (new DateTime(year, month, day)).ToString("yyyy", CultureInfo.InvariantCulture);
            string startDate = yil + "-" + ay + "-" + day2 + "-" + time + "-" + year;
            link2 = HttpUtility.UrlEncode(startDate);
            // link2 is refreshed on every poll, so each call overwrites the value that later
            // Referers read.
            var link = "https://online.magdeburger.com.tr/VE1/VE.aspx?b=9&s=77&teo=" + lxn + "&teon=0&hc=" + link2;

            httReq = (HttpWebRequest)WebRequest.Create(link);

            WebProxy proxy;
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                proxy = new WebProxy(this.proxy, true);

                if (Degiskenler.isProxySifreKullan)
                {
                    proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }

                httReq.Proxy = proxy;
            }

            CookieContainer _Cookie = new CookieContainer();
            foreach (var item in cookies)
            {
                _Cookie.Add(new Uri("https://online.magdeburger.com.tr"), new Cookie(item.Name, item.Value));
            }
            httReq.CookieContainer = _Cookie;

            httReq.Referer = "https://online.magdeburger.com.tr/VE1/VE.aspx?b=9&s=77&teo=" + lxn + "&tus=True";
            httReq.Method = "GET";
            httReq.Accept = "application/xml, text/xml, */*; q=0.01";
            httReq.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Windows; U; Windows NT 6.1; tr-TR) WindowsPowerShell/5.1.14393.2791";
            httReq.Host = "online.magdeburger.com.tr";
            httReq.Headers.Add("Origin: https://online.magdeburger.com.tr");
            httReq.Headers.Add("Cache-Control: no-cache");

            WebResponse httRes = httReq.GetResponse();


            string suwait = httRes.Headers.ToString();
            string sonuc = Environment.NewLine;
            string sonuc1 = Environment.NewLine;
            StreamReader sr = new StreamReader(httRes.GetResponseStream());
            string sonucBodrum = sr.ReadToEnd();

            // devam depends only on the waiting text, so a body that has both that text and a
            // document reference still returns true but updates lxq on the way.
            bool devam = sonucBodrum.IndexOf("bekleyiniz") > -1;

            // A match at index 0 is skipped by > 0. When nothing matches, lxq keeps its previous
            // value, which in later iterations may be the file path that pdfIndir stored.
            if (sonucBodrum.IndexOf("pdf") > 0)
            {
                // The search starts 13 characters past the first "dokumanlar". If that word is
                // missing, -1 + 13 gives 12 and the search starts near the beginning of the body.
                int indis = sonucBodrum.IndexOf("dokumanlar") + 13;
                int indis1 = sonucBodrum.IndexOf("id=", indis) + 3;
                // indis1 points just after "id=" and indis2 just after the next "pdf", so the
                // extension is kept. For example, "id=" at 200 and "pdf" at 215 give indis1 203,
                // indis2 218 and a 15-character lxq ending in "pdf".
                int indis2 = sonucBodrum.IndexOf("pdf", indis1) + 3;

                lxq = sonucBodrum.Substring(indis1, indis2 - indis1);
            }
            return devam;
        }

        /// <summary>
        /// Requests the PDF page for lxn and lxq with a fresh link2 used for both hc and _.
        /// policeGonder reuses this exact URL as its Referer, so link2 must not change between the
        /// two calls.
        /// </summary>
        void policeSayfasiAc()
        {
            HttpWebRequest httReq;

            DateTime now = DateTime.Now;
            int year = now.Year;
            int month = now.Month;
            int day = now.Day;
            string day2 = now.Day >= 10 ? now.Day.ToString() : "0" + now.Day;
            string time = now.ToLongTimeString();
            string ay = (new DateTime(year, month, day)).ToString("MM", CultureInfo.InvariantCulture);
            string yil = (new DateTime(year, month, day)).ToString("yyyy", CultureInfo.InvariantCulture);
            string startDate = yil + "-" + ay + "-" + day2 + "-" + time + "-" + year;
            link2 = HttpUtility.UrlEncode(startDate);
            // lxq is concatenated into the query without encoding, so whatever characters
            // durumKontrol extracted go into the URL unchanged.
            var link = "https://online.magdeburger.com.tr/VE1/POLICEPDF.aspx?teo=" + lxn + "&dosya=" + lxq + "&hc=" + link2 + "&_=" + link2;

            httReq = (HttpWebRequest)WebRequest.Create(link);

            WebProxy proxy;
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                proxy = new WebProxy(this.proxy, true);

                if (Degiskenler.isProxySifreKullan)
                {
                    proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }

                httReq.Proxy = proxy;
            }

            CookieContainer _Cookie = new CookieContainer();
            foreach (var item in cookies)
            {
                _Cookie.Add(new Uri("https://online.magdeburger.com.tr"), new Cookie(item.Name, item.Value));
            }
            httReq.CookieContainer = _Cookie;

            httReq.Method = "GET";
            httReq.Accept = "application/xml, text/xml, */*; q=0.01";
            httReq.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Windows; U; Windows NT 6.1; tr-TR) WindowsPowerShell/5.1.14393.2791";
            httReq.Host = "online.magdeburger.com.tr";

            WebResponse httRes = httReq.GetResponse();


            string suwait = httRes.Headers.ToString();
            string sonuc = Environment.NewLine;
            string sonuc1 = Environment.NewLine;
            StreamReader sr = new StreamReader(httRes.GetResponseStream());
            string sonucBodrum = sr.ReadToEnd();
        }

        /// <summary>
        /// Posts the lxn form values to the same b=99 endpoint that get uses, with redirects not
        /// followed; the response body is read and dropped.
        /// </summary>
        void policeGonder()
        {
            HttpWebRequest httReq;
            byte[] sentData;
            // For an lxn of "12345" the body is "teo=12345&teon=0", sent as UTF-8 with the
            // text/plain content type set below.
            var str = "teo=" + lxn + "&teon=0";

            sentData = Encoding.UTF8.GetBytes(str);

            httReq = (HttpWebRequest)WebRequest.Create("https://online.magdeburger.com.tr/VE1/VE.aspx?b=99");
            WebProxy proxy;
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                proxy = new WebProxy(this.proxy, true);

                if (Degiskenler.isProxySifreKullan)
                {
                    proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }

                httReq.Proxy = proxy;
            }

            CookieContainer _Cookie = new CookieContainer();
            foreach (var item in cookies)
            {
                _Cookie.Add(new Uri("https://online.magdeburger.com.tr"), new Cookie(item.Name, item.Value));
            }
            httReq.AllowAutoRedirect = false;
            httReq.Method = "POST";
            httReq.ContentLength = sentData.Length;
            httReq.CookieContainer = _Cookie;
            // The Referer rebuilds the policeSayfasiAc URL from lxn, lxq and link2 as they stand
            // at this moment.
            httReq.Referer = "https://online.magdeburger.com.tr/VE1/POLICEPDF.aspx?teo=" + lxn + "&dosya=" + lxq + "&hc=" + link2 + "&_=" + link2;
            httReq.Accept = "text/html, application/xhtml+xml, */*";
            httReq.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Windows; U; Windows NT 6.1; tr-TR) WindowsPowerShell/5.1.14393.2791";
            httReq.ContentType = "text/plain;charset=UTF-8";
            httReq.Host = "online.magdeburger.com.tr";
            httReq.Headers.Add("X-Requested-With: XMLHttpRequest");

            Stream stream1 = httReq.GetRequestStream();

            //  Send the data.
            stream1.Write(sentData, 0, sentData.Length);

            stream1.Close();
            WebResponse httRes1 = httReq.GetResponse();

            var suwait1 = httRes1.Headers;

            Encoding encoding = Encoding.GetEncoding("utf-8");
            StreamReader sr = new StreamReader(httRes1.GetResponseStream(), encoding);
            string sonucBodrum1 = sr.ReadToEnd();
        }

        /// <summary>
        /// Downloads the document for lxn and lxq, saves it in the temp folder, reads the saved
        /// file back, and adds it as an attachment to ekler for currentPolicy.
        /// </summary>
        void pdfIndir()
        {
            FileStream fs;
            int indis;

            DateTime now = DateTime.Now;
            int year = now.Year;
            int month = now.Month;
            int day = now.Day;
            string day2 = now.Day >= 10 ? now.Day.ToString() : "0" + now.Day;
            string time = now.ToLongTimeString();
            string ay = (new DateTime(year, month, day)).ToString("MM", CultureInfo.InvariantCulture);
            string yil = (new DateTime(year, month, day)).ToString("yyyy", CultureInfo.InvariantCulture);
            string startDate = yil + "-" + ay + "-" + day2 + "-" + time + "-" + year;
            // link2 is recomputed before the Referer below, so the Referer carries a new timestamp
            // rather than the one policeSayfasiAc used; link2 is not part of the download URL
            // itself.
            link2 = HttpUtility.UrlEncode(startDate);

            var link = "https://online.magdeburger.com.tr/VE1/Upload1.ashx?teo=" + lxn + "&dosya=" + lxq + "&tus=True";

            var httReq = (HttpWebRequest)WebRequest.Create(link);

            WebProxy proxy;
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                proxy = new WebProxy(this.proxy, true);

                if (Degiskenler.isProxySifreKullan)
                {
                    proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }

                httReq.Proxy = proxy;
            }
            CookieContainer _Cookie = new CookieContainer();
            foreach (var item in cookies)
            {
                _Cookie.Add(new Uri("https://online.magdeburger.com.tr"), new Cookie(item.Name, item.Value));
            }
            httReq.CookieContainer = _Cookie;

            httReq.Method = "GET";
            httReq.Accept = "application/xml, text/xml, */*; q=0.01";
            httReq.UserAgent = "Mozilla/5.0 (Windows NT 10.0; Windows; U; Windows NT 6.1; tr-TR) WindowsPowerShell/5.1.14393.2791";
            httReq.Host = "online.magdeburger.com.tr";
            httReq.Referer = "https://online.magdeburger.com.tr/VE1/POLICEPDF.aspx?teo=" + lxn + "&dosya=" + lxq + "&hc=" + link2 + "&_=" + link2;


            var wb = httReq.GetResponse();

            string suwait = wb.Headers.ToString();
            string sonuc = Environment.NewLine;
            string sonuc1 = Environment.NewLine;
            Stream firstRes = wb.GetResponseStream();
            StreamReader sr = new StreamReader(firstRes);


            {
                try
                {
                    // Both searches run on lxq, the reference from durumKontrol, not on the
                    // response body; indis1 is the first "</div>" anywhere in lxq.
                    indis = lxq.IndexOf(@"<div class='wbox' id='dokumanlar' />");
                    int indis1 = lxq.IndexOf(@"</div>");
                    // When the marker comes before a closing tag, that slice of lxq becomes the
                    // name; otherwise the name is lxq without its extension. No separator is added
                    // after "files", so an lxq of "abc.pdf" becomes the temp path followed by
                    // "filesabc.PDF". From here on lxq holds this full path.
                    lxq = Path.GetTempPath() + @"files" + (indis >= 0 && indis1 > indis ? lxq.Substring(indis, indis1 - indis) : Path.GetFileNameWithoutExtension(lxq)) + @".PDF";
                    // CopyStreamFile writes the response stream to that path. If it or any later
                    // step throws, the catch below logs the error, nothing is added to ekler, and
                    // the loop goes on to the next policy.
                    CopyStreamFile(firstRes, lxq);
                    currentPolicy.Dokuman = lxq;

                    PoliceEklerSurregate police = new PoliceEklerSurregate();

                    police.PoliceID = currentPolicy.PolId;
                    police.Aciklama = lxq;
                    police.PoliceNo = currentPolicy.PoliceNo;
                    police.ZeyilNo = currentPolicy.ZeyilNo;
                    police.MusID = currentPolicy.MusID;

                    // The file is read back from disk because the response stream has already been
                    // consumed by CopyStreamFile; the cast to Int32 assumes the file is smaller
                    // than 2 GB.
                    fs = new FileStream(lxq, FileMode.Open, FileAccess.Read);

                    BinaryReader brs = new BinaryReader(fs);

                    byte[] bytess = brs.ReadBytes((Int32)fs.Length);

                    brs.Close();

                    fs.Close();

                    police.Dosya = bytess;
                    police.DosyaAdi = Path.GetFileName(lxq);
                    police.DosyaUzanti = Path.GetExtension(lxq);
                    // Dosya holds the raw bytes, DosyaAdi the file name with its extension, and
                    // DosyaUzanti the extension with its leading dot, which is ".PDF" here.
                    ekler.Add(police);
                }
                catch
                {
                    // Failures here only overwrite log; they do not increment barDurum and do not
                    // reach the catch in pdftransfer.
                    log = Durum.Log(5);
                }
            }
            // The response is closed whether or not saving succeeded, since the catch above
            // absorbs the exception.
            wb.Close();
        }
    }
}
