/*
 * Logs into a web portal with a session built by hand from form posts and cookies, then scrapes
 * report pages and sends the collected records to a remote pool service. Login takes two steps:
 * GirisYap fetches the login page and posts the credentials, and girisDevam posts the SMS code and
 * loads the frameset page. Transfer then reads the report pages in a fixed sequence, or reads an
 * Excel file when Dosya is set, and hands havuz to the service asynchronously. Every request uses
 * kukiler as its cookie jar. Each POST echoes hidden ASP.NET form fields taken from the page
 * loaded before it, so the calls must run in that order on one instance.
 */
using HtmlAgilityPack;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using BeltaVik;
using Police = TransferLibrary.tAcnTurk.Police;

namespace TransferLibrary
{
    public partial class tOrient
    {
        #region Değişkenler

        /// <summary>
        /// When this flag is set, or Degiskenler.isProxySifreKullan is set, every request goes
        /// through a WebProxy built from proxy.
        /// </summary>
        public bool isProxy = false;
        public bool isFolder = false;
        public bool isDelete = false;
        public bool TahsilatEsitle = false;
        public bool SanalPos = false;
        /// <summary>
        /// Set to true by the login steps when a request fails or the page reports bad credentials,
        /// so the caller can stop the run.
        /// </summary>
        public bool dur = false;
        public bool isDisAcente = false;
        public bool isKosullu = false;

        /// <summary>
        /// Maximum number of days per report window in Transfer. A longer span is split into
        /// consecutive windows of this many days.
        /// </summary>
        public int Limit = 0;
        public int SirketSifre = 0;
        public int PerID = 0;

        /// <summary>
        /// Counters used in the log messages. IsKaydedilen grows in the pool completion handler by
        /// the number of records the service returned as saved.
        /// </summary>
        public int IsOkunan = 0;
        public int IsKaydedilen = 0;
        public int IsTransfer = 0;
        public int IsHatali = 0;
        public int IsKayitli = 0;

        public string proxy = string.Empty;
        public string link = string.Empty;
        public string Kullanici = string.Empty, Sifre = string.Empty;
        /// <summary>
        /// Hidden ASP.NET form fields taken from the last page fetched. Each POST sends them back,
        /// so a page must be loaded before the form that follows it is posted. __coolite holds the
        /// path that report cuts out of the page.
        /// </summary>
        public string __EVENTVALIDATION = string.Empty, __VIEWSTATE = string.Empty, __GENERATOR = string.Empty, __coolite = string.Empty;
        public string log = string.Empty;
        public string Dosya = string.Empty;
        public string Folder = string.Empty, Klasor = string.Empty;
        public string perKullanici = string.Empty, perSifre = string.Empty;
        public string SirketAdi = string.Empty;
        public string acenteNo = string.Empty;
        private string acenteUzunAdi = string.Empty;
        public string baslangicTarihi = string.Empty;
        public string bitisTarihi = string.Empty;
        private string bolgeNo = string.Empty;
        private string[] bolge;
        /// <summary>
        /// Starts true and is only ever set to false, by SmsCodeGir when the response lacks the
        /// success text. Once false, it stays false for this instance.
        /// </summary>
        public bool girisYapildiMi = true;
        /// <summary>
        /// Stays empty until loginOl reads it from its response, so the first login post sends an
        /// empty value for it.
        /// </summary>
        private string __VIEWSTATEGENERATOR = string.Empty;

        /// <summary>
        /// Cookie jar shared by every request. kukiAl merges Set-Cookie values into it, and each
        /// request copies it into a fresh CookieContainer.
        /// </summary>
        public List<CookieBilgisi> kukiler = new List<CookieBilgisi>();
        public List<ServicePolice.HavuzKontrol> kontrol = new List<ServicePolice.HavuzKontrol>();
        /// <summary>
        /// Records collected for the pool. Transfer returns this list, and HavuzKaydet sends it
        /// when it is non-empty.
        /// </summary>
        private List<ServicePolice.PoliceSurrogate> havuz = new List<ServicePolice.PoliceSurrogate>();
        private List<Police> okunanpolice = new List<Police>();
        public List<ServicePolice.PoliceSurrogate> police = new List<ServicePolice.PoliceSurrogate>();
        public List<ServicePolice.TahsilatHavuzuSurregate> tahsilat = new List<ServicePolice.TahsilatHavuzuSurregate>();
        public List<ServicePolice.HasarSurregate> hasarListesi = new List<ServicePolice.HasarSurregate>();
        public List<ServicePolice.PoliceEklerSurregate> ekler = new List<ServicePolice.PoliceEklerSurregate>();

        private string raporAdi = string.Empty, bolgeAdi = string.Empty, acenteID = string.Empty;
        private string raporId = string.Empty;
        /// <summary>
        /// Filled by dovizYukle. Transfer runs the per-currency report calls once for each entry.
        /// </summary>
        private List<DovizTipi> dovizler = new List<DovizTipi>();

        private string pdfLinki = string.Empty;

        private ServicePolice.PoliceSurrogate pol = new ServicePolice.PoliceSurrogate();

        public EndpointAddress epPolice;

        public tbar.BarDurum barDurum = new tbar.BarDurum();

        /// <summary>
        /// Length of the requested date range. Its Days value drives the windowing in Transfer.
        /// </summary>
        public System.TimeSpan Fark;
        /// <summary>
        /// Created with every instance, which starts an Excel process through COM interop even when
        /// no file is read.
        /// </summary>
        Microsoft.Office.Interop.Excel.Application xlApp = new Microsoft.Office.Interop.Excel.Application();
        #endregion

        public tOrient()
        {
          
        }

        /// <summary>
        /// Uppercases only the letters a through e and leaves every other character unchanged, so
        /// "abcdef" becomes "ABCDEf".
        /// </summary>
        private string cevir(string c)
        {
            c = c.Replace('a', 'A');
            c = c.Replace('b', 'B');
            c = c.Replace('c', 'C');
            c = c.Replace('d', 'D');
            c = c.Replace('e', 'E');
            return c;
        }

        /// <summary>
        /// Merges one Set-Cookie header value into kukiler and tags each cookie with the given
        /// domain. Any exception ends the processing of the remaining fragments without a report.
        /// </summary>
        private void kukiAl(string cookie, string domain)
        {
            try
            {
                // The response headers can carry several cookies on one comma-separated line, so
                // the value is split on commas. A fragment that begins with a space, such as the
                // rest of a date after its comma, is skipped.
                var cookieler = cookie.Split(',');

                foreach (var item in cookieler)
                {
                    if (item.Substring(0, 1) != " ")
                    {
                        var t = new CookieBilgisi();
                        // The name runs up to the first '='. The value ends at ';Expires', else at
                        // the first ';', else at the end, so "sid=abc; path=/" gives name "sid"
                        // and value "abc". A fragment without '=' makes Substring throw, and the
                        // catch then drops the rest.
                        var x = item.IndexOf("=");
                        t.Name = item.Substring(0, x);
                        var y = item.IndexOf(";Expires");
                        if (y < 0) y = item.IndexOf(";");
                        if (y < 0) y = item.Length;
                        t.Value = item.Substring(x + 1, y - x - 1);

                        // A known name is updated in place, even with an empty value. A new name
                        // is added only when its value is non-empty, with path "/", the given
                        // domain and an expiry one year ahead.
                        var r = kukiler.Where(k => k.Name == t.Name).FirstOrDefault();
                        if (r != null)
                        { r.Path = "/"; r.Value = t.Value; r.Domain = domain; }
                        else
                        {
                            if (t.Value != string.Empty)
                            {
                                t.Path = "/";
                                t.Domain = domain;
                                t.Expires = DateTime.Now.AddYears(1);
                                kukiler.Add(t);
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Parses one cookie from a header line. The first 12 characters are skipped, the name is
        /// collected up to the first '=', and the value is the rest minus its final character. For
        /// "Set-Cookie: a=bc;" (17 characters), '=' sits at 13, so the value is Substring(14, 2),
        /// "bc". The cookie is added even when no '=' is found, and there is no duplicate check.
        /// </summary>
        public void degerAl(string metin)
        {
            CookieBilgisi cb = new CookieBilgisi();

            for (int i = 12; i < metin.Length; i++)
            {
                if (metin.Substring(i, 1) != "=")
                {
                    cb.Name = cb.Name + metin.Substring(i, 1);
                }
                else
                {
                    cb.Value = metin.Substring(i + 1, (metin.Length - i) - 2);
                    break;
                }
            }

            kukiler.Add(cb);

        }

        

        /// <summary>
        /// First login step. linkAl loads the login page with its hidden fields and cookies, then
        /// loginOl posts the credentials. linkAl handles its own errors, so loginOl still runs
        /// after a failed fetch. An exception from loginOl sets dur and the error log.
        /// </summary>
        public void GirisYap()
        {
            log = Durum.Log(Transfer_Types.Transfer_Message.Giris);
            barDurum.Durum++;
            LogKaydet("Giriş yapıyor...", string.Empty);
            try
            {
                linkAl();
                barDurum.Durum++;
                loginOl();
                barDurum.Durum++;
            }
            catch
            {
                this.dur = true;
                this.log = Durum.Log(Transfer_Types.Transfer_Message.Giris_Hata);
                barDurum.Durum++;
            }
        }

        /// <summary>
        /// Second login step. Posts the SMS code and, only when the portal confirms the login,
        /// loads the frameset page. Exceptions from UIFrameSet are not caught here. Returns the
        /// shared cookie list so the caller can keep the session.
        /// </summary>
        public List<CookieBilgisi> girisDevam(string kod)
        {

            if (SmsCodeGir(kod))
            {
                UIFrameSet();
            }
            barDurum.Durum++;
            return kukiler;
        }

        /// <summary>
        /// Runs after login. Without a file, it fetches the report pages in the order their hidden
        /// fields and ids depend on, then runs the per-currency reports. With Dosya set, it reads
        /// that Excel file instead. Any exception ends the run with an error log entry, and havuz
        /// is returned either way.
        /// </summary>
        public List<ServicePolice.PoliceSurrogate> Transfer()
        {
            log = Durum.Log(Transfer_Types.Transfer_Message.Giris);
            barDurum.Durum++;
            LogKaydet("Giriş yapıyor...", string.Empty);
            try
            {
                if (Dosya == string.Empty)
                {
                    // Each call reads state the previous one left: report sets __coolite, which
                    // cooliteReport requests to read the agency and report ids.
                    report();
                    cooliteReport();
                    customReport();
                    dovizYukle();

                    foreach (var item in dovizler)
                    {
                        customReport1(item.isim, item.deger);

                        // Ranges longer than Limit days are queried in windows. With Fark.Days 10
                        // and Limit 4, i=0 covers days 0–3 and i=4 covers days 4–7. At i=8, Limit
                        // shrinks to 2, so the last window covers days 8–9; i then steps to 10 and
                        // the loop ends. Limit and both dates are restored afterwards because
                        // customReport2 reads them from the fields.
                        if (Fark.Days > Limit)
                        {
                            DateTime basla = DateTime.Parse(baslangicTarihi);
                            int eskiLimit = this.Limit;
                            string eskiBaslangic = this.baslangicTarihi;
                            string eskiBitis = this.bitisTarihi;
                            for (int i = 0; i < Fark.TotalDays; i += Limit)
                            {
                                if (Fark.Days < (i + (Limit)))
                                {
                                    this.Limit = Fark.Days - i;
                                }

                                this.baslangicTarihi = basla.AddDays(i).ToShortDateString();
                                // Windows are inclusive: the end date is Limit−1 days after the
                                // start. ToShortDateString and DateTime.Parse both use the current
                                // culture, so the round trip stays consistent.
                                this.bitisTarihi = DateTime.Parse(baslangicTarihi).AddDays(Limit - 1).ToShortDateString();
                                customReport2(item.isim, item.deger);
                            }
                            this.Limit = eskiLimit;
                            this.baslangicTarihi = eskiBaslangic;
                            this.bitisTarihi = eskiBitis;
                        }
                        else
                        {
                            customReport2(item.isim, item.deger);
                        }
                    }
                }
                else
                {
                    excelOku(Dosya);
                }

                // havuz is sent only when something was collected. Otherwise a note is logged, but
                // only if rows were read and none matched.
                log = Durum.Log(Transfer_Types.Transfer_Message.Havuz_Gonderiliyor);
                barDurum.Durum++;
                if (havuz.Count > 0)
                {
                    HavuzKaydet();
                }
                else
                    if(IsOkunan>0)
                    LogKaydet(IsOkunan.ToString()+ " adet kayıt bulundu, seçtiğiniz kriterlerde okunacak poliçe bulanamadı.", string.Empty);

            }
            catch
            {
                log = Durum.Log(Transfer_Types.Transfer_Message.Hata);
                barDurum.Durum++;
                LogKaydet(log, "HATA");
            }
            // HavuzKaydet only starts the service call, so this returns before the pool result
            // arrives, and the completion handler updates the counters later.
            return this.havuz;
        }


        #region Havuz Kaydet
        /// <summary>
        /// Logs the read and matching counts, then sends havuz to the pool service with the stored
        /// user credentials through the configured endpoint. The completion handler is attached
        /// before the call starts so the result is not missed.
        /// </summary>
        private void HavuzKaydet()
        {
            LogKaydet(IsOkunan.ToString() + " adet kayıt bulundu, " + IsTransfer.ToString() + " adet kayıt seçili kriterlere göre uygun bulundu.", string.Empty);

            var policeClient = new ServicePolice.PoliceServiceClient("BasicHttpBinding_IPoliceService", epPolice);

            policeClient.HavuzEkleSPCompleted += policeClient_HavuzEkleSPCompleted;
            policeClient.HavuzEkleSPAsync(this.perKullanici, this.perSifre, this.havuz);
        }
        #endregion
        #region Havuz Kaydet Complated
        /// <summary>
        /// Runs when the pool call finishes. Reading e.Result throws when the call failed; the
        /// catch then logs the failure. Returned records whose PoliceNo differs from the marker
        /// "Poliçe No" count as saved. The marker records are logged as not transferred only when
        /// no record differs. For 5 results with 2 markers, IsKaydedilen grows by 3 and the marker
        /// branch is skipped.
        /// </summary>
        void policeClient_HavuzEkleSPCompleted(object sender, ServicePolice.HavuzEkleSPCompletedEventArgs e)
        {
            try
            {
                List<ServicePolice.PoliceSurrogate> sonuc = e.Result;
                if (sonuc.Count() > 0)
                {
                    if (sonuc.Where(k => k.PoliceNo != "Poliçe No").Count() > 0)
                    {
                        IsKaydedilen += sonuc.Where(k => k.PoliceNo != "Poliçe No").Count();
                        barDurum.Durum++;
                        LogKaydet(IsOkunan.ToString() + " adet kayıt bulundu, " + IsKaydedilen.ToString() + " adet kaydedilmiş olan kayıt hariç, yeni police(ler) havuza aktarıldı", string.Empty);
                    }
                    else if (sonuc.Where(k => k.PoliceNo == "Poliçe No").Count() > 0)
                    {
                        LogKaydet(IsKaydedilen.ToString() + " adet kayıt bulundu, " + sonuc.Where(k => k.PoliceNo == "Poliçe No").Count().ToString() + " adet police havuza aktarılmadı", "HATA");
                    }
                }
            }
            catch
            {
                log = Durum.Log(Transfer_Types.Transfer_Message.Hata);
                LogKaydet("Poliçeler havuza kaydedilemedi.", "HATA");
            }
        }


        /// <summary>
        /// Builds a transfer log entry stamped with the company name, the current time and PerID,
        /// and sends it without waiting for or handling the reply. Hata becomes LogTanim; callers
        /// pass "HATA" for errors and an empty string otherwise.
        /// </summary>
        private void LogKaydet(string Aciklama, string Hata)
        {
            ServicePolice.PoliceLogSurregate logKaydet = new ServicePolice.PoliceLogSurregate();
            logKaydet.TabloAdi = "http://trkasko.com/trkweb/yoneticiislemleri/rapordetayliportfoytransferi.aspx?SMI=8&ARaporNo=10&ADepartmanNo=1218&AActiveTab=9";
            logKaydet.FormAdi = this.SirketAdi;
            logKaydet.IslemTarihi = DateTime.Now;
            logKaydet.LogIslemTipiNo = ServicePolice.PoliceLogIslemTipi.Transfer;
            logKaydet.LogAciklama = Aciklama;
            logKaydet.LogTanim = Hata;
            logKaydet.PerID = this.PerID;

            var policeLogClient = new ServicePolice.PoliceServiceClient("BasicHttpBinding_IPoliceService", epPolice);

            policeLogClient.PoliceLogEkleAsync(this.perKullanici, this.perSifre, logKaydet);
        }
        #endregion

        /// <summary>
        /// Fetches the login page without following redirects and decodes it as windows-1254.
        /// Stores its __VIEWSTATE and __EVENTVALIDATION and merges the session cookies into
        /// kukiler. On any failure it sets dur and the error log, then returns what html holds,
        /// which is empty if nothing was read.
        /// </summary>
        public string linkAl()
        {
            var con = (HttpWebRequest)WebRequest.Create("http://trkasko.com/trkweb/login.aspx");

            string html = string.Empty;
            // Credentials are added only with the global password flag. The second WebProxy
            // argument makes local addresses bypass the proxy.
            if (this.isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy p = new WebProxy(this.proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    p.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                con.Proxy = p;
            }
            con.AllowAutoRedirect = false;
            con.Method = "GET";
            con.Accept = "text/html, application/xhtml+xml, */*";
            con.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            con.Host = "trkasko.com";
            con.Headers.Add("Accept-Language: tr-TR");
            try
            {


                var result = con.GetResponse();
                var x2 = result.Headers;
                var gelen = result.GetResponseStream();
                html = new StreamReader(gelen, Encoding.GetEncoding("windows-1254")).ReadToEnd();
                var doc2 = new HtmlAgilityPack.HtmlDocument();
                doc2.LoadHtml(html);
                // SelectSingleNode returns null when a field is missing, so this line throws and
                // the catch treats it as a login failure.
                this.__VIEWSTATE = doc2.DocumentNode.SelectSingleNode("//*[@id=\"__VIEWSTATE\"]").GetAttributeValue("value", string.Empty);
                this.__EVENTVALIDATION = doc2.DocumentNode.SelectSingleNode("//*[@id=\"__EVENTVALIDATION\"]").GetAttributeValue("value", string.Empty);

                // Two line breaks are appended so the lookahead for '\n' also matches when
                // Set-Cookie is the last header. Match takes only the first Set-Cookie line.
                string cookie = x2.ToString() + Environment.NewLine + Environment.NewLine;
                Regex RgX = new Regex(@"(?<=Set-Cookie: ).*(?=\n)", RegexOptions.IgnoreCase);
                var z = RgX.Match(cookie);
                if (z.Value != string.Empty)
                {
                    string v = z.Value;
                    this.kukiAl(v, con.Host);
                }
                result.Close();
                return html;
            }
            catch (Exception)
            {
                this.dur = true;
                this.log = Durum.Log(Transfer_Types.Transfer_Message.Giris_Hata);
                barDurum.Durum++;
                return html;
            }
        }

        public string loginOl()
        {
            // Posts the login form with the hidden fields, the URL-encoded user name and password,
            // the button value and an empty SMS field. Unlike in linkAl, request errors here
            // propagate to the caller. Afterwards the hidden fields are replaced with those of the
            // response, which the SMS post in SmsCodeGir echoes.
            string postData = "__VIEWSTATE=" + HttpUtility.UrlEncode(this.__VIEWSTATE) + "&" +
                "__VIEWSTATEGENERATOR=" + HttpUtility.UrlEncode(this.__VIEWSTATEGENERATOR) + "&" +
                "__EVENTVALIDATION=" + HttpUtility.UrlEncode(this.__EVENTVALIDATION) + "&" +
                "ctl04%24UserLoginControl%24UserName=" + HttpUtility.UrlEncode(this.Kullanici) + "&" +
                "ctl04%24UserLoginControl%24Password=" + HttpUtility.UrlEncode(this.Sifre) + "&" +
                "ctl04%24UserLoginControl%24btnLogIn=Giriş&" +
                "ctl04%24UserLoginControl%24txtSMSCode=";

            // ContentLength must be the byte count, not the character count: the 'ş' in the button
            // value takes two bytes in UTF-8.
            byte[] data = Encoding.UTF8.GetBytes(postData);

            var con = (HttpWebRequest)WebRequest.Create("https://trkasko.com/trkweb/login.aspx");
            var cookies = new CookieContainer();

            // Every stored cookie is copied into a new container for this request only. Cookies
            // set by the response are merged back through kukiAl.
            foreach (var item in kukiler)
            {
                cookies.Add(new Uri("http://trkasko.com"), new System.Net.Cookie(item.Name, item.Value));
            }

            if (this.isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy p = new WebProxy(this.proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    p.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                con.Proxy = p;
            }

            con.AllowAutoRedirect = false;
            con.Method = "POST";
            con.ContentLength = data.Length;
            con.CookieContainer = cookies;
            con.Referer = "http://trkasko.com/trkweb/login.aspx";
            con.Accept = "text/html, application/xhtml+xml, application/xml; q=0.7, */*; q=0.3";
            con.UserAgent = "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1; Trident/4.0; GTB7.5; slcc2; .NET CLR 2.0.50727; .NET CLR 3.5.30729; .NET CLR 3.0.30729; Media Center PC 6.0; .NET4.0C);";
            con.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";
            con.Host = "trkasko.com";

            var dataStream = con.GetRequestStream();
            dataStream.Write(data, 0, data.Length);
            dataStream.Close();
            var result = con.GetResponse();
            var x2 = result.Headers;
            var gelen = result.GetResponseStream();
            string html = new StreamReader(gelen, Encoding.UTF8).ReadToEnd();

            string cookie = x2.ToString() + Environment.NewLine + Environment.NewLine;
            Regex RgX = new Regex(@"(?<=Set-Cookie: ).*(?=\n)", RegexOptions.IgnoreCase);
            var z = RgX.Match(cookie);
            if (z.Value != string.Empty)
            {
                string v = z.Value;
                this.kukiAl(v, con.Host);
            }

            //Hata Geldimi?
            try
            {
                // Either failure marker in the page sets dur and a credentials message. Errors
                // from the string slicing below are ignored.
                if (html.IndexOf("lblFailureText") > -1 || html.IndexOf("FailureText") > -1)
                {
                    this.log = "HATA : Kullanıcı adı ve/veya şifrenizde hata var.";
                    this.dur = true;
                }

                if (html.IndexOf("***Hatal__Kullan__c__Ad__skenizi_veya_Parolan__z__Kontrol_Ediniz. LoginControl") > 1)
                {
                    // The message is sliced between fixed offsets: six characters past the start
                    // of the table marker that follows it, up to three characters before the terms
                    // notice.
                    int basla = html.IndexOf("***Hatal__Kullan__c__Ad__skenizi_veya_Parolan__z__Kontrol_Ediniz. LoginControl");
                    int bit = html.IndexOf("<table><tr><td align=\"center\" colspan=\"2\">Beni Hatırla", basla) + 6;
                    int sonuc = html.IndexOf("By clicking the Login button, you agree to abide by the following Terms of", bit) - 3;
                    this.log = html.Substring(bit, (sonuc - bit)); this.dur = true;
                }
            }
            catch { }

            try
            {
                var doc = new HtmlAgilityPack.HtmlDocument();
                doc.LoadHtml(html);
                // The fields are read in order, so a missing node stops the remaining updates
                // through the empty catch. Fields already updated keep their new values, and the
                // rest keep their old ones.
                this.__VIEWSTATE = doc.DocumentNode.SelectSingleNode("//*[@id=\"__VIEWSTATE\"]").GetAttributeValue("value", string.Empty);
                this.__VIEWSTATEGENERATOR = doc.DocumentNode.SelectSingleNode("//*[@id=\"__VIEWSTATEGENERATOR\"]").GetAttributeValue("value", string.Empty);
                this.__EVENTVALIDATION = doc.DocumentNode.SelectSingleNode("//*[@id=\"__EVENTVALIDATION\"]").GetAttributeValue("value", string.Empty);
            }
            catch { }
            result.Close();
            return html;
        }

        /// <summary>
        /// Re-posts the login form with the SMS code appended as given and reports whether the
        /// response contains the success text. Request errors are swallowed, and the current
        /// girisYapildiMi value is returned.
        /// </summary>
        public bool SmsCodeGir(string kod)
        {
            try
            {

                log = "SMS Kodu Kontrol Ediliyor.";

                string postData = "__VIEWSTATE=" + HttpUtility.UrlEncode(this.__VIEWSTATE) + "&" +
                    "__VIEWSTATEGENERATOR=" + HttpUtility.UrlEncode(this.__VIEWSTATEGENERATOR) + "&" +
                    "__EVENTVALIDATION=" + HttpUtility.UrlEncode(this.__EVENTVALIDATION) + "&" +
                    "ctl04%24UserLoginControl%24UserName=" + HttpUtility.UrlEncode(this.Kullanici) + "&" +
                    "ctl04%24UserLoginControl%24Password=" + HttpUtility.UrlEncode(this.Sifre) + "&" +
                    "ctl04%24UserLoginControl%24btnLogIn=Giriş&" +
                    "ctl04%24UserLoginControl%24txtSMSCode=" + kod;


                byte[] data = Encoding.UTF8.GetBytes(postData);

                var con = (HttpWebRequest)WebRequest.Create("https://trkasko.com/trkweb/login.aspx");
                var cookies = new CookieContainer();

                foreach (var item in kukiler)
                {
                    cookies.Add(new Uri("http://trkasko.com"), new System.Net.Cookie(item.Name, item.Value));
                }

                if (this.isProxy || Degiskenler.isProxySifreKullan)
                {
                    WebProxy p = new WebProxy(this.proxy, true);
                    if (Degiskenler.isProxySifreKullan)
                    {
                        p.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                    }
                    con.Proxy = p;
                }

                con.AllowAutoRedirect = false;
                con.Method = "POST";
                con.ContentLength = data.Length;
                con.CookieContainer = cookies;
                con.Referer = "http://trkasko.com/trkweb/login.aspx";
                con.Accept = "text/html, application/xhtml+xml, application/xml; q=0.7, */*; q=0.3";
                con.UserAgent = "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1; Trident/4.0; GTB7.5; slcc2; .NET CLR 2.0.50727; .NET CLR 3.5.30729; .NET CLR 3.0.30729; Media Center PC 6.0; .NET4.0C);";
                con.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";
                con.Host = "trkasko.com";

                var dataStream = con.GetRequestStream();
                dataStream.Write(data, 0, data.Length);
                dataStream.Close();
                var result = con.GetResponse();
                var x2 = result.Headers;
                var gelen = result.GetResponseStream();
                string html = new StreamReader(gelen, Encoding.UTF8).ReadToEnd();

                string cookie = x2.ToString() + Environment.NewLine + Environment.NewLine;
                Regex RgX = new Regex(@"(?<=Set-Cookie: ).*(?=\n)", RegexOptions.IgnoreCase);
                var z = RgX.Match(cookie);
                if (z.Value != string.Empty)
                {
                    string v = z.Value;
                    this.kukiAl(v, con.Host);
                }


                //Hata Geldimi?
                try
                {
                    if (!html.Contains("Kullanıcı girişi yapıldı"))
                    {
                        this.girisYapildiMi = false;
                    }
                }
                catch { }
                result.Close();
            }
            catch (Exception)
            {
            }

            return this.girisYapildiMi;
        }

        /// <summary>
        /// Loads the frameset page with the session cookies and tries to read its hidden fields.
        /// Returns true only when both field nodes were found; request errors are not caught here.
        /// </summary>
        public bool UIFrameSet()
        {
            var con = (HttpWebRequest)WebRequest.Create("http://trkasko.com/trkweb/TRKWEB/YoneticiIslemleri/UIFrameset.aspx");
            bool bulundu = false;
            log = "UI Frame Set Yapılıyor.";
            {
                if (this.isProxy || Degiskenler.isProxySifreKullan)
                {
                    WebProxy p = new WebProxy(this.proxy, true);
                    if (Degiskenler.isProxySifreKullan)
                    {
                        p.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                    }
                    con.Proxy = p;
                }
                con.AllowAutoRedirect = false;
                con.Method = "GET";
                var cookies = new CookieContainer();

                foreach (var item in kukiler)
                {
                    // Cookies are given path "/", so they are sent for every path on the host and
                    // not only the frameset page.
                    cookies.Add(new Uri("http://trkasko.com/trkweb/TRKWEB/YoneticiIslemleri/UIFrameset.aspx"), new System.Net.Cookie(item.Name, item.Value, "/"));
                }
                con.CookieContainer = cookies;
                con.Accept = "text/html, application/xhtml+xml, application/xml; q=0.7, */*; q=0.3";
                con.Referer = "http://trkasko.com/trkweb/login.aspx";
                con.UserAgent = "Mozilla/4.0 (compatible; MSIE 8.0; Windows NT 6.1; Trident/4.0; GTB7.5; slcc2; .NET CLR 2.0.50727; .NET CLR 3.5.30729; .NET CLR 3.0.30729; Media Center PC 6.0; .NET4.0C);";
                con.Host = "trkasko.com";
                con.Headers.Add("Accept-Language: tr-TR");

                var result = con.GetResponse();
                var x2 = result.Headers;
                var gelen = result.GetResponseStream();

                string html = new StreamReader(gelen, Encoding.GetEncoding("windows-1254")).ReadToEnd();
                var doc2 = new HtmlAgilityPack.HtmlDocument();
                doc2.LoadHtml(html);

                try
                {
                    this.__VIEWSTATE =
                    doc2.DocumentNode.SelectSingleNode("//*[@id=\"__VIEWSTATE\"]")
                    .GetAttributeValue("value" + Environment.NewLine +
                    Environment.NewLine +
                    Environment.NewLine, string.Empty);


                    this.__EVENTVALIDATION =
                        doc2.DocumentNode.SelectSingleNode("//*[@id=\"__EVENTVALIDATION\"]")
                        .GetAttributeValue("value" + Environment.NewLine +
                        Environment.NewLine +
                        Environment.NewLine, string.Empty);
                    bulundu = true;
                }
                catch { }
                result.Close();

            }
            return bulundu;
        }

        /// <summary>
        /// Loads the report page and stores its hidden fields already URL-encoded. Then cuts out
        /// the Coolite CSS path that cooliteReport requests next. Errors propagate to Transfer.
        /// </summary>
        public string report()
        {
            var con = (HttpWebRequest)WebRequest.Create("http://trkasko.com/trkweb/yoneticiislemleri/rapordetayliportfoytransferi.aspx?RaporNo=10&DepartmanNo=1218&SMI=8");
            WebResponse result;
            {
                if (this.isProxy || Degiskenler.isProxySifreKullan)
                {
                    WebProxy p = new WebProxy(this.proxy, true);
                    if (Degiskenler.isProxySifreKullan)
                    {
                        p.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                    }
                    con.Proxy = p;
                }
                con.Method = "GET";
                var cookies = new CookieContainer();

                foreach (var item in kukiler)
                {
                    cookies.Add(new Uri("http://trkasko.com/trkweb/TRKWEB/YoneticiIslemleri/UIFrameset.aspx"), new System.Net.Cookie(item.Name, item.Value, "/"));
                }
                con.CookieContainer = cookies;
                con.Accept = "text/html, application/xhtml+xml, application/xml; q=0.7, */*; q=0.3";
                con.Referer = "http://trkasko.com/trkweb/TRKWEB/YoneticiIslemleri/UIFrameset.aspx";
                con.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
                con.Host = "trkasko.com";
                con.Headers.Add("Accept-Language: tr-TR");

                result = con.GetResponse();
                var x2 = result.Headers;
                var gelen = result.GetResponseStream();
                string html = new StreamReader(gelen, Encoding.GetEncoding("windows-1254")).ReadToEnd();
                var doc2 = new HtmlAgilityPack.HtmlDocument();
                doc2.LoadHtml(html);
                this.__VIEWSTATE = HttpUtility.UrlEncode(doc2.DocumentNode.SelectSingleNode("//*[@id=\"__VIEWSTATE\"]").GetAttributeValue("value", string.Empty));
                this.__EVENTVALIDATION = HttpUtility.UrlEncode(doc2.DocumentNode.SelectSingleNode("//*[@id=\"__EVENTVALIDATION\"]").GetAttributeValue("value", string.Empty));
                // 34 is the length of the marker id='CooliteCssClientRenderingUrl'>, so i lands on
                // the first character after it. The path runs up to the next </link>.
                int i = html.IndexOf("id='CooliteCssClientRenderingUrl'>") + 34;
                int j = html.IndexOf("</link>", i);
                __coolite = html.Substring(i, j - i);
                result.Close();
                return html;
            }
        }

        /// <summary>
        /// Requests the path found by report, with gzip and deflate decompression. Reads the agency
        /// name, region name and report id out of the raw HTML by fixed text markers and offsets.
        /// An empty body skips all parsing and leaves those fields unchanged.
        /// </summary>
        public string cooliteReport()
        {
            var con = (HttpWebRequest)WebRequest.Create("http://trkasko.com" + this.__coolite);
            {
                if (this.isProxy || Degiskenler.isProxySifreKullan)
                {
                    WebProxy p = new WebProxy(this.proxy, true);
                    if (Degiskenler.isProxySifreKullan)
                    {
                        p.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                    }
                    con.Proxy = p;
                }
                con.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                con.AllowAutoRedirect = false;
                con.Method = "GET";
                var cookies = new CookieContainer();

                foreach (var item in kukiler)
                {
                    cookies.Add(new Uri("http://trkasko.com/trkweb/TRKWEB/YoneticiIslemleri/UIFrameset.aspx"), new System.Net.Cookie(item.Name, item.Value, "/"));
                }
                con.CookieContainer = cookies;
                con.Accept = "text/html, application/xhtml+xml, */*";
                con.Referer = "http://trkasko.com/trkweb/yoneticiislemleri/rapordetayliportfoytransferi.aspx?RaporNo=10&DepartmanNo=1218&SMI=8";
                con.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
                con.Host = "trkasko.com";
                con.Headers.Add("Accept-Language: tr-TR");

                var result = con.GetResponse();
                var x2 = result.Headers;
                var gelen = result.GetResponseStream();
                string html = new StreamReader(gelen, Encoding.UTF8).ReadToEnd();
                var doc2 = new HtmlAgilityPack.HtmlDocument();
                doc2.LoadHtml(html);
                if (html!=string.Empty)
                { 
                // The agency text starts eight characters past the first </div> after "Recovery
                // Code:" and ends one character before the next </tr>. Its first space-separated
                // token becomes acenteNo, so "1234 SOME NAME" gives "1234".
                int i = html.IndexOf("Recovery Code:") + 22;
                int j = html.IndexOf("</div>", i) + 8;
                int k = html.IndexOf("</tr>", j) - 1;
                acenteUzunAdi = html.Substring(j, (k - j));
                string[] v = acenteUzunAdi.Split(' ');
                acenteNo = v[0];

                // bolgeAdi runs from three characters into the prm-header-title marker up to the
                // next </div>, and its first character is then removed.
                i = html.IndexOf("<div class=\"prm-main-wrapper\">") + 13;
                j = html.IndexOf("prm-header-title\">", i) + 3;
                k = html.IndexOf("</div>", j);
                bolgeAdi = html.Substring(j, (k - j));
                bolgeAdi = bolgeAdi.Substring(1, bolgeAdi.Length - 1);
                if (html.IndexOf("$ctl75$ctl04$ctl00$ctl00$Label1") > -1)
                {
                    // raporAdi starts at the marker itself and runs to the next </th>. The id is
                    // then taken from a value= attribute searched from 40 characters before
                    // raporAdi: it starts 12 characters past "value=" and ends at the closing
                    // quote.
                    i = html.IndexOf("$ctl75$ctl04$ctl00$ctl00$Label1");
                    j = html.IndexOf("</th>", i);
                    raporAdi = html.Substring(i, j - i);

                    i = html.IndexOf(raporAdi) - 40;
                    j = html.IndexOf("value=", i) + 12;
                    k = html.IndexOf("\" />", j);
                    raporId = html.Substring(j, k - j);

                }
                else
                { log = Durum.Log(Transfer_Types.Transfer_Message.Rapor_Bulunamadi); }

                // Progress advances only when the page had content.
                barDurum.Durum++;
                }
                result.Close();
                return html;

            }
        }
    }
}
