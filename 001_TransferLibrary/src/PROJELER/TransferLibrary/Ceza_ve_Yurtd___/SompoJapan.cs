/*
 * Drives a fixed sequence of HTTP requests against one remote site and leaves the results in
 * shared fields. Every request rebuilds its cookies from kukiler, goes through a proxy when the
 * proxy flags ask for it, and passes the first regex match from the response headers to
 * AddCookieToContainer. The URL-building steps (sfsAna17, sfsAna19, sfsAna27) store their URL in
 * link, and later steps send link as Referer, so the call order decides which page each request
 * appears to come from. sfsAna27 pulls a token out of the page into pjj, and sfsAna28 needs that
 * token to download a file into the temp folder, returning its path. The steps up to sfsAna25
 * always return false and report no outcome.
 */
using System;
using System.IO;
using System.Text;
using HtmlAgilityPack;
using System.Net;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Web;
using System.IO.Compression;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;
using BeltaVik;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace TransferLibrary
{
    public partial class tSompoJapan
    {
        /// <summary>
        /// Uses a query suffix, link2, built from the current date and time to open the first page
        /// of the sequence, then stores the full URL in link so that sfsAna18 and the steps after
        /// it can send it as Referer. The method returns false even when the request succeeds; an
        /// HTTP or network failure surfaces only as an exception from GetResponse.
        /// </summary>
        public bool sfsAna17()
        {
            // Reads the clock once so the day, the time and the year all come from the same
            // instant and agree if the call runs across midnight.
            DateTime bugun = DateTime.Now;
            int yil = bugun.Year;
            int ay = bugun.Month;
            int gun = bugun.Day;
            // Days 10 and above are used as they are; days below 10 get a fixed prefix from
            // dz.ctf. For example, day 7 becomes that prefix followed by "7", and day 23 stays
            // "23".
            string gunlbl = ((bugun.Day >= 10) ? bugun.Day.ToString() : dz.ctf(-1751815979) + bugun.Day.ToString());
            string tbPolNoGun = gunlbl;
            // ToLongTimeString follows the current culture, unlike the two invariant-culture date
            // strings below, so this part of the query can change with the machine's settings.
            string tbPolNoSaat = bugun.ToLongTimeString();
            // Builds midnight of today so that the two format strings below show only the date,
            // with no time-of-day part.
            DateTime acenteBaslangicIlk = new DateTime(yil, ay, gun);
            string baslangicIkil = acenteBaslangicIlk.ToString(dz.ctf(-1751665020), CultureInfo.InvariantCulture);
            acenteBaslangicIlk = new DateTime(yil, ay, gun);
            string baslangicIlk = acenteBaslangicIlk.ToString(dz.ctf(-1751664998), CultureInfo.InvariantCulture);

            // Joins five parts (two date formats, the day label, the time and the year) with the
            // same separator, then URL-encodes the whole string once. The separator, spaces and
            // colons are therefore escaped together. The result is kept in the field link2 as well
            // as appended to this URL.
            link2 = HttpUtility.UrlEncode(baslangicIlk + dz.ctf(-1751816141) + baslangicIkil + dz.ctf(-1751816141) + tbPolNoGun + dz.ctf(-1751816141) + tbPolNoSaat + dz.ctf(-1751816141) + yil.ToString());

            string url = dz.ctf(-1752047007) + pjd + dz.ctf(-1752099022) + link2;
            HttpWebRequest nesne = (HttpWebRequest)WebRequest.Create(url);

            // Builds a fresh container on every call and files each stored name/value pair under
            // one fixed URI. A cookie reaches later requests only through kukiler, not through any
            // container left over from an earlier request.
            CookieContainer liste = new CookieContainer();
            foreach (CookieBilgisi cb in kukiler)
                liste.Add(new System.Uri(dz.ctf(-1752044525)), new Cookie(cb.Name, cb.Value));

            // A proxy is used when isProxy is set or when proxy credentials are enabled. Passing
            // true to WebProxy bypasses the proxy for local addresses. Credentials are attached
            // only under the credential flag, so isProxy on its own sends requests
            // unauthenticated.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                nesne.Proxy = webProxy;
            }

            nesne.CookieContainer = liste;
            nesne.Method = dz.ctf(-1751902043);
            nesne.Accept = dz.ctf(-1751901845);
            nesne.UserAgent = dz.ctf(-1751902202);
            // Sets the Host header explicitly, so the value sent does not depend on the URL host.
            // The same Host value is later passed to AddCookieToContainer as the cookie's domain.
            nesne.Host = dz.ctf(-1752044399);
            // Headers.Add with one string expects the "name:value" form, so the stored text must
            // hold a colon.
            nesne.Headers.Add(dz.ctf(-1751901870));

            WebResponse cevap = nesne.GetResponse();
            WebHeaderCollection whc = cevap.Headers;

            string kaynak = "";
            StreamReader okuyucu = new StreamReader(cevap.GetResponseStream());
            kaynak = okuyucu.ReadToEnd();
            HtmlDocument belge = new HtmlDocument();
            belge.LoadHtml(kaynak);
            // WebHeaderCollection.ToString writes one "Name: value" line per header, so the regex
            // below sees the response headers as plain text. Only the headers are searched, never
            // the body.
            string data = whc.ToString() + System.Environment.NewLine + System.Environment.NewLine;

            Regex re = new Regex(dz.ctf(-1751901553), RegexOptions.IgnoreCase);
            Match ma = re.Match(data);
            // Only the first match is used. The first 12 characters of the match are dropped and
            // the rest goes to AddCookieToContainer; a 40-character match, for example, passes on
            // 28 characters. When nothing matches, no cookie is added.
            if (ma.Value != string.Empty)
            {
                string the_value = ma.Value.Substring(12);
                AddCookieToContainer(the_value, nesne.Host);
            }

            link = url;
            cevap.Close();
            return false;
        }

        /// <summary>
        /// Requests a page at a fixed path under pjd, sending link as Referer. It must run after a
        /// step that has set link, and it leaves link unchanged.
        /// </summary>
        public bool sfsAna18()
        {
            HttpWebRequest nesne = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752047581) + pjd + dz.ctf(-1752098962));
            CookieContainer liste = new CookieContainer();
            foreach (CookieBilgisi cb in kukiler)
                liste.Add(new System.Uri(dz.ctf(-1752044525)), new Cookie(cb.Name, cb.Value));
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                nesne.Proxy = webProxy;
            }

            // Referer comes from the last URL-building step, normally sfsAna17 when the steps run
            // in order.
            nesne.Referer = link;
            nesne.CookieContainer = liste;
            nesne.Method = dz.ctf(-1751902043);
            // Uses a different Accept value from sfsAna17; sfsAna19 to sfsAna24 use this same
            // value.
            nesne.Accept = dz.ctf(-1751889600);
            nesne.UserAgent = dz.ctf(-1751902202);
            nesne.Host = dz.ctf(-1752044399);
            nesne.Headers.Add(dz.ctf(-1751901870));

            WebResponse cevap = nesne.GetResponse();
            WebHeaderCollection whc = cevap.Headers;

            string kaynak = "";
            var okuyucu = new System.IO.StreamReader(cevap.GetResponseStream());
            kaynak = okuyucu.ReadToEnd();
            HtmlDocument belge = new HtmlDocument();
            belge.LoadHtml(kaynak);
            string data = whc.ToString() + System.Environment.NewLine + System.Environment.NewLine;

            Regex re = new Regex(dz.ctf(-1751901553), RegexOptions.IgnoreCase);
            Match ma = re.Match(data);
            if (ma.Value != string.Empty)
            {
                string the_value = ma.Value.Substring(12);
                AddCookieToContainer(the_value, nesne.Host);
            }
            cevap.Close();

            return false;
        }

        /// <summary>
        /// Does the same date-based query building as sfsAna17 but with a different base and path,
        /// so link2 is recomputed from the current clock rather than reused. Afterwards link points
        /// at this URL for the steps that follow.
        /// </summary>
        public bool sfsAna19()
        {
            DateTime bugun = DateTime.Now;
            int yil = bugun.Year;
            int ay = bugun.Month;
            int gun = bugun.Day;
            string gunlbl = ((bugun.Day >= 10) ? bugun.Day.ToString() : dz.ctf(-1751815979) + bugun.Day.ToString());
            string tbPolNoGun = gunlbl;
            string tbPolNoSaat = bugun.ToLongTimeString();
            DateTime acenteBaslangicIlk = new DateTime(yil, ay, gun);
            string baslangicIkil = acenteBaslangicIlk.ToString(dz.ctf(-1751665020), CultureInfo.InvariantCulture);
            acenteBaslangicIlk = new DateTime(yil, ay, gun);
            string baslangicIlk = acenteBaslangicIlk.ToString(dz.ctf(-1751664998), CultureInfo.InvariantCulture);

            link2 = HttpUtility.UrlEncode(baslangicIlk + dz.ctf(-1751816141) + baslangicIkil + dz.ctf(-1751816141) + tbPolNoGun + dz.ctf(-1751816141) + tbPolNoSaat + dz.ctf(-1751816141) + yil.ToString());

            // link2 is rebuilt above, so a call made seconds after sfsAna17 sends a different time
            // part.
            string url = dz.ctf(-1752047454) + pjd + dz.ctf(-1751666713) + link2;
            HttpWebRequest nesne = (HttpWebRequest)WebRequest.Create(url);

            CookieContainer liste = new CookieContainer();
            foreach (CookieBilgisi cb in kukiler)
                liste.Add(new System.Uri(dz.ctf(-1752044525)), new Cookie(cb.Name, cb.Value));

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                nesne.Proxy = webProxy;
            }

            // Sends the previous link as Referer before overwriting link with this request's URL
            // further down, so each page refers back to the one before it.
            nesne.Referer = link;
            nesne.CookieContainer = liste;
            nesne.Method = dz.ctf(-1751902043);
            nesne.Accept = dz.ctf(-1751889600);
            nesne.UserAgent = dz.ctf(-1751902202);
            nesne.Host = dz.ctf(-1752044399);
            nesne.Headers.Add(dz.ctf(-1751901870));

            WebResponse cevap = nesne.GetResponse();
            WebHeaderCollection whc = cevap.Headers;

            string kaynak = "";
            StreamReader okuyucu = new StreamReader(cevap.GetResponseStream());
            kaynak = okuyucu.ReadToEnd();
            HtmlDocument belge = new HtmlDocument();
            belge.LoadHtml(kaynak);
            string data = whc.ToString() + System.Environment.NewLine + System.Environment.NewLine;

            Regex re = new Regex(dz.ctf(-1751901553), RegexOptions.IgnoreCase);
            Match ma = re.Match(data);
            if (ma.Value != string.Empty)
            {
                string the_value = ma.Value.Substring(12);
                AddCookieToContainer(the_value, nesne.Host);
            }

            link = url;
            cevap.Close();
            return false;
        }

        /// <summary>
        /// Requests a URL that comes entirely from a constant: it has no pjd part, no Referer, and
        /// it does not touch link. Its only lasting effect is any cookie taken from the response
        /// headers.
        /// </summary>
        public bool sfsAnaCAB()
        {
            HttpWebRequest nesne = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752046631));
            CookieContainer liste = new CookieContainer();
            foreach (CookieBilgisi cb in kukiler)
                liste.Add(new System.Uri(dz.ctf(-1752044525)), new Cookie(cb.Name, cb.Value));
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                nesne.Proxy = webProxy;
            }

            nesne.CookieContainer = liste;
            nesne.Method = dz.ctf(-1751902043);
            nesne.Accept = dz.ctf(-1752046724);
            nesne.UserAgent = dz.ctf(-1751902202);
            nesne.Host = dz.ctf(-1752044399);
            nesne.Headers.Add(dz.ctf(-1751901870));

            WebResponse cevap = nesne.GetResponse();
            WebHeaderCollection whc = cevap.Headers;

            string kaynak = "";
            var okuyucu = new System.IO.StreamReader(cevap.GetResponseStream());
            kaynak = okuyucu.ReadToEnd();
            HtmlDocument belge = new HtmlDocument();
            belge.LoadHtml(kaynak);
            string data = whc.ToString() + System.Environment.NewLine + System.Environment.NewLine;

            Regex re = new Regex(dz.ctf(-1751901553), RegexOptions.IgnoreCase);
            Match ma = re.Match(data);
            if (ma.Value != string.Empty)
            {
                string the_value = ma.Value.Substring(12);
                AddCookieToContainer(the_value, nesne.Host);
            }
            cevap.Close();

            return false;
        }

        /// <summary>
        /// Requests the base URL followed directly by pjd, with link as Referer. It reads headers
        /// for a cookie like the other GET steps and leaves link unchanged.
        /// </summary>
        public bool sfsAna20()
        {
            HttpWebRequest nesne = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752047501) + pjd);
            CookieContainer liste = new CookieContainer();
            foreach (CookieBilgisi cb in kukiler)
                liste.Add(new System.Uri(dz.ctf(-1752044525)), new Cookie(cb.Name, cb.Value));
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                nesne.Proxy = webProxy;
            }
            nesne.CookieContainer = liste;
            nesne.Referer = link;
            nesne.Method = dz.ctf(-1751902043);
            nesne.Accept = dz.ctf(-1751889600);
            nesne.UserAgent = dz.ctf(-1751902202);
            nesne.Host = dz.ctf(-1752044399);
            nesne.Headers.Add(dz.ctf(-1751901870));

            WebResponse cevap = nesne.GetResponse();
            WebHeaderCollection whc = cevap.Headers;

            string kaynak = "";
            var okuyucu = new System.IO.StreamReader(cevap.GetResponseStream());
            kaynak = okuyucu.ReadToEnd();
            HtmlDocument belge = new HtmlDocument();
            belge.LoadHtml(kaynak);
            string data = whc.ToString() + System.Environment.NewLine + System.Environment.NewLine;

            Regex re = new Regex(dz.ctf(-1751901553), RegexOptions.IgnoreCase);
            Match ma = re.Match(data);
            if (ma.Value != string.Empty)
            {
                string the_value = ma.Value.Substring(12);
                AddCookieToContainer(the_value, nesne.Host);
            }

            cevap.Close();

            return false;
        }

        /// <summary>
        /// Same request shape as sfsAna18, differing only in the path after pjd; it relies on link
        /// already being set.
        /// </summary>
        public bool sfsAna21()
        {
            HttpWebRequest nesne = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752047581) + pjd + dz.ctf(-1752098996));
            CookieContainer liste = new CookieContainer();
            foreach (CookieBilgisi cb in kukiler)
                liste.Add(new System.Uri(dz.ctf(-1752044525)), new Cookie(cb.Name, cb.Value));
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                nesne.Proxy = webProxy;
            }
            nesne.CookieContainer = liste;
            nesne.Referer = link;
            nesne.Method = dz.ctf(-1751902043);
            nesne.Accept = dz.ctf(-1751889600);
            nesne.UserAgent = dz.ctf(-1751902202);
            nesne.Host = dz.ctf(-1752044399);
            nesne.Headers.Add(dz.ctf(-1751901870));

            WebResponse cevap = nesne.GetResponse();
            WebHeaderCollection whc = cevap.Headers;

            string kaynak = "";
            var okuyucu = new System.IO.StreamReader(cevap.GetResponseStream());
            kaynak = okuyucu.ReadToEnd();
            HtmlDocument belge = new HtmlDocument();
            belge.LoadHtml(kaynak);
            string data = whc.ToString() + System.Environment.NewLine + System.Environment.NewLine;

            Regex re = new Regex(dz.ctf(-1751901553), RegexOptions.IgnoreCase);
            Match ma = re.Match(data);
            if (ma.Value != string.Empty)
            {
                string the_value = ma.Value.Substring(12);
                AddCookieToContainer(the_value, nesne.Host);
            }

            cevap.Close();

            return false;
        }

        /// <summary>
        /// Another fixed path under pjd with the shared headers and Referer; only the cookie
        /// harvest changes any state.
        /// </summary>
        public bool sfsAna22()
        {
            HttpWebRequest nesne = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752047581) + pjd + dz.ctf(-1752102742));
            CookieContainer liste = new CookieContainer();
            foreach (CookieBilgisi cb in kukiler)
                liste.Add(new System.Uri(dz.ctf(-1752044525)), new Cookie(cb.Name, cb.Value));
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                nesne.Proxy = webProxy;
            }
            nesne.CookieContainer = liste;
            nesne.Referer = link;
            nesne.Method = dz.ctf(-1751902043);
            nesne.Accept = dz.ctf(-1751889600);
            nesne.UserAgent = dz.ctf(-1751902202);
            nesne.Host = dz.ctf(-1752044399);
            nesne.Headers.Add(dz.ctf(-1751901870));

            WebResponse cevap = nesne.GetResponse();
            WebHeaderCollection whc = cevap.Headers;

            string kaynak = "";
            var okuyucu = new System.IO.StreamReader(cevap.GetResponseStream());
            kaynak = okuyucu.ReadToEnd();
            HtmlDocument belge = new HtmlDocument();
            belge.LoadHtml(kaynak);
            string data = whc.ToString() + System.Environment.NewLine + System.Environment.NewLine;

            Regex re = new Regex(dz.ctf(-1751901553), RegexOptions.IgnoreCase);
            Match ma = re.Match(data);
            if (ma.Value != string.Empty)
            {
                string the_value = ma.Value.Substring(12);
                AddCookieToContainer(the_value, nesne.Host);
            }

            cevap.Close();

            return false;
        }

        /// <summary>
        /// Last of the fixed-path GET steps under pjd before the form post in sfsAna24.
        /// </summary>
        public bool sfsAna23()
        {
            HttpWebRequest nesne = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752047581) + pjd + dz.ctf(-1752102725));
            CookieContainer liste = new CookieContainer();
            foreach (CookieBilgisi cb in kukiler)
                liste.Add(new System.Uri(dz.ctf(-1752044525)), new Cookie(cb.Name, cb.Value));
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                nesne.Proxy = webProxy;
            }
            nesne.CookieContainer = liste;
            nesne.Referer = link;
            nesne.Method = dz.ctf(-1751902043);
            nesne.Accept = dz.ctf(-1751889600);
            nesne.UserAgent = dz.ctf(-1751902202);
            nesne.Host = dz.ctf(-1752044399);
            nesne.Headers.Add(dz.ctf(-1751901870));

            WebResponse cevap = nesne.GetResponse();
            WebHeaderCollection whc = cevap.Headers;

            string kaynak = "";
            var okuyucu = new System.IO.StreamReader(cevap.GetResponseStream());
            kaynak = okuyucu.ReadToEnd();
            HtmlDocument belge = new HtmlDocument();
            belge.LoadHtml(kaynak);
            string data = whc.ToString() + System.Environment.NewLine + System.Environment.NewLine;

            Regex re = new Regex(dz.ctf(-1751901553), RegexOptions.IgnoreCase);
            Match ma = re.Match(data);
            if (ma.Value != string.Empty)
            {
                string the_value = ma.Value.Substring(12);
                AddCookieToContainer(the_value, nesne.Host);
            }

            cevap.Close();

            return false;
        }

        /// <summary>
        /// Sends a form POST whose body embeds both pjd and pjc, so both fields must be set before
        /// this call. It returns false and keeps only what the cookie harvest from the response
        /// headers stores.
        /// </summary>
        public bool sfsAna24()
        {
            string data = dz.ctf(-1751666700) + pjd + dz.ctf(-1752052947) + pjc + dz.ctf(-1751668552);

            // Content length must count bytes, not characters. A body containing a character that
            // takes two UTF-8 bytes is one byte longer than data.Length, so the byte array is the
            // only correct measure.
            byte[] bytes = Encoding.UTF8.GetBytes(data);
            HttpWebRequest nesne = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752047321));

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                nesne.Proxy = webProxy;
            }
            CookieContainer liste = new CookieContainer();
            foreach (CookieBilgisi cb in kukiler)
                liste.Add(new System.Uri(dz.ctf(-1752044525)), new Cookie(cb.Name, cb.Value));
            nesne.Method = dz.ctf(-1751901272);
            // ContentLength has to be set before GetRequestStream. The request then expects
            // exactly this many bytes to be written below.
            nesne.ContentLength = (long)bytes.Length;
            nesne.CookieContainer = liste;
            nesne.Referer = link;
            nesne.Accept = dz.ctf(-1751889600);
            nesne.UserAgent = dz.ctf(-1751902202);
            nesne.ContentType = dz.ctf(-1751667349);
            nesne.Host = dz.ctf(-1752044399);
            nesne.Headers.Add(dz.ctf(-1751901870));

            // Writing the body and closing the stream must come before GetResponse, which sends
            // the request and waits for the reply.
            Stream myStream = nesne.GetRequestStream();
            myStream.Write((byte[])bytes, 0, bytes.Length);
            myStream.Close();

            WebResponse cevap = nesne.GetResponse();
            WebHeaderCollection whc = cevap.Headers;

            string kaynak = "";
            // Decodes the response with a named encoding instead of the stream's default. The text
            // is read fully, but only the headers are searched afterwards.
            var okuyucu = new System.IO.StreamReader(cevap.GetResponseStream(), Encoding.GetEncoding(dz.ctf(-1751901793)));
            kaynak = okuyucu.ReadToEnd();
            string data2 = whc.ToString() + System.Environment.NewLine + System.Environment.NewLine;

            Regex re = new Regex(dz.ctf(-1751901553), RegexOptions.IgnoreCase);
            Match ma = re.Match(data2);
            if (ma.Value != string.Empty)
            {
                string the_value = ma.Value.Substring(12);
                AddCookieToContainer(the_value, nesne.Host);
            }
            cevap.Close();

            return false;
        }

        /// <summary>
        /// Requests a URL built from both pjd and pjc with link as Referer. It uses the same Accept
        /// value as sfsAna17 and keeps only a cookie from the response headers.
        /// </summary>
        public bool sfsAna25()
        {
            HttpWebRequest nesne = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752046443) + pjd + dz.ctf(-1752098913) + pjc);
            CookieContainer liste = new CookieContainer();
            foreach (CookieBilgisi cb in kukiler)
                liste.Add(new System.Uri(dz.ctf(-1752044525)), new Cookie(cb.Name, cb.Value));
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                nesne.Proxy = webProxy;
            }
            nesne.CookieContainer = liste;
            nesne.Referer = link;
            nesne.Method = dz.ctf(-1751902043);
            nesne.Accept = dz.ctf(-1751901845);
            nesne.UserAgent = dz.ctf(-1751902202);
            nesne.Host = dz.ctf(-1752044399);
            nesne.Headers.Add(dz.ctf(-1751901870));

            WebResponse cevap = nesne.GetResponse();
            WebHeaderCollection whc = cevap.Headers;

            string kaynak = "";
            var okuyucu = new System.IO.StreamReader(cevap.GetResponseStream());
            kaynak = okuyucu.ReadToEnd();
            HtmlDocument belge = new HtmlDocument();
            belge.LoadHtml(kaynak);
            string data = whc.ToString() + System.Environment.NewLine + System.Environment.NewLine;

            Regex re = new Regex(dz.ctf(-1751901553), RegexOptions.IgnoreCase);
            Match ma = re.Match(data);
            if (ma.Value != string.Empty)
            {
                string the_value = ma.Value.Substring(12);
                AddCookieToContainer(the_value, nesne.Host);
            }

            cevap.Close();

            return false;
        }

        /// <summary>
        /// Opens a date-stamped page like sfsAna17, then searches the returned HTML for a token and
        /// stores it in pjj for sfsAna28. It returns true only when a second marker appears in the
        /// page, so callers can treat the result as a check on the page content.
        /// </summary>
        public bool sfsAna27()
        {
            DateTime bugun = DateTime.Now;
            int yil = bugun.Year;
            int ay = bugun.Month;
            int gun = bugun.Day;
            string gunlbl = ((bugun.Day >= 10) ? bugun.Day.ToString() : dz.ctf(-1751815979) + bugun.Day.ToString());
            string tbPolNoGun = gunlbl;
            string tbPolNoSaat = bugun.ToLongTimeString();
            DateTime acenteBaslangicIlk = new DateTime(yil, ay, gun);
            string baslangicIkil = acenteBaslangicIlk.ToString(dz.ctf(-1751665020), CultureInfo.InvariantCulture);
            acenteBaslangicIlk = new DateTime(yil, ay, gun);
            string baslangicIlk = acenteBaslangicIlk.ToString(dz.ctf(-1751664998), CultureInfo.InvariantCulture);

            link2 = HttpUtility.UrlEncode(baslangicIlk + dz.ctf(-1751816141) + baslangicIkil + dz.ctf(-1751816141) + tbPolNoGun + dz.ctf(-1751816141) + tbPolNoSaat + dz.ctf(-1751816141) + yil.ToString());

            string url = dz.ctf(-1752046533) + pjd + dz.ctf(-1751666961) + link2;
            HttpWebRequest nesne = (HttpWebRequest)WebRequest.Create(url);

            CookieContainer liste = new CookieContainer();
            foreach (CookieBilgisi cb in kukiler)
                liste.Add(new System.Uri(dz.ctf(-1752044525)), new Cookie(cb.Name, cb.Value));

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                nesne.Proxy = webProxy;
            }

            nesne.CookieContainer = liste;
            nesne.Referer = link;
            nesne.Method = dz.ctf(-1751902043);
            nesne.Accept = dz.ctf(-1751901845);
            nesne.UserAgent = dz.ctf(-1751902202);
            nesne.Host = dz.ctf(-1752044399);
            nesne.Headers.Add(dz.ctf(-1751901870));

            WebResponse cevap = nesne.GetResponse();
            WebHeaderCollection whc = cevap.Headers;
            string kaynak = "";
            StreamReader okuyucu = new StreamReader(cevap.GetResponseStream());
            kaynak = okuyucu.ReadToEnd();

            // link is updated before the body is examined, so the next step's Referer is this URL
            // whether or not a token is found.
            link = url;
            // IndexOf greater than 1 requires the marker at position 2 or later; a match at
            // position 0 or 1 counts as absent. When the check fails, pjj keeps whatever value it
            // held before.
            if (kaynak.IndexOf(dz.ctf(-1752102487)) > 1)
            {
                // Skips 13 characters past the start of the opening marker to reach the token. The
                // end marker is searched only from that point, so an earlier end marker is
                // ignored. For example, an opening marker at 200 and an end marker at 260 give
                // iBegin 213 and a 47-character pjj.
                int iBegin = kaynak.IndexOf(dz.ctf(-1752102475)) + 13;
                int iEnd = kaynak.IndexOf(dz.ctf(-1752102527), iBegin);

                pjj = kaynak.Substring(iBegin, iEnd - iBegin);
            }
            // The result depends only on this marker, not on whether pjj was extracted, so true
            // can come back while pjj still holds an older value.
            return (kaynak.IndexOf(dz.ctf(-1752102824)) > 1);
        }

        /// <summary>
        /// Downloads the resource named by pjj, which sfsAna27 sets, to a fixed file name in the
        /// temp folder and returns that path. Any failure returns an empty string instead of
        /// throwing, so callers must test for an empty result. The call also logs and advances the
        /// progress counter by one.
        /// </summary>
        public string sfsAna28()
        {
            log = Durum.Log(6);
            // The progress counter moves before the request is made, so it advances even when the
            // download fails.
            barDurum.Durum = barDurum.Durum + 1;
            HttpWebRequest nesne;
            string deger = string.Empty;

            nesne = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752046509) + pjj);

            CookieContainer liste = new CookieContainer();
            foreach (CookieBilgisi cb in kukiler)
                liste.Add(new System.Uri(dz.ctf(-1752044525)), new Cookie(cb.Name, cb.Value));

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                nesne.Proxy = webProxy;
            }
            // With automatic decompression the body is inflated before it reaches CopyStreamFile,
            // so the saved file holds the decoded content. Setting this property also adds an
            // Accept-Encoding header for gzip and deflate.
            nesne.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            nesne.CookieContainer = liste;
            nesne.Method = dz.ctf(-1751902043);
            nesne.Accept = dz.ctf(-1751901845);
            // Uses a different User-Agent from the earlier steps, and the extra header added next
            // is used only here.
            nesne.UserAgent = dz.ctf(-1751877300);
            nesne.Host = dz.ctf(-1752044399);
            nesne.Headers.Add(dz.ctf(-1751901870));
            // Without a colon in the stored text, Headers.Add(string) rejects the value.
            nesne.Headers.Add(dz.ctf(-1751869837));
            try
            {
                WebResponse cevap = nesne.GetResponse();
                WebHeaderCollection whc = cevap.Headers;
                Stream readStream = cevap.GetResponseStream();
                // Path.GetTempPath ends with a separator, so concatenating the file name gives a
                // full path; Path.Combine with a single argument adds nothing. The fixed name
                // means each call replaces the previous download.
                CopyStreamFile(readStream, Path.Combine(Path.GetTempPath() + dz.ctf(-1752046196)));
                // deger is set only after the copy finishes, so an empty return covers every
                // failure. A copy that fails partway can still leave a partial file on disk.
                deger = Path.Combine(Path.GetTempPath() + dz.ctf(-1752046196));
            }
            catch
            {
            }

            return deger;
        }

        /// <summary>
        /// Copies from the stream's current position to its end into destPath. FileMode.Create
        /// makes a new file or truncates an existing one. The using block closes the file stream,
        /// while the source stream stays open for the caller to dispose.
        /// </summary>
        public void CopyStreamFile(Stream stream, string destPath)
        {
            using (var fileStream = new FileStream(destPath, FileMode.Create, FileAccess.Write))
            {
                stream.CopyTo(fileStream);
            }
        }
    }
}
