/*
 * Logs in to one remote web site and fetches pages from it over HTTP, keeping the session state in
 * this object's fields. LoginOl runs login1 to login4 in order; cookies cut from response headers
 * by a regex are merged into the shared kukiler list, and each later request replays that list.
 * OturumKoduAl pulls a session code out of a page into oturumKodu, and the page methods after it
 * put that code into their URLs, Referers or form body. Every request follows the same pattern:
 * optional proxy, a fresh CookieContainer filled from kukiler, fixed headers, then the body read
 * to a string. Progress goes out through barDurum.Durum and log, and failure through dur.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.IO;
using System.Text.RegularExpressions;
using System.ServiceModel;
using System.Globalization;
using Renci.SshNet;
using htmlag = HtmlAgilityPack;
using pdfc = ActiveUp.Net.Mail;
using System.Web;
using tb = TransferLibrary;
using BeltaVik;
using d = TransferLibrary.Degiskenler;
using System.Linq;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    public partial class tRay
    {
        public bool SanalPos;
        /// <summary>
        /// Set true when login1 fails or login2 finds its marker in the reply. LoginOl does not
        /// check it, so the later login steps still run after it is set.
        /// </summary>
        public bool dur;
        public bool isProxy;
        public int SirketSifre;
        public bool isFolder;
        public bool isDisAcente;
        public int IsOkunan;
        public int IsTransfer;
        public int Limit;
        public TimeSpan Fark;
        public int IsKaydedilen;
        public EndpointAddress epPolice;
        public int PerID;
        public int IsKayitli;
        public int IsHatali;
        public bool isKosullu;
        public bool isWebServis;
        PoliceListesi policeListesi;
        /// <summary>
        /// Progress counter that the login steps increment. A normal LoginOl run adds five, plus
        /// one more inside login2.
        /// </summary>
        public tbar.BarDurum barDurum = new tbar.BarDurum();
        public List<ServicePolice.HavuzKontrol> kontrol = new List<HavuzKontrol>();
        List<PoliceSurrogate> okunanPoliceler = new List<PoliceSurrogate>();
        public List<PoliceSurrogate> police = new List<PoliceSurrogate>();
        public List<PoliceEklerSurregate> ekler = new List<PoliceEklerSurregate>();
        PoliceSurrogate okunanPolice = new PoliceSurrogate();
        /// <summary>
        /// Holds the latest Durum.Log status text, overwritten by each login step.
        /// </summary>
        public string log = String.Empty;
        public string kullaniciAdi = String.Empty;
        public string sifre = String.Empty;
        public string proxy = String.Empty;
        public string link = String.Empty;
        /// <summary>
        /// Session timestamp query built by OturumKoduAl and rebuilt by OturumSayfasiGetir, so it
        /// reflects the time of the last of those calls.
        /// </summary>
        public string link2 = String.Empty;
        string geciciMetin1 = String.Empty;
        string geciciMetin2 = String.Empty;
        public string baslangicTarihi = String.Empty;
        public string bitisTarihi = String.Empty;
        public string Dosya = String.Empty;
        /// <summary>
        /// Only read as part of the Referer in OturumSayfasiGetir; it keeps its empty initial value
        /// unless something assigns it first.
        /// </summary>
        string sayfaKodu = String.Empty;
        public string Folder = String.Empty;
        /// <summary>
        /// Starts at a fixed value and is overwritten by OturumKoduAl when that page holds the
        /// marker. The URL and form builders below use whatever value it holds when they run.
        /// </summary>
        string oturumKodu = dz.ctf(-1751817790);
        public string perKullanici = String.Empty;
        public string perSifre = String.Empty;
        public string SirketAdi = String.Empty;
        public string wsKullaniciAdi = String.Empty;
        public string wsSifre = String.Empty;
        public string acenteKodu = String.Empty;
        string geciciMetin3 = String.Empty;
        string geciciMetin4 = String.Empty;
        /// <summary>
        /// Cookie list shared by every request. Each request copies only Name and Value into a new
        /// CookieContainer under one fixed Uri, so the Path, Domain and Expires set by
        /// CerezleriIsle never travel with a request.
        /// </summary>
        public List<CookieBilgisi> kukiler = new List<CookieBilgisi>();
        /// <summary>
        /// Timestamp query built by login3 and reused as part of login4's Referer, so login4 must
        /// run after login3.
        /// </summary>
        string girisZamani = String.Empty;
        string geciciMetin5 = String.Empty;
        string geciciMetin6 = String.Empty;
        /// <summary>
        /// All state comes from the field initializers. Callers set kullaniciAdi, sifre, proxy and
        /// isProxy before calling LoginOl.
        /// </summary>
        public tRay()
        {

        }
        /// <summary>
        /// Merges cookie text from a response into kukiler. The text is split on commas, and pieces
        /// that start with the skip marker are ignored. Name is everything before the first name
        /// marker, and Value is what lies between it and the first end marker. For example, with
        /// the name marker at index 3 and the end marker at index 7, Name is characters 0 to 2 and
        /// Value is characters 4 to 6.
        /// </summary>
        private void CerezleriIsle(string cerezMetni, string alanAdi)
        {
            // An empty piece, or a piece missing either marker, makes Substring throw. The catch
            // then ends the whole loop silently, keeping only the cookies merged before that
            // piece.
            try
            {
                om eslesme; 
                foreach (string parca in cerezMetni.Split(','))
                {
                    if (parca.Substring(0, 1) != dz.ctf(-1751816141))
                    {
                        eslesme = new om();
                        eslesme.pec = new CookieBilgisi();
                        int esittirYeri = parca.IndexOf(dz.ctf(-1751783641));
                        eslesme.pec.Name = parca.Substring(0, esittirYeri);
                        int bitisYeri = parca.IndexOf(dz.ctf(-1751783617));
                        eslesme.pec.Value = parca.Substring(esittirYeri + 1, bitisYeri - esittirYeri - 1);
                        // An existing entry chosen by the Where filter is updated in place, even
                        // when the new value is empty.
                        var mevcut = kukiler.Where(eslesme.ped).FirstOrDefault();
                        if (mevcut != null)
                        {
                            mevcut.Path = dz.ctf(-1751805671);
                            mevcut.Value = eslesme.pec.Value;
                            mevcut.Domain = alanAdi;
                        }
                        else if (eslesme.pec.Value != String.Empty & kukiler.Count < 8)
                        {
                            eslesme.pec.Path = dz.ctf(-1751805671);
                            eslesme.pec.Domain = alanAdi;
                            // Expiry is set one year from the local time now; no request sends it
                            // on, since only Name and Value are copied.
                            eslesme.pec.Expires = System.DateTime.Now.AddYears(1);
                            kukiler.Add(eslesme.pec);
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Runs the four login steps in a fixed order, because login4's Referer depends on
        /// girisZamani from login3. Returns whatever login4 returns, which is the kukiler list
        /// itself. If any step throws, it returns the empty list made here instead and logs status
        /// 5.
        /// </summary>
        public List<CookieBilgisi> LoginOl()
        {
            List<CookieBilgisi> cerezler = new List<CookieBilgisi>();
            log = Durum.Log(0);
            barDurum.Durum++;
            LogEkle(dz.ctf(-1751888187), String.Empty);
            try
            {
                // login1 catches its own errors, but errors from the request calls in login2,
                // login3 and login4 reach the catch below and skip the remaining steps.
                login1();
                barDurum.Durum++;
                login2();
                barDurum.Durum++;
                login3();
                barDurum.Durum++;
                cerezler = login4();
                barDurum.Durum++;
            }
            catch
            {
                log = Durum.Log(5);
                barDurum.Durum++;
                LogEkle(log, dz.ctf(-1751787449));
            }
            return cerezler;
        }
        public void login1()
        {
            // Opens the session with the first request. Automatic redirects are turned off so the
            // headers of this first response, and any cookies in them, can be read directly.
            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752050258));
            // The proxy is used when isProxy is set or global proxy credentials are enabled. In
            // the second case the proxy address still comes from the proxy field.
            if (isProxy || d.isProxySifreKullan)
            {
                WebProxy proxyAyari = new WebProxy(proxy, true);
                if (d.isProxySifreKullan)
                {
                    proxyAyari.Credentials = new NetworkCredential(d.proxyKullaniciAdi, d.proxySifre);
                }
                istek.Proxy = proxyAyari;
            }
            istek.AllowAutoRedirect = false;
            istek.Method = dz.ctf(-1751902043);
            istek.Accept = dz.ctf(-1751876674);
            istek.UserAgent = dz.ctf(-1751902202);
            istek.Host = dz.ctf(-1752050197);
            istek.Headers.Add(dz.ctf(-1751901766));
            try
            {
                WebResponse yanit = istek.GetResponse();
                string basliklar = yanit.Headers.ToString() + Environment.NewLine + Environment.NewLine;
                Regex desen = new Regex(dz.ctf(-1751901553), RegexOptions.IgnoreCase);
                // The first 12 characters of the regex match are dropped to leave only the cookie
                // text. If there is no match, Value is empty, Substring(12) throws, and the catch
                // marks the run as stopped.
                string cerezMetni = desen.Match(basliklar).Value.Substring(12);
                // Cookies are stored with the request's Host value as their domain.
                CerezleriIsle(cerezMetni, istek.Host);
                StreamReader okuyucu = new StreamReader(yanit.GetResponseStream());
                string icerik = okuyucu.ReadToEnd();
            }
            catch (Exception)
            {
                dur = true;
                log = Durum.Log(1);
                barDurum.Durum++;
            }
        }
        /// <summary>
        /// Posts the login form. kullaniciAdi goes into the body as it is, while sifre is
        /// URL-encoded. ContentLength is the UTF-8 byte count of the body, which can exceed the
        /// character count for non-ASCII input.
        /// </summary>
        public void login2()
        {
            HttpWebRequest istek; 
            byte[] veri; string formVerisi = dz.ctf(-1752097165) + kullaniciAdi + dz.ctf(-1752096834) + HttpUtility.UrlEncode(sifre) + dz.ctf(-1752096888); 
            veri = Encoding.UTF8.GetBytes(formVerisi);
            istek = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752050258));
            // This cookie is appended directly, bypassing CerezleriIsle and its limit of eight.
            // Each call adds another entry, so repeated logins leave duplicates in kukiler.
            kukiler.Add(new CookieBilgisi
            {
                Name = dz.ctf(-1752097015),
                Value = kullaniciAdi
            });
            if (isProxy || d.isProxySifreKullan)
            {
                WebProxy proxyAyari = new WebProxy(proxy, true);
                if (d.isProxySifreKullan)
                {
                    proxyAyari.Credentials = new NetworkCredential(d.proxyKullaniciAdi, d.proxySifre);
                }
                istek.Proxy = proxyAyari;
            }
            CookieContainer cerezKutusu = new CookieContainer();
            foreach (CookieBilgisi cerez in kukiler)
            {
                cerezKutusu.Add(new Uri(dz.ctf(-1752050229)), new Cookie(cerez.Name, cerez.Value));
            }
            istek.AllowAutoRedirect = false;
            istek.Method = dz.ctf(-1751901272);
            istek.ContentLength = veri.Length;
            istek.CookieContainer = cerezKutusu;
            istek.Referer = dz.ctf(-1752050258);
            istek.Accept = dz.ctf(-1751889600);
            istek.ContentType = dz.ctf(-1751667349);
            istek.UserAgent = dz.ctf(-1751902202);
            istek.Host = dz.ctf(-1752050197);
            istek.Headers.Add(dz.ctf(-1751901870));
            Stream istekAkisi = istek.GetRequestStream();
            istekAkisi.Write(veri, 0, veri.Length);
            istekAkisi.Close();
            // The reply is decoded with a fixed named encoding rather than the response's charset.
            // An error from GetResponse is not caught here and goes up to LoginOl.
            StreamReader okuyucu = new StreamReader(istek.GetResponse().GetResponseStream(), Encoding.GetEncoding(dz.ctf(-1751901793)));
            string icerik = okuyucu.ReadToEnd();
            try
            {
                // Finding the marker in the reply counts as a failed login. That path increments
                // barDurum twice, and success increments it once.
                if (icerik.IndexOf(dz.ctf(-1752096948)) > -1)
                {
                    dur = true;
                    log = Durum.Log(3);
                    barDurum.Durum++;
                }
                else
                {
                    log = Durum.Log(2);
                }
                barDurum.Durum++;
            }
            catch
            {
            }
        }
        public void login3()
        {
            // Adds a fixed cookie directly to kukiler; each call adds another copy.
            kukiler.Add(new CookieBilgisi
            {
                Name = dz.ctf(-1752100633),
                Value = dz.ctf(-1751816192)
            }); 
            HttpWebRequest istek; 
            DateTime simdi = DateTime.Now;
            int yil = simdi.Year, ay = simdi.Month, gun = simdi.Day; 
            // Days below 10 get a prefix, so day 7 becomes the prefix plus "7" while day 17 stays
            // "17".
            string gunMetni = simdi.Day < 10 ? dz.ctf(-1751815979) + simdi.Day.ToString() : simdi.Day.ToString();
            // ToLongTimeString follows the current culture, so the time part of the query changes
            // with machine settings.
            string saat = simdi.ToLongTimeString();
            // Both date strings are built from a DateTime with no time of day, so any time fields
            // in the two formats come out as midnight.
            string tarih1 = new DateTime(yil, ay, gun).ToString(dz.ctf(-1751665020), CultureInfo.InvariantCulture); 
            string tarih2 = new DateTime(yil, ay, gun).ToString(dz.ctf(-1751664998), CultureInfo.InvariantCulture); 
            // The query joins the two dates, the padded day, the time and the year with the
            // separator, URL-encoded as one value. It is saved in girisZamani for login4.
            girisZamani = HttpUtility.UrlEncode(tarih2 + dz.ctf(-1751816141) + tarih1 + dz.ctf(-1751816141) + gunMetni + dz.ctf(-1751816141) + saat + dz.ctf(-1751816141) + yil.ToString());
            istek = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752050400) + girisZamani);
            if (isProxy || d.isProxySifreKullan)
            {
                WebProxy proxyAyari = new WebProxy(proxy, true);
                if (d.isProxySifreKullan)
                {
                    proxyAyari.Credentials = new NetworkCredential(d.proxyKullaniciAdi, d.proxySifre);
                }
                istek.Proxy = proxyAyari;
            }
            CookieContainer cerezKutusu = new CookieContainer();
            foreach (CookieBilgisi cerez in kukiler)
            {
                cerezKutusu.Add(new Uri(dz.ctf(-1752050229)), new Cookie(cerez.Name, cerez.Value));
            }
            istek.CookieContainer = cerezKutusu;
            istek.AllowAutoRedirect = false;
            istek.Method = dz.ctf(-1751902043);
            istek.Accept = dz.ctf(-1751876674);
            istek.Referer = dz.ctf(-1752050258);
            istek.UserAgent = dz.ctf(-1751902202);
            istek.Host = dz.ctf(-1752050197);
            istek.Headers.Add(dz.ctf(-1751901766));
            // Nothing from this response is kept; the body is read and discarded.
            WebResponse yanit = istek.GetResponse();
            string basliklar = yanit.Headers.ToString(); 
            string satirSonu = Environment.NewLine + Environment.NewLine;
            StreamReader okuyucu = new StreamReader(yanit.GetResponseStream());
            string icerik = okuyucu.ReadToEnd();
        }
        /// <summary>
        /// Requests a page whose URL contains kullaniciAdi, with a Referer that repeats login3's
        /// URL. It then merges any cookies from the reply and returns the live kukiler list, not a
        /// copy.
        /// </summary>
        public List<CookieBilgisi> login4()
        {
            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752050342) + kullaniciAdi + dz.ctf(-1752049924));
            if (isProxy || d.isProxySifreKullan)
            {
                WebProxy proxyAyari = new WebProxy(proxy, true);
                if (d.isProxySifreKullan)
                {
                    proxyAyari.Credentials = new NetworkCredential(d.proxyKullaniciAdi, d.proxySifre);
                }
                istek.Proxy = proxyAyari;
            }
            CookieContainer cerezKutusu = new CookieContainer();
            foreach (CookieBilgisi cerez in kukiler)
            {
                cerezKutusu.Add(new Uri(dz.ctf(-1752050229)), new Cookie(cerez.Name, cerez.Value));
            }
            istek.CookieContainer = cerezKutusu;
            istek.AllowAutoRedirect = false;
            istek.Method = dz.ctf(-1751902043);
            istek.Accept = dz.ctf(-1751876674);
            istek.Referer = dz.ctf(-1752050400) + girisZamani;
            istek.UserAgent = dz.ctf(-1751902202);
            istek.Host = dz.ctf(-1752050197);
            istek.Headers.Add(dz.ctf(-1751901766));
            // GetResponse sits outside the try, so a request failure goes up to LoginOl. Only the
            // cookie parsing after it is silenced.
            WebResponse yanit = istek.GetResponse();
            WebHeaderCollection basliklar = yanit.Headers; 
            try
            {
                string baslikMetni = basliklar.ToString() + Environment.NewLine + Environment.NewLine; 
                Regex desen = new Regex(dz.ctf(-1751901553), RegexOptions.IgnoreCase); 
                string cerezMetni;
                cerezMetni = desen.Match(baslikMetni).Value.Substring(12); 
                CerezleriIsle(cerezMetni, istek.Host);
                StreamReader okuyucu = new StreamReader(yanit.GetResponseStream());
                string icerik = okuyucu.ReadToEnd();
            }
            catch
            {
            }
            return kukiler;
        }
        /// <summary>
        /// Returns true when the page body does not contain the marker text. Redirects are left at
        /// the default here, so the body checked is the one from the final location.
        /// </summary>
        bool OturumAcikMi()
        {
            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752049956));
            if (isProxy || d.isProxySifreKullan)
            {
                WebProxy proxyAyari = new WebProxy(proxy, true);
                if (d.isProxySifreKullan)
                {
                    proxyAyari.Credentials = new NetworkCredential(d.proxyKullaniciAdi, d.proxySifre);
                }
                istek.Proxy = proxyAyari;
            }
            CookieContainer cerezKutusu = new CookieContainer();
            foreach (CookieBilgisi cerez in kukiler)
            {
                cerezKutusu.Add(new Uri(dz.ctf(-1752050229)), new Cookie(cerez.Name, cerez.Value));
            }
            istek.CookieContainer = cerezKutusu;
            istek.Method = dz.ctf(-1751902043);
            istek.Accept = dz.ctf(-1751889600);
            istek.Referer = dz.ctf(-1752050108);
            istek.UserAgent = dz.ctf(-1751902202);
            istek.Host = dz.ctf(-1752050197);
            WebResponse yanit = istek.GetResponse();
            string basliklar = yanit.Headers.ToString(); 
            string satirSonu = Environment.NewLine + Environment.NewLine;
            StreamReader okuyucu = new StreamReader(yanit.GetResponseStream());
            string icerik = okuyucu.ReadToEnd(); 
            return icerik.IndexOf(dz.ctf(-1752049777)) == -1;
        }
        /// <summary>
        /// Fetches one fixed page with the current cookies and returns its body. It differs from
        /// SayfaGetirB only in the URL.
        /// </summary>
        string SayfaGetirA()
        {
            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752049681));
            if (isProxy || d.isProxySifreKullan)
            {
                WebProxy proxyAyari = new WebProxy(proxy, true);
                if (d.isProxySifreKullan)
                {
                    proxyAyari.Credentials = new NetworkCredential(d.proxyKullaniciAdi, d.proxySifre);
                }
                istek.Proxy = proxyAyari;
            }
            CookieContainer cerezKutusu = new CookieContainer();
            foreach (CookieBilgisi cerez in kukiler)
            {
                cerezKutusu.Add(new Uri(dz.ctf(-1752050229)), new Cookie(cerez.Name, cerez.Value));
            }
            istek.CookieContainer = cerezKutusu;
            istek.Method = dz.ctf(-1751902043);
            istek.Accept = dz.ctf(-1751889600);
            istek.Referer = dz.ctf(-1752050108);
            istek.UserAgent = dz.ctf(-1751902202);
            istek.Host = dz.ctf(-1752050197);
            WebResponse yanit = istek.GetResponse();
            string basliklar = yanit.Headers.ToString(); 
            string satirSonu = Environment.NewLine + Environment.NewLine;
            StreamReader okuyucu = new StreamReader(yanit.GetResponseStream());
            return okuyucu.ReadToEnd();
        }
        /// <summary>
        /// Same as SayfaGetirA except for the URL requested.
        /// </summary>
        string SayfaGetirB()
        {
            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752049897));
            if (isProxy || d.isProxySifreKullan)
            {
                WebProxy proxyAyari = new WebProxy(proxy, true);
                if (d.isProxySifreKullan)
                {
                    proxyAyari.Credentials = new NetworkCredential(d.proxyKullaniciAdi, d.proxySifre);
                }
                istek.Proxy = proxyAyari;
            }
            CookieContainer cerezKutusu = new CookieContainer();
            foreach (CookieBilgisi cerez in kukiler)
            {
                cerezKutusu.Add(new Uri(dz.ctf(-1752050229)), new Cookie(cerez.Name, cerez.Value));
            }
            istek.CookieContainer = cerezKutusu;
            istek.Method = dz.ctf(-1751902043);
            istek.Accept = dz.ctf(-1751889600);
            istek.Referer = dz.ctf(-1752050108);
            istek.UserAgent = dz.ctf(-1751902202);
            istek.Host = dz.ctf(-1752050197);
            WebResponse yanit = istek.GetResponse();
            string basliklar = yanit.Headers.ToString(); 
            string satirSonu = Environment.NewLine + Environment.NewLine;
            StreamReader okuyucu = new StreamReader(yanit.GetResponseStream());
            return okuyucu.ReadToEnd();
        }
        /// <summary>
        /// Requests a page with a fresh timestamp query stored in link2, then pulls the session
        /// code out of the body into oturumKodu and returns the full body.
        /// </summary>
        string OturumKoduAl()
        {
            HttpWebRequest istek; string icerik; int baslangic, bitis, uzunluk; DateTime simdi = DateTime.Now; int yil = simdi.Year; int ay = simdi.Month; int gun = simdi.Day; string gunMetni = simdi.Day < 10 ? dz.ctf(-1751815979) + simdi.Day.ToString() : simdi.Day.ToString();
            string saat = simdi.ToLongTimeString();
            string tarih1 = new DateTime(yil, ay, gun).ToString(dz.ctf(-1751665020), CultureInfo.InvariantCulture); 
            string tarih2 = new DateTime(yil, ay, gun).ToString(dz.ctf(-1751664998), CultureInfo.InvariantCulture); 
            link2 = HttpUtility.UrlEncode(tarih2 + dz.ctf(-1751816141) + tarih1 + dz.ctf(-1751816141) + gunMetni + dz.ctf(-1751816141) + saat + dz.ctf(-1751816141) + yil.ToString());
            istek = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752053601) + link2);
            if (isProxy || d.isProxySifreKullan)
            {
                WebProxy proxyAyari = new WebProxy(proxy, true);
                if (d.isProxySifreKullan)
                {
                    proxyAyari.Credentials = new NetworkCredential(d.proxyKullaniciAdi, d.proxySifre);
                }
                istek.Proxy = proxyAyari;
            }
            CookieContainer cerezKutusu = new CookieContainer();
            foreach (CookieBilgisi cerez in kukiler)
            {
                cerezKutusu.Add(new Uri(dz.ctf(-1752050229)), new Cookie(cerez.Name, cerez.Value));
            }
            istek.CookieContainer = cerezKutusu;
            istek.Method = dz.ctf(-1751902043);
            istek.Accept = dz.ctf(-1751901845);
            istek.UserAgent = dz.ctf(-1751902202);
            istek.Host = dz.ctf(-1752050197);
            istek.Headers.Add(dz.ctf(-1751901870));
            WebResponse yanit = istek.GetResponse();
            string basliklar = yanit.Headers.ToString(); 
            string satirSonu = Environment.NewLine + Environment.NewLine;
            StreamReader okuyucu = new StreamReader(yanit.GetResponseStream());
            icerik = okuyucu.ReadToEnd(); 
            // The test is > 1, not > -1, so a marker found at index 0 or 1 leaves oturumKodu
            // unchanged.
            if (icerik.IndexOf(dz.ctf(-1751667481)) > 1)
            {
                // The code starts 13 characters past the marker's start and ends at the next end
                // marker. For example, a marker at 100 and an end marker at 145 give start 113,
                // length 32, and characters 113 to 144.
                baslangic = icerik.IndexOf(dz.ctf(-1751667481)) + 13;
                bitis = icerik.IndexOf(dz.ctf(-1751862591), baslangic);
                // When no end marker follows, bitis is -1, the length goes negative, and Substring
                // throws. Nothing here catches that.
                uzunluk = bitis - baslangic;
                oturumKodu = icerik.Substring(baslangic, uzunluk);
            }
            return icerik;
        }
        /// <summary>
        /// Fetches a page whose URL contains oturumKodu, so OturumKoduAl must have set the code
        /// first. It rebuilds link2 from the current time only for the Referer, so link2 can differ
        /// from the value sent by OturumKoduAl.
        /// </summary>
        string OturumSayfasiGetir()
        {
            HttpWebRequest istek; DateTime simdi = DateTime.Now; int yil = simdi.Year, ay = simdi.Month, gun = simdi.Day; string gunMetni = simdi.Day < 10 ? dz.ctf(-1751815979) + simdi.Day.ToString() : simdi.Day.ToString();
            string saat = simdi.ToLongTimeString();
            string tarih1 = new DateTime(yil, ay, gun).ToString(dz.ctf(-1751665020), CultureInfo.InvariantCulture); 
            string tarih2 = new DateTime(yil, ay, gun).ToString(dz.ctf(-1751664998), CultureInfo.InvariantCulture); 
            link2 = HttpUtility.UrlEncode(tarih2 + dz.ctf(-1751816141) + tarih1 + dz.ctf(-1751816141) + gunMetni + dz.ctf(-1751816141) + saat + dz.ctf(-1751816141) + yil.ToString());
            istek = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752053668) + oturumKodu + dz.ctf(-1751667602));
            if (isProxy || d.isProxySifreKullan)
            {
                WebProxy proxyAyari = new WebProxy(proxy, true);
                if (d.isProxySifreKullan)
                {
                    proxyAyari.Credentials = new NetworkCredential(d.proxyKullaniciAdi, d.proxySifre);
                }
                istek.Proxy = proxyAyari;
            }
            CookieContainer cerezKutusu = new CookieContainer();
            foreach (CookieBilgisi cerez in kukiler)
            {
                cerezKutusu.Add(new Uri(dz.ctf(-1752050229)), new Cookie(cerez.Name, cerez.Value));
            }
            istek.CookieContainer = cerezKutusu;
            istek.Method = dz.ctf(-1751902043);
            istek.Referer = dz.ctf(-1752053251) + sayfaKodu + dz.ctf(-1752053394) + link2;
            istek.Accept = dz.ctf(-1751901845);
            istek.UserAgent = dz.ctf(-1751902202);
            istek.Host = dz.ctf(-1752050197);
            istek.Headers.Add(dz.ctf(-1751901870));
            WebResponse yanit = istek.GetResponse();
            string basliklar = yanit.Headers.ToString(); 
            string satirSonu = Environment.NewLine + Environment.NewLine;
            StreamReader okuyucu = new StreamReader(yanit.GetResponseStream());
            return okuyucu.ReadToEnd();
        }
        /// <summary>
        /// The Referer repeats the URL of OturumSayfasiGetir, so it mirrors a visit that follows
        /// that page. Returns the body.
        /// </summary>
        string DetaySayfasiGetir()
        {
            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752053064) + oturumKodu + dz.ctf(-1752099652));
            if (isProxy || d.isProxySifreKullan)
            {
                WebProxy proxyAyari = new WebProxy(proxy, true);
                if (d.isProxySifreKullan)
                {
                    proxyAyari.Credentials = new NetworkCredential(d.proxyKullaniciAdi, d.proxySifre);
                }
                istek.Proxy = proxyAyari;
            }
            CookieContainer cerezKutusu = new CookieContainer();
            foreach (CookieBilgisi cerez in kukiler)
            {
                cerezKutusu.Add(new Uri(dz.ctf(-1752050229)), new Cookie(cerez.Name, cerez.Value));
            }
            istek.CookieContainer = cerezKutusu;
            istek.Method = dz.ctf(-1751902043);
            istek.Referer = dz.ctf(-1752053668) + oturumKodu + dz.ctf(-1751667602);
            istek.Accept = dz.ctf(-1751901845);
            istek.UserAgent = dz.ctf(-1751902202);
            istek.Host = dz.ctf(-1752050197);
            istek.Headers.Add(dz.ctf(-1751901870));
            WebResponse yanit = istek.GetResponse();
            string basliklar = yanit.Headers.ToString(); 
            string satirSonu = Environment.NewLine + Environment.NewLine;
            StreamReader okuyucu = new StreamReader(yanit.GetResponseStream());
            return okuyucu.ReadToEnd();
        }
        /// <summary>
        /// The Referer repeats DetaySayfasiGetir's URL. The URL is the same as in
        /// ListeSayfasiYenidenGetir; only the Referer differs.
        /// </summary>
        string ListeSayfasiGetir()
        {
            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752053049) + oturumKodu);
            if (isProxy || d.isProxySifreKullan)
            {
                WebProxy proxyAyari = new WebProxy(proxy, true);
                if (d.isProxySifreKullan)
                {
                    proxyAyari.Credentials = new NetworkCredential(d.proxyKullaniciAdi, d.proxySifre);
                }
                istek.Proxy = proxyAyari;
            }
            CookieContainer cerezKutusu = new CookieContainer();
            foreach (CookieBilgisi cerez in kukiler)
            {
                cerezKutusu.Add(new Uri(dz.ctf(-1752050229)), new Cookie(cerez.Name, cerez.Value));
            }
            istek.CookieContainer = cerezKutusu;
            istek.Method = dz.ctf(-1751902043);
            istek.Referer = dz.ctf(-1752053064) + oturumKodu + dz.ctf(-1752099652);
            istek.Accept = dz.ctf(-1751901845);
            istek.UserAgent = dz.ctf(-1751902202);
            istek.Host = dz.ctf(-1752050197);
            WebResponse yanit = istek.GetResponse();
            string basliklar = yanit.Headers.ToString(); 
            string satirSonu = Environment.NewLine + Environment.NewLine;
            StreamReader okuyucu = new StreamReader(yanit.GetResponseStream());
            return okuyucu.ReadToEnd();
        }
        /// <summary>
        /// Requests the same URL as ListeSayfasiGetir, but with OturumSayfasiGetir's URL as the
        /// Referer.
        /// </summary>
        string ListeSayfasiYenidenGetir()
        {
            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752053049) + oturumKodu);
            if (isProxy || d.isProxySifreKullan)
            {
                WebProxy proxyAyari = new WebProxy(proxy, true);
                if (d.isProxySifreKullan)
                {
                    proxyAyari.Credentials = new NetworkCredential(d.proxyKullaniciAdi, d.proxySifre);
                }
                istek.Proxy = proxyAyari;
            }
            CookieContainer cerezKutusu = new CookieContainer();
            foreach (CookieBilgisi cerez in kukiler)
            {
                cerezKutusu.Add(new Uri(dz.ctf(-1752050229)), new Cookie(cerez.Name, cerez.Value));
            }
            istek.CookieContainer = cerezKutusu;
            istek.Method = dz.ctf(-1751902043);
            istek.Referer = dz.ctf(-1752053668) + oturumKodu + dz.ctf(-1751667602);
            istek.Accept = dz.ctf(-1751901845);
            istek.UserAgent = dz.ctf(-1751902202);
            istek.Host = dz.ctf(-1752050197);
            WebResponse yanit = istek.GetResponse();
            string basliklar = yanit.Headers.ToString(); 
            string satirSonu = Environment.NewLine + Environment.NewLine;
            StreamReader okuyucu = new StreamReader(yanit.GetResponseStream());
            return okuyucu.ReadToEnd();
        }
        /// <summary>
        /// Posts a form whose body contains oturumKodu, with DetaySayfasiGetir's URL as the
        /// Referer. Three extra headers are added. The reply is decoded with the same named
        /// encoding as login2 and returned.
        /// </summary>
        string ListeVerisiGonder()
        {
            HttpWebRequest istek; string formVerisi = dz.ctf(-1751666700) + oturumKodu + dz.ctf(-1752088774); byte[] veri; veri = Encoding.UTF8.GetBytes(formVerisi);
            istek = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752053148));
            if (isProxy || d.isProxySifreKullan)
            {
                WebProxy proxyAyari = new WebProxy(proxy, true);
                if (d.isProxySifreKullan)
                {
                    proxyAyari.Credentials = new NetworkCredential(d.proxyKullaniciAdi, d.proxySifre);
                }
                istek.Proxy = proxyAyari;
            }
            CookieContainer cerezKutusu = new CookieContainer();
            foreach (CookieBilgisi cerez in kukiler)
            {
                cerezKutusu.Add(new Uri(dz.ctf(-1752050229)), new Cookie(cerez.Name, cerez.Value));
            }
            istek.Method = dz.ctf(-1751901272);
            istek.ContentLength = veri.Length;
            istek.CookieContainer = cerezKutusu;
            istek.Referer = dz.ctf(-1752053064) + oturumKodu + dz.ctf(-1752099652);
            istek.Accept = dz.ctf(-1751889600);
            istek.UserAgent = dz.ctf(-1751902202);
            istek.ContentType = dz.ctf(-1751667349);
            istek.Host = dz.ctf(-1752050197);
            istek.Headers.Add(dz.ctf(-1751726561));
            istek.Headers.Add(dz.ctf(-1751901870));
            istek.Headers.Add(dz.ctf(-1752066789));
            Stream istekAkisi = istek.GetRequestStream();
            istekAkisi.Write(veri, 0, veri.Length);
            istekAkisi.Close();
            WebResponse yanit = istek.GetResponse();
            string basliklar = yanit.Headers.ToString(); 
            StreamReader okuyucu = new StreamReader(yanit.GetResponseStream(), Encoding.GetEncoding(dz.ctf(-1751901793)));
            return okuyucu.ReadToEnd();
        }
    }
}
