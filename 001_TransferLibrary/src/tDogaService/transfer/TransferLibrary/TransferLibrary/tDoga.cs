/*
 * Scrapes policy data from an insurer's agency web portal over HTTP, turns it into service
 * surrogate objects and hands collected policies to a remote pool service. policeAraMenu5,
 * policeAraMenu6 and policeGoruntuleme build their URL or referer from jpe, which policeAraMenu4
 * fills from its search response. policeAraMenu6 downloads the policy PDF into the shared
 * attachment list ekler, and policeGoruntuleme parses the same form's hidden fields into a
 * PoliceSurrogate. Every request rebuilds its cookie container from kukiler, applies the shared
 * proxy settings and reads the current policy from aktifPolice. dogaTransfer is the batch path: it
 * either slices the date range into Limit-day windows for jqc or reads the file named by Klasor,
 * then pushes what collected in joz through havuzaAktar.
 */
using System;
using BeltaVik;
using System.Text;
using System.IO;
using System.Net;
using System.Collections.Generic;
using System.Web;

namespace TransferLibrary
{
    public partial class tDoga
    {
        #region Online

        /// <summary>
        /// Posts the policy search form for aktifPolice and returns the response body with
        /// non-breaking-space entities removed. When the result contains a description marker, it
        /// also stores the next relative link in jpe for the later calls.
        /// </summary>
        public string policeAraMenu4()
        {
            HttpWebRequest httpWeb;
            string data;

            // Values are concatenated without URL encoding. ToShortDateString follows the current
            // culture's short date pattern, so the posted date format depends on the machine's
            // culture.
            string post_data = "txtWhereClause=" + aktifPolice.PoliceNo + "&txtTekilUrun=" + jpg + "&MakbuzClmn=&MakbuzPrifixClmn=&POL_ACENTE_NO=" + aktifPolice.AcenteNo + "&POL_TIP=" + aktifPolice.UrunKodu + "&POL_TANZIM_TARIHI=" + aktifPolice.TanzimTarihi.ToShortDateString() + "&ZeyilNolar=&PoliceNoString=";
            // ContentLength is set from this byte array, not from the string length, because
            // non-ASCII characters take more than one byte in UTF-8.
            byte[] dataStream = Encoding.UTF8.GetBytes(post_data);

            httpWeb = (HttpWebRequest)WebRequest.Create("https://acente.dogasigorta.com/AcenteTrafikPoliceSorgu/policeResultJSP.do");
            CookieContainer cookieJar = new CookieContainer();




            // The session lives in kukiler, not in a shared container, so each request copies
            // every stored cookie into a fresh container scoped to the site root. Without this the
            // portal would see an anonymous request.
            foreach (BeltaVik.CookieBilgisi cookie in kukiler)
            {
                cookieJar.Add(new Uri("https://acente.dogasigorta.com"), new Cookie(cookie.Name, cookie.Value));
            }
            // A proxy is used when either flag is set, but credentials are attached only when the
            // password flag is on. Passing true to WebProxy makes local addresses bypass the
            // proxy.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                httpWeb.Proxy = myProxy;

            }
            httpWeb.Headers.Add("Cache-Control", "no-cache, no-store");
            httpWeb.Method = "POST";
            httpWeb.ContentLength = dataStream.Length;
            httpWeb.CookieContainer = cookieJar;
            httpWeb.Referer = "https://acente.dogasigorta.com/AcenteTrafikPoliceSorgu/policeResultJSP.do";
            httpWeb.Accept = "text/html, */*; q=0.01";
            httpWeb.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; rv:27.0) Gecko/20100101 Firefox/27.0";
            httpWeb.Host = "acente.dogasigorta.com";
            // Every encoding is given q=0 to ask for an uncompressed body. No automatic
            // decompression is configured, so the StreamReader below reads the raw bytes as text.
            httpWeb.Headers.Add("Accept-Encoding", "gzip;q=0, deflate;q=0, compress;q=0");
            httpWeb.ContentType = "application/x-www-form-urlencoded";

            // The whole body must be written and the request stream closed before GetResponse
            // sends the request. GetResponse throws a WebException on error status codes, and that
            // propagates to the caller.
            Stream st = httpWeb.GetRequestStream();
            st.Write(dataStream, 0, dataStream.Length);
            st.Close();
            WebResponse x = httpWeb.GetResponse();
            WebHeaderCollection headers = x.Headers;

            data = new StreamReader(x.GetResponseStream()).ReadToEnd().Replace("&nbsp;", string.Empty);
            // The link is extracted only when the marker appears after position 1. Example: if
            // "rp.do" starts at 100, StartPos is 108, EndPos is the next ">" after that, and jpe
            // receives the characters in between.
            if (data.IndexOf("description_tr") > 1)
            {
                int StartPos = data.IndexOf("rp.do") + 8;
                int EndPos = data.IndexOf(">", StartPos);
                jpe = data.Substring(StartPos, EndPos - StartPos);
            }
            return data;
        }
        /// <summary>
        /// Follows the relative link stored in jpe with a GET on the same session and returns the
        /// page decoded as Windows-1254.
        /// </summary>
        public string policeAraMenu5()
        {
            HttpWebRequest httpWeb = (HttpWebRequest)WebRequest.Create("https://acente.dogasigorta.com" + jpe);
            CookieContainer cookieJar = new CookieContainer();
            foreach (BeltaVik.CookieBilgisi cookie in kukiler)
            {
                cookieJar.Add(new Uri("https://acente.dogasigorta.com"), new Cookie(cookie.Name, cookie.Value));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                httpWeb.Proxy = myProxy;
            }
            // Redirects are not followed, so a redirect response is returned as-is and its body,
            // not the target page, becomes the result.
            httpWeb.AllowAutoRedirect = false;
            httpWeb.Method = "GET";
            httpWeb.CookieContainer = cookieJar;
            httpWeb.Referer = "https://acente.dogasigorta.com/AcenteTrafikPoliceSorgu/policeResultJSP.do";
            httpWeb.Accept = "text/html, */*; q=0.01";
            httpWeb.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; rv:27.0) Gecko/20100101 Firefox/27.0";
            httpWeb.Host = "acente.dogasigorta.com";
            httpWeb.Headers.Add("Accept-Encoding", "gzip;q=0, deflate;q=0, compress;q=0");
            WebResponse x = httpWeb.GetResponse();
            WebHeaderCollection headers = x.Headers;
            // Unlike the other requests, which rely on StreamReader's default UTF-8 handling, this
            // page is decoded with the Turkish Windows code page.
            string data = new StreamReader(x.GetResponseStream(), System.Text.Encoding.GetEncoding("WINDOWS-1254")).ReadToEnd();
            HtmlAgilityPack.HtmlDocument htmlDocument = new HtmlAgilityPack.HtmlDocument();
            htmlDocument.LoadHtml(data);
            return data;
        }
        /// <summary>
        /// Posts the policy document form, downloads the linked PDF into the temp folder and
        /// appends it as an attachment to ekler. Returns the form's HTML. It also sets the status
        /// text in log and the link in urunLinki.
        /// </summary>
        public string policeAraMenu6()
        {
            log = "Online Ek Var!";
            // The body is built the same way as in policeGoruntuleme, so both calls post identical
            // form data for the same aktifPolice and jpg.
            string post_data = "policeNo=" + aktifPolice.UrunKodu + "&policeAcenteNo=" + aktifPolice.AcenteNo + "&policeId=" + aktifPolice.PoliceNo + "&policeTanzimTarihi=" + jpg + "&NetPolice=11111111";
            byte[] dataStream = Encoding.UTF8.GetBytes(post_data);

            HttpWebRequest httpWeb = (HttpWebRequest)WebRequest.Create("https://acente.dogasigorta.com/skenderiye_mkitDosyaYukle.do");
            CookieContainer cookieJar = new CookieContainer();
            foreach (BeltaVik.CookieBilgisi cookie in kukiler)
            {
                cookieJar.Add(new Uri("https://acente.dogasigorta.com"), new Cookie(cookie.Name, cookie.Value));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                httpWeb.Proxy = myProxy;
            }
            httpWeb.Headers.Add("Cache-Control", "no-cache, no-store");
            httpWeb.Method = "POST";
            httpWeb.ContentLength = dataStream.Length;
            httpWeb.CookieContainer = cookieJar;
            // The referer is the page reached through jpe, so policeAraMenu4 must already have set
            // jpe.
            httpWeb.Referer = "https://acente.dogasigorta.com" + jpe;
            httpWeb.Accept = "text/html, */*; q=0.01";
            httpWeb.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; rv:27.0) Gecko/20100101 Firefox/27.0";
            httpWeb.Host = "acente.dogasigorta.com";
            httpWeb.Headers.Add("Accept-Encoding", "gzip;q=0, deflate;q=0, compress;q=0");
            httpWeb.ContentType = "application/x-www-form-urlencoded";

            Stream st = httpWeb.GetRequestStream();
            st.Write(dataStream, 0, dataStream.Length);
            st.Close();
            WebResponse x = httpWeb.GetResponse();
            WebHeaderCollection headers = x.Headers;
            string data = new StreamReader(x.GetResponseStream()).ReadToEnd();

            // The lazy capture takes only the first anchor with target="_blank". If nothing
            // matches, Groups[1].Value is empty and urunLinki becomes the bare site root.
            System.Text.RegularExpressions.Regex regex2 = new System.Text.RegularExpressions.Regex(@"<a href=""(.*?)"" target=""_blank"">", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            System.Text.RegularExpressions.Match match2 = regex2.Match(data);
            // Each "&amp;" in the href is rewritten to its percent-encoded form rather than
            // decoded to "&", so the entity text stays inside the query value instead of splitting
            // the query.
            urunLinki = "https://acente.dogasigorta.com" + match2.Groups[1].Value.Replace("&amp;", "%26amp%3b");

            // Path.Combine with one argument just returns the temp path, which already ends with a
            // separator. The file name is the link's last segment without extension plus ".pdf",
            // so a repeated link overwrites the same file.
            string dosyaYolu = Path.Combine(Path.GetTempPath()) + Path.GetFileNameWithoutExtension(urunLinki) + ".pdf";

            using (WebClient client = new WebClient())
            {
                client.DownloadFile(urunLinki, dosyaYolu);
                aktifPolice.Dokuman = dosyaYolu;
                #region Ek
                // The attachment copies the identifying keys of aktifPolice, so it can be matched
                // to the policy record. Aciklama holds the full local path.
                ServicePolice.PoliceEklerSurregate ek = new ServicePolice.PoliceEklerSurregate();
                ek.PoliceID = aktifPolice.PolId;
                ek.Aciklama = dosyaYolu;
                ek.PoliceNo = aktifPolice.PoliceNo;
                ek.ZeyilNo = aktifPolice.ZeyilNo;
                ek.YenilemeNo = aktifPolice.YenilemeNo;
                ek.SirketKodu = aktifPolice.SirketKodu;
                ek.MusID = aktifPolice.MusID;
                // The registration fields are read only when their marker exists. A missing
                // tescilNoHDNF makes IndexOf return -1, Substring then throws, and the empty catch
                // keeps whatever was set before it.
                if (data.IndexOf("tescilHDNF") > -1)
                {
                    try
                    {
                        int spos = data.IndexOf("tescilHDNF");
                        int StartPos = data.IndexOf("value=\"", spos) + 7;
                        int EndPos = data.IndexOf("\" class", StartPos);
                        ek.TescilKod = data.Substring(StartPos, EndPos - StartPos);

                        spos = data.IndexOf("tescilNoHDNF");
                        StartPos = data.IndexOf("value=\"", spos) + 7;
                        EndPos = data.IndexOf("\" class", StartPos);
                        ek.TescilNo = data.Substring(StartPos, EndPos - StartPos);
                    }
                    catch { }
                }
                // Open the file to read from. 

                FileStream fs = new FileStream(dosyaYolu, FileMode.Open, FileAccess.Read);
                // The downloaded file is read back whole into memory, so the attachment carries
                // the bytes and not only the path.
                BinaryReader br = new BinaryReader(fs);
                byte[] dosyaOku = br.ReadBytes((Int32)fs.Length);
                br.Close();
                fs.Close();
                ek.Dosya = dosyaOku;
                ek.DosyaAdi = Path.GetFileName(dosyaYolu);
                ek.DosyaUzanti = Path.GetExtension(dosyaYolu);
                // ekler is not cleared here, so repeated calls keep accumulating attachments.
                ekler.Add(ek);
                #endregion
                return data;
            }


        }
        /// <summary>
        /// Posts the policy form and builds a PoliceSurrogate from its hidden inputs. Each field is
        /// located by its marker name, then by the first `value="` after it, ending at the next `"
        /// class`.
        /// </summary>
        public ServicePolice.PoliceSurrogate policeGoruntuleme()
        {
            #region
            string post_data = "policeNo=" + aktifPolice.UrunKodu + "&policeAcenteNo=" + aktifPolice.AcenteNo + "&policeId=" + aktifPolice.PoliceNo + "&policeTanzimTarihi=" + jpg + "&NetPolice=11111111";
            byte[] dataStream = Encoding.UTF8.GetBytes(post_data);

            HttpWebRequest httpWeb = (HttpWebRequest)WebRequest.Create("https://acente.dogasigorta.com/skenderiye_mkitDosyaYukle.do");
            CookieContainer cookieJar = new CookieContainer();
            foreach (BeltaVik.CookieBilgisi cookie in kukiler)
            {
                cookieJar.Add(new Uri("https://acente.dogasigorta.com"), new Cookie(cookie.Name, cookie.Value));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                httpWeb.Proxy = myProxy;
            }
            httpWeb.Headers.Add("Cache-Control", "no-cache, no-store");
            httpWeb.Method = "POST";
            httpWeb.ContentLength = dataStream.Length;
            httpWeb.CookieContainer = cookieJar;
            httpWeb.Referer = "https://acente.dogasigorta.com" + jpe;
            httpWeb.Accept = "text/html, */*; q=0.01";
            httpWeb.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; rv:27.0) Gecko/20100101 Firefox/27.0";
            httpWeb.Host = "acente.dogasigorta.com";
            httpWeb.Headers.Add("Accept-Encoding", "gzip;q=0, deflate;q=0, compress;q=0");
            httpWeb.ContentType = "application/x-www-form-urlencoded";

            Stream st = httpWeb.GetRequestStream();
            st.Write(dataStream, 0, dataStream.Length);
            st.Close();
            WebResponse x = httpWeb.GetResponse();
            WebHeaderCollection headers = x.Headers;
            string data;

            data = new StreamReader(x.GetResponseStream()).ReadToEnd();

            ServicePolice.PoliceSurrogate p = new ServicePolice.PoliceSurrogate();
            int sPos = data.IndexOf("policeNoHDNF");
            int StartPos = data.IndexOf("value=\"", sPos) + 7;
            int EndPos = data.IndexOf("\" class", StartPos);
            // `value="` is 7 characters long, hence the +7. Example: for `id="policeNoHDNF"
            // value="12345" class`, StartPos lands on '1' and EndPos on the closing quote, giving
            // "12345". Fields read outside a try block throw if their marker is missing, which
            // aborts the whole method.
            p.PoliceNo = data.Substring(StartPos, EndPos - StartPos);

            sPos = data.IndexOf("zeyilNoHDNF");
            StartPos = data.IndexOf("value=\"", sPos) + 7;
            EndPos = data.IndexOf("\" class", StartPos);
            p.ZeyilNo = data.Substring(StartPos, EndPos - StartPos).Trim();
            // An empty endorsement number is stored as "0". The sign test further down compares
            // against that "0".
            if (p.ZeyilNo == string.Empty)
                p.ZeyilNo = "0";

            sPos = data.IndexOf("yenilemeNoHDNF");
            StartPos = data.IndexOf("value=\"", sPos) + 7;
            EndPos = data.IndexOf("\" class", StartPos);
            p.YenilemeNo = data.Substring(StartPos, EndPos - StartPos).Trim();
            if (p.YenilemeNo == string.Empty)
                p.YenilemeNo = "0";

            sPos = data.IndexOf("tanzimTarihiHDNF") + 10;
            StartPos = data.IndexOf("value=\"", sPos) + 7;
            EndPos = data.IndexOf("\" class", StartPos);
            data.Substring(StartPos, EndPos - StartPos);
            // Convert.ToDateTime parses with the current culture, so the page's date format must
            // match the machine's culture or the call throws.
            p.TanzimTarihi = Convert.ToDateTime(data.Substring(StartPos, EndPos - StartPos));



            sPos = data.IndexOf("baslangicTarihiHDNF");
            StartPos = data.IndexOf("value=\"", sPos) + 7;
            EndPos = data.IndexOf("\" class", StartPos);
            p.BaslangicTarihi = Convert.ToDateTime(data.Substring(StartPos, EndPos - StartPos).Trim());

            sPos = data.IndexOf("bitisTarihiHDNF");
            StartPos = data.IndexOf("value=\"", sPos) + 7;
            EndPos = data.IndexOf("\" class", StartPos);
            p.BitisTarihi = Convert.ToDateTime(data.Substring(StartPos, EndPos - StartPos).Trim());

            sPos = data.IndexOf("urunKoduHDNF");
            StartPos = data.IndexOf("value=\"", sPos) + 7;
            EndPos = data.IndexOf("\" class", StartPos);
            p.UrunKodu = data.Substring(StartPos, EndPos - StartPos).Trim();

            sPos = data.IndexOf("zeyilKoduHDNF");
            StartPos = data.IndexOf("value=\"", sPos) + 7;
            EndPos = data.IndexOf("\" class", StartPos);
            p.ZeyilKodu = data.Substring(StartPos, EndPos - StartPos).Trim();

            sPos = data.IndexOf("acenteNoHDNF");
            StartPos = data.IndexOf("value=\"", sPos) + 7;
            EndPos = data.IndexOf("\" class", StartPos);
            p.AcenteNo = data.Substring(StartPos, EndPos - StartPos).Trim();

            // The company name and code are fixed literals. The same code is passed to
            // ZeyilTipi.Zeyil below. KayitTarihi simply mirrors the issue date.
            p.SirketAdi = "Doğa Sigorta";
            p.SirketKodu = "11002244001";
            p.SirketID = SirketSifre;
            p.KayitTarihi = p.TanzimTarihi;

            sPos = data.IndexOf("sigortaliAdiHDNF");
            StartPos = data.IndexOf("value=\"", sPos) + 7;
            EndPos = data.IndexOf("\" class", StartPos);
            p.SigortaliAdi = data.Substring(StartPos, EndPos - StartPos).Trim();

            sPos = data.IndexOf("sigortaliSoyadiHDNF");
            StartPos = data.IndexOf("value=\"", sPos) + 7;
            EndPos = data.IndexOf("\" class", StartPos);
            p.SigortaliSoyadi = data.Substring(StartPos, EndPos - StartPos).Trim();

            sPos = data.IndexOf("sigortaliAdresiHDNF");
            StartPos = data.IndexOf("value=\"", sPos) + 7;
            EndPos = data.IndexOf("\" class", StartPos);
            p.SigortaEttirenAdresi = data.Substring(StartPos, EndPos - StartPos).Trim();

            sPos = data.IndexOf("dogumTarihiHDNF");
            StartPos = data.IndexOf("value=\"", sPos) + 7;
            EndPos = data.IndexOf("\" class", StartPos);
            p.SigortaliDogumTarihi = data.Substring(StartPos, EndPos - StartPos).Trim();

            sPos = data.IndexOf("sigortaliIlAdiHDNF");
            StartPos = data.IndexOf("value=\"", sPos) + 7;
            EndPos = data.IndexOf("\" class", StartPos);
            p.SigortaliIlAdi = data.Substring(StartPos, EndPos - StartPos).Trim();

            sPos = data.IndexOf("sigortaliIlceAdiHDNF");
            StartPos = data.IndexOf("value=\"", sPos) + 7;
            EndPos = data.IndexOf("\" class", StartPos);
            p.SigortaliIlceAdi = data.Substring(StartPos, EndPos - StartPos).Trim();

            sPos = data.IndexOf("sigortaliIlKoduHDNF");
            StartPos = data.IndexOf("value=\"", sPos) + 7;
            EndPos = data.IndexOf("\" class", StartPos);
            // Parsing to int and back drops leading zeros, so "06" is stored as "6". Non-numeric
            // text throws and aborts the method.
            p.SigortaEttirenIlKodu = int.Parse(data.Substring(StartPos, EndPos - StartPos)).ToString();

            sPos = data.IndexOf("sigortaliIlceKoduHDNF");
            StartPos = data.IndexOf("value=\"", sPos) + 7;
            EndPos = data.IndexOf("\" class", StartPos);
            p.SigortaEttirenIlceKodu = data.Substring(StartPos, EndPos - StartPos).Trim();

            sPos = data.IndexOf("sigortaliVergiNoHDNF");
            StartPos = data.IndexOf("value=\"", sPos) + 7;
            EndPos = data.IndexOf("\" class", StartPos);
            p.TCVergiNo = data.Substring(StartPos, EndPos - StartPos).Trim();

            sPos = data.IndexOf("vergiTipiHDNF");
            StartPos = data.IndexOf("value=\"", sPos) + 7;
            EndPos = data.IndexOf("\" class", StartPos);
            // isTC is true only when the tax-type text equals this exact literal byte for byte.
            // Any other text, including a differently encoded one, yields false.
            p.isTC = data.Substring(StartPos, EndPos - StartPos).Trim() == "T.C. Kimlik NumarasÄ±";
            // The page is read only for the insured person, so the policyholder's name, city,
            // district and ID-type flag are copied from the insured values.
            p.SigortaEttirenAdi = p.SigortaliAdi;
            p.SigortaEttirenIlAdi = p.SigortaliIlAdi;
            p.SigortaEttirenIlceAdi = p.SigortaliIlceAdi;
            p.SigortaEttirenisTC = p.isTC;
            p.SigortaEttirenSoyadi = p.SigortaliSoyadi;
            p.SigortaliUnvan = p.SigortaliAdi + " " + p.SigortaliSoyadi;
            p.Ay = p.TanzimTarihi.Month;
            p.Yil = p.TanzimTarihi.Year;
            // SanalPos comes from this instance's setting. The installment block below may still
            // switch it on.
            p.SanalPos = SanalPos;
            sPos = data.IndexOf("netPrimHDNF");
            StartPos = data.IndexOf("value=\"", sPos) + 7;
            EndPos = data.IndexOf("\" class", StartPos);
            // SayiCevir converts the page text. Its result is cast to decimal for the premium
            // amounts and, further down, to float for the exchange rate.
            p.NetPrim = (decimal)SayiCevir(data.Substring(StartPos, EndPos - StartPos));

            sPos = data.IndexOf("brutPrimHDNF");
            StartPos = data.IndexOf("value=\"", sPos) + 7;
            EndPos = data.IndexOf("\" class", StartPos);
            p.BrutPrim = (decimal)SayiCevir(data.Substring(StartPos, EndPos - StartPos));

            sPos = data.IndexOf("komisyonTutariHDNF") + 10;
            StartPos = data.IndexOf("value=\"", sPos) + 7;
            EndPos = data.IndexOf("\" class", StartPos);
            p.Komisyon = (decimal)SayiCevir(data.Substring(StartPos, EndPos - StartPos));
            // Tax and fund amounts are optional. The first missing one throws, and the fields
            // after it in this block keep their defaults.
            try
            {
                sPos = data.IndexOf("giderVergisiHDNF");
                StartPos = data.IndexOf("value=\"", sPos) + 7;
                EndPos = data.IndexOf("\" class", StartPos);
                p.GiderVergisi = (decimal)SayiCevir(data.Substring(StartPos, EndPos - StartPos));

                sPos = data.IndexOf("guvenceHesapPayiHDNF");
                StartPos = data.IndexOf("value=\"", sPos) + 7;
                EndPos = data.IndexOf("\" class", StartPos);
                p.GuvenceHesapPayi = (decimal)SayiCevir(data.Substring(StartPos, EndPos - StartPos));

                sPos = data.IndexOf("trafikGelistirmeFonuHDNF");
                StartPos = data.IndexOf("value=\"", sPos) + 7;
                EndPos = data.IndexOf("\" class", StartPos);
                p.TrafikGelistirmeFonu = (decimal)SayiCevir(data.Substring(StartPos, EndPos - StartPos));
            }
            catch { }
            // Amounts are negated for every endorsement (ZeyilNo other than "0") except the five
            // listed codes. Example: brut 150 with ZeyilNo "2" and ZeyilKodu "300" becomes -150.
            // The test uses the raw page code, before ZeyilTipi remaps it below.
            if (p.ZeyilNo != "0" && (p.ZeyilKodu != "500" && p.ZeyilKodu != "204" && p.ZeyilKodu != "791" && p.ZeyilKodu != "503" && p.ZeyilKodu != "208"))
            {
                p.NetPrim = p.NetPrim * -1;
                p.BrutPrim = p.BrutPrim * -1;
                p.Komisyon = p.Komisyon * -1;
            }
            p.DKomisyon = 0;
            sPos = data.IndexOf("dovizTipiHDNF");
            StartPos = data.IndexOf("value=\"", sPos) + 7;
            EndPos = data.IndexOf("\" class", StartPos);
            p.DovizTipi = data.Substring(StartPos, EndPos - StartPos).Trim();
            // Only this one currency value is replaced. Any other value is kept as read.
            p.DovizTipi = p.DovizTipi == "703" ? "ZL" : p.DovizTipi;
            // The exchange rate is read from the value that follows the first
            // `disabled="disabled"` after the marker, not the first value after the marker.
            sPos = data.IndexOf("kurDegeriHDNF");
            int sPos2 = data.IndexOf("disabled=\"disabled\"", sPos);
            StartPos = data.IndexOf("value=\"", sPos2) + 2;
            EndPos = data.IndexOf("\" class", StartPos);
            p.Kur = (float)SayiCevir(data.Substring(StartPos, EndPos - StartPos));
            // Vehicle fields are optional as a group. The first missing marker or non-numeric
            // plate number ends the block and leaves the remaining vehicle fields unset.
            try
            {
                sPos = data.IndexOf("plakaNoHDNF");
                StartPos = data.IndexOf("value=\"", sPos) + 7;
                EndPos = data.IndexOf("\" class", StartPos);
                // The plate is the numeric part with leading zeros removed, followed by the letter
                // part. Example: "06" and "ABC12" give "6ABC12".
                p.Plaka = int.Parse(data.Substring(StartPos, EndPos - StartPos)).ToString();

                sPos = data.IndexOf("plakaKoduHDNF");
                StartPos = data.IndexOf("value=\"", sPos) + 7;
                EndPos = data.IndexOf("\" class", StartPos);
                p.Plaka += data.Substring(StartPos, EndPos - StartPos);

                sPos = data.IndexOf("plakaSiraNoHDNF");
                StartPos = data.IndexOf("value=\"", sPos) + 7;
                EndPos = data.IndexOf("\" class", StartPos);
                p.AracMotorNo = data.Substring(StartPos, EndPos - StartPos);

                sPos = data.IndexOf("sasiNoHDNF");
                StartPos = data.IndexOf("value=\"", sPos) + 7;
                EndPos = data.IndexOf("\" class", StartPos);
                p.AracSasiNo = data.Substring(StartPos, EndPos - StartPos);

                sPos = data.IndexOf("markaAdiHDNF");
                StartPos = data.IndexOf("value=\"", sPos) + 7;
                EndPos = data.IndexOf("\" class", StartPos);
                p.AracMarkasi = data.Substring(StartPos, EndPos - StartPos);

                sPos = data.IndexOf("tipAdiHDNF");
                StartPos = data.IndexOf("value=\"", sPos) + 7;
                EndPos = data.IndexOf("\" class", StartPos);
                p.AracMarkaTipi = data.Substring(StartPos, EndPos - StartPos);

                sPos = data.IndexOf("kullanimTarziAdiHDNF");
                StartPos = data.IndexOf("value=\"", sPos) + 7;
                EndPos = data.IndexOf("\" class", StartPos);
                p.AracKullanimTarzi = data.Substring(StartPos, EndPos - StartPos);

                sPos = data.IndexOf("aracTipiHDNF");
                StartPos = data.IndexOf("value=\"", sPos) + 7;
                EndPos = data.IndexOf("\" class", StartPos);
                p.AracKodu = data.Substring(StartPos, EndPos - StartPos);

                sPos = data.IndexOf("tescilTarihiHDNF");
                StartPos = data.IndexOf("value=\"", sPos) + 7;
                EndPos = data.IndexOf("\" class", StartPos);
                p.TrafikTescilTarihi = data.Substring(StartPos, EndPos - StartPos);

                sPos = data.IndexOf("tescilHDNF");
                StartPos = data.IndexOf("value=\"", sPos) + 7;
                EndPos = data.IndexOf("\" class", StartPos);
                p.tescilKod = data.Substring(StartPos, EndPos - StartPos);

                sPos = data.IndexOf("tescilNoHDNF");
                StartPos = data.IndexOf("value=\"", sPos) + 7;
                EndPos = data.IndexOf("\" class", StartPos);
                p.tescilNo = data.Substring(StartPos, EndPos - StartPos);

                sPos = data.IndexOf("aracUretimYiliHDNF");
                StartPos = data.IndexOf("value=\"", sPos) + 7;
                EndPos = data.IndexOf("\" class", StartPos);
                p.AracModelYili = data.Substring(StartPos, EndPos - StartPos);
            }
            catch { }
            // A single installment, numbered 1, is built from the due date and amount. If either
            // is missing or unparsable, Taksit stays an empty list.
            try
            {
                p.Taksit = new List<ServicePolice.TaksitlerSurregate>();
                // A virtual-POS flag already set on this instance is kept. Otherwise it becomes
                // true when the page contains the card field marker.
                if (!p.SanalPos)
                    p.SanalPos = data.IndexOf("panDegeriHDNF") > -1;
                ServicePolice.TaksitlerSurregate t = new ServicePolice.TaksitlerSurregate();
                t.TaksitNo = 1;
                sPos = data.IndexOf("vadeTarihiHDNF");
                StartPos = data.IndexOf("value=\"", sPos) + 7;
                EndPos = data.IndexOf("\" class", StartPos);
                t.Tarih = Convert.ToDateTime(data.Substring(StartPos, EndPos - StartPos));
                sPos = data.IndexOf("taksitTutariHDNF");
                StartPos = data.IndexOf("value=\"", sPos) + 7;
                // The amount input ends with `">` instead of `" class`, so a different end
                // delimiter is searched for here.
                EndPos = data.IndexOf("\">", StartPos);
                t.Tutar = (decimal)SayiCevir(data.Substring(StartPos, EndPos - StartPos));
                t.OdenenTutar = 0;
                t.AlinanTutar = 0;
                t.SanalPos = p.SanalPos;
                t.isPolice = false;
                t.isSirket = true;
                p.Taksit.Add(t);
            }
            catch { }
            try
            {
                // The branch is looked up by matching BransSifre to the product code. When none
                // matches, only BransNo is set, to 19, and Brans stays unset.
                Branslar.Brans brans = Branslar.branslar.Find(delegate (Branslar.Brans bul)
                {
                    return bul.BransSifre == p.UrunKodu;
                });
                if (brans != null)
                {
                    p.Brans = brans.BransAdi;
                    p.BransNo = brans.BransNo;
                }
                else
                {
                    p.BransNo = 19;
                }
            }
            catch { }
            // This default makes negated endorsements inactive. ZeyilTipi can still override it
            // below.
            p.isAktif = p.BrutPrim >= 0;
            try
            {
                // An empty code is normalised to "0" so that the lookup is skipped. Otherwise
                // ZeyilTipi returns a pair: slot 0 replaces the code ("0" when null), and slot 1,
                // when present, is parsed as the active flag.
                if (p.ZeyilKodu == string.Empty)
                    p.ZeyilKodu = "0";
                if (p.ZeyilKodu != "0" && p.ZeyilKodu != null)
                {
                    var zeyil = ZeyilTipi.Zeyil(p.ZeyilKodu, "11002244001");
                    p.ZeyilKodu = zeyil[0] == null ? "0" : zeyil[0].ToString();
                    if (zeyil[1] != null)
                        p.isAktif = bool.Parse(zeyil[1].ToString());
                }
            }
            catch { }

            p.isPolice = false;
            p.DisAcente = isDisAcente;
            #endregion
            return p;

        }
        #endregion
        #region Online-Detaylı Mutabakat
        /// <summary>
        /// Batch entry point. It reports progress through log, barDurum and LogEkle, fills joz
        /// either from the portal over a date range or from the file in Klasor, sends a non-empty
        /// result to the pool, and returns joz.
        /// </summary>
        public List<ServicePolice.PoliceSurrogate> dogaTransfer()
        {
            log = Durum.Log(0);
            barDurum.Durum++;
            LogEkle("false", string.Empty);
            #region ExceldenOku
            // An empty Klasor selects the online path. Any other value is treated as a file path.
            if (Klasor == string.Empty)
            {
                // Ranges longer than Limit days are fetched in Limit-day slices. Example: Fark of
                // 25 days with Limit 10 gives windows for days 0-9 and 10-19. At i=20, 25 < 30
                // shrinks Limit to 5, giving days 20-24. Limit is a member, so the shrunken value
                // remains after this call.
                if (Fark.Days > Limit)
                {
                    DateTime tarih = t1;
                    for (int i = 0; i < Fark.TotalDays; i += Limit)
                    {
                        if (Fark.Days < i + Limit)
                            Limit = Fark.Days - i;
                        t1 = tarih.AddDays(i);
                        t2 = t1.AddDays(Limit - 1);
                        jqc();
                    }
                }
                else
                    jqc();
                log = Durum.Log(10);
                barDurum.Durum++;
                // The pool upload runs only when something was collected. Otherwise a message with
                // the read count is logged, provided anything was read.
                if (joz.Count > 0)
                    havuzaAktar();
                else
                    if (IsOkunan > 0)
                    LogEkle(IsOkunan + " Police Sonuçlarında Sistemde kayıtlı atama yok.", string.Empty);
            }
            #endregion
            #region xmlOku
            else
            {
                try
                {
                    // Any exception while reading the file or starting the upload lands in the
                    // catch below, which logs status 5 instead of propagating.
                    FileInfo xls = new FileInfo(Klasor);
                    log = Durum.Log(6);
                    barDurum.Durum++;
                    xmlOku(xls.FullName);

                    log = Durum.Log(10);
                    barDurum.Durum++;
                    if (joz.Count > 0)
                        havuzaAktar();
                    else
                        if (IsOkunan > 0)
                        LogEkle(IsOkunan + " Police Sonuçlarında Sistemde kayıtlı atama yok.", string.Empty);
                }
                catch
                {
                    log = Durum.Log(5);
                    barDurum.Durum++;
                    LogEkle(log, string.Empty);
                }
            }
            #endregion
            return joz;
        }
        /// <summary>
        /// Logs the read and transferred counts, then starts an asynchronous upload of joz to the
        /// pool service using the endpoint configuration name and the address in epPolice.
        /// </summary>
        private void havuzaAktar()
        {
            LogEkle(IsOkunan + " Kadarı Okundu " + IsTransfer + " Kadarı Havuza Aktarıldı...", string.Empty);
            ServicePolice.PoliceServiceClient service = new ServicePolice.PoliceServiceClient("wsHttpBinding_IService_TumSigorta", epPolice);
            // The completion handler is attached before the async call starts, so the result is
            // always delivered to HavuzEkleTamamlandi. This method returns without waiting for it.
            service.HavuzEkleSPCompleted += new EventHandler<ServicePolice.HavuzEkleSPCompletedEventArgs>(HavuzEkleTamamlandi);
            service.HavuzEkleSPAsync(perKullanici, perSifre, joz);

        }
        #endregion

    }
}
