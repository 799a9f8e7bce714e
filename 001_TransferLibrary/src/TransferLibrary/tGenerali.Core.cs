/*
 * Pulls policy and claim records from an insurer's agent web portal by replaying browser requests,
 * then uploads them to a WCF policy service. The entry points transfer, pdftransfer and hasarAl
 * each run a fixed chain of page requests, and every step leaves what the next one needs in
 * fields: session cookies in kukiler, form tokens in token, termId and secureDummy, and links in
 * sorguLinki and raporLinki. Policy reports arrive as XML mapped by xmlOku; claims arrive as an
 * Excel workbook read by hasarExcelOku. Either can be read from the file at Dosya instead.
 * Progress shows through barDurum.Durum and log.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Linq;
using System.Web;
using BeltaVik;
using TransferLibrary.ServicePolice;
using System.ServiceModel;
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using System.Xml.Linq;
using System.Web.UI;
using System.Threading;
using System.Data;
using tbar;
using System.Reflection;
using System.IO.Compression;
using Microsoft.Office.Interop.Excel;
namespace TransferLibrary
{
    /// <summary>
    /// One instance holds one portal session: credentials, cookies, tokens, links, counters and
    /// result lists all live in fields that the methods read and overwrite. Two flows running at
    /// once on the same instance would therefore replace each other's tokens and links. Creating an
    /// instance also starts Excel through COM interop, because excelUygulama is built in its field
    /// initializer.
    /// </summary>
    public class tGenerali
    {
        /// <summary>
        /// Progress counter. Most steps and every policy read add one to Durum, so callers can
        /// watch it grow. No method here resets it.
        /// </summary>
        public tbar.BarDurum barDurum = new tbar.BarDurum();
        /// <summary>
        /// When this is true, or when Degiskenler.isProxySifreKullan is set, each HttpWebRequest
        /// built here goes through a WebProxy made from the proxy address string.
        /// </summary>
        public bool isProxy;
        /// <summary>
        /// Portal login name and password. kullanici is also pasted as the user id into the report,
        /// print and claim request bodies.
        /// </summary>
        public string kullanici = string.Empty;
        public string Sifre = string.Empty;
        public string proxy = string.Empty;
        /// <summary>
        /// Set to true when fetching the login page throws, or when the login reply still shows the
        /// login form. Nothing here clears it back to false.
        /// </summary>
        public bool dur;
        /// <summary>
        /// Latest status text. It holds either the value Durum.Log returns for a step number or a
        /// literal step message, and each step overwrites it.
        /// </summary>
        public string log = string.Empty;
        /// <summary>
        /// Path of a local file. When it is non-empty, transfer parses it as the XML report and
        /// hasarAl opens it as the claims workbook, and no portal request is made.
        /// </summary>
        public string Dosya = string.Empty;
        public string Folder = string.Empty;
        /// <summary>
        /// Copied onto every policy and installment built here. On a policy it also sets
        /// TahsilatSekli to 1 when true and 0 when false.
        /// </summary>
        public bool SanalPos;
        /// <summary>
        /// Written into SirketID of every policy and claim record built here.
        /// </summary>
        public int SirketSifre;
        /// <summary>
        /// xmlOku adds each customer block's full policy count here before any filtering. The claim
        /// log messages print the same counter.
        /// </summary>
        public int IsOkunan;
        /// <summary>
        /// Counts policies that passed the kontrol filter and were added to transferListesi.
        /// </summary>
        public int IsTransfer;
        /// <summary>
        /// Maximum number of days per report request. transfer cuts longer ranges into windows of
        /// this size and may lower it for the last window, and the lowered value stays in the field
        /// afterwards.
        /// </summary>
        public int Limit;
        /// <summary>
        /// Length of the requested range. Only Days and TotalDays are read, to decide whether the
        /// range is split and where the last window ends.
        /// </summary>
        public TimeSpan Fark;
        /// <summary>
        /// Running sum of records the service flagged isNew, added by each completed pool upload.
        /// </summary>
        public int IsKaydedilen;
        /// <summary>
        /// Endpoint address given to every PoliceServiceClient created here, together with the
        /// binding configuration name.
        /// </summary>
        public System.ServiceModel.EndpointAddress epPolice;
        /// <summary>
        /// Stamped onto every log record sent by logKaydet.
        /// </summary>
        public int PerID;
        /// <summary>
        /// Counts policies that the kontrol filter skipped.
        /// </summary>
        public int IsKayitli;
        /// <summary>
        /// Counts customer blocks in the XML whose processing threw. One failure counts once,
        /// however many policies the block held.
        /// </summary>
        public int IsHatali;
        /// <summary>
        /// Policy numbers to compare against. xmlOku only looks at PoliceNo, and isKosullu decides
        /// whether a match means skip or take.
        /// </summary>
        public List<TransferLibrary.ServicePolice.HavuzKontrol> kontrol = new List<TransferLibrary.ServicePolice.HavuzKontrol>();
        /// <summary>
        /// Copied to DisAcente of every policy built by xmlOku.
        /// </summary>
        public bool isDisAcente;
        /// <summary>
        /// When false, only policies absent from kontrol are kept. When true, only policies present
        /// in kontrol are kept.
        /// </summary>
        public bool isKosullu;
        /// <summary>
        /// Collects policies across all date windows of a transfer call. Nothing here clears it, so
        /// a second call on the same instance appends to the first call's results.
        /// </summary>
        List<TransferLibrary.ServicePolice.PoliceSurrogate> transferListesi = new List<TransferLibrary.ServicePolice.PoliceSurrogate>();
        /// <summary>
        /// Only ever set to true, by lokasyonBilgisiAl when the corporate entry reads Ok. Once set,
        /// it stays set for the instance and chooses which body listeIstegiGonder posts.
        /// </summary>
        bool kurumsalOnay;
        /// <summary>
        /// Claims collected by hasarExcelOku, kept unique by DosyaNo, and uploaded in slices by
        /// hasarEkle.
        /// </summary>
        public List<TransferLibrary.ServicePolice.HasarSurregate> hasarListesi = new List<TransferLibrary.ServicePolice.HasarSurregate>();
        /// <summary>
        /// Hidden form values that later posts must echo back. linkAl stores them raw because
        /// loginOl encodes them itself. kontrolSayfasiAc, tokenYenile and HasarMenu store them
        /// URL-encoded, because the report bodies paste them in unchanged.
        /// </summary>
        string termId = string.Empty;
        string token = string.Empty;
        string secureDummy = string.Empty;
        /// <summary>
        /// Relative inquiry link taken from a form action by kontrolSayfasiAc or HasarMenu.
        /// lokasyonBilgisiAl and HasarReport append it to the portal base address.
        /// </summary>
        string sorguLinki = string.Empty;
        /// <summary>
        /// Range bounds as text, expected in a dd.MM.yyyy layout because listeIstegiGonder cuts
        /// them at fixed positions. transfer rewrites both for each window.
        /// </summary>
        public string baslangicTarihi = string.Empty;
        public string bitisTarihi = string.Empty;
        /// <summary>
        /// Agency identifiers read from portal pages. lokasyonBilgisiAl fills acenteNo for policy
        /// reports, and HasarReport fills acenteNo, bolgeNo and acenteAdi for claims.
        /// </summary>
        public string acenteNo = string.Empty;
        public string bolgeNo = string.Empty;
        public string acenteAdi = string.Empty;
        /// <summary>
        /// Credentials sent with every policy service call. They are separate from the portal
        /// login.
        /// </summary>
        public string perKullanici = string.Empty;
        public string perSifre = string.Empty;
        /// <summary>
        /// Written as FormAdi on every log record.
        /// </summary>
        public string SirketAdi = string.Empty;
        /// <summary>
        /// Shared Excel automation instance. hasarExcelOku opens workbooks through it.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Application excelUygulama = new Microsoft.Office.Interop.Excel.Application();
        /// <summary>
        /// Runs the policy import, either through the whole portal chain or from a local XML file,
        /// then hands any collected policies to havuzaEkle. The page calls must stay in this order
        /// because each one stores cookies, tokens or links that the next one reads. Any exception
        /// ends the run and logs a format-error entry, and the method still returns whatever
        /// transferListesi holds. The upload that havuzaEkle starts is asynchronous and can finish
        /// after this method returns.
        /// </summary>
        public List<TransferLibrary.ServicePolice.PoliceSurrogate> transfer()
        {
            log = Durum.Log(0);
            barDurum.Durum++;
            // logKaydet sends without waiting, so this entry does not hold up the requests that
            // follow.
            logKaydet("Transfer başlatılıyor.", string.Empty);
            try
            {

                // An empty Dosya means the data is fetched from the portal. Otherwise the XML file
                // is read directly and no login happens.
                if (Dosya == string.Empty)
                {
                    linkAl();
                    loginOl();
                    UIFrameSet();

                    sorguSayfasiAc();
                    sorguSayfasiTekrarAc();

                    kontrolSayfasiAc();

                    lokasyonBilgisiAl(sorguLinki);
                    // A range longer than Limit days is fetched as consecutive windows. Each
                    // window rewrites baslangicTarihi and bitisTarihi before listeIstegiGonder
                    // reads them.
                    if (Fark.Days > Limit)
                    {
                        DateTime bsTarihi = DateTime.Parse(baslangicTarihi);
                        // Example with a Fark of 10 whole days and Limit 4: g takes 0, 4 and 8.
                        // Windows cover days 0–3, then 4–7. At g 8 the check sees 10 < 12, so
                        // Limit drops to 2 and the last window covers days 8–9. g then becomes 10
                        // and the loop ends.
                        for (int g = 0; g < Fark.TotalDays; g += Limit)
                        {
                            if (Fark.Days < (g + Limit))
                            {
                                Limit = Fark.Days - g;
                            }
                            // The start is recomputed from the saved bsTarihi, not from the
                            // previous window. The end is start plus Limit minus one, so each
                            // window ends the day before the next one starts and no day is skipped
                            // or repeated.
                            baslangicTarihi = bsTarihi.AddDays(g).ToShortDateString();
                            bitisTarihi = DateTime.Parse(baslangicTarihi).AddDays(Limit - 1).ToShortDateString();
                            listeIstegiGonder();
                            // Each window's XML is fetched and parsed at once, so policies from
                            // every window pile up in transferListesi.
                            xmlOku(xmlRaporAl());
                        }
                    }
                    else
                    {
                        listeIstegiGonder();
                        xmlOku(xmlRaporAl());
                    }
                }
                else
                {
                    // An empty string makes xmlOku load the file named by Dosya.
                    xmlOku(string.Empty);
                }
                log = Durum.Log(10);
                barDurum.Durum++;

                // Upload happens only when something passed the filter. If policies were read but
                // every one was filtered out, only a count line is logged.
                if (transferListesi.Count > 0)
                {
                    havuzaEkle();
                }
                else if (IsOkunan > 0)
                {
                    logKaydet(IsOkunan.ToString() + " Adet Poliçe Okunmuş," + " Bunlardan;", string.Empty);
                }
            }
            catch
            {
                // Any failure in the request chain or in parsing lands here. The status text for
                // step 5 is logged under a file-format description.
                log = Durum.Log(5);
                barDurum.Durum++;
                logKaydet(log, "Dosya Format h. Oluşması ");
            }
            return transferListesi;
        }

        /// <summary>
        /// Logs the read and transferred counts, then sends the whole transferListesi to the
        /// service in one asynchronous HavuzEkleSP call. A fresh client is created for the call,
        /// and havuzEkleTamamlandi receives the reply.
        /// </summary>
        private void havuzaEkle()
        {
            logKaydet(IsOkunan.ToString() + " Adet Poliçe Okunmuş," + " Bunlardan; " + IsTransfer.ToString() + " Yeni Transfer Edilmişdir.", string.Empty);
            TransferLibrary.ServicePolice.PoliceServiceClient servisBaglanti = new TransferLibrary.ServicePolice.PoliceServiceClient("BasicHttpBinding_IPoliceService", epPolice);
            servisBaglanti.HavuzEkleSPCompleted += new EventHandler<HavuzEkleSPCompletedEventArgs>(havuzEkleTamamlandi);
            servisBaglanti.HavuzEkleSPAsync(perKullanici, perSifre, transferListesi);
        }

        /// <summary>
        /// Completion handler for the pool upload. Reading e.Result rethrows when the call failed,
        /// and the catch turns that into a log entry. If any returned record is flagged isNew,
        /// their count is added to IsKaydedilen and logged. The conflict count is logged only when
        /// no record is new, so a mixed reply reports only the new ones.
        /// </summary>
        private void havuzEkleTamamlandi(object sender, HavuzEkleSPCompletedEventArgs e)
        {
            try
            {
                List<TransferLibrary.ServicePolice.PoliceSurrogate> sonuc = e.Result;
                if (sonuc.Count() > 0)
                {
                    if (sonuc.Where(o => o.isNew == true).Count() > 0)
                    {
                        IsKaydedilen += sonuc.Where(o => o.isNew == true).Count();
                        barDurum.Durum++;
                        logKaydet(IsOkunan.ToString() + " Adet Poliçe Okunmuş," + " Bunlardan; " + IsKaydedilen.ToString() + " Yeni Eğitim Kaydedilmiştir.", string.Empty);
                    }
                    else if (sonuc.Where(o => o.isNew == false).Count() > 0)
                    {
                        logKaydet(IsKaydedilen.ToString() + " Adet Poliçe Okunmuş," + " Bunlardan; " + sonuc.Where(o => o.isNew == false).Count().ToString() + " Adet RAPORLAMAYA GÖRE ÇAKIŞMA MEVCUD", "Dosya Format h. Oluşması ");
                    }
                }

            }
            catch (Exception ex)
            {
                logKaydet(ex.Message, "Dosya Format h. Oluşması ");
            }

        }

        /// <summary>
        /// Builds a log record stamped with the current time, SirketAdi and PerID, and sends it
        /// without waiting. No completion handler is attached, so a failed log call goes unnoticed
        /// here. mesaj is the message text and tanim a category text.
        /// </summary>
        private void logKaydet(string mesaj, string tanim)
        {
            TransferLibrary.ServicePolice.PoliceLogSurregate logKaydi = new TransferLibrary.ServicePolice.PoliceLogSurregate();
            logKaydi.TabloAdi = "transfer";
            logKaydi.FormAdi = SirketAdi;
            logKaydi.IslemTarihi = DateTime.Now;
            logKaydi.LogIslemTipiNo = TransferLibrary.ServicePolice.PoliceLogIslemTipi.Transfer;
            logKaydi.LogAciklama = mesaj;
            logKaydi.LogTanim = tanim;
            logKaydi.PerID = PerID;
            TransferLibrary.ServicePolice.PoliceServiceClient servisBaglanti = new TransferLibrary.ServicePolice.PoliceServiceClient("BasicHttpBinding_IPoliceService", epPolice);
            servisBaglanti.PoliceLogEkleAsync(perKullanici, perSifre, logKaydi);
        }
        /// <summary>
        /// Session cookies shared by all requests. cerezEkle fills the list from the Set-Cookie
        /// headers seen in linkAl and loginOl, and each request copies every entry into a new
        /// CookieContainer.
        /// </summary>
        public List<BeltaVik.CookieBilgisi> kukiler = new List<BeltaVik.CookieBilgisi>();
        /// <summary>
        /// Parses a Set-Cookie value into kukiler. Splitting on commas also cuts inside an expiry
        /// that has a weekday and a comma; the piece after that comma begins with a space and is
        /// dropped. For SID=abc; Path=/ the name is SID and the value abc. A known name is updated
        /// even to an empty value, and a new name is added only when its value is non-empty. An
        /// empty piece, or one without ';', throws, and the empty catch then abandons the remaining
        /// pieces.
        /// </summary>
        void cerezEkle(string deger, string Domain)
        {
            try
            {
                char[] cerezler = { ',' };
                foreach (var suAnki in deger.Split(cerezler))
                {
                    if (suAnki.Substring(0, 1) != " ")
                    {
                        BeltaVik.CookieBilgisi degis = new BeltaVik.CookieBilgisi();
                        int ustSinir = suAnki.IndexOf("=");
                        degis.Name = suAnki.Substring(0, ustSinir);
                        int altSinir = suAnki.IndexOf(";");
                        degis.Value = suAnki.Substring(ustSinir + 1, altSinir - ustSinir - 1);
                        BeltaVik.CookieBilgisi varmi = kukiler.Where(kuki => kuki.Name.Equals(degis.Name)).FirstOrDefault();
                        if (varmi != null)
                        {
                            varmi.Path = "/";
                            varmi.Value = degis.Value;
                            varmi.Domain = Domain;
                        }
                        else
                        {
                            if (degis.Value != string.Empty)
                            {
                                degis.Path = "/";
                                degis.Domain = Domain;
                                degis.Expires = DateTime.Now.AddYears(1);
                                kukiler.Add(degis);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the login page to capture the hidden secToken, secTermId and SecureDummy values
        /// and the first session cookie. Any failure, including a missing input node, sets dur,
        /// records status 1, raises progress and returns whatever page text was read, which may be
        /// empty. The following steps then run with the previous or empty token values.
        /// </summary>
        public string linkAl()
        {
            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create("https://agentus.alloyz.com.tr:444/AllianzWeb/servlet/login?secLogout=true");

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                // WebProxy(proxy, true) bypasses the proxy for local addresses. Credentials from
                // the shared Degiskenler settings are attached only when its password flag is set.
                // The same block is repeated in every request method below.
                WebProxy proxyAyar = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyAyar.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                istek.Proxy = proxyAyar;
            }

            System.Net.CookieContainer kuki = new System.Net.CookieContainer();

            // Cookies are registered under one fixed portal address with path /, so the container
            // sends them with any request to that host and port.
            foreach (BeltaVik.CookieBilgisi deger in kukiler)
            {
                kuki.Add(new Uri("https://agentus.alloyz.com.tr:444/AllianzWeb/LoginController"), new Cookie(deger.Name, deger.Value, "/"));
            }

            // Redirects are not followed, so the headers read below, including Set-Cookie, are
            // those of this response and not of a later page.
            istek.AllowAutoRedirect = false;
            istek.Method = "GET";
            istek.CookieContainer = kuki;
            istek.Accept = "*/*";
            istek.UserAgent = "Mozilla/4.0 (compatible; Windows NT 5.1)";
            istek.Host = "agentus.alloyz.com.tr:444";
            istek.Headers.Add("Accept-Language: tr-TR");
            string page = string.Empty;
            try
            {

                WebResponse Cevap = istek.GetResponse();
                WebHeaderCollection whcHeaderCollection = Cevap.Headers;
                // The login page is decoded as windows-1254, the Turkish code page. Other requests
                // in this class use UTF-8 or the reader's default, each chosen per request.
                System.IO.StreamReader Oku = new System.IO.StreamReader(Cevap.GetResponseStream(), Encoding.GetEncoding("windows-1254"));
                page = Oku.ReadToEnd();



                HtmlDocument htmlDoc = new HtmlDocument();
                htmlDoc.LoadHtml(page);

                // SelectSingleNode returns null when an input is missing, so a changed page makes
                // GetAttributeValue throw into the catch below. The values are stored as read, and
                // loginOl URL-encodes them when it posts them.
                token = htmlDoc.DocumentNode.SelectSingleNode("//input[@id='secToken']").GetAttributeValue("value", String.Empty);
                termId = htmlDoc.DocumentNode.SelectSingleNode("//input[@name='secTermId']").GetAttributeValue("value", String.Empty);
                secureDummy = htmlDoc.DocumentNode.SelectSingleNode("//input[@id='SecureDummy']").GetAttributeValue("value", String.Empty);

                // Appending blank lines ensures a CRLF follows the last header on Windows, so the
                // lazy pattern can also match a Set-Cookie on the final line. Only the first match
                // is used. Substring(12) removes the 12-character "Set-Cookie: " prefix.
                string kukiBaslik = whcHeaderCollection.ToString() + System.Environment.NewLine + System.Environment.NewLine;
                Regex kukiRegex = new Regex("Set-Cookie: (.+?)\\r\\n", RegexOptions.IgnoreCase);
                Match kukiMatch = kukiRegex.Match(kukiBaslik);
                if (kukiMatch.Value != string.Empty)
                {
                    string kukiDeger = kukiMatch.Value.Substring(12);
                    cerezEkle(kukiDeger, istek.Host);
                }
                Cevap.Close();
            }
            catch (Exception)
            {
                dur = true;
                log = Durum.Log(1);
                barDurum.Durum++;
            }
            return page;
        }
        //Oturum Arızası : Sayı 1////Kullanıcı adı veya Şifre Hatalı : Sayı 3
        public string loginOl()
        {
            // Posts the login form with the values linkAl captured, URL-encoding token, termId and
            // the password. Request exceptions are not caught here and reach the caller. A reply
            // that still contains the script line filling the login form's UserID field counts as
            // a rejected login: dur is set and status 3 recorded; otherwise status 2 is recorded.
            // Progress rises twice on rejection and once on success.
            log = "Login İşlemi";
            string post = "secToken=" + HttpUtility.UrlEncode(token) + "&secTermId=" + HttpUtility.UrlEncode(termId) + "&UserID=" + kullanici + "&Password=" + HttpUtility.UrlEncode(Sifre);
            // The body is encoded as UTF-8, and ContentLength below must equal this byte count,
            // not the string length, because non-ASCII characters take more than one byte.
            byte[] buffer = Encoding.UTF8.GetBytes(post);

            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create("https://agentus.alloyz.com.tr:444/AllianzWeb/servlet/login?secLogout=true");

            System.Net.CookieContainer kuki = new System.Net.CookieContainer();

            foreach (BeltaVik.CookieBilgisi deger in kukiler)
            {
                kuki.Add(new Uri("https://agentus.alloyz.com.tr:444/AllianzWeb/LoginController"), new Cookie(deger.Name, deger.Value, "/"));
            }

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyAyar = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyAyar.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                istek.Proxy = proxyAyar;
            }
            istek.AllowAutoRedirect = false;
            istek.Method = "POST";
            istek.ContentLength = buffer.Length;
            istek.CookieContainer = kuki;
            istek.Referer = "https://agentus.alloyz.com.tr:444/AllianzWeb/servlet/login?secLogout=true";
            istek.Accept = "image/gif, image/jpeg, image/pjpeg, application/x-ms-application, application/xaml+xml, application/x-ms-xbap, */*";
            istek.UserAgent = "Mozilla/4.0 (compatible; Windows NT 5.1)";
            istek.ContentType = "application/x-www-form-urlencoded";
            istek.Host = "agentus.alloyz.com.tr:444";
            istek.Headers.Add("Cache-Control: no-cache");
            istek.Headers.Add("Accept-Language: tr-TR");

            // The body is written and its stream closed before GetResponse, which completes the
            // request and waits for the reply.
            Stream postData = istek.GetRequestStream();
            postData.Write(buffer, 0, buffer.Length);
            postData.Close();

            WebResponse Cevap = istek.GetResponse();
            WebHeaderCollection whcHeaderCollection = Cevap.Headers;


            string page = new System.IO.StreamReader(Cevap.GetResponseStream(), System.Text.Encoding.UTF8).ReadToEnd();
            // Cookies issued after login are merged into kukiler the same way as in linkAl,
            // replacing the values of names already held.
            string kukiBaslik = whcHeaderCollection.ToString() + System.Environment.NewLine + System.Environment.NewLine;
            Regex kukiRegex = new Regex("Set-Cookie: (.+?)\\r\\n", RegexOptions.IgnoreCase);
            Match kukiMatch = kukiRegex.Match(kukiBaslik);
            if (kukiMatch.Value != string.Empty)
            {
                string kukiDeger = kukiMatch.Value.Substring(12);
                cerezEkle(kukiDeger, istek.Host);
            }

            try
            {
                // The > 1 test treats a match at position 0 or 1 the same as no match at all.
                if (page.IndexOf("document.frm.UserID.value") > 1)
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
            catch { }
            Cevap.Close();
            return page;
        }

        /// <summary>
        /// Requests the login address again with the session cookies and without following
        /// redirects, then returns the raw page. No field changes here. transfer and pdftransfer
        /// call it right after loginOl.
        /// </summary>
        public string UIFrameSet()
        {
            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create("https://agentus.alloyz.com.tr:444/AllianzWeb/servlet/login?secLogout=true");
            CookieContainer kuki = new CookieContainer();
            foreach (BeltaVik.CookieBilgisi deger in kukiler)
            {
                kuki.Add(new Uri("https://agentus.alloyz.com.tr:444/AllianzWeb/LoginController"), new Cookie(deger.Name, deger.Value, "/"));
            }

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyAyar = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyAyar.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                istek.Proxy = proxyAyar;
            }
            istek.AllowAutoRedirect = false;
            istek.Method = "GET";
            istek.CookieContainer = kuki;
            istek.Accept = "*/*";
            istek.Referer = "https://agentus.alloyz.com.tr:444/AllianzWeb/servlet/login?secLogout=true";
            istek.UserAgent = "Mozilla/4.0 (compatible; Windows NT 5.1)";
            istek.Host = "agentus.alloyz.com.tr:444";
            istek.Headers.Add("Accept-Language: tr-TR");

            WebResponse Cevap = istek.GetResponse();
            WebHeaderCollection whcHeaderCollection = Cevap.Headers;
            string page = new System.IO.StreamReader(Cevap.GetResponseStream(), Encoding.GetEncoding("windows-1254")).ReadToEnd();

            HtmlDocument htmlDoc = new HtmlDocument();
            htmlDoc.LoadHtml(page);

            Cevap.Close();
            return page;
        }
        /// <summary>
        /// GETs the inquiry controller page with the session cookies and returns true. Any request
        /// error propagates to the caller. No value is taken from the parsed page.
        /// </summary>
        private bool sorguSayfasiAc()
        {
            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create("https://agentus.alloyz.com.tr:444/AllianzWeb/servlet/ALZUI_InquiryController?iAction=2&BranchID=s");
            CookieContainer kuki = new CookieContainer();
            foreach (BeltaVik.CookieBilgisi deger in kukiler)
            {
                kuki.Add(new Uri("https://agentus.alloyz.com.tr:444/AllianzWeb/LoginController"), new Cookie(deger.Name, deger.Value, "/"));
            }

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyAyar = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyAyar.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                istek.Proxy = proxyAyar;
            }
            // Automatic decompression lets the portal answer with gzip or deflate while the reader
            // below still gets plain text.
            istek.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;
            istek.Method = "GET";
            istek.CookieContainer = kuki;
            istek.Accept = "image/gif, image/jpeg, image/pjpeg, application/x-ms-application, application/xaml+xml, application/x-ms-xbap, */*";
            istek.Referer = "https://agentus.alloyz.com.tr:444/AllianzWeb/servlet/login?secLogout=true";
            istek.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)";
            istek.Host = "agentus.alloyz.com.tr:444";
            istek.Headers.Add("Cache-Control: no-cache");
            istek.Headers.Add("Accept-Language: tr-TR");

            WebResponse Cevap = istek.GetResponse();
            WebHeaderCollection whcHeaderCollection = Cevap.Headers;
            string page = new System.IO.StreamReader(Cevap.GetResponseStream(), Encoding.GetEncoding("windows-1254")).ReadToEnd();
            HtmlDocument htmlDoc = new HtmlDocument();
            htmlDoc.LoadHtml(page);

            Cevap.Close();
            return true;
        }

        /// <summary>
        /// Sends the same request as sorguSayfasiAc. transfer calls the two back to back, before
        /// kontrolSayfasiAc.
        /// </summary>
        private bool sorguSayfasiTekrarAc()
        {
            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create("https://agentus.alloyz.com.tr:444/AllianzWeb/servlet/ALZUI_InquiryController?iAction=2&BranchID=s");
            CookieContainer kuki = new CookieContainer();
            foreach (BeltaVik.CookieBilgisi deger in kukiler)
            {
                kuki.Add(new Uri("https://agentus.alloyz.com.tr:444/AllianzWeb/LoginController"), new Cookie(deger.Name, deger.Value, "/"));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyAyar = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyAyar.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                istek.Proxy = proxyAyar;
            }
            istek.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;
            istek.Method = "GET";
            istek.CookieContainer = kuki;
            istek.Accept = "image/gif, image/jpeg, image/pjpeg, application/x-ms-application, application/xaml+xml, application/x-ms-xbap, */*";
            istek.Referer = "https://agentus.alloyz.com.tr:444/AllianzWeb/servlet/login?secLogout=true";
            istek.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)";
            istek.Host = "agentus.alloyz.com.tr:444";
            istek.Headers.Add("Cache-Control: no-cache");
            istek.Headers.Add("Accept-Language: tr-TR");

            WebResponse Cevap = istek.GetResponse();
            WebHeaderCollection whcHeaderCollection = Cevap.Headers;
            string page = new System.IO.StreamReader(Cevap.GetResponseStream(), Encoding.GetEncoding("windows-1254")).ReadToEnd();
            HtmlDocument htmlDoc = new HtmlDocument();
            htmlDoc.LoadHtml(page);

            Cevap.Close();
            return true;
        }
        /// <summary>
        /// Pieces of the agency's location and description text, cut from the inquiry page by
        /// lokasyonBilgisiAl. lokasyonKodu is the first word of lokasyonBilgisi.
        /// </summary>
        string lokasyonKodu = string.Empty;
        string acenteBilgisi = string.Empty;
        /// <summary>
        /// Full address of the last policy PDF that pdfRaporAl found.
        /// </summary>
        string dokumanLinki = string.Empty;
        /// <summary>
        /// Loads the controller page to refresh the form tokens and to find the inquiry link stored
        /// in sorguLinki. Unlike linkAl, this method stores token and termId URL-encoded, because
        /// listeIstegiGonder pastes them into its body unchanged. SecureDummy is stored raw.
        /// </summary>
        private bool kontrolSayfasiAc()
        {
            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create("https://agentus.alloyz.com.tr:444/AllianzWeb/servlet/ALZUI_Controller");
            CookieContainer kuki = new CookieContainer();
            foreach (BeltaVik.CookieBilgisi deger in kukiler)
            {
                kuki.Add(new Uri("https://agentus.alloyz.com.tr:444/AllianzWeb/LoginController"), new Cookie(deger.Name, deger.Value, "/"));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyAyar = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyAyar.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                istek.Proxy = proxyAyar;
            }
            istek.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;
            istek.Method = "GET";
            istek.CookieContainer = kuki;
            istek.Accept = "image/gif, image/jpeg, image/pjpeg, application/x-ms-application, application/xaml+xml, application/x-ms-xbap, */*";
            istek.Referer = "https://agentus.alloyz.com.tr:444/AllianzWeb/servlet/login?secLogout=true";
            istek.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)";
            istek.Host = "agentus.alloyz.com.tr:444";
            istek.Headers.Add("Cache-Control: no-cache");
            istek.Headers.Add("Accept-Language: tr-TR");

            WebResponse Cevap = istek.GetResponse();
            WebHeaderCollection whcHeaderCollection = Cevap.Headers;
            string page = new System.IO.StreamReader(Cevap.GetResponseStream(), Encoding.UTF8).ReadToEnd();



            HtmlDocument htmlDoc = new HtmlDocument();
            htmlDoc.LoadHtml(page);
            token = HttpUtility.UrlEncode(htmlDoc.DocumentNode.SelectSingleNode("//input[@id='secToken']").GetAttributeValue("value", String.Empty));
            termId = HttpUtility.UrlEncode(htmlDoc.DocumentNode.SelectSingleNode("//input[@name='secTermId']").GetAttributeValue("value", String.Empty));
            secureDummy = htmlDoc.DocumentNode.SelectSingleNode("//input[@id='SecureDummy']").GetAttributeValue("value", String.Empty);

            int denetimIndex;
            // The link is the form's action text. The 8 characters of action=" are skipped and the
            // slice runs to the next quote, so action="ALZUI_InquiryController?x=1" yields
            // ALZUI_InquiryController?x=1.
            denetimIndex = page.IndexOf("action=\"ALZUI_InquiryController");
            sorguLinki = page.Substring(denetimIndex + 8, page.IndexOf("\"", denetimIndex + 8) - denetimIndex - 8);

            Cevap.Close();
            return true;
        }
        string raporLinki = string.Empty;
        string lokasyonBilgisi = string.Empty;

        /// <summary>
        /// Opens the inquiry page at the sorguLinki field and cuts three values out of its raw
        /// HTML: the location text with its code, the agency text with its number, and the
        /// corporate flag. Each value is found by searching for a visible label and then skipping
        /// fixed character counts. Any change in the page layout shifts these positions and usually
        /// makes Substring throw into transfer's catch.
        /// </summary>
        private bool lokasyonBilgisiAl(string Link)
        {
            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create(("https://agentus.alloyz.com.tr:444/AllianzWeb/" + sorguLinki));
            CookieContainer kuki = new CookieContainer();
            foreach (BeltaVik.CookieBilgisi deger in kukiler)
            {
                kuki.Add(new Uri("https://agentus.alloyz.com.tr:444/AllianzWeb/LoginController"), new Cookie(deger.Name, deger.Value, "/"));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyAyar = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyAyar.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                istek.Proxy = proxyAyar;
            }
            istek.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;
            istek.Method = "GET";
            istek.CookieContainer = kuki;
            istek.Accept = "image/gif, image/jpeg, image/pjpeg, application/x-ms-application, application/xaml+xml, application/x-ms-xbap, */*";
            istek.Referer = "https://agentus.alloyz.com.tr:444/AllianzWeb/servlet/ALZUI_Controller";
            istek.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)";
            istek.Host = "agentus.alloyz.com.tr:444";
            istek.Headers.Add("Cache-Control: no-cache");
            istek.Headers.Add("Accept-Language: tr-TR");

            WebResponse Cevap = istek.GetResponse();
            WebHeaderCollection whcHeaderCollection = Cevap.Headers;
            string page = new System.IO.StreamReader(Cevap.GetResponseStream(), Encoding.UTF8).ReadToEnd();



            HtmlDocument htmlDoc = new HtmlDocument();
            htmlDoc.LoadHtml(page);

            // An empty page skips all parsing and leaves the earlier values and kurumsalOnay as
            // they were.
            if (page != string.Empty)
            {
                // The location value starts 17 characters after the first "value" that follows the
                // rejection-reason label, and ends 5 characters before the next quote. Its first
                // word becomes lokasyonKodu.
                int denetimKonumTmp = page.IndexOf("Poliçe Red Sebebi Detayı");
                int denetimKonum = page.IndexOf("value", denetimKonumTmp) + 17;
                int denetimKonum1 = page.IndexOf("\"", denetimKonum) - 5;
                lokasyonBilgisi = page.Substring(denetimKonum, denetimKonum1 - denetimKonum);
                lokasyonKodu = lokasyonBilgisi.Substring(0, lokasyonBilgisi.IndexOf(" "));

                //Acente No
                denetimKonumTmp = page.IndexOf("Detaylı Sorgu");
                // The search for "value" starts 80 characters before the Detaylı Sorgu label, so
                // the attribute must lie within that distance ahead of the label. The slice ends
                // one character before the next &, and acenteNo is its first word.
                denetimKonum = page.IndexOf("value", denetimKonumTmp - 80) + 17;
                denetimKonum1 = page.IndexOf("&", denetimKonum) - 1;
                acenteBilgisi = page.Substring(denetimKonum, denetimKonum1 - denetimKonum);
                acenteNo = acenteBilgisi.Substring(0, acenteBilgisi.IndexOf(" "));

                // The corporate flag is the word that starts 3 characters after the '>' following
                // the Kurumsal entry's value attribute. Only the exact text Ok turns kurumsalOnay
                // on.
                denetimKonumTmp = page.IndexOf("Poliçe Lokayonları");
                denetimKonumTmp = page.IndexOf("Kurumsal", denetimKonumTmp);
                denetimKonumTmp = page.IndexOf("value", denetimKonumTmp);
                denetimKonum = page.IndexOf(">", denetimKonumTmp) + 3;
                denetimKonum1 = page.IndexOf(" ", denetimKonum);
                string denetimIndex = page.Substring(denetimKonum, denetimKonum1 - denetimKonum);
                if (denetimIndex == "Ok")
                {
                    kurumsalOnay = true;
                }
            }

            Cevap.Close();
            return true;
        }
        /// <summary>
        /// Posts the report request for the current baslangicTarihi–bitisTarihi window and stores
        /// the report link found in the reply. The body is one encoded string assembled from the
        /// date, location, agency and token fields, so every one of them must already be set by the
        /// earlier steps. Request errors propagate to transfer.
        /// </summary>
        private bool listeIstegiGonder()
        {
            log = Durum.Log(4);
            barDurum.Durum++;
            string gun = string.Empty, ay = string.Empty, yil = string.Empty, baslangicTarihiTmp = string.Empty, bitisTarihiTmp = string.Empty;
            // Builds unpadded copies of both dates for the non-corporate body: day 05 and month 03
            // become 5.3 followed by the year. When the first two characters already hold a dot,
            // as with an unpadded day, the copy stays empty.
            gun = baslangicTarihi.Substring(0, 2);
            if (gun.IndexOf(@".") == -1)
            {
                gun = gun.TrimStart('0');
                ay = baslangicTarihi.Substring(3, 2);
                ay = ay.TrimStart('0');
                yil = baslangicTarihi.Substring(6, 4);
                baslangicTarihiTmp = gun + @"." + ay + @"." + yil;
            }
            gun = bitisTarihi.Substring(0, 2);
            if (gun.IndexOf(@".") == -1)
            {
                gun = gun.TrimStart('0');
                ay = bitisTarihi.Substring(3, 2);
                ay = ay.TrimStart('0');
                yil = bitisTarihi.Substring(6, 4);
                bitisTarihiTmp = gun + @"." + ay + @"." + yil;
            }
            log = "Transfer Linki Alınıyor.";
            string post1 = string.Empty;
            // kurumsalOnay chooses the body. The non-corporate body uses the unpadded dates in its
            // second part and carries the user id. The corporate body repeats the padded dates and
            // adds an ACN2 segment next to the agency number.
            if (kurumsalOnay == false)
            {
                post1 = "ListRecordsRequest=da+x19x29xda+s+x98Z" + baslangicTarihi + "x99x98Y" + bitisTarihi + "x99x98U1x99x98T" + lokasyonKodu + "x99x98S" + acenteNo + "x00x09x98Z" + baslangicTarihiTmp + "x99x98Y" + bitisTarihiTmp + "x99x98U1x99x98T" + lokasyonKodu + "x99x98S=X1x98ZYagent-list-row-selectorx99x98Y" + HttpUtility.UrlEncode(lokasyonBilgisi) + "++" + acenteNo + "--Detay+Arama++%3a+++" + HttpUtility.UrlEncode(acenteBilgisi) + "x99x98X1x98ZYsec-tokenx99x98Y" + token + "&SecureDummy=" + secureDummy + "&secTermId=" + termId + "x99x98ZYCR_USERIDx99x98Y" + kullanici + "x99x98WUUID_TYPEx99x98XcustomerUUIDx99x98X1x98ZYD-REPORTSx99x98YCSGREP2x99x98XP1ODATALENGTHx99x98ZYVA1x99x98YiREC0-COMPANYx99x98XTESTx99x98";
            }
            else
            {
                post1 = "ListRecordsRequest=da+x19x29xda+s+x98Z" + baslangicTarihi + "x99x98Y" + bitisTarihi + "x99x98U1x99x98T" + lokasyonKodu + "x99x98SACN2x99x98S" + acenteNo + "x00x09x98Z" + baslangicTarihi + "x99x98Y" + bitisTarihi + "x99x98U1x99x98T" + lokasyonKodu + "x99x98S=X1x98ZYagent-list-row-selectorx99x98Y" + HttpUtility.UrlEncode(lokasyonBilgisi) + "++ACN2++" + acenteNo + "--Detay+Arama++%3a+++" + HttpUtility.UrlEncode(acenteBilgisi) + "x99x98X1x98ZYsec-tokenx99x98Y" + token + "&SecureDummy=" + secureDummy + "&secTermId=" + termId + "x99x98WUUID_TYPEx99x98XcustomerUUIDx99x98X1x98ZYD-REPORTSx99x98YCSGREP2x99x98XP1ODATALENGTHx99x98ZYVA1x99x98YiREC0-COMPANYx99x98XTESTx99x98";
            }
            byte[] buffer = Encoding.UTF8.GetBytes(post1);

            // The post goes to the controller with the session cookies. Its HTML reply embeds the
            // report address in an iframe.
            HttpWebRequest istek1 = (HttpWebRequest)WebRequest.Create("https://agentus.alloyz.com.tr:444/AllianzWeb/servlet/ALZUI_Controller");
            CookieContainer kuki = new CookieContainer();
            foreach (BeltaVik.CookieBilgisi deger in kukiler)
            {
                kuki.Add(new Uri("https://agentus.alloyz.com.tr:444/AllianzWeb/LoginController"), new Cookie(deger.Name, deger.Value, "/"));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyAyar = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyAyar.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                istek1.Proxy = proxyAyar;
            }
            istek1.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;
            istek1.Method = "POST";
            istek1.ContentLength = buffer.Length;
            istek1.CookieContainer = kuki;
            istek1.Referer = "https://agentus.alloyz.com.tr:444/AllianzWeb/servlet/ALZUI_Controller";
            istek1.Accept = "image/gif, image/jpeg, image/pjpeg, application/x-ms-application, application/xaml+xml, application/x-ms-xbap, */*";
            istek1.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)";
            istek1.ContentType = "application/x-www-form-urlencoded";
            istek1.Host = "agentus.alloyz.com.tr:444";
            istek1.Headers.Add("Cache-Control: no-cache");
            istek1.Headers.Add("Accept-Language: tr-TR");
            istek1.Headers.Add("Cache-Control: no-cache");
            istek1.Headers.Add("Accept-Language: tr-TR");

            Stream postData1 = istek1.GetRequestStream();
            postData1.Write(buffer, 0, buffer.Length);
            postData1.Close();


            WebResponse Cevap = istek1.GetResponse();
            WebHeaderCollection whcHeaderCollection = Cevap.Headers;
            string mesaj = new System.IO.StreamReader(Cevap.GetResponseStream(), Encoding.UTF8).ReadToEnd();

            // raporLinki is the text between "iframe src=", with its 11 characters skipped, and
            // the first " width=" in the reply. For iframe src=rep/x.xml width=100 it is
            // rep/x.xml.
            int denetimIndis = mesaj.IndexOf("iframe src=") + 11;
            int denetimIndisTmp = mesaj.IndexOf(" width=");
            raporLinki = mesaj.Substring(denetimIndis, denetimIndisTmp - denetimIndis);
            Cevap.Close();
            return true;
        }

        /// <summary>
        /// Downloads the report at raporLinki, decodes it as windows-1254 and returns the text.
        /// Unlike the page requests before it, this request carries no cookie container. Any error
        /// propagates to transfer.
        /// </summary>
        private string xmlRaporAl()
        {
            log = Durum.Log(6);
            barDurum.Durum++;
            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create(("https://agentus.alloyz.com.tr:444/AllianzWeb/" + raporLinki));
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyAyar = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyAyar.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                istek.Proxy = proxyAyar;
            }
            istek.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;
            istek.Method = "GET";
            istek.Accept = "image/gif, image/jpeg, image/pjpeg, application/x-ms-application, application/xaml+xml, application/x-ms-xbap, */*";
            istek.Referer = "https://agentus.alloyz.com.tr:444/AllianzWeb/servlet/ALZUI_Controller";
            istek.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)";
            istek.Host = "agentus.alloyz.com.tr:444";
            istek.Headers.Add("Cache-Control: no-cache");
            istek.Headers.Add("Accept-Language: tr-TR");
            WebResponse Cevap = istek.GetResponse();
            WebHeaderCollection whcHeaderCollection = Cevap.Headers;
            string mesaj = new System.IO.StreamReader(Cevap.GetResponseStream(), Encoding.GetEncoding("windows-1254")).ReadToEnd();
            Cevap.Close();
            return mesaj;
        }

        /// <summary>
        /// Turns report XML into PoliceSurrogate records in transferListesi. A non-empty argument
        /// is parsed as XML text; an empty one loads the file at Dosya. Each CustomerList element
        /// is one block holding an agency number and its policies. Each block runs inside a try, so
        /// a bad policy stops the rest of its block, keeps the earlier ones already added, and
        /// counts once in IsHatali.
        /// </summary>
        public void xmlOku(string xml)
        {
            XDocument doc;
            if (xml != string.Empty)
            {
                doc = XDocument.Parse(xml);
            }
            else
            {
                doc = XDocument.Load(Dosya);
            }
            // The query is lazy: nothing is read until the foreach below. Policeler is enumerated
            // twice per block, once for the count and again by ToList.
            var bilgi = (from x in doc.Descendants("CustomerList")
                         select new
                         {
                             AcenteNo = (string)x.Element("TXT_OFFICE_COLUMN"),
                             Policeler = from q in x.Descendants("CUST_LOB_POLICY_LIST")
                                         select new
                                         {
                                             // Every field is read as a raw string, and a missing
                                             // element gives null. Dates come as eight digits in
                                             // year-month-day order, and amounts are converted
                                             // later on the assumption of a dot separator.
                                             // TanzimTarihi is read from the TXT_READ_STATUS
                                             // element.
                                             PoliceNo = (string)q.Element("TXT_POLICY_NO"),
                                             ZeyilNo = (string)q.Element("TXT_BRANCH_CODE"),
                                             YenilemeNo = (string)q.Element("TXT_RENEWED_POLICY_NO_COLUMN"),
                                             UrunAdi = (string)q.Element("TXT_PROD_SHORT_DESC_COLUMN"),
                                             UrunKodu = (string)q.Element("TXT_POLICY_TYPE"),
                                             TanzimTarihi = (string)q.Element("TXT_READ_STATUS"),
                                             BaslangicTarihi = (string)q.Element("TXT_POL_RET_START_DT"),
                                             BitisTarihi = (string)q.Element("TXT_POL_RET_END_DT"),
                                             Durum = (string)q.Element("TXT_CURR_STATUS"),
                                             SigortaliAdi = (string)q.Element("TXT_CUST_NAME_COLUMN"),
                                             SigortaliIlAdi = (string)q.Element("TXT_INS_CITY_COLUMN"),
                                             SigortaliIlceAdi = (string)q.Element("TXT_INS_DISTRICT_COLUMN"),
                                             SigortaliAdres = (string)q.Element("TXT_INS_ADDRESS_COLUMN"),
                                             SigortaliTC = (string)q.Element("TXT_INS_TCKN_COLUMN"),
                                             SigortaliVergiNo = (string)q.Element("TXT_INS_TAX_NO_COLUMN"),
                                             SigortaEttirenAdi = (string)q.Element("TXT_HOLDER_NAME_COLUMN"),
                                             SigortaEttirenTC = (string)q.Element("TXT_HOLDER_TCKN_COLUMN"),
                                             SigortaEttirenIlAdi = (string)q.Element("TXT_HOLDER_CITY_COLUMN"),
                                             SigortaEttirenIlceAdi = (string)q.Element("TXT_HOLDER_DISTRICT_COLUMN"),
                                             SigortaEttirenAdresi = (string)q.Element("TXT_HOLDER_ADDRESS_COLUMN"),
                                             SigortaEttirenVergiNo = (string)q.Element("TXT_HOLDER_TAX_NO_COLUMN"),
                                             NetPrim = (string)q.Element("TXT_NET_PREMIUM_COLUMN"),
                                             BrutPrim = (string)q.Element("TXT_GROSS_PREMIUM_COLUMN"),
                                             Komisyon = (string)q.Element("TXT_COMMISSION_COLUMN"),
                                             GiderVergisi = (string)q.Element("TXT_TAX_COLUMN"),
                                             TrafikGelistirmeFonu = (string)q.Element("TXT_TGF_COLUMN"),
                                             YSV = (string)q.Element("TXT_YSV_COLUMN"),
                                             GuvenceHesapPayi = (string)q.Element("TXT_GHP_COLUMN"),
                                             DovizTipi = (string)q.Element("TXT_CURRENCY_COLUMN"),
                                             Kur = (string)q.Element("TXT_EXCHANGE_RATE_COLUMN"),
                                             Plaka = (string)q.Element("TXT_PLATE_NO_COLUMN"),
                                             AracMarkaTipi = (string)q.Element("TXT_MAKE_TYPE_COLUMN"),
                                             AracMarkasi = (string)q.Element("TXT_MAKE_COLUMN"),
                                             TrafikTescilTarihi = (string)q.Element("DAT_REGISTRATION_DT_COLUMN"),
                                             AracMotorNo = (string)q.Element("TXT_ENGINE_NO_COLUMN"),
                                             AracSasiNo = (string)q.Element("TXT_VEHICLE_NO_COLUMN"),
                                             AracTrafikCikis = (string)q.Element("DAT_TRAFFIC_ENTRY_DT_COLUMN"),
                                             AracModelYili = (string)q.Element("TXT_MODEL_YEAR_COLUMN"),
                                             AracKullanimTarzi = (string)q.Element("TXT_USAGE_TYPE_COLUMN"),
                                             TescilKod = (string)q.Element("TXT_REG_CODE_COLUMN"),
                                             TescilNo = (string)q.Element("TXT_REG_NO_COLUMN"),
                                             AracKodu = (string)q.Element("TXT_OTHER_ID_COLUMN"),
                                             Taksitler = from t in q.Descendants("INSTALLMENT_LIST")
                                                         select new
                                                         {
                                                             // Installments may sit in several INSTALLMENT_LIST
                                                             // groups. The loop below numbers them across all
                                                             // groups. Each installment's date is read from
                                                             // TXT_PIL_NAME_COLUMN.
                                                             Liste = from tk in t.Descendants("INSTALLMENT")
                                                                     select new
                                                                     {
                                                                         Tutar = (string)tk.Element("TXT_AMOUNT_COLUMN"),
                                                                         Tarih = (string)tk.Element("TXT_PIL_NAME_COLUMN")
                                                                     }
                                                         }
                                         }
                         });

            foreach (var musteri in bilgi)
            {
                try
                {
                    // Every policy in the block is counted here before filtering, so IsOkunan
                    // includes skipped and failing policies.
                    IsOkunan += musteri.Policeler.Count();
                    barDurum.Durum++;
                    foreach (var pol in musteri.Policeler.ToList())
                    {
                        // The policy is taken in two cases: it is absent from kontrol with
                        // isKosullu false, or present with isKosullu true. The other two cases
                        // only add to IsKayitli. Because && binds tighter than ||, the condition
                        // means exactly these two cases.
                        int kontolSayisi = kontrol.Where(o => o.PoliceNo == pol.PoliceNo).Count();
                        if (kontolSayisi == 0 && isKosullu == false || kontolSayisi > 0 && isKosullu == true)
                        {
                            TransferLibrary.ServicePolice.PoliceSurrogate PS = new TransferLibrary.ServicePolice.PoliceSurrogate();
                            PS.AcenteNo = musteri.AcenteNo;
                            // Rearranges yyyyMMdd text into dd.MM.yyyy and parses it with the
                            // current culture, so the result is only right under a day-first
                            // culture. Text shorter than 8 characters throws and ends the block.
                            PS.TanzimTarihi = DateTime.Parse(pol.TanzimTarihi.Substring(6, 2) + @"." + pol.TanzimTarihi.Substring(4, 2) + @"." + pol.TanzimTarihi.Substring(0, 4));
                            PS.BaslangicTarihi = DateTime.Parse(pol.BaslangicTarihi.Substring(6, 2) + @"." + pol.BaslangicTarihi.Substring(4, 2) + @"." + pol.BaslangicTarihi.Substring(0, 4));
                            PS.BitisTarihi = DateTime.Parse(pol.BitisTarihi.Substring(6, 2) + @"." + pol.BitisTarihi.Substring(4, 2) + @"." + pol.BitisTarihi.Substring(0, 4));
                            PS.UrunKodu = pol.UrunKodu;
                            PS.PoliceNo = pol.PoliceNo;
                            PS.ZeyilNo = pol.ZeyilNo;
                            PS.YenilemeNo = pol.YenilemeNo;

                            // Company name and code are the same fixed text on every record from
                            // this source.
                            PS.SirketAdi = "ALLIANZ";
                            PS.SirketKodu = "ALLIANZ";
                            PS.isAktif = pol.Durum == "I";
                            PS.DKomisyon = 0;
                            PS.SirketID = SirketSifre;
                            PS.Ay = PS.TanzimTarihi.Month;
                            PS.Yil = PS.TanzimTarihi.Year;
                            PS.SanalPos = SanalPos;
                            PS.TahsilatSekli = PS.SanalPos == true ? 1 : 0;

                            PS.Plaka = pol.Plaka;
                            // Vehicle fields are filled only when a plate is present.
                            if (!string.IsNullOrEmpty(PS.Plaka))
                            {
                                try
                                {
                                    string numtext = string.Empty;
                                    string tmp;
                                    // Counts the digits among the first two plate characters. A
                                    // single digit gets a leading zero, so 6AB123 becomes 06AB123,
                                    // while 34AB123 is left as is. A plate shorter than two
                                    // characters throws, the empty catch ignores it, and the plate
                                    // is kept unchanged.
                                    tmp = PS.Plaka.Substring(0, 2);
                                    for (int i1 = 0; i1 < tmp.Length; i1++)
                                    {
                                        if (Char.IsDigit(tmp[i1]))
                                            numtext += tmp[i1].ToString();
                                    }
                                    if (numtext.Length == 1)
                                    {
                                        PS.Plaka = "0" + PS.Plaka;
                                    }
                                    else if (numtext.Length == 3)
                                    {
                                        PS.Plaka = PS.Plaka.Substring(1);
                                    }
                                }
                                catch
                                {

                                }
                                PS.AracMarkaTipi = pol.AracMarkaTipi;
                                PS.AracMarkasi = pol.AracMarkasi;
                                // Registration and traffic-entry dates stay text; only '/' is
                                // swapped for '.'.
                                if (pol.TrafikTescilTarihi != string.Empty)
                                {
                                    PS.TrafikTescilTarihi = pol.TrafikTescilTarihi.Replace('/', '.');
                                }
                                PS.AracMotorNo = pol.AracMotorNo;
                                PS.AracSasiNo = pol.AracSasiNo;
                                if (pol.AracTrafikCikis != string.Empty)
                                    PS.AracTrafikCikis = pol.AracTrafikCikis.Replace('/', '.');
                                PS.AracModelYili = pol.AracModelYili;
                                // Usage type codes become readable words through
                                // kullanimTarziCevir.
                                PS.AracKullanimTarzi = kullanimTarziCevir(pol.AracKullanimTarzi);
                                PS.tescilKod = pol.TescilKod;
                                PS.tescilNo = pol.TescilNo;
                                PS.AracKodu = pol.AracKodu;
                            }
                            // Each amount has its '.' replaced by ',' and is parsed with the
                            // current culture, which must use a comma as decimal separator: 123.45
                            // becomes 123,45 and parses as 123.45. Inactive policies store every
                            // amount negated.
                            if (PS.isAktif)
                            {
                                PS.NetPrim = decimal.Parse(pol.NetPrim.Replace('.', ','));
                                PS.BrutPrim = decimal.Parse(pol.BrutPrim.Replace('.', ','));
                                PS.Komisyon = decimal.Parse(pol.Komisyon.Replace('.', ','));
                                PS.GiderVergisi = decimal.Parse(pol.GiderVergisi.Replace('.', ','));
                                PS.GuvenceHesapPayi = decimal.Parse(pol.GuvenceHesapPayi.Replace('.', ','));
                                PS.TrafikGelistirmeFonu = decimal.Parse(pol.TrafikGelistirmeFonu.Replace('.', ','));
                                // A YSV such as .5, with no leading digit, is prefixed with 0 and
                                // becomes 0,5.
                                if (pol.YSV.IndexOf(".") == 0)
                                {
                                    PS.YSV = decimal.Parse(("0" + pol.YSV).Replace('.', ','));
                                }
                                else
                                {
                                    PS.YSV = decimal.Parse(pol.YSV.Replace('.', ','));
                                }

                            }
                            else
                            {
                                PS.NetPrim = decimal.Parse(pol.NetPrim.Replace('.', ',')) * -1;
                                PS.BrutPrim = decimal.Parse(pol.BrutPrim.Replace('.', ',')) * -1;
                                PS.Komisyon = decimal.Parse(pol.Komisyon.Replace('.', ',')) * -1;
                                PS.GiderVergisi = decimal.Parse(pol.GiderVergisi.Replace('.', ',')) * -1;
                                PS.GuvenceHesapPayi = decimal.Parse(pol.GuvenceHesapPayi.Replace('.', ',')) * -1;
                                PS.TrafikGelistirmeFonu = decimal.Parse(pol.TrafikGelistirmeFonu.Replace('.', ',')) * -1;
                                if (pol.YSV.IndexOf(".") == 0)
                                {
                                    PS.YSV = decimal.Parse(("0" + pol.YSV).Replace('.', ',')) * -1;
                                }
                                else
                                {
                                    PS.YSV = decimal.Parse(pol.YSV.Replace('.', ',')) * -1;
                                }

                            }

                            PS.Kur = float.Parse(pol.Kur.Replace('.', ','));
                            PS.DovizTipi = pol.DovizTipi;
                            try
                            {
                                // A zero rate is replaced by 1, so a foreign-currency conversion
                                // never turns the amounts into zero.
                                if (PS.Kur == 0)
                                {
                                    PS.Kur = 1;
                                }
                                // TRY amounts are copied unchanged. Other currencies are
                                // multiplied by Kur in float arithmetic and rounded to 2 places,
                                // so 100 at 1.5 gives 150.00. float holds about 7 significant
                                // digits, so large amounts can lose cents before rounding. Errors
                                // here are swallowed and leave the TL fields unset.
                                if (PS.DovizTipi == "TRY")
                                {
                                    PS.NetPrimTL = PS.NetPrim;
                                    PS.BrutPrimTL = PS.BrutPrim;
                                    PS.KomisyonTL = PS.Komisyon;
                                    PS.GiderVergisiTL = PS.GiderVergisi;
                                    PS.YSVTL = PS.YSV;
                                    PS.TrafikGelistirmeFonuTL = PS.TrafikGelistirmeFonu;
                                    PS.GuvenceHesapPayiTL = PS.GuvenceHesapPayi;

                                }
                                else
                                {
                                    PS.NetPrimTL = Math.Round(Convert.ToDecimal((float)PS.NetPrim * PS.Kur), 2);
                                    PS.BrutPrimTL = Math.Round(Convert.ToDecimal((float)PS.BrutPrim * PS.Kur), 2);
                                    PS.KomisyonTL = Math.Round(Convert.ToDecimal((float)PS.Komisyon * PS.Kur), 2);
                                    PS.GiderVergisiTL = Math.Round(Convert.ToDecimal((float)PS.GiderVergisi * PS.Kur), 2);
                                    PS.YSVTL = Math.Round(Convert.ToDecimal((float)PS.YSV * PS.Kur), 2);
                                    PS.TrafikGelistirmeFonuTL = Math.Round(Convert.ToDecimal((float)PS.TrafikGelistirmeFonu * PS.Kur), 2);
                                    PS.GuvenceHesapPayiTL = Math.Round(Convert.ToDecimal((float)PS.GuvenceHesapPayi * PS.Kur), 2);
                                }
                            }
                            catch
                            {

                            }


                            // Names are split at the last space: A B C gives first name A B and
                            // surname C. A single word goes whole into the first name and the
                            // surname stays unset, so SigortaliUnvan becomes that word plus a
                            // trailing space.
                            string sigortali = pol.SigortaliAdi.Trim();
                            if (sigortali.IndexOf(' ') > -1)
                            {
                                PS.SigortaliSoyadi = sigortali.Substring(sigortali.LastIndexOf(' '), sigortali.Length - sigortali.LastIndexOf(' ')).Trim();
                                PS.SigortaliAdi = sigortali.Substring(0, sigortali.LastIndexOf(' '));
                            }
                            else
                            {
                                PS.SigortaliAdi = sigortali;
                            }
                            PS.SigortaliIlAdi = pol.SigortaliIlAdi;
                            PS.SigortaliIlceAdi = pol.SigortaliIlceAdi;
                            PS.SigortaliAdres = pol.SigortaliAdres;
                            // A filled TC number wins over the tax number. Either way, an
                            // 11-character identifier gives kimlik type 0 and any other length
                            // gives 1.
                            if (pol.SigortaliTC != string.Empty)
                            {
                                PS.TCVergiNo = pol.SigortaliTC;
                                PS.isTC = true;
                                PS.SKimlikTipi = PS.TCVergiNo.Length == 11 ? 0 : 1;
                            }
                            else
                            {
                                PS.TCVergiNo = pol.SigortaliVergiNo;
                                PS.isTC = false;
                                PS.SKimlikTipi = PS.TCVergiNo.Length == 11 ? 0 : 1;
                            }
                            sigortali = string.Empty;
                            // The policy holder is split and classified the same way as the
                            // insured.
                            sigortali = pol.SigortaEttirenAdi.Trim();
                            if (sigortali.IndexOf(' ') > -1)
                            {
                                PS.SigortaEttirenSoyadi = sigortali.Substring(sigortali.LastIndexOf(' '), sigortali.Length - sigortali.LastIndexOf(' ')).Trim();
                                PS.SigortaEttirenAdi = sigortali.Substring(0, sigortali.LastIndexOf(' '));
                            }
                            else
                            {
                                PS.SigortaEttirenAdi = sigortali;
                            }
                            if (pol.SigortaEttirenTC != string.Empty)
                            {
                                PS.SigortaEttirenTCVergi = pol.SigortaEttirenTC;
                                PS.SigortaEttirenisTC = true;
                                PS.SEKimlikTipi = PS.SigortaEttirenTCVergi.Length == 11 ? 0 : 1;
                            }
                            else
                            {
                                PS.SigortaEttirenTCVergi = pol.SigortaEttirenVergiNo;
                                PS.SigortaEttirenisTC = false;
                                PS.SEKimlikTipi = PS.SigortaEttirenTCVergi.Length == 11 ? 0 : 1;
                            }
                            PS.SigortaEttirenIlAdi = pol.SigortaEttirenIlAdi;
                            PS.SigortaEttirenIlceAdi = pol.SigortaEttirenIlceAdi;
                            PS.SigortaEttirenAdresi = pol.SigortaEttirenAdresi;
                            // ZeyilKodu follows the sign of the gross premium: positive gives 0,
                            // negative gives 001, and zero leaves it unset.
                            if (PS.BrutPrim > 0)
                            {
                                PS.ZeyilKodu = "0";
                            }
                            if (PS.BrutPrim < 0)
                            {
                                PS.ZeyilKodu = "001";
                            }

                            PS.Taksit = new List<TransferLibrary.ServicePolice.TaksitlerSurregate>();
                            // tX numbers the policy's installments from 1 across all its groups.
                            int tX = 1;
                            foreach (var taksitGrubu in pol.Taksitler)
                            {
                                foreach (var taksit in taksitGrubu.Liste)
                                {

                                    TransferLibrary.ServicePolice.TaksitlerSurregate Trr = new TransferLibrary.ServicePolice.TaksitlerSurregate();
                                    Trr.TaksitNo = tX;
                                    Trr.Tarih = Convert.ToDateTime(taksit.Tarih.Replace('/', '.'));
                                    // A positive installment on a negative policy is negated, so a
                                    // 50.00 installment under a -200 gross premium is stored as
                                    // -50.00. An installment that is already negative keeps its
                                    // sign.
                                    Trr.Tutar = decimal.Parse(taksit.Tutar.Replace('.', ',')) > 0 && PS.BrutPrim < 0 ? -1 * decimal.Parse(taksit.Tutar.Replace('.', ',')) : decimal.Parse(taksit.Tutar.Replace('.', ','));
                                    Trr.OdenenTutar = 0;
                                    Trr.AlinanTutar = 0;
                                    Trr.SanalPos = PS.SanalPos;
                                    Trr.isPolice = false;
                                    Trr.isSirket = true;
                                    PS.Taksit.Add(Trr);
                                    tX++;
                                }
                            }
                            try
                            {
                                // Looks up the branch by the number Branslar derives from
                                // UrunKodu. With no match, BransNo becomes 19 and Brans stays
                                // unset. Lookup errors are ignored.
                                Branslar.Brans bran = Branslar.branslar.Find(p => p.BransNo == Branslar.AllianzBransAyir(PS.UrunKodu));

                                if (bran != null)
                                {
                                    PS.Brans = bran.BransAdi;
                                    PS.BransNo = bran.BransNo;
                                }
                                else
                                {
                                    PS.BransNo = 19;
                                }

                            }
                            catch
                            {

                            }

                            PS.isPolice = false;
                            PS.SigortaliUnvan = PS.SigortaliAdi + " " + PS.SigortaliSoyadi;
                            PS.DisAcente = isDisAcente;

                            // Each accepted policy is added at once, so policies before a failure
                            // in the same block stay in the list.
                            transferListesi.Add(PS);
                            IsTransfer += 1;
                            barDurum.Durum++;
                        }
                        else
                        {
                            IsKayitli += 1;
                        }

                        barDurum.Durum++;
                    }
                }
                catch
                {
                    IsHatali += 1;
                    barDurum.Durum++;
                }

            }
        }
        /// <summary>
        /// Maps usage type codes to words. XMILT and XASKE both give ASKER, and any other code,
        /// null included, is returned unchanged.
        /// </summary>
        private string kullanimTarziCevir(string atz)
        {

            switch (atz)
            {
                case "XHUSU":
                    atz = "HUSUSİ";
                    break;
                case "XMILT":
                case "XASKE":
                    atz = "ASKER";
                    break;
                case "XTAXI":
                    atz = "TAKSİ";
                    break;
                case "XGENE":
                    atz = "GENEL";
                    break;
                case "XKAMU":
                    atz = "KAMU";
                    break;
                case "XTICA":
                    atz = "TİCARİ";
                    break;

            }
            return atz;
        }
        /// <summary>
        /// Logs in, refreshes the tokens, then asks the portal for a printed PDF of each policy in
        /// the police list and collects the attachments in ekler. The return value only says
        /// whether some listed policy has isNew false; it does not reflect whether any download
        /// worked. An exception during login or any request ends the loop, records status 5 and
        /// returns false.
        /// </summary>
        public bool pdftransfer()
        {
            bool dONUT = false;
            try
            {
                linkAl();
                loginOl();
                UIFrameSet();
                tokenYenile();

                // seciliPolice must be set before each pdfRaporAl call, because that method takes
                // the attachment's policy id, numbers and customer from it. The request itself
                // uses the arguments.
                foreach (var pols in police)
                {
                    seciliPolice = pols;
                    pdfRaporAl(pols.PoliceNo, pols.ZeyilNo);
                }

                dONUT = police.Where(o => o.isNew == false).Count() > 0 ? true : false;
            }
            catch (Exception)
            {
                log = Durum.Log(5);
                barDurum.Durum++;
            }
            return dONUT;
        }
        /// <summary>
        /// The policy currently being printed. pdftransfer sets it before each pdfRaporAl call.
        /// </summary>
        TransferLibrary.ServicePolice.PoliceSurrogate seciliPolice = new TransferLibrary.ServicePolice.PoliceSurrogate();
        /// <summary>
        /// Loads the inquiry controller page and refreshes token, termId and secureDummy, all
        /// URL-encoded. A missing input leaves that field at its previous value. The method always
        /// returns an empty string, and request failures propagate.
        /// </summary>
        private string tokenYenile()
        {
            log = "Transfer Linki Alınıyor.";
            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create("https://agentus.alloyz.com.tr:444/AllianzWeb/servlet/ALZUI_InquiryController?iAction=2&BranchID=s");

            CookieContainer kuki = new CookieContainer();
            foreach (BeltaVik.CookieBilgisi deger in kukiler)
            {
                kuki.Add(new Uri("https://agentus.alloyz.com.tr:444/AllianzWeb/LoginController"), new Cookie(deger.Name, deger.Value, "/"));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyAyar = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyAyar.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                istek.Proxy = proxyAyar;
            }
            istek.AllowAutoRedirect = false;
            istek.Method = "GET";
            istek.CookieContainer = kuki;
            istek.Accept = "image/gif, image/jpeg, image/pjpeg, application/x-ms-application, application/xaml+xml, application/x-ms-xbap, */*";
            istek.Referer = "https://agentus.alloyz.com.tr:444/AllianzWeb/LoginController";
            istek.UserAgent = "Mozilla/4.0 (compatible; Windows NT 5.1)";
            istek.Host = "agentus.alloyz.com.tr:444";
            istek.Headers.Add("Cache-Control: no-cache");

            WebResponse Cevap = istek.GetResponse();
            WebHeaderCollection whcHeaderCollection = Cevap.Headers;
            string page = new System.IO.StreamReader(Cevap.GetResponseStream(), Encoding.UTF8).ReadToEnd();
            HtmlDocument htmlDoc = new HtmlDocument();
            htmlDoc.LoadHtml(page);

            if (htmlDoc.DocumentNode.SelectSingleNode("//input[@id='secToken']") != null)
            {
                token = HttpUtility.UrlEncode(htmlDoc.DocumentNode.SelectSingleNode("//input[@id='secToken']").GetAttributeValue("value", String.Empty));
            }
            if (htmlDoc.DocumentNode.SelectSingleNode("//input[@name='secTermId']") != null)
            {
                termId = HttpUtility.UrlEncode(htmlDoc.DocumentNode.SelectSingleNode("//input[@name='secTermId']").GetAttributeValue("value", String.Empty));
            }
            if (htmlDoc.DocumentNode.SelectSingleNode("//input[@id='SecureDummy']") != null)
            {
                secureDummy = HttpUtility.UrlEncode(htmlDoc.DocumentNode.SelectSingleNode("//input[@id='SecureDummy']").GetAttributeValue("value", String.Empty));
            }
            Cevap.Close();
            return string.Empty;
        }
        /// <summary>
        /// Posts a print request for one policy. When the reply contains neither known error text,
        /// the method downloads the PDF the reply points to into the temp folder and adds its bytes
        /// to ekler as an attachment of seciliPolice. The reply page is returned either way. Any
        /// failure after the reply is swallowed, such as a missing document path or a download
        /// error, and the policy then simply gets no attachment.
        /// </summary>
        public string pdfRaporAl(string policeNo, string zeyilNo)
        {
            log = Durum.Log(4);
            barDurum.Durum++;
            string post1 = "PrintLogRecordRequest=x19x29I98ZYRECORD_ID99x98Yx99x98Xx29?REPORT_NAME=POLICY_PRINT%26TEMPLATE=POLICYALL%26ActionCtx=O%26PRODUCT_CD=T%26CONTRACT_NO=" + policeNo + "%26BRANCH_CD=" + zeyilNo + "%26USER_TYPE=A%26USER_ID=" + kullanici + "%26IS_ZIP_FOR_DOWNLOAD=N%26iAction=0x99x98ZYQUERY_STRINGx99x98Xx29?REPORT_NAME=POLICY_PRINT%26TEMPLATE=POLICYALL%26ActionCtx=O%26PRODUCT_CD=T%26CONTRACT_NO=" + policeNo + "%26BRANCH_CD=" + zeyilNo + "%26iAction=0x99x98SLstTokenx98Y" + token + "&SecureDummy=" + secureDummy + "&secTermId=" + termId + "&UserID=" + kullanici + "x99x98YUSE_JAVAx99x98X0";

            byte[] buffer1 = Encoding.UTF8.GetBytes(post1);
            HttpWebRequest istek1 = (HttpWebRequest)WebRequest.Create("https://agentus.alloyz.com.tr:444/AllianzWeb/servlet/ALZUI_InquiryController?iAction=2&BranchID=s");

            CookieContainer kuki = new CookieContainer();
            foreach (BeltaVik.CookieBilgisi deger in kukiler)
            {
                kuki.Add(new Uri("https://agentus.alloyz.com.tr:444/AllianzWeb/LoginController"), new Cookie(deger.Name, deger.Value, "/"));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyAyar = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyAyar.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                istek1.Proxy = proxyAyar;
            }
            istek1.CookieContainer = kuki;
            istek1.Method = "POST";
            istek1.ContentLength = buffer1.Length;
            istek1.Referer = "https://agentus.alloyz.com.tr:444/AllianzWeb/servlet/ALZUI_InquiryController?iAction=2&BranchID=s";
            istek1.Accept = "image/gif, image/jpeg, image/pjpeg, application/x-ms-application, application/xaml+xml, application/x-ms-xbap, */*";
            istek1.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)";
            istek1.ContentType = "application/x-www-form-urlencoded";
            istek1.Host = "agentus.alloyz.com.tr:444";
            istek1.Headers.Add("Cache-Control: no-cache");
            istek1.Headers.Add("CORE_CD: ALLIANZ");
            istek1.Headers.Add("Cache-Control: no-cache");
            istek1.Headers.Add("Accept-Language: tr-TR");

            Stream postData1 = istek1.GetRequestStream();
            postData1.Write(buffer1, 0, buffer1.Length);
            postData1.Close();

            WebResponse Cevap1 = istek1.GetResponse();
            WebHeaderCollection whcHeaderCollection1 = Cevap1.Headers;
            // The reply is decoded with StreamReader's default UTF-8, not windows-1254.
            string page = new StreamReader(Cevap1.GetResponseStream()).ReadToEnd();
            try
            {
                if (page.IndexOf("document.write(\"There was an error during report generation.") == -1 && page.IndexOf("alert(\"Doküman getirilmesi sırasında hata oluştu. Lütfen yöneticinize danışınız.\");") == -1)
                {
                    // The document path runs from "siciller/" to the next quote and is appended to
                    // the portal base address.
                    int denetimIndis = page.IndexOf("siciller/");

                    int denetimIndis2 = page.IndexOf("\"", denetimIndis);
                    dokumanLinki = "https://agentus.alloyz.com.tr:444/AllianzWeb/" + page.Substring(denetimIndis, denetimIndis2 - denetimIndis);
                    // The file is saved in the temp folder under the link's file name with .pdf,
                    // and a later policy whose link has the same file name overwrites it. The
                    // WebClient download sends no portal cookies and no proxy settings.
                    string bb = Path.Combine(Path.GetTempPath()) + Path.GetFileNameWithoutExtension(dokumanLinki) + ".pdf";

                    using (WebClient Client = new WebClient())
                    {
                        Client.DownloadFile(dokumanLinki, bb);
                    }

                    seciliPolice.Dokuman = bb;
                    TransferLibrary.ServicePolice.PoliceEklerSurregate KG = new TransferLibrary.ServicePolice.PoliceEklerSurregate();
                    KG.PoliceID = seciliPolice.PolId;
                    KG.Aciklama = bb;
                    KG.PoliceNo = seciliPolice.PoliceNo;
                    KG.ZeyilNo = seciliPolice.ZeyilNo;
                    KG.MusID = seciliPolice.MusID;
                    // The saved file is read back whole into KG.Dosya. The temp file itself is
                    // left in place.
                    FileStream fs = new FileStream(bb, FileMode.Open, FileAccess.Read);
                    BinaryReader br = new BinaryReader(fs);
                    byte[] bytes = br.ReadBytes((Int32)fs.Length);
                    br.Close();
                    fs.Close();
                    KG.Dosya = bytes;
                    KG.DosyaAdi = Path.GetFileName(bb);
                    KG.DosyaUzanti = Path.GetExtension(bb);
                    ekler.Add(KG);
                }
            }
            catch { }

            return page;
        }
        /// <summary>
        /// Policies to print, filled by the caller before pdftransfer runs. Each entry's isNew
        /// feeds pdftransfer's return value.
        /// </summary>
        public List<TransferLibrary.ServicePolice.PoliceSurrogate> police = new List<TransferLibrary.ServicePolice.PoliceSurrogate>();
        /// <summary>
        /// Downloaded PDF attachments, one per successfully printed policy, appended across calls.
        /// </summary>
        public List<TransferLibrary.ServicePolice.PoliceEklerSurregate> ekler = new List<TransferLibrary.ServicePolice.PoliceEklerSurregate>();
        /// <summary>
        /// Runs the claims import through the portal chain down to an Excel download, or from the
        /// workbook at Dosya, then uploads hasarListesi in slices. Every exception is swallowed
        /// without a log entry, and whatever was collected is returned. Unlike transfer, this flow
        /// has no UIFrameSet step and no date-window splitting; the whole range goes out in one
        /// request.
        /// </summary>
        public List<TransferLibrary.ServicePolice.HasarSurregate> hasarAl()
        {
            try
            {
                if (Dosya == string.Empty)
                {
                    linkAl();
                    barDurum.Durum++;
                    loginOl();
                    barDurum.Durum++;
                    HasarMenu();
                    barDurum.Durum++;
                    HasarReport();
                    barDurum.Durum++;
                    HasarListesi();
                    barDurum.Durum++;
                }
                else
                {
                    hasarExcelOku(Dosya);
                }

                if (hasarListesi.Count > 0)
                {
                    hasarEkle();
                }
                else if (IsOkunan > 0)
                {
                    logKaydet(IsOkunan.ToString() + " Adet Hasar Okunmuş," + " Bunlardan;", string.Empty);
                }
            }
            catch
            {

            }
            return hasarListesi;
        }

        /// <summary>
        /// Sends hasarListesi in slices of 100, creating one new client per slice and pausing 500
        /// ms between starts. Calls are asynchronous, and replies go to hasarEkleTamamlandi. With
        /// 250 claims, 250/100 = 2 and 200 &lt; 250 makes it 3, so i runs 0 to 3 and sends 100,
        /// 100, 50 and an empty slice. With 200 claims, i runs 0 to 2.
        /// </summary>
        private void hasarEkle()
        {
            logKaydet(IsOkunan.ToString() + " Adet Hasar Okunmuş," + " Bunlardan; " + IsTransfer.ToString() + " Yeni Transfer Edilmişdir.", string.Empty);
            int aciklamaSayisi = hasarListesi.Count / 100;
            int birDgerIleOnDgeriTopla;
            if (aciklamaSayisi * 100 >= hasarListesi.Count())
            {
                birDgerIleOnDgeriTopla = aciklamaSayisi;
            }
            else
            {
                birDgerIleOnDgeriTopla = aciklamaSayisi + 1;
                aciklamaSayisi = birDgerIleOnDgeriTopla;
            }
            for (int i = 0; i <= birDgerIleOnDgeriTopla; i++)
            {
                System.Threading.Thread.Sleep(500);
                TransferLibrary.ServicePolice.PoliceServiceClient servisBaglanti = new TransferLibrary.ServicePolice.PoliceServiceClient("BasicHttpBinding_IPoliceService", epPolice);
                servisBaglanti.HasarEkleCompleted += new EventHandler<HasarEkleCompletedEventArgs>(hasarEkleTamamlandi);
                servisBaglanti.HasarEkleAsync(perKullanici, perSifre, hasarListesi.Skip(100 * i).Take(100).ToList());
            }
        }
        /// <summary>
        /// Reading e.Result rethrows the service error when a slice failed, and that error is then
        /// logged. A successful reply is not used further.
        /// </summary>
        private void hasarEkleTamamlandi(object sender, HasarEkleCompletedEventArgs e)
        {
            try
            {
                List<TransferLibrary.ServicePolice.HasarSurregate> sonuc = e.Result;
            }
            catch (Exception ex)
            {
                logKaydet(ex.Message, "Dosya Format h. Oluşması ");
            }
        }
        /// <summary>
        /// Opens the inquiry controller page, takes the claims inquiry link into sorguLinki, and
        /// refreshes all three form tokens URL-encoded. Unlike tokenYenile, a missing input throws
        /// here, and errors propagate to hasarAl.
        /// </summary>
        public string HasarMenu()
        {
            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create("https://agentus.alloyz.com.tr:444/AllianzWeb/servlet/ALZUI_InquiryController?iAction=2&BranchID=s");

            CookieContainer kuki = new CookieContainer();
            foreach (BeltaVik.CookieBilgisi deger in kukiler)
            {
                kuki.Add(new Uri("https://agentus.alloyz.com.tr:444/AllianzWeb/LoginController"), new Cookie(deger.Name, deger.Value, "/"));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyAyar = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyAyar.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                istek.Proxy = proxyAyar;
            }
            istek.Method = "GET";
            istek.CookieContainer = kuki;
            istek.Accept = "image/gif, image/jpeg, image/pjpeg, application/x-ms-application, application/xaml+xml, application/x-ms-xbap, */*";
            istek.Referer = "https://agentus.alloyz.com.tr:444/AllianzWeb/LoginController";
            istek.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)";
            istek.Host = "agentus.alloyz.com.tr:444";
            istek.Headers.Add("Cache-Control: no-cache");

            WebResponse Cevap = istek.GetResponse();
            WebHeaderCollection whcHeaderCollection = Cevap.Headers;
            string page = new StreamReader(Cevap.GetResponseStream(), Encoding.GetEncoding("windows-1254")).ReadToEnd();
            int denetimIndex = page.IndexOf("action=\"ALZUI_InquiryController");
            sorguLinki = page.Substring(denetimIndex + 8, page.IndexOf("\"", denetimIndex + 8) - denetimIndex - 8);

            HtmlDocument htmlDoc = new HtmlDocument();
            htmlDoc.LoadHtml(page);
            token = HttpUtility.UrlEncode(htmlDoc.DocumentNode.SelectSingleNode("//input[@id='secToken']").GetAttributeValue("value", String.Empty));
            secureDummy = HttpUtility.UrlEncode(htmlDoc.DocumentNode.SelectSingleNode("//input[@id='SecureDummy']").GetAttributeValue("value", String.Empty));
            termId = HttpUtility.UrlEncode(htmlDoc.DocumentNode.SelectSingleNode("//input[@name='secTermId']").GetAttributeValue("value", String.Empty));
            return page;
        }
        /// <summary>
        /// Opens the page at sorguLinki, removes its &lt;BR&gt; tags, and cuts out location,
        /// region, agency name and agency number, each following one of two option values. A name
        /// runs from just after "Lokasyon" to the next space, and a number from after that space up
        /// to the next 00. So LokasyonXYZ 4500 gives name XYZ and number 45. Names are stored
        /// URL-encoded for HasarListesi's body.
        /// </summary>
        public string HasarReport()
        {
            HttpWebRequest istek = (HttpWebRequest)WebRequest.Create("https://agentus.alloyz.com.tr:444/AllianzWeb/" + sorguLinki);

            CookieContainer kuki = new CookieContainer();
            foreach (BeltaVik.CookieBilgisi deger in kukiler)
            {
                kuki.Add(new Uri("https://agentus.alloyz.com.tr:444/AllianzWeb/LoginController"), new Cookie(deger.Name, deger.Value, "/"));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyAyar = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyAyar.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                istek.Proxy = proxyAyar;
            }
            istek.AutomaticDecompression = DecompressionMethods.Deflate | DecompressionMethods.GZip;
            istek.Method = "GET";
            istek.CookieContainer = kuki;
            istek.Accept = "image/gif, image/jpeg, image/pjpeg, application/x-ms-application, application/xaml+xml, application/x-ms-xbap, */*";
            istek.Referer = "https://agentus.alloyz.com.tr:444/AllianzWeb/servlet/ALZUI_InquiryController?iAction=2&BranchID=s";
            istek.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)";
            istek.Host = "agentus.alloyz.com.tr:444";
            istek.Headers.Add("Cache-Control: no-cache");
            istek.Headers.Add("Accept-Language: tr-TR");
            WebResponse Cevap = istek.GetResponse();
            WebHeaderCollection whcHeaderCollection = Cevap.Headers;
            string mesaj = new StreamReader(Cevap.GetResponseStream(), Encoding.UTF8).ReadToEnd().Replace("<BR>", string.Empty);
            int denetim = mesaj.IndexOf("value=\"241265;");
            int denetimIndisTmp = mesaj.IndexOf("Lokasyon", denetim) + 8;
            int denetimIndis = mesaj.IndexOf(" ", denetimIndisTmp);
            lokasyonBilgisi = HttpUtility.UrlEncode(mesaj.Substring(denetimIndisTmp, denetimIndis - denetimIndisTmp));
            // denetimIndis2 sits two characters before the 00, so the length denetimIndis2 + 1 -
            // denetimIndis ends the slice right before the 00.
            int denetimIndis2 = mesaj.IndexOf("00", denetimIndis) - 2;
            bolgeNo = mesaj.Substring(denetimIndis + 1, denetimIndis2 + 1 - denetimIndis);
            int denetim2 = mesaj.IndexOf("value=\"241257;");
            denetimIndisTmp = mesaj.IndexOf("Lokasyon", denetim2) + 8;
            denetimIndis = mesaj.IndexOf(" ", denetimIndisTmp);
            acenteAdi = HttpUtility.UrlEncode(mesaj.Substring(denetimIndisTmp, denetimIndis - denetimIndisTmp));
            denetimIndis2 = mesaj.IndexOf("00", denetimIndis) - 2;
            acenteNo = mesaj.Substring(denetimIndis + 1, denetimIndis2 + 1 - denetimIndis);
            return mesaj;
        }
        /// <summary>
        /// Posts the claim list request for the whole date range. The path that follows jsp?path=
        /// in the reply, up to the next "document", is passed to hasarExcelOku. The body uses
        /// lokasyonBilgisi and acenteNo as HasarReport stored them, and acenteBilgisi as
        /// lokasyonBilgisiAl stored it.
        /// </summary>
        public string HasarListesi()
        {

            string post1 = "ClaimListRecordsRequest=x19x29xdax98sZ" + baslangicTarihi + "x99x98Y" + bitisTarihi + "x99x98SEntryUserx99x98Y" + kullanici + "x99x98SEntryDatex99x98Z" + baslangicTarihi + "x99x98Y" + bitisTarihi + "x99x98U1x99x98T" + bolgeNo + "x99x98S=X1x98ZYagent-list-row-selectorx99x98Y" + lokasyonBilgisi + "++" + acenteNo + "--Detay+Arama++%3a+++" + acenteBilgisi + "x99x98ZIRECORD_IDx99x98Ysec-tokenx99x98Y" + token + "&SecureDummy=" + secureDummy + "&secTermId=" + termId + "x99x98ZYUSERIDx99x98Y" + kullanici + "x99x98ZTEMPLATEx99x98YCLAIM_ENTRYx99x98";
            byte[] buffer = Encoding.UTF8.GetBytes(post1);

            HttpWebRequest istek1 = (HttpWebRequest)WebRequest.Create("https://agentus.alloyz.com.tr:444/AllianzWeb/servlet/ALZUI_InquiryController?iAction=2&BranchID=s");

            CookieContainer kuki = new CookieContainer();
            foreach (BeltaVik.CookieBilgisi deger in kukiler)
            {
                kuki.Add(new Uri("https://agentus.alloyz.com.tr:444/AllianzWeb/LoginController"), new Cookie(deger.Name, deger.Value, "/"));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyAyar = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyAyar.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                istek1.Proxy = proxyAyar;
            }
            istek1.Method = "POST";
            istek1.ContentLength = buffer.Length;
            istek1.CookieContainer = kuki;
            istek1.Referer = "https://agentus.alloyz.com.tr:444/AllianzWeb/servlet/ALZUI_InquiryController?iAction=2&BranchID=s";
            istek1.Accept = "image/gif, image/jpeg, image/pjpeg, application/x-ms-application, application/xaml+xml, application/x-ms-xbap, */*";
            istek1.UserAgent = "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.1)";
            istek1.ContentType = "application/x-www-form-urlencoded";
            istek1.Host = "agentus.alloyz.com.tr:444";
            istek1.Headers.Add("Cache-Control: no-cache");
            istek1.Headers.Add("Accept-Language: tr-TR");
            istek1.Headers.Add("Cache-Control: no-cache");

            Stream postData1 = istek1.GetRequestStream();
            postData1.Write(buffer, 0, buffer.Length);
            postData1.Close();



            WebResponse Cevap = istek1.GetResponse();
            WebHeaderCollection whcHeaderCollection = Cevap.Headers;
            string mesaj = new StreamReader(Cevap.GetResponseStream()).ReadToEnd();

            // The 9 characters of jsp?path= are skipped, so jsp?path=a/b.xlsdocument yields
            // a/b.xls.
            int denetimIndex = mesaj.IndexOf("jsp?path=") + 9;
            int denetimIndisTmp = mesaj.IndexOf("document", denetimIndex);
            string degis = mesaj.Substring(denetimIndex, denetimIndisTmp - denetimIndex);
            hasarExcelOku(degis);
            return mesaj;
        }
        /// <summary>
        /// Reads claims from the first sheet of a workbook opened through the shared Excel
        /// instance. Rows are scanned from 9 on as positions inside UsedRange, so they match sheet
        /// rows only when the used range starts at A1. A row counts only when its first column is
        /// non-empty. The header row maps labels to column numbers, and the rows after it become
        /// claims keyed by DosyaNo. A row that throws is skipped silently.
        /// </summary>
        private void hasarExcelOku(string degis)
        {
            try
            {
                Microsoft.Office.Interop.Excel.Workbook theWorkbook = excelUygulama.Workbooks.Open(degis, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                Microsoft.Office.Interop.Excel._Worksheet sheet = theWorkbook.Sheets[1];

                Range kullanilanAlan = sheet.UsedRange;
                int satirSayisi = kullanilanAlan.Rows.Count, sutunSayisi = kullanilanAlan.Columns.Count;
                HasarBaslik HB = new HasarBaslik();
                for (int i = 9; i <= satirSayisi; i++)
                {
                    try
                    {

                        if (kullanilanAlan.Cells[i, 1].Value2 != null)
                        {
                            // Until a row with the Doya No label is found, each non-empty row is
                            // tried as the header. Labels must match the cell text exactly.
                            if (HB.SatirNo == 0)
                            {
                                for (int y = 1; y <= sutunSayisi; y++)
                                {
                                    string baslik = kullanilanAlan.Cells[i, y].Value2 as string;
                                    if (baslik != null)
                                    {
                                        switch (baslik)
                                        {
                                            case "Doya No":
                                                HB.DosyaNo = y;
                                                HB.SatirNo = i;
                                                break;
                                            case "Branş":
                                                HB.Brans = y;
                                                break;
                                            // One column feeds both the insured's and the victim's
                                            // name.
                                            case "Sigortalı":
                                                HB.SigortaliAdi = y;
                                                HB.MagdurAdi = y;
                                                break;
                                            case "Poliçe No":
                                                HB.PoliceNo = y;
                                                break;
                                            case "Etihbar Tarihi UTC":
                                                HB.IhbarTarihi = y;
                                                break;
                                            case "Hasar Tarihi":
                                                HB.HasarTarihi = y;
                                                break;
                                            case "Durum":
                                                HB.Durum = y;
                                                break;
                                            case "Hasar Nedeni":
                                                HB.HasarNedeni = y;
                                                break;
                                            case "Eksper":
                                                HB.EksperAdi = y;
                                                break;
                                            case "Ödenen":
                                                HB.OdenenTutar = y;
                                                break;
                                            case "Tamirhane":
                                                HB.TamirhaneAdi = y;
                                                break;
                                            case "Ödeme Tarihi UTC":
                                                HB.OdemeTarihi = y;
                                                break;

                                        }
                                    }
                                }

                            }
                            // Only rows below the header row are treated as data.
                            if (HB.SatirNo > 0 && HB.SatirNo < i)
                            {

                                try
                                {


                                    // A DosyaNo already in hasarListesi, from this sheet or an
                                    // earlier one, is skipped. An empty file-number cell throws
                                    // here, and the row is skipped.
                                    if (!hasarListesi.Exists(o => o.DosyaNo == (string)kullanilanAlan.Cells[i, HB.DosyaNo].Value.ToString()))
                                    {

                                        TransferLibrary.ServicePolice.HasarSurregate HS = new TransferLibrary.ServicePolice.HasarSurregate();

                                        string bransAdi = (string)kullanilanAlan.Cells[i, HB.Brans].Value.ToString();
                                        HS.DosyaNo = (string)kullanilanAlan.Cells[i, HB.DosyaNo].Value.ToString();
                                        // Only branch text containing ASKER is mapped, to Kasko
                                        // with number 0. Other branches leave Brans unset.
                                        if (bransAdi.Contains("ASKER"))
                                        {
                                            HS.Brans = "Kasko";
                                            HS.BransNo = 0;
                                        }

                                        string magdurAdi = (string)(kullanilanAlan.Cells[i, HB.SigortaliAdi].Value == null ? string.Empty : kullanilanAlan.Cells[i, HB.SigortaliAdi].Value.ToString());
                                        HS.SigortaliAdi = magdurAdi;
                                        HS.MagdurAdi = magdurAdi;
                                        // Status text is a number followed by words: 3 In Progress
                                        // gives Durum 3 and DurumAdi "In Progress " with a
                                        // trailing space. A non-numeric first word throws and the
                                        // row is skipped.
                                        string durumAdi = (string)kullanilanAlan.Cells[i, HB.Durum].Value.ToString();
                                        if (!string.IsNullOrEmpty(durumAdi))
                                        {
                                            string[] arrDurum = durumAdi.Split(' ');
                                            HS.Durum = int.Parse(arrDurum[0].Trim());

                                            for (int q = 0; q <= arrDurum.Length - 1; q++)
                                            {
                                                if (q != 0)
                                                {
                                                    HS.DurumAdi = HS.DurumAdi + arrDurum[q] + @" ";
                                                }

                                            }
                                        }
                                        HS.PoliceNo = (string)(kullanilanAlan.Cells[i, HB.PoliceNo].Value == null ? string.Empty : kullanilanAlan.Cells[i, HB.PoliceNo].Value.ToString());
                                        // Claim and notice dates must parse in the current
                                        // culture. The payment date is optional.
                                        HS.HasarTarihi = DateTime.Parse(kullanilanAlan.Cells[i, HB.HasarTarihi].Value.ToString());
                                        HS.IhbarTarihi = DateTime.Parse(kullanilanAlan.Cells[i, HB.IhbarTarihi].Value.ToString());
                                        if (kullanilanAlan.Cells[i, HB.OdemeTarihi].Value != null)
                                            HS.OdemeTarihi = DateTime.Parse(kullanilanAlan.Cells[i, HB.OdemeTarihi].Value.ToString());
                                        HS.EksperAdi = (string)(kullanilanAlan.Cells[i, HB.EksperAdi].Value == null ? string.Empty : kullanilanAlan.Cells[i, HB.EksperAdi].Value.ToString());

                                        string hasarNedeni = (string)kullanilanAlan.Cells[i, HB.HasarNedeni].Value.ToString();
                                        if (!string.IsNullOrEmpty(hasarNedeni))
                                        {
                                            string[] arrDurum = hasarNedeni.Split(' ');
                                            // Only the leading number of the cause text is kept.
                                            HS.HasarNedeni = int.Parse(arrDurum[0].Trim());
                                        }

                                        // The paid amount is set only when non-zero, so a zero
                                        // leaves OdenenTutar at its default.
                                        if ((decimal)Convert.ToDecimal(kullanilanAlan.Cells[i, HB.OdenenTutar].Value.ToString()) != 0)
                                        {
                                            HS.OdenenTutar = (decimal)Convert.ToDecimal(kullanilanAlan.Cells[i, HB.OdenenTutar].Value.ToString());
                                        }

                                        HS.TamirhaneAdi = (string)(kullanilanAlan.Cells[i, HB.TamirhaneAdi].Value == null ? string.Empty : kullanilanAlan.Cells[i, HB.TamirhaneAdi].Value.ToString());
                                        // Company fields are fixed text, and SirketID comes from
                                        // SirketSifre.
                                        HS.SirketKodu = "ALLIANZ";
                                        HS.SirketAdi = "ALLIANZ";
                                        HS.SirketID = SirketSifre;
                                        hasarListesi.Add(HS);

                                    }
                                }
                                catch
                                {

                                }
                            }
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Plain name and value pair. The locals named kuki in the request methods are
        /// CookieContainer instances, not this type; session cookies live in kukiler as
        /// BeltaVik.CookieBilgisi.
        /// </summary>
        public class kuki
        {
            public string isim { get; set; }
            public string deger { get; set; }
        }
    }
}
