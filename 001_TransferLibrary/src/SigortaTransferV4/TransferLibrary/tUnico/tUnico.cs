/*
 * Logs into a web portal through HttpWebRequest and pulls either policy documents or collection
 * data from it, keeping session state in instance fields that later requests depend on. For
 * documents, pdftransfer runs linkAl, loginOl and raporSayfasiniAc; the last stores three
 * URL-encoded form values (__VIEWSTATE, __VIEWSTATEGENERATOR, __EVENTVALIDATION). pdfRaporAl then
 * posts those values once per policy, downloads the linked file to the temp folder and adds it to
 * ekler. For collections, tahsilattransfer runs linkAl, loginOl, TahsilatMenu, TahsilatReport and
 * qqj in that order. TahsilatMenu sets __coolite, which TahsilatReport needs to build its URL.
 * Each request builds a fresh cookie container from kukiler and applies the same proxy settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using HtmlAgilityPack;
using System.Web;
using BeltaVik;
using TransferLibrary.ServicePolice;
using System.IO.Compression;

namespace TransferLibrary {
    public partial class tUnico {

        /// <summary>
        /// Maps a column header to a zero-based position by exact, case-sensitive equality, and the
        /// first match wins. Two different inputs both give 4, no input gives 15, and an unmatched
        /// header gives -1, so callers can tell it apart from column 0.
        /// </summary>
        private int kolonSirasi(string c)
        {
            int e = -1;
            if (c == dz.ctf(-1751714487)) e = 0;
            else if (c == dz.ctf(-1751714469)) e = 1;
            else if (c == dz.ctf(-1751807713)) e = 2;
            else if (c == dz.ctf(-1751807666)) e = 3;
            else if (c == dz.ctf(-1751714116)) e = 4;
            else if (c == dz.ctf(-1751807244)) e = 4;
            else if (c == dz.ctf(-1751807425)) e = 5;
            else if (c == dz.ctf(-1751807362)) e = 6;
            else if (c == dz.ctf(-1751807414)) e = 7;
            else if (c == dz.ctf(-1751807061)) e = 8;
            else if (c == dz.ctf(-1751807086)) e = 9;
            else if (c == dz.ctf(-1751714173)) e = 10;
            else if (c == dz.ctf(-1751807035)) e = 11;
            else if (c == dz.ctf(-1751807178)) e = 12;
            else if (c == dz.ctf(-1751807201)) e = 13;
            else if (c == dz.ctf(-1751807164)) e = 14;
            else if (c == dz.ctf(-1751714104)) e = 16;
            return e;
        }
        /// <summary>
        /// Counterpart of kolonSirasi that numbers from 1 to 12 and returns 0 when nothing matches,
        /// so 0 here means "not found" rather than a first column.
        /// </summary>
        private int kolonNumarasi(string c)
        {
            int e = 0;
            if (c == dz.ctf(-1751806936)) e = 1;
            else if (c == dz.ctf(-1751714083)) e = 2;
            else if (c == dz.ctf(-1751714300)) e = 3;
            else if (c == dz.ctf(-1751806567)) e = 4;
            else if (c == dz.ctf(-1751714227)) e = 5;
            else if (c == dz.ctf(-1751806642)) e = 6;
            else if (c == dz.ctf(-1751806295)) e = 7;
            else if (c == dz.ctf(-1751806275)) e = 8;
            else if (c == dz.ctf(-1751806288)) e = 9;
            else if (c == dz.ctf(-1751689448)) e = 10;
            else if (c == dz.ctf(-1751806220)) e = 11;
            else if (c == dz.ctf(-1751806449)) e = 12;
            return e;
        }
        /// <summary>
        /// Returns true only if, after the loop, at least one entry in police has ZeyilStatu equal
        /// to the compared value. An exception at any step aborts the remaining policies, logs
        /// Durum.Log(5), advances the progress counter and returns false.
        /// </summary>
        public bool pdftransfer()
        {
            bool eq = false;
            try
            {
                linkAl();
                loginOl();
                raporSayfasiniAc();
                foreach (PoliceSurrogate j in police)
                {
                    // qpo must be set before the call because pdfRaporAl writes the downloaded
                    // path into qpo.Dokuman and copies qpo's ids into the attachment record.
                    qpo = j;
                    pdfRaporAl(j.PoliceNo, j.ZeyilNo);
                }
                eq = police.Where(t => t.ZeyilStatu == dz.ctf(-1752090112)).Count() > 0;
            }
            catch (Exception)
            {
                log = Durum.Log(5);
                barDurum.Durum++;
            }
            return eq;
        }
        /// <summary>
        /// Reads a page without following redirects and parses it as UTF-8 HTML. Each of the three
        /// form values is overwritten only when its node exists; otherwise the value from an
        /// earlier page stays. The method returns the link field, not the page, so callers get
        /// whatever an earlier call left there.
        /// </summary>
        private string raporSayfasiniAc() {
            log = dz.ctf(-1751724916);
            HttpWebRequest i = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752140345));

            HtmlAgilityPack.HtmlDocument s;
            
            // Cookies are copied from kukiler for every request, so cookies the server sets in
            // this response are not sent with later requests unless they are added to kukiler.
            System.Net.CookieContainer r = new System.Net.CookieContainer();
            foreach(CookieBilgisi c in kukiler) {
                r.Add(new System.Uri(dz.ctf(-1752075578)), new Cookie(c.Name, c.Value));
            }

            if (isProxy || Degiskenler.isProxySifreKullan) {
                WebProxy o = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan) {
                    o.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                i.Proxy = o;
            }
            
            // With redirects off, a redirect response is read as it is; its body then usually
            // lacks the nodes, and the stored form values stay unchanged.
            i.AllowAutoRedirect = false;
            i.Method = dz.ctf(-1751902043);
            i.CookieContainer = r;
            i.Accept = dz.ctf(-1751901845);
            i.Referer = dz.ctf(-1752075633);
            i.UserAgent = dz.ctf(-1751869455);
            i.Host = dz.ctf(-1752075545);
            i.Headers.Add(dz.ctf(-1751901870));

            using (WebResponse a = i.GetResponse()) {
                
                WebHeaderCollection n = a.Headers;
                
                Stream b = a.GetResponseStream();
                string d = new StreamReader(b, Encoding.UTF8).ReadToEnd();

                s = new HtmlAgilityPack.HtmlDocument();
                
                s.LoadHtml(d);
                if(s.DocumentNode.SelectSingleNode(dz.ctf(-1751901545)) != null) {
                    // The value is URL-encoded here because pdfRaporAl pastes it into the form
                    // body without encoding it again.
                    __VIEWSTATE = HttpUtility.UrlEncode(s.DocumentNode.SelectSingleNode(dz.ctf(-1751901545)).GetAttributeValue(dz.ctf(-1751790645), string.Empty));
                }
                if(s.DocumentNode.SelectSingleNode(dz.ctf(-1751901448)) != null) {
                    __EVENTVALIDATION = HttpUtility.UrlEncode(s.DocumentNode.SelectSingleNode(dz.ctf(-1751901448)).GetAttributeValue(dz.ctf(-1751790645), string.Empty));
                }
                if(s.DocumentNode.SelectSingleNode(dz.ctf(-1751655092)) != null) {
                    __VIEWSTATEGENERATOR = HttpUtility.UrlEncode(s.DocumentNode.SelectSingleNode(dz.ctf(-1751655092)).GetAttributeValue(dz.ctf(-1751790645), string.Empty));
                }
                a.Close();
                return link;
            }
        }

        /// <summary>
        /// Builds a form body by concatenation, posts it and returns the raw response text. Only
        /// the three stored form values are URL-encoded; policeNo, zeyilNo and Kullanici go in as
        /// given. The response is read with StreamReader's default UTF-8 decoding.
        /// </summary>
        public string pdfRaporAl(string policeNo, string zeyilNo) {
            log = Durum.Log(4);
            barDurum.Durum++;

            string ix = dz.ctf(-1751724900) + policeNo + dz.ctf(-1751724933) + zeyilNo + dz.ctf(-1752130772) + Kullanici + dz.ctf(-1752086700) + policeNo + dz.ctf(-1751724321) + zeyilNo + dz.ctf(-1752130334) + __VIEWSTATE + dz.ctf(-1751654707) + __VIEWSTATEGENERATOR + dz.ctf(-1751901667) + __EVENTVALIDATION + dz.ctf(-1752130466) + Kullanici + dz.ctf(-1752132864);
            byte[] f = UTF8Encoding.UTF8.GetBytes(ix);
            HttpWebRequest i = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752140345));
            CookieContainer r = new System.Net.CookieContainer();
            
            foreach(CookieBilgisi c in kukiler) {
                r.Add(new System.Uri(dz.ctf(-1752075578)), new Cookie(c.Name, c.Value));
            }

            if (isProxy || Degiskenler.isProxySifreKullan) {
                WebProxy o = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan) {
                    o.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                i.Proxy = o;
            }
            
            i.CookieContainer = r;
            i.Method = dz.ctf(-1751901272);
            // ContentLength must be the UTF-8 byte count, not the character count, because
            // non-ASCII characters take more than one byte.
            i.ContentLength = f.Length;
            i.Referer = dz.ctf(-1752140345);
            i.Accept = dz.ctf(-1751889600);
            i.UserAgent = dz.ctf(-1751877300);
            i.ContentType = dz.ctf(-1751876228);
            i.Host = dz.ctf(-1752075545);
            i.Headers.Add(dz.ctf(-1751901870));
            i.Headers.Add(dz.ctf(-1751726561));
            i.Headers.Add(dz.ctf(-1751873497));
            i.Headers.Add(dz.ctf(-1751658172));

            // The body is written and the stream closed before GetResponse so the full request is
            // sent first.
            Stream qy = i.GetRequestStream();
            qy.Write(f, 0, f.Length);
            qy.Close();

            using (WebResponse a = i.GetResponse()) {
                
                WebHeaderCollection n = a.Headers;
                
                Stream b = a.GetResponseStream();
                string d = new StreamReader(b).ReadToEnd();

                try
                {
                    // The download runs when either of the two markers is missing. To find the
                    // link, k points 2 characters past the first match and j one character before
                    // the next terminator. If that terminator is absent, IndexOf gives -1, j
                    // becomes -2 and a second terminator is tried. Example: a match at 100 gives
                    // k=102; a terminator at 150 gives j=149 and a 47-character link.
                    if (d.IndexOf(dz.ctf(-1751726490)) == -1 || d.IndexOf(dz.ctf(-1751726470)) == -1)
                    {
                        int k = d.IndexOf(dz.ctf(-1751748712)) + 2;
                        int j = d.IndexOf(dz.ctf(-1751793878), k) - 1;
                        if (j == -2)
                        {
                            j = d.IndexOf(dz.ctf(-1751868765), k) - 1;
                        }

                        link = d.Substring(k, j - k);

                        // Path.Combine with one argument just returns the temp path, which ends in
                        // a separator, so the file name is appended directly. Two links with the
                        // same base name write to the same file.
                        string h = Path.Combine(Path.GetTempPath()) + Path.GetFileNameWithoutExtension(link) + dz.ctf(-1751868398);
                        using (WebClient oo = new WebClient())
                        {
                            oo.DownloadFile(link, h);
                        }

                        qpo.Dokuman = h;

                        //dosya ici ekler kaydediliyor Polis bazında.
                        PoliceEklerSurregate pes = new PoliceEklerSurregate();
                        pes.PoliceID = qpo.PolId;
                        pes.Aciklama = h;
                        pes.PoliceNo = qpo.PoliceNo;
                        pes.ZeyilNo = qpo.ZeyilNo;
                        pes.MusID = qpo.MusID;
                        
                        // The whole file is loaded into memory for the attachment record, and the
                        // int cast limits this to files under 2 GB.
                        FileStream ooo = new FileStream(h, FileMode.Open, FileAccess.Read);
                        BinaryReader oi = new BinaryReader(ooo);
                        byte[] mo = oi.ReadBytes((int)ooo.Length);
                        oi.Close();
                        ooo.Close();

                        pes.Dosya = mo;
                        pes.DosyaAdi = Path.GetFileName(h);
                        pes.DosyaUzanti = Path.GetExtension(h);
                        ekler.Add(pes);
                    }
                } catch(Exception rt) {
                    // The exception text is discarded, so a failed extraction, download or file
                    // read leaves that policy without an attachment. The response is still
                    // returned.
                    rt.ToString();
                }
                return d;
            }
        }

        #region Tahsilat
        /// <summary>
        /// The call order matters: TahsilatReport builds its URL from __coolite, which TahsilatMenu
        /// sets. Afterwards logtransferI runs when rows were kept. logtransferO runs when IsOkunan
        /// shows records were read but none were kept. On an exception the failure is logged and
        /// the current tahsilat list is returned, possibly partly filled.
        /// </summary>
        public List<TahsilatHavuzuSurregate> tahsilattransfer()
        {
            try
            {
                linkAl();
                loginOl();
                TahsilatMenu();
                TahsilatReport();
                qqj();

                if (tahsilat.Count > 0)
                {
                    logtransferI();
                }
                else if (IsOkunan > 0)
                {
                    logtransferO(IsOkunan.ToString() + dz.ctf(-1751851509), string.Empty);
                }
            }
            catch (Exception)
            {
                log = Durum.Log(5);
            }
            return tahsilat;
        }
        /// <summary>
        /// Decodes the page with a named encoding and cuts __coolite from the start of one marker
        /// up to the next marker after it, so the first marker is included. Example: po=500 and
        /// op=540 give 40 characters starting at 500. If the first marker is absent, po is -1 and
        /// IndexOf with a negative start throws ArgumentOutOfRangeException.
        /// </summary>
        public string TahsilatMenu()
        {
            HttpWebRequest xxxq = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752075907));


            CookieContainer yy = new System.Net.CookieContainer();

            foreach (CookieBilgisi c in kukiler)
            {
                // The cookies are registered under a different URI value than in the document
                // methods, and the container only sends them to requests whose host and path match
                // that URI.
                yy.Add(new System.Uri(dz.ctf(-1752075633)), new Cookie(c.Name, c.Value));
            }

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy xxx = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    xxx.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                xxxq.Proxy = xxx;
            }

            xxxq.Method = dz.ctf(-1751902043);
            xxxq.CookieContainer = yy;
            xxxq.Accept = dz.ctf(-1751901845);
            xxxq.Referer = dz.ctf(-1752075633);
            xxxq.UserAgent = dz.ctf(-1751877300);
            xxxq.Host = dz.ctf(-1752075545);
            xxxq.Headers.Add(dz.ctf(-1751901870));

            using (WebResponse xx = xxxq.GetResponse())
            {
                WebHeaderCollection yutg = xx.Headers;

                Stream yu = xx.GetResponseStream();
                string htmlData = new StreamReader(yu, System.Text.Encoding.GetEncoding(dz.ctf(-1751901793))).ReadToEnd();


                int po = htmlData.IndexOf(dz.ctf(-1751657751));
                int op = htmlData.IndexOf(dz.ctf(-1751665429), po);

                __coolite = htmlData.Substring(po, op - po);

                #region VIEWSTATE

                HtmlAgilityPack.HtmlDocument loginPageDoc = new HtmlAgilityPack.HtmlDocument();
                loginPageDoc.LoadHtml(htmlData);

                // Unlike raporSayfasiniAc, these lookups have no null checks. A page without the
                // nodes throws NullReferenceException, which tahsilattransfer's catch handles.
                __VIEWSTATE = HttpUtility.UrlEncode(loginPageDoc.DocumentNode.SelectSingleNode(dz.ctf(-1751901545)).GetAttributeValue(dz.ctf(-1751790645), string.Empty));
                __VIEWSTATEGENERATOR = HttpUtility.UrlEncode(loginPageDoc.DocumentNode.SelectSingleNode(dz.ctf(-1751655092)).GetAttributeValue(dz.ctf(-1751790645), string.Empty));
                __EVENTVALIDATION = HttpUtility.UrlEncode(loginPageDoc.DocumentNode.SelectSingleNode(dz.ctf(-1751901448)).GetAttributeValue(dz.ctf(-1751790645), string.Empty));

                #endregion VIEWSTATE

                return htmlData;
            }
        }
        /// <summary>
        /// Requests the base URL plus __coolite with gzip and deflate decompression on. It strips a
        /// fixed substring from the body and then extracts region and agency name/number pairs into
        /// fields.
        /// </summary>
        public string TahsilatReport()
        {
            HttpWebRequest xxxq = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752075578) + __coolite);

            CookieContainer yy = new System.Net.CookieContainer();

            foreach (CookieBilgisi c in kukiler)
            {
                yy.Add(new System.Uri(dz.ctf(-1752075633)), new Cookie(c.Name, c.Value));
            }

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy xxx = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    xxx.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                xxxq.Proxy = xxx;
            }

            xxxq.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            xxxq.Method = dz.ctf(-1751902043);
            xxxq.CookieContainer = yy;
            xxxq.Accept = dz.ctf(-1751657763);
            xxxq.Referer = dz.ctf(-1752075743);
            xxxq.UserAgent = dz.ctf(-1751877300);
            xxxq.Host = dz.ctf(-1752075545);
            xxxq.Headers.Add(dz.ctf(-1751901870));
            xxxq.Headers.Add(dz.ctf(-1751869837));

            using (WebResponse xx = xxxq.GetResponse())
            {
                WebHeaderCollection yutg = xx.Headers;

                Stream yu = xx.GetResponseStream();
                string logData = new StreamReader(yu, System.Text.Encoding.UTF8).ReadToEnd().Replace(dz.ctf(-1751875654), string.Empty);

                

                {
                    // Extraction trace: po finds a label, op sits 8 characters past the next
                    // marker and pop at the terminator after it. The name is op..pop-1,
                    // URL-encoded. gip is 2 before the next marker, and Substring(pop+1,
                    // gip-pop+1) ends right before that marker. Example: pop=200 and a marker at
                    // 210 give gip=208, a length of 9, and characters 201 to 209.
                    int po = logData.IndexOf(dz.ctf(-1752075661));
                    int op = logData.IndexOf(dz.ctf(-1751657496), po) + 8;
                    int pop = logData.IndexOf(dz.ctf(-1751793878), op);
                    bolgeAdi = HttpUtility.UrlEncode(logData.Substring(op, pop - op));
                    int gip = logData.IndexOf(dz.ctf(-1751879007), pop) - 2;
                    bolgeNo = logData.Substring(pop + 1, gip - pop + 1);

                    // The agency search starts again from the beginning of the text, so the agency
                    // label is found independently of where the region values ended.
                    po = logData.IndexOf(dz.ctf(-1752075685));
                    op = logData.IndexOf(dz.ctf(-1751657496), po) + 8;
                    pop = logData.IndexOf(dz.ctf(-1751793878), op);
                    acenteAdi = HttpUtility.UrlEncode(logData.Substring(op, pop - op));
                    gip = logData.IndexOf(dz.ctf(-1751879007), pop) - 2;
                    acenteNo = logData.Substring(pop + 1, gip - pop + 1);
                }

                

                return logData;
            }
        }
        #endregion Tahsilat
    }
}
