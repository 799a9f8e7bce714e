/*
 * Drives a sequence of requests against an ASP.NET WebForms page on the insurer's B2B site,
 * reusing stored session cookies and an optional proxy. jiGetir posts a partial postback and pulls
 * a value into jpe from the reply. jiGetirAlt issues a GET whose query string carries jpe.
 * taksitPaylaşımlarıİndir posts a second postback, finds a download link in the reply, saves the
 * file to the temp folder and adds it to ekler as an attachment of aktifPolice. jiGetirAlt and
 * taksitPaylaşımlarıİndir read jpe, which only jiGetir sets in this code.
 */
using System;
using System.Net;
using System.Text;
using System.IO;
using TransferLibrary.ServicePolice;
using BeltaVik;

namespace TransferLibrary
{
    public partial class tDoga
    {
        private void jiGetir()
        {
            HttpWebRequest http = null;
            StreamReader respStream = null;
            int index;
            int lenght_index;

            // The body replays the page's hidden WebForms state (__VIEWSTATE,
            // __VIEWSTATEGENERATOR, __EVENTVALIDATION) and the grid and field values from stored
            // members. The value is joined in as it stands, so each member must already be in
            // form-encoded text. defaultScriptManager names the update panel and the Lnk_Kapat
            // link, which makes the server treat this as an asynchronous partial postback.
            string data = "ctl00%24defaultScriptManager=ctl00%24ContentPlaceHolder1%24ModifyPolicyModal%24LinUpdatePanel%7Cctl00%24ContentPlaceHolder1%24Lnk_Kapat" +
                "&__VIEWSTATE=" + jpw + "&__VIEWSTATEGENERATOR=" + jpq + "&__EVENTVALIDATION=" + jpp +
                "&ctl00%24sidebar-right%24LoginStatus%24CBMuId=1&ctl00%24IsGridChanged=" + jpo + "&ctl00%24ContentPlaceHolder1%24ModifyPolicyFilterId=" + jpr + "&ctl00%24ContentPlaceHolder1%24ModifyPolicyGridId=" + jps + "&ctl00%24ContentPlaceHolder1%24ModifyPolicyX=" + jpt + "&ctl00%24ContentPlaceHolder1%24ModifyPolicyY=" + jpu +
                "&ctl00%24ContentPlaceHolder1%24TxtZeyilUretildi=" + jpv + "&ctl00%24ContentPlaceHolder1%24TxtDgrPoliceNumara=" + jpx + "&ctl00%24ContentPlaceHolder1%24TxtDgrZeyilNumara=" + jpy + "&ctl00%24ContentPlaceHolder1%24Lnk_Kapat=Kapat&__EVENTTARGET=&__EVENTARGUMENT=";

            // ContentLength is set from this byte count, so it must be computed after the string
            // is final.
            byte[] dataBytes = Encoding.UTF8.GetBytes(data);
            http = (HttpWebRequest)WebRequest.Create("https://b2b.dogasigorta.com/production/Tahsilat/TahsilatHavuzuAgent.aspx");
            CookieContainer cookies = new CookieContainer();
            // Each stored cookie name and value is copied into a fresh container built for this
            // one request; nothing is carried over from earlier requests.
            foreach (CookieBilgisi item in kukiler)
            {
                cookies.Add(new Uri("http://dummy.uri"), new Cookie(item.Name, item.Value));
            }
            // A proxy is attached when either flag is set; the true argument makes it bypass local
            // addresses. Credentials are added only when Degiskenler.isProxySifreKullan is set.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                http.Proxy = myProxy;

            }
            http.Method = "POST";
            http.ContentLength = dataBytes.Length;
            http.CookieContainer = cookies;
            http.Referer = "https://b2b.dogasigorta.com/production/Tahsilat/TahsilatHavuzuAgent.aspx";
            http.Accept = "*/*";
            http.UserAgent = "Mozilla/4.0 (compatible; EasyBits GO v1.0)";
            http.Host = "b2b.dogasigorta.com";
            http.Headers.Add("Accept-Encoding", "gzip, deflate");
            http.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";

            // The body must be fully written and the stream closed before GetResponse, since
            // ContentLength has already been declared.
            Stream requestStream = http.GetRequestStream();
            requestStream.Write(dataBytes, 0, dataBytes.Length);
            requestStream.Close();
            // An HTTP error status throws here; it is outside the try below, so it propagates to
            // the caller.
            WebResponse HttpWRep = http.GetResponse();
            WebHeaderCollection response_headers = (WebHeaderCollection)HttpWRep.Headers;
            respStream = new StreamReader(HttpWRep.GetResponseStream(), Encoding.UTF8);

            try
            {
                string resp = respStream.ReadToEnd();
                // Both markers must be present, otherwise jpe keeps its earlier value.
                if (resp.IndexOf("PolicePanel") > -1 && resp.IndexOf("PoliceID") > 1)
                {
                    index = resp.IndexOf("PoliceID");
                    // Moves past the `="` that follows PoliceID so that index points at the first
                    // character of the attribute value.
                    index = resp.IndexOf("=\"", index) + 2;
                    lenght_index = resp.IndexOf("\"", index) - 1;
                    // The result runs from index up to the character before the position just
                    // ahead of the next quote, so it stops one character short of that quote.
                    jpe = resp.Substring(index, lenght_index - index);
                }
            }
            catch (Exception) { }
        }


        private void jiGetirAlt()
        {
            HttpWebRequest http = null;

            // jpe goes into the query string as it stands, with no encoding.
            http = (HttpWebRequest)WebRequest.Create("https://b2b.dogasigorta.com/production/Tahsilat/GetTVR_SIGORTALI_TAHSILATLISTESIS.aspx?ctl00$ContentPlaceHolder1$PolicePanel=" + jpe);
            CookieContainer cookies = new CookieContainer();
            foreach (CookieBilgisi item in kukiler)
            {
                cookies.Add(new Uri("http://dummy.uri"), new Cookie(item.Name, item.Value));
            }

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                http.Proxy = myProxy;

            }

            // With redirects turned off, a 3xx reply comes back as the response itself rather than
            // being followed.
            http.AllowAutoRedirect = false;

            http.Method = "GET";

            http.CookieContainer = cookies;
            http.Accept = "text/html, application/xhtml+xml, image/jxr, */*";
            http.UserAgent = "Mozilla/4.0 (compatible; EasyBits GO v1.0)";
            http.Host = "b2b.dogasigorta.com";
            http.Headers.Add("Accept-Encoding", "gzip, deflate");
            http.Referer = "https://b2b.dogasigorta.com/production/Tahsilat/TahsilatHavuzuAgent.aspx";

            WebResponse HttpWRep = http.GetResponse();
            WebHeaderCollection response_headers = (WebHeaderCollection)HttpWRep.Headers;
            StreamReader respStream = new StreamReader(HttpWRep.GetResponseStream(), Encoding.GetEncoding("UTF-8"));
            // The body is read and discarded; this method changes no fields, and an error response
            // throws out to the caller.
            respStream.ReadToEnd();
        }



        private void taksitPaylaşımlarıİndir()
        {
            string data;
            int index;
            int index1;
            int start;
            int lenght_index = 0;
            HttpWebRequest http = null;

            // A second partial postback, triggered by LnkBelgeKes, with the month and year
            // selectors and check boxes fixed in the string. The state fields come from the same
            // stored members as in jiGetir, but jpp and jpw fill the opposite fields here.
            data = "ctl00%24defaultScriptManager=ctl00%24ContentPlaceHolder1%24PolicePanelUpdatePanel%7Cctl00%24ContentPlaceHolder1%24TopluZeyilModal%24LnkBelgeKes" +
                "&__EVENTTARGET=&__EVENTARGUMENT=&__VIEWSTATE=" + jpp + "&__VIEWSTATEGENERATOR=" + jpq + "&__EVENTVALIDATION=" + jpw +
                "&ctl00%24sidebar-right%24LoginStatus%24CBMuId=1&ctl00%24IsGridChanged=&ctl00%24ContentPlaceHolder1%24TopluZeyilModal%24IsDuzCheck=true&ctl00%24ContentPlaceHolder1%24TopluZeyilModal%24TxtDzlmDateComp%24CBAyListesi=2&ctl00%24ContentPlaceHolder1%24TopluZeyilModal%24TxtDzlmDateComp%24CBYilListesi=2020&ctl00%24ContentPlaceHolder1%24TopluZeyilModal%24IsIptalCheck=true&ctl00%24ContentPlaceHolder1%24TopluZeyilModal%24TxtIptalDateComp%24CBAyListesi=2&ctl00%24ContentPlaceHolder1%24TopluZeyilModal%24TxtIptalDateComp%24CBYilListesi=2020&ctl00%24ContentPlaceHolder1%24TopluZeyilModal%24IsTanzimCheck=true&ctl00%24ContentPlaceHolder1%24TopluZeyilModal%24TxtTanzimDateComp%24CBAyListesi=2&ctl00%24ContentPlaceHolder1%24TopluZeyilModal%24TxtTanzimDateComp%24CBYilListesi=2020&ctl00%24ContentPlaceHolder1%24TopluZeyilModal%24LnkBelgeKes=+Belgeleri+Getir+&ctl00%24ContentPlaceHolder1%24TopluZeyilModal%24DgrTopluZeyil=true";
            byte[] dataBytes = Encoding.UTF8.GetBytes(data);
            http = (HttpWebRequest)WebRequest.Create("https://b2b.dogasigorta.com/production/Tahsilat/TahsilatHavuzuAgent.aspx");
            CookieContainer cookies = new CookieContainer();
            foreach (CookieBilgisi item in kukiler)
            {
                cookies.Add(new Uri("http://dummy.uri"), new Cookie(item.Name, item.Value));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                http.Proxy = myProxy;

            }
            // Added as an extra request header; the server may look for it.
            http.Headers.Add("Raw-Post-Data", "True");

            http.Method = "POST";
            http.ContentLength = dataBytes.Length;
            http.CookieContainer = cookies;
            // The referer is the GET page that jiGetirAlt requested, built with the same jpe.
            http.Referer = "https://b2b.dogasigorta.com/production/Tahsilat/GetTVR_SIGORTALI_TAHSILATLISTESIS.aspx?ctl00$ContentPlaceHolder1$PolicePanel=" + jpe;
            http.Accept = "*/*";
            http.UserAgent = "Mozilla/4.0 (compatible; EasyBits GO v1.0)";
            http.Host = "b2b.dogasigorta.com";
            http.Headers.Add("Accept-Encoding", "gzip, deflate");
            http.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";

            Stream requestStream = http.GetRequestStream();
            requestStream.Write(dataBytes, 0, dataBytes.Length);
            requestStream.Close();
            WebResponse HttpWRep = http.GetResponse();
            WebHeaderCollection response_headers = (WebHeaderCollection)HttpWRep.Headers;
            StreamReader respStream = new StreamReader(HttpWRep.GetResponseStream(), Encoding.UTF8);
            // Read outside the try, so a failed request throws instead of being logged.
            string resp = respStream.ReadToEnd();

            try
            {

                // The link is found in three steps: the first "/production/Tahsilat/", then
                // "?ViewMode" after it, then the next `="`, with the value ending before the next
                // quote. If any search returns -1, the later calls throw and end in the catch.
                index = resp.IndexOf("/production/Tahsilat/");
                index1 = resp.IndexOf("?ViewMode", index);
                start = resp.IndexOf("=\"", index1) + 2;
                lenght_index = resp.IndexOf("\"", start) - 1;

                string _adress = resp.Substring(start, lenght_index - start);
                urunLinki = "https://b2b.dogasigorta.com" + _adress;
                // The reply holds the link HTML-encoded; turning &amp; back into & restores the
                // real query separators.
                urunLinki = urunLinki.Replace("&amp;", "&");
                // Path.Combine with one argument returns the temp path unchanged, and its trailing
                // separator lets the file name be appended directly. The extension is always
                // forced to .xlsx, whatever the link names.
                string downloadPath = Path.Combine(Path.GetTempPath()) + Path.GetFileNameWithoutExtension(urunLinki) + ".xlsx";
                using (WebClient client = new WebClient())
                {
                    client.DownloadFile(urunLinki, downloadPath);
                }
                aktifPolice.Dokuman = downloadPath;
                // The attachment copies identity fields from aktifPolice and stores the local path
                // in Aciklama as well.
                PoliceEklerSurregate ek = new PoliceEklerSurregate();
                ek.PoliceID = aktifPolice.PolId;
                ek.Aciklama = downloadPath;
                ek.PoliceNo = aktifPolice.PoliceNo;
                ek.ZeyilNo = aktifPolice.ZeyilNo;
                ek.YenilemeNo = aktifPolice.YenilemeNo;
                ek.SirketKodu = aktifPolice.SirketKodu;
                ek.MusID = aktifPolice.MusID;
                FileStream file = new FileStream(downloadPath, FileMode.Open, FileAccess.Read);
                BinaryReader reader = new BinaryReader(file);
                // The whole file is loaded into memory, and the cast limits it to int range.
                byte[] bytes = reader.ReadBytes((int)file.Length);
                reader.Close();
                file.Close();
                ek.Dosya = bytes;
                ek.DosyaAdi = Path.GetFileName(downloadPath);
                ek.DosyaUzanti = Path.GetExtension(downloadPath);
                ekler.Add(ek);

            }
            catch (Exception ex) { LogEkle(Durum.Log(5), ex.Message); }

        }
    }
}
