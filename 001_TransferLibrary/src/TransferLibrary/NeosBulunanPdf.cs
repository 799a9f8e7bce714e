/*
 * Drives an automated web session that downloads one PDF per policy and attaches it to that
 * policy's record, and also queries a web service for issued policies and logs progress to a
 * policy service. pdftransfer runs the fixed sequence: four login steps, opening the start, main
 * and policy pages, then two GETs that depend on the session code parsed from the policy page. It
 * then runs a per-policy chain of form posts, page polling, survey requests and the PDF download.
 * Every HTTP call rebuilds its cookies from kukiler and shares oturumKodu, girisZamani and
 * geciciMetin6 through fields, so each step relies on fields set by earlier steps. HavuzaGonder
 * sends okunanPoliceler to the pool service asynchronously, and HavuzEkleTamamlandi updates
 * IsKaydedilen and the progress bar when that call returns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.Serialization;
using tbar;
using BeltaVik;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    public partial class tRay
    {
        /// <summary>
        /// Logs how many read policies were processed, then starts the asynchronous pool insert for
        /// okunanPoliceler and returns at once; the outcome is handled in HavuzEkleTamamlandi.
        /// </summary>
        private void HavuzaGonder()
        {
            LogEkle(string.Concat(IsOkunan.ToString(), " poliçeden ", IsTransfer.ToString(), " tanesi işlendi."), string.Empty);
            ServicePolice.PoliceServiceClient client = new ServicePolice.PoliceServiceClient("BasicHttpBinding_IPoliceService", epPolice);
            // The handler is attached before the async call starts, so it is in place when the
            // completion event fires.
            client.HavuzEkleSPCompleted += new EventHandler<ServicePolice.HavuzEkleSPCompletedEventArgs>(HavuzEkleTamamlandi);
            client.HavuzEkleSPAsync(perKullanici, perSifre, okunanPoliceler);
        }

        /// <summary>
        /// Completion handler for HavuzEkleSPAsync. It counts the returned policies by IstenisId: 1
        /// is added to the saved total and reported, and 4 is reported as failed. An empty result
        /// list logs nothing. Any exception, including the one raised when reading Result of a
        /// failed call, is logged with its message.
        /// </summary>
        private void HavuzEkleTamamlandi(object sender, ServicePolice.HavuzEkleSPCompletedEventArgs e)
        {
            try
            {
                // Reading e.Result on a generated completion argument throws if the service call
                // ended with an error, which sends control to the catch below.
                List<ServicePolice.PoliceSurrogate> sonuc = e.Result;
                if (sonuc.Count<ServicePolice.PoliceSurrogate>() > 0)
                {
                    // The branches are exclusive. If even one result has IstenisId 1, the
                    // IstenisId 4 entries in the same batch are not logged here. For example, 3
                    // results with 1 and 2 with 4 add 3 to IsKaydedilen and log only the saved
                    // message.
                    if (sonuc.Where<ServicePolice.PoliceSurrogate>(p => p.IstenisId == 1).Count<ServicePolice.PoliceSurrogate>() > 0)
                    {
                        // The saved count accumulates across calls instead of being reset, and the
                        // progress bar moves one step only in this branch.
                        this.IsKaydedilen = this.IsKaydedilen + sonuc.Where<ServicePolice.PoliceSurrogate>(p => p.IstenisId == 1).Count<ServicePolice.PoliceSurrogate>();
                        barDurum.Durum = barDurum.Durum + 1;
                        this.LogEkle(string.Concat(IsOkunan.ToString(), " poliçeden ", IsKaydedilen.ToString(), " tanesi kaydedildi."), string.Empty);
                    }
                    else if (sonuc.Where<ServicePolice.PoliceSurrogate>(p => p.IstenisId == 4).Count<ServicePolice.PoliceSurrogate>() > 0)
                    {
                        // The failure message uses IsKaydedilen as the total and the count of
                        // IstenisId 4 results as the failed number, and points the user to the
                        // failed-policies tab.
                        this.LogEkle(string.Concat(IsKaydedilen.ToString(), " poliçeden ", sonuc.Where<ServicePolice.PoliceSurrogate>(p => p.IstenisId == 4).Count<ServicePolice.PoliceSurrogate>().ToString(), " tanesinde hata oluştu."), "Detayları Hatalı Poliçeler sekmesinden görebilirsiniz...");
                    }
                }
            }
            catch (Exception ex)
            {
                this.LogEkle(ex.Message, "Detayları Hatalı Poliçeler sekmesinden görebilirsiniz...");
            }
        }

        /// <summary>
        /// Writes one transfer log record to the policy service, stamped with the current time,
        /// SirketAdi as form name and PerID. The call is started asynchronously on a new client
        /// with no completion handler, so its outcome is never observed and callers do not wait for
        /// it.
        /// </summary>
        private void LogEkle(string aciklama, string tanim)
        {
            ServicePolice.PoliceLogSurregate policeLogSurregate = new ServicePolice.PoliceLogSurregate()
            {
                TabloAdi = "PoliceTransfer",
                FormAdi = SirketAdi,
                IslemTarihi = DateTime.Now,
                LogIslemTipiNo = ServicePolice.PoliceLogIslemTipi.Transfer,
                LogAciklama = aciklama,
                LogTanim = tanim,
                PerID = PerID
            };
            (new ServicePolice.PoliceServiceClient("BasicHttpBinding_IPoliceService", epPolice)).PoliceLogEkleAsync(perKullanici, perSifre, policeLogSurregate);
        }

        /// <summary>
        /// Runs the whole portal download for the policies in this.police and returns true only if
        /// any of them has IstenisId 4 once the loop ends. Any exception stops the run, sets log
        /// from Durum.Log(5), advances the progress bar and returns false. Policies after the
        /// failing one are not processed.
        /// </summary>
        public bool pdftransfer()
        {
            bool count;
            try
            {
                // The four login steps run in order and each advances the progress bar by one, so
                // a run that gets this far adds four steps.
                login1();
                barDurum.Durum = barDurum.Durum + 1;
                login2();
                barDurum.Durum = barDurum.Durum + 1;
                login3();
                barDurum.Durum = barDurum.Durum + 1;
                login4();
                barDurum.Durum = barDurum.Durum + 1;
                OturumAcikMi();
                // These page loads must come before the loop. PoliceSayfasiAc sets oturumKodu and
                // girisZamani, which BetikYukle, SimgeYukle and every later request put into their
                // URLs, referers or bodies.
                BaslangicSayfasiAc();
                AnaSayfaAc();
                PoliceSayfasiAc();
                BetikYukle();
                SimgeYukle();
                // Each policy becomes okunanPolice so that PdfIndir can attach the downloaded file
                // to it. Its attachment is added to ekler.
                foreach (ServicePolice.PoliceSurrogate police in this.police)
                {
                    this.okunanPolice = police;
                    // Seven raw form bodies are posted to the control servlet in this order. Two
                    // of them carry the policy number and renewal number appended directly to a
                    // field name, with no separator. Their responses are not used.
                    this.KontrolGonder("Gözat");
                    this.KontrolGonder(string.Concat("nuDocumentProposalNumber", police.PoliceNo));
                    this.KontrolGonder(string.Concat("nuDocumentVersionNumber", police.YenilemeNo));
                    this.KontrolGonder("ASSPROEMI");
                    this.KontrolGonder("Poliçe");
                    this.KontrolGonder("Kredi");
                    this.KontrolGonder("E_Police");
                    // Polls the policy page until a response no longer contains the
                    // identity-number marker. Each poll also refreshes girisZamani and may refresh
                    // geciciMetin6, which the survey and download steps read next.
                    while (this.PoliceSayfasiKontrol())
                    {
                    }
                    // Opens the survey, posts it, then downloads the PDF. All three reuse
                    // geciciMetin6 from the last poll, and the download's referer uses the
                    // girisZamani set by AnketAc.
                    this.AnketAc();
                    this.AnketGonder();
                    this.PdfIndir();
                }
                // Counts policies marked with IstenisId 4. Nothing in this method sets that value,
                // so it reflects what the policy objects already carry.
                count = this.police.Where<ServicePolice.PoliceSurrogate>(p => p.IstenisId == 4).Count<ServicePolice.PoliceSurrogate>() > 0;
            }
            catch (Exception exception)
            {
                // Any failure in the logins, the page loads or any policy step ends up here.
                this.log = Durum.Log(5);
                barDurum.Durum = barDurum.Durum + 1;
                count = false;
            }
            return count;
        }

        /// <summary>
        /// GETs the start page with the session cookies and a browser-like Accept, Referer and
        /// User-Agent. The body is read to the end and not used.
        /// </summary>
        private void BaslangicSayfasiAc()
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create("https://npmsosyal.npm.com.tr/ykrVBS/proExecution/JSPDocuments/ASSPROEMI/ASSPROEMI_START.jsp?app=Guidewire");
            // A proxy is set when either the instance flag or the global password flag is on. It
            // uses this.proxy as address with local bypass enabled, and credentials are attached
            // only when the global password flag is set. The same block recurs in every request
            // method below.
            if (this.isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(this.proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = webProxy;
            }
            // A new container is filled from kukiler for each request, so each call sends the
            // stored session cookies. Cookies set by the server's response stay in this local
            // container and are not copied back to kukiler.
            CookieContainer cookieContainers = new CookieContainer();
            foreach (CookieBilgisi kuki in this.kukiler)
            {
                cookieContainers.Add(new Uri("https://npmsosyal.npm.com.tr/"), new Cookie(kuki.Name, kuki.Value));
            }
            httpWebRequest.CookieContainer = cookieContainers;
            httpWebRequest.Method = "GET";
            httpWebRequest.Accept = "text/html, application/xhtml+xml, */*";
            httpWebRequest.Referer = "https://npmsosyal.npm.com.tr/pol/jsp/UserSecurity/PAJSPUserLoginView.jsp";
            httpWebRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            httpWebRequest.Host = "npmsosyal.npm.com.tr";
            // GetResponse throws a WebException on a failed HTTP status, which reaches the catch
            // in pdftransfer.
            WebResponse response = httpWebRequest.GetResponse();
            (new StreamReader(response.GetResponseStream())).ReadToEnd();
        }

        /// <summary>
        /// GETs the main page with the same headers and cookies as the start page. The body is read
        /// and not used.
        /// </summary>
        private void AnaSayfaAc()
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create("https://npmsosyal.npm.com.tr/ykrVBS/proExecution/JSPDocuments/ASSPROEMI/ASSPROEMI_MAIN.jsp");
            if (this.isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(this.proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = webProxy;
            }
            CookieContainer cookieContainers = new CookieContainer();
            foreach (CookieBilgisi kuki in this.kukiler)
            {
                cookieContainers.Add(new Uri("https://npmsosyal.npm.com.tr/"), new Cookie(kuki.Name, kuki.Value));
            }
            httpWebRequest.CookieContainer = cookieContainers;
            httpWebRequest.Method = "GET";
            httpWebRequest.Accept = "text/html, application/xhtml+xml, */*";
            httpWebRequest.Referer = "https://npmsosyal.npm.com.tr/pol/jsp/UserSecurity/PAJSPUserLoginView.jsp";
            httpWebRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            httpWebRequest.Host = "npmsosyal.npm.com.tr";
            WebResponse response = httpWebRequest.GetResponse();
            (new StreamReader(response.GetResponseStream())).ReadToEnd();
        }

        /// <summary>
        /// Builds a fresh girisZamani value and GETs the main page with it as version. It then
        /// parses the session code oturumKodu from the returned script text, which BetikYukle,
        /// SimgeYukle and all later requests need.
        /// </summary>
        private void PoliceSayfasiAc()
        {
            string str;
            DateTime now = DateTime.Now;
            int year = now.Year;
            int month = now.Month;
            int day = now.Day;
            // Zero-pads the day of month: day 7 gives "07", day 23 gives "23".
            string str1 = (now.Day >= 10 ? now.Day.ToString() : string.Concat("0", now.Day.ToString()));
            string str2 = now.ToLongTimeString();
            // The date is rebuilt at midnight, so the HH:mm:ss part of str3 always formats as
            // "00:00:00".
            DateTime dateTime = new DateTime(year, month, day);
            string str3 = dateTime.ToString("dd.MM.yyyy. HH:mm:ss", CultureInfo.InvariantCulture);
            dateTime = new DateTime(year, month, day);
            // girisZamani is the URL-encoded join of a formatted midnight date, str3, the padded
            // day, the current long time string and the year, separated by hyphens. It also serves
            // as the version query value, and as randomKey in the survey requests.
            this.girisZamani = HttpUtility.UrlEncode(string.Concat(dateTime.ToString("ddd MMM dd GMT+0300 (Şimdiki Türkiye Saati)", CultureInfo.InvariantCulture), "-", str3, "-", str1, "-", str2, "-", year.ToString()));
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(string.Concat("https://npmsosyal.npm.com.tr/ykrVBS/proExecution/JSPDocuments/ASSPROEMI/ASSPROEMI_MAIN.jsp?app=Guidewire&version=", this.girisZamani));
            if (this.isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(this.proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = webProxy;
            }
            CookieContainer cookieContainers = new CookieContainer();
            foreach (CookieBilgisi kuki in this.kukiler)
            {
                cookieContainers.Add(new Uri("https://npmsosyal.npm.com.tr/"), new Cookie(kuki.Name, kuki.Value));
            }
            httpWebRequest.CookieContainer = cookieContainers;
            httpWebRequest.Method = "GET";
            httpWebRequest.Accept = "text/css,*/*;q=0.1";
            httpWebRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            httpWebRequest.Host = "npmsosyal.npm.com.tr";
            WebResponse response = httpWebRequest.GetResponse();
            str = (new StreamReader(response.GetResponseStream())).ReadToEnd();
            // Runs only when the marker is found at an index above 1. Otherwise oturumKodu keeps
            // its earlier value.
            if (str.IndexOf("this.pth = '") > 1)
            {
                // Reads from 13 characters past the start of the marker up to the next "';". For a
                // marker at index 500, the code starts at 513 and ends just before the closing
                // quote.
                int num = str.IndexOf("this.pth = '") + 13;
                int num1 = str.IndexOf("';", num);
                this.oturumKodu = str.Substring(num, num1 - num);
            }
        }

        /// <summary>
        /// GETs a script under the session path built from oturumKodu, with the main page URL and
        /// girisZamani as referer. The body is not used.
        /// </summary>
        private void BetikYukle()
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(string.Concat("https://npmsosyal.npm.com.tr/ykrVBS/proExecution/JSPDocuments/ASSPROEMI/", this.oturumKodu, "/ASSPROEMIJS.js"));
            if (this.isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(this.proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = webProxy;
            }
            CookieContainer cookieContainers = new CookieContainer();
            foreach (CookieBilgisi kuki in this.kukiler)
            {
                cookieContainers.Add(new Uri("https://npmsosyal.npm.com.tr/"), new Cookie(kuki.Name, kuki.Value));
            }
            httpWebRequest.CookieContainer = cookieContainers;
            httpWebRequest.Method = "GET";
            httpWebRequest.Accept = "text/css,*/*;q=0.1";
            httpWebRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            httpWebRequest.Host = "npmsosyal.npm.com.tr";
            httpWebRequest.Referer = string.Concat("https://npmsosyal.npm.com.tr/ykrVBS/proExecution/JSPDocuments/ASSPROEMI/ASSPROEMI_MAIN.jsp?app=Guidewire&version=", this.girisZamani);
            WebResponse response = httpWebRequest.GetResponse();
            (new StreamReader(response.GetResponseStream())).ReadToEnd();
        }

        /// <summary>
        /// GETs the session path itself, with the script URL as referer. The body is not used.
        /// </summary>
        private void SimgeYukle()
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(string.Concat("https://npmsosyal.npm.com.tr/ykrVBS/proExecution/JSPDocuments/ASSPROEMI/", this.oturumKodu));
            if (this.isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(this.proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = webProxy;
            }
            CookieContainer cookieContainers = new CookieContainer();
            foreach (CookieBilgisi kuki in this.kukiler)
            {
                cookieContainers.Add(new Uri("https://npmsosyal.npm.com.tr/"), new Cookie(kuki.Name, kuki.Value));
            }
            httpWebRequest.CookieContainer = cookieContainers;
            httpWebRequest.Method = "GET";
            httpWebRequest.Accept = "text/css,*/*;q=0.1";
            httpWebRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            httpWebRequest.Host = "npmsosyal.npm.com.tr";
            httpWebRequest.Referer = string.Concat("https://npmsosyal.npm.com.tr/ykrVBS/proExecution/JSPDocuments/ASSPROEMI/", this.oturumKodu, "/ASSPROEMIJS.js");
            WebResponse response = httpWebRequest.GetResponse();
            (new StreamReader(response.GetResponseStream())).ReadToEnd();
        }

        /// <summary>
        /// POSTs veri as the raw UTF-8 request body to the control servlet, with the session script
        /// as referer and no-cache set. It returns the response text decoded as ISO-8859-9 (Turkish
        /// Latin-5). veri is written unchanged, so callers pass a ready-made body.
        /// </summary>
        private string KontrolGonder(string veri)
        {
            string encoders = veri;
            byte[] bytes = Encoding.UTF8.GetBytes(encoders);
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create("https://npmsosyal.npm.com.tr/ykrWebControlservlet");
            if (this.isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(this.proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = webProxy;
            }
            CookieContainer cookieContainers = new CookieContainer();
            foreach (CookieBilgisi kuki in this.kukiler)
            {
                cookieContainers.Add(new Uri("https://npmsosyal.npm.com.tr/"), new Cookie(kuki.Name, kuki.Value));
            }
            // Redirects are not followed, so a 3xx reply is returned as-is instead of fetching the
            // target.
            httpWebRequest.AllowAutoRedirect = false;
            httpWebRequest.Method = "POST";
            // ContentLength is the UTF-8 byte count, not the character count, so non-ASCII
            // characters in veri count as two or more bytes.
            httpWebRequest.ContentLength = (long)bytes.Length;
            httpWebRequest.CookieContainer = cookieContainers;
            httpWebRequest.Referer = string.Concat("https://npmsosyal.npm.com.tr/ykrVBS/proExecution/JSPDocuments/ASSPROEMI/", this.oturumKodu, "/ASSPROEMIJS.js");
            httpWebRequest.Accept = "text/html, application/xhtml+xml, */*";
            httpWebRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            httpWebRequest.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";
            httpWebRequest.Host = "npmsosyal.npm.com.tr";
            httpWebRequest.Headers.Add("Pragma: no-cache");
            Stream requestStream = httpWebRequest.GetRequestStream();
            requestStream.Write(bytes, 0, bytes.Length);
            requestStream.Close();
            WebResponse response = httpWebRequest.GetResponse();
            return new StreamReader(response.GetResponseStream(), Encoding.GetEncoding("iso-8859-9")).ReadToEnd();
        }

        /// <summary>
        /// GETs the policy page under the session path with a new girisZamani. It returns whether
        /// the response contains the identity-number marker, which keeps the polling loop in
        /// pdftransfer running.
        /// </summary>
        private bool PoliceSayfasiKontrol()
        {
            string str;
            DateTime now = DateTime.Now;
            int year = now.Year;
            int month = now.Month;
            int day = now.Day;
            string str1 = (now.Day >= 10 ? now.Day.ToString() : string.Concat("0", now.Day.ToString()));
            string str2 = now.ToLongTimeString();
            DateTime dateTime = new DateTime(year, month, day);
            string str3 = dateTime.ToString("dd.MM.yyyy. HH:mm:ss", CultureInfo.InvariantCulture);
            dateTime = new DateTime(year, month, day);
            // Same girisZamani construction as in PoliceSayfasiAc, recomputed so each poll carries
            // the current time.
            this.girisZamani = HttpUtility.UrlEncode(dateTime.ToString("ddd MMM dd GMT+0300 (Şimdiki Türkiye Saati)", CultureInfo.InvariantCulture) + "-" + str3 + "-" + str1 + "-" + str2 + "-" + year.ToString());
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(string.Concat("https://npmsosyal.npm.com.tr/ykrVBS/proExecution/JSPDocuments/ASSPROEMI/", this.oturumKodu, "/Sigorta_Policesi/Sigorta_Policesi.aspx?app=Guidewire&version=", this.girisZamani));
            if (this.isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(this.proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = webProxy;
            }
            CookieContainer cookieContainers = new CookieContainer();
            foreach (CookieBilgisi kuki in this.kukiler)
            {
                cookieContainers.Add(new Uri("https://npmsosyal.npm.com.tr/"), new Cookie(kuki.Name, kuki.Value));
            }
            httpWebRequest.CookieContainer = cookieContainers;
            httpWebRequest.Referer = string.Concat("https://npmsosyal.npm.com.tr/ykrVBS/proExecution/JSPDocuments/ASSPROEMI/", this.oturumKodu, "/ASSPROEMIJS.js");
            httpWebRequest.Method = "GET";
            httpWebRequest.Accept = "text/css,*/*;q=0.1";
            httpWebRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            httpWebRequest.Host = "npmsosyal.npm.com.tr";
            httpWebRequest.Headers.Add("Pragma: no-cache");
            WebResponse response = httpWebRequest.GetResponse();
            str = (new StreamReader(response.GetResponseStream())).ReadToEnd();
            // The flag is computed before the substring step and depends only on whether the
            // marker appears.
            bool flag = str.IndexOf("ASSPROEMISigorta_PolicesikimlikNo") > -1;
            // When the block marker appears, geciciMetin6 is cut from 3 characters past the
            // customer-id marker to 3 characters past the next block marker, both searched after
            // the earlier offsets. Example: customer-id marker at 200 and block marker at 260 give
            // a slice from 203 to 263, 60 characters. Otherwise geciciMetin6 keeps its previous
            // value.
            if (str.IndexOf("ASSPROEMIengelVar") > 0)
            {
                int num = str.IndexOf("TobekliBilgileriGetir") + 13;
                int num1 = str.IndexOf("ASSPROEMIjsondekiMusteriID", num) + 3;
                int num2 = str.IndexOf("ASSPROEMIengelVar", num1) + 3;
                this.geciciMetin6 = str.Substring(num1, num2 - num1);
            }
            return flag;
        }

        /// <summary>
        /// Recomputes girisZamani and GETs the survey page, using geciciMetin6 as version and
        /// girisZamani as randomKey. The body is not used, but the girisZamani set here is what
        /// AnketGonder and PdfIndir put in their referers.
        /// </summary>
        private void AnketAc()
        {
            DateTime now = DateTime.Now;
            int year = now.Year;
            int month = now.Month;
            int day = now.Day;
            string str1 = (now.Day >= 10 ? now.Day.ToString() : string.Concat("0", now.Day.ToString()));
            string str2 = now.ToLongTimeString();
            DateTime dateTime = new DateTime(year, month, day);
            string str3 = dateTime.ToString("dd.MM.yyyy. HH:mm:ss", CultureInfo.InvariantCulture);
            dateTime = new DateTime(year, month, day);
            this.girisZamani = HttpUtility.UrlEncode(string.Concat(dateTime.ToString("ddd MMM dd GMT+0300 (Şimdiki Türkiye Saati)", CultureInfo.InvariantCulture), "-", str3, "-", str1, "-", str2, "-", year.ToString()));
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(string.Concat("https://npmsosyal.npm.com.tr/ykrVBS/proExecution/JSPDocuments/ASSPROEMI/", this.oturumKodu, "/Survey/Survey.aspx?app=Guidewire&version=", this.geciciMetin6, "&randomKey=", this.girisZamani, "&randomKey=", this.girisZamani));
            if (this.isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(this.proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = webProxy;
            }
            CookieContainer cookieContainers = new CookieContainer();
            foreach (CookieBilgisi kuki in this.kukiler)
            {
                cookieContainers.Add(new Uri("https://npmsosyal.npm.com.tr/"), new Cookie(kuki.Name, kuki.Value));
            }
            httpWebRequest.CookieContainer = cookieContainers;
            httpWebRequest.Method = "GET";
            httpWebRequest.Accept = "text/css,*/*;q=0.1";
            httpWebRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            httpWebRequest.Host = "npmsosyal.npm.com.tr";
            WebResponse response = httpWebRequest.GetResponse();
            (new StreamReader(response.GetResponseStream())).ReadToEnd();
        }

        /// <summary>
        /// POSTs a fixed form body carrying oturumKodu to the control servlet, with the AnketAc
        /// survey URL as referer and redirects not followed. The ISO-8859-9 response is read and
        /// not used.
        /// </summary>
        private void AnketGonder()
        {
            // EditTarget is sent with an empty value.
            string str = string.Concat("popup=xyz29&csrfPklStr_Request=", this.oturumKodu, "&EditTarget=");
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create("https://npmsosyal.npm.com.tr/ykrWebControlservlet");
            if (this.isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(this.proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = webProxy;
            }
            CookieContainer cookieContainers = new CookieContainer();
            foreach (CookieBilgisi kuki in this.kukiler)
            {
                cookieContainers.Add(new Uri("https://npmsosyal.npm.com.tr/"), new Cookie(kuki.Name, kuki.Value));
            }
            httpWebRequest.AllowAutoRedirect = false;
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentLength = (long)bytes.Length;
            httpWebRequest.CookieContainer = cookieContainers;
            httpWebRequest.Referer = string.Concat("https://npmsosyal.npm.com.tr/ykrVBS/proExecution/JSPDocuments/ASSPROEMI/", this.oturumKodu, "/Survey/Survey.aspx?app=Guidewire&version=", this.geciciMetin6, "&randomKey=", this.girisZamani, "&randomKey=", this.girisZamani);
            httpWebRequest.Accept = "text/html, application/xhtml+xml, */*";
            httpWebRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            httpWebRequest.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";
            httpWebRequest.Host = "npmsosyal.npm.com.tr";
            httpWebRequest.Headers.Add("Pragma: no-cache");
            Stream requestStream = httpWebRequest.GetRequestStream();
            requestStream.Write(bytes, 0, bytes.Length);
            requestStream.Close();
            WebResponse response = httpWebRequest.GetResponse();
            (new StreamReader(response.GetResponseStream(), Encoding.GetEncoding("iso-8859-9"))).ReadToEnd();
        }

        /// <summary>
        /// Downloads the survey response for the current policy into a temp PDF, then reads the
        /// file back and adds it to ekler as an attachment of okunanPolice. Any error from naming,
        /// copying or reading the file is swallowed, so that policy simply gets no attachment and
        /// the loop continues.
        /// </summary>
        private void PdfIndir()
        {
            PoliceEklerSurregate policeEklerSurregate;
            byte[] str;
            DateTime now = DateTime.Now;
            int year = now.Year;
            int month = now.Month;
            int day = now.Day;
            string str1 = (now.Day >= 10 ? now.Day.ToString() : string.Concat("0", now.Day.ToString()));
            string str2 = now.ToLongTimeString();
            DateTime dateTime = new DateTime(year, month, day);
            string str3 = dateTime.ToString("dd.MM.yyyy. HH:mm:ss", CultureInfo.InvariantCulture);
            dateTime = new DateTime(year, month, day);
            // This girisZamani is computed but the request URL below does not use it. The referer
            // still carries it.
            this.girisZamani = HttpUtility.UrlEncode(dateTime.ToString("ddd MMM dd GMT+0300 (Şimdiki Türkiye Saati)", CultureInfo.InvariantCulture) + "-" + str3 + "-" + str1 + "-" + str2 + "-" + year.ToString());
            // The version value is geciciMetin6 with a fixed channel suffix appended.
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(string.Concat("https://npmsosyal.npm.com.tr/ykrVBS/proExecution/JSPDocuments/ASSPROEMI/", this.oturumKodu, "/Survey/Survey.aspx?app=Guidewire&version=", this.geciciMetin6, "-kanalKodu-1901-"));
            if (this.isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(this.proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = webProxy;
            }
            CookieContainer cookieContainers = new CookieContainer();
            foreach (CookieBilgisi kuki in this.kukiler)
            {
                cookieContainers.Add(new Uri("https://npmsosyal.npm.com.tr/"), new Cookie(kuki.Name, kuki.Value));
            }
            httpWebRequest.CookieContainer = cookieContainers;
            httpWebRequest.Method = "GET";
            httpWebRequest.Accept = "text/css,*/*;q=0.1";
            httpWebRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            httpWebRequest.Host = "npmsosyal.npm.com.tr";
            httpWebRequest.Referer = string.Concat("https://npmsosyal.npm.com.tr/ykrVBS/proExecution/JSPDocuments/ASSPROEMI/", this.oturumKodu, "/Survey/Survey.aspx?app=Guidewire&version=", this.geciciMetin6, "&randomKey=", this.girisZamani, "&randomKey=", this.girisZamani);
            // Unlike the file steps, the request and GetResponse sit outside the try, so a failed
            // download propagates to pdftransfer and stops the run.
            WebResponse response = httpWebRequest.GetResponse();
            Stream responseStream = response.GetResponseStream();
            try
            {
                // The file name is the part of geciciMetin6 from the start of the jsp page name up
                // to the app query marker. With the page name at 10 and the marker at 40, the name
                // is the 30 characters from index 10. If either is missing, IndexOf gives -1 and
                // Substring throws into the empty catch.
                int num = this.geciciMetin6.IndexOf("ASSPOLISLAYIHA_POL.jsp");
                int num1 = this.geciciMetin6.IndexOf("?app=Guidewire");
                // Path.Combine on a single element returns the temp path, to which the PolicePdf
                // folder and the name are appended as plain strings.
                string dosyaYolu = string.Concat(Path.Combine(new string[] { Path.GetTempPath() }), "\\PolicePdf\\", this.geciciMetin6.Substring(num, num1 - num), ".pdf");
                // CopyStreamFile writes the response stream to dosyaYolu, and Dokuman on the
                // policy is set to that path only if the copy returns.
                CopyStreamFile(responseStream, dosyaYolu);
                this.okunanPolice.Dokuman = dosyaYolu;
                policeEklerSurregate = new PoliceEklerSurregate()
                {
                    PoliceID = this.okunanPolice.PolId,
                    Aciklama = dosyaYolu,
                    PoliceNo = this.okunanPolice.PoliceNo,
                    ZeyilNo = this.okunanPolice.ZeyilNo,
                    MusID = this.okunanPolice.MusID
                };
                // The whole file is read back in one call. The int cast limits this to files under
                // 2 GB.
                FileStream fileStream = new FileStream(dosyaYolu, FileMode.Open, FileAccess.Read);
                BinaryReader binaryReader = new BinaryReader(fileStream);
                str = binaryReader.ReadBytes((int)fileStream.Length);
                binaryReader.Close();
                fileStream.Close();
                policeEklerSurregate.Dosya = str;
                policeEklerSurregate.DosyaAdi = Path.GetFileName(dosyaYolu);
                policeEklerSurregate.DosyaUzanti = Path.GetExtension(dosyaYolu);
                // The attachment carries the policy's id, number, endorsement and customer id,
                // with the full path as description and the bytes, name and extension of the saved
                // file.
                this.ekler.Add(policeEklerSurregate);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Queries the production web service for policies of document type P issued on one date.
        /// On success it stores the result in policeListesi, and on a service error it sets log and
        /// dur to stop.
        /// </summary>
        private void PoliceleriSorgula(string gun, string ay, string yil)
        {
            // Single-digit day and month are padded, so gun "7" and ay "3" become "07" and "03".
            // belgeTarih is then the year followed by "0307".
            if (gun.Length == 1)
            {
                gun = string.Concat("0", gun);
            }
            if (ay.Length == 1)
            {
                ay = string.Concat("0", ay);
            }
            // The request XML is built by string concatenation, so the values go into the tags
            // exactly as held. The user tag takes wsKullaniciAdi, the password tag takes
            // geciciMetin3 and the program tag takes wsSifre.
            string str = string.Concat("<request><version>100</version><requestInfo type=\"BRANCH\"><acenteKodu>", this.acenteKodu, "</acenteKodu><belgeTarih>", yil, ay, gun, "</belgeTarih><sbm>", this.geciciMetin4, "</sbm><kullanici>", this.wsKullaniciAdi, "</kullanici><sifre>", this.geciciMetin3, "</sifre><programAdi>", this.wsSifre, "</programAdi></requestInfo><filterInfo xpath=\"/policyList/policy\" match-all=\"/policyList/policy/general/belgeTur::P\"/></request>");
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create("https://ws.npm.com.tr:8080/xmlWSProductionAD/services/FlexWSPortSlv");
            if (this.isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(this.proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = webProxy;
            }
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentLength = (long)bytes.Length;
            httpWebRequest.ContentType = "text/plain; charset=utf-8";
            // The body is sent as text/plain with a SOAPAction header, and the Host includes the
            // 8080 port to match the URL.
            httpWebRequest.Host = "ws.npm.com.tr:8080";
            httpWebRequest.Headers.Add("SOAPAction: \"/nonBlockWS\"");
            httpWebRequest.Headers.Add("Connection: Keep-Alive");
            // Writing the request is outside the try, so connection errors here propagate to the
            // caller. Only errors in reading and parsing the response are swallowed.
            Stream requestStream = httpWebRequest.GetRequestStream();
            requestStream.Write(bytes, 0, bytes.Length);
            requestStream.Close();
            try
            {
                string str1 = (new StreamReader(httpWebRequest.GetResponse().GetResponseStream(), Encoding.GetEncoding("iso-8859-9"))).ReadToEnd();
                // A response without an errInfo message counts as success. Any response that
                // contains one is taken to mean no policies in the range.
                if (str1.IndexOf("<errInfo message=") <= -1)
                {
                    // Unescapes &lt; so that escaped inner XML turns into markup the serializer
                    // can read. Other escaped characters are left as they are.
                    str1 = str1.Replace("&lt;", "<");
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(PoliceListesi));
                    XmlTextReader xmlTextReader = new XmlTextReader(new StringReader(str1));
                    // With a null resolver, the reader does not fetch external DTDs or entities.
                    xmlTextReader.XmlResolver = null;
                    // CanDeserialize checks that the root element matches PoliceListesi. If it
                    // does not, policeListesi is left unchanged and nothing is logged.
                    if (xmlSerializer.CanDeserialize(xmlTextReader))
                    {
                        this.policeListesi = new PoliceListesi();
                        this.policeListesi = (PoliceListesi)xmlSerializer.Deserialize(xmlTextReader);
                    }
                }
                else
                {
                    // The message tells the user that no policies were found in the selected date
                    // range. dur set to true signals the caller to stop, and the progress bar
                    // still advances one step.
                    this.log = "Seçili tarih aralığında poliçe bulunamadı...";
                    barDurum.Durum = barDurum.Durum + 1;
                    this.dur = true;
                }
            }
            catch
            {
            }
        }
    }
}
