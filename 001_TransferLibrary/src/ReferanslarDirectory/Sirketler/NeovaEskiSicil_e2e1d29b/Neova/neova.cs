/*
 * Logs into an insurer's ASP.NET web portal session, fetches policy pages, and turns the policy
 * XML it receives into PoliceSurrogate records for transfer. raporSayfasiAl reads the hidden
 * form-state fields from a report page and stores them URL-encoded. aluAl posts those fields back
 * with the date range and login fields, and cuts an ALU token out of the reply into muw, which
 * policeSayfasiAl then puts on the policy-list URL. xmlOku parses policy XML from a string or from
 * the Dosya file, keeps or skips each policy by matching it against kontrol, and adds the mapped
 * surrogates to mus while it updates the counters and barDurum. pdftransfer runs login5, sbq and
 * then pdfRaporAl for each entry in police.
 */
using HtmlAgilityPack;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Xml.Linq;
using BeltaVik;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    public partial class tNeova
    {
        /// <summary>
        /// Posts the left-navigation form back to the portal and stores in muw the ALU value found
        /// in the reply. It returns true whenever no exception is thrown, and any network or
        /// parsing exception reaches the caller.
        /// </summary>
        private bool aluAl()
        {
            // Builds the form-urlencoded body by plain concatenation, so every value must already
            // be URL-encoded. raporSayfasiAl stores the three state fields that way. The
            // btnSubmitMTrafik.x and .y pair is how an ASP.NET image button reports a click, so
            // the server handles this post as a press of that button.
            string vs = @"__EVENTTARGET=&__EVENTARGUMENT=&__LASTFOCUS=&ctl00%24cbVoussoirLeftNavigation%24txtBaslangicTarih=" + baslangicTarihi + "&ctl00%24cbVoussoirLeftNavigation%24txtBitisTarih=" + bitisTarihi + "&ctl00%24cbVoussoirLeftNavigation%24ucMobileTrafik%24lstUrun=" + mvj[0] + "&ctl00%24cbVoussoirLeftNavigation%24ucMobileTrafik%24hiddenUrunKod=" + mvk[0] + "&ctl00%24cbVoussoirLeftNavigation%24ucMobileTrafik%24hiddenLoginName=" + kullaniciAdi + "&ctl00%24cbVoussoirLeftNavigation%24ucMobileTrafik%24hiddenBasTarihi=" + baslangicTarihi + "&ctl00%24cbVoussoirLeftNavigation%24ucMobileTrafik%24hiddenBitTarihi=" + bitisTarihi + "&ctl00%24cbVoussoirLeftNavigation%24ucBolgeKontrol%24hiddenUrunKod=" + mvj[0] + "&ctl00%24cbVoussoirLeftNavigation%24ucBolgeKontrol%24hiddenBolgeKod=" + bolgeAdi + "&ctl00%24cbVoussoirLeftNavigation%24ucBolgeKontrol%24hiddenTumu=" + mvk[0] + "&ctl00%24cbVoussoirLeftNavigation%24ucBolgeKontrol%24hiddenLoginName=" + mvh + "&__VIEWSTATE=" + __VIEWSTATE + "&__VIEWSTATEGENERATOR=" + __VIEWSTATEGENERATOR + "&__EVENTVALIDATION=" + __EVENTVALIDATION + "&ctl00%24cbVoussoirLeftNavigation%24btnSubmitMTrafik.x=42&ctl00%24cbVoussoirLeftNavigation%24btnSubmitMTrafik.y=9";

            // The body is sent as UTF-8 bytes, and ContentLength below is set from this byte
            // count, not from the string length.
            byte[] vu = Encoding.UTF8.GetBytes(vs);
            HttpWebRequest vy = (HttpWebRequest)WebRequest.Create("https://bireysel.neova.com.tr");
            CookieContainer vd = new CookieContainer();
            // Copies each stored cookie name and value into a new container under one fixed URI.
            foreach (CookieBilgisi lg in kukiler)
            {
                vd.Add(new Uri("http://www.pelrorio.com/"), new System.Net.Cookie(lg.Name, lg.Value));
            }
            // A proxy is used when either flag is set, and credentials are attached only when the
            // password setting is on. The second argument to WebProxy bypasses the proxy for local
            // addresses.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy bh = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    bh.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                vy.Proxy = bh;
            }
            vy.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            vy.Method = "POST";
            // ContentLength has to be set before GetRequestStream is called, because the request
            // headers go out at that point.
            vy.ContentLength = vu.Length;
            vy.CookieContainer = vd;
            vy.Referer = "https://bireysel.neova.com.tr";
            vy.Accept = "text/html, application/xhtml+xml, */*";
            vy.UserAgent = "Mozilla/5.0 (Windows NT 6.3; Trident/7.0; rv:11.0) like Gecko";
            vy.ContentType = "application/x-www-form-urlencoded";
            vy.Host = "bireysel.neova.com.tr";
            vy.Headers.Add("Accept-Language: en-US,en;q=0.5");
            vy.Headers.Add("Cache-Control: no-cache");
            vy.Headers.Add("Accept-Encoding: gzip, deflate");
            vy.Headers.Add("DNT: 1");
            // Writing and closing the request stream finishes the POST body. GetResponse then
            // sends the request and waits for the reply.
            Stream vh = vy.GetRequestStream();
            vh.Write(vu, 0, vu.Length);
            vh.Close();
            WebResponse vj = vy.GetResponse();
            WebHeaderCollection vk = (WebHeaderCollection)vj.Headers;
            string vl = new StreamReader(vj.GetResponseStream(), Encoding.UTF8).ReadToEnd();
            int xc, cx;

            // Finds the start of the token just past the nine-character marker "AbsF?ALU=". For a
            // reply containing AbsF?ALU=abc",false the result muw is "abc". If the marker is
            // missing, IndexOf gives -1, so xc becomes 8.
            xc = vl.IndexOf("AbsF?ALU=") + 9;
            // The end is the first "\",false" anywhere in the body. If it is missing, or comes
            // before xc, the length passed to Substring is negative and it throws
            // ArgumentOutOfRangeException.
            cx = vl.IndexOf("\",false");
            muw = vl.Substring(xc, cx - xc);
            vj.Close();

            return true;
        }
        /// <summary>
        /// Downloads the policy-list page with the ALU token in muw and returns its HTML, or an
        /// empty string if any step throws, because the catch swallows every exception.
        /// </summary>
        private string policeSayfasiAl()
        {
            string htmlCode = string.Empty;
            try
            {
                // The status log and the progress bar move forward before the request, so they
                // advance even when the download then fails.
                log = Durum.Log(6);
                barDurum.Durum++;
                // No cookie container is set on this request, so the session is carried only by
                // the ALU value in the query string.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://bireysel.neova.com.tr/UrunPages/Mobile/Trafik/Policelerim.aspx?ALU=" + muw);
                if (isProxy || Degiskenler.isProxySifreKullan)
                {
                    WebProxy proxyObject = new WebProxy(proxy, true);
                    if (Degiskenler.isProxySifreKullan)
                        proxyObject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                    request.Proxy = proxyObject;
                }
                request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
                request.Method = "GET";
                request.Accept = "*/*";
                request.UserAgent = "Mozilla/5.0 (Windows NT 6.3; Trident/7.0; rv:11.0) like Gecko";
                request.Host = "bireysel.neova.com.tr";
                request.Headers.Add("Accept-Language: de,en-US;q=0.7,en;q=0.3");
                request.Headers.Add("Cache-Control: no-cache");
                WebResponse response = request.GetResponse();
                WebHeaderCollection whc = (WebHeaderCollection)response.Headers;
                // The body is decoded as Windows-1254, the Turkish code page, not as UTF-8 like
                // the other responses here.
                htmlCode = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding("Windows-1254"))
                    .ReadToEnd();
            }
            catch
            {

            }
            return htmlCode;
        }
        /// <summary>
        /// Parses policy XML and converts every Table element into a PoliceSurrogate added to mus,
        /// or counts it as already recorded or failed. A non-empty string is parsed directly, and
        /// an empty one makes the method load the file at Dosya. A null argument passes the first
        /// test and then throws at Replace.
        /// </summary>
        public void xmlOku(string xml)
        {
            XDocument doc;
            if (xml != string.Empty)
            {
                // Removes the opening parenthesis after "/Date" in every tarih element before the
                // text is parsed.
                xml = xml.Replace("<tarih>/Date(", "<tarih>/Date");
                doc = XDocument.Parse(xml);
            }
            else
            {
                doc = XDocument.Load(Dosya);
            }

            if (doc != null)
            {
                // The query is lazy: Count below runs the projection once, and the foreach runs it
                // again. A missing required element, or a Kur value that float.Parse rejects,
                // throws during Count, outside the per-policy try, and ends the whole method.
                var polices = from o in doc.Descendants("Table")
                              select new
                              {
                                  policeAdi = o.Element("UrunAdi").Value,
                                  tanzimTarihi = o.Element("TanzimTarihi").Value,
                                  baslangicTarihi = o.Element("BaslanigicTarihi").Value,
                                  bitisTarihi = o.Element("BitisTarihi").Value,
                                  policeNo = o.Element("PoliceNo").Value,
                                  zeyilNo = o.Element("ZeyilNo").Value,
                                  branskod = o.Element("UrunKod").Value,
                                  yenilemeNo = o.Element("YenilemeNo") != null ? o.Element("TanzimTarihi") == null ? "0" : o.Element("YenilemeNo").Value : "0",
                                  zeyilKod = o.Element("ZeyilKodu").Value,
                                  zeyilAdi = o.Element("ZeyilAdi").Value,
                                  sirketKodu = o.Element("SirketKodu").Value,
                                  acenteNo = o.Element("AcenteKod").Value,
                                  oncekiPoliceNo = o.Element("OncekiPoliceNo").Value,
                                  dovizTipi = o.Element("DovizTipi").Value,
                                  kur = float.Parse(o.Element("Kur").Value),
                                  sanalPos = o.Element("SanalPos").Value,
                                  netPrim = o.Element("NetPrim").Value,
                                  brutPrim = o.Element("BrutPrim").Value,
                                  komisyon = o.Element("Komisyon").Value,
                                  netPrimTL = o.Element("NetPrimTL").Value,
                                  brutPrimTL = o.Element("BrutPrimTL").Value,
                                  komisyonTL = o.Element("KomisyonTL").Value,

                                  sigortaliList = from row in o.Descendants("sigortaEttiren")
                                                  select new
                                                  {
                                                      // sigortaliList is built from the sigortaEttiren
                                                      // elements. Its rows fill the Sigortali fields below
                                                      // and give the first candidate for the
                                                      // duplicate-check identity number. Missing tc,
                                                      // vergi, il or ilce become empty strings, while a
                                                      // missing ad or soyad throws.
                                                      ad = row.Element("ad").Value,
                                                      soyad = row.Element("soyad").Value,
                                                      tc = row.Element("tc") != null ? row.Element("tc").Value : "",
                                                      vergi = row.Element("vergi") != null ? row.Element("vergi").Value : "",
                                                      il = row.Element("il") != null ? row.Element("il").Value : "",
                                                      ilce = row.Element("ilce") != null ? row.Element("ilce").Value : ""
                                                  },
                                  sigortaEttirenList = from row in o.Descendants("sigortali")
                                                       select new
                                                       {

                                                           // sigortaEttirenList is built from the sigortali
                                                           // elements, and its rows fill the SigortaEttiren
                                                           // fields.
                                                           ad = row.Element("ad").Value,
                                                           soyad = row.Element("soyad").Value,
                                                           tc = row.Element("tc") != null ? row.Element("tc").Value : "",
                                                           vergi = row.Element("vergi") != null ? row.Element("vergi").Value : "",
                                                           il = row.Element("il") != null ? row.Element("il").Value : "",
                                                           ilce = row.Element("ilce") != null ? row.Element("ilce").Value : ""
                                                       },
                                  devletList = from row in o.Descendants("trPayi")
                                               select new
                                               {
                                                   // Each trPayi row is a named tax or fund line with
                                                   // two amounts. A missing EnsonTaksit becomes an
                                                   // empty string.
                                                   aciklama = row.Element("Aciklama").Value,
                                                   evvelki = row.Element("EvvelkiTaksit").Value,
                                                   enson = row.Element("EnsonTaksit") != null ? row.Element("EnsonTaksit").Value : "",
                                               },
                                  odemeList = from row in o.Descendants("Odemeler")
                                              select new
                                              {
                                                  // Vade holds the due date. Toplam and Tutar go
                                                  // through double.Parse with the current culture when
                                                  // an installment row is enumerated.
                                                  vade = row.Element("Vade").Value,
                                                  toplam = double.Parse(row.Element("Toplam").Value),
                                                  tutar = double.Parse(row.Element("Tutar").Value)
                                              },
                                  arac = from row in o.Descendants("AracBilgileri")
                                         select new
                                         {
                                             // Vehicle and property attributes arrive as
                                             // code/value pairs. Missing elements become null, and
                                             // the code is matched by the else-if chain further
                                             // down.
                                             branskod = row.Element("Kod") != null ? row.Element("Kod").Value : null,
                                             aciklama = row.Element("Aciklama") != null ? row.Element("Aciklama").Value : null,
                                             deger = row.Element("Deger") != null ? row.Element("Deger").Value : null
                                         }
                              }
                       ;
                // Adds the number of Table elements to the read counter before any of them is
                // processed.
                IsOkunan += polices.Count();
                barDurum.Durum++;

                foreach (var polis in polices)
                {
                    try
                    {
                        // An empty renewal number is stored as "0".
                        string yenilemeNo = polis.yenilemeNo == string.Empty ? "0" : polis.yenilemeNo;
                        // The identity key is taken from the first sigortaliList row: its tc if
                        // that is not empty, otherwise its vergi. If sigortaliList is empty, it
                        // comes from the first sigortaEttirenList row, using vergi unless that is
                        // empty. A policy matches kontrol when the key, PoliceNo, ZeyilNo and
                        // SirketKodu are all equal. If both lists are empty, FirstOrDefault
                        // returns null, the access throws, and the policy is counted as failed.
                        bool Kosul = kontrol.Where(av => av.TCVergiNo == (polis.sigortaliList.Count() > 0 ? string.IsNullOrEmpty(polis.sigortaliList.FirstOrDefault().tc) ? polis.sigortaliList.Select(s => s.vergi).FirstOrDefault().ToString() : polis.sigortaliList.FirstOrDefault().tc : polis.sigortaEttirenList.FirstOrDefault().vergi == string.Empty ? polis.sigortaEttirenList.FirstOrDefault().tc : polis.sigortaEttirenList.FirstOrDefault().vergi) && av.PoliceNo == polis.policeNo && av.ZeyilNo == polis.zeyilNo && av.SirketKodu == polis.sirketKodu).Count() > 0;
                        // The test is true exactly when Kosul equals isKosullu. With isKosullu
                        // false, only policies not found in kontrol are transferred. With it true,
                        // only the ones found are.
                        if (!Kosul & !isKosullu || Kosul & isKosullu)
                        {
                            ServicePolice.PoliceSurrogate pol = new ServicePolice.PoliceSurrogate();

                            // Dates come as year-month-day text followed by "T" and a time. For a
                            // value shaped YYYY-MM-DDThh:mm:ss, the part before "T" is rearranged
                            // as DD/MM/YYYY using offsets 8, 5 and 0. Convert.ToDateTime reads
                            // that with the current culture, so the culture has to read the day
                            // first. If "T" is missing or at position 0, the date is left as the
                            // new surrogate holds it.
                            if (polis.tanzimTarihi.IndexOf("T") > 0)
                            {
                                string tanzim = polis.tanzimTarihi.Substring(0, polis.tanzimTarihi.IndexOf("T"));
                                tanzim = tanzim.Substring(8, 2) + "/" + tanzim.Substring(5, 2) + "/" + tanzim.Substring(0, 4);
                                pol.TanzimTarihi = Convert.ToDateTime(tanzim);
                            }
                            if (polis.baslangicTarihi.IndexOf("T") > 0)
                            {
                                string baslangic = polis.baslangicTarihi.Substring(0, polis.baslangicTarihi.IndexOf("T"));
                                pol.BaslangicTarihi = DateTime.Parse(baslangic.Substring(8, 2) + "/" + baslangic.Substring(5, 2) + "/" + baslangic.Substring(0, 4));
                            }
                            if (polis.bitisTarihi.IndexOf("T") > 0)
                            {
                                string bitis = polis.bitisTarihi.Substring(0, polis.bitisTarihi.IndexOf("T"));
                                pol.BitisTarihi = DateTime.Parse(bitis.Substring(8, 2) + "/" + bitis.Substring(5, 2) + "/" + bitis.Substring(0, 4));
                            }
                            // Scalar fields are copied straight from the XML. The amount fields go
                            // through Convert.ToDecimal with the current culture, so an empty or
                            // malformed amount throws and the policy is counted as failed.
                            pol.UrunKodu = polis.branskod;
                            pol.PoliceNo = polis.policeNo;
                            pol.ZeyilNo = polis.zeyilNo;
                            pol.YenilemeNo = yenilemeNo;
                            pol.ZeyilKodu = polis.zeyilKod;
                            pol.ZeyilAdi = polis.zeyilAdi;
                            pol.SirketAdi = "Neova Sigorta";
                            pol.SirketKodu = "NEOVA";
                            pol.AcenteNo = polis.acenteNo;
                            pol.OncekiPoliceNo = polis.oncekiPoliceNo;
                            pol.NetPrim = Convert.ToDecimal(polis.netPrim);
                            pol.BrutPrim = Convert.ToDecimal(polis.brutPrim);
                            pol.Komisyon = Convert.ToDecimal(polis.komisyon);
                            pol.DKomisyon = 0;
                            pol.SirketID = SirketSifre;

                            // Each row overwrites the same fields, so with several rows the last
                            // one wins. isTC is true when tc is non-empty, and then the number
                            // comes from tc instead of vergi.
                            foreach (var sigorta in polis.sigortaliList)
                            {
                                pol.SigortaliAdi = sigorta.ad;
                                pol.SigortaliSoyadi = sigorta.soyad;
                                pol.isTC = sigorta.tc != string.Empty;
                                pol.TCVergiNo = sigorta.tc != string.Empty ? sigorta.tc : sigorta.vergi;
                                // An identity number of exactly 11 characters is classed as
                                // KimlikTipi.TC. Any other length, including an empty string, is
                                // classed as YabanciKimlik.
                                pol.SKimlikTipi = pol.TCVergiNo.Length == 11 ? (int)KimlikTipi.TC : (int)KimlikTipi.YabanciKimlik;
                                pol.SigortaliIlAdi = sigorta.il;
                                pol.SigortaliIlceAdi = sigorta.ilce;
                            }
                            foreach (var sigortaEttiren in polis.sigortaEttirenList)
                            {
                                pol.SigortaEttirenAdi = sigortaEttiren.ad;
                                pol.SigortaEttirenSoyadi = sigortaEttiren.soyad;
                                pol.SigortaEttirenTCVergi = sigortaEttiren.tc != string.Empty ? sigortaEttiren.tc : sigortaEttiren.vergi;
                                pol.SigortaEttirenisTC = sigortaEttiren.tc != string.Empty;
                                pol.SEKimlikTipi = pol.SigortaEttirenTCVergi.Length == 11 ? (int)KimlikTipi.TC : (int)KimlikTipi.YabanciKimlik;
                                pol.SigortaEttirenIlAdi = sigortaEttiren.il;
                                pol.SigortaEttirenIlceAdi = sigortaEttiren.ilce;
                            }
                            // GiderVergisi rows are added up across the list into tt and tte. For
                            // the other named lines, a later row with the same name overwrites an
                            // earlier one.
                            decimal tt = 0, tte = 0;
                            foreach (var devlet in polis.devletList)
                            {
                                // evvelki fills the base field and enson fills the matching TL
                                // field. An empty enson makes Convert.ToDecimal throw, which sends
                                // the policy to the failed count.
                                if (devlet.aciklama == "Yangin_Sigortasi_Vergisi")
                                {
                                    pol.YSV = Convert.ToDecimal(devlet.evvelki);
                                    pol.YSVTL = Convert.ToDecimal(devlet.enson);
                                }
                                if (devlet.aciklama == "GiderVergisi")
                                {
                                    tt += Convert.ToDecimal(devlet.evvelki);
                                    tte += Convert.ToDecimal(devlet.enson);
                                }
                                if (devlet.aciklama == "TrafikGD")
                                {
                                    pol.TrafikGelistirmeFonu = Convert.ToDecimal(devlet.evvelki);
                                    pol.TrafikGelistirmeFonuTL = Convert.ToDecimal(devlet.enson);
                                }
                                if (devlet.aciklama == "GuvenceHesabiPayi")
                                {
                                    pol.GuvenceHesapPayi = Convert.ToDecimal(devlet.evvelki);
                                    pol.GuvenceHesapPayiTL = Convert.ToDecimal(devlet.enson);
                                }
                            }
                            pol.GiderVergisi = tt;
                            pol.GiderVergisiTL = tte;
                            pol.NetPrimTL = Convert.ToDecimal(polis.netPrimTL);
                            pol.BrutPrimTL = Convert.ToDecimal(polis.brutPrimTL);
                            pol.KomisyonTL = Convert.ToDecimal(polis.komisyonTL);
                            pol.DKomisyon = 0;
                            // "TRY" is renamed to "TL", and the TL fallback below compares against
                            // "TL".
                            pol.DovizTipi = polis.dovizTipi == "TRY" ? "TL" : polis.dovizTipi;
                            pol.Kur = polis.kur;
                            pol.SirketID = SirketSifre;
                            // Virtual POS is set when the XML value is "3" or the SanalPos field
                            // is set. TahsilatSekli then becomes 1 for virtual POS and 0
                            // otherwise.
                            pol.SanalPos = polis.sanalPos == "3" || SanalPos;
                            pol.TahsilatSekli = pol.SanalPos ? 1 : 0;
                            try
                            {
                                // A zero rate is treated as 1, so the conversion below never
                                // zeroes the amounts.
                                if (pol.Kur == 0)
                                    pol.Kur = 1;
                                // The TL amounts are filled only when NetPrimTL came back as zero
                                // and NetPrim is not zero. Any exception inside this block is
                                // swallowed, so the policy is still added with whatever values
                                // were set.
                                if (pol.NetPrimTL == 0 && pol.NetPrim != 0)
                                {
                                    // For a TL policy the base amounts are copied unchanged into
                                    // the TL fields.
                                    if (pol.DovizTipi == "TL")
                                    {
                                        pol.NetPrimTL = pol.NetPrim;
                                        pol.BrutPrimTL = pol.BrutPrim;
                                        pol.KomisyonTL = pol.Komisyon;
                                        pol.GiderVergisiTL = pol.GiderVergisi;
                                        pol.YSVTL = pol.YSV;
                                        pol.TrafikGelistirmeFonuTL = pol.TrafikGelistirmeFonu;
                                        pol.GuvenceHesapPayiTL = pol.GuvenceHesapPayi;
                                    }
                                    else
                                    {
                                        // Each amount is multiplied through float by the rate and
                                        // rounded to 2 places. For example, NetPrim 100 at Kur
                                        // 30.5 gives 3050.00. The float step can add a small
                                        // binary error before the rounding.
                                        pol.NetPrimTL = Math.Round(Convert.ToDecimal((float)pol.NetPrim * pol.Kur), 2);
                                        pol.BrutPrimTL = Math.Round(Convert.ToDecimal((float)pol.BrutPrim * pol.Kur), 2);
                                        pol.KomisyonTL = Math.Round(Convert.ToDecimal((float)pol.Komisyon * pol.Kur), 2);
                                        pol.GiderVergisiTL = Math.Round(Convert.ToDecimal((float)pol.GiderVergisi * pol.Kur), 2);
                                        pol.YSVTL = Math.Round(Convert.ToDecimal((float)pol.YSV * pol.Kur), 2);
                                        pol.TrafikGelistirmeFonuTL = Math.Round(Convert.ToDecimal((float)pol.TrafikGelistirmeFonu * pol.Kur), 2);
                                        pol.GuvenceHesapPayiTL = Math.Round(Convert.ToDecimal((float)pol.GuvenceHesapPayi * pol.Kur), 2);
                                    }
                                }
                            }
                            catch
                            {

                            }
                            pol.Plaka = string.Empty;

                            string[] tescilR = new string[2];
                            // Walks the attribute pairs, and the first code that matches decides
                            // which field gets the value. Codes not listed are ignored.
                            foreach (var arac in polis.arac)
                            {
                                if (arac.branskod == "3090")
                                {
                                    pol.AracSasiNo = arac.deger;
                                }
                                else if (arac.branskod == "3088")
                                {
                                    pol.AracMarkaTipi = arac.deger;
                                }
                                else if (arac.branskod == "TRF")
                                {
                                    pol.AracMotorNo = arac.deger;
                                }
                                else if (arac.branskod == "3011")
                                {
                                    // The usage type keeps only the text before the first '/',
                                    // trimmed. A null value is stored as null.
                                    if (arac.deger != null)
                                    {
                                        tescilR = arac.deger.Split('/');
                                        pol.AracKullanimTarzi = tescilR[0].Trim();
                                    }
                                    else
                                    {
                                        pol.AracKullanimTarzi = arac.deger;
                                    }
                                }
                                else if (arac.branskod == "3063")
                                {
                                    pol.AracModelYili = arac.deger;
                                }
                                else if (arac.branskod == "3527")
                                {
                                    pol.AracMarkasi = arac.deger;
                                }
                                else if (arac.branskod == "3088")
                                {
                                    pol.AracMarkaTipi = arac.deger;
                                }
                                else if (arac.branskod == "TRF")
                                {
                                    pol.AracMotorNo = arac.deger;
                                }
                                else if (arac.branskod == "TRM")
                                {
                                    pol.AracSasiNo = arac.deger;
                                }
                                else if (arac.branskod == "3090")
                                {
                                    pol.AracSasiNo = arac.deger;
                                }
                                else if (arac.branskod == "3119")
                                {
                                    // For the registration code and number, null becomes an empty
                                    // string.
                                    pol.tescilKod = arac.deger == null ? string.Empty : arac.deger;
                                }
                                else if (arac.branskod == "1200")
                                {
                                    pol.tescilNo = arac.deger == null ? string.Empty : arac.deger;
                                }
                                else if (arac.branskod == "TMM")
                                {
                                    // Registration dates come from any of three codes, whichever
                                    // appears last. Their '/' separators become '.'.
                                    pol.TrafikTescilTarihi = arac.deger == null ? string.Empty : arac.deger.Replace('/', '.');
                                }
                                else if (arac.branskod == "3064")
                                {
                                    pol.TrafikTescilTarihi = arac.deger == null ? string.Empty : arac.deger.Replace('/', '.');
                                }
                                else if (arac.branskod == "3529")
                                {
                                    pol.TrafikTescilTarihi = arac.deger == null ? string.Empty : arac.deger.Replace('/', '.');
                                }
                                else if (arac.branskod == "3530")
                                {
                                    pol.SigortaliTelefon = arac.deger == null ? string.Empty : arac.deger.Replace('/', '.');
                                }
                                else if (arac.branskod == "111")
                                {
                                    pol.OncekiAcenteKodu = arac.deger;
                                }
                                else if (arac.branskod == "TRP" && string.IsNullOrEmpty(pol.OncekiPoliceNo))
                                {
                                    // The previous policy number from the attribute list is used
                                    // only when the policy's own OncekiPoliceNo is empty.
                                    pol.OncekiPoliceNo = arac.deger;
                                }
                                else if (arac.branskod == "3053")
                                {
                                    pol.OncekiYenilemeNo = arac.deger;
                                }
                                else if (arac.branskod == "3111")
                                {
                                    pol.OncekiSirketKodu = arac.deger;
                                }
                                else if (arac.branskod == "1201")
                                {
                                    pol.DaskPoliceNo = arac.deger;
                                }
                                else if (arac.branskod == "3618")
                                {
                                    pol.Ada = arac.deger;
                                }
                                else if (arac.branskod == "4200")
                                {
                                    pol.Pafta = arac.deger;
                                }
                                else if (arac.branskod == "4201")
                                {
                                    pol.Parsel = arac.deger;
                                }
                                else if (arac.branskod == "4362")
                                {
                                    pol.SayfaNo = arac.deger;
                                }
                            }

                            if (pol.Plaka != string.Empty)
                            {
                                try
                                {
                                    string pl = string.Empty;
                                    string plak = pol.Plaka.Substring(0, 2);
                                    foreach (char c in plak)
                                    {
                                        if (Char.IsDigit(c)) { pl += c.ToString(); }
                                    }
                                    if (pl.Length == 1)
                                    { pol.Plaka = "0" + pol.Plaka; }
                                    else if (pl.Length == 3)
                                    {
                                        pol.Plaka = pol.Plaka.Substring(1);
                                    }
                                }
                                catch
                                {

                                }
                            }
                            // The record date, month and year all follow the issue date, so a
                            // missing issue date leaves them at the surrogate's default date.
                            pol.KayitTarihi = pol.TanzimTarihi;
                            pol.Ay = pol.TanzimTarihi.Month;
                            pol.Yil = pol.TanzimTarihi.Year;

                            // Installments are numbered from 1 in the order of the Odemeler
                            // elements.
                            pol.Taksit = new List<ServicePolice.TaksitlerSurregate>();
                            int taksitNoo = 1;
                            foreach (var taksitt in polis.odemeList)
                            {
                                ServicePolice.TaksitlerSurregate taksitlers = new ServicePolice.TaksitlerSurregate();
                                taksitlers.TaksitNo = taksitNoo;
                                // Due dates use the same cut at "T" and day-first rearrangement as
                                // the policy dates. Here a missing "T" makes IndexOf return -1,
                                // Substring throws, and the policy is counted as failed.
                                string taksitTarihi = taksitt.vade.Substring(0, taksitt.vade.IndexOf("T"));
                                taksitTarihi = taksitTarihi.Substring(8, 2) + "/" + taksitTarihi.Substring(5, 2) + "/" + taksitTarihi.Substring(0, 4);
                                taksitlers.Tarih = Convert.ToDateTime(taksitTarihi);
                                taksitlers.Tutar = Convert.ToDecimal(taksitt.tutar);
                                // For a negative gross premium, positive installment amounts are
                                // negated so the installments carry the same sign. A Tutar of 250
                                // on a BrutPrim of -250 becomes -250.
                                if (pol.BrutPrim < 0 & taksitlers.Tutar > 0)
                                    taksitlers.Tutar *= -1;
                                // Paid and received amounts start at zero. Installments are
                                // flagged as coming from the company (isSirket) and not as policy
                                // records (isPolice).
                                taksitlers.OdenenTutar = 0;
                                taksitlers.AlinanTutar = 0;
                                taksitlers.SanalPos = pol.SanalPos;
                                taksitlers.isPolice = false;
                                taksitlers.isSirket = true;
                                pol.Taksit.Add(taksitlers);
                                taksitNoo++;
                            }

                            try
                            {
                                // The branch name and number come from the shared Branslar table
                                // by product code. An unknown code gets BransNo 19, and a lookup
                                // exception leaves both fields unset.
                                Branslar.Brans pBrans = Branslar.branslar.Find(m => m.BransKodu == polis.branskod);
                                if (pBrans != null)
                                {
                                    pol.Brans = pBrans.BransAdi;
                                    pol.BransNo = pBrans.BransNo;
                                }
                                else
                                    pol.BransNo = 19;
                            }
                            catch
                            {

                            }
                            try
                            {
                                // An empty endorsement code becomes "0". Any other code is mapped
                                // through ZeyilTipi.Zeyil, and the first element it returns, or an
                                // empty string if that is null, replaces the code.
                                if (pol.ZeyilKodu == string.Empty)
                                    pol.ZeyilKodu = "0";
                                if (pol.ZeyilKodu != "0" && pol.ZeyilKodu != null)
                                {
                                    string[] zeyilR = ZeyilTipi.Zeyil(pol.ZeyilKodu, "NEOVA");
                                    pol.ZeyilKodu = zeyilR[0] == null ? "" : zeyilR[0].ToString();
                                }
                            }
                            catch
                            {

                            }
                            // A policy is active when its gross premium is zero or positive, so
                            // refunds with a negative premium are marked inactive.
                            pol.isAktif = pol.BrutPrim >= 0;
                            pol.isPolice = false;
                            pol.SigortaliUnvan = pol.SigortaliAdi + " " + pol.SigortaliSoyadi;
                            pol.DisAcente = isDisAcente;
                            // The surrogate joins mus, and the transfer counter and the progress
                            // bar advance.
                            mus.Add(pol);
                            IsTransfer++;
                            barDurum.Durum++;
                        }
                        else
                            IsKayitli++;
                        // The progress bar advances once more for every policy that got through
                        // without an exception, whether it was transferred or counted as already
                        // recorded.
                        barDurum.Durum++;
                    }
                    catch
                    {
                        // Any exception while mapping a policy is caught here, the failure counter
                        // goes up, and the loop moves on to the next policy.
                        IsHatali++;
                        barDurum.Durum++;
                    }
                }
            }
        }
        /// <summary>
        /// Returns true when, after processing, at least one policy in police has GuncelPDFVar set,
        /// is flagged isPolice, and has a non-zero PdfTransfer.
        /// </summary>
        public bool pdftransfer()
        {
            bool donus = false;
            try
            {
                // login5 and sbq run first, in that order. Then each policy is put in mut before
                // pdfRaporAl is called with its policy and endorsement numbers.
                login5();
                sbq();
                foreach (ServicePolice.PoliceSurrogate pp in police)
                {
                    mut = pp;
                    pdfRaporAl(pp.PoliceNo, pp.ZeyilNo);
                }

                donus = police.Where(av => av.GuncelPDFVar && av.isPolice && av.PdfTransfer != 0).Count() > 0;
            }
            catch (Exception)
            {
                // Any exception ends the loop, writes status log 5, moves the progress bar and
                // leaves the result false.
                log = Durum.Log(5);
                barDurum.Durum++;
            }
            return donus;
        }

        /// <summary>
        /// Requests the report page with the ALU value and stores the page's ASP.NET hidden state
        /// fields for a later postback.
        /// </summary>
        private string raporSayfasiAl()
        {
            log = "Raporlar okunuyor.";
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.
                Create("https://bireysel.neova.com.tr/Authorization/outtaxda?alu=" + ALU);

            CookieContainer container = new CookieContainer();
            foreach (CookieBilgisi lg in kukiler)
            {
                container.Add(new Uri("http://www.pelrorio.com/"), new System.Net.Cookie(lg.Name, lg.Value));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObject = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    proxyObject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                httpRequest.Proxy = proxyObject;
            }
            // Redirects are not followed, so the hidden fields are read from the first response
            // the server sends.
            httpRequest.AllowAutoRedirect = false;
            httpRequest.Method = "GET";
            httpRequest.CookieContainer = container;
            httpRequest.Accept = "*/*";
            httpRequest.Referer = "https://bireysel.neova.com.tr/UrunPages/Mobile/Trafik/Policelerim.aspx";
            httpRequest.UserAgent = "Mozilla/5.0 (Windows NT 10.0; WOW64; rv:45.0) Gecko/20100101 Firefox/45.0";
            httpRequest.Host = "bireysel.neova.com.tr";
            httpRequest.Headers.Add("Accept-Language: de,en-US;q=0.7,en;q=0.3");
            WebResponse httpWResp = httpRequest.GetResponse();
            WebHeaderCollection whc = (WebHeaderCollection)httpWResp.Headers;
            string webSource = new StreamReader(httpWResp.GetResponseStream(), Encoding.UTF8).ReadToEnd();
            // Each of __VIEWSTATE, __EVENTVALIDATION and __VIEWSTATEGENERATOR is stored
            // URL-encoded, because aluAl concatenates them straight into its form body. A field
            // missing from the page keeps its previous value.
            HtmlDocument doc = new HtmlDocument();
            doc.LoadHtml(webSource);
            if (doc.DocumentNode.SelectSingleNode("//input[@id=\"__VIEWSTATE\"]") != null)
            {
                __VIEWSTATE = HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode("//input[@id=\"__VIEWSTATE\"]").GetAttributeValue("value", string.Empty));
            }
            if (doc.DocumentNode.SelectSingleNode("//input[@id=\"__EVENTVALIDATION\"]") != null)
            {
                __EVENTVALIDATION = HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode("//input[@id=\"__EVENTVALIDATION\"]").GetAttributeValue("value", string.Empty));
            }
            if (doc.DocumentNode.SelectSingleNode("//input[@id=\"__VIEWSTATEGENERATOR\"]") != null)
            {
                __VIEWSTATEGENERATOR = HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode("//input[@id=\"__VIEWSTATEGENERATOR\"]").GetAttributeValue("value", string.Empty));
            }
            // The response is closed after parsing, which releases the connection.
            httpWResp.Close();
            return link;
        }
    }
}
