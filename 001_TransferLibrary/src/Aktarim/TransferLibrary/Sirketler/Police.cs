/*
 * Pulls policy records for an agency from a remote HTTP endpoint, turns each policy-detail
 * response into a PoliceSurrogate, and forwards the gathered list to a policy service.
 * policeListeAl and policeTekListeAl post a UTF-8 request body built from the instance credentials
 * and either a date range (t1, t2) or one policy's identifiers, and return the raw response text.
 * PoliceIsle deserializes text shaped like the nested Envelope classes, keeps or skips it against
 * the kontrol list depending on isKosullu, and appends kept policies to fvt while updating the
 * IsTransfer, IsKayitli and IsHatali counters and barDurum. HavuzaAktar sends fvt through
 * PoliceServiceClient asynchronously, HavuzEkleTamamlandi reads the returned list, and LogEkle
 * records each step as a transfer log entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Text;
using System.ServiceModel;
using TransferLibrary.ServicePolice;
using BeltaVik;
using System.Net;
using System.IO;

namespace TransferLibrary
{
    public partial class tAcnTurk
    {
        /// <summary>
        /// Starts the upload of everything collected in fvt and returns before the service answers,
        /// so the outcome is only seen in HavuzEkleTamamlandi. A new client is built from the
        /// endpoint configuration name and epPolice on every call.
        /// </summary>
        void HavuzaAktar()
        {
            // Logs how many records were read and how many were queued for transfer before the
            // call is made, with an empty second field.
            LogEkle(IsOkunan + dz.ctf(-1751887191) + IsTransfer + dz.ctf(-1751887218), string.Empty);
            PoliceServiceClient client = new PoliceServiceClient(dz.ctf(-1751816097), epPolice);
            // The handler is attached before HavuzEkleSPAsync starts, so a fast completion cannot
            // be missed; perKullanici and perSifre travel with the list as service credentials.
            client.HavuzEkleSPCompleted += HavuzEkleTamamlandi;
            client.HavuzEkleSPAsync(perKullanici, perSifre, fvt);
        }
        void HavuzEkleTamamlandi(object sender, HavuzEkleSPCompletedEventArgs e)
        {
            try
            {
                // Reading Result on generated async completion args throws when the call failed or
                // was cancelled; that exception lands in the catch below and only its message is
                // logged. A null result throws in Count() and is logged the same way.
                List<PoliceSurrogate> list = e.Result;
                // An empty list logs nothing and leaves the counters unchanged.
                if (list.Count() > 0)
                {
                    // Items whose ZeyilKodu equals the value of dz.ctf(-1751815979) are counted as
                    // saved. Example: 5 items with 3 matching add 3 to IsKaydedilen and advance
                    // barDurum once; the 2 others are not reported, because the else branch is
                    // skipped.
                    if (list.Where(c1 => c1.ZeyilKodu == dz.ctf(-1751815979)).Count() > 0)
                    {
                        IsKaydedilen += list.Where(c1 => c1.ZeyilKodu == dz.ctf(-1751815979)).Count();
                        barDurum.Durum++;
                        LogEkle(IsOkunan + dz.ctf(-1751887191) + IsKaydedilen + dz.ctf(-1751887139), string.Empty);
                    }
                    else if (list.Where(c1 => c1.ZeyilKodu != dz.ctf(-1751815979)).Count() > 0)
                    {
                        // Reached only when no item matches, so this logs the whole list's count,
                        // preceded by IsKaydedilen, with a non-empty second field.
                        LogEkle((IsKaydedilen + dz.ctf(-1751887191) + list.Where(c1 => c1.ZeyilKodu != dz.ctf(-1751815979)).Count() + dz.ctf(-1751887354)), dz.ctf(-1751787449));
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so the completion handler does not
                // propagate an exception.
                LogEkle(ex.Message, string.Empty);
            }
        }
        /// <summary>
        /// Writes one transfer-type log row tagged with SirketAdi, PerID and the current local
        /// time. Each call builds its own client and starts PoliceLogEkleAsync with no completion
        /// handler, so the method returns at once and a failed write is not reported back.
        /// </summary>
        void LogEkle(string aciklama, string tanim)
        {
            PoliceLogSurregate log = new PoliceLogSurregate();
            log.TabloAdi = dz.ctf(-1751814129);
            log.FormAdi = SirketAdi;
            log.IslemTarihi = DateTime.Now;
            log.LogIslemTipiNo = PoliceLogIslemTipi.Transfer;
            log.LogAciklama = aciklama;
            log.LogTanim = tanim;
            log.PerID = PerID;
            PoliceServiceClient policeLogEkle = new PoliceServiceClient(dz.ctf(-1751816097), epPolice);
            policeLogEkle.PoliceLogEkleAsync(perKullanici, perSifre, log);
        }
        /// <summary>
        /// Posts a list request for the period t1 to t2 and returns the response body as text.
        /// Months and days below 10 get the value of dz.ctf(-1751815979) in front: month 3 gives
        /// "3", length 1, so it is prefixed; month 11 has length 2 and is used as is. Here bass
        /// holds t1's month, bas t1's day, bit t2's month and bitt t2's day.
        /// </summary>
        public string policeListeAl()
        {
            string bas = string.Empty, bit = string.Empty, bass = string.Empty, bitt = string.Empty;
            if ((t1.Month.ToString()).Length == 1)
                bass = dz.ctf(-1751815979) + t1.Month.ToString();
            else
                bass = t1.Month.ToString();
            if ((t2.Month.ToString()).Length == 1)
                bit = dz.ctf(-1751815979) + t2.Month.ToString();
            else
                bit = t2.Month.ToString();

            if ((t1.Day.ToString()).Length == 1)
                bas = dz.ctf(-1751815979) + t1.Day.ToString();
            else
                bas = t1.Day.ToString();
            if ((t2.Day.ToString()).Length == 1)
                bitt = dz.ctf(-1751815979) + t2.Day.ToString();
            else
                bitt = t2.Day.ToString();
            // Fields are placed as kullaniciAdi, sifre, then t1 as year, month, day and t2 the
            // same way, with dz.ctf(-1751816087) between each year, month and day.
            string strXML = dz.ctf(-1751886231) + kullaniciAdi + dz.ctf(-1751889758) + sifre + dz.ctf(-1751889766) + t1.Year.ToString() + dz.ctf(-1751816087) + bass + dz.ctf(-1751816087) + bas + dz.ctf(-1751889479) + t2.Year.ToString() + dz.ctf(-1751816087) + bit + dz.ctf(-1751816087) + bitt + dz.ctf(-1751889430);
            // ContentLength must be the UTF-8 byte count, not the string length, because a
            // non-ASCII character in the user name or password takes more than one byte; a
            // mismatch makes the write or the request fail.
            byte[] data = Encoding.UTF8.GetBytes(strXML);
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(dz.ctf(-1751889604));
            // A proxy is set when isProxy is on or proxy credentials are configured; credentials
            // are attached only in the second case. The true argument makes local addresses bypass
            // the proxy.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxy = new WebProxy(this.proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                webRequest.Proxy = proxy;
            }
            // All request properties and headers must be set before GetRequestStream, since
            // HttpWebRequest refuses changes once the body stream is opened.
            webRequest.Method = dz.ctf(-1751901272);
            webRequest.ContentLength = data.Length;
            webRequest.Accept = dz.ctf(-1751889600);
            webRequest.Host = dz.ctf(-1751889578);
            // Headers.Add with a single argument expects a complete name:value string.
            webRequest.Headers.Add(dz.ctf(-1751901870));
            webRequest.ContentType = dz.ctf(-1751886769);
            webRequest.Headers.Add(dz.ctf(-1751889222));
            // The stream is closed before GetResponse so the body is complete; with ContentLength
            // set, writing fewer bytes than declared makes the request fail.
            Stream stream = webRequest.GetRequestStream();
            stream.Write(data, 0, data.Length);
            stream.Close();
            // GetResponse throws WebException for error status codes, so callers get an exception
            // rather than an error body; the whole response is read as UTF-8 and the response is
            // disposed on return.
            using (var response = webRequest.GetResponse())
                return new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
        }
        /// <summary>
        /// Same request as policeListeAl but for one policy. The identifiers go into the body in
        /// the order pNo, sNo, yNo, ekNo, not in parameter order, and two header strings replace
        /// the single one used by the list request.
        /// </summary>
        public string policeTekListeAl(string pNo, string yNo, string sNo, string ekNo)
        {
            string strXML = dz.ctf(-1751886231) + kullaniciAdi + dz.ctf(-1751889758) + sifre + dz.ctf(-1751889177) + pNo + dz.ctf(-1751889016) + sNo + dz.ctf(-1751888916) + yNo + dz.ctf(-1751888946) + ekNo + dz.ctf(-1751889105);
            byte[] data = Encoding.UTF8.GetBytes(strXML);
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(dz.ctf(-1751889604));
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxy = new WebProxy(this.proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                webRequest.Proxy = proxy;
            }
            webRequest.Method = dz.ctf(-1751901272);
            webRequest.ContentLength = data.Length;
            webRequest.Accept = dz.ctf(-1751889600);
            webRequest.Host = dz.ctf(-1751889578);
            webRequest.Headers.Add(dz.ctf(-1751901870));
            webRequest.ContentType = dz.ctf(-1751886769);
            webRequest.Headers.Add(dz.ctf(-1751889043));
            webRequest.Headers.Add(dz.ctf(-1751889064));
            Stream stream = webRequest.GetRequestStream();
            stream.Write(data, 0, data.Length);
            stream.Close();
            using (var response = webRequest.GetResponse())
                return new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
        }
        /// <summary>
        /// Turns one policy-detail response into a PoliceSurrogate and appends it to fvt. Each
        /// outcome bumps one of IsTransfer, IsKayitli or IsHatali; any exception not caught inside,
        /// from a malformed envelope, a null section or a bad conversion, drops the policy and
        /// counts it in IsHatali.
        /// </summary>
        void PoliceIsle(string xml)
        {
            try
            {
                Envelope env = new Envelope();
                StringReader stringReader = new StringReader(xml);
                System.Xml.Serialization.XmlSerializer serializer =
                    new System.Xml.Serialization.XmlSerializer(typeof(Envelope));
                // XmlSerializer throws InvalidOperationException when the text does not match the
                // Envelope shape or a numeric field such as POLICE_NO does not fit its type; that
                // reaches the outer catch.
                env = (Envelope)serializer.Deserialize(stringReader);
                PoliceSurrogate police = new PoliceSurrogate();
                Boolean isTransfer = false;
                // True when kontrol already holds an entry with the same policy number,
                // endorsement number and product code. Each kontrol PoliceNo has
                // dz.ctf(-2113177853) replaced by dz.ctf(-1751815970) and is parsed as Int64 so it
                // compares numerically with the uint POLICE_NO; a value that still does not parse
                // throws and marks this policy as failed.
                isTransfer = kontrol.Where(c1 => (Convert.ToInt64(c1.PoliceNo.Replace(dz.ctf(-2113177853), dz.ctf(-1751815970))) == env.Body.PoliceDetayResponse.PoliceDetayResult.GENEL_BILGILER.POLICE_NO) && (c1.ZeyilNo == (env.Body.PoliceDetayResponse.PoliceDetayResult.GENEL_BILGILER.EKBELGE_NO.ToString())) && (c1.UrunKodu == env.Body.PoliceDetayResponse.PoliceDetayResult.GENEL_BILGILER.URUN_KOD.ToString())).Count() > 0;
                // Equivalent to isTransfer == isKosullu: with isKosullu off only policies missing
                // from kontrol are processed, with it on only those present. Every other case goes
                // to the else branch as already recorded.
                if ((!isTransfer & !isKosullu) | (isTransfer & isKosullu))
                {
                    police.PoliceNo = env.Body.PoliceDetayResponse.PoliceDetayResult.GENEL_BILGILER.POLICE_NO.ToString();
                    police.ZeyilNo = env.Body.PoliceDetayResponse.PoliceDetayResult.GENEL_BILGILER.EKBELGE_NO.ToString();
                    police.YenilemeNo = env.Body.PoliceDetayResponse.PoliceDetayResult.GENEL_BILGILER.YENILEME_NO.ToString();
                    police.TanzimTarihi = env.Body.PoliceDetayResponse.PoliceDetayResult.GENEL_BILGILER.TANZIM_TARIH;
                    police.BaslangicTarihi = env.Body.PoliceDetayResponse.PoliceDetayResult.GENEL_BILGILER.BASLAMA_TARIH;
                    police.BitisTarihi = env.Body.PoliceDetayResponse.PoliceDetayResult.GENEL_BILGILER.BITIS_TARIH;
                    police.UrunKodu = env.Body.PoliceDetayResponse.PoliceDetayResult.GENEL_BILGILER.URUN_KOD.ToString();

                    // Company name, code, agency number and company id come from fixed values and
                    // instance fields, not from the response.
                    police.SirketAdi = dz.ctf(-1751886302);
                    police.SirketKodu = dz.ctf(-1751814129);
                    police.AcenteNo = acentekodu;
                    police.SirketID = SirketSifre;
                    police.KayitTarihi = DateTime.Now;
                    // Each party falls into one of two groups by TARAF_TIPI; if several parties
                    // share a group the last one wins, since fields are overwritten. Parties of
                    // any other type are ignored.
                    foreach (PoliceDetayResponsePoliceDetayResultPoliceDetayTaraf tsrTaraf in env.Body.PoliceDetayResponse.PoliceDetayResult.TARAF_BILGILERI)
                    {
                        if (tsrTaraf.TARAF_TIPI == dz.ctf(-1751888696) || tsrTaraf.TARAF_TIPI == dz.ctf(-1751888859))
                        {
                            // The last space splits the name: "AA BB CC" has its last space at
                            // index 5, giving surname "CC" and first name "AA BB". A name with no
                            // space sets bosluk to its length, so the whole name becomes the first
                            // name and the surname is empty.
                            string ad = tsrTaraf.MUSTERI_AD.Trim();
                            int bosluk = ad.LastIndexOf(' ') < 0 ? ad.Length : ad.LastIndexOf(' ');
                            police.SigortaEttirenSoyadi = ad.Substring(bosluk).Trim();
                            police.SigortaEttirenAdi = ad.Substring(0, bosluk);
                            police.SigortaEttirenAdresi = tsrTaraf.ADRES;
                            // An 11-character TCK_NO is used as the identity number; any other
                            // length falls back to VKN_NO.
                            police.SigortaEttirenTCVergi = tsrTaraf.TCK_NO.ToString().Length != 11 ? tsrTaraf.VKN_NO.ToString() : tsrTaraf.TCK_NO.ToString();
                            // 0 when OZEL_TUZEL equals the value of dz.ctf(-1751888881), 1
                            // otherwise.
                            police.SEKimlikTipi = tsrTaraf.OZEL_TUZEL == dz.ctf(-1751888881) ? 0 : 1;
                            police.SigortaEttirenUnvan = police.SigortaEttirenAdi + dz.ctf(-1751816141) + police.SigortaEttirenSoyadi;
                        }
                        else if (tsrTaraf.TARAF_TIPI == dz.ctf(-1751888894) || tsrTaraf.TARAF_TIPI == dz.ctf(-1751888789))
                        {
                            // Same name split and identity rules as the group above, written to
                            // the insured-person fields.
                            string ad = tsrTaraf.MUSTERI_AD.Trim();
                            int bosluk = ad.LastIndexOf(' ') < 0 ? ad.Length : ad.LastIndexOf(' ');
                            police.SigortaliSoyadi = ad.Substring(bosluk).Trim();
                            police.SigortaliAdi = ad.Substring(0, bosluk);
                            police.SigortaliAdres = tsrTaraf.ADRES;

                            police.TCVergiNo = tsrTaraf.TCK_NO.ToString().Length != 11 ? tsrTaraf.VKN_NO.ToString() : tsrTaraf.TCK_NO.ToString();
                            police.SKimlikTipi = tsrTaraf.OZEL_TUZEL == dz.ctf(-1751888881) ? 0 : 1;
                            police.SigortaliUnvan = police.SigortaliAdi + dz.ctf(-1751816141) + police.SigortaliSoyadi;
                        }
                    }
                    // Month and year come from TanzimTarihi, not from the start date.
                    police.Ay = police.TanzimTarihi.Month;
                    police.Yil = police.TanzimTarihi.Year;
                    police.SanalPos = SanalPos;
                    police.NetPrim = env.Body.PoliceDetayResponse.PoliceDetayResult.GENEL_BILGILER.NET_PRIM;
                    police.BrutPrim = env.Body.PoliceDetayResponse.PoliceDetayResult.GENEL_BILGILER.BRUT_PRIM;
                    police.Komisyon = env.Body.PoliceDetayResponse.PoliceDetayResult.GENEL_BILGILER.KOMISYON;
                    police.NetPrimTL = env.Body.PoliceDetayResponse.PoliceDetayResult.GENEL_BILGILER.NET_PRIM_TL;
                    police.BrutPrimTL = env.Body.PoliceDetayResponse.PoliceDetayResult.GENEL_BILGILER.BRUT_PRIM_TL;
                    police.KomisyonTL = env.Body.PoliceDetayResponse.PoliceDetayResult.GENEL_BILGILER.KOMISYON_TL;
                    // DovizTipi is set only for this currency code; for any other it keeps
                    // whatever the new PoliceSurrogate holds.
                    if (env.Body.PoliceDetayResponse.PoliceDetayResult.GENEL_BILGILER.PARA_BIRIM_KOD == dz.ctf(-1751886305))
                    {
                        police.DovizTipi = dz.ctf(-1751816181);
                    }
                    try
                    {
                        // float.Parse uses the current culture, so the decimal separator must
                        // match it; a null or unparseable KUR falls back to 1, which the
                        // instalment loop below reads as no conversion.
                        police.Kur = float.Parse(env.Body.PoliceDetayResponse.PoliceDetayResult.GENEL_BILGILER.KUR);
                    }
                    catch
                    {
                        police.Kur = 1;
                    }
                    // Maps answers onto vehicle fields by SORU_AD; a null SORU_BILGILERI throws
                    // and counts the policy as failed.
                    foreach (PoliceDetayResponsePoliceDetayResultPoliceDetaySoru tsrSoru in env.Body.PoliceDetayResponse.PoliceDetayResult.SORU_BILGILERI)
                    {
                        if (tsrSoru.SORU_AD == dz.ctf(-1751888773))
                            police.AracMotorNo = tsrSoru.DEGER_KOD;
                        if (tsrSoru.SORU_AD == dz.ctf(-1751888822))
                            police.AracSasiNo = tsrSoru.DEGER_KOD;
                        if (tsrSoru.SORU_AD == dz.ctf(-1751888809))
                            police.Plaka = tsrSoru.DEGER_KOD;
                        if (tsrSoru.SORU_AD == dz.ctf(-1751888478))
                            police.AracMarkasi = tsrSoru.DEGER_KOD;
                        if (tsrSoru.SORU_AD == dz.ctf(-1751888463))
                            police.TipKodu = tsrSoru.DEGER_KOD;
                        // This answer is put in front of Plaka, so the result depends on order: if
                        // it comes before the plate answer, the assignment above replaces it; if
                        // after, the two join, e.g. "A" after "12" gives "A12".
                        if (tsrSoru.SORU_AD == dz.ctf(-1751888494))
                            police.Plaka = tsrSoru.DEGER_KOD + police.Plaka;
                        if (tsrSoru.SORU_AD == dz.ctf(-1751888386))
                            police.AracModelYili = tsrSoru.DEGER_KOD;
                        if (tsrSoru.SORU_AD == dz.ctf(-1751888440))
                            police.AracTrafikCikis = tsrSoru.DEGER_KOD;
                        // The registration value is split into a two-character code (indices 0-1)
                        // and a six-character number (indices 2-7); a value shorter than eight
                        // characters throws and the whole policy is counted as failed.
                        if (tsrSoru.SORU_AD == dz.ctf(-1751888581))
                            police.tescilNo = tsrSoru.DEGER_KOD.Substring(2, 6);
                        if (tsrSoru.SORU_AD == dz.ctf(-1751888581))
                            police.tescilKod = tsrSoru.DEGER_KOD.Substring(0, 2);
                        if (tsrSoru.SORU_AD == dz.ctf(-1751888532))
                            police.AracKullanimTarzi = tsrSoru.DEGER_KOD;
                        if (tsrSoru.SORU_AD == dz.ctf(-1751888526))
                            police.TrafikTescilTarihi = tsrSoru.DEGER_KOD;
                        if (tsrSoru.SORU_AD == dz.ctf(-1751888557))
                            police.AracYolcuSayisi = tsrSoru.DEGER_KOD;
                    }
                    try
                    {
                        // Looks up the branch by product code; when none matches, BransNo gets 19
                        // and Brans stays unset. Errors in the lookup are swallowed so the policy
                        // is still kept.
                        Branslar.Brans b = Branslar.branslar.Find(b1 => b1.KodUrun == env.Body.PoliceDetayResponse.PoliceDetayResult.GENEL_BILGILER.URUN_KOD);
                        if (b != null)
                        {
                            police.Brans = b.BransAdi;
                            police.BransNo = b.BransNo;
                        }
                        else
                            police.BransNo = 19;
                    }
                    catch { }
                    police.Taksit = new List<TaksitlerSurregate>();
                    foreach (PoliceDetayResponsePoliceDetayResultPoliceDetayOdemePlan tsrOdeme in env.Body.PoliceDetayResponse.PoliceDetayResult.TAKSIT_BILGILERI)
                    {
                        TaksitlerSurregate tSurr = new TaksitlerSurregate();
                        // Instalments are numbered 1, 2, 3 in response order, taken from the
                        // list's current size.
                        tSurr.TaksitNo = police.Taksit.Count() + 1;
                        // Convert.ToDateTime parses with the current culture; a bad date throws
                        // outside any inner catch and drops the whole policy.
                        tSurr.Tarih = Convert.ToDateTime(tsrOdeme.TAKSIT_TARIH);
                        // With Kur exactly 1 the original amount is used, otherwise the TL amount;
                        // a failed KUR parse therefore also selects the original amount.
                        if (police.Kur == 1)
                            tSurr.Tutar = tsrOdeme.TUTAR;
                        else
                            tSurr.Tutar = tsrOdeme.TUTAR_TL;
                        // Company-side instalments start with nothing paid and nothing collected.
                        tSurr.OdenenTutar = 0;
                        tSurr.AlinanTutar = 0;
                        tSurr.SanalPos = police.SanalPos;
                        tSurr.isPolice = false;
                        tSurr.isSirket = true;
                        police.Taksit.Add(tSurr);
                    }
                    try
                    {
                        // Counts digits among the plate's first two characters; exactly one digit
                        // gets dz.ctf(-1751815979) put in front. Example: a plate starting "6A"
                        // gives st "6" and is prefixed, while one starting "34" or "AB" is left
                        // unchanged. A plate shorter than two characters throws here and stays as
                        // it was.
                        if (!string.IsNullOrEmpty(police.Plaka))
                        {
                            string st = string.Empty;
                            foreach (var itm in police.Plaka.Substring(0, 2))
                            {
                                if (Char.IsDigit(itm))
                                    st += itm;
                            }
                            if (st.Length == 1)
                                police.Plaka = dz.ctf(-1751815979) + police.Plaka;
                            else if (st.Length == 3)
                                police.Plaka = police.Plaka.Substring(1);
                        }
                    }
                    catch { }
                    try
                    {
                        // A policy starts active when its gross premium is positive; a recognised
                        // endorsement type below may override this.
                        police.isAktif = police.BrutPrim > 0;

                        // An empty ZeyilKodu is set to dz.ctf(-1751815979), the same value
                        // HavuzEkleTamamlandi counts as saved.
                        if (police.ZeyilKodu == string.Empty)
                            police.ZeyilKodu = dz.ctf(-1751815979);
                        if (police.ZeyilKodu != dz.ctf(-1751815979) && police.ZeyilKodu != null)
                        {
                            // ZeyilTipi.Zeyil returns an array whose element 0 replaces the code,
                            // with dz.ctf(-1751817934) when null, and whose element 1, when
                            // present, must parse as a bool to set isAktif; an exception stops the
                            // block with whatever was already assigned.
                            Object[] zeyilInfo = ZeyilTipi.Zeyil(police.ZeyilKodu, dz.ctf(-1751814129));
                            police.ZeyilKodu = zeyilInfo[0] == null ? dz.ctf(-1751817934) : zeyilInfo[0].ToString();
                            if (zeyilInfo[1] != null)
                                police.isAktif = bool.Parse(zeyilInfo[1].ToString());
                        }
                    }
                    catch { }
                    // Rebuilt after all parsing so it is set even when no insured party was
                    // listed; in that case it is just the separator.
                    police.SigortaliUnvan = police.SigortaliAdi + dz.ctf(-1751816141) + police.SigortaliSoyadi;
                }
                else
                {
                    // Skipped policies advance progress once and are not added to fvt.
                    IsKayitli++;
                    barDurum.Durum++;
                    return;
                }
                // A kept policy advances barDurum twice, once before and once after it is added.
                barDurum.Durum++;
                police.isPolice = false;
                police.DisAcente = isDisAcente;
                fvt.Add(police);
                IsTransfer++;
                barDurum.Durum++;
            }
            catch (Exception)
            {
                // Any failure counts once in IsHatali and advances progress once; the policy is
                // not added.
                IsHatali++;
                barDurum.Durum++;
            }
        }
        /// <summary>
        /// Root of the SOAP envelope that PoliceIsle deserializes; the attributes bind it to the
        /// SOAP envelope namespace, and XmlSerializer needs the public parameterless constructor
        /// and settable properties.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://schemas.xmlsoap.org/soap/envelope/", IsNullable = false)]
        public class Envelope
        {
            private EnvelopeBody bodyField;
            public EnvelopeBody Body
            {
                get
                {
                    return this.bodyField;
                }
                set
                {
                    this.bodyField = value;
                }
            }
        }
        /// <summary>
        /// Body of the envelope; its single child is read from a different namespace than the
        /// envelope, as set by the XmlElement attribute below.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
        public class EnvelopeBody
        {
            private PoliceDetayResponse policeDetayResponseField;
            [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://tempuri.org/")]
            public PoliceDetayResponse PoliceDetayResponse
            {
                get
                {
                    return this.policeDetayResponseField;
                }
                set
                {
                    this.policeDetayResponseField = value;
                }
            }
        }
        /// <summary>
        /// Plain holder of a policy number and endorsement number, with no XML attributes of its
        /// own.
        /// </summary>
        public class Police
        {
            private string polceNoField;
            private string zeyilNoField;
            public string PolceNo
            {
                get
                {
                    return this.polceNoField;
                }
                set
                {
                    this.polceNoField = value;
                }
            }
            public string ZeyilNo
            {
                get
                {
                    return this.zeyilNoField;
                }
                set
                {
                    this.zeyilNoField = value;
                }
            }
        }
        /// <summary>
        /// Response element holding one PoliceDetayResult; PoliceIsle reaches every policy value
        /// through this chain, so a missing element leaves a null that throws there.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://tempuri.org/")]
        [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://tempuri.org/", IsNullable = false)]
        public class PoliceDetayResponse
        {
            private PoliceDetayResponsePoliceDetayResult policeDetayResultField;
            public PoliceDetayResponsePoliceDetayResult PoliceDetayResult
            {
                get
                {
                    return this.policeDetayResultField;
                }
                set
                {
                    this.policeDetayResultField = value;
                }
            }
        }
        /// <summary>
        /// Result block of a policy-detail call: a success flag, errors and messages typed as
        /// object, the general details, and three repeated lists.
        /// </summary>
        [Serializable]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://tempuri.org/")]
        public class PoliceDetayResponsePoliceDetayResult
        {
            private bool iSLEM_BASARILI_MIField;
            private object hATALARField;
            private object mESAJLARField;
            private PoliceDetayResponsePoliceDetayResultGENEL_BILGILER gENEL_BILGILERField;
            private PoliceDetayResponsePoliceDetayResultPoliceDetayTaraf[] tARAF_BILGILERIField;
            private PoliceDetayResponsePoliceDetayResultPoliceDetaySoru[] sORU_BILGILERIField;
            private PoliceDetayResponsePoliceDetayResultPoliceDetayOdemePlan[] tAKSIT_BILGILERIField;
            public bool ISLEM_BASARILI_MI
            {
                get
                {
                    return this.iSLEM_BASARILI_MIField;
                }
                set
                {
                    this.iSLEM_BASARILI_MIField = value;
                }
            }
            public object HATALAR
            {
                get
                {
                    return this.hATALARField;
                }
                set
                {
                    this.hATALARField = value;
                }
            }
            public object MESAJLAR
            {
                get
                {
                    return this.mESAJLARField;
                }
                set
                {
                    this.mESAJLARField = value;
                }
            }
            public PoliceDetayResponsePoliceDetayResultGENEL_BILGILER GENEL_BILGILER
            {
                get
                {
                    return this.gENEL_BILGILERField;
                }
                set
                {
                    this.gENEL_BILGILERField = value;
                }
            }
            /// <summary>
            /// Each list is a wrapper element whose children carry the item name given here;
            /// IsNullable = false means items are written without an xsi:nil marker.
            /// </summary>
            [System.Xml.Serialization.XmlArrayItemAttribute("PoliceDetayTaraf", IsNullable = false)]
            public PoliceDetayResponsePoliceDetayResultPoliceDetayTaraf[] TARAF_BILGILERI
            {
                get
                {
                    return this.tARAF_BILGILERIField;
                }
                set
                {
                    this.tARAF_BILGILERIField = value;
                }
            }
            [System.Xml.Serialization.XmlArrayItemAttribute("PoliceDetaySoru", IsNullable = false)]
            public PoliceDetayResponsePoliceDetayResultPoliceDetaySoru[] SORU_BILGILERI
            {
                get
                {
                    return this.sORU_BILGILERIField;
                }
                set
                {
                    this.sORU_BILGILERIField = value;
                }
            }
            [System.Xml.Serialization.XmlArrayItemAttribute("PoliceDetayOdemePlan", IsNullable = false)]
            public PoliceDetayResponsePoliceDetayResultPoliceDetayOdemePlan[] TAKSIT_BILGILERI
            {
                get
                {
                    return this.tAKSIT_BILGILERIField;
                }
                set
                {
                    this.tAKSIT_BILGILERIField = value;
                }
            }
        }
        [Serializable]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://tempuri.org/")]
        public partial class PoliceDetayResponsePoliceDetayResultGENEL_BILGILER
        {
            /// <summary>
            /// Field types decide how XmlSerializer parses each value: agency and policy numbers as
            /// uint, product code as ushort, amounts as decimal, and renewal and endorsement
            /// numbers as strings that PoliceIsle copies without conversion.
            /// </summary>
            private uint aCENTE_NOField;
            private string aCENTE_ADField;
            /// <summary>
            /// ushort, so PoliceIsle compares it with kontrol's UrunKodu through ToString and uses
            /// it directly for the Branslar lookup.
            /// </summary>
            private ushort uRUN_KODField;
            private string uRUN_ADField;
            private string dURUMField;
            /// <summary>
            /// uint, so a negative value or one above uint's range makes deserialization fail for
            /// the whole envelope.
            /// </summary>
            private uint pOLICE_NOField;
            private string sIRA_NOField;
            private string yENILEME_NOField;
            private string eKBELGE_NOField;
            private System.DateTime bASLAMA_TARIHField;
            private System.DateTime bITIS_TARIHField;
            private System.DateTime tANZIM_TARIHField;
            private System.DateTime kAYIT_TARIHField;
            private string pARA_BIRIM_KODField;
            /// <summary>
            /// Kept as text and parsed later in PoliceIsle, where a failure falls back to 1.
            /// </summary>
            private string kURField;
            private decimal bRUT_PRIMField;
            private decimal bRUT_PRIM_TLField;
            private decimal nET_PRIMField;
            private decimal nET_PRIM_TLField;
            private decimal kOMISYONField;
            private decimal kOMISYON_TLField;
            private decimal vERGIField;
            private decimal vERGI_TLField;
            private decimal bSMVField;
            private decimal bSMV_TLField;
            private string ySVField;
            private string ySV_TLField;
            private string tHGFField;
            private string tHGF_TLField;
            private string gfField;
            private string gF_TLField;
            public uint ACENTE_NO
            {
                get
                {
                    return this.aCENTE_NOField;
                }
                set
                {
                    this.aCENTE_NOField = value;
                }
            }
            public string ACENTE_AD
            {
                get
                {
                    return this.aCENTE_ADField;
                }
                set
                {
                    this.aCENTE_ADField = value;
                }
            }
            public ushort URUN_KOD
            {
                get
                {
                    return this.uRUN_KODField;
                }
                set
                {
                    this.uRUN_KODField = value;
                }
            }
            public string URUN_AD
            {
                get
                {
                    return this.uRUN_ADField;
                }
                set
                {
                    this.uRUN_ADField = value;
                }
            }
            public string DURUM
            {
                get
                {
                    return this.dURUMField;
                }
                set
                {
                    this.dURUMField = value;
                }
            }
            public uint POLICE_NO
            {
                get
                {
                    return this.pOLICE_NOField;
                }
                set
                {
                    this.pOLICE_NOField = value;
                }
            }
            public string SIRA_NO
            {
                get
                {
                    return this.sIRA_NOField;
                }
                set
                {
                    this.sIRA_NOField = value;
                }
            }
            public string YENILEME_NO
            {
                get
                {
                    return this.yENILEME_NOField;
                }
                set
                {
                    this.yENILEME_NOField = value;
                }
            }
        }
    }
}
