/*
 * Drives a browser-like HTTP session against the agency portal to renew each policy record in
 * `police` and collect its document. `pdftransfer` runs the session steps in a fixed order, then
 * repeats a per-record sequence: status messages, tariff polling, tariff change, offer submission
 * and document download. The steps share state through fields rather than parameters.
 * `cookieBilgisi` supplies the session cookies for every request, `nyo` and `nyr` carry values
 * parsed from earlier responses into later URLs, `link2` holds the latest encoded date string, and
 * `kont` is the record being processed. Downloaded files are attached to `kont` and appended to
 * `ekler`.
 */
using ActiveUp.Net.Mail;
using HtmlAgilityPack;
using System;
using System.IO;
using System.Linq;
using System.Net;
using tbar;
using static tbar.Login;
using Microsoft.Office.Interop.Excel;
using System.Data;
using TransferLibrary.ServicePolice;
using Renci.SshNet;
using BeltaVik;
using static BeltaVik.Enums;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Globalization;
using Newtonsoft.Json;
using Renci.SshNet.Common;
using System.Web;
using static TransferLibrary.Dosyalar;

namespace TransferLibrary
{
    public partial class tQuick
    {
        /// <summary>
        /// Returns true only if, after the run, at least one record in `police` has
        /// `YenilemeTlBilgisi` set to true. Any exception escaping a step ends the whole run,
        /// including the remaining records, and the method returns false.
        /// </summary>
        public bool pdftransfer()
        {
            bool a = false;
            try
            {               
                // The order matters. `TarifeleriAl` must run before `TeklifTarifeleri` and
                // `KaskoPoliceSayfasi`, because both build their URL and Referer from the `nyo`
                // and `link2` values it sets.
                login1();
                login2();
                login3();
                nyt();
                YeniPoliceSayfasi();
                PoliceAnaSayfa();
                TarifeleriAl();
                TeklifTarifeleri();
                KaskoPoliceSayfasi();
                // `kont` is set before any per-record step so that `DokumanIndir` attaches its
                // file to the current record. The value is still set when the loop ends.
                foreach (var item in police)
                {
                    kont = item;
                    // Each call is a separate POST, so these seven messages reach the portal one
                    // after another in this order. Their returned bodies are ignored.
                    MesajGonder("Yenileme işlemi başladı!");
                    MesajGonder("Poliçe No:" + item.PoliceNo + ",");
                    MesajGonder("Yenileme No:" + item.YenilemeNo + ",");
                    MesajGonder("Token Alınıyor!");
                    MesajGonder("Teklif bilgileri hazırlanıyor!");
                    MesajGonder("Tarife kontrol ediliyor!");
                    MesajGonder("Poliçe Ekrano Gidiliyor!");
                    bool xx = true;
                    // Polls once per second for as long as `TarifeKontrol` reports true, that is,
                    // while the response contains `"Sonuc":true`. Each poll also rewrites `link2`
                    // and may overwrite `nyr`.
                    while (xx == true)
                    {
                        xx = TarifeKontrol();
                        if (xx) System.Threading.Thread.Sleep(1000);
                    }
                    // These three calls read `nyr` and `link2` as the last poll left them.
                    // `TeklifGonder` does not recompute `link2`, so its Referer reuses the string
                    // built by `TarifeDegistir`.
                    TarifeDegistir();
                    TeklifGonder();
                    DokumanIndir();
                }
                a = police.Where(x => x.YenilemeTlBilgisi == true).Count() > 0;
            }

            catch (Exception e )
            {
                // Both values live outside this file; the exception itself is not kept.
                log = Durum.Log(5);
                barDurum.Durum++;
            }
            return a;
        }

 

        /// <summary>
        /// Sends a GET for the new-policy page with the session cookies. It is a step in the fixed
        /// sequence of `pdftransfer`, and nothing from the response is stored.
        /// </summary>
        private void YeniPoliceSayfasi()
        {           
            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create("http://acente.aksigorta.com.tr/WPProduction/PoliceUretim/NewPolicy.aspx");
            // A proxy is used when either flag is set, so setting only the password flag still
            // routes through `proxy`. Credentials are attached only when the password flag is
            // true. The second constructor argument makes local addresses bypass the proxy.
            if (isProxy == true || Degiskenler.isProxySifreKullan == true)
            {
                WebProxy usingProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan == true)
                {
                    usingProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                istek.Proxy = usingProxy;
            }
            // A fresh container is built per request, and every stored cookie is registered under
            // the portal root. This makes the same cookie set apply to every path requested below.
            CookieContainer cookieContainer1 = new CookieContainer();
            foreach (var item in cookieBilgisi)
            {
                cookieContainer1.Add(new Uri("http://acente.aksigorta.com.tr"), new System.Net.Cookie(item.Name, item.Value));
            }
            istek.CookieContainer = cookieContainer1;
            istek.Method = "GET";
            istek.Accept = "image/gif, image/jpeg, image/pjpeg, application/x-ms-application, application/xaml+xml, application/x-ms-xbap, */*";
            istek.Referer = "http://acente.aksigorta.com.tr/WPProduction/PoliceUretim/KaskoPolice.aspx";
            istek.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            istek.Host = "acente.aksigorta.com.tr";
            WebResponse cevap = istek.GetResponse();
            var header = cevap.Headers.ToString();
            var vf = Environment.NewLine;
            var ss = Environment.NewLine;
            // The body is read to the end and thrown away before the response is closed.
            new StreamReader(cevap.GetResponseStream()).ReadToEnd();
            cevap.Close();
        }
        /// <summary>
        /// Same request shape as `YeniPoliceSayfasi` but for the policy main page, again with the
        /// body discarded.
        /// </summary>
        private void PoliceAnaSayfa()
        {
            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create("http://acente.aksigorta.com.tr/WPProduction/PoliceUretim/policeanasayfa.aspx");
            if (isProxy == true || Degiskenler.isProxySifreKullan == true)
            {
                WebProxy usingProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan == true)
                {
                    usingProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                istek.Proxy = usingProxy;
            }
            CookieContainer cookieContainer1 = new CookieContainer();
            foreach (var item in cookieBilgisi)
            {
                cookieContainer1.Add(new Uri("http://acente.aksigorta.com.tr"), new System.Net.Cookie(item.Name, item.Value));
            }
            istek.CookieContainer = cookieContainer1;
            istek.Method = "GET";
            istek.Accept = "image/gif, image/jpeg, image/pjpeg, application/x-ms-application, application/xaml+xml, application/x-ms-xbap, */*";
            istek.Referer = "http://acente.aksigorta.com.tr/WPProduction/PoliceUretim/KaskoPolice.aspx";
            istek.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            istek.Host = "acente.aksigorta.com.tr";
            WebResponse cevap = istek.GetResponse();
            var header = cevap.Headers.ToString();
            var vf = Environment.NewLine;
            var ss = Environment.NewLine;
            new StreamReader(cevap.GetResponseStream()).ReadToEnd();
            cevap.Close();
        }
        /// <summary>
        /// Requests the tariff list for the current date and tries to pull `nyo` out of the reply.
        /// It also sets `link2`, which later requests reuse in their Referer headers.
        /// </summary>
        private void TarifeleriAl()
        {
            HttpWebRequest istek;
            string gelen;
            int basla, son, gun, ay, yıl;
            CookieContainer cookieContainer;
            WebProxy usingProxy;
            DateTime date = DateTime.Now;
            yıl = date.Year;
            ay = date.Month;
            gun = date.Day;
            string gunC;
            // Pads the day to two digits, for example 5 becomes "05" and 23 stays "23".
            if (date.Day >= 10)
            {
                gunC = date.Day.ToString();


            }
            else
            {
                gunC = "0" + date.Day.ToString();
            }

            string gunString = gunC;
            // `ToLongTimeString` follows the current culture, so the time part of the string can
            // differ between machines.
            string dates = date.ToLongTimeString();
            string datebas = new DateTime(yıl,ay,gun).ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
            string datebit = new DateTime(yıl, ay, gun).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            

            // For 5 March 2024 at 14:07:09, the joined text is
            // `2024-03-05+05.03.2024+05+14:07:09+2024`. `UrlEncode` turns each `+` into `%2b` and
            // each `:` into `%3a`, giving `2024-03-05%2b05.03.2024%2b05%2b14%3a07%3a09%2b2024`.
            link2 = HttpUtility.UrlEncode(datebit + "+" + datebas + "+" + gunString + "+" + dates + "+" + yıl.ToString());



            istek = (HttpWebRequest)WebRequest.Create("http://acente.aksigorta.com.tr/WPProduction/PoliceUretim/SigortaUretimServis.svc/tarifeler?tarih=%27" + link2);
            if (isProxy == true || Degiskenler.isProxySifreKullan == true)
            {
                usingProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan == true)
                {
                    usingProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                istek.Proxy = usingProxy;
            }
            cookieContainer = new CookieContainer();
            foreach (var item in cookieBilgisi)
            {
                cookieContainer.Add(new Uri("http://acente.aksigorta.com.tr"), new System.Net.Cookie(item.Name, item.Value));
            }
            istek.CookieContainer = cookieContainer;
            
            istek.Method = "GET";
           
            istek.Accept = "application/json, text/javascript, */*; q=0.01";
            istek.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            istek.Host = "acente.aksigorta.com.tr";

            WebResponse cevap = istek.GetResponse();
            var header = cevap.Headers.ToString();
            var vf = Environment.NewLine;
            var ss = Environment.NewLine;
            gelen = new StreamReader(cevap.GetResponseStream()).ReadToEnd();
            cevap.Close();
            {
                // Only a marker found at position 2 or later counts. `nyo` becomes the text
                // between the end of the marker and the next `");`. For example, `...Oturumunuz
                // sonlandXYZ");` yields `XYZ`. When there is no marker or no terminator, `nyo`
                // keeps whatever value it already had.
                if (gelen.IndexOf("Oturumunuz sonland")>1)
                {
                    basla = gelen.IndexOf("Oturumunuz sonland") + "Oturumunuz sonland".Length;
                    son = gelen.IndexOf("\");", basla);
                    if (son > -1)
                        nyo = gelen.Substring(basla, son - basla);
                }
            }
        }
        /// <summary>
        /// Requests the tariff list again, this time keyed by `nyo`, with the previous date-based
        /// URL as the Referer. The reply is discarded.
        /// </summary>
        private void TeklifTarifeleri()
        {
            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create("http://acente.aksigorta.com.tr/WPProduction/PoliceUretim/SigortaUretimServis.svc/tarifeler?tarih=%27" + nyo + "\")");
            if (isProxy == true || Degiskenler.isProxySifreKullan == true)
            {
                WebProxy usingProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan == true)
                {
                    usingProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                istek.Proxy = usingProxy;
            }
            CookieContainer cookieContainer1 = new CookieContainer();
            foreach (var item in cookieBilgisi)
            {
                cookieContainer1.Add(new Uri("http://acente.aksigorta.com.tr"), new System.Net.Cookie(item.Name, item.Value));
            }
            istek.CookieContainer = cookieContainer1;
            istek.Method = "GET";
            istek.Accept = "application/json, text/javascript, */*; q=0.01";
            istek.Referer = "http://acente.aksigorta.com.tr/WPProduction/PoliceUretim/SigortaUretimServis.svc/tarifeler?tarih=%27" + link2;
            istek.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            istek.Host = "acente.aksigorta.com.tr";
            WebResponse cevap = istek.GetResponse();
            var header = cevap.Headers.ToString();
            var vf = Environment.NewLine;
            var ss = Environment.NewLine;
            new StreamReader(cevap.GetResponseStream()).ReadToEnd();
            cevap.Close();
        }
        /// <summary>
        /// Opens the policy page with `nyo` as its query string. The response is read and
        /// discarded, and no field changes.
        /// </summary>
        private void KaskoPoliceSayfasi()
        {
            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create("http://acente.aksigorta.com.tr/WPProduction/PoliceUretim/KaskoPolice.aspx/?" + nyo);
            if (isProxy == true || Degiskenler.isProxySifreKullan == true)
            {
                WebProxy usingProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan == true)
                {
                    usingProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                istek.Proxy = usingProxy;
            }
            CookieContainer cookieContainer1 = new CookieContainer();
            foreach (var item in cookieBilgisi)
            {
                cookieContainer1.Add(new Uri("http://acente.aksigorta.com.tr"), new System.Net.Cookie(item.Name, item.Value));
            }
            istek.CookieContainer = cookieContainer1;
            istek.Method = "GET";
            istek.Accept = "application/json, text/javascript, */*; q=0.01";
            istek.Referer = "http://acente.aksigorta.com.tr/WPProduction/PoliceUretim/SigortaUretimServis.svc/tarifeler?tarih=%27" + nyo + "\")";
            istek.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            istek.Host = "acente.aksigorta.com.tr";
            WebResponse cevap = istek.GetResponse();
            var header = cevap.Headers.ToString();
            var vf = Environment.NewLine;
            var ss = Environment.NewLine;
            new StreamReader(cevap.GetResponseStream()).ReadToEnd();
            cevap.Close();
        }
        /// <summary>
        /// POSTs `mesaj` as raw UTF-8 bytes to the policy page and returns the reply decoded as
        /// Windows-1254. `pdftransfer` ignores the returned text.
        /// </summary>
        private string MesajGonder(string mesaj)
        {

            HttpWebRequest stil;
            byte[] bayt;

            string veri = mesaj;

            bayt = System.Text.Encoding.UTF8.GetBytes(veri);


            stil = (HttpWebRequest)WebRequest.Create("http://acente.aksigorta.com.tr/WPProduction/PoliceUretim/KaskoPolice.aspx/?");

            if (isProxy == true || Degiskenler.isProxySifreKullan == true)
            {
                WebProxy usingProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan == true)
                {
                    usingProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                stil.Proxy = usingProxy;
            }
            CookieContainer cookieContainer1 = new CookieContainer();
            foreach (var item in cookieBilgisi)
            {
                cookieContainer1.Add(new Uri("http://acente.aksigorta.com.tr"), new System.Net.Cookie(item.Name, item.Value));
            }

            // Redirects are not followed, so a redirect reply is what gets read and returned.
            stil.AllowAutoRedirect = false;
            stil.Method = "POST";
            // The length must be set before `GetRequestStream` and must equal the bytes written
            // below. For example, "Token Alınıyor!" is 16 bytes in UTF-8, because `ı` takes two
            // bytes.
            stil.ContentLength = bayt.Length;
            stil.CookieContainer = cookieContainer1;
            stil.Referer = "http://acente.aksigorta.com.tr/WPProduction/PoliceUretim/SigortaUretimServis.svc/tarifeler?tarih=%27" + nyo + "\")";
            stil.Accept = "image/gif, image/jpeg, image/pjpeg, application/x-ms-application, application/xaml+xml, application/x-ms-xbap, */*";
            stil.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            stil.ContentType = "application/json; charset=utf-8";
            stil.Host = "acente.aksigorta.com.tr";
            stil.Headers.Add("Accept-Callbacks: encoding=application/json");





            Stream reqStm = stil.GetRequestStream();
            reqStm.Write(bayt, 0, bayt.Length);
            reqStm.Close();


            WebResponse response = stil.GetResponse();
            WebHeaderCollection header = response.Headers;
            // The reply is decoded as Windows-1254 regardless of any charset the server declares.
            var decode = new StreamReader(response.GetResponseStream(), System.Text.Encoding.GetEncoding("Windows-1254")).ReadToEnd();
            response.Close();
            return decode;


        }

        /// <summary>
        /// Makes one tariff-check request for `nyo` and returns whether the reply contains
        /// `"Sonuc":true`. As a side effect it refreshes `link2` and, when the expected keys are
        /// present, `nyr`. The text match is exact, so `"Sonuc": true` with a space counts as
        /// false.
        /// </summary>
        private bool TarifeKontrol()
        {
            HttpWebRequest îstek;
            string gelen;
            int basla, son, bitis, gun, ay, yıl;
            CookieContainer cookieContainer;
            WebProxy usingProxy;
            DateTime date = DateTime.Now;
            yıl = date.Year;
            ay = date.Month;
            gun = date.Day;
            string gunC;
            if (date.Day >= 10)
            {
                gunC = date.Day.ToString();


            }
            else
            {
                gunC = "0" + date.Day.ToString();
            }

            string gunString = gunC;
            string dates = date.ToLongTimeString();
            string datebas = new DateTime(yıl, ay, gun).ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
            string datebit = new DateTime(yıl, ay, gun).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);


            link2 = HttpUtility.UrlEncode(datebit + "+" + datebas + "+" + gunString + "+" + dates + "+" + yıl.ToString());

            // `nyo` is placed in a path segment wrapped in literal double quotes, followed by the
            // encoded date as the `tarih` query value.
            îstek = (HttpWebRequest)WebRequest.Create("http://acente.aksigorta.com.tr/WPProduction/PoliceUretim/SigortaUretimServis.svc/\"" + nyo + "\"/tarifekontrol?tarih=%27" + link2);


            if (isProxy == true || Degiskenler.isProxySifreKullan == true)
            {
                usingProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan == true)
                {
                    usingProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                îstek.Proxy = usingProxy;
            }
            cookieContainer = new CookieContainer();
            foreach (var item in cookieBilgisi)
            {
                cookieContainer.Add(new Uri("http://acente.aksigorta.com.tr"), new System.Net.Cookie(item.Name, item.Value));
            }
            îstek.CookieContainer = cookieContainer;
            îstek.Referer = "http://acente.aksigorta.com.tr/WPProduction/PoliceUretim/SigortaUretimServis.svc/tarifeler?tarih=%27" + nyo + "\")";
            îstek.Method = "GET";
            îstek.Accept = "application/json, text/javascript, */*; q=0.01";

            îstek.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            îstek.Host = "acente.aksigorta.com.tr";
            // Both lines use the same header name, so the collection holds the two values together
            // under one `Accept-Callbacks` header.
            îstek.Headers.Add("Accept-Callbacks: singleValue=policeAlternatif");
            îstek.Headers.Add("Accept-Callbacks: complexValue=policeAlternatif");

            WebResponse cevap = îstek.GetResponse();
            var header = cevap.Headers.ToString();
            var vf = Environment.NewLine;
            var ss = Environment.NewLine;

            gelen = new StreamReader(cevap.GetResponseStream()).ReadToEnd();
            cevap.Close();
            bool sonuc = gelen.IndexOf("\"Sonuc\":true") > -1;


            {
                {
                    // Runs only when `"TarifeKonu"` appears after position 0. The `":"` search
                    // starts 13 characters after `"Alternatifler"`. The slice copied into `nyr`
                    // begins three characters past that separator and is `bitis - son` characters
                    // long. If any of the three searches fails, `nyr` is left unchanged.
                    if (gelen.IndexOf("\"TarifeKonu\"") > 0)
                    {
                        basla = gelen.IndexOf("\"Alternatifler\"");
                        son = basla > -1 ? gelen.IndexOf("\":\"", basla + 13) : -1;
                        bitis = son > -1 ? gelen.IndexOf("\"TarifeKonu\"", son + 3) : -1;
                        if (bitis > -1)
                            nyr = gelen.Substring(son + 3, bitis - son);
                    }
                    return sonuc;
                   
                }

            }

        }
        /// <summary>
        /// Sends the tariff-change request built from `nyo`, `nyr` and a freshly computed `link2`.
        /// The reply is discarded.
        /// </summary>
        private void TarifeDegistir()
        {
            HttpWebRequest îstek;
            CookieContainer cookieContainer;
            WebProxy usingProxy;


            DateTime date = DateTime.Now;
            int yıl = date.Year;
            int ay = date.Month;
            int gun = date.Day;
            string gunC;
            if (date.Day >= 10)
            {
                gunC = date.Day.ToString();


            }
            else
            {
                gunC = "0" + date.Day.ToString();
            }

            string gunString = gunC;
            string dates = date.ToLongTimeString();
            string datebas = new DateTime(yıl, ay, gun).ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
            string datebit = new DateTime(yıl, ay, gun).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);


            // This overwrites `link2`, which `TeklifGonder` then uses unchanged in its Referer.
            link2 = HttpUtility.UrlEncode(datebit + "+" + datebas + "+" + gunString + "+" + dates + "+" + yıl.ToString());


            // `nyr` is appended as it stands, without encoding. `link2` fills both `tarih`
            // (wrapped in `%27`) and `alternatif`.
            îstek = (HttpWebRequest)WebRequest.Create("http://acente.aksigorta.com.tr/WPProduction/PoliceUretim/SigortaUretimServis.svc/\"" + nyo + "\"/tarifedegis?tkonu=" + nyr + "&tarih=%27" + link2 + "%27&alternatif=" + link2);
            if (isProxy == true || Degiskenler.isProxySifreKullan == true)
            {
                usingProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan == true)
                {
                    usingProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                îstek.Proxy = usingProxy;
            }
            cookieContainer = new CookieContainer();
            foreach (var item in cookieBilgisi)
            {
                cookieContainer.Add(new Uri("http://acente.aksigorta.com.tr"), new System.Net.Cookie(item.Name, item.Value));
            }
            îstek.Method = "GET";
            îstek.CookieContainer = cookieContainer;
            îstek.Accept = "application/json, text/javascript, */*; q=0.01";

            îstek.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            îstek.Host = "acente.aksigorta.com.tr";

            WebResponse cevap = îstek.GetResponse();
            var header = cevap.Headers.ToString();
            var vf = Environment.NewLine;
            var ss = Environment.NewLine;

            new StreamReader(cevap.GetResponseStream()).ReadToEnd();
            cevap.Close();
        }
        /// <summary>
        /// POSTs a one-field JSON body carrying `nyo` to the policy page. The Referer points at the
        /// last tariff-change URL. The reply is read and dropped.
        /// </summary>
        private void TeklifGonder()
        {
            HttpWebRequest stil;
            byte[] bayt;
            CookieContainer cookieContainer;
            WebProxy usingProxy;
            // With `nyo` = "ABC", the body is `{"TeklifNo":"ABC"}`, which is 18 bytes, so
            // `ContentLength` is 18.
            string veri = "{\"TeklifNo\":\"" + nyo + "\"}";

            bayt = System.Text.Encoding.UTF8.GetBytes(veri);


            stil = (HttpWebRequest)WebRequest.Create("http://acente.aksigorta.com.tr/WPProduction/PoliceUretim/KaskoPolice.aspx/?");

            if (isProxy == true || Degiskenler.isProxySifreKullan == true)
            {
                usingProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan == true)
                {
                    usingProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                stil.Proxy = usingProxy;
            }
            cookieContainer = new CookieContainer();
            foreach (var item in cookieBilgisi)
            {
                cookieContainer.Add(new Uri("http://acente.aksigorta.com.tr"), new System.Net.Cookie(item.Name, item.Value));
            }

            stil.AllowAutoRedirect = false;
            stil.Method = "POST";
            stil.ContentLength = bayt.Length;
            stil.CookieContainer = cookieContainer;
            stil.Referer = "http://acente.aksigorta.com.tr/WPProduction/PoliceUretim/SigortaUretimServis.svc/\"" + nyo + "\"/tarifedegis?tkonu=" + nyr + "&tarih=%27" + link2 + "%27&alternatif=" + link2;
            stil.Accept = "image/gif, image/jpeg, image/pjpeg, application/x-ms-application, application/xaml+xml, application/x-ms-xbap, */*";
            stil.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            stil.ContentType = "application/json; charset=utf-8";
            stil.Host = "acente.aksigorta.com.tr";
            stil.Headers.Add("Accept-Callbacks: encoding=application/json");





            Stream reqStm = stil.GetRequestStream();
            reqStm.Write(bayt, 0, bayt.Length);
            reqStm.Close();


            WebResponse response = stil.GetResponse();
            WebHeaderCollection header = response.Headers;
            var decode = new StreamReader(response.GetResponseStream(), System.Text.Encoding.GetEncoding("Windows-1254")).ReadToEnd();
            response.Close();
        }
        /// <summary>
        /// Requests the document listing for the current record and writes the reply to a file
        /// under the temp folder. It then reads that file back into a `PoliceEklerSurregate` linked
        /// to `kont` and appends it to `ekler`. The file path is derived from the reply text
        /// itself.
        /// </summary>
        private void DokumanIndir()
        {
            HttpWebRequest istek;
            int basla;
            int son;
            CookieContainer cookieContainer;
            WebProxy usingProxy;


            DateTime date = DateTime.Now;
            int yıl = date.Year;
            int ay = date.Month;
            int gun = date.Day;
            string gunC;
            if (date.Day >= 10)
            {
                gunC = date.Day.ToString();


            }
            else
            {
                gunC = "0" + date.Day.ToString();
            }

            string gunString = gunC;
            string dates = date.ToLongTimeString();
            string datebas = new DateTime(yıl, ay, gun).ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
            string datebit = new DateTime(yıl, ay, gun).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);


            link2 = HttpUtility.UrlEncode(datebit + "+" + datebas + "+" + gunString + "+" + dates + "+" + yıl.ToString());

            // This is the same tariff-change path as `TarifeDegistir`, with two fixed type
            // parameters added and no `alternatif` value.
            istek = (HttpWebRequest)WebRequest.Create("http://acente.aksigorta.com.tr/WPProduction/PoliceUretim/SigortaUretimServis.svc/\"" + nyo + "\"/tarifedegis?tkonu=" + nyr + "&aracTipi=2&otoTipi=2&tarih=%27" + link2);
            if (isProxy == true || Degiskenler.isProxySifreKullan == true)
            {
                usingProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan == true)
                {
                    usingProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                istek.Proxy = usingProxy;
            }
            cookieContainer = new CookieContainer();
            foreach (var item in cookieBilgisi)
            {
                cookieContainer.Add(new Uri("http://acente.aksigorta.com.tr"), new System.Net.Cookie(item.Name, item.Value));
            }
            istek.Method = "GET";
            istek.CookieContainer = cookieContainer;
            istek.Accept = "application/json, text/javascript, */*; q=0.01";
            istek.Referer = "http://acente.aksigorta.com.tr/WPProduction/PoliceUretim/SigortaUretimServis.svc/\"" + nyo + "\"/tarifedegis?tkonu=" + nyr + "&tarih=%27" + link2 + "%27&alternatif=" + link2;
            istek.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            istek.Host = "acente.aksigorta.com.tr";

            // The request is sent outside the inner try, so a failed request propagates to
            // `pdftransfer` and ends the run. Failures after this point are absorbed below.
            WebResponse cevap = istek.GetResponse();
            var header = cevap.Headers.ToString();
            var vf = Environment.NewLine;
            var ss = Environment.NewLine;
            
            Stream gelenn = cevap.GetResponseStream();
            var toktok = new StreamReader(gelenn);
           




            {
                {
                    
                    // Any failure from here on is caught and ignored. In that case `kont.Dokuman`
                    // is not set and nothing is added to `ekler`, but the next record still
                    // proceeds.
                    try
                    { 

                    MemoryStream yanitAkisi = new MemoryStream();
                    gelenn.CopyTo(yanitAkisi);
                    cevap.Close();
                    // `CopyTo` leaves the buffer positioned at its end. Rewinding it means the
                    // bytes are read from the start when the buffer is handed on.
                    yanitAkisi.Position = 0;
                    string yanit = System.Text.Encoding.UTF8.GetString(yanitAkisi.ToArray());
                    // The file name comes from the reply: `\Poliçe`, then the text from `"Files":`
                    // up to, but not including, `],"URL`, then `]}`. If either key is missing, or
                    // the end key comes before the start key, `Substring` throws and the catch
                    // skips this record's document.
                    basla = yanit.IndexOf("\"Files\":"); 
                    son = yanit.IndexOf("],\"URL");
                    string dosyaYolu = Path.Combine(new string[] { Path.GetTempPath() }) + @"\Poliçe" + yanit.Substring(basla, son - basla) + "]}";
                        // A trailing separator is appended before the prefix test so that a
                        // sibling folder whose name merely begins with the temp folder's name does
                        // not pass. Any path that resolves outside the folder raises an
                        // `IOException`, which the catch swallows.
                        string tempKlasor = Path.GetFullPath(Path.GetTempPath());
                        if (!tempKlasor.EndsWith(Path.DirectorySeparatorChar.ToString()))
                        {
                            tempKlasor += Path.DirectorySeparatorChar;
                        }
                        if (!Path.GetFullPath(dosyaYolu).StartsWith(tempKlasor, StringComparison.OrdinalIgnoreCase))
                        {
                            throw new IOException("Dosya yolu geçici klasörün dışında.");
                        }
                        // The buffered reply is written to the computed path, and `kont.Dokuman`
                        // is set only after that write returns.
                        CopyStreamFile(yanitAkisi,dosyaYolu);
                        kont.Dokuman = dosyaYolu;
                        // The attachment copies the policy, endorsement and customer identifiers
                        // from `kont`, and stores the path as its description.
                        var ekl = new PoliceEklerSurregate();
                        ekl.PoliceID = kont.PolId;
                        ekl.Aciklama = dosyaYolu;
                        ekl.PoliceNo = kont.PoliceNo;
                        ekl.ZeyilNo = kont.ZeyilNo;
                        ekl.MusID = kont.MusID;
                        // The written file is read back in full. The bytes, file name and
                        // extension become the attachment's content fields.
                        FileStream fs = new FileStream(dosyaYolu, FileMode.Open, FileAccess.Read);
                        BinaryReader br = new BinaryReader(fs);
                        Byte[] bytes = br.ReadBytes((Int32)fs.Length);
                        br.Close();
                        fs.Close();
                        ekl.Dosya = bytes;
                        ekl.DosyaAdi = Path.GetFileName(dosyaYolu);
                        ekl.DosyaUzanti = Path.GetExtension(dosyaYolu);
                        ekler.Add(ekl);
                    }
                    catch
                    {
                     

                    }

                }

            }

        }
    }
}
