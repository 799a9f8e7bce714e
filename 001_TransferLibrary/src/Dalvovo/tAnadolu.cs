/*
 * Fetches policy and collection records from a remote SOAP-style service over HTTPS and turns them
 * into in-memory records for the rest of tAnadolu. dalvovoWSTransfer posts one request for a date
 * range and splits the reply into chunk entries. It calls PoliceGetir for each entry; PoliceGetir
 * fetches one policy and hands the reply to PoliceOku, which maps the XML into a PoliceSurrogate
 * with installments and adds it to havuz when the duplicate check against kontrol agrees with
 * isKosullu. Afterwards dalvovoWSTransfer passes a non-empty havuz to HavuzaEkle.
 * dalvovoTahsilatTransfer posts a collection request for the same kind of date range and hands the
 * reply to dalvovoTransferXmlOku, which only counts its response blocks. The methods share the
 * class's proxy, credential, date, counter and progress fields, and report most failures through
 * dur, log and the counters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    public partial class tAnadolu
    {
        /// <summary>
        /// Runs the policy list download end to end: one list request, then one PoliceGetir call
        /// per returned chunk, then HavuzaEkle or a log line. The methods run one after another on
        /// the same thread, so havuz, IsOkunan and the other counters hold their final values when
        /// this method returns.
        /// </summary>
        public void dalvovoWSTransfer()
        {
            // This changes the process-wide setting for every later connection, not just this
            // request. dalvovoTahsilatTransfer does not set it, so it uses whatever value this
            // call or other code left in place.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 |
                                             SecurityProtocolType.Tls12;
            log = Durum.Log(4);
            barDurum.Durum++;

            // The timestamp comes from the current culture's default DateTimeOffset format.
            // Because the source is UtcNow, the offset part is zero.
            var date = new DateTimeOffset(DateTime.UtcNow).ToString();
            // proxy is expected as "host:port". Index 0 is sent in the ip element, and the whole
            // string is given to WebProxy further down.
            var proxyNo = proxy.Split(':');

            // A host part of "0" means no proxy. Loopback goes into the ip element and isProxy is
            // cleared. For any other host, isProxy keeps whatever value it already had.
            if (proxyNo[0] == "0")
            {
                proxyNo[0] = "127.0.0.1";
                isProxy = false;
            }

            // One GUID fills the password, nonce and nonceReq elements, so all three carry the
            // same value in this request.
            var xmlBaslik = Guid.NewGuid().ToString();
            // Month and day are left-padded to two digits to give yyyyMMdd. For example, month 3
            // becomes "03" and day 14 stays "14". The results are kept in shared fields, and
            // dalvovoTahsilatTransfer overwrites them the same way.
            baslamaTarihi = $"{t1.Year}{(t1.Month.ToString().Length == 1 ? "0" + t1.Month : t1.Month.ToString())}{(t1.Day.ToString().Length == 1 ? "0" + t1.Day : t1.Day.ToString())}";
            bitisTarihi = $"{t2.Year}{(t2.Month.ToString().Length == 1 ? "0" + t2.Month : t2.Month.ToString())}{(t2.Day.ToString().Length == 1 ? "0" + t2.Day : t2.Day.ToString())}";


            // The auth element joins service user, service password, acenteKodu and both compact
            // dates with colons, in that order. Values are inserted without XML escaping, so a '<'
            // or '&' in any of them changes the markup.
            string xml = $"<wsAxal_MT400Authentication><userName>{kullaniciAdi}</userName><password>{xmlBaslik}</password><nonce>{xmlBaslik}</nonce><timestamp>{date}</timestamp><nonceReq>{xmlBaslik}</nonceReq><ip>{proxyNo[0]}</ip><auth>{kullaniciServisAdi}:{kullaniciServisSifre}:{acenteKodu}:{baslamaTarihi}:{bitisTarihi}</auth></wsAxal_MT400Authentication>";

            byte[] postData = Encoding.UTF8.GetBytes(xml);
            HttpWebRequest httpWebRequest =
             (HttpWebRequest)WebRequest.Create("https://apps1.servis.example:7801/sigortawebservisi/Mt400WebServisi.svc/wsAxal_MT400Tanzimat");

            if (isProxy)
            {
                // The full "host:port" string is the proxy address. The true argument makes
                // requests to local addresses bypass the proxy.
                WebProxy proxxy = new WebProxy(proxy, true);
                httpWebRequest.Proxy = proxxy;
            }
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentLength = postData.Length;
            httpWebRequest.Headers.Add("SOAPAction:wsAxal_MT400Tanzimat");
            httpWebRequest.UserAgent = "myCustomAgent";
            // The Host header is set to the same host and port as the URL.
            httpWebRequest.Host = "apps1.servis.example:7801";
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";

            // The request body is written outside the try block. An exception from
            // GetRequestStream or Write therefore reaches the caller instead of setting dur.
            Stream stream = httpWebRequest.GetRequestStream();
            stream.Write(postData, 0, postData.Length);
            stream.Close();

            string cevap = string.Empty;
            try
            {
                HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse();
                WebHeaderCollection headers = response.Headers;
                cevap = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
                // Cevirici runs on the whole reply before the markers are searched, so the markers
                // must survive that conversion.
                cevap = Cevirici(cevap);

                // The slice starts at "*POL*" and ends 30 characters past the start of
                // "</polText>": the 10-character tag plus 20 more. For example, markers at 100 and
                // 500 give value2 530 and a 430-character substring. If either marker is missing,
                // IndexOf returns -1 and Substring throws. That exception is not a WebException,
                // so it reaches the caller.
                var value1 = cevap.IndexOf("*POL*");
                var value2 = cevap.IndexOf("</polText>") + 30;
                cevap = cevap.Substring(value1, value2 - value1);

                // Removing the CDATA markers lets the embedded text be parsed as elements. The
                // slice must then form one well-formed root, or XDocument.Parse throws an
                // XmlException that is not caught here.
                cevap = cevap.Replace("<![CDATA[", string.Empty);
                cevap = cevap.Replace("]]>", string.Empty);
                var list = XDocument.Parse(cevap).Descendants("chunk").Select(c => new { Kayit = c.Value }).ToList();
                // IsOkunan counts chunks returned, not policies stored. PoliceOku separately adds
                // to IsTransfer, IsKayitli or IsHatali for each chunk.
                IsOkunan = list.Count();
                barDurum.Durum++;
                foreach (var h in list)
                {
                    // Each chunk costs one network call, made in order. A failure in one chunk
                    // sets dur but the loop still moves on to the next chunk.
                    PoliceGetir(h.Kayit);
                }

                // HavuzaEkle runs only when at least one policy passed the duplicate check.
                // Otherwise, the found count is logged if any chunks were read.
                if (havuz.Count > 0)
                {
                    HavuzaEkle();
                }
                else
                {
                    if (IsOkunan > 0)
                    {
                        LogEkle(IsOkunan + " Kayıt Bulundu!", "");
                    }
                }
            }
            catch (WebException)
            {
                // Only WebException is handled here, which covers a failing GetResponse or stream
                // read. dur signals the failure to the rest of the class, and any policies already
                // in havuz are left there.
                dur = true;
                log = Durum.Log(1);
                barDurum.Durum++;
            }
        }

        /// <summary>
        /// Fetches one policy for a chunk value and passes the converted reply to PoliceOku. The
        /// chunk value must contain at least three '/'-separated parts.
        /// </summary>
        void PoliceGetir(string kayit)
        {
            log = Durum.Log(4);
            barDurum.Durum++;


            HttpWebRequest httpWebRequest;
            string postResponse;
            string nonce;

            string[] parcalar;

            var date = new DateTimeOffset(DateTime.UtcNow).ToString();
            var proxyNo = proxy.Split(':');

            nonce = Guid.NewGuid().ToString();
            // For a chunk "A/B/C", parcalar is ["A","B","C"], and the auth tail becomes ":B:A:C".
            // With fewer than three parts, indexing throws before the try block, and the exception
            // reaches dalvovoWSTransfer's loop.
            parcalar = kayit.Split('/');

            // The auth element follows the list request's pattern but replaces acenteKodu and the
            // date range with the three chunk parts. Once again a single GUID serves as password
            // and both nonces.
            string xml =
                $"<wsPolice_MT400Authentication><userName>{kullaniciAdi}</userName><password>{nonce}</password><nonce>{nonce}</nonce>" +
                $"<timestamp>{date}</timestamp><nonceReq>{nonce}</nonceReq><ip>{proxyNo[0]}</ip><auth>" +
                $"{kullaniciServisAdi}:{kullaniciServisSifre}" +
                $":{parcalar[1]}:{parcalar[0]}:{parcalar[2]}</auth></wsPolice_MT400Authentication>";

            byte[] postData = Encoding.UTF8.GetBytes(xml);
            httpWebRequest =
               (HttpWebRequest)WebRequest.Create("https://apps1.servis.example:7801/Getir.svc/wsPolice_MT400Getir");

            // isProxy is whatever dalvovoWSTransfer or dalvovoTahsilatTransfer last left in the
            // shared field.
            if (isProxy)
            {
                WebProxy proxxy = new WebProxy(proxy, true);
                httpWebRequest.Proxy = proxxy;
            }
            httpWebRequest.Method = "POST";
            httpWebRequest.ContentLength = postData.Length;
            httpWebRequest.Headers.Add("SOAPAction:wsPolice_MT400Getir");
            httpWebRequest.UserAgent = "myCustomAgent";
            httpWebRequest.Host = "apps1.servis.example:7801";
            httpWebRequest.ContentType = "application/x-www-form-urlencoded";

            // As in the list request, errors while writing the body happen outside the try block.
            Stream stream = httpWebRequest.GetRequestStream();
            stream.Write(postData, 0, postData.Length);
            stream.Close();

            postResponse = string.Empty;
            try
            {
                HttpWebResponse httpResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                WebHeaderCollection responseHeaders = httpResponse.Headers;
                postResponse = new StreamReader(httpResponse.GetResponseStream(), Encoding.UTF8).ReadToEnd();
                postResponse = Cevirici(postResponse);
                // PoliceOku catches its own exceptions, so the handler below mostly sees failures
                // from GetResponse, reading the stream or Cevirici.
                PoliceOku(postResponse);
            }
            catch (Exception)
            {
                // Any exception here sets dur, but the calling loop continues with the next chunk.
                dur = true;
                log = Durum.Log(1);
                barDurum.Durum++;
            }
        }


        /// <summary>
        /// Maps one policy reply onto a new PoliceSurrogate. It decides whether the policy goes
        /// into havuz and updates IsTransfer, IsKayitli or IsHatali. Every exception is caught, so
        /// a malformed reply only raises IsHatali and the partly filled policy is discarded.
        /// </summary>
        void PoliceOku(string xml)
        {
            try
            {
                XmlDocument doc = new XmlDocument();

                doc.LoadXml(xml);
                var police = new PoliceSurrogate();

                // The policy block is reached through a fixed chain of child indexes from the
                // document's second top-level node. A reply with any other nesting throws an index
                // or cast error and ends up in the IsHatali branch.
                foreach (XmlElement track in doc.ChildNodes[1].ChildNodes[1].ChildNodes[0].ChildNodes[0].ChildNodes[0].ChildNodes[0].ChildNodes)
                {
                    if (track.Name == "wsPolice_MT400PolResponse")
                    {
                        foreach (XmlElement element in track.ChildNodes[0].ChildNodes)
                        {
                            // This is set on every field iteration, so it ends up set whenever the
                            // response has at least one field.
                            police.SanalPos = SanalPos;
                            if (element.Name == "polAcente")
                            {
                                police.AcenteNo = element.InnerText;
                            }
                            if (element.Name == "polBitis")
                            {
                                police.BitisTarihi = DateTime.Parse(element.InnerText);
                            }
                            if (element.Name == "polBaslama")
                            {
                                police.BaslangicTarihi = DateTime.Parse(element.InnerText);
                            }
                            if (element.Name == "polTanzim")
                            {
                                police.TanzimTarihi = DateTime.Parse(element.InnerText);
                            }

                            // ZeyilNo is set only by the polNo branch. This test therefore depends
                            // on polNo coming before polTbilgi in element order. When it passes,
                            // polTbilgi overwrites the TanzimTarihi taken from polTanzim.
                            if (element.Name == "polTbilgi" && police.ZeyilNo != "0")
                            {
                                police.TanzimTarihi = DateTime.Parse(element.InnerText);
                            }

                            if (element.Name == "polNo")
                            {
                                // The number is split on '/'. Renewal and endorsement parts go
                                // through int.Parse to drop leading zeros. For example,
                                // "12345/002/000" gives PoliceNo "12345", YenilemeNo "2" and
                                // ZeyilNo "0". With fewer than three parts or a non-numeric part,
                                // the whole policy goes to IsHatali.
                                var numaralar = element.InnerText.Split('/');
                                police.PoliceNo = numaralar[0];
                                police.YenilemeNo = int.Parse(numaralar[1]).ToString();
                                police.ZeyilNo = int.Parse(numaralar[2]).ToString();
                            }
                            if (element.Name == "polPrior")
                            {
                                police.UrunAdi = element.InnerText;
                                // The product code is the first attribute of polPrior, whatever
                                // that attribute is named.
                                police.UrunKodu = element.Attributes[0].Value;
                                try
                                {
                                    // The branch is found by product code in Branslar.branslar.
                                    // The empty catch means a lookup error leaves Brans and
                                    // BransNo unset without failing the policy.
                                    var brans = Branslar.branslar.Find(b => b.UrunKodu == police.UrunKodu);
                                    if (brans != null)
                                    {
                                        police.Brans = brans.BransAdi;
                                        police.BransNo = brans.BransNo;
                                    }
                                    else
                                    {
                                        // When no product code matches, BransNo gets this fixed
                                        // value and Brans is left unset.
                                        police.BransNo = 19;
                                    }
                                }
                                catch
                                {
                                }
                            }
                            if (element.Name == "polZey")
                            {
                                // Both arms of the conditional return the attribute value. isAktif
                                // is false only when the text is exactly "SON ZEYIL YOK".
                                police.ZeyilKodu = element.Attributes[0].Value == "0" ? "0" : element.Attributes[0].Value;
                                police.isAktif = element.InnerText != "SON ZEYIL YOK";
                            }
                            if (element.Name == "polMusAll")
                            {
                                foreach (XmlElement acenteTip in element.ChildNodes)
                                {
                                    // A child whose full text contains "S:" fills the
                                    // SigortaEttiren fields, and continue skips the insured
                                    // mapping below. Every other child fills the Sigortali fields,
                                    // so when there are several such children the last one wins.
                                    if (acenteTip.InnerText.IndexOf("S:") > -1)
                                    {
                                        foreach (XmlElement pol in acenteTip.ChildNodes)
                                        {
                                            if (pol.Name == "tckimlik")
                                            {
                                                police.SigortaEttirenTCVergi = pol.InnerText;
                                            }
                                            if (pol.Name == "polCep_ofis")
                                            {
                                                police.SigortaEttirenTelefon = pol.InnerText;
                                            }
                                            // tip must come before soyadi for the flag to affect
                                            // it. If it comes later, soyadi is routed by whatever
                                            // value the flag held before.
                                            if (pol.Name == "tip")
                                            {
                                                police.SigortaEttirenisTC = pol.InnerText == "S";
                                            }
                                            if (pol.Name == "adres")
                                            {
                                                police.SigortaEttirenAdresi = pol.InnerText;
                                            }
                                            if (pol.Name == "soyadi")
                                            {
                                                // When tip is not "S", soyadi is stored as the name.
                                                // A later adi element then overwrites it.
                                                if (police.SigortaEttirenisTC)
                                                {
                                                    police.SigortaEttirenSoyadi = pol.InnerText;
                                                }
                                                else
                                                {
                                                    police.SigortaEttirenAdi = pol.InnerText;
                                                }
                                            }
                                            if (pol.Name == "adi")
                                            {
                                                police.SigortaEttirenAdi = pol.InnerText;

                                            }
                                        }

                                        continue;
                                    }

                                    // These are the same element names as above but written to the
                                    // insured fields. Each non-"S:" child overwrites what an
                                    // earlier one stored.
                                    foreach (XmlElement pol in acenteTip.ChildNodes)
                                    {
                                        if (pol.Name == "tckimlik")
                                        {
                                            police.TCVergiNo = pol.InnerText;
                                        }
                                        if (pol.Name == "polCep_ofis")
                                        {
                                            police.SigortaliTelefon = pol.InnerText;
                                        }
                                        if (pol.Name == "tip")
                                        {
                                            police.isTC = pol.InnerText == "S";
                                        }
                                        if (pol.Name == "adres")
                                        {
                                            police.SigortaliAdres = pol.InnerText;
                                        }
                                        if (pol.Name == "soyadi")
                                        {
                                            if (police.isTC)
                                            {
                                                police.SigortaliSoyadi = pol.InnerText;
                                            }
                                            else
                                            {
                                                police.SigortaliAdi = pol.InnerText;
                                            }
                                        }
                                        if (pol.Name == "adi")
                                        {
                                            police.SigortaliAdi = pol.InnerText;

                                        }
                                    }
                                }
                            }
                            if (element.Name == "polAracBilgi")
                            {
                                // Only the first child of polAracBilgi is searched. Vehicle detail
                                // sits three levels below it, under polArac and then polAracDetay.
                                foreach (XmlElement arac in element.ChildNodes[0].ChildNodes)
                                {
                                    if (arac.Name == "polArac")
                                    {
                                        foreach (XmlElement aracA in arac.ChildNodes)
                                        {
                                            foreach (XmlElement aracB in aracA.ChildNodes)
                                            {
                                                if (aracB.Name == "polAracDetay")
                                                {
                                                    foreach (XmlElement polAracDetay in aracB.ChildNodes)
                                                    {
                                                        if (polAracDetay.Name == "olan")
                                                        {
                                                            police.AracModelYili = polAracDetay.InnerText;
                                                        }
                                                        if (polAracDetay.Name == "plaka_no")
                                                        {
                                                            police.Plaka = polAracDetay.InnerText;
                                                        }
                                                        if (polAracDetay.Name == "il_kodu")
                                                        {
                                                            // The first attribute of il_kodu is prefixed to the
                                                            // plate, so element order matters. If plaka_no
                                                            // "ABC123" comes first and il_kodu carries "01",
                                                            // Plaka becomes "01ABC123". If il_kodu comes first,
                                                            // the later plaka_no overwrites the prefix and
                                                            // leaves "ABC123".
                                                            police.Plaka = polAracDetay.Attributes[0].InnerText + police.Plaka;
                                                        }
                                                        if (polAracDetay.Name == "marka")
                                                        {
                                                            police.AracMarkasi = polAracDetay.InnerText;
                                                        }
                                                        if (polAracDetay.Name == "marka_kod")
                                                        {
                                                            police.MarkaKodu = polAracDetay.InnerText;
                                                        }
                                                        if (polAracDetay.Name == "tip_kod")
                                                        {
                                                            police.TipKodu = polAracDetay.InnerText;
                                                        }
                                                        if (polAracDetay.Name == "motor_No")
                                                        {
                                                            police.AracMotorNo = polAracDetay.InnerText;
                                                        }
                                                        if (polAracDetay.Name == "sasi_No")
                                                        {
                                                            police.AracSasiNo = polAracDetay.InnerText;
                                                        }
                                                        if (polAracDetay.Name == "belge_nr")
                                                        {
                                                            police.AracKodu = polAracDetay.InnerText;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            if (element.Name == "polPrim")
                            {
                                foreach (XmlElement prim in element.ChildNodes)
                                {
                                    #region Komisyon

                                    if (prim.Name == "primKom")
                                    {
                                        // The amount's '.' becomes ',' before parsing with the
                                        // current culture. For example, "12.50" becomes "12,50",
                                        // which reads as 12.5 only when the culture's decimal
                                        // separator is a comma. The same conversion applies to
                                        // every amount below.
                                        police.Komisyon = decimal.Parse(prim.InnerText.Replace('.', ','));
                                    }
                                    if (prim.Name == "primKom_TL")
                                    {
                                        police.KomisyonTL = decimal.Parse(prim.InnerText.Replace('.', ','));
                                    }

                                    #endregion

                                    #region Prim

                                    if (prim.Name == "primBrut")
                                    {
                                        police.BrutPrim = decimal.Parse(prim.InnerText.Replace('.', ','));
                                    }
                                    if (prim.Name == "primBrut_TL")
                                    {
                                        police.BrutPrimTL = decimal.Parse(prim.InnerText.Replace('.', ','));
                                    }

                                    #endregion

                                    #region Net Prim

                                    if (prim.Name == "primnet")
                                    {
                                        police.NetPrim = decimal.Parse(prim.InnerText.Replace('.', ','));
                                    }
                                    if (prim.Name == "primnet_TL")
                                    {
                                        police.NetPrimTL = decimal.Parse(prim.InnerText.Replace('.', ','));
                                    }

                                    #endregion

                                    #region Doviz

                                    if (prim.Name == "polDoviz")
                                    {
                                        // "TRY" and "TL" both normalise to "TL" with a rate of 1.
                                        // Any other code is stored as-is, and Kur is left for
                                        // policKur.
                                        if (prim.Attributes[0].InnerText == "TRY" || prim.Attributes[0].InnerText == "TL")
                                        {
                                            police.DovizTipi = "TL";
                                            police.Kur = 1;
                                        }
                                        else
                                        {
                                            police.DovizTipi = prim.Attributes[0].InnerText;
                                        }
                                    }

                                    #endregion

                                    #region Gider Vergileri

                                    if (prim.Name == "vergiGider")
                                    {
                                        foreach (XmlElement s in prim.ChildNodes)
                                        {
                                            foreach (XmlElement vergi in s.ChildNodes)
                                            {
                                                // The label is looked for in the full text of the
                                                // whole s element, including its amounts. Every
                                                // child of a matching s is then checked for
                                                // tutardvz, the currency amount, and tutar, the lira
                                                // amount.
                                                if (s.InnerText.IndexOf("Banka ve Sigorta Muameleleri Vergisi") > -1)
                                                {
                                                    if (vergi.Name == "tutardvz")
                                                    {
                                                        police.GiderVergisi = decimal.Parse(vergi.InnerText.Replace('.', ','));
                                                    }
                                                    else if (vergi.Name == "tutar")
                                                    {
                                                        police.GiderVergisiTL = decimal.Parse(vergi.InnerText.Replace('.', ','));
                                                    }
                                                }
                                                if (s.InnerText.IndexOf("Güvence Hesabi Payi") > -1)
                                                {
                                                    if (vergi.Name == "tutardvz")
                                                    {
                                                        police.GuvenceHesapPayi = decimal.Parse(vergi.InnerText.Replace('.', ','));
                                                    }
                                                    else if (vergi.Name == "tutar")
                                                    {
                                                        police.GuvenceHesapPayiTL = decimal.Parse(vergi.InnerText.Replace('.', ','));
                                                    }
                                                }
                                                if (s.InnerText.IndexOf("Trafik Denetleme ve Geliştirme Fonu") > -1)
                                                {
                                                    if (vergi.Name == "tutardvz")
                                                    {
                                                        police.TrafikGelistirmeFonu = decimal.Parse(vergi.InnerText.Replace('.', ','));
                                                    }
                                                    else if (vergi.Name == "tutar")
                                                    {
                                                        // Both branches write TrafikGelistirmeFonu, so
                                                        // whichever of tutardvz and tutar comes later in
                                                        // element order is what remains.
                                                        police.TrafikGelistirmeFonu = decimal.Parse(vergi.InnerText.Replace('.', ','));
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    #endregion

                                    #region Kur

                                    if (prim.Name == "policKur")
                                    {
                                        // Kur is parsed as a float after the same '.' to ',' swap.
                                        // If policKur comes after polDoviz, it overwrites the rate
                                        // of 1 set for lira.
                                        police.Kur = float.Parse((prim.InnerText).Replace('.', ','));
                                    }

                                    #endregion
                                }
                            }
                        }
                    }
                }

                // If either part is missing, the title still holds the single space between them.
                police.SigortaliUnvan = police.SigortaliAdi + " " + police.SigortaliSoyadi;
                police.DisAcente = isDisAcente;

                // The company name, company code and SirketID are the same for every policy from
                // this source.
                police.SirketAdi = "ÖRNEK ARACILIK HİZMETLERİ A.Ş.";
                police.SirketKodu = "DALVOVO201611180459100000024~1";

                police.SirketID = SirketSifre;

                // Month and year come from TanzimTarihi after any polTbilgi overwrite. They also
                // feed the duplicate key below.
                police.Ay = police.TanzimTarihi.Month;
                police.Yil = police.TanzimTarihi.Year;

                police.Taksit = new List<TaksitlerSurregate>();
                // The installment response sits one level shallower than the policy response, so
                // this path has one fewer ChildNodes[0].
                foreach (XmlElement track in doc.ChildNodes[1].ChildNodes[1].ChildNodes[0].ChildNodes[0].ChildNodes[0].ChildNodes)
                {
                    if (track.Name == "wsPolice_MT400TksResponse")
                    {
                        foreach (XmlElement track2 in track.ChildNodes)
                        {
                            if (track2.Name == "polTaksitDetay")
                            {
                                foreach (XmlElement polTaksitDetay in track2.ChildNodes)
                                {
                                    // Each child of polTaksitDetay becomes one installment, with
                                    // fields taken by element name. Fields missing from the reply
                                    // keep the TaksitlerSurregate defaults.
                                    var taksit = new TaksitlerSurregate();
                                    foreach (XmlElement alan in polTaksitDetay.ChildNodes)
                                    {
                                        if (alan.Name == "polTaksitTarih")
                                        {
                                            taksit.Tarih = DateTime.Parse(alan.InnerText);
                                        }
                                        if (alan.Name == "polTaksitTutar")
                                        {
                                            taksit.Tutar = decimal.Parse(alan.InnerText.Replace('.', ','));
                                            // TutarTL copies the installment amount as-is, with no
                                            // exchange rate applied.
                                            taksit.TutarTL = taksit.Tutar;
                                        }
                                        if (alan.Name == "polTaksitNo")
                                        {
                                            taksit.TaksitNo = int.Parse(alan.InnerText);
                                        }
                                    }
                                    // Installments start unpaid and flagged as company-sourced.
                                    // They take the policy's SanalPos.
                                    taksit.OdenenTutar = 0;
                                    taksit.AlinanTutar = 0;
                                    taksit.SanalPos = police.SanalPos;
                                    taksit.isPolice = false;
                                    taksit.isSirket = true;
                                    police.Taksit.Add(taksit);
                                }
                            }
                        }
                    }
                }

                // The duplicate key is company code, year, two-digit month, product code, policy
                // number, renewal number and endorsement number, concatenated. For example, Ay 5
                // formats as "05". Fields are joined without separators, so only the combined
                // string is compared.
                bool kayitli =
                    kontrol.Count(
                        k =>
                        string.Concat(
                            k.SirketKodu +
                            k.Tarih.Year +
                            string.Format("{0:00}", k.Ay) + k.UrunKodu + k.PoliceNo +
                            k.YenilemeNo + k.ZeyilNo) ==
                        string.Concat(police.SirketKodu +
                                      police.Yil +
                                      string.Format("{0:00}", police.Ay) + police.UrunKodu +
                                      police.PoliceNo + police.YenilemeNo + police.ZeyilNo)) > 0;
                // A policy is added exactly when kayitli equals isKosullu. With isKosullu false,
                // only policies not yet in kontrol are added. With it true, only those already
                // present are added.
                if (!kayitli && !isKosullu || kayitli && isKosullu)
                {
                    havuz.Add(police);
                    IsTransfer++;
                    barDurum.Durum++;
                }
                else
                {
                    IsKayitli++;
                }
                // This increment runs for both outcomes. A transferred policy therefore advances
                // the bar twice in this block.
                barDurum.Durum++;

            }
            catch (Exception)
            {
                // Any parse, index or cast failure lands here. The policy is not added and only
                // IsHatali records it.
                IsHatali++;
                barDurum.Durum++;
            }
        }

        /// <summary>
        /// Posts one collection request for the shared date range, hands the raw reply to
        /// dalvovoTransferXmlOku and returns the reply after Cevirici. On failure it returns
        /// whatever cevap held when the exception was thrown.
        /// </summary>
        public string dalvovoTahsilatTransfer()
        {
            log = Durum.Log(4);
            barDurum.Durum++;
            HttpWebRequest request;
            string cevap;
            string ay = string.Empty;
            string gun = string.Empty;
            // Local time, unlike the UTC timestamp in the policy request, and it feeds only the
            // timestamp element.
            DateTime simdi = System.DateTime.Now;

            // Produces the same two-digit padding as the interpolated form in dalvovoWSTransfer.
            // For example, month 9 becomes "09".
            if ((simdi.Month).ToString().Length == 1)
            {
                ay = "0" + simdi.Month;
            }
            else
            {
                ay = (simdi.Month).ToString();
            }


            if ((simdi.Day).ToString().Length == 1)
            {
                gun = "0" + simdi.Day;
            }
            else
            {
                gun = (simdi.Day).ToString();

            }

            string nonce;
            byte[] postData;

            // Only the host part is used, for the ip element. This method never assigns a proxy to
            // its request.
            var proxyNo = proxy.Split(':');
            nonce = System.Guid.NewGuid().ToString();

            string baslangicAy;
            string bitisAy;
            string baslangicGun;
            string bitisGun;

            if (t1.Month.ToString().Length == 1)
            {
                baslangicAy = "0" + t1.Month;
            }
            else
            {
                baslangicAy = t1.Month.ToString();
            }

            if (t2.Month.ToString().Length == 1)
            {
                bitisAy = "0" + t2.Month;
            }
            else
            {
                bitisAy = t2.Month.ToString();
            }

            if (t1.Day.ToString().Length == 1)
            {
                baslangicGun = "0" + t1.Day;
            }
            else
            {
                baslangicGun = t1.Day.ToString();
            }

            if (t2.Day.ToString().Length == 1)
            {
                bitisGun = "0" + t2.Day;
            }
            else
            {
                bitisGun = t2.Day.ToString();
            }

            // This produces the same yyyyMMdd strings as dalvovoWSTransfer and overwrites the
            // shared fields. For example, month 3 and day 7 give "…0307".
            baslamaTarihi = t1.Year + "" + baslangicAy + "" + baslangicGun;
            bitisTarihi = t2.Year + "" + bitisAy + "" + bitisGun;

            // The timestamp is today's date at midnight written as "yyyyMMddT00:00:00Z". Its year
            // comes from a fresh DateTime.Now read rather than from simdi. Unlike the policy list
            // request, auth carries no acenteKodu.
            string istek =
                $"<wsTahsilatTransfer_MT400Authentication><userName>{kullaniciAdi}</userName><password>{nonce}</password><nonce>{nonce}</nonce>" +
                $"<timestamp>{DateTime.Now.Year + "" + ay + "" + gun + "T00:00:00Z"}</timestamp><nonceReq>{nonce}</nonceReq>" +
                $"<ip>{proxyNo[0]}</ip><auth>{kullaniciServisAdi}:{kullaniciServisSifre}:" +
                $"{baslamaTarihi}:{bitisTarihi}</auth></wsTahsilatTransfer_MT400Authentication>";
            postData = Encoding.UTF8.GetBytes(istek);

            request =
                (HttpWebRequest)WebRequest.Create(
                    "https://apps1.servis.example:7801/Getir.svc/wsTahsilatTransfer_MT400Getir");

            // Clearing the shared flag also affects later PoliceGetir calls on this instance.
            // Nothing in these methods sets it back to true.
            isProxy = false;
            request.Method = "POST";
            request.ContentLength = postData.Length;
            request.Headers.Add("SOAPAction:wsTahsilatTransfer_MT400Getir");
            request.UserAgent = "myCustomAgent";
            request.Host = "apps1.servis.example:7801";
            request.ContentType = "application/x-www-form-urlencoded";
            Stream stream = request.GetRequestStream();
            stream.Write(postData, 0, postData.Length);
            stream.Close();

            cevap = string.Empty;
            try
            {
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                var headers = response.Headers;
                cevap = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
                var baslangic = cevap.IndexOf("<listeCount>");
                var bitis = cevap.IndexOf("</listeCount>", baslangic) + 13;
                var listeCount = cevap.Substring(baslangic, bitis - baslangic);
                // The XML reader receives the reply before Cevirici, while the caller receives the
                // converted text.
                dalvovoTransferXmlOku(cevap);
                cevap = Cevirici(cevap);
            }
            catch (Exception)
            {
                dur = true;
                log = Durum.Log(1);
                barDurum.Durum++;
            }
            return cevap;
        }

        /// <summary>
        /// Parses a collection reply, sets IsOkunan to the number of
        /// wsTahsilatTransfer_MT400TksResponse elements, and advances the progress bar. It stores
        /// none of the parsed values and swallows every exception without setting dur.
        /// </summary>
        public void dalvovoTransferXmlOku(string xml)
        {
            try
            {

                // A reply that is not well-formed throws here. The exception is swallowed, and
                // neither the log nor the bar changes.
                XDocument doc = XDocument.Parse(xml);

                log = Durum.Log(6);
                barDurum.Durum++;

                // Select is deferred, so none of this runs until Count. The nested collections are
                // built as unenumerated sequences, and their Element(...).Value reads never
                // happen. In KismiOdenenTaksitler, kismiTksTutar and kismiTksNo are read from the
                // list element, so every polArray entry in one list would share them.
                var tahsilatlar =
                    doc.Descendants("wsTahsilatTransfer_MT400TksResponse")
                        .Select(yanit => new
                        {
                            listeCount = yanit.Element("listeCount").Value,
                            Basarili = yanit.Element("Basarili").Value,
                            Basarisiz = yanit.Element("Basarisiz").Value,
                            TahsilatListesi =
                                yanit.Elements("tahsilatListesi").Select(tahsilat => new
                                {
                                    tahsilatId = tahsilat.Element("tahsilatId").Value,
                                    polZeyilKmlt = tahsilat.Element("polZeyilKmlt").Value,
                                    haTransferId = tahsilat.Element("haTransferId").Value,
                                    OdenenTaksitler =
                                        tahsilat.Elements("poltaksitListesi").Select(liste => new
                                        {
                                            PoliceListesi =
                                            liste.Elements("polArray").Select(polNo => new
                                            {
                                                polNo = polNo.Element("polNo").Value,
                                                polAcente = polNo.Element("polAcente").Value,
                                                polZeyilNo = polNo.Element("polZeyil").Value,
                                                polYenileme = polNo.Element("polYenileme").Value,
                                                polUrunKodu = polNo.Element("polUrunKodu").Value,
                                                polTutar = polNo.Element("polTutar").Value,
                                                polDovTL = polNo.Element("polDovTL").Value,
                                                polMustBilgi =
                                                polNo.Elements("polMustBilgi").Select(musteri => new
                                                {
                                                    tip = musteri.Element("tip").Value,
                                                    tckimlik = musteri.Element("tckimlik").Value,
                                                    mkulad = musteri.Element("mkulad").Value,
                                                    mkulsoyad = musteri.Element("mkulsoyad").Value,
                                                    mkulunvan = musteri.Element("mkulunvan").Value,
                                                    mkullan = musteri.Element("mkullan").Value,
                                                }),
                                                polTaksitListesi =
                                                polNo.Elements("polTaksitListesi").Select(taksit => new
                                                {
                                                    taksitId = taksit.Element("taksitId").Value,
                                                    taksitTarih = taksit.Element("taksitTarih").Value,
                                                    taksitNo = taksit.Element("taksitNo").Value,
                                                    taksitTutar = taksit.Element("taksitTutar").Value
                                                })
                                            }),
                                        }),
                                    KismiOdenenTaksitler =
                                        tahsilat.Elements("taksitListesi").Select(liste => new
                                        {
                                            BakiyeTaksitler =
                                            liste.Elements("polArray").Select(polNo => new
                                            {
                                                polAcente = polNo.Element("polAcente").Value,
                                                polNo = polNo.Element("polNo").Value,
                                                polZeyilNo = polNo.Element("polZeyil").Value,
                                                polYenileme = polNo.Element("polYenileme").Value,
                                                polUrunKodu = polNo.Element("polUrunKodu").Value,
                                                polTutar = polNo.Element("polTutar").Value,
                                                polDovTL = polNo.Element("polDovTL").Value,
                                                OdenenTaksitler = liste.Element("kismiTksTutar").Value,
                                                tksNo = liste.Element("kismiTksNo").Value,
                                                polMustBilgi =
                                                polNo.Elements("polMustBilgi").Select(musteri => new
                                                {
                                                    tip = musteri.Element("tip").Value,
                                                    tckimlik = musteri.Element("tckimlik").Value,
                                                    mkulad = musteri.Element("mkulad").Value,
                                                    mkulsoyad = musteri.Element("mkulsoyad").Value,
                                                    mkulunvan = musteri.Element("mkulunvan").Value,
                                                    mkullan = musteri.Element("mkullan").Value,
                                                }),
                                                polTaksitListesi =
                                                polNo.Elements("polTaksitListesi").Select(taksit => new
                                                {
                                                    taksitId = taksit.Element("taksitId").Value,
                                                    taksitTarih = taksit.Element("taksitTarih").Value,
                                                    taksitNo = taksit.Element("taksitNo").Value,
                                                    taksitTutar = taksit.Element("taksitTutar").Value
                                                })
                                            }),
                                        })
                                })
                        });

                // Count enumerates only the outer sequence. A response block missing listeCount,
                // Basarili or Basarisiz makes Element return null and throws there, which skips
                // both the IsOkunan update and the bar increment.
                IsOkunan = tahsilatlar.Count();
                barDurum.Durum++;
            }
            catch (Exception)
            {
            }
        }
    }
}
