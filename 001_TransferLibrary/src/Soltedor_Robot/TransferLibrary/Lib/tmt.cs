/*
 * Logs into an insurance agency web portal with HttpWebRequest, walks its ASP.NET pages, requests
 * a policy report for each date window, parses the returned XML into PoliceSurrogate records and
 * sends them asynchronously to a police web service; when Dosya is set, it parses a local XML file
 * instead. The session is carried between calls in fields: cookies in kukiler, the hidden form
 * values (viewState, eventTarget, eventValidation), which most page loads overwrite, and the
 * agency selections scraped from the package page. The calls must run in transfer's order, because
 * each request posts or reads what the previous one stored. Records are filtered against kontrol,
 * collected in havuzListesi and saved in one asynchronous call. Progress is reported by
 * incrementing barDurum.Durum and by sending log entries through logEkle.
 */
using Microsoft.Office.Interop.Excel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Web;
using System.Xml.Linq;
using TransferLibrary.ServicePolice;
using TransferLibrary;
using BeltaVik;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using System.ServiceModel;
using HtmlAgilityPack;
using System.Security.Cryptography.X509Certificates;

namespace TransferLibrary
{
    /// <summary>
    /// Holds one run's configuration, session state and results. A caller fills credentials, dates,
    /// Limit, Fark, epPolice and the filter lists, then calls transfer. The page methods pass state
    /// to each other mostly through these fields, not through return values, so a page method
    /// depends on the cookies and hidden form values left by the one before it.
    /// </summary>
    public class tTmt
    {
        #region degiskenler

        /// <summary>
        /// isProxy routes requests through the proxy address. A request is also proxied whenever
        /// Degiskenler.isProxySifreKullan is set, even when isProxy is false. dur becomes true when
        /// a guarded request fails or the login page shows its error span. SanalPos is copied into
        /// every record and installment, and it sets TahsilatSekli to 1.
        /// </summary>
        public bool isProxy, dur = false, SanalPos = false;
        /// <summary>
        /// kullanici and Sifre log into the portal, while perKullanici and perSifre authenticate
        /// the police service calls. baslangicTarihi and bitisTarihi are parsed with DateTime.Parse
        /// and written back with ToShortDateString, so both follow the current culture. A non-empty
        /// Dosya skips the web session and reads the XML file at that path. SirketAdi becomes
        /// FormAdi in every log entry.
        /// </summary>
        public string kullanici = string.Empty, Sifre = string.Empty, proxy = string.Empty, log = string.Empty, Dosya = string.Empty, Folder = string.Empty, baslangicTarihi = string.Empty, bitisTarihi = string.Empty, acenteNo = string.Empty, bolgeNo = string.Empty, acenteAdi = string.Empty, perKullanici = string.Empty, perSifre = string.Empty, SirketAdi = string.Empty;
        /// <summary>
        /// IsOkunan counts policies read, IsTransfer those queued for saving, and IsKaydedilen
        /// those the service returned without an error text. Limit is the maximum number of days
        /// per report request. transfer may shrink Limit for the last window and leaves the smaller
        /// value in place. SirketSifre becomes each record's SirketID.
        /// </summary>
        public int SirketSifre = 0, IsOkunan = 0, IsTransfer = 0, Limit, IsKaydedilen = 0;
        /// <summary>
        /// Only Days and TotalDays are read, to decide whether and how to split the date range.
        /// Fark is not computed here, so the caller must keep it consistent with baslangicTarihi
        /// and bitisTarihi.
        /// </summary>
        public TimeSpan Fark;
        /// <summary>
        /// The endpoint for every PoliceServiceClient built in havuzaKaydet and logEkle; a new
        /// client is created for each call.
        /// </summary>
        public EndpointAddress epPolice;
        /// <summary>
        /// Durum is incremented at many steps as a progress counter. The number of increments per
        /// run depends on the path taken and on how many policies are read.
        /// </summary>
        public tbar.BarDurum barDurum = new tbar.BarDurum();
        /// <summary>
        /// Already known policies. A record matches when PoliceNo, YenilemeNo and ZeyilNo are all
        /// equal, and isKosullu decides whether matching records are skipped or are the only ones
        /// kept.
        /// </summary>
        public List<HavuzKontrol> kontrol = new List<HavuzKontrol>();
        /// <summary>
        /// Records built by xmlOku across all windows. transfer returns this list and havuzaKaydet
        /// sends it. Nothing here clears it, so a second transfer on the same instance appends to
        /// the first run's records.
        /// </summary>
        List<PoliceSurrogate> havuzListesi = new List<PoliceSurrogate>();
        public List<HasarSurregate> hasarListesi = new List<HasarSurregate>();
        public List<PoliceSurrogate> police = new List<PoliceSurrogate>();
        public List<PoliceEklerSurregate> ekler = new List<PoliceEklerSurregate>();
        PoliceSurrogate tmpPolice = new PoliceSurrogate();
        /// <summary>
        /// PerID is stamped on every log entry. IsKayitli counts policies filtered out by the
        /// kontrol check, and IsHatali counts policies or agencies whose conversion threw.
        /// </summary>
        public int PerID = 0, IsKayitli = 0, IsHatali = 0;
        /// <summary>
        /// These are the ASP.NET hidden form values from the most recently parsed page. linkAl2,
        /// UIFrameSet, sehSayfasi, docSayfasi and paketAdresiAl overwrite them, and loginOl and
        /// raporHazirla post them back. paketAdresi is the relative URL found by paketAdresiAl.
        /// raporId is cut from the raporHazirla response and used by raporAl.
        /// </summary>
        private string eventTarget = string.Empty, viewState = string.Empty, eventValidation = string.Empty, paketAdresi = string.Empty, raporId = string.Empty;
        /// <summary>
        /// Cookies are stored by name. Every request copies them into a fresh CookieContainer, so
        /// only cookies recorded through cookieEkle are ever sent. cookieEkle adds new names only
        /// while fewer than eight are held.
        /// </summary>
        public List<CookieBilgisi> kukiler = new List<CookieBilgisi>();
        /// <summary>
        /// isDisAcente is copied into each record's DisAcente. isKosullu inverts the kontrol filter
        /// in xmlOku.
        /// </summary>
        public bool isDisAcente = false, isKosullu = false;
        private Microsoft.Office.Interop.Excel.Application app = new Microsoft.Office.Interop.Excel.Application();


        /// <summary>
        /// Scraped from the package page by paketSayfasi and posted back by raporHazirla.
        /// acenteKodu is the text before the first space of acenteSecimi, acenteNo is the text
        /// before the first space of altBirimSecimi, and secilenler is the text before the first
        /// space of secilenlerSecimi.
        /// </summary>
        string acenteSecimi = string.Empty, acenteKodu = string.Empty, altBirimSecimi = string.Empty, ekBilgi = string.Empty, secilenlerSecimi = string.Empty, secilenler = string.Empty;
        #endregion

        /// <summary>
        /// Runs one complete transfer and returns havuzListesi. In web mode it fetches the entry
        /// and login pages, logs in, walks the frame pages to the package page, then prepares and
        /// downloads one report per date window and parses each. In file mode it only parses Dosya.
        /// Any exception from these steps lands in the single catch, which logs and returns
        /// whatever was collected so far. Saving is asynchronous, so the returned records may not
        /// yet be stored when this method returns.
        /// </summary>
        public List<PoliceSurrogate> transfer()
        {
            log = Durum.Log(0);
            barDurum.Durum++;
            // The first log entry is sent before any page request, so epPolice, perKullanici and
            // perSifre must already be set.
            logEkle("Service", string.Empty);
            try
            {
                // An empty Dosya selects the live web session; otherwise the else branch reads the
                // local XML file.
                if (this.Dosya == string.Empty)
                {
                    // The three returned page texts are not used here. linkAl and linkAl1 change
                    // fields only when they fail. linkAl2 captures the hidden login fields and the
                    // session cookie that loginOl posts.
                    linkAl();
                    linkAl1();
                    linkAl2();

                    // loginOl does not catch network errors, so a failed login request ends the
                    // run in the outer catch rather than setting dur.
                    loginOl();
                    // UIFrameSet, sehSayfasi and docSayfasi follow the portal's frame navigation,
                    // and each replaces the hidden form values. They throw on any HTTP error.
                    UIFrameSet();
                    sehSayfasi();

                    docSayfasi();
                    // paketAdresiAl loads the document page again to find the package iframe URL.
                    // paketSayfasi then loads that URL to scrape the agency selections that
                    // raporHazirla needs.
                    paketAdresiAl();
                    paketSayfasi(paketAdresi);
                    // Splits the range into windows of at most Limit days when it is longer than
                    // Limit. With Fark.Days 10 and Limit 4: i=0 covers days 0-3 and i=4 covers
                    // days 4-7. At i=8, 10 < 12, so Limit becomes 2 and the window covers days
                    // 8-9. i then becomes 10 and the loop ends.
                    if (Fark.Days > Limit)
                    {
                        // Start is read once from the original start date, because baslangicTarihi
                        // is overwritten inside the loop.
                        DateTime Start = DateTime.Parse(baslangicTarihi);
                        for (int i = 0; i < Fark.TotalDays; i = i + Limit)
                        {
                            // Shortens the final window so it stops at Fark.Days. Because the loop
                            // step is Limit, the shortened value also ends the loop.
                            if (Fark.Days < i + Limit)
                            {
                                Limit = Fark.Days - i;
                            }
                            baslangicTarihi = Start.AddDays(i).ToShortDateString();
                            // The end date is inclusive. A Limit of 4 gives an end date 3 days
                            // after the window's start.
                            bitisTarihi = DateTime.Parse(baslangicTarihi).AddDays(Limit - 1).ToShortDateString();
                            // raporHazirla posts the window and stores raporId. raporAl must
                            // follow because it fetches that id. xmlOku then appends the parsed
                            // policies to havuzListesi.
                            raporHazirla();

                            xmlOku(raporAl());
                        }
                    }
                    else
                    {
                        // A range not longer than Limit is fetched with one report, using the
                        // dates exactly as the caller set them.
                        raporHazirla();
                        xmlOku(raporAl());
                    }
                }
                else
                {
                    // In file mode, the empty argument makes xmlOku load the file named by Dosya.
                    xmlOku(string.Empty);
                }
                // Reached only when every report was parsed without an exception escaping xmlOku.
                log = Durum.Log(10);
                barDurum.Durum++;
                // Only a non-empty list is sent. If policies were read but all were filtered out
                // or failed, only a count is logged.
                if (havuzListesi.Count > 0)
                {
                    havuzaKaydet();
                }
                else if (IsOkunan > 0)
                {
                    logEkle(IsOkunan + " adet veri okundu", string.Empty);
                }
            }
            catch
            {
                // Any exception from the web steps or from parsing ends here. The message is
                // logged with the "catch" tag, and the list collected so far is still returned.
                log = Durum.Log(5);
                barDurum.Durum++;
                logEkle(log, "catch");
            }
            return havuzListesi;
        }

        /// <summary>
        /// Logs the read and queued counts, then sends the whole havuzListesi in one asynchronous
        /// HavuzEkleSP call. The reply is handled in havuzaKaydetTamamlandi, possibly after
        /// transfer has already returned.
        /// </summary>
        void havuzaKaydet()
        {
            logEkle(IsOkunan + " adet veri okundu " + IsTransfer + " adet veri transfere aktarıldı.", string.Empty);
            // The named binding is looked up in the application's WCF client configuration and
            // combined with epPolice.
            PoliceServiceClient c = new PoliceServiceClient("BasicHttpBinding_PoliceService", epPolice);
            // The handler is attached before the call starts, so the completion event cannot be
            // missed.
            c.HavuzEkleSPCompleted += havuzaKaydetTamamlandi;
            c.HavuzEkleSPAsync(perKullanici, perSifre, havuzListesi);
        }
        /// <summary>
        /// Counts an entry in the service's returned list as stored when its Hata is empty. If any
        /// entry is clean, IsKaydedilen grows by the clean count (three entries with two empty Hata
        /// values add 2) and a success line is logged. Only when no entry is clean is an error line
        /// logged with the failing count. An empty reply logs nothing. Reading e.Result after a
        /// failed call throws, and the catch logs a generic database error.
        /// </summary>
        void havuzaKaydetTamamlandi(object c, HavuzEkleSPCompletedEventArgs e)
        {
            try
            {
                List<PoliceSurrogate> liste = e.Result;
                if (liste.Count() > 0)
                {
                    if (liste.Where(s => s.Hata == string.Empty).Count() > 0)
                    {
                        IsKaydedilen = IsKaydedilen + liste.Where(s => s.Hata == string.Empty).Count();
                        barDurum.Durum++;
                        logEkle(IsOkunan + " adet veri okundu " + IsKaydedilen + " adet veri kaydedildi.", string.Empty);
                    }
                    else if (liste.Where(s => s.Hata != string.Empty).Count() > 0)
                    {
                        logEkle(IsKaydedilen + " adet veri okundu " + liste.Where(s => s.Hata != string.Empty).Count() + " adet veri Veri tabanına kayıt edirlirken hata oluştu.", "catch");
                    }

                }
            }
            catch
            {
                logEkle(IsOkunan + " adet veri okundu, veri tabanına kayıt edilirken hata oluştu.", "catch");
            }
        }
        /// <summary>
        /// Builds one log record with text c and tag e, where callers pass "catch" for errors and
        /// an empty string otherwise. It stamps the time, SirketAdi and PerID and sends the record
        /// asynchronously on a new client. No completion handler is attached, so the outcome of the
        /// log call is never observed.
        /// </summary>
        void logEkle(string c, string e)
        {
            PoliceLogSurregate log = new PoliceLogSurregate();
            // TabloAdi gets the same fixed text that xmlOku puts into each record's SirketAdi and
            // SirketKodu.
            log.TabloAdi = "MT";
            log.FormAdi = SirketAdi;
            log.IslemTarihi = DateTime.Now;
            log.LogIslemTipiNo = PoliceLogIslemTipi.Transfer;
            log.LogAciklama = c;
            log.LogTanim = e;
            log.PerID = this.PerID;
            PoliceServiceClient c1 = new PoliceServiceClient("BasicHttpBinding_PoliceService", epPolice);
            c1.PoliceLogEkleAsync(perKullanici, perSifre, log);
        }

        /// <summary>
        /// Reads a Set-Cookie text c into kukiler under domain e. The text is split on commas. A
        /// piece that begins with a space is skipped, so text after a comma followed by a space is
        /// not taken as a new cookie. Each other piece gives a name up to its first '=' and a value
        /// up to its first ';'.
        /// </summary>
        void cookieEkle(string c, string e)
        {
            try
            {
                foreach (var item in c.Split(','))
                {
                    // For example, "ASP.NET_SessionId=abc; path=/" gives name ASP.NET_SessionId
                    // and value abc. An empty piece, or a piece without '=' or ';', makes
                    // Substring throw. The empty catch then skips every remaining piece.
                    if (item.Substring(0, 1) != " ")
                    {
                        CookieBilgisi cookie = new CookieBilgisi();
                        int g = item.IndexOf("=");
                        cookie.Name = item.Substring(0, g);
                        int h = item.IndexOf(";");
                        cookie.Value = item.Substring(g + 1, h - g - 1);
                        // An existing name is updated in place, so a new session id replaces the
                        // old one instead of adding a second cookie with the same name.
                        var t = kukiler.Where(k => k.Name == cookie.Name).FirstOrDefault();
                        if (t != null)
                        {
                            t.Path = "/";
                            t.Value = cookie.Value;
                            t.Domain = e;
                        }
                        else
                        {
                            // A new cookie needs a non-empty value and is added only while fewer
                            // than eight are stored; any later new name is dropped without notice.
                            if (cookie.Value != string.Empty & kukiler.Count < 8)
                            {
                                cookie.Path = "/";
                                cookie.Domain = e;
                                cookie.Expires = DateTime.Now.AddYears(1);
                                kukiler.Add(cookie);
                            }
                        }
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Sends a GET to the public start page with the stored cookies. It returns the body
        /// decoded as windows-1254, or an empty string on failure. Redirects are not followed, so a
        /// redirect reply returns its own body. On failure it sets dur, logs state 1 and advances
        /// progress. Set-Cookie headers from this reply are not added to kukiler.
        /// </summary>
        public string linkAl()
        {
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create("https://www.mtmsigorta.com.tr/Public/Default.aspx");
            // Every request here uses the same proxy setup. WebProxy's second argument bypasses
            // the proxy for local addresses. Credentials from Degiskenler are attached only when
            // isProxySifreKullan is set.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObj = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObj.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                req.Proxy = proxyObj;
            }

            // Every stored cookie is sent for the site root with a default path, whatever Path and
            // Domain it was stored with.
            var cookieC = new CookieContainer();
            foreach (var item in kukiler)
            {
                cookieC.Add(new Uri("https://www.mtmsigorta.com.tr"), new Cookie(item.Name, item.Value));
            }

            req.AllowAutoRedirect = false;
            req.Method = "GET";
            req.CookieContainer = cookieC;
            req.Accept = "text/html, application/xhtml+xml, */*";
            req.UserAgent = "Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.3; WOW64; Trident/7.0; .NET4.0C; .NET4.0E)";
            req.Host = "www.mtmsigorta.com.tr";
            // AutomaticDecompression makes the response stream arrive already unpacked. The
            // explicit Accept-Encoding header asks for the same two encodings.
            req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            req.Headers.Add("Accept-Encoding: gzip, deflate");
            WebResponse res; StreamReader sr; string code = string.Empty;
            try
            {
                res = req.GetResponse();
                var header = res.Headers;
                // The body is decoded with the windows-1254 code page. loginOl, paketAdresiAl,
                // paketSayfasi and raporHazirla decode their replies as UTF-8 instead.
                sr = new StreamReader(res.GetResponseStream(), System.Text.Encoding.GetEncoding("windows-1254"));
                code = sr.ReadToEnd();
                res.Close();
            }
            catch (Exception e)
            {
                dur = true;
                log = Durum.Log(1);
                barDurum.Durum++;
            }
            return code;
        }

        /// <summary>
        /// Sends the same GET as linkAl to the same page, using the cookies current at the time of
        /// the call. It returns the body, or an empty string after setting dur on failure.
        /// </summary>
        public string linkAl1()
        {
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create("https://www.mtmsigorta.com.tr/Public/Default.aspx");
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObj = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObj.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                req.Proxy = proxyObj;
            }

            var cookieC = new CookieContainer();
            foreach (var item in kukiler)
            {
                cookieC.Add(new Uri("https://www.mtmsigorta.com.tr"), new Cookie(item.Name, item.Value));
            }

            req.AllowAutoRedirect = false;
            req.Method = "GET";
            req.CookieContainer = cookieC;
            req.Accept = "text/html, application/xhtml+xml, */*";
            req.UserAgent = "Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.3; WOW64; Trident/7.0; .NET4.0C; .NET4.0E)";
            req.Host = "www.mtmsigorta.com.tr";
            req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            req.Headers.Add("Accept-Encoding: gzip, deflate");
            WebResponse res;
            StreamReader sr;
            string code = string.Empty;
            try
            {
                res = req.GetResponse();
                var header = res.Headers;
                sr = new StreamReader(res.GetResponseStream(), System.Text.Encoding.GetEncoding("windows-1254"));
                code = sr.ReadToEnd();
                res.Close();
            }
            catch (Exception e)
            {
                dur = true;
                log = Durum.Log(1);
                barDurum.Durum++;
            }
            return code;
        }

        /// <summary>
        /// Sends a GET to the login page without cookies. It keeps the page's hidden ASP.NET fields
        /// for the login post and stores the ASP.NET_SessionId cookie from the response headers. If
        /// one of the three hidden inputs is missing, SelectSingleNode returns null and
        /// GetAttributeValue throws. That is handled like a network failure: dur is set, but the
        /// body already read is still returned.
        /// </summary>
        public string linkAl2()
        {
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create("https://www.mtmsigorta.com.tr/Public/Login.aspx");
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObj = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObj.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                req.Proxy = proxyObj;
            }

            req.AllowAutoRedirect = false;
            req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            req.Method = "GET";
            req.Accept = "text/xml, text/html, application/xhtml+xml, */*";
            req.UserAgent = "Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.3; WOW64; Trident/7.0; .NET4.0C; .NET4.0E)";
            req.Host = "www.mtmsigorta.com.tr";
            req.Headers.Add("Accept-Encoding: gzip, deflate");
            WebResponse res; StreamReader sr; string code = string.Empty;
            try
            {
                res = req.GetResponse();
                var header = res.Headers;
                sr = new StreamReader(res.GetResponseStream(), System.Text.Encoding.GetEncoding("windows-1254"));
                code = sr.ReadToEnd();

                HtmlDocument doc = new HtmlDocument();
                doc.LoadHtml(code);

                //View state bilgisiAl
                viewState = doc.DocumentNode.SelectSingleNode("//input[@id='__VIEWSTATE']").GetAttributeValue("value", string.Empty);
                // The hidden values replace whatever an earlier page stored, so loginOl always
                // posts the set from this login page.
                eventTarget = doc.DocumentNode.SelectSingleNode("//input[@id='__EVENTTARGET']").GetAttributeValue("value", string.Empty);
                eventValidation = doc.DocumentNode.SelectSingleNode("//input[@id='__EVENTVALIDATION']").GetAttributeValue("value", string.Empty);
                string headerCookies = header.ToString() + Environment.NewLine + Environment.NewLine;
                // The pattern matches from "Set-Cookie: ASP.NET_SessionId" up to, but not
                // including, the next '.' or '*'. Substring(12) drops the 12-character
                // "Set-Cookie: " prefix, leaving "ASP.NET_SessionId=value; ..." for cookieEkle.
                // When no such header exists, the match is empty and no cookie is stored.
                Regex theRegex = new Regex(@"(Set-Cookie: ASP.NET_SessionId){1}[^.*]*", RegexOptions.IgnoreCase);
                Match theMatch = theRegex.Match(headerCookies);
                if (theMatch.Value != string.Empty)
                {
                    string theCookie = theMatch.Value.Substring(12);
                    cookieEkle(theCookie, req.Host);
                }
                res.Close();
            }
            catch (Exception e)
            {
                dur = true;
                log = Durum.Log(1);
                barDurum.Durum++;
            }
            return code;
        }

        /// <summary>
        /// Posts the stored hidden fields with kullanici and Sifre as a URL-encoded form to the
        /// login page and returns the reply body. Success is judged from the body alone. If the
        /// error-message span is present, dur is set and state 3 is logged; otherwise state 2 is
        /// logged. A session cookie in the reply replaces the stored one. Network and HTTP errors
        /// are not caught here and propagate to transfer.
        /// </summary>
        public string loginOl()
        {
            log = "Login Olunuyor.";
            // Every value is URL-encoded. The hidden values must come from the login page loaded
            // by linkAl2, because any later page load would replace them.
            string param = "__VIEWSTATE=" + HttpUtility.UrlEncode(viewState) + "&__EVENTVALIDATION=" + HttpUtility.UrlEncode(eventValidation) + "&__EVENTTARGET=" + HttpUtility.UrlEncode(eventTarget) + "&ctl00$cphMain$TextBox_Username=" + HttpUtility.UrlEncode(kullanici) + "&ctl00$cphMain$TextBox_Password=" + HttpUtility.UrlEncode(Sifre);
            // ContentLength is set from this byte array, so the number of bytes written to the
            // request stream must equal its length.
            byte[] dataStream = Encoding.UTF8.GetBytes(param);

            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create("https://www.mtmsigorta.com.tr/Public/Login.aspx");
            var cookieC = new CookieContainer();
            foreach (var item in kukiler)
            {
                // Cookies are registered with explicit path "/" under the Default.aspx address, so
                // they also match the login page's path.
                cookieC.Add(new Uri("https://www.mtmsigorta.com.tr/Public/Default.aspx"), new Cookie(item.Name, item.Value, "/"));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObj = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObj.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                req.Proxy = proxyObj;
            }
            // Redirects are not followed, so a redirect after the post returns its own body, and
            // that body is what the error check below inspects.
            req.AllowAutoRedirect = false;
            req.Method = "POST";
            req.ContentLength = dataStream.Length;
            req.CookieContainer = cookieC;
            req.Referer = "https://www.mtmsigorta.com.tr/Public/Login.aspx";
            req.Accept = "*/*";
            req.UserAgent = "Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.3; WOW64; Trident/7.0; .NET4.0C; .NET4.0E)";
            req.ContentType = "application/x-www-form-urlencoded";
            req.Host = "www.mtmsigorta.com.tr";

            req.Headers.Add("Accept-Language: tr,en-US;q=0.5");
            req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            req.Headers.Add("Accept-Encoding: gzip, deflate");
            // The body has to be written and the stream closed before GetResponse sends the
            // request and waits for the reply.
            Stream newStream = req.GetRequestStream();
            newStream.Write(dataStream, 0, dataStream.Length);
            newStream.Close();

            WebResponse res = req.GetResponse();
            var headerCookeis = res.Headers;
            string code = new StreamReader(res.GetResponseStream(), Encoding.UTF8).ReadToEnd();
            string HeaderCookies = headerCookeis.ToString() + Environment.NewLine + Environment.NewLine;
            Regex theRegex = new Regex(@"(Set-Cookie: ASP.NET_SessionId){1}[^.*]*", RegexOptions.IgnoreCase);
            Match theMatch = theRegex.Match(HeaderCookies);
            if (theMatch.Value != string.Empty)
            {
                string theCookie = theMatch.Value.Substring(12);
                cookieEkle(theCookie, req.Host);
            }
            try
            {
                // The span must be found at an index above 1. An absent span gives -1 and counts
                // as a successful login.
                if (code.IndexOf("<span id=\"cphMain_Label_Message\" class=\"errorMessage\">") > 1)
                {
                    dur = true;
                    log = Durum.Log(3);
                    barDurum.Durum++;
                }
                else
                {
                    log = Durum.Log(2);
                }

                // Progress advances once on success and twice when the error span was found.
                barDurum.Durum++;
            }
            catch
            {
            }
            res.Close();
            return code;
        }

        /// <summary>
        /// Sends a GET to the frame set page after login with the session cookies and the login
        /// page as Referer. It replaces the hidden fields from the reply and returns the body.
        /// Unlike linkAl2, nothing here is caught: an HTTP error status makes GetResponse throw,
        /// and a missing hidden input throws too, ending the run.
        /// </summary>
        public string UIFrameSet()
        {
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create("https://www.mtmsigorta.com.tr/Public/UIFrameSet.aspx");
            var cookieC = new CookieContainer();
            foreach (var item in kukiler)
            {
                cookieC.Add(new Uri("https://www.mtmsigorta.com.tr"), new Cookie(item.Name, item.Value));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObj = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObj.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                req.Proxy = proxyObj;
            }
            req.AllowAutoRedirect = false;
            req.Method = "GET";
            req.CookieContainer = cookieC;
            req.Accept = "text/html, application/xhtml+xml, */*";
            req.Referer = "https://www.mtmsigorta.com.tr/Public/Login.aspx";
            req.UserAgent = "Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.3; WOW64; Trident/7.0; .NET4.0C; .NET4.0E)";
            req.Host = "www.mtmsigorta.com.tr";
            req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            req.Headers.Add("Accept-Encoding: gzip, deflate");
            WebResponse res = req.GetResponse();
            var headerCookeis = res.Headers;
            string code = new StreamReader(res.GetResponseStream(), System.Text.Encoding.GetEncoding("windows-1254")).ReadToEnd();

            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(code);

            //View state bilgisiAl
            viewState = doc.DocumentNode.SelectSingleNode("//input[@id='__VIEWSTATE']").GetAttributeValue("value", string.Empty);
            eventTarget = doc.DocumentNode.SelectSingleNode("//input[@id='__EVENTTARGET']").GetAttributeValue("value", string.Empty);
            eventValidation = doc.DocumentNode.SelectSingleNode("//input[@id='__EVENTVALIDATION']").GetAttributeValue("value", string.Empty);
            res.Close();
            return code;
        }

        /// <summary>
        /// Loads the SEH page as a frame of the frame set would, with the frame set as Referer, and
        /// replaces the hidden fields from it. It returns true whenever it returns at all; failures
        /// surface only as exceptions.
        /// </summary>
        bool sehSayfasi()
        {
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create("https://www.mtmsigorta.com.tr/Public/SEH.aspx");
            var cookieC = new CookieContainer();
            foreach (var item in kukiler)
            {
                cookieC.Add(new Uri("https://www.mtmsigorta.com.tr"), new Cookie(item.Name, item.Value));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObj = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObj.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                req.Proxy = proxyObj;
            }
            req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            req.Method = "GET";
            req.CookieContainer = cookieC;
            req.Accept = "text/xml, text/html, application/xhtml+xml, */*";
            req.Referer = "https://www.mtmsigorta.com.tr/Public/UIFrameSet.aspx";
            req.UserAgent = "Mozilla/5.0 (Windows NT 6.1; rv:45.0) Gecko/20100101 Firefox/45.0";
            req.Host = "www.mtmsigorta.com.tr";

            req.Headers.Add("Accept-Language: tr,en-US;q=0.5");
            req.Headers.Add("Accept-Encoding: gzip, deflate");
            WebResponse res = req.GetResponse();
            var headerCookeis = res.Headers;
            string code = new StreamReader(res.GetResponseStream(), Encoding.GetEncoding("windows-1254")).ReadToEnd();

            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(code);

            //View state bilgisiAl
            viewState = doc.DocumentNode.SelectSingleNode("//input[@id='__VIEWSTATE']").GetAttributeValue("value", string.Empty);
            eventTarget = doc.DocumentNode.SelectSingleNode("//input[@id='__EVENTTARGET']").GetAttributeValue("value", string.Empty);
            eventValidation = doc.DocumentNode.SelectSingleNode("//input[@id='__EVENTVALIDATION']").GetAttributeValue("value", string.Empty);
            res.Close();
            return true;
        }

        /// <summary>
        /// Loads the document page and replaces the hidden fields. paketAdresiAl loads the same
        /// page again straight after, so the values stored here are overwritten before anything
        /// posts them.
        /// </summary>
        bool docSayfasi()
        {
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create("https://www.mtmsigorta.com.tr/Public/Doc.aspx");
            var cookieC = new CookieContainer();
            foreach (var item in kukiler)
            {
                cookieC.Add(new Uri("https://www.mtmsigorta.com.tr"), new Cookie(item.Name, item.Value));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObj = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObj.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                req.Proxy = proxyObj;
            }
            req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            req.Method = "GET";
            req.CookieContainer = cookieC;
            req.Accept = "text/xml, text/html, application/xhtml+xml, */*";
            req.Referer = "https://www.mtmsigorta.com.tr/Public/UIFrameSet.aspx";
            req.UserAgent = "Mozilla/5.0 (Windows NT 6.1; rv:45.0) Gecko/20100101 Firefox/45.0";
            req.Host = "www.mtmsigorta.com.tr";
            req.Headers.Add("Accept-Language: tr,en-US;q=0.5");
            req.Headers.Add("Accept-Encoding: gzip, deflate");
            WebResponse res = req.GetResponse();
            var headerCookeis = res.Headers;
            string code = new StreamReader(res.GetResponseStream(), Encoding.GetEncoding("windows-1254")).ReadToEnd();

            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(code);

            //View state bilgisiAl
            viewState = doc.DocumentNode.SelectSingleNode("//input[@id='__VIEWSTATE']").GetAttributeValue("value", string.Empty);
            eventTarget = doc.DocumentNode.SelectSingleNode("//input[@id='__EVENTTARGET']").GetAttributeValue("value", string.Empty);
            eventValidation = doc.DocumentNode.SelectSingleNode("//input[@id='__EVENTVALIDATION']").GetAttributeValue("value", string.Empty);
            res.Close();
            return true;
        }

        /// <summary>
        /// Sends another GET to the document page, decodes it as UTF-8 and refreshes the hidden
        /// fields. It then extracts the package iframe source into paketAdresi as a path under
        /// /Public/, returning true or throwing.
        /// </summary>
        bool paketAdresiAl()
        {
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create("https://www.mtmsigorta.com.tr/Public/Doc.aspx");
            var cookieC = new CookieContainer();
            foreach (var item in kukiler)
            {
                cookieC.Add(new Uri("https://www.mtmsigorta.com.tr"), new Cookie(item.Name, item.Value));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObj = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObj.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                req.Proxy = proxyObj;
            }
            req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            req.Method = "GET";
            req.CookieContainer = cookieC;
            req.Accept = "text/xml, text/html, application/xhtml+xml, */*";
            req.Referer = "https://www.mtmsigorta.com.tr/Public/UIFrameSet.aspx";
            req.UserAgent = "Mozilla/5.0 (Windows NT 6.1; rv:45.0) Gecko/20100101 Firefox/45.0";
            req.Host = "www.mtmsigorta.com.tr";
            req.Headers.Add("Accept-Language: tr,en-US;q=0.5");
            req.Headers.Add("Accept-Encoding: gzip, deflate");
            WebResponse res = req.GetResponse();
            var headerCookeis = res.Headers;
            string c = new StreamReader(res.GetResponseStream(), Encoding.UTF8).ReadToEnd();

            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(c);

            //View state bilgisiAl
            viewState = doc.DocumentNode.SelectSingleNode("//input[@id='__VIEWSTATE']").GetAttributeValue("value", string.Empty);
            eventTarget = doc.DocumentNode.SelectSingleNode("//input[@id='__EVENTTARGET']").GetAttributeValue("value", string.Empty);
            eventValidation = doc.DocumentNode.SelectSingleNode("//input[@id='__EVENTVALIDATION']").GetAttributeValue("value", string.Empty);
            // The 5 skips the characters src=" before the address. For example,
            // src="PaketFillOut.aspx?K=1" width= gives paketAdresi
            // "/Public/PaketFillOut.aspx?K=1". If the marker is missing, iFirst is -1 and the
            // following IndexOf throws.
            int iFirst = c.IndexOf("src=\"PaketFillOut.aspx?");
            int iLast = c.IndexOf("\" width=", iFirst);
            paketAdresi = "/Public/" + c.Substring(iFirst + 5, iLast - iFirst - 5);
            res.Close();
            return true;
        }

        /// <summary>
        /// Sends a GET to the package page at paketAdresi, with the document page as Referer. It
        /// reads the preselected agency, sub-unit and selection values from the raw HTML by fixed
        /// character offsets around known control ids. An empty body leaves the previous values in
        /// place. A missing marker gives a bad index, and the resulting exception ends the run.
        /// </summary>
        bool paketSayfasi(string c)
        {
            //View PaketFillOut page 
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create("https://www.mtmsigorta.com.tr" + paketAdresi);
            var cookieC = new CookieContainer();
            foreach (var item in kukiler)
            {
                cookieC.Add(new Uri("https://www.mtmsigorta.com.tr"), new Cookie(item.Name, item.Value));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObj = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObj.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                req.Proxy = proxyObj;
            }
            req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            req.Method = "GET";
            req.CookieContainer = cookieC;
            req.Accept = "*/*";
            req.Referer = "https://www.mtmsigorta.com.tr/Public/Doc.aspx";
            req.UserAgent = "Mozilla/5.0 (Windows NT 10.0; WOW64; Trident/7.0; rv:11.0) like Gecko";
            req.Host = "www.mtmsigorta.com.tr";
            req.Headers.Add("Accept-Language: tr,en-US;q=0.5");
            req.Headers.Add("Accept-Encoding: gzip, deflate");

            WebResponse res = req.GetResponse();
            var headerCookeis = res.Headers;
            string code = new StreamReader(res.GetResponseStream(), Encoding.UTF8).ReadToEnd();
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(code);

            // Each block finds a control id, then starts 17 characters past the next "value" and
            // cuts up to an end marker. The code part is everything before the first space of the
            // cut text.
            if (code != string.Empty)
            {
                int iFirst1 = code.IndexOf("ctl00_cphMain_ddlAcentelerim");
                int NextStart1 = code.IndexOf("value", iFirst1) + 17;
                // The cut ends five characters before the marker text that follows the agency
                // option.
                int NextEnd1 = code.IndexOf(">MATRİS", NextStart1) - 5;
                acenteSecimi = code.Substring(NextStart1, NextEnd1 - NextStart1);
                // For example, a cut text "123 NAME" gives acenteKodu "123". A cut text without a
                // space makes IndexOf return -1, and Substring then throws.
                acenteKodu = acenteSecimi.Substring(0, acenteSecimi.IndexOf(" "));

                int iFirst2 = code.IndexOf("ctl00_cphMain_ddlAcenteAltBirimi");
                // Here the search for "value" starts 80 characters before the sub-unit control id,
                // and the cut ends one character before the next "selected=true".
                int NextStart2 = code.IndexOf("value", iFirst2 - 80) + 17;
                int NextEnd2 = code.IndexOf("selected=true", NextStart2) - 1;
                altBirimSecimi = code.Substring(NextStart2, NextEnd2 - NextStart2);
                acenteNo = altBirimSecimi.Substring(0, altBirimSecimi.IndexOf(" "));

                // The same start rule applies to the hidden selection field. It gives
                // secilenlerSecimi, whose first token becomes secilenler.
                int iFirst3 = code.IndexOf("ctl00_cphMain_hfHidSecilenler");
                int NextStart3 = code.IndexOf("value", iFirst3) + 17;
                int NextEnd3 = code.IndexOf("selected=true", NextStart3) - 1;
                secilenlerSecimi = code.Substring(NextStart3, NextEnd3 - NextStart3);
                secilenler = secilenlerSecimi.Substring(0, secilenlerSecimi.IndexOf(" "));
            }
            res.Close();
            return true;
        }


        /// <summary>
        /// Posts the report form for the current window to the document page as hand-built
        /// multipart data, then stores the report id cut from the reply in raporId. Only the dates,
        /// the values scraped by paketSayfasi and the hidden fields from the last parsed page vary;
        /// every other part is fixed text. It returns true, and errors propagate to transfer.
        /// </summary>
        bool raporHazirla()
        {
            // log is assigned twice, so after this method it holds the second, fixed text.
            log = Durum.Log(4);
            barDurum.Durum++;
            HttpWebRequest req;
            string param = string.Empty;

            log = "Paket Print Alınıyor.";
            // Each part is a boundary line, a Content-Disposition header, a blank line and the
            // value; empty fields end with an extra blank line. The boundary text must equal the
            // one declared in ContentType, and the last boundary ends with "--". Lines are joined
            // with Environment.NewLine, which is CRLF on Windows. With start A, end B, secilenler
            // S and acenteNo N, hfRaporParametre becomes
            // "TanzimTarihi=A|TanzimTarihiSon=B|Secilenler=S|AcenteNo=N|".
            param = "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"ctl00_cphMain_hfSelectedPaketNo\"" + Environment.NewLine + Environment.NewLine +
            "7" + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"ctl00_cphMain_ddlBasTarih\"" + Environment.NewLine + Environment.NewLine +
            baslangicTarihi + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"ctl00_cphMain_ddlBitTarih\"" + Environment.NewLine + Environment.NewLine +
            bitisTarihi + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"ctl00_cphMain_ddlAcentelerim\"" + Environment.NewLine + Environment.NewLine +
            acenteKodu + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"ctl00_cphMain_ddlMerkez\"" + Environment.NewLine + Environment.NewLine +
            acenteSecimi + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"ctl00_cphMain_hfIsGrouped\"" + Environment.NewLine + Environment.NewLine +
            "0" + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"ctl00_cphMain_hfSelected\"" + Environment.NewLine + Environment.NewLine +
            secilenler + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"ctl00_cphMain_hfHidSecilenler\"" + Environment.NewLine + Environment.NewLine +
            secilenlerSecimi + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"ctl00_cphMain_hfSelectedAsenti\"" + Environment.NewLine + Environment.NewLine +
            "0" + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"ctl00_cphMain_ddlAcenteAltBirimi\"" + Environment.NewLine + Environment.NewLine +
            acenteNo + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"ctl00_cphMain_hfMerkezSelected\"" + Environment.NewLine + Environment.NewLine +
            altBirimSecimi + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"ctl00_cphMain_hfSelectedUrunNo\"" + Environment.NewLine + Environment.NewLine +
            "0" + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"ctl00_cphMain_hfSelectedUrun\"" + Environment.NewLine + Environment.NewLine +
            "Trafik Sigortası" + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"ctl00$cphMainPaketFillOutTemp$Images1$ddlDil\"" + Environment.NewLine + Environment.NewLine +
            "TURKISH_TURKEY" + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"__VIEWSTATE\"" + Environment.NewLine + Environment.NewLine +
            viewState + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"__EVENTVALIDATION\"" + Environment.NewLine + Environment.NewLine +
            eventValidation + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"__EVENTTARGET\"" + Environment.NewLine + Environment.NewLine +
            eventTarget + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"__ASYNCPOST\"" + Environment.NewLine + Environment.NewLine +
            "false" + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"__CALLBACKID\"" + Environment.NewLine + Environment.NewLine + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"__CALLBACKPARAM\"" + Environment.NewLine + Environment.NewLine + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"ctl00_cphMainPaketFillOutTemp_Images1_ddlTanzimTarihi\"" + Environment.NewLine + Environment.NewLine + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"ctl00_cphMainPaketFillOutTemp_Images1_ddlTanzimTarihiSon\"" + Environment.NewLine + Environment.NewLine + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"ctl00$cphMainPaketFillOutTemp$Images1$chkEPoliceNo\"" + Environment.NewLine + Environment.NewLine + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"ctl00_cphMain_ddlTanzimTarihi\"" + Environment.NewLine + Environment.NewLine + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"ctl00_cphMain_ddlTanzimTarihiSon\"" + Environment.NewLine + Environment.NewLine + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"ctl00_cphMain_ddlHesapTarihi\"" + Environment.NewLine + Environment.NewLine + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"ctl00_cphMain_hfHesapTarihi\"" + Environment.NewLine + Environment.NewLine + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"ctl00_cphMain_hfMerkez\"" + Environment.NewLine + Environment.NewLine + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"__VIEWSTATEGENERATOR\"" + Environment.NewLine + Environment.NewLine + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"\"" + Environment.NewLine + Environment.NewLine + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"ctl00$cphMain$fuDosya\"; filename=\"\"" + Environment.NewLine +
            "Content-Type: application/octet-stream" + Environment.NewLine + Environment.NewLine + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"ctl00_cphMain_hfRaporParametre\"" + Environment.NewLine + Environment.NewLine +
            "TanzimTarihi=" + baslangicTarihi + "|TanzimTarihiSon=" + bitisTarihi + "|Secilenler=" + secilenler + "|AcenteNo=" + acenteNo + "|" + Environment.NewLine +
            "--LSBBOXboundary1222" + Environment.NewLine +
            "Content-Disposition: form-data; name=\"btnReportView\"" + Environment.NewLine + Environment.NewLine +
            "EPolice Listele" + Environment.NewLine +
            "--LSBBOXboundary1222--";
            // The body is encoded as UTF-8, so fixed values containing Turkish letters take more
            // bytes than characters. ContentLength therefore uses the byte count, not the string
            // length.
            byte[] data = Encoding.UTF8.GetBytes(param);
            req = (HttpWebRequest)HttpWebRequest.Create("https://www.mtmsigorta.com.tr/Public/Doc.aspx");
            var cookieC = new CookieContainer();
            foreach (var item in kukiler)
            {
                // Cookies are registered with path "/" so they are sent to Doc.aspx as well.
                cookieC.Add(new Uri("https://www.mtmsigorta.com.tr/Public/Default.aspx"), new Cookie(item.Name, item.Value, "/"));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObj = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObj.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                req.Proxy = proxyObj;
            }
            req.Method = "POST";
            req.ContentLength = data.Length;
            req.CookieContainer = cookieC;
            req.Referer = "https://www.mtmsigorta.com.tr/Public/Doc.aspx";
            req.Accept = "text/xml, text/html, application/xhtml+xml, */*";
            req.UserAgent = "Mozilla/5.0 (Windows NT 6.1; rv:45.0) Gecko/20100101 Firefox/45.0";
            // The boundary named here matches the one written in the body. The text after the
            // semicolon is sent as part of the Content-Type header value.
            req.ContentType = "multipart/form-data; boundary=LSBBOXboundary1222;__CALLBACKID=__Page&__CALLBACKPARAM=";
            req.Host = "www.mtmsigorta.com.tr";
            req.Headers.Add("Accept-Language: tr,en-US;q=0.5");

            Stream newStream1 = req.GetRequestStream();
            newStream1.Write(data, 0, data.Length);
            newStream1.Close();

            // Unlike the login post, this request follows redirects, because AllowAutoRedirect
            // keeps its default.
            WebResponse res = req.GetResponse();
            var headerCookeis = res.Headers;
            string code = new StreamReader(res.GetResponseStream(), Encoding.UTF8).ReadToEnd();
            // The id starts 9 characters after the start of "ReportSource" and ends 3 characters
            // into ",EPAR". If ",EPAR" is missing or comes before that start, the length is
            // negative and Substring throws, ending the run.
            int NextStart = code.IndexOf("ReportSource") + 9;
            int NextEnd = code.IndexOf(",EPAR") + 3;
            raporId = code.Substring(NextStart, NextEnd - NextStart);
            res.Close();

            return true;
        }

        /// <summary>
        /// Sends a GET to the report viewer for raporId with the session cookies and returns the
        /// body decoded as windows-1254. xmlOku parses this text as XML, so a reply that is not
        /// well-formed XML fails in XDocument.Parse and ends the run.
        /// </summary>
        string raporAl()
        {
            //View Report page 
            log = Durum.Log(6);
            barDurum.Durum++;
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create("https://www.mtmsigorta.com.tr/Public/Viewer.aspx?Id=" + raporId);
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObj = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObj.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                req.Proxy = proxyObj;
            }

            var cookieC = new CookieContainer();
            foreach (var item in kukiler)
            {
                cookieC.Add(new Uri("https://www.mtmsigorta.com.tr/Public/Default.aspx"), new Cookie(item.Name, item.Value, "/"));
            }
            req.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            req.CookieContainer = cookieC;
            req.Method = "GET";
            req.Accept = "text/xml, text/html, application/xhtml+xml, */*";
            req.UserAgent = "Mozilla/5.0 (Windows NT 6.1; rv:45.0) Gecko/20100101 Firefox/45.0";
            req.Host = "www.mtmsigorta.com.tr";
            req.Headers.Add("Accept-Language: tr,en-US;q=0.5");
            req.Headers.Add("Accept-Encoding: gzip, deflate");
            WebResponse res = req.GetResponse();
            var headerCookeis = res.Headers;
            string code = new StreamReader(res.GetResponseStream(), Encoding.GetEncoding("windows-1254")).ReadToEnd();
            res.Close();
            return code;
        }

        //MT Müşteri Temsilcisi Prim Listesi
        public void xmlOku(string xml)
        {
            // Parses the report XML, taken from xml or from the file Dosya when xml is empty. It
            // appends one PoliceSurrogate per accepted policy to havuzListesi. Each Table element
            // is an agency with Police children. Each policy is checked against kontrol, converted
            // and counted as transferred, already registered or failed.
            XDocument sonuc;
            if (xml != string.Empty)
            {
                sonuc = XDocument.Parse(xml);
            }
            else
            {
                sonuc = XDocument.Load(Dosya);
            }
            // The query is deferred, so elements are read only while looping. A missing AcenteNo
            // throws while the agency is produced, outside both try blocks, and so ends xmlOku and
            // the run. Empty amount fields default to "0.00", an empty currency to "TL" and an
            // empty rate to "1".
            var acenteler = from A in sonuc.Descendants("Table")
                            select new
                            {
                                AcenteNo = A.Element("AcenteNo").Value.Trim(),
                                Policeler = from N in A.Elements("Police")
                                            select new
                                            {
                                                PoliceNo = N.Element("PoliceNo").Value.Trim(),
                                                ZeyilNo = N.Element("ZeyilNo").Value.Trim(),
                                                YenilemeNo = N.Element("YenilemeNo").Value.Trim(),
                                                UrunNo = N.Element("UrunNo").Value.Trim(),
                                                UrunAdi = N.Element("UrunAdi").Value.Trim(),
                                                TanzimTarihi = N.Element("TanzimTarihi").Value.Trim(),
                                                PolBasTarihi = N.Element("PolBasTarihi").Value.Trim(),
                                                PolBitTarihi = N.Element("PolBitTarihi").Value.Trim(),
                                                IptalMi = N.Element("IptalMi").Value.Trim(),
                                                SigortaliAdi = N.Element("SigortaliAdi").Value.Trim(),
                                                SigortaliIlAdi = N.Element("SigortaliIlAdi").Value.Trim(),
                                                SigortaliIlceAdi = N.Element("SigortaliIlceAdi").Value.Trim(),
                                                SigortaliAdres = N.Element("SigortaliAdres").Value.Trim(),
                                                SigortaliTckno = N.Element("SigortaliTckno").Value.Trim(),
                                                SigortaliVergiNo = N.Element("SigortaliVergiNo").Value.Trim(),
                                                NetPrim = N.Element("NetPrim").Value != string.Empty ? N.Element("NetPrim").Value.Trim() : "0.00",
                                                BrutPrim = N.Element("BrutPrim").Value != string.Empty ? N.Element("BrutPrim").Value.Trim() : "0.00",
                                                Komisyon = N.Element("Komisyon").Value != string.Empty ? N.Element("Komisyon").Value.Trim() : "0.00",
                                                GiderVergisi = N.Element("GiderVergisi").Value != string.Empty ? N.Element("GiderVergisi").Value.Trim() : "0.00",
                                                TrafikGelistirmeFonu = N.Element("TrafikGelistirmeFonu").Value != string.Empty ? N.Element("TrafikGelistirmeFonu").Value.Trim() : "0.00",
                                                YSV = N.Element("YSV").Value != string.Empty ? N.Element("YSV").Value.Trim() : "0.00",
                                                GuvenceHesapPayi = N.Element("GuvenceHesapPayi").Value != string.Empty ? N.Element("GuvenceHesapPayi").Value.Trim() : "0.00",
                                                DovizCinsi = N.Element("DovizCinsi").Value == string.Empty ? "TL" : N.Element("DovizCinsi").Value.Trim(),
                                                Kur = N.Element("Kur").Value != string.Empty ? N.Element("Kur").Value.Trim() : "1",
                                                Plaka = N.Element("Plaka").Value.Trim(),
                                                AracMarkaTipi = N.Element("AracMarkaTipi").Value.Trim(),
                                                AracMarkasi = N.Element("AracMarkasi").Value.Trim(),
                                                TescilTarihi = N.Element("TescilTarihi").Value.Trim(),
                                                AracMotorNo = N.Element("AracMotorNo").Value.Trim(),
                                                AracSasiNo = N.Element("AracSasiNo").Value.Trim(),
                                                TrafigeCikisTarihi = N.Element("TrafigeCikisTarihi").Value.Trim(),
                                                AracModelYili = N.Element("AracModelYili").Value.Trim(),
                                                AracKullanimTarzi = N.Element("AracKullanimTarzi").Value.Trim(),
                                                TaksitBilgisi = from S in N.Elements("TaksitBilgisi")
                                                                select new
                                                                {
                                                                    Taksitler = from Z in S.Elements("Taksit")
                                                                                select new
                                                                                {
                                                                                    Tutar = Z.Element("Tutar").Value.Trim(),
                                                                                    VadeTarihi = Z.Element("VadeTarihi").Value.Trim()
                                                                                }
                                                                }
                                            }
                            };
            foreach (var item in acenteler)
            {
                try
                {
                    // Count() runs the policy projection once and ToList runs it again. A policy
                    // missing any child element throws in Count(), before IsOkunan is increased,
                    // and the catch below then counts the whole agency as one failure.
                    IsOkunan = IsOkunan + item.Policeler.Count();
                    barDurum.Durum++;

                    foreach (var P in item.Policeler.ToList())
                    {
                        try
                        {
                        PoliceSurrogate T = new PoliceSurrogate();

                        // A policy matches when all three keys are equal to a kontrol entry. & is
                        // the non-short-circuit AND, but its operands have no side effects.
                        bool v = kontrol.Where(k => k.PoliceNo == P.PoliceNo & k.YenilemeNo == P.YenilemeNo & k.ZeyilNo == P.ZeyilNo).Count() > 0;

                        // By operator precedence this reads as (not known and not isKosullu) or
                        // (known and isKosullu). Normally known policies are skipped; with
                        // isKosullu only known ones are kept. Skipped policies add to IsKayitli.
                        if (v == false & isKosullu == false | v == true & isKosullu == true)
                        {
                            T.AcenteNo = item.AcenteNo;
                            // Dates arrive as yyyyMMdd and are rebuilt as dd.MM.yyyy for
                            // DateTime.Parse, which reads them as intended under a culture that
                            // uses day-first dotted dates. A text shorter than 8 characters throws
                            // and counts as a failed policy.
                            T.TanzimTarihi = DateTime.Parse(P.TanzimTarihi.Substring(6, 2) + "." + P.TanzimTarihi.Substring(4, 2) + "." + P.TanzimTarihi.Substring(0, 4));
                            T.BaslangicTarihi = DateTime.Parse(P.PolBasTarihi.Substring(6, 2) + "." + P.PolBasTarihi.Substring(4, 2) + "." + P.PolBasTarihi.Substring(0, 4));
                            T.BitisTarihi = DateTime.Parse(P.PolBitTarihi.Substring(6, 2) + "." + P.PolBitTarihi.Substring(4, 2) + "." + P.PolBitTarihi.Substring(0, 4));
                            T.UrunKodu = P.UrunNo;
                            T.PoliceNo = P.PoliceNo;
                            T.ZeyilNo = P.ZeyilNo;
                            T.YenilemeNo = P.YenilemeNo;
                            T.SirketAdi = "MT";
                            T.SirketKodu = "MT";
                            // Only the exact text "HAYIR" marks a policy as active. Any other
                            // value marks it cancelled, and its amounts are negated below.
                            T.isAktif = P.IptalMi == "HAYIR";
                            T.DKomisyon = 0;
                            T.SirketID = SirketSifre;
                            // Month and year come from the issue date, not from the policy start
                            // date.
                            T.Ay = T.TanzimTarihi.Month;
                            T.Yil = T.TanzimTarihi.Year;
                            T.SanalPos = SanalPos;
                            T.TahsilatSekli = T.SanalPos == true ? 1 : 0;
                            T.Plaka = P.Plaka;
                            T.AracMarkaTipi = P.AracMarkaTipi;
                            T.AracMarkasi = P.AracMarkasi;
                            if (P.TescilTarihi != string.Empty)
                            {
                                T.TrafikTescilTarihi = P.TescilTarihi.Replace('/', '.');
                            }
                            T.AracMotorNo = P.AracMotorNo;
                            T.AracSasiNo = P.AracSasiNo;
                            if (P.TrafigeCikisTarihi != string.Empty)
                            {
                                T.AracTrafikCikis = P.TrafigeCikisTarihi.Replace('/', '.');
                            }
                            T.AracModelYili = P.AracModelYili;
                            T.AracKullanimTarzi = P.AracKullanimTarzi;

                            // Only the first two characters of the plate are examined, and their
                            // digits are counted. For example, "6ABC12" has one digit and becomes
                            // "06ABC12", while "34ABC12" has two and stays unchanged. A
                            // one-character plate makes Substring throw, and the empty catch keeps
                            // it as read.
                            if (T.Plaka != string.Empty)
                            {
                                try
                                {
                                    string plk = string.Empty;
                                    String str1 = T.Plaka.Substring(0, 2);
                                    for (int i = 0; i < str1.Length; i++)
                                    {
                                        char t = str1[i];
                                        if (Char.IsDigit(t))
                                        {
                                            plk = plk + t;
                                        }
                                    }

                                    if (plk.Length == 1)
                                    {
                                        T.Plaka = "0" + T.Plaka;
                                    }
                                    else if (plk.Length == 3)
                                    {
                                        T.Plaka = T.Plaka.Substring(1);
                                    }
                                }
                                catch { }
                            }

                            // Amounts arrive with a dot as decimal separator. Replacing it with a
                            // comma parses them as intended only under a culture that uses a comma
                            // separator. For example, "1234.50" becomes "1234,50", which parses to
                            // 1234.50 there.
                            if (T.isAktif)
                            {
                                T.NetPrim = decimal.Parse(P.NetPrim.Replace('.', ','));
                                T.BrutPrim = decimal.Parse(P.BrutPrim.Replace('.', ','));
                                T.Komisyon = decimal.Parse(P.Komisyon.Replace('.', ','));
                                T.GiderVergisi = decimal.Parse(P.GiderVergisi.Replace('.', ','));
                                T.GuvenceHesapPayi = decimal.Parse(P.GuvenceHesapPayi.Replace('.', ','));
                                T.TrafikGelistirmeFonu = decimal.Parse(P.TrafikGelistirmeFonu.Replace('.', ','));
                                T.YSV = decimal.Parse(P.YSV.Replace('.', ','));
                            }
                            else
                            {
                                // Cancelled policies carry every amount as a negative value, so
                                // BrutPrim "100.00" becomes -100. This later sets ZeyilKodu to "1"
                                // and negates positive installment amounts.
                                T.NetPrim = decimal.Parse(P.NetPrim.Replace('.', ',')) * -1;
                                T.BrutPrim = decimal.Parse(P.BrutPrim.Replace('.', ',')) * -1;
                                T.Komisyon = decimal.Parse(P.Komisyon.Replace('.', ',')) * -1;
                                T.GiderVergisi = decimal.Parse(P.GiderVergisi.Replace('.', ',')) * -1;
                                T.GuvenceHesapPayi = decimal.Parse(P.GuvenceHesapPayi.Replace('.', ',')) * -1;
                                T.TrafikGelistirmeFonu = decimal.Parse(P.TrafikGelistirmeFonu.Replace('.', ',')) * -1;
                                T.YSV = decimal.Parse(P.YSV.Replace('.', ',')) * -1;
                            }
                            // Kur is parsed as a float using the same separator swap. A zero rate
                            // is changed to 1 below, so foreign amounts are not zeroed.
                            T.Kur = float.Parse(P.Kur.Replace('.', ','));

                            T.DovizTipi = P.DovizCinsi;

                            try
                            {
                                if (T.Kur == 0)
                                {
                                    T.Kur = 1;
                                }

                                // TL amounts are copied unchanged. Other currencies are multiplied
                                // through float and rounded to 2 places, so NetPrim 100 at Kur 2.5
                                // gives 250.00. An exception in this block is swallowed, leaving
                                // the TL fields unset.
                                if (T.DovizTipi == "TL")
                                {
                                    T.NetPrimTL = T.NetPrim;
                                    T.BrutPrimTL = T.BrutPrim;
                                    T.KomisyonTL = T.Komisyon;
                                    T.GiderVergisiTL = T.GiderVergisi;
                                    T.YSVTL = T.YSV;
                                    T.TrafikGelistirmeFonuTL = T.TrafikGelistirmeFonu;
                                    T.GuvenceHesapPayiTL = T.GuvenceHesapPayi;
                                }
                                else
                                {
                                    T.NetPrimTL = Math.Round(Convert.ToDecimal((float)T.NetPrim * T.Kur), 2);
                                    T.BrutPrimTL = Math.Round(Convert.ToDecimal((float)T.BrutPrim * T.Kur), 2);
                                    T.KomisyonTL = Math.Round(Convert.ToDecimal((float)T.Komisyon * T.Kur), 2);
                                    T.GiderVergisiTL = Math.Round(Convert.ToDecimal((float)T.GiderVergisi * T.Kur), 2);
                                    T.YSVTL = Math.Round(Convert.ToDecimal((float)T.YSV * T.Kur), 2);
                                    T.TrafikGelistirmeFonuTL = Math.Round(Convert.ToDecimal((float)T.TrafikGelistirmeFonu * T.Kur), 2);
                                    T.GuvenceHesapPayiTL = Math.Round(Convert.ToDecimal((float)T.GuvenceHesapPayi * T.Kur), 2);
                                }
                            }
                            catch { }

                            // The last space separates the surname from the given names, so "A B
                            // C" gives SigortaliAdi "A B" and SigortaliSoyadi "C". A single word
                            // stays entirely in SigortaliAdi, with no surname set.
                            string ad = P.SigortaliAdi.Trim();
                            if (ad.IndexOf(' ') > -1)
                            {
                                T.SigortaliSoyadi = ad.Substring(ad.LastIndexOf(' '), ad.Length - ad.LastIndexOf(' ')).Trim();
                                T.SigortaliAdi = ad.Substring(0, ad.LastIndexOf(' '));
                            }
                            else
                            {
                                T.SigortaliAdi = ad;
                            }

                            T.SigortaliIlAdi = P.SigortaliIlAdi;
                            T.SigortaliIlceAdi = P.SigortaliIlceAdi;
                            T.SigortaliAdres = P.SigortaliAdres;
                            // A non-empty TC number takes precedence over the tax number and sets
                            // isTC. SKimlikTipi is 0 for an 11-character identifier and 1
                            // otherwise, whichever field supplied it.
                            if (P.SigortaliTckno != string.Empty)
                            {
                                T.TCVergiNo = P.SigortaliTckno;
                                T.isTC = true;
                                T.SKimlikTipi = T.TCVergiNo.Length == 11 ? 0 : 1;
                            }
                            else
                            {
                                T.TCVergiNo = P.SigortaliVergiNo; T.isTC = false;
                                T.SKimlikTipi = T.TCVergiNo.Length == 11 ? 0 : 1;
                            }

                            // The policyholder fields are copied from the insured, because the
                            // parsed XML carries fields only for the insured.
                            T.SigortaEttirenSoyadi = T.SigortaliSoyadi;
                            T.SigortaEttirenAdi = T.SigortaliAdi;
                            T.SigortaEttirenTCVergi = T.TCVergiNo;
                            T.SEKimlikTipi = T.SigortaEttirenTCVergi.Length == 11 ? 0 : 1;
                            T.SigortaEttirenisTC = T.isTC;
                            T.SigortaEttirenIlAdi = T.SigortaliIlAdi;
                            T.SigortaEttirenIlceAdi = T.SigortaliIlceAdi;
                            T.SigortaEttirenAdresi = T.SigortaliAdres;
                            // ZeyilKodu is "0" for a positive gross premium and "1" for a negative
                            // one. At exactly zero it stays unset.
                            if (T.BrutPrim > 0)
                            {
                                T.ZeyilKodu = "0";
                            }
                            if (T.BrutPrim < 0)
                            {
                                T.ZeyilKodu = "1";
                            }

                            // Installments are numbered from 1 across all TaksitBilgisi groups of
                            // the policy, in document order.
                            T.Taksit = new List<TaksitlerSurregate>();
                            int TaksitNo = 1;

                            foreach (var s in P.TaksitBilgisi)
                            {
                                foreach (var Z in s.Taksitler)
                                {
                                    TaksitlerSurregate taksit = new TaksitlerSurregate();
                                    taksit.TaksitNo = TaksitNo;
                                    // Due dates are parsed after '/' is turned into '.', under the
                                    // current culture. A bad date fails the whole policy.
                                    taksit.Tarih = Convert.ToDateTime(Z.VadeTarihi.Replace('/', '.'));
                                    // A positive installment on a negative-premium policy is
                                    // negated so its sign matches the policy. For example, Tutar
                                    // "50.00" with BrutPrim -100 gives -50. All other amounts are
                                    // kept as parsed.
                                    taksit.Tutar = decimal.Parse(Z.Tutar.Replace('.', ',')) > decimal.Zero & T.BrutPrim < decimal.Zero ? decimal.MinusOne * decimal.Parse(Z.Tutar.Replace('.', ',')) : decimal.Parse(Z.Tutar.Replace('.', ','));
                                    taksit.OdenenTutar = 0;
                                    taksit.AlinanTutar = 0;
                                    taksit.SanalPos = T.SanalPos;
                                    taksit.isPolice = false; taksit.isSirket = true;
                                    T.Taksit.Add(taksit);
                                    TaksitNo++;
                                }
                            }

                            try
                            {
                                // Compares BransAdi with UrunKodu, which holds the product number,
                                // case-insensitively through ToUpper. With no match, BransNo
                                // becomes 19 and Brans stays unset. Exceptions here are swallowed.
                                Branslar.Brans b = Branslar.branslar.Find(delegate (Branslar.Brans mya)
                                {
                                    return mya.BransAdi.ToUpper() == T.UrunKodu.ToUpper();
                                });
                                if (b != null)
                                {
                                    T.Brans = b.BransAdi;
                                    T.BransNo = b.BransNo;
                                }
                                else
                                {
                                    T.BransNo = 19;
                                }
                            }
                            catch { }
                            T.isPolice = false;
                            // The display title joins given names and surname with a space. When
                            // no surname was set, the title ends in a space.
                            T.SigortaliUnvan = T.SigortaliAdi + " " + T.SigortaliSoyadi;
                            T.DisAcente = isDisAcente;
                            // Only accepted policies reach havuzListesi and IsTransfer. Progress
                            // advances here and once more below for every policy processed without
                            // an exception.
                            havuzListesi.Add(T);
                            IsTransfer++;
                            barDurum.Durum++;
                        }
                        else
                        {
                            IsKayitli++;
                        }
                        barDurum.Durum++;
                        }
                        catch
                        {
                            // A conversion error drops only this policy and the loop moves on to
                            // the next one. Any record fields already set are discarded with it.
                            IsHatali++;
                            barDurum.Durum++;
                        }
                    }
                }
                catch
                {
                    // An agency-level error, usually a missing element found while counting, drops
                    // all of that agency's policies as one failure. IsOkunan is not increased for
                    // them.
                    IsHatali++;
                    barDurum.Durum++;
                }
            }
        }
    }
}
