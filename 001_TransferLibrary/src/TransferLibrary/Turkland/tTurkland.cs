/*
 * Runs a scripted session against an ASP.NET web site to fetch policy documents as PDF files and
 * turn them into attachment records. pdftransfer calls linkAl and loginOl, then raporSayfasiniAc.
 * That step GETs the user page with the cookies in kukiler and stores its __EVENTVALIDATION,
 * __VIEWSTATE and __VIEWSTATEGENERATOR fields. pdfRaporAl then posts those fields back in a
 * hand-built multipart form, once per entry in police. When the reply holds a document address,
 * the file is downloaded to the temp folder, its path is set on the current policy through qpo,
 * and its bytes are added to ekler. Shared fields (kukiler, the hidden fields, qpo, link, log)
 * link the calls, so raporSayfasiniAc must run before any pdfRaporAl.
 */
using ActiveUp.Net.Mail;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using HtmlAgilityPack;
using System.Web;
using TransferLibrary.ServicePolice;
using BeltaVik;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Excel = Microsoft.Office.Interop.Excel;

namespace TransferLibrary
{
    public partial class tTurkland
    {
        /// <summary>
        /// Returns true when at least one policy in police has a non-empty Dokuman after the loop.
        /// An exception that escapes a setup step or a request ends the whole run: it logs
        /// Durum.Log(5), advances the bar once more and returns false.
        /// </summary>
        public bool pdftransfer()
        {

            // Starts false so the failure path returns false, even if documents were already saved
            // for earlier policies.
            bool donen = false;
            try
            {
                linkAl();
                // The bar advances once per setup step and once inside each pdfRaporAl call, so a
                // successful run with n policies adds 3 + n.
                barDurum.Durum++;
                loginOl();
                barDurum.Durum++;
                raporSayfasiniAc();
                barDurum.Durum++;

                foreach (PoliceSurrogate pol in police)
                {
                    // qpo must be set before the call, because pdfRaporAl writes Dokuman and
                    // copies the ids from qpo rather than from its arguments.
                    qpo = pol;
                    pdfRaporAl(pol.PoliceNo, pol.ZeyilNo);
                }
                // Counts policies whose Dokuman is non-empty; for example, 3 policies of which one
                // received a file gives true.
                donen = police.Where(pol => !String.IsNullOrEmpty(pol.Dokuman)).Count() > 0;
            }
            catch (Exception)
            {
                log = Durum.Log(5);
                barDurum.Durum++;
            }

            return donen;
        }

        /// <summary>
        /// Returns link, which this method never assigns, so the value is whatever an earlier step
        /// or a previous pdfRaporAl left there; pdftransfer ignores it.
        /// </summary>
        private string raporSayfasiniAc()
        {
            log = "Police işlemleri başladı";
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://www.turklandsigorta.com.tr/yeni/kullanici/default.aspx"); 

            CookieContainer cookies = new CookieContainer();
            // A fresh container is rebuilt from kukiler for every request, keeping only each name
            // and value, with all cookies bound to the page URI.
            foreach (var kuki in kukiler)
            {
                cookies.Add(new Uri("http://www.turklandsigorta.com.tr/yeni/kullanici/default.aspx"), new Cookie(kuki.Name, kuki.Value));
            } 
            // A proxy is used when isProxy is set or proxy credentials are enabled, and the
            // credentials are attached only in the latter case; the true argument bypasses the
            // proxy for local addresses.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy wp = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    wp.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                request.Proxy = wp;
            }

            // With auto-redirect off, a redirect reply is read as it is; its body then usually
            // lacks the hidden fields, which keep their earlier values.
            request.AllowAutoRedirect = false;
            request.Method = "GET";
            request.CookieContainer = cookies;

            request.Accept = "*/*";
            request.Referer = "http://www.turklandsigorta.com.tr/yeni/kullanici/default.aspx";
            request.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; rv:57.0) Gecko/20100101 Firefox/57.0";
            request.Host = "www.turklandsigorta.com.tr";
            request.Headers.Add("Accept-Language: tr-TR,tr;q=0.8,en-US;q=0.5,en;q=0.3");


            WebResponse response = request.GetResponse();
            var headers = response.Headers;

            string respHtml = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
            HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(respHtml);
            // Each hidden field is overwritten only when the input is present.
            // __VIEWSTATEGENERATOR is URL-encoded while the other two are stored raw, and all
            // three are later inserted as they are into the multipart body.
            if (doc.DocumentNode.SelectSingleNode("//input[@id='__EVENTVALIDATION']") != null)
                __EVENTVALIDATION = doc.DocumentNode.SelectSingleNode("//input[@id='__EVENTVALIDATION']").GetAttributeValue("value", string.Empty);
            if (doc.DocumentNode.SelectSingleNode("//input[@id='__VIEWSTATE']") != null)
                __VIEWSTATE = doc.DocumentNode.SelectSingleNode("//input[@id='__VIEWSTATE']").GetAttributeValue("value", string.Empty);
            if (doc.DocumentNode.SelectSingleNode("//input[@id='__VIEWSTATEGENERATOR']") != null)
                __VIEWSTATEGENERATOR = HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode("//input[@id='__VIEWSTATEGENERATOR']").GetAttributeValue("value", string.Empty));

            response.Close();

            return link;
        }

        /// <summary>
        /// Posts the report form for one policy and zeyil number, using the hidden fields from
        /// raporSayfasiniAc and kullanici, and returns the raw reply text whether or not a document
        /// was found.
        /// </summary>
        public string pdfRaporAl(string policeNo, string zeyilNo)
        {
            log = Durum.Log(4);
            barDurum.Durum++;

            string ayrac = "";
            // Each part opens with the boundary line prefixed by two dashes, and the last line
            // adds two more dashes to close the body; this boundary text must match the one in
            // ContentType exactly. Lines are joined with Environment.NewLine, which is CRLF on
            // Windows. Parts with an empty header are sent as blank sections. pPolicyNo joins
            // policy, zeyil and kullanici with dashes: "123", "0" and "K" give "123-0-K".
            string login = "------WebKitFormBoundarylEvYqCKS9fjuEYoa"
        + Environment.NewLine
        + "Content-Disposition: form-data; name=\"__PRETOKEN\""
        + Environment.NewLine
        + Environment.NewLine
        + "Zoc1A9bAktHfcZLSJIBt5sw0jt+/UaBAefx/CBANeFBFkFOOmvLp1iuz+vlyIhcdGawIoJTqI9pUE2fzQVC7R31uDERETWGY6n69jxsNRCoz/5bykivMbdFi3R9gBW+8DPBfrcPJaKovOlAyaNkgpDa7C+G4oji/uVbkBJhVWuW2UGffR4GgpTfiYLrgxrcVi9E1ZsB9AGoOniMRXMdPobRcao5EHW4CjV2oGEeVK7nHzk8QlccOj3Y7Jb3tNAnkgp19J0/+JlNiC/S3hvqvZ0JJQhJYK19zLJepk0nIp9XO7iaChuK0FHBbe6EOf20aT5InjGr/zJlUbKFfhS94OW2L/sJ72dRN/EnCl/25XuYrX/T8uuCdnccfBlHWUE1XCFX3XAqrmF3MvZMTRrQCD5rr9xh3qTJkSx+pamVEmfx/uW+j56ArO07xdiLDy7RT7GGNnPMcyHVIcV8c+eCZ6zw3eL/qBYYT/lBAt+AUAFQZxYwzsPyPldsb"
        + Environment.NewLine
        + "------WebKitFormBoundarylEvYqCKS9fjuEYoa"
        + Environment.NewLine
        + "Content-Disposition: form-data; name=\"ctl00$ctl00$ContentPlaceHolder2$ContentPlaceHolder2$fdPOLNO\""
        + Environment.NewLine
        + Environment.NewLine
        + policeNo
        + Environment.NewLine
        + "------WebKitFormBoundarylEvYqCKS9fjuEYoa"
        + Environment.NewLine
        + "Content-Disposition: form-data; name=\"ctl00$ctl00$ContentPlaceHolder2$ContentPlaceHolder2$fdZEYILNO\""
        + Environment.NewLine
        + Environment.NewLine
        + zeyilNo
        + Environment.NewLine
        + "------WebKitFormBoundarylEvYqCKS9fjuEYoa"
        + Environment.NewLine
        + ""
        + Environment.NewLine
        + Environment.NewLine
        + ""
        + Environment.NewLine
        + "------WebKitFormBoundarylEvYqCKS9fjuEYoa"
        + Environment.NewLine
        + ""
        + Environment.NewLine
        + Environment.NewLine
        + ""
        + Environment.NewLine
        + "------WebKitFormBoundarylEvYqCKS9fjuEYoa"
        + Environment.NewLine
        + ""
        + Environment.NewLine
        + Environment.NewLine
        + ""
        + Environment.NewLine
        + "------WebKitFormBoundarylEvYqCKS9fjuEYoa"
        + Environment.NewLine
        + ""
        + Environment.NewLine
        + Environment.NewLine
        + ""
        + Environment.NewLine
        + "------WebKitFormBoundarylEvYqCKS9fjuEYoa"
        + Environment.NewLine
        + ""
        + Environment.NewLine
        + Environment.NewLine
        + ""
        + Environment.NewLine
        + "------WebKitFormBoundarylEvYqCKS9fjuEYoa"
        + Environment.NewLine
        + "Content-Disposition: form-data; name=\"__EVENTVALIDATION\""
        + Environment.NewLine
        + Environment.NewLine
        + __EVENTVALIDATION
        + Environment.NewLine
        + "------WebKitFormBoundarylEvYqCKS9fjuEYoa"
        + Environment.NewLine
        + "Content-Disposition: form-data; name=\"ctl00$ctl00$ContentPlaceHolder1$ContentPlaceHolder1$fdTC\""
        + Environment.NewLine
        + Environment.NewLine
        + ""
        + Environment.NewLine
        + "------WebKitFormBoundarylEvYqCKS9fjuEYoa"
        + Environment.NewLine
        + "Content-Disposition: form-data; name=\"ctl00$ctl00$ContentPlaceHolder1$ContentPlaceHolder1$fdPOLNO\""
        + Environment.NewLine
        + Environment.NewLine
        + ""
        + Environment.NewLine
        + "------WebKitFormBoundarylEvYqCKS9fjuEYoa"
        + Environment.NewLine
        + "Content-Disposition: form-data; name=\"ctl00$ctl00$ContentPlaceHolder1$ContentPlaceHolder1$pPolicyRefNo\""
        + Environment.NewLine
        + Environment.NewLine
        + "" + ayrac + "" + ayrac + "" + ayrac + "" + ayrac + "" + ayrac + "" + ayrac + "" + ayrac + "" + ayrac + "" + ayrac + ""
        + kullanici
        + ""
        + Environment.NewLine
        + "------WebKitFormBoundarylEvYqCKS9fjuEYoa"
        + Environment.NewLine
        + "Content-Disposition: form-data; name=\"__VIEWSTATE\""
        + Environment.NewLine
        + Environment.NewLine
        + __VIEWSTATE
        + Environment.NewLine
        + "------WebKitFormBoundarylEvYqCKS9fjuEYoa"
        + Environment.NewLine
        + "Content-Disposition: form-data; name=\"__VIEWSTATEGENERATOR\""
        + Environment.NewLine
        + Environment.NewLine
        + __VIEWSTATEGENERATOR
        + Environment.NewLine
        + "------WebKitFormBoundarylEvYqCKS9fjuEYoa"
        + Environment.NewLine
        + "Content-Disposition: form-data; name=\"ctl00$ctl00$ContentPlaceHolder1$ContentPlaceHolder1$tbil\""
        + Environment.NewLine
        + Environment.NewLine
        + ""
        + Environment.NewLine
        + "------WebKitFormBoundarylEvYqCKS9fjuEYoa"
        + Environment.NewLine
        + "Content-Disposition: form-data; name=\"ctl00$ctl00$ContentPlaceHolder1$ContentPlaceHolder1$tbilce\""
        + Environment.NewLine
        + Environment.NewLine
        + ""
        + Environment.NewLine
        + "------WebKitFormBoundarylEvYqCKS9fjuEYoa"
        + Environment.NewLine
        + "Content-Disposition: form-data; name=\"ctl00$ctl00$ContentPlaceHolder2$ContentPlaceHolder2$fdPOLKATNO\""
        + Environment.NewLine
        + Environment.NewLine
        + ""
        + Environment.NewLine
        + "------WebKitFormBoundarylEvYqCKS9fjuEYoa"
        + Environment.NewLine
        + "Content-Disposition: form-data; name=\"ctl00$ctl00$ContentPlaceHolder1$ContentPlaceHolder1$policyNo\""
        + Environment.NewLine
        + Environment.NewLine
        + ""
        + Environment.NewLine
        + "------WebKitFormBoundarylEvYqCKS9fjuEYoa"
        + Environment.NewLine
        + ""
        + Environment.NewLine
        + Environment.NewLine
        + ""
        + Environment.NewLine
        + "------WebKitFormBoundarylEvYqCKS9fjuEYoa"
        + Environment.NewLine
        + ""
        + Environment.NewLine
        + ""
        + Environment.NewLine
        + Environment.NewLine
        + ""
        + Environment.NewLine
        + "------WebKitFormBoundarylEvYqCKS9fjuEYoa"
        + Environment.NewLine
        + "Content-Disposition: form-data; name=\"ctl00$ctl00$ContentPlaceHolder1$ContentPlaceHolder1$pPolicyNo\""
        + Environment.NewLine
        + Environment.NewLine
        + policeNo + "-" + zeyilNo + "-"
        + kullanici
        + Environment.NewLine
        + "------WebKitFormBoundarylEvYqCKS9fjuEYoa"
        + Environment.NewLine
        + "Content-Disposition: form-data; name=\"ctl00$ctl00$ContentPlaceHolder1$ContentPlaceHolder1$btnKURUMASENEDILEN\""
        + Environment.NewLine
        + Environment.NewLine
        + ""
        + Environment.NewLine
        + "------WebKitFormBoundarylEvYqCKS9fjuEYoa--";


            // ContentLength is taken from these UTF-8 bytes, so non-ASCII characters in the inputs
            // count as several bytes, matching what is written.
            byte[] byte1 = Encoding.UTF8.GetBytes(login);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://www.turklandsigorta.com.tr/yeni/kullanici/default.aspx");
            CookieContainer cookies = new CookieContainer();
            foreach (var kuki in kukiler)
            {
                cookies.Add(new Uri("http://www.turklandsigorta.com.tr/yeni/kullanici/default.aspx"), new Cookie(kuki.Name, kuki.Value));
            }

            

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy wp = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    wp.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                request.Proxy = wp;
            }



            request.CookieContainer = cookies;
            request.Method = "POST";
            request.ContentLength = byte1.Length;
            request.Referer = "http://www.turklandsigorta.com.tr/yeni/kullanici/default.aspx";
            request.Accept = "*/*";
            request.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/43.0.2357.130 Safari/537.36";
            request.ContentType = "multipart/form-data; boundary=----WebKitFormBoundarylEvYqCKS9fjuEYoa";
            request.Host = "www.turklandsigorta.com.tr";
            request.Headers.Add("Accept-Language: tr-TR,tr;q=0.8,en-US;q=0.5,en;q=0.3");
            request.Headers.Add("Origin: http://www.turklandsigorta.com.tr");
            

            // The body must be written and the stream closed before GetResponse sends the request.
            Stream ws = request.GetRequestStream();
            ws.Write(byte1, 0, byte1.Length);
            ws.Close();

            WebResponse response = request.GetResponse();
            var headers = response.Headers;
            string respHtml = new StreamReader(response.GetResponseStream()).ReadToEnd();
          
            try
            {
                // When either marker is missing, the reply is treated as multipart text and the
                // document address is read between the binary transfer header and the closing
                // boundary.
                if (respHtml.IndexOf("function openNav() {") == -1 || respHtml.IndexOf("--WebKitFormBoundary--") == -1)
                {
                    // If the header is not found, IndexOf gives -1 and baslangic becomes 34, the
                    // header length minus one.
                    int baslangic = respHtml.IndexOf("Content-Transfer-Encoding: binary\r\n") + "Content-Transfer-Encoding: binary\r\n".Length;
                    // The minus one stops the substring one character before the CRLF that starts
                    // the closing line; for example, a start at 100 and a terminator at 150 give
                    // characters 100 to 148, 49 in all. If the terminator is missing, bitis is -2,
                    // Substring throws and the catch below returns the reply.
                    int bitis = respHtml.IndexOf("\r\n------------WebKitFormBoundary--", baslangic) - 1;
                    link = respHtml.Substring(baslangic, bitis - baslangic);

                    Uri belgeAdresi;
                    // Only absolute http or https addresses go on; otherwise the raw reply is
                    // returned and the policy gets no document, although link has already been
                    // overwritten.
                    if (!Uri.TryCreate(link, UriKind.Absolute, out belgeAdresi)
                        || (belgeAdresi.Scheme != Uri.UriSchemeHttp && belgeAdresi.Scheme != Uri.UriSchemeHttps))
                    {
                        return respHtml;
                    }


                    // Combining with "" yields the temp path itself, so the name is that path
                    // followed by the link's last segment without extension plus ".pdf"; a link
                    // ending /docs/ABC.pdf gives the temp path followed by ABC.pdf. DownloadFile
                    // overwrites an existing file of that name.
                    string temp1 = System.IO.Path.Combine(Path.GetTempPath(), "") + Path.GetFileNameWithoutExtension(link) + ".pdf";
                    using (WebClient myWebClient = new WebClient())
                    {
                        myWebClient.DownloadFile(belgeAdresi, temp1);
                    }
                    // This local path is what pdftransfer checks when it decides its result.
                    qpo.Dokuman = temp1;
                    // The record takes its identifiers from qpo, not from the arguments, so both
                    // must refer to the same policy.
                    PoliceEklerSurregate police1 = new PoliceEklerSurregate();
                    police1.PoliceID = qpo.PolId;
                    police1.Aciklama = temp1;
                    police1.PoliceNo = qpo.PoliceNo;
                    police1.ZeyilNo = qpo.ZeyilNo;
                    police1.MusID = qpo.MusID;
                    // The whole file is read back into memory; the length is cast to Int32, so the
                    // read assumes a file under 2 GB.
                    FileStream fs = new FileStream(temp1, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    BinaryReader br = new BinaryReader(fs);
                    byte[] bytes = br.ReadBytes((Int32)fs.Length);
                    br.Close();
                    fs.Close();

                    police1.Dosya = bytes;
                    police1.DosyaAdi = Path.GetFileName(temp1);
                    police1.DosyaUzanti = Path.GetExtension(temp1);

                    // ekler receives one record per downloaded document.
                    ekler.Add(police1);
                }
            }
            catch (Exception ex)
            {
                // Any failure in extraction, download or reading is swallowed here; the method
                // still returns the reply, and the policy keeps whatever Dokuman it had.
                ex.ToString();
            }
            
            return respHtml;
        }


        /// <summary>
        /// Holds a name (isim) and a value (deger), each stored in its own backing field with no
        /// checks on get or set.
        /// </summary>
        public class kuki
        {
            private string isimAlani;
            private string degerAlani;

            public string isim
            {
                get
                {
                    return isimAlani;
                }

                set
                {
                    isimAlani = value;
                }
            }

            public string deger
            {
                get
                {
                    return degerAlani;
                }

                set
                {
                    degerAlani = value;
                }
            }
        }


    }

}
