/*
 * Pulls policy, collection and claim records for one agency account from an insurer's web portal
 * and hands them to the policy web service. The policy transfer either downloads a zipped XML
 * report with a single form post or reads a local file, parses each policy into a PoliceSurrogate,
 * and sends the whole list to the pool in one asynchronous call. The PDF, collection and claim
 * paths replay a browser login instead (login1 to login3, then further pages). They pass cookies
 * along through kukiler and the hidden form tokens through flowExecutionKey, eventId and
 * csrfToken, so each step relies on values stored by an earlier one. Progress is counted in
 * barDurum and in counters such as IsOkunan, and status messages go to the service through
 * logEkle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TransferLibrary.ServicePolice;
using tbar;
using System.Net;
using System.Xml.Linq;
using System.IO;
using Renci.SshNet;
using Renci.SshNet.Sftp;
using HtmlAgilityPack;
using BeltaVik;
using Newtonsoft.Json;
using System.Web;
using System.Text.RegularExpressions;
using System.Threading;
using System.ServiceModel;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;


namespace TransferLibrary
{
    /// <summary>
    /// Holds both the portal session state and the results of a run. No method here clears the
    /// counters or the result lists, so a second run on the same instance adds onto the first run's
    /// totals and records.
    /// </summary>
    public class tCalnelix
    {
        /// <summary>
        /// When true, each request method that checks it sends its request through a WebProxy built
        /// from the proxy field. The same happens when Degiskenler.isProxySifreKullan is set, and
        /// in that case its credentials are attached as well.
        /// </summary>
        public bool isProxy;
        /// <summary>
        /// Set to true when login1 or login2 fails, or when login3 gets an error page back. It is
        /// not read inside this class; it only reports the failure outward.
        /// </summary>
        public bool dur;
        /// <summary>
        /// Written into the SirketID of every record this class builds: policies, collections and
        /// claims.
        /// </summary>
        public int SirketSifre;
        public string kullaniciAdi = String.Empty;
        public string sifre = String.Empty;
        /// <summary>
        /// Sent as the uyeNo form field of the report download in transferAl.
        /// </summary>
        public string ip = String.Empty;
        /// <summary>
        /// Holds the latest status text, which is either a Durum.Log result or a login error
        /// message.
        /// </summary>
        public string log = String.Empty;

        /// <summary>
        /// Hidden form values scraped from portal pages and replayed in later posts. login2,
        /// policeGoruntuleme, tahsilatGoruntuleme and HasarDosyalarim store them URL-encoded, while
        /// login4 and mainPage store them raw, so the encoding depends on which page was read last.
        /// </summary>
        string flowExecutionKey = string.Empty;
        string eventId = string.Empty;
        string csrfToken = string.Empty;

        /// <summary>
        /// Date range for the report download, the collection list and the claim search. It goes
        /// into the form bodies unchanged, apart from the zero padding done in HasarGoruntule.
        /// </summary>
        public string baslangicTarihi = String.Empty;
        public string bitisTarihi = String.Empty;
        /// <summary>
        /// Path of a local XML report. When it is non-empty, transfer parses this file instead of
        /// downloading one, and xmlOku leaves the file on disk afterwards.
        /// </summary>
        public string Dosya = String.Empty;
        /// <summary>
        /// Copied onto a parsed policy only when the freshly created record already reports
        /// SanalPos as true; otherwise the flag comes from the card entries in the report.
        /// </summary>
        public bool SanalPos;
        /// <summary>
        /// Policy currently being handled by pdftransfer or policeGoruntule. pdfAl copies its id,
        /// numbers and customer id into each attachment it builds.
        /// </summary>
        private TransferLibrary.ServicePolice.PoliceSurrogate seciliPolice = new TransferLibrary.ServicePolice.PoliceSurrogate();
        /// <summary>
        /// Copied into the DisAcente field of every parsed policy.
        /// </summary>
        public bool isDisAcente;
        /// <summary>
        /// Credentials for the policy web service, sent with every pool, save and log call.
        /// </summary>
        public string perKullanici = string.Empty;
        public string perSifre = string.Empty;
        /// <summary>
        /// Progress counter, bumped after each step and after each XML record, so its final value
        /// depends on how many records were read.
        /// </summary>
        public tbar.BarDurum barDurum = new tbar.BarDurum();
        /// <summary>
        /// Records already in the pool. xmlOku matches each parsed policy against this list on
        /// policy number, endorsement number and currency to decide whether to build it.
        /// </summary>
        public List<ServicePolice.HavuzKontrol> kontrol = new List<ServicePolice.HavuzKontrol>();
        /// <summary>
        /// Policies built by xmlOku. This list is sent to the pool by havuzaEkle and returned by
        /// transfer.
        /// </summary>
        List<TransferLibrary.ServicePolice.PoliceSurrogate> policeListesi = new List<TransferLibrary.ServicePolice.PoliceSurrogate>();
        public List<ServicePolice.HasarSurregate> hasarListesi = new List<ServicePolice.HasarSurregate>();
        /// <summary>
        /// Input list for pdftransfer and policeGoruntule. Each item is visited once and becomes
        /// seciliPolice while it is handled.
        /// </summary>
        public List<TransferLibrary.ServicePolice.PoliceSurrogate> police = new List<TransferLibrary.ServicePolice.PoliceSurrogate>();
        /// <summary>
        /// Attachments built by pdfAl, one for each PDF that downloaded successfully.
        /// </summary>
        public List<TransferLibrary.ServicePolice.PoliceEklerSurregate> ekler = new List<TransferLibrary.ServicePolice.PoliceEklerSurregate>();
        /// <summary>
        /// Collection rows parsed from the portal table by tahsilatListesi.
        /// </summary>
        public List<TransferLibrary.ServicePolice.TahsilatHavuzuSurregate> tahsilat = new List<TransferLibrary.ServicePolice.TahsilatHavuzuSurregate>();
        /// <summary>
        /// IsOkunan counts police elements found in the XML. IsTransfer, IsKayitli and IsHatali
        /// count parsed records that were queued, skipped as already present, or failed.
        /// IsKaydedilen counts records the service reported as saved.
        /// </summary>
        public int IsOkunan;
        public int IsTransfer;
        public int Limit;
        public string SirketAdi = string.Empty;
        public string proxy = string.Empty;
        public TimeSpan Fark;
        public int IsKaydedilen;
        /// <summary>
        /// Service endpoint used by every PoliceServiceClient created in this class.
        /// </summary>
        public EndpointAddress epPolice;
        /// <summary>
        /// Written into the PerID of each log entry.
        /// </summary>
        public int PerID;
        public int IsKayitli;
        public int IsHatali;
        /// <summary>
        /// Cookie jar shared by all portal steps. cookieEkle fills it from Set-Cookie headers, and
        /// each request copies every entry into a fresh CookieContainer.
        /// </summary>
        public List<CookieBilgisi> kukiler = new List<CookieBilgisi>();
        /// <summary>
        /// Reverses the duplicate check in xmlOku. When true, only policies already in kontrol are
        /// rebuilt; when false, only new ones are.
        /// </summary>
        public bool isKosullu;
        /// <summary>
        /// Registration letters and digits extracted from the policy view page by policeArama. Both
        /// are reset at the start of each search.
        /// </summary>
        string tescilKodu = string.Empty;
        string tescilNumarasi = string.Empty;
        /// <summary>
        /// Scratch lists for one claim row in HasarGoruntule: hamDegerler holds the trimmed pieces
        /// and degerler keeps only the non-empty ones.
        /// </summary>
        List<string> hamDegerler;
        List<string> degerler;
        /// <summary>
        /// Passed through unchanged to TahsilatHavuzuKaydetAsync with every batch.
        /// </summary>
        public bool TahsilatEsitle = false;
        public tCalnelix() { }

        /// <summary>
        /// Installed by every portal step as the process-wide ServerCertificateValidationCallback.
        /// A server certificate is accepted only when no chain, name or availability error is
        /// reported in sslPolicyErrors.
        /// </summary>
        private static bool sertifikaDogrula(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Maps a usage code taken from a special-condition kod to a Branslar.TipKod name. Two
        /// different codes both yield Otomatik, and any code not listed returns an empty string, so
        /// xmlOku can end up storing an empty AracKullanimTarzi.
        /// </summary>
        private string kullanimTarziCevir(string Field1)
        {
            string Result = String.Empty;
            switch (Field1)
            {
                case "362104160000-00-00":
                    Result = Branslar.TipKod.IlkZeyil.ToString();
                    break;
                case "362104170000-00-00":
                    Result = Branslar.TipKod.YenilemedenDogan.ToString();
                    break;
                case "362104180000-00-00":
                    Result = Branslar.TipKod.Tadil.ToString();
                    break;
                case "362104190000-00-00":
                    Result = Branslar.TipKod.Mukerrer.ToString();
                    break;
                case "362104200000-00-00":
                    Result = Branslar.TipKod.Iptal.ToString();
                    break;
                case "362104210000-00-00":
                    Result = Branslar.TipKod.Fek.ToString();
                    break;
                case "362104140000-00-00":
                    Result = Branslar.TipKod.Otomatik.ToString();
                    break;
                case "362100210000-00-00":
                    Result = Branslar.TipKod.Otomatik.ToString();
                    break;
                case "362100180000-00-00":
                    Result = Branslar.TipKod.Ticari.ToString();
                    break;
                case "362100140000-00-00":
                    Result = Branslar.TipKod.Otobus.ToString();
                    break;
                case "362105020000-00-00":
                    Result = Branslar.TipKod.Özel.ToString();
                    break;
                case "362100150000-00-00":
                    Result = Branslar.TipKod.Minibüs.ToString();
                    break;
                case "362100190000-00-00":
                    Result = Branslar.TipKod.Taksi.ToString();
                    break;
            }
            return Result;
        }
        /// <summary>
        /// Entry point for the policy transfer. It reads the report from Dosya or from a fresh
        /// download, then sends the parsed policies to the pool when there are any. policeListesi
        /// is returned while the pool call may still be running, because havuzaEkle only starts an
        /// asynchronous request.
        /// </summary>
        public List<TransferLibrary.ServicePolice.PoliceSurrogate> transfer()
        {
            log = Durum.Log(0);
            barDurum.Durum++;
            logEkle("BAŞLIYOR.", String.Empty);
            try
            {
                // An empty path from transferAl still reaches xmlOku, and its own catch logs the
                // load failure as an XML read error.
                if (Dosya != String.Empty)
                    xmlOku(Dosya);
                else
                    xmlOku(transferAl());
                log = Durum.Log(10);
                barDurum.Durum++;
                // When every policy was skipped or failed, nothing is sent to the pool; if any XML
                // was read, only a count message is logged.
                if (policeListesi.Count > 0)
                    havuzaEkle();
                else if (IsOkunan > 0)
                    logEkle(IsOkunan + " Adet Poliçe Kaydedilecek", String.Empty);
            }
            catch (Exception ex)
            {
                // Failures of the download stage or of starting the pool call land here. The
                // status is set, and a log entry is sent with the portal list page as its
                // description.
                var Message = ex.ToString();
                log = Durum.Log(5);
                barDurum.Durum++;
                logEkle(log, "https://portal.insurer.example/portal/pages/produce#!/policelist");

            }
            return policeListesi;
        }
        /// <summary>
        /// Downloads the policy report in one form post carrying the member number, user name,
        /// password and date range. It uses neither the login cookies nor the proxy settings. The
        /// response is saved as zip.zip in the temp folder and unpacked there, and its first XML
        /// file is renamed POLICELER.xml, whose full path is returned. An empty string is returned
        /// when zip.zip is not found.
        /// </summary>
        public string transferAl()
        {
            // User name and password are URL-encoded, but uyeNo and the two dates are inserted as
            // given, so they must already be safe to use in a form body.
            string payload = "uyeNo=" + ip + "&kullaniciAdi=" + HttpUtility.UrlEncode(kullaniciAdi) + "&parola=" + HttpUtility.UrlEncode(sifre) + "&baslangicTarihi=" + baslangicTarihi + "&bitisTarihi=" + bitisTarihi;

            // ContentLength has to be the UTF-8 byte count rather than the string length, so the
            // body is encoded to bytes first.
            byte[] data = UTF8Encoding.UTF8.GetBytes(payload);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://portal.insurer.example/servis/report/daskpoliceler");
            // Lets HttpWebRequest undo a gzip or deflate transfer encoding, so the stream copied
            // below is the archive itself.
            request.AutomaticDecompression = System.Net.DecompressionMethods.GZip | System.Net.DecompressionMethods.Deflate;
            request.Method = "POST";
            request.ContentLength = data.Length;

            request.UserAgent = "Mozilla/5.0 (Windows NT 10.0; WOW64; Trident/7.0; .NET4.0E; .NET4.0C; .NET CLR 3.5.30729; .NET CLR 2.0.50727; .NET CLR 3.0.30729; Tablet PC 2.0; rv:11.0) like Gecko";
            request.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";
            request.Host = "portal.insurer.example";
            request.Referer = "https://portal.insurer.example/portal/pages/d417c3f858f33f89522f31040d3daefa/produce";
            request.Accept = "application/json, text/plain, */*";
            request.Headers.Add("Accept-Encoding", "gzip,deflate");

            Stream dataStream = request.GetRequestStream();
            dataStream.Write(data, 0, data.Length);
            dataStream.Close();

            Stream mm = request.GetResponse().GetResponseStream();
            using (Stream output = new FileStream(Path.Combine(System.IO.Path.GetTempPath(), "zip.zip"), FileMode.Create, FileAccess.Write))
            {
                mm.CopyTo(output);
            }

            string Destination = string.Empty;

            // GetTempPath ends with a directory separator, so plain concatenation gives paths
            // inside the temp folder. Folders left by an earlier run are removed first, because
            // ZipFile.ExtractToDirectory throws when a file it would write already exists.
            string fold = System.IO.Path.GetTempPath() + "ETS";
            if (Directory.Exists(fold))
            {
                string[] folds = Directory.GetDirectories(fold);
                if (folds.Length > 0)
                {
                    string[] Dosyalar = Directory.GetFiles(folds[0]);
                    for (int i = 0; i < Dosyalar.Length; i++)
                    {
                        if (File.Exists(Dosyalar[i]))
                            File.Delete(Dosyalar[i]);
                    }
                    Directory.Delete(folds[0]);

                }
                Directory.Delete(fold);
            }
            if (File.Exists(System.IO.Path.GetTempPath() + "zip.zip"))
            {
                // The archive must hold a top folder containing at least one subfolder with the
                // XML. The first subfolder is renamed TEMP, so the cleanup in xmlOku can find it
                // under a fixed name.
                System.IO.Compression.ZipFile.ExtractToDirectory(System.IO.Path.GetTempPath() + "zip.zip", System.IO.Path.GetTempPath());
                string[] XMLFoldName = Directory.GetDirectories(System.IO.Path.GetTempPath() + "ETS");
                if (Directory.Exists(System.IO.Path.GetTempPath() + "TEMP"))
                    Directory.Delete(System.IO.Path.GetTempPath() + "TEMP", true);
                Directory.Move(XMLFoldName[0], System.IO.Path.GetTempPath() + "TEMP");
                XMLFoldName[0] = System.IO.Path.GetTempPath() + "TEMP";
                if (XMLFoldName.Count() > 0)
                {
                    string[] Dosyalar = Directory.GetFiles(XMLFoldName[0]);
                    // Any POLICELER.xml from an earlier run is deleted first, because File.Move
                    // throws when the target exists. Only the first file in the folder is used.
                    if (File.Exists(System.IO.Path.GetTempPath() + "POLICELER.xml"))
                        File.Delete(System.IO.Path.GetTempPath() + "POLICELER.xml");
                    File.Move(Dosyalar[0], System.IO.Path.GetTempPath() + "POLICELER.xml");
                    Dosyalar[0] = System.IO.Path.GetTempPath() + "POLICELER.xml";
                    Destination = Dosyalar[0];
                }
            }

            return Destination;
        }
        /// <summary>
        /// Parses the report at dosyaYolu. Every police element inside policeler is one entry, and
        /// every sigortaliEkBilgiler block inside it becomes one PoliceSurrogate. Each one is built
        /// from its policeBilgileri child plus the police element's taxes, payment plan, vehicle
        /// data, parties and exchange rates. Each record must pass the kontrol check first. A
        /// failure inside one record is counted in IsHatali and the loop moves on. A failure to
        /// load the file is logged rather than thrown.
        /// </summary>
        public void xmlOku(string dosyaYolu)
        {
            try
            {
                XDocument doc = XDocument.Load(dosyaYolu);
                // The query is deferred: Count() below enumerates it once and the foreach
                // enumerates it again. Each police element is paired with its installment, tax,
                // rate, card and summary elements, each collected from anywhere beneath it.
                var Tum = from c in doc.Descendants("policeler")
                          from d in c.Descendants("police")
                          select new
                          {
                              dongu = d,

                              Taksit = from t in d.Descendants("odemeplan")
                                       from e in t.Descendants("taksitlendirilmis")
                                       select new
                                       {
                                           // Installments are read from the whole odemeplan, once
                                           // for each taksitlendirilmis element found in it. An
                                           // odemeplan without such an element contributes no
                                           // installments.
                                           Taksitler = from tt in t.Descendants("taksitler")
                                                       from taksit in tt.Descendants("taksit")
                                                       select new
                                                       {
                                                           taksit
                                                       }
                                       },

                              Vergiler = from v in d.Descendants("vergiler")    // tüm vergiler 
                                         from vergi in v.Descendants("vergi")
                                         select new
                                         {
                                             vergi
                                         },
                              Kurlar = from k in d.Descendants("kurlar")       // tüm kurlar
                                       from kur in k.Descendants("kur")
                                       select new
                                       {
                                           kur
                                       },

                              SanalPOS = from s in d.Descendants("sanalPOS")
                                         from kart in s.Descendants("kart")
                                         select new
                                         {
                                             kart
                                         },

                              HesapOzeti = from h in d.Descendants("hesapOzeti")
                                           from oz in h.Descendants("ozet")
                                           select new
                                           {
                                               oz
                                           },


                          };

                // IsOkunan counts police elements, not sigortaliEkBilgiler blocks, so it can
                // differ from the sum of IsTransfer, IsKayitli and IsHatali.
                IsOkunan += Tum.Count();
                barDurum.Durum++;

                foreach (var c in Tum)
                {
                    foreach (var d in c.dongu.Descendants("sigortaliEkBilgiler"))
                    {
                        try
                        {

                            var policeBilgileri = d;
                            // A missing policeBilgileri element, or a missing one of its three
                            // children, throws a NullReferenceException here. The catch at the end
                            // of the block counts that as a failed record.
                            bool kayitli = kontrol.Count(kayit => kayit.PoliceNo == policeBilgileri.Element("policeBilgileri").Element("policeNumarasi").Value
                            && kayit.ZeyilNo == policeBilgileri.Element("policeBilgileri").Element("zeyilNo").Value
                            && kayit.DovizTipi == policeBilgileri.Element("policeBilgileri").Element("policeDisDovizCinsi").Value) > 0;
                            // & binds tighter than |, so this reads as (not kayitli and not
                            // isKosullu) or (kayitli and isKosullu). The record is therefore built
                            // exactly when kayitli equals isKosullu.
                            if (!kayitli & !isKosullu | kayitli & isKosullu)
                            {
                                TransferLibrary.ServicePolice.PoliceSurrogate polSurrogate = new TransferLibrary.ServicePolice.PoliceSurrogate();
                                // The dates are read as text shaped YYYY-MM-DD. Substring(8,2),
                                // (5,2) and (0,4) reorder this into DD.MM.YYYY, which
                                // DateTime.Parse then reads with the current culture. A value
                                // shorter than ten characters throws, and the whole record fails.
                                polSurrogate.TanzimTarihi = DateTime.Parse(policeBilgileri.Element("policeBilgileri").Element("tanzimTarih").Value.Substring(8, 2) + '.' + policeBilgileri.Element("policeBilgileri").Element("tanzimTarih").Value.Substring(5, 2) + '.' + policeBilgileri.Element("policeBilgileri").Element("tanzimTarih").Value.Substring(0, 4));
                                polSurrogate.BaslangicTarihi = DateTime.Parse(policeBilgileri.Element("policeBilgileri").Element("policeBaslangic").Value.Substring(8, 2) + '.' + policeBilgileri.Element("policeBilgileri").Element("policeBaslangic").Value.Substring(5, 2) + '.' + policeBilgileri.Element("policeBilgileri").Element("policeBaslangic").Value.Substring(0, 4));
                                polSurrogate.BitisTarihi = DateTime.Parse(policeBilgileri.Element("policeBilgileri").Element("policeBitis").Value.Substring(8, 2) + '.' + policeBilgileri.Element("policeBilgileri").Element("policeBitis").Value.Substring(5, 2) + '.' + policeBilgileri.Element("policeBilgileri").Element("policeBitis").Value.Substring(0, 4));
                                polSurrogate.UrunKodu = policeBilgileri.Element("policeBilgileri").Element("urunKodu").Value;
                                polSurrogate.PoliceNo = policeBilgileri.Element("policeBilgileri").Element("policeNumarasi").Value;
                                polSurrogate.ZeyilNo = policeBilgileri.Element("policeBilgileri").Element("zeyilNo").Value;
                                polSurrogate.ZeyilKodu = policeBilgileri.Element("policeBilgileri").Element("zeyilKodu").Value;
                                polSurrogate.YenilemeNo = policeBilgileri.Element("policeBilgileri").Element("yenilemeNo").Value;
                                polSurrogate.DaskPoliceNo = policeBilgileri.Element("policeBilgileri").Element("daskHesaplamaKodu").Value;
                                polSurrogate.OncekiPoliceNo = policeBilgileri.Element("policeBilgileri").Element("beyanOncekiPoliceNumarasi").Value;
                                polSurrogate.SirketAdi = SirketAdi;
                                // Fixed company code. The same literal is also used for ZeyilTipi
                                // lookups, log entries, collections and claims.
                                polSurrogate.SirketKodu = "0020";
                                polSurrogate.AcenteNo = policeBilgileri.Element("policeBilgileri").Element("acenteKodu").Value;
                                polSurrogate.SirketID = SirketSifre;
                                // Amounts in the XML use a dot as the decimal mark. The dot is
                                // swapped for a comma and Convert.ToDecimal applies the current
                                // culture, so 12.50 becomes 12,50 and reads as 12.5 only where the
                                // comma is the decimal separator.
                                polSurrogate.NetPrim = Convert.ToDecimal(policeBilgileri.Element("policeBilgileri").Element("netPrimi").Value.Replace('.', ','));
                                polSurrogate.BrutPrim = Convert.ToDecimal(policeBilgileri.Element("policeBilgileri").Element("brutPrimi").Value.Replace('.', ','));
                                polSurrogate.Komisyon = Convert.ToDecimal(policeBilgileri.Element("policeBilgileri").Element("komisyonOrani").Value.Replace('.', ','));
                                polSurrogate.NetPrimTL = Convert.ToDecimal(policeBilgileri.Element("policeBilgileri").Element("netPrimiTL").Value.Replace('.', ','));
                                polSurrogate.BrutPrimTL = Convert.ToDecimal(policeBilgileri.Element("policeBilgileri").Element("brutPrimiTL").Value.Replace('.', ','));
                                polSurrogate.KomisyonTL = Convert.ToDecimal(policeBilgileri.Element("policeBilgileri").Element("komisyonuTL").Value.Replace('.', ','));
                                polSurrogate.DKomisyon = decimal.Zero;
                                polSurrogate.DovizTipi = policeBilgileri.Element("policeBilgileri").Element("policeDisDovizCinsi").Value;

                                // Taxes are summed by teminatKodu into three pairs of amount and
                                // TL fields, plus YSV for the text code listed last; other codes
                                // are ignored. They come from the whole police element, so every
                                // sigortaliEkBilgiler block of the same police receives the same
                                // totals. Each vergi is parsed in its own try, so one bad entry
                                // drops only itself.
                                try
                                {
                                    foreach (var e in c.Vergiler)
                                    {
                                        // Wraps the single element in an array, so each pass of
                                        // this loop handles exactly one vergi.
                                        foreach (var i in new[] { e.vergi })
                                        {

                                            try
                                            {
                                                if (i.Element("teminatKodu").Value == "003")
                                                {
                                                    polSurrogate.GiderVergisi += Convert.ToDecimal(i.Element("vergiTutari").Value.Replace('.', ','));
                                                    polSurrogate.GiderVergisiTL += Convert.ToDecimal(i.Element("vergiTLKarsiligi").Value.Replace('.', ','));
                                                }
                                                else if (i.Element("teminatKodu").Value == "002")
                                                {
                                                    polSurrogate.GuvenceHesapPayi += Convert.ToDecimal(i.Element("vergiTutari").Value.Replace('.', ','));
                                                    polSurrogate.GuvenceHesapPayiTL += Convert.ToDecimal(i.Element("vergiTLKarsiligi").Value.Replace('.', ','));
                                                }
                                                else if (i.Element("teminatKodu").Value == "001")
                                                {
                                                    polSurrogate.TrafikGelistirmeFonu += Convert.ToDecimal(i.Element("vergiTutari").Value.Replace('.', ','));
                                                    polSurrogate.TrafikGelistirmeFonuTL += Convert.ToDecimal(i.Element("vergiTLKarsiligi").Value.Replace('.', ','));
                                                }
                                                else if (i.Element("teminatKodu").Value == "GARAJ SIGORTASI")
                                                {
                                                    polSurrogate.YSV += Convert.ToDecimal(i.Element("vergiTutari").Value.Replace('.', ','));
                                                    polSurrogate.YSVTL += Convert.ToDecimal(i.Element("vergiTLKarsiligi").Value.Replace('.', ','));
                                                }

                                            }
                                            catch
                                            { }
                                        }
                                    }
                                }
                                catch
                                { }
                                // When the new record's flag is false, it becomes true if a
                                // sanalPOS under an odemeplan holds any kart. Each sanalPOS
                                // overwrites the flag, so the last one decides. Otherwise the
                                // instance-wide SanalPos value is used.
                                if (polSurrogate.SanalPos == false)
                                {
                                    try
                                    {
                                        foreach (var f in c.dongu.Descendants("odemeplan"))
                                        {
                                            foreach (var i in f.Descendants("sanalPOS"))
                                            {
                                                polSurrogate.SanalPos = i.Descendants("kart").Count() > 0;

                                            }
                                        }
                                    }
                                    catch
                                    { }
                                }
                                else
                                    polSurrogate.SanalPos = SanalPos;
                                // The payment form follows the card flag: 1 for card payments, 0
                                // otherwise.
                                polSurrogate.TahsilatSekli = polSurrogate.SanalPos ? 1 : 0;
                                // Plaka starts empty, so the padding step further down runs only
                                // when an arac entry supplied a plate.
                                polSurrogate.Plaka = String.Empty;
                                //arac bilgileri

                                try
                                {
                                    // Vehicle and property details come from arac elements under
                                    // riskBilgiler, keyed by their kod attribute. Unknown keys are
                                    // ignored, and a later entry with the same key overwrites an
                                    // earlier one. Any exception in this block, such as an arac
                                    // without a kod attribute, abandons the rest of it, including
                                    // the usage-code conversion at its end.
                                    foreach (var g in c.dongu.DescendantsAndSelf("police"))
                                    {
                                        foreach (var d1 in g.Descendants("riskBilgiler"))
                                        {
                                            foreach (var i in d1.Descendants("arac"))
                                            {
                                                switch (i.Attribute("kod").Value)
                                                {
                                                    case "200000011":
                                                        polSurrogate.Plaka = i.Value;
                                                        break;
                                                    case "200000014":
                                                        polSurrogate.AracMotorNo = i.Value;
                                                        break;
                                                    case "200000016":
                                                        polSurrogate.AracSasiNo = i.Value;
                                                        break;
                                                    case "200000004":
                                                        polSurrogate.TrafikTescilTarihi = i.Value == null ? String.Empty : i.Value;
                                                        break;
                                                    case "200000005":
                                                        polSurrogate.AracYolcuSayisi = i.Value;
                                                        break;
                                                    case "400000003":
                                                        polSurrogate.Ada = i.Value;
                                                        break;
                                                    case "200000007":
                                                        polSurrogate.Pafta = i.Value;
                                                        break;
                                                    case "400000002":
                                                        polSurrogate.Parsel = i.Value;
                                                        break;
                                                    case "200000009":
                                                        polSurrogate.TescilBelge = i.Value;
                                                        break;
                                                    case "MUHAYYER YENILEME NO":
                                                        polSurrogate.OncekiYenilemeNo = i.Value;
                                                        break;
                                                    case "MUHAYYER POLICE NO":
                                                        polSurrogate.OncekiPoliceNo = i.Value;
                                                        break;
                                                    case "BIRINCIL TRAFIK ACENTE KODU":
                                                        polSurrogate.OncekiAcenteKodu = i.Value;
                                                        break;
                                                }
                                            }

                                        }

                                        // Special conditions are matched on their aciklama text.
                                        // The two parking labels fall through to the KASKO TIPI
                                        // case, so whichever of these three comes last sets
                                        // AracKullanimTarzi from its kod.
                                        foreach (var d2 in g.Descendants("ozelSartlar"))
                                        {
                                            foreach (var i in d2.Descendants("ozelSart"))
                                            {
                                                var Kat = i.Element("aciklama").Value;
                                                switch (Kat)
                                                {

                                                        case "KAPALI PARK ETME YERI/GECE":

                                                        case "KAPALI PARK ETME YERI/GUNDUZ":

                                                        case "KASKO TIPI":
                                                                polSurrogate.AracKullanimTarzi = i.Element("kod").Value;
                                                            break;
                                                        case "KABUL EDILEN KASKO DEGERI":
                                                            polSurrogate.AracMarkasi = i.Element("aciklama").Value;
                                                            polSurrogate.AracKodu = i.Element("kod").Value;
                                                            break;
                                                        case "MARKA TIPI":
                                                            // Appends the part of aciklama before its first
                                                            // space to AracKodu. With no space, IndexOf returns
                                                            // -1, Substring throws, and the rest of the block is
                                                            // skipped.
                                                            polSurrogate.AracKodu += i.Element("aciklama").Value.Substring(0, i.Element("aciklama").Value.IndexOf(" "));
                                                            polSurrogate.AracMarkaTipi = i.Element("aciklama").Value;
                                                            break;
                                                        case "URETIM TARIHI":
                                                        // Both production labels write the same field, so
                                                        // the one that appears later wins.
                                                        case "URETIM YILI":

                                                                polSurrogate.AracModelYili = i.Element("aciklama").Value == null ? String.Empty : i.Element("aciklama").Value;
                                                            break;
                                                        case "MOTORSUZ ARAC KATEGORISI":

                                                            polSurrogate.ToplatKat = i.Element("kod").Value;
                                                            break;
                                                        case "YÜKSÜZ ARAÇ KATEGORİSİ":

                                                            polSurrogate.KKullanimSekli = i.Element("kod").Value;
                                                            break;
                                                        case "BINADA KULLANILAN YER BOYUTU":
                                                            polSurrogate.InsaaYili = i.Element("kod").Value;
                                                            break;
                                                        case "DAMGALAMA YAPILAN YER YUZ OLCUMU":
                                                            // A non-numeric kod leaves YuzOlcumu unchanged
                                                            // instead of aborting the block.
                                                            try
                                                            {
                                                                polSurrogate.YuzOlcumu = int.Parse(i.Element("kod").Value);
                                                            }
                                                            catch
                                                            { }
                                                            break;
                                                        case "ONCEKI SIRKET KODU":
                                                            polSurrogate.OncekiSirketKodu = i.Element("kod").Value;
                                                            break;


                                                }


                                            }
                                        }
                                    }
                                    // Converts the raw kod into a TipKod name. Codes unknown to
                                    // kullanimTarziCevir become an empty string.
                                    if (polSurrogate.AracKullanimTarzi != null)
                                        polSurrogate.AracKullanimTarzi = kullanimTarziCevir(polSurrogate.AracKullanimTarzi);
                                }
                                catch { }
                                // Adjusts the leading digits of the plate by looking only at its
                                // first two characters. If exactly one of them is a digit, a zero
                                // is prefixed, so 6ABC12 becomes 06ABC12, while 34ABC12 is left
                                // unchanged.
                                if (!String.IsNullOrEmpty(polSurrogate.Plaka))
                                {
                                    try
                                    {
                                        string numeric = String.Empty;

                                        // A plate shorter than two characters makes Substring
                                        // throw; the catch then leaves the plate as it was.
                                        var kont = polSurrogate.Plaka.Substring(0, 2);
                                        foreach (var item in kont)
                                        {
                                            if (Char.IsDigit(item))
                                                numeric += item;
                                        }
                                        if (numeric.Length == 1)
                                        {
                                            polSurrogate.Plaka = "0" + polSurrogate.Plaka;
                                        }
                                        else if (numeric.Length == 3)
                                        {
                                            polSurrogate.Plaka = polSurrogate.Plaka.Substring(1);
                                        }

                                    }
                                    catch
                                    { }
                                }
                                // Removes spaces from the registration text, then splits it into
                                // letters and digits, so AB 123456 gives tescilKod AB and tescilNo
                                // 123456. Any other characters are dropped.
                                if (!String.IsNullOrEmpty(polSurrogate.TescilBelge))
                                {
                                    foreach (char harf in polSurrogate.TescilBelge.Replace(" ", String.Empty).ToCharArray())
                                    {
                                        if (Char.IsLetter(harf))
                                            polSurrogate.tescilKod += harf.ToString();
                                        if (Char.IsDigit(harf))
                                            polSurrogate.tescilNo += harf.ToString();
                                    }
                                }
                                // KayitTarihi, Ay and Yil all come from the issue date, so a
                                // record is filed under the month it was issued.
                                polSurrogate.KayitTarihi = polSurrogate.TanzimTarihi;
                                polSurrogate.Ay = polSurrogate.TanzimTarihi.Month;
                                polSurrogate.Yil = polSurrogate.TanzimTarihi.Year;
                                //sigortali bilgileri


                                foreach (var item1 in c.dongu.Descendants("taraflar"))
                                {
                                    foreach (var d1 in item1.Descendants("taraf"))
                                    {
                                        if (d1.Element("rol").Value == "SIGORTALI")
                                        {
                                            var sigortaliVeren = d1.Element("ad").Value.Trim();
                                            // The name is split at its last space: for X Y Z the
                                            // surname is Z and the first name is X Y. A name
                                            // without a space goes whole into the first name, with
                                            // an empty surname.
                                            int bosluk = sigortaliVeren.LastIndexOf(' ');
                                            polSurrogate.SigortaliSoyadi = bosluk < 0 ? String.Empty : sigortaliVeren.Substring(bosluk, sigortaliVeren.Length - bosluk).Trim();
                                            polSurrogate.SigortaliAdi = bosluk < 0 ? sigortaliVeren : sigortaliVeren.Substring(0, bosluk);
                                            polSurrogate.SigortaliAdres = d1.Element("adres").Value;
                                            // A turu value of T sets isTC. The identity type is
                                            // chosen by length alone: 11 characters gives
                                            // TcKimlik, and any other length gives VergiNo.
                                            polSurrogate.isTC = d1.Element("turu").Value == "T";
                                            polSurrogate.TCVergiNo = d1.Element("kimlikNo").Value;
                                            polSurrogate.SKimlikTipi = (int)(polSurrogate.TCVergiNo.Length == 11 ? ServicePolice.KimlikTipi.TcKimlik : ServicePolice.KimlikTipi.VergiNo);
                                            try
                                            {
                                                // The address is split on single spaces and read
                                                // from the end. The second-to-last word becomes the
                                                // province and the third-to-last the district, so
                                                // for an address ending in D P X, the province is P
                                                // and the district is D. With fewer than three words
                                                // the index goes negative; the exception is
                                                // swallowed and both fields stay unset.
                                                var adresBilgisi = d1.Element("adres").Value.Split(' ');
                                                polSurrogate.SigortaliIlAdi = adresBilgisi[adresBilgisi.Count() - 2];
                                                polSurrogate.SigortaliIlceAdi = adresBilgisi[adresBilgisi.Count() - 3];
                                            }
                                            catch
                                            { }
                                        }
                                        // Parsed the same way as the insured party, but stored in
                                        // the policyholder fields.
                                        if (d1.Element("rol").Value == "SIGORTAETTIREN")
                                        {
                                            var sigortaliAlan = d1.Element("ad").Value.Trim();
                                            int bosluk = sigortaliAlan.LastIndexOf(' ');
                                            polSurrogate.SigortaEttirenSoyadi = bosluk < 0 ? String.Empty : sigortaliAlan.Substring(bosluk, sigortaliAlan.Length - bosluk).Trim();
                                            polSurrogate.SigortaEttirenAdi = bosluk < 0 ? sigortaliAlan : sigortaliAlan.Substring(0, bosluk);
                                            polSurrogate.SigortaEttirenAdresi = d1.Element("adres").Value;
                                            polSurrogate.SigortaEttirenisTC = d1.Element("turu").Value == "T";
                                            polSurrogate.SigortaEttirenTCVergi = d1.Element("kimlikNo").Value;
                                            polSurrogate.SEKimlikTipi = (int)(polSurrogate.SigortaEttirenTCVergi.Length == 11 ? ServicePolice.KimlikTipi.TcKimlik : ServicePolice.KimlikTipi.VergiNo);
                                            try
                                            {
                                                var adresBilgisi = d1.Element("adres").Value.Split(' ');
                                                polSurrogate.SigortaEttirenIlAdi = adresBilgisi[adresBilgisi.Count() - 2];
                                                polSurrogate.SigortaEttirenIlceAdi = adresBilgisi[adresBilgisi.Count() - 3];
                                            }
                                            catch
                                            { }

                                        }
                                    }
                                }
                                // The risk location is copied from the insured party's address
                                // rather than read separately.
                                polSurrogate.RizikoIl = polSurrogate.SigortaliIlAdi;
                                polSurrogate.RizikoIlce = polSurrogate.SigortaliIlceAdi;
                                polSurrogate.RizikoAdres = polSurrogate.SigortaliAdres;
                                //taksitler
                                polSurrogate.Taksit = new List<TransferLibrary.ServicePolice.TaksitlerSurregate>();
                                // Installments are numbered from 1 across all payment plans of the
                                // police element, in document order.
                                int i1 = 1;
                                // A zero gross premium gets an empty installment list.
                                if (polSurrogate.BrutPrim != decimal.Zero)
                                {
                                    foreach (var item1 in c.Taksit)
                                    {
                                        foreach (var item2 in item1.Taksitler)
                                        {
                                            var Taksit = new TransferLibrary.ServicePolice.TaksitlerSurregate();
                                            Taksit.TaksitNo = i1;
                                            // Uses the same YYYY-MM-DD to DD.MM.YYYY reordering as
                                            // the policy dates.
                                            Taksit.Tarih = Convert.ToDateTime(item2.taksit.Element("tarih").Value.Substring(8, 2) + '.' + item2.taksit.Element("tarih").Value.Substring(5, 2) + '.' + item2.taksit.Element("tarih").Value.Substring(0, 4));
                                            Taksit.Tutar = Convert.ToDecimal(item2.taksit.Element("tutar").Value.Replace('.', ','));
                                            // When the policy premium is negative, positive
                                            // installment amounts are negated to match its sign,
                                            // so 250 becomes -250. Amounts that are already
                                            // negative stay as they are.
                                            if (polSurrogate.BrutPrim < decimal.Zero & Taksit.Tutar > decimal.Zero)
                                                Taksit.Tutar *= -1;
                                            Taksit.OdenenTutar = decimal.Zero;
                                            Taksit.AlinanTutar = decimal.Zero;
                                            Taksit.SanalPos = polSurrogate.SanalPos;
                                            Taksit.isPolice = false;
                                            Taksit.isSirket = true;
                                            polSurrogate.Taksit.Add(Taksit);
                                            i1++;
                                        }
                                    }
                                }
                                //branslar
                                try
                                {
                                    // The branch is the first Branslar entry whose Kodlari
                                    // contains the product code. Without a match only BransNo is
                                    // set, to 19, and Brans stays unset.
                                    var Brans = Branslar.branslar.Find(p => p.Kodlari.Contains(polSurrogate.UrunKodu));
                                    if (Brans != null)
                                    {
                                        polSurrogate.Brans = Brans.BransAdi;
                                        polSurrogate.BransNo = Brans.BransNo;
                                    }
                                    else
                                        polSurrogate.BransNo = 19;
                                }
                                catch { }
                                // Active unless the gross premium is negative; the endorsement
                                // lookup below may override this.
                                polSurrogate.isAktif = polSurrogate.BrutPrim >= decimal.Zero;

                                try
                                {
                                    // An empty endorsement code becomes 0. Any other code is
                                    // passed with the company code to ZeyilTipi.Zeyil. Its first
                                    // element replaces the code (0 when null), and its second
                                    // element, when present, must parse as a bool and sets
                                    // isAktif.
                                    if (polSurrogate.ZeyilKodu == string.Empty)
                                        polSurrogate.ZeyilKodu = "0";
                                    if (polSurrogate.ZeyilKodu != "0" && polSurrogate.ZeyilKodu != null)
                                    {
                                        var Zeyil = ZeyilTipi.Zeyil(polSurrogate.ZeyilKodu, "0020");
                                        polSurrogate.ZeyilKodu = Zeyil[0] == null ? "0" : Zeyil[0].ToString();
                                        if (Zeyil[1] != null)
                                            polSurrogate.isAktif = bool.Parse(Zeyil[1].ToString());
                                    }
                                }
                                catch
                                { }
                                //kurlar
                                try
                                {

                                    // Only the first rate that parses is kept, because later ones
                                    // are tried only while Kur is still 0. If none parses, Kur
                                    // falls back to 1.
                                    foreach (var item3 in c.Kurlar)
                                    {
                                        foreach (var item4 in new[] { item3.kur })
                                        {
                                            try
                                            {
                                                if (polSurrogate.Kur == 0)
                                                    polSurrogate.Kur = float.Parse(String.Format("{0:0.00000}", item4.Element("kur").Value.Replace('.', ',')));
                                            }
                                            catch (Exception)
                                            { }
                                        }
                                    }
                                }
                                catch
                                { }
                                if (polSurrogate.Kur == 0)
                                    polSurrogate.Kur = 1;
                                polSurrogate.isPolice = false;
                                // SigortaliUnvan is rebuilt from the split name, so a single-word
                                // name ends up with a trailing space.
                                polSurrogate.SigortaliUnvan = polSurrogate.SigortaliAdi + " " + polSurrogate.SigortaliSoyadi;
                                polSurrogate.DisAcente = isDisAcente;
                                policeListesi.Add(polSurrogate);
                                // A queued record bumps barDurum here and again just below, so
                                // progress advances twice for it and once for a skipped or failed
                                // record.
                                IsTransfer++;
                                barDurum.Durum++;
                            }
                            else IsKayitli++;
                            barDurum.Durum++;
                        }
                        catch
                        {
                            IsHatali++;
                            barDurum.Durum++;
                        }
                    }
                }
                // Downloaded files are removed only when transferAl produced them; a
                // caller-supplied Dosya is left in place. These deletes depend on the layout
                // transferAl created, and Directory.Delete throws when TEMP is missing, which the
                // outer catch logs.
                if (Dosya == String.Empty)
                {
                    File.Delete(dosyaYolu);
                    File.Delete(System.IO.Path.GetTempPath() + "zip.zip");
                    Directory.Delete(System.IO.Path.GetTempPath() + "TEMP", true);
                }
            }
            catch (Exception ex)
            {
                logEkle("XML OKUMA HATASI : " + ex.Message, String.Empty);
            }
        }
        /// <summary>
        /// Logs the counts, then sends all of policeListesi to the pool in one HavuzEkleSPAsync
        /// call. The method returns at once; the outcome is handled in havuzEkleSPCompleted when
        /// the call completes.
        /// </summary>
        private void havuzaEkle()
        {
            logEkle(IsOkunan + " ADET VERİ OKUNDU." + IsTransfer + " ADET KAYIT TRANSFERE HAZIRLANDI.", String.Empty);

            PoliceServiceClient client = new ServicePolice.PoliceServiceClient("BasicHttpBinding_IPoliceService", epPolice);
            client.HavuzEkleSPCompleted += havuzEkleSPCompleted;
            client.HavuzEkleSPAsync(perKullanici, perSifre, policeListesi);
        }
        private void havuzEkleSPCompleted(object sender, TransferLibrary.ServicePolice.HavuzEkleSPCompletedEventArgs e)
        {

            try
            {
                // Reading Result rethrows any error from the asynchronous call, which is then
                // logged. If any entries were saved (isPolice true), their count is added to
                // IsKaydedilen. Only when none were saved is the count of unsaved entries logged,
                // with the portal list page as its description.
                var cv = e.Result;
                if (cv.Count() > 0)
                {
                    if (cv.Where(c => c.isPolice == true).Count() > 0)
                    {
                        IsKaydedilen += cv.Where(c => c.isPolice == true).Count();
                        barDurum.Durum++;
                        logEkle(IsOkunan + " Adet Veri Okundu. " + IsKaydedilen + " Adet Kayıt Yapıldı.", String.Empty);
                    }
                    else if (cv.Where(c => c.isPolice == false).Count() > 0)
                        logEkle(IsKaydedilen + " Adet Veri Okundu. " + cv.Where(c => c.isPolice == false).Count() + " Hatalı Poliçe Yüklendi.", "https://portal.insurer.example/portal/pages/produce#!/policelist");
                }
            }
            catch (Exception ex)
            {
                logEkle(ex.Message, String.Empty);
            }
        }
        /// <summary>
        /// Builds one transfer log entry tagged with the company code and SirketAdi, and sends it
        /// through a new service client without waiting. A failed log call is therefore never
        /// reported here.
        /// </summary>
        private void logEkle(string KayitLog, string Description)
        {
            TransferLibrary.ServicePolice.PoliceLogSurregate Log = new TransferLibrary.ServicePolice.PoliceLogSurregate();
            Log.TabloAdi = "0020";
            Log.FormAdi = SirketAdi;
            Log.IslemTarihi = DateTime.Now;
            Log.LogIslemTipiNo = ServicePolice.PoliceLogIslemTipi.Transfer;
            Log.LogAciklama = KayitLog;
            Log.LogTanim = Description;
            Log.PerID = PerID;
            PoliceServiceClient client = new PoliceServiceClient("BasicHttpBinding_IPoliceService", epPolice);
            client.PoliceLogEkleAsync(perKullanici, perSifre, Log);
        }
        /// <summary>
        /// Parses the value of a Set-Cookie header into kukiler. WebHeaderCollection joins several
        /// Set-Cookie headers with commas, so the text is split on commas. Pieces starting with a
        /// space, such as the remainder of an Expires date, are skipped. For a piece like SID=abc;
        /// Path=/ the name is SID and the value is abc.
        /// </summary>
        private void cookieEkle(string Cookies, string Domain)
        {
            try
            {
                foreach (string Cook in Cookies.Split(','))
                {
                    if (Cook.Substring(0, 1) != " ")
                    {
                        CookieBilgisi myCookie = new CookieBilgisi();
                        int indis = Cook.IndexOf("=");
                        myCookie.Name = Cook.Substring(0, indis);
                        // A piece without a semicolon gives -1 here and therefore a negative
                        // length. Substring then throws, and the catch abandons the remaining
                        // pieces.
                        int Indis2 = Cook.IndexOf(";");
                        myCookie.Value = Cook.Substring(indis + 1, Indis2 - indis - 1);

                        // A cookie already known by name gets its value replaced, even when the
                        // new value is empty. A new name is added only when its value is non-empty
                        // and fewer than 8 cookies are stored.
                        var Cok = kukiler.Where(c => c.Name == myCookie.Name).FirstOrDefault();
                        if (Cok != null)
                        {
                            Cok.Path = "/";
                            Cok.Value = myCookie.Value;
                            Cok.Domain = Domain;
                        }
                        else
                        {
                            if (myCookie.Value != string.Empty & kukiler.Count < 8)
                            {
                                myCookie.Path = "/";
                                myCookie.Domain = Domain;
                                myCookie.Expires = DateTime.Now.AddYears(1);

                                kukiler.Add(myCookie);
                            }
                        }
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// First login step: a plain GET of the portal index to collect the initial session
        /// cookies. It also sets TLS 1.2 and the certificate callback on ServicePointManager, which
        /// applies to every later connection in the process. A failure is reported through log and
        /// dur rather than thrown.
        /// </summary>
        public void login1()
        {
            string url = @"https://portal.insurer.example/servis/portal/index";
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(
            sertifikaDogrula
            );

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var Proxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    Proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = Proxy;
            }
            request.Method = "GET";
            request.Accept = "text/html, application/xhtml+xml, */*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            request.Host = "portal.insurer.example";
            request.Headers.Add("Accept-Encoding", "gzip,deflate");
            try
            {
                System.Net.WebResponse res = request.GetResponse();
                // The body is read and discarded; only the response headers are used.
                new StreamReader(res.GetResponseStream()).ReadToEnd();
                string Header = res.Headers.ToString() + System.Environment.NewLine + System.Environment.NewLine;
                // Only the first Set-Cookie line in the header text is matched. The lazy .+? stops
                // at the first carriage return, so the match covers a single header line.
                Regex regex = new Regex(@"Set-Cookie:.+?\r", RegexOptions.IgnoreCase);
                Match m = regex.Match(Header);
                if (m.Value != String.Empty)
                {
                    // Cuts off the header name, leaving only the cookie list for cookieEkle.
                    var setCook = m.Value.Substring("Set-Cookie: ".Length);
                    cookieEkle(setCook, request.Host);
                }
            }
            catch (Exception ex)
            {
                log = "LOGIN1 HATASI :" + ex.Message;
                dur = true;
            }
        }
        /// <summary>
        /// Second login step: loads the index again with the collected cookies plus a fixed
        /// session-flag cookie. It then reads the login form's hidden _flowExecutionKey, _eventId
        /// and CSRFToken values into the shared fields, URL-encoded so login3 can place them in its
        /// form body as they are. A missing hidden field makes SelectSingleNode return null, which
        /// throws and is reported through log and dur.
        /// </summary>
        public void login2()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(
            sertifikaDogrula
            );
            kukiler.Add(new CookieBilgisi() { Name = "etsSession", Value = "true" });
            CookieContainer cookieContainer = new CookieContainer();
            foreach (var Kuki in kukiler)
            {
                // Each stored cookie is added for the root path under the index URI, whatever
                // Domain cookieEkle recorded. The container is rebuilt from kukiler for every
                // request, so only kukiler carries cookies from one step to the next.
                cookieContainer.Add(new System.Uri(@"https://portal.insurer.example/servis/portal/index"), new Cookie(Kuki.Name, Kuki.Value, "/"));
            }
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(@"https://portal.insurer.example/servis/portal/index");
            {
                if (isProxy || Degiskenler.isProxySifreKullan)
                {
                    var Proxy = new WebProxy(proxy, true);
                    if (Degiskenler.isProxySifreKullan)
                        Proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                    request.Proxy = Proxy;
                }
                request.Method = "GET";
                request.CookieContainer = cookieContainer;
                request.Accept = "text/html, application/xhtml+xml, */*";
                request.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
                request.Host = "portal.insurer.example";
                request.Headers.Add("Accept-Encoding", "gzip,deflate");
                try
                {

                    System.Net.WebResponse res = request.GetResponse();
                    StreamReader SRR = new StreamReader(res.GetResponseStream());
                    string html = SRR.ReadToEnd();
                    string Header = res.Headers.ToString() + System.Environment.NewLine + System.Environment.NewLine;
                    Regex regex = new Regex(@"Set-Cookie:.+?\r", RegexOptions.IgnoreCase);
                    Match m = regex.Match(Header);
                    if (m.Value != String.Empty)
                    {
                        var setCook = m.Value.Substring("Set-Cookie: ".Length);
                        cookieEkle(setCook, request.Host);
                    }

                    HtmlDocument doc = new HtmlDocument(); //HtmlAgilityPak.Dll
                    doc.LoadHtml(html);
                    flowExecutionKey = System.Web.HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode("//input[@name='_flowExecutionKey']").GetAttributeValue("value", string.Empty));
                    eventId = System.Web.HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode("//input[@id='_eventId']").GetAttributeValue("value", string.Empty));
                    csrfToken = System.Web.HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode("//input[@name='CSRFToken']").GetAttributeValue("value", string.Empty));
                }
                catch (Exception ex)
                {
                    log = "LOGIN2 HATASI :" + ex.Message;
                    dur = true;
                }
            }
        }
        /// <summary>
        /// Third login step: posts the login form with the hidden tokens and the URL-encoded
        /// credentials. Redirects are turned off so that cookies set on the first response, even a
        /// redirect, reach cookieEkle. Unlike login1 and login2, this step does not catch network
        /// errors, so they reach the caller.
        /// </summary>
        public void login3()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(
            sertifikaDogrula
            );
            CookieContainer cookieContainer = new CookieContainer();
            foreach (var Kuki in kukiler)
            {
                cookieContainer.Add(new System.Uri(@"https://portal.insurer.example/servis/portal/index"), new Cookie(Kuki.Name, Kuki.Value, "/"));
            }
            kullaniciAdi = HttpUtility.UrlEncode(kullaniciAdi);
            string payload = "sifre=" + flowExecutionKey + "&_eventId=" + eventId + "&CSRFToken=" + csrfToken + "&lang=tr&uyeNo=&kullaniciAdi=" + kullaniciAdi + "&parola=" + HttpUtility.UrlEncode(sifre) + "&btnGiris=";
            byte[] data = UTF8Encoding.UTF8.GetBytes(payload);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(@"https://portal.insurer.example/servis/portal/index");
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var Proxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    Proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = Proxy;
            }
            request.AllowAutoRedirect = false;
            request.Method = "POST";
            request.ContentLength = data.Length;
            request.CookieContainer = cookieContainer;
            request.Referer = "https://portal.insurer.example/servis/portal/index";
            request.Accept = "text/html, application/xhtml+xml, */*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            request.ContentType = "application/x-www-form-urlencoded";
            request.Host = "portal.insurer.example";
            request.Headers.Add("Accept-Encoding", "gzip, deflate, br");
            request.Headers.Add("Origin", "https://portal.insurer.example");
            request.Headers.Add("Accept-Language", "tr-TR,tr;q=0.9,en-US;q=0.8,en;q=0.7");
            var c= request.Headers;
            Stream dataStream = request.GetRequestStream();
            dataStream.Write(data, 0, data.Length);
            dataStream.Close();


            HttpWebResponse res = (HttpWebResponse)request.GetResponse();
          


            StreamReader SRR = new StreamReader(res.GetResponseStream());
            string html = SRR.ReadToEnd();

            try
            {
                // The text error_page in the returned HTML is taken as a rejected login. The
                // message goes into log and dur is set, but the method still goes on to store any
                // cookies.
                if (html.IndexOf("error_page") > 1)
                {
                    log = "Kullanıcı adı, Şifre  veya Uyeno hatalı, sisteme giriş yapılamadı";
                    dur = true;
                }
            }
            catch { }
            string Hdr = res.Headers.ToString() + System.Environment.NewLine + System.Environment.NewLine;
            Regex regex = new Regex(@"Set-Cookie:.+?\r", RegexOptions.IgnoreCase);
            Match m = regex.Match(Hdr);
            if (m.Value != String.Empty)
            {
                var setCook = m.Value.Substring("Set-Cookie: ".Length);
                cookieEkle(setCook, request.Host);
            }
        }
        /// <summary>
        /// Opens the production page with the session cookies and stores its hidden tokens raw,
        /// without URL encoding. There is no try block, so a failed request or a missing field
        /// throws to the caller.
        /// </summary>
        public void login4()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(
            sertifikaDogrula
            );
            CookieContainer cookieContainer = new CookieContainer();
            foreach (var Kuki in kukiler)
            {
                cookieContainer.Add(new System.Uri(@"https://portal.insurer.example/servis/portal/index"), new Cookie(Kuki.Name, Kuki.Value, "/"));
            }
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(@"https://portal.insurer.example/portal/pages/produce");
            {
                if (isProxy || Degiskenler.isProxySifreKullan)
                {
                    var Proxy = new WebProxy(proxy, true);
                    if (Degiskenler.isProxySifreKullan)
                        Proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                    request.Proxy = Proxy;
                }
                request.Method = "GET";
                request.CookieContainer = cookieContainer;
                request.Referer = "https://portal.insurer.example/servis/portal/index";
                request.Accept = "text/html, application/xhtml+xml, */*";
                request.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
                request.Host = "portal.insurer.example";
                request.Headers.Add("Accept-Encoding", "gzip,deflate");
                {
                    System.Net.WebResponse res = request.GetResponse();
                    StreamReader SRR = new StreamReader(res.GetResponseStream());
                    string html = SRR.ReadToEnd();

                    HtmlDocument doc = new HtmlDocument(); //HtmlAgilityPak.Dll
                    doc.LoadHtml(html);
                    flowExecutionKey = doc.DocumentNode.SelectSingleNode("//input[@name='_flowExecutionKey']").GetAttributeValue("value", string.Empty);
                    eventId = doc.DocumentNode.SelectSingleNode("//input[@id='_eventId']").GetAttributeValue("value", string.Empty);
                    csrfToken = doc.DocumentNode.SelectSingleNode("//input[@name='CSRFToken']").GetAttributeValue("value", string.Empty);

                }
            }
        }
        /// <summary>
        /// Posts a JSON-shaped body to the production page with a form content type. The body
        /// carries the current _flowExecutionKey and CSRFToken along with a fixed customDetails
        /// event. The response is read and dropped, so this step changes no field of the object.
        /// </summary>
        public void login5()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(
            sertifikaDogrula
            );

            CookieContainer cookieContainer = new CookieContainer();
            foreach (var Kuki in kukiler)
            {
                cookieContainer.Add(new System.Uri(@"https://portal.insurer.example/servis/portal/index"), new Cookie(Kuki.Name, Kuki.Value, "/"));
            }
            {
                string mess = "{\"proposalno\":\"\",\"_flowExecutionKey\":\"" + flowExecutionKey + "\",\"_eventId\":\"customDetails\",\"branchId\":\"\",\"tcknvkn\":\"\",\"proposalReferenceNo\":\"\",\"ozelSart\":\"false\",\"CSRFToken\":\"" + csrfToken + "\"}";
                string payload = mess;
                byte[] data = UTF8Encoding.UTF8.GetBytes(payload);

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(@"https://portal.insurer.example/portal/pages/produce");
                if (isProxy || Degiskenler.isProxySifreKullan)
                {
                    var Proxy = new WebProxy(proxy, true);
                    if (Degiskenler.isProxySifreKullan)
                        Proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                    request.Proxy = Proxy;
                }
                request.AllowAutoRedirect = false;
                request.Method = "POST";
                request.ContentLength = data.Length;
                request.CookieContainer = cookieContainer;
                request.Referer = "https://portal.insurer.example/portal/pages/produce";
                request.Accept = "text/html, application/xhtml+xml, */*";
                request.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
                request.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";
                request.Host = "portal.insurer.example";
                request.Headers.Add("Accept-Encoding", "gzip,deflate");
                request.Headers.Add("Origin", "https://portal.insurer.example");
                var c = request.Headers;

                Stream dataStream = request.GetRequestStream();
                dataStream.Write(data, 0, data.Length);
                dataStream.Close();
                System.Net.WebResponse res = request.GetResponse();
                StreamReader SRR = new StreamReader(res.GetResponseStream());
                string html = SRR.ReadToEnd();
            }
        }
        /// <summary>
        /// Loads the main menu page and replaces the shared tokens with its hidden values, stored
        /// raw. Errors are not caught here.
        /// </summary>
        public void mainPage()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(
            sertifikaDogrula
            );
            CookieContainer cookieContainer = new CookieContainer();
            foreach (var Kuki in kukiler)
            {
                cookieContainer.Add(new System.Uri(@"https://portal.insurer.example/servis/portal/index"), new Cookie(Kuki.Name, Kuki.Value, "/"));
            }
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(@"https://portal.insurer.example/app/alt/all.jsp");
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var Proxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    Proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = Proxy;
            }
            request.Method = "GET";
            request.CookieContainer = cookieContainer;
            request.Referer = "https://portal.insurer.example/portal/index.jsp";
            request.Accept = "text/html, application/xhtml+xml, */*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            request.Host = "portal.insurer.example";
            request.Headers.Add("Accept-Encoding", "gzip,deflate");
            {
                System.Net.WebResponse res = request.GetResponse();
                StreamReader SRR = new StreamReader(res.GetResponseStream());
                string html = SRR.ReadToEnd();

                HtmlDocument doc = new HtmlDocument(); //HtmlAgilityPak.Dll
                doc.LoadHtml(html);

                flowExecutionKey = doc.DocumentNode.SelectSingleNode("//input[@name='_flowExecutionKey']").GetAttributeValue("value", string.Empty);
                eventId = doc.DocumentNode.SelectSingleNode("//input[@id='_eventId']").GetAttributeValue("value", string.Empty);
                csrfToken = doc.DocumentNode.SelectSingleNode("//input[@name='CSRFToken']").GetAttributeValue("value", string.Empty);

            }
        }
        /// <summary>
        /// Opens the policy view page, merges any new cookies, and stores its hidden tokens
        /// URL-encoded for the search post in policeArama. All errors are swallowed, leaving the
        /// previous tokens in place.
        /// </summary>
        public void policeGoruntuleme()                                                //POLİÇE GÖRÜNTÜLE
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(
            sertifikaDogrula
            );
            CookieContainer cookieContainer = new CookieContainer();
            foreach (var Kuki in kukiler)
            {
                cookieContainer.Add(new System.Uri(@"https://portal.insurer.example/servis/portal/index"), new Cookie(Kuki.Name, Kuki.Value, "/"));
            }
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(@"https://portal.insurer.example/app/alt/polgor.jsp");
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var Proxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    Proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = Proxy;
            }
            request.Method = "GET";
            request.CookieContainer = cookieContainer;
            request.Accept = "text/html, application/xhtml+xml, */*";

            request.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            request.Host = "portal.insurer.example";
            request.Headers.Add("Accept-Encoding", "gzip,deflate");
            request.Referer = @"https://portal.insurer.example/app/alt/all.jsp";
            try
            {
                System.Net.WebResponse res = request.GetResponse();
                StreamReader SRR = new StreamReader(res.GetResponseStream());
                string html = SRR.ReadToEnd();
                string Header = res.Headers.ToString() + System.Environment.NewLine + System.Environment.NewLine;
                Regex regex = new Regex(@"Set-Cookie:.+?\r", RegexOptions.IgnoreCase);
                Match m = regex.Match(Header);
                if (m.Value != String.Empty)
                {
                    var setCook = m.Value.Substring("Set-Cookie: ".Length);
                    cookieEkle(setCook, request.Host);
                }
                HtmlDocument doc = new HtmlDocument(); //HtmlAgilityPak.Dll
                doc.LoadHtml(html);

                flowExecutionKey = System.Web.HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode("//input[@name='_flowExecutionKey']").GetAttributeValue("value", string.Empty));
                eventId = System.Web.HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode("//input[@id='_eventId']").GetAttributeValue("value", string.Empty));
                csrfToken = System.Web.HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode("//input[@name='CSRFToken']").GetAttributeValue("value", string.Empty));
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Searches for one policy on the view page and extracts its registration text. The earlier
        /// results are cleared first, so a policy whose page lacks the text ends with empty values.
        /// </summary>
        public void policeArama(string policeNo, string zeyilNo)                         // POLİÇE ARAMA
        {
            tescilKodu = string.Empty;
            tescilNumarasi = string.Empty;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(
            sertifikaDogrula
            );
            CookieContainer cookieContainer = new CookieContainer();
            foreach (var Kuki in kukiler)
            {
                cookieContainer.Add(new System.Uri(@"https://portal.insurer.example/servis/portal/index"), new Cookie(Kuki.Name, Kuki.Value, "/"));
            }
            {
                kullaniciAdi = System.Web.HttpUtility.UrlEncode(kullaniciAdi);
                // policeNo is inserted into the body without encoding.
                string payload = "_eventId=this&branchId=0&uyeNo=" + flowExecutionKey + "&_eventId=" + eventId + "&CSRFToken=" + csrfToken + "&_eventId=devamet&policeNo=" + policeNo + "&zeyilNo=0";
                byte[] data = UTF8Encoding.UTF8.GetBytes(payload);

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(@"https://portal.insurer.example/app/alt/polgor.jsp");
                if (isProxy || Degiskenler.isProxySifreKullan)
                {
                    var Proxy = new WebProxy(proxy, true);
                    if (Degiskenler.isProxySifreKullan)
                        Proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                    request.Proxy = Proxy;
                }
                request.AllowAutoRedirect = false;
                request.Method = "POST";
                request.ContentLength = data.Length;
                request.CookieContainer = cookieContainer;
                request.Referer = @"https://portal.insurer.example/app/alt/polgor.jsp";
                request.Accept = "text/html, application/xhtml+xml, */*";
                request.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
                request.ContentType = "application/x-www-form-urlencoded";
                request.Host = "portal.insurer.example";
                request.Headers.Add("Accept-Encoding", "gzip,deflate");
                var c = request.Headers;

                Stream dataStream = request.GetRequestStream();
                dataStream.Write(data, 0, data.Length);
                dataStream.Close();
                System.Net.WebResponse res = request.GetResponse();
                StreamReader SRR = new StreamReader(res.GetResponseStream());
                string html = SRR.ReadToEnd();

                HtmlDocument doc = new HtmlDocument(); //HtmlAgilityPak.Dll
                doc.LoadHtml(html);
                try
                {
                    // The registration text is found by position. After the first MERKEZ, the code
                    // finds the next " : ", skips 7 characters from where it starts, and reads up
                    // to the next '<'. If MERKEZ is absent, IndexOf is called with start -1 and
                    // throws, so both values stay empty. Text of five characters or fewer is
                    // ignored.
                    var ind = html.IndexOf("MERKEZ");

                    int i1 = html.IndexOf(" : ", ind) + 7;
                    int i2 = html.IndexOf("<", i1);
                    var tescil = html.Substring(i1, i2 - i1);
                    if (!string.IsNullOrEmpty(tescil) && tescil.Length > 5)
                    {
                        // Uses the same letter and digit split as xmlOku, so AB 123456 gives AB
                        // and 123456.
                        foreach (char harf in tescil.Replace(" ", String.Empty).ToCharArray())
                        {
                            if (Char.IsLetter(harf))
                                tescilKodu += harf.ToString();
                            if (Char.IsDigit(harf))
                                tescilNumarasi += harf.ToString();
                        }
                    }
                }
                catch  { }



            }
        }




        /// <summary>
        /// Downloads one policy PDF into the temp folder as Police_&lt;no&gt;_&lt;zeyil&gt;.pdf,
        /// reads it back into memory, and appends an attachment built from seciliPolice to ekler.
        /// The file stays on disk, and its path is stored in Dokuman and Aciklama. Any failure is
        /// swallowed, so a policy without a PDF simply gets no attachment.
        /// </summary>
        public void pdfAl(string policeNo, string zeyilNo)                             //PDF AL
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(
            sertifikaDogrula
            );

            CookieContainer cookieContainer = new CookieContainer();
            foreach (var Kuki in kukiler)
            {
                cookieContainer.Add(new System.Uri(@"https://portal.insurer.example/servis/portal/index"), new Cookie(Kuki.Name, Kuki.Value, "/"));
            }
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(@"https://portal.insurer.example/rest/report/policepdf?num=" + policeNo + "&zeyil=" + zeyilNo);
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var Proxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    Proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = Proxy;
            }
            request.Method = "GET";
            request.CookieContainer = cookieContainer;
            request.Accept = "application/pdf, application/x-ms-application, image/jpeg, application/xaml+xml, image/gif, image/pjpeg, application/x-ms-xbap, application/msword, */*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            request.Host = "portal.insurer.example";
            request.Headers.Add("Accept-Encoding", "gzip,deflate");
            request.Referer = "https://portal.insurer.example/app/alt/polgor.jsp";
            {
                Stream httpWebStream;
                try
                {
                    httpWebStream = request.GetResponse().GetResponseStream();    //PDF responsy dosyaya yaz.
                    StreamReader SRR = new StreamReader(httpWebStream);
                    var pdLoc = System.IO.Path.GetTempPath() + @"\Police_" + policeNo + "_" + zeyilNo + ".pdf";
                    CopyStreamFile(httpWebStream, pdLoc);
                    seciliPolice.Dokuman = pdLoc;
                    var Ek = new TransferLibrary.ServicePolice.PoliceEklerSurregate();
                    Ek.PoliceID = seciliPolice.PolId;
                    Ek.Aciklama = pdLoc;
                    Ek.PoliceNo = seciliPolice.PoliceNo;
                    Ek.ZeyilNo = seciliPolice.ZeyilNo;
                    Ek.MusID = seciliPolice.MusID;
                    FileStream fs = new FileStream(pdLoc, FileMode.Open, FileAccess.Read);
                    BinaryReader br1 = new BinaryReader(fs);

                    var PdfByte = br1.ReadBytes((int)fs.Length);
                    br1.Close();
                    fs.Close();
                    Ek.Dosya = PdfByte;
                    Ek.DosyaAdi = Path.GetFileName(pdLoc);
                    Ek.DosyaUzanti = Path.GetExtension(pdLoc);
                    ekler.Add(Ek);
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Runs the full login sequence and opens the policy view page once, then downloads the PDF
        /// of each item in police. The returned flag is true when any item in police is active. An
        /// exception that escapes a step aborts the whole run, leaving only the status set.
        /// </summary>
        public bool pdftransfer()
        {
            bool hatali = false;
            try
            {
                login1();
                barDurum.Durum++;
                login2();
                barDurum.Durum++;
                login3();
                barDurum.Durum++;
                login4();
                login5();
                mainPage();
                policeGoruntuleme();

                foreach (var item in police)
                {
                    // pdfAl reads its attachment data from seciliPolice, so this field has to be
                    // set before the call.
                    seciliPolice = item;
                    policeArama(item.PoliceNo, item.ZeyilNo);
                    pdfAl(item.PoliceNo, item.ZeyilNo);
                }
                hatali = police.Count(c => c.isAktif == true) > 0;
            }
            catch (Exception ex)
            {
                log = Durum.Log(5);
                barDurum.Durum++;
            }
            return hatali;
        }
        /// <summary>
        /// Copies the rest of the stream into a new or truncated file at destPath; the source
        /// stream is left open.
        /// </summary>
        public void CopyStreamFile(Stream stream, string destPath)
        {
            using (var fileStream = new FileStream(destPath, FileMode.Create, FileAccess.Write))
            {
                stream.CopyTo(fileStream);
            }
        }
        /// <summary>
        /// Collection transfer: logs in, opens the collection page to refresh the tokens, posts the
        /// date range and parses the rows into tahsilat, then saves them in batches. The list is
        /// returned while the batch calls may still be running.
        /// </summary>
        public List<TransferLibrary.ServicePolice.TahsilatHavuzuSurregate> tahsilattransfer()
        {
            try
            {
                login1();
                barDurum.Durum++;
                login2();
                barDurum.Durum++;
                login3();
                barDurum.Durum++;
                mainPage();
                tahsilatGoruntuleme();
                tahsilatListesi();
                barDurum.Durum++;
                if (tahsilat.Count > 0)
                    tahsilatKaydet();
                else if (IsOkunan > 0)
                    logEkle(IsOkunan + " Adet KAYIT Okundu.", String.Empty);
            }
            catch (Exception ex)
            {
                log = Durum.Log(5);
                barDurum.Durum++;
            }

            return tahsilat;
        }
        /// <summary>
        /// Sends tahsilat to the service in slices of 100, one asynchronous call per slice, without
        /// waiting for any of them.
        /// </summary>
        private void tahsilatKaydet()
        {
            logEkle(IsOkunan + " Adet Okundu. " + IsTransfer + " Adet KAYIT TRANSFERE HAZIRLANDI.", String.Empty);
            // islemAdet1 ends as the row count divided by 100, rounded up, and the loop runs from
            // 0 through that value. For 250 rows it is 3, so i takes 0 to 3 and Skip/Take sends
            // rows 0-99, 100-199, 200-249 and then an empty list.
            var islemAdet = tahsilat.Count / 100;


            var islemAdet1 = islemAdet;
            if ((islemAdet1 * 100) >= tahsilat.Count())
                islemAdet = islemAdet1;
            else
            {
                islemAdet1 = islemAdet + 1;
                islemAdet = islemAdet1;
            }

            var KacDefa = islemAdet1;
            for (int i = 0; i <= KacDefa; i++)
            {
                PoliceServiceClient client = new ServicePolice.PoliceServiceClient("BasicHttpBinding_IPoliceService", epPolice);
                client.TahsilatHavuzuKaydetCompleted += tahsilatKaydetCompleted;
                client.TahsilatHavuzuKaydetAsync(perKullanici, perSifre, tahsilat.Skip(100 * i).Take(100).ToList(), TahsilatEsitle);
            }
        }
        /// <summary>
        /// Completion handler with an empty body; neither the results nor the errors of the save
        /// calls are examined.
        /// </summary>
        private void tahsilatKaydetCompleted(object sender, TransferLibrary.ServicePolice.TahsilatHavuzuKaydetCompletedEventArgs e)
        {
        }
        /// <summary>
        /// Opens the collection page and stores its hidden tokens URL-encoded for tahsilatListesi.
        /// Failures are swallowed and the old tokens remain.
        /// </summary>
        public void tahsilatGoruntuleme()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(
            sertifikaDogrula
            );
            CookieContainer cookieContainer = new CookieContainer();
            foreach (var Kuki in kukiler)
            {
                cookieContainer.Add(new System.Uri(@"https://portal.insurer.example/servis/portal/index"), new Cookie(Kuki.Name, Kuki.Value, "/"));
            }
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(@"https://portal.insurer.example/app/alt/tahglr.jsp");
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var Proxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    Proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = Proxy;
            }
            request.Method = "GET";
            request.CookieContainer = cookieContainer;
            request.Accept = "text/html, application/xhtml+xml, */*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            request.Host = "portal.insurer.example";
            request.Headers.Add("Accept-Encoding", "gzip,deflate");
            request.Referer = @"https://portal.insurer.example/app/alt/all.jsp";
            {
                try
                {
                    System.Net.WebResponse res = request.GetResponse();
                    StreamReader SRR = new StreamReader(res.GetResponseStream());
                    string html = SRR.ReadToEnd();
                    HtmlDocument doc = new HtmlDocument(); //HtmlAgilityPak.Dll
                    doc.LoadHtml(html);

                    flowExecutionKey = System.Web.HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode("//input[@name='_flowExecutionKey']").GetAttributeValue("value", string.Empty));
                    eventId = System.Web.HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode("//input[@id='_eventId']").GetAttributeValue("value", string.Empty));
                    csrfToken = System.Web.HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode("//input[@name='CSRFToken']").GetAttributeValue("value", string.Empty));

                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Posts the date range to the collection page and turns each table row into a
        /// TahsilatHavuzuSurregate. A row whose first cell reads Kayıt Bulunamadı! is skipped. A
        /// row that fails to parse is dropped without being counted.
        /// </summary>
        public void tahsilatListesi()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(
            sertifikaDogrula
            );
            CookieContainer cookieContainer = new CookieContainer();
            foreach (var Kuki in kukiler)
            {
                cookieContainer.Add(new System.Uri(@"https://portal.insurer.example/servis/portal/index"), new Cookie(Kuki.Name, Kuki.Value, "/"));
            }
            {
                // baslangicTarihi and bitisTarihi are inserted without encoding.
                string payload = "_eventId=this&branchId=0&uyeNo=" + flowExecutionKey + "&_eventId=" + eventId + "&CSRFToken=" + csrfToken + "&baslangic=" + baslangicTarihi + "&bitis=" + bitisTarihi + "&_eventId=devamet";


                byte[] data = UTF8Encoding.UTF8.GetBytes(payload);

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(@"https://portal.insurer.example/app/alt/tahglr.jsp");
                if (isProxy || Degiskenler.isProxySifreKullan)
                {
                    var Proxy = new WebProxy(proxy, true);
                    if (Degiskenler.isProxySifreKullan)
                        Proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                    request.Proxy = Proxy;
                }
                request.AllowAutoRedirect = false;
                request.Method = "POST";
                request.ContentLength = data.Length;
                request.CookieContainer = cookieContainer;
                request.Referer = @"https://portal.insurer.example/app/alt/tahglr.jsp";
                request.Accept = "application/pdf, application/x-ms-application, image/jpeg, application/xaml+xml, image/gif, image/pjpeg, application/x-ms-xbap, application/msword, */*";
                request.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
                request.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";
                request.Host = "portal.insurer.example";
                request.Headers.Add("Accept-Encoding", "gzip,deflate");
                request.Headers.Add("Cookie: ");
                request.Headers.Add("Authorization", "Basic");
                var c = request.Headers;

                Stream dataStream = request.GetRequestStream();
                dataStream.Write(data, 0, data.Length);
                dataStream.Close();
                System.Net.WebResponse res = request.GetResponse();
                StreamReader SRR = new StreamReader(res.GetResponseStream());
                string html = SRR.ReadToEnd();
                HtmlDocument doc = new HtmlDocument();
                doc.LoadHtml(html);

                // An XPath starting with // searches the whole document even when run from a node,
                // so rows of class 'y2 pol2' are collected from anywhere in the page. If the
                // section is missing, or no row matches, a null is dereferenced and the exception
                // reaches tahsilattransfer.
                foreach (HtmlNode node in doc.DocumentNode.SelectSingleNode("//section[@id='info']").SelectNodes("//tr[@class='y2 pol2']"))
                {
                    try
                    {
                        HtmlNodeCollection hdNodes = node.SelectNodes(".//td[@class='trad']");
                        if (hdNodes[0].InnerText != "Kayıt Bulunamadı!")
                        {
                            var THS = new TransferLibrary.ServicePolice.TahsilatHavuzuSurregate();
                            THS.UrunKodu = string.Empty;
                            THS.PoliceNo = hdNodes[0].InnerText;
                            // Only the first character of a longer endorsement cell is kept.
                            THS.ZeyilNo = hdNodes[1].InnerText.Length == 1 ? hdNodes[1].InnerText : hdNodes[1].InnerText.Substring(0, 1);
                            THS.YenilemeNo = "0";
                            // Cell 10 supplies the issue, due and transaction dates alike.
                            THS.TanzimTarihi = DateTime.Parse(hdNodes[10].InnerText);
                            THS.VadeTarihi = DateTime.Parse(hdNodes[10].InnerText);
                            THS.AcenteID = 0;
                            THS.AcenteNo = hdNodes[2].InnerText;
                            THS.SirketKodu = "0020";
                            THS.SirketAdi = "ETS";
                            THS.SirketID = SirketSifre;
                            // Amounts arrive with dots as thousands separators, which are removed
                            // before conversion. So 1.250,00 becomes 1250,00 and reads as 1250
                            // under a culture whose decimal mark is a comma.
                            THS.BrutPrim = Convert.ToDecimal(hdNodes[3].InnerText.Replace(".", String.Empty));
                            THS.IslemNo = String.Empty;
                            THS.IslemTarihi = DateTime.Parse(hdNodes[10].InnerText);
                            THS.Tutar = Convert.ToDecimal(hdNodes[8].InnerText.Replace(".", String.Empty));
                            // A positive premium is typed 0; zero or a negative premium is typed
                            // 1.
                            THS.IslemTipi = THS.BrutPrim > 0 ? 0 : 1;
                            THS.KartNo = hdNodes[6].InnerText;
                            THS.KartSahibi = hdNodes[5].InnerText;
                            THS.BransNo = 19;
                            THS.PoliceID = 0;
                            THS.PerID = 0;
                            THS.MusID = 0;
                            THS.CariID = 0;
                            THS.KartSK = String.Empty;
                            THS.KartGV = String.Empty;
                            THS.SanalPos = true;
                            THS.isAktif = true;
                            tahsilat.Add(THS);
                        }
                    }
                    catch (Exception)
                    { }
                }
            }

        }

        /// <summary>
        /// Claim transfer: full login, then the claims page for fresh tokens, then the search post
        /// that fills hasarListesi, then batched saving. Every exception is swallowed, so the
        /// caller only sees the claims collected before a failure.
        /// </summary>
        public List<TransferLibrary.ServicePolice.HasarSurregate> hasarAl()
        {
            try
            {
                login1();
                barDurum.Durum++;
                login2();
                barDurum.Durum++;
                login3();
                barDurum.Durum++;
                login4();
                barDurum.Durum++;
                login5();
                barDurum.Durum++;
                mainPage();
                barDurum.Durum++;
                HasarDosyalarim();
                barDurum.Durum++;
                HasarGoruntule();
                barDurum.Durum++;
                if (hasarListesi.Count > 0)
                    hasarKaydet();
                else if (IsOkunan > 0)
                    logEkle(IsOkunan + " Adet KAYIT Okundu.", String.Empty);
            }
            catch
            {

            }

            return hasarListesi;
        }
        /// <summary>
        /// Uses the same 100-row slicing as tahsilatKaydet, but pauses 500 ms before each
        /// asynchronous call, which blocks the calling thread for the whole sequence.
        /// </summary>
        void hasarKaydet()
        {
            logEkle(IsOkunan + " Adet Okundu. " + IsTransfer + " Adet KAYIT TRANSFERE HAZIRLANDI.", String.Empty);
            var islemAdet = hasarListesi.Count / 100;


            var islemAdet1 = islemAdet;
            if ((islemAdet1 * 100) >= hasarListesi.Count())
                islemAdet = islemAdet1;
            else
            {
                islemAdet1 = islemAdet + 1;
                islemAdet = islemAdet1;
            }

            var KacDefa = islemAdet1;
            for (int i = 0; i <= KacDefa; i++)

            {
                Thread.Sleep(500);
                PoliceServiceClient client = new ServicePolice.PoliceServiceClient("BasicHttpBinding_IPoliceService", epPolice);
                client.HasarEkleCompleted += hasar_Completed;
                client.HasarEkleAsync(perKullanici, perSifre, hasarListesi.Skip(100 * i).Take(100).ToList());
            }
        }
        /// <summary>
        /// Reading e.Result rethrows an error from the call so it can be logged; a successful
        /// result is not used.
        /// </summary>
        private void hasar_Completed(object sender, TransferLibrary.ServicePolice.HasarEkleCompletedEventArgs e)
        {
            try
            {
                var cv = e.Result;
            }
            catch (Exception ex)
            {
                logEkle(ex.Message, String.Empty);
            }
        }
        /// <summary>
        /// Opens the claims page and stores its hidden tokens URL-encoded for HasarGoruntule.
        /// Errors are not caught here; they end hasarAl.
        /// </summary>
        public void HasarDosyalarim()                                    //Hasar Alma
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(
            sertifikaDogrula
            );
            CookieContainer cookieContainer = new CookieContainer();
            foreach (var Kuki in kukiler) //kuki set etme
            {
                cookieContainer.Add(new System.Uri(@"https://portal.insurer.example/servis/portal/index"), new Cookie(Kuki.Name, Kuki.Value, "/"));
            }
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(@"https://portal.insurer.example/app/alt/tazmglr.jsp");
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var Proxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    Proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = Proxy;
            }
            request.Method = "GET";
            request.CookieContainer = cookieContainer;
            request.Host = "portal.insurer.example";
            request.Headers.Add("Accept-Encoding", "gzip,deflate");
            request.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
            request.Accept = "application/pdf, application/x-ms-application, image/jpeg, application/xaml+xml, image/gif, image/pjpeg, application/x-ms-xbap, application/msword, */*";

            request.Referer = "https://portal.insurer.example/app/alt/all.jsp";
            {
                System.Net.WebResponse res = request.GetResponse();
                StreamReader SRR0 = new StreamReader(res.GetResponseStream());
                string html = SRR0.ReadToEnd();

                HtmlDocument doc = new HtmlDocument();
                doc.LoadHtml(html);
                flowExecutionKey = System.Web.HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode("//input[@name='_flowExecutionKey']").GetAttributeValue("value", string.Empty));
                eventId = System.Web.HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode("//input[@id='_eventId']").GetAttributeValue("value", string.Empty));
                csrfToken = System.Web.HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode("//input[@name='CSRFToken']").GetAttributeValue("value", string.Empty));

            }
        }
        /// <summary>
        /// Posts the claim search for the date range and parses the result table into hasarListesi.
        /// Every failure, including network errors, is swallowed, so a broken page yields fewer
        /// claims or none, with no message.
        /// </summary>
        private void HasarGoruntule()                                  //Hasar Görüntüleme
        {
            try
            {

                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(
                sertifikaDogrula
                );
                TransferLibrary.ServicePolice.HasarSurregate Hasar;

                CookieContainer cookieContainer = new CookieContainer();
                foreach (var Kuki in kukiler)
                {
                    cookieContainer.Add(new Uri(@"https://portal.insurer.example/servis/portal/index"), new Cookie(Kuki.Name, Kuki.Value, "/"));
                }
                // A nine-character start date gets a leading zero, turning a D.MM.YYYY value into
                // DD.MM.YYYY. This changes the shared field for later calls as well.
                if (baslangicTarihi.Length == 9)
                    baslangicTarihi = baslangicTarihi.Insert(0, "0");
                {
                    string payload = "_eventId=this&branchId=0&uyeNo=" + flowExecutionKey + "&_eventId=" + eventId + "&CSRFToken=" + csrfToken + "&baslangicTarihi=" + baslangicTarihi + "&bitisTarihi=" + bitisTarihi + "&hasargoruntule_her_yer=on#section-son";
                    byte[] data = UTF8Encoding.UTF8.GetBytes(payload);
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(@"https://portal.insurer.example/portal/pages/tazminatlarim");
                    if (isProxy || Degiskenler.isProxySifreKullan)
                    {
                        var Proxy = new WebProxy(proxy, true);
                        if (Degiskenler.isProxySifreKullan)
                            Proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                        request.Proxy = Proxy;
                    }
                    request.AllowAutoRedirect = false;
                    request.Method = "POST";
                    request.ContentLength = data.Length;
                    request.CookieContainer = cookieContainer;
                    request.Host = "portal.insurer.example";

                    request.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";
                    request.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";
                    request.Accept = "*/*";
                    request.Referer = "https://portal.insurer.example/app/alt/tazmglr.jsp";
                    request.Headers.Add("Accept-Encoding", "gzip,deflate");
                    request.Headers.Add("X-Requested-With", "XMLHttpRequest");
                    request.Headers.Add("Accept-Language", "tr-TR,tr;q=0.9,en-US;q=0.8,en;q=0.7");
                    
                   

                    Stream dataStream = request.GetRequestStream();
                    dataStream.Write(data, 0, data.Length);
                    dataStream.Close();
                    System.Net.WebResponse res = request.GetResponse();
                    StreamReader SRR = new StreamReader(res.GetResponseStream());
                    string html = SRR.ReadToEnd();
                    HtmlDocument doc = new HtmlDocument();
                    doc.LoadHtml(html);
                    try
                    {
                        // Every XPath step starts with //, so each one searches the whole
                        // document. The chained selections therefore return the same tbody nodes
                        // repeatedly, and Distinct keeps each one once. A null anywhere in the
                        // chain throws and ends parsing of the whole table.
                        foreach (HtmlNode hdNode in doc.DocumentNode.SelectNodes("//section[@id='section-son']").Cast<HtmlNode>().SelectMany(itm => itm.SelectNodes("//tr[@class='pol2']")).Cast<HtmlNode>().SelectMany(itm => itm.SelectSingleNode("//table[@id='dgRes']").SelectNodes("//tbody").Cast<HtmlNode>()).Distinct())
                        {
                            // Cells appear in a tbody's text separated by runs of eight spaces.
                            // Line breaks are removed first, then pieces are trimmed and empty
                            // ones dropped, so the number of values left decides which layout
                            // applies.
                            string[] innerText = hdNode.InnerText.Replace("\n", String.Empty).Replace("\r", String.Empty).Trim().Split(new String[] { "        " }, StringSplitOptions.RemoveEmptyEntries);

                            hamDegerler = new List<string>();
                            foreach (var text in innerText)
                            {
                                hamDegerler.Add(text.Trim());
                            }
                            degerler = new List<string>();
                            foreach (string str in hamDegerler)
                            {

                                if (str != String.Empty)
                                {
                                    degerler.Add(str);
                                }
                            }

                            Hasar = new TransferLibrary.ServicePolice.HasarSurregate();
                            // Eleven values: index 1 is the file number, 2 the policy, 3 the
                            // status with index 9 appended, 4 the branch, and 5 the name used for
                            // both the injured party and the insured. Indexes 7 and 8 are the
                            // outstanding and paid amounts, and 10 is the claim date. Indexes 0
                            // and 6 are not used.
                            if (degerler.Count == 11)
                            {
                                Hasar.DosyaNo = !string.IsNullOrEmpty(degerler[1]) ? degerler[1] : string.Empty;
                                Hasar.PoliceNo = !string.IsNullOrEmpty(degerler[2]) ? degerler[2] : string.Empty;
                                Hasar.DurumAdi = !string.IsNullOrEmpty(degerler[3]) ? degerler[3] : string.Empty;
                                if (degerler[9] != string.Empty)
                                {
                                    Hasar.DurumAdi += " "+ degerler[9] ;
                                }

                                Hasar.Brans = !string.IsNullOrEmpty(degerler[4]) ? degerler[4] : string.Empty;
                                // Only the motor branch sets BransNo, to 0; other branches leave
                                // it as the new surrogate has it.
                                if (Hasar.Brans.ToLower() == "motor")
                                    Hasar.BransNo = 0;
                                Hasar.MagdurAdi = Hasar.SigortaliAdi = !string.IsNullOrEmpty(degerler[5]) ? degerler[5] : string.Empty;
                                // Uses the same dot-to-comma swap as xmlOku before a
                                // culture-dependent decimal.Parse. A bad amount throws and stops
                                // the rest of the table; claims already added stay in the list.
                                Hasar.MuallakTutar = decimal.Parse(degerler[7].Replace('.', ','));
                                Hasar.OdenenTutar = decimal.Parse(degerler[8].Replace('.', ','));
                                Hasar.HasarTarihi = DateTime.Parse(degerler[10]);
                            }
                            else if (degerler.Count == 10)
                            {
                                Hasar.DosyaNo = !string.IsNullOrEmpty(degerler[1]) ? degerler[1] : string.Empty;
                                Hasar.PoliceNo = !string.IsNullOrEmpty(degerler[2]) ? degerler[2] : string.Empty;
                                Hasar.DurumAdi = !string.IsNullOrEmpty(degerler[3]) ? degerler[3] : string.Empty;


                                Hasar.Brans = !string.IsNullOrEmpty(degerler[4]) ? degerler[4] : string.Empty;
                                if (Hasar.Brans.ToLower() == "motor")
                                    Hasar.BransNo = 0;
                                Hasar.MagdurAdi = Hasar.SigortaliAdi = !string.IsNullOrEmpty(degerler[5]) ? degerler[5] : string.Empty;
                                Hasar.MuallakTutar = decimal.Parse(degerler[7].Replace('.', ','));
                                Hasar.OdenenTutar = decimal.Parse(degerler[8].Replace('.', ','));
                                Hasar.HasarTarihi = DateTime.Parse(degerler[9]);
                            }
                            else
                                continue;



                            Hasar.SirketKodu = "0020";
                            Hasar.SirketAdi = "ETS";
                            Hasar.SirketID = SirketSifre;

                            hasarListesi.Add(Hasar);
                        }
                    }
                    catch (Exception) { }

                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Uses the same login sequence as pdftransfer, then searches for every item in police and
        /// copies the registration letters and digits onto it. An error ends the loop silently,
        /// leaving the remaining items unchanged.
        /// </summary>
        public bool policeGoruntule()                                                //POLİÇE GÖRÜNTÜLE
        {
            bool hatali = false;
            try
            {
                login1();
                barDurum.Durum++;
                login2();
                barDurum.Durum++;
                login3();
                barDurum.Durum++;
                login4();
                login5();
                mainPage();
                policeGoruntuleme();

                foreach (var item in police)
                {
                    seciliPolice = item;
                    policeArama(item.PoliceNo, item.ZeyilNo);
                    // tescilKodu and tescilNumarasi are cleared at the start of each search, so an
                    // item whose page lacks the text gets empty values rather than the previous
                    // item's values.
                    item.tescilKod = tescilKodu;
                    item.tescilNo = tescilNumarasi;

                }
            }
            catch (Exception)
            {
            }
            return hatali;
        }

        public class kuki
        {
            public string isim { get; set; }
            public string deger { get; set; }
        }
    }
}
