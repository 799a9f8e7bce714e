/*
 * Logs into a web site through a chain of HTTP requests, downloads a report as XML, turns each row
 * into a PoliceSurrogate and uploads the batch through PoliceServiceClient. girisKontrolEt must
 * run first, because its requests fill kukiler and the hidden form fields that every later request
 * sends back. transfer then reads the XML either from Dosya or from transferAl's report requests,
 * passes it to xmlOku, and hands the result to HavuzaEkle. Progress is reported through
 * barDurum.Durum, the Is* counters and log records sent by ProcessMessage. The upload finishes
 * asynchronously, after transfer has already returned.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml.Linq;
using System.Xml.Serialization;
using TransferLibrary.ServicePolice;
using BeltaVik;
using Newtonsoft.Json;
using System.ServiceModel;
using Newtonsoft.Json.Linq;
using HtmlAgilityPack;
using tbar;

namespace TransferLibrary
{
    /// <summary>
    /// One instance holds all the state for one session. Callers set credentials, the proxy, the
    /// date range and the service fields, then call girisKontrolEt and then transfer. policeler is
    /// cleared on each xmlOku, but the counters and okunanPoliceler keep growing across calls on
    /// the same instance.
    /// </summary>
    public class tBereket
    {
        /// <summary>
        /// Progress counter. It goes up once per stage in transfer, once after the first XML pass,
        /// once per processed row (twice for each new policy) and once on a successful upload
        /// reply. No total is computed here, so callers only see a running count.
        /// </summary>
        public BarDurum barDurum = new BarDurum();
        /// <summary>
        /// Cookie store kept across every request. cookieYaz fills it from response headers, and
        /// each request copies it into a new CookieContainer, so cookies set by the server reach
        /// later calls only through this list.
        /// </summary>
        public List<CookieBilgisi> kukiler = new List<CookieBilgisi>();
        public string proxy = string.Empty;
        public string sifre = string.Empty;
        public string kullaniciAdi = string.Empty;
        public string cappaText = string.Empty;
        /// <summary>
        /// The three hidden form values are read from pages by linkAl and customReport and sent
        /// back in loginOlAuth, rapor2 through rapor5. loginOl sends only __VIEWSTATE. When a page
        /// can't be parsed, they keep their previous values.
        /// </summary>
        public string __EVENTVALIDATION = String.Empty;
        public string __VIEWSTATE = String.Empty;
        public string __VIEWSTATEGENERATOR = String.Empty;
        string acenteAdi = System.String.Empty;
        public string log = System.String.Empty;
        /// <summary>
        /// Each row seen by xmlOku's first pass is added here, and this method never clears the
        /// list, so IsOkunan counts rows from every xmlOku call on this instance.
        /// </summary>
        List<Police> okunanPoliceler = new List<Police>();
        public string Dosya = System.String.Empty;
        /// <summary>
        /// IsOkunan is the number of rows read. IsTransfer counts rows that produced a new
        /// PoliceSurrogate. Merged duplicates, filtered rows (IsKayitli) and failed rows (IsHatali)
        /// are not counted in IsTransfer.
        /// </summary>
        public int IsOkunan;
        public int IsTransfer;
        /// <summary>
        /// Policy and zeyil pairs compared with each XML row. Together with isKosullu they decide
        /// whether a row is converted or counted in IsKayitli.
        /// </summary>
        public List<HavuzKontrol> kontrol = new List<HavuzKontrol>();
        /// <summary>
        /// loginOl and loginOlAuth set this to true when their response checks match. This class
        /// never sets it back to false.
        /// </summary>
        public bool dur;
        public bool SanalPos = false;
        /// <summary>
        /// Result list. xmlOku clears it on entry and fills it, transfer returns it, and HavuzaEkle
        /// uploads it.
        /// </summary>
        List<PoliceSurrogate> policeler = new List<PoliceSurrogate>();
        public string acenteNo = System.String.Empty;
        public bool isProxy = false;
        public int SirketSifre;
        public bool isFolder = false;
        public string Folder = String.Empty;
        public string perKullanici = System.String.Empty;
        public string perSifre = System.String.Empty;
        public string SirketAdi = System.String.Empty;
        public int Limit;
        public TimeSpan Fark;
        public string Ip = String.Empty;
        string liste1Metin = string.Empty;
        public int IsKaydedilen;
        /// <summary>
        /// Endpoint used by every PoliceServiceClient created here, both for the upload and for log
        /// records. It must be set before transfer runs.
        /// </summary>
        public System.ServiceModel.EndpointAddress epPolice;
        public int PerID;
        public int IsKayitli;
        public int IsHatali;
        /// <summary>
        /// Reverses the kontrol filter. When false, only rows missing from kontrol are kept. When
        /// true, only rows found in kontrol are kept.
        /// </summary>
        public bool isKosullu;
        public bool isDisAcente;
        /// <summary>
        /// liste1Kod, liste1Metin, liste2Kod, liste2Metin, alan1Deger and alan2Deger are scraped by
        /// customReport1 and then placed in the rapor2 through rapor5 form bodies. Calling those
        /// methods before customReport1 sends empty values.
        /// </summary>
        string liste1Kod = string.Empty;
        string alan2Deger = System.String.Empty;
        string liste2Metin = string.Empty;
        string liste2Kod = System.String.Empty;
        string alan1Deger = System.String.Empty;
        /// <summary>
        /// Inserted as given into the report form bodies. rapor2 and rapor3 do not URL-encode them,
        /// so the caller must supply them in the format the site expects.
        /// </summary>
        public string baslangicTarihi = System.String.Empty;
        public string bitisTarihi = System.String.Empty;
        /// <summary>
        /// Appended unencoded at the very end of loginOlAuth's body, after the password field.
        /// </summary>
        public string authCode = System.String.Empty;


        public tBereket()
        {
        }

        /// <summary>
        /// Runs one whole import and returns the converted policies. The list is returned before
        /// the asynchronous upload in HavuzaEkle has completed, so IsKaydedilen may still change
        /// after this returns.
        /// </summary>
        public List<PoliceSurrogate> transfer()
        {
            // Durum.Log codes 0, 10 and 5 are stored in log, and each stage is followed by one
            // barDurum.Durum step.
            log = Durum.Log(0);
            barDurum.Durum++;

            ProcessMessage(dz.ctf(-1751888187), System.String.Empty);

            try
            {
                // A non-empty Dosya skips the web session entirely. xmlOku loads it as a path
                // unless it contains the marker text checked there.
                if (Dosya != System.String.Empty)
                {
                    policeler = this.xmlOku(Dosya);
                }
                else
                {
                    // transferAl returns the final report body as text, so xmlOku will parse it as
                    // XML content as long as it contains the marker that xmlOku looks for.
                    policeler = this.xmlOku(transferAl());
                }

                log = Durum.Log(10);
                barDurum.Durum++;

                // Only a non-empty result is uploaded. When rows were read but none survived
                // filtering or conversion, just the read count is logged. When nothing was read at
                // all, nothing is logged.
                if (policeler.Count > 0)
                    HavuzaEkle();
                else if (IsOkunan > 0)
                    ProcessMessage(IsOkunan.ToString() + dz.ctf(-1751877463), System.String.Empty);
            }
            catch (Exception ee)
            {
                // The exception's text is discarded. Only log code 5 and a fixed label go to
                // ProcessMessage, so the cause of the failure is not recorded.
                ee.ToString();
                log = Durum.Log(5);
                barDurum.Durum++;
                ProcessMessage(log, dz.ctf(-1751787449));
            }

            // On failure this is whatever xmlOku had built before the exception. That may be an
            // empty list or one with some rows converted.
            return policeler;
        }

        /// <summary>
        /// Turns the report XML into PoliceSurrogate objects. The first pass counts every row. The
        /// second pass filters rows against kontrol, converts new policy/zeyil pairs, and merges
        /// repeated pairs into the surrogate already built. A row that fails to convert is counted
        /// and skipped, and does not stop the rest.
        /// </summary>
        public List<PoliceSurrogate> xmlOku(string yol)
        {
            // Clearing here lets the duplicate lookup in the second loop see only rows from this
            // call.
            policeler.Clear();

            XDocument xml;
            // When the dz.ctf(-1751761766) text is absent, yol is taken as a location for
            // XDocument.Load. When it is present, yol is parsed as XML text.
            if (yol.IndexOf(dz.ctf(-1751761766)) == -1) xml = XDocument.Load(yol); else xml = XDocument.Parse(yol);

            // The query is deferred, so each foreach below runs the projection again. A required
            // element that is missing throws a NullReferenceException from the foreach itself,
            // outside the per-row try blocks, and the exception reaches transfer's catch.
            var elements = from e in xml.Descendants(dz.ctf(-1751761686))
                           select new
                           {
                               // The optional amounts follow one pattern. If the element is
                               // missing, the value is empty. If it is present but empty, a second
                               // element's value is used. Otherwise its own value is used. An
                               // empty result later makes Convert.ToDecimal throw, and the row is
                               // counted in IsHatali.
                               tanzim = e.Element(dz.ctf(-1751761750)).Value,
                               bastarih = e.Element("BG_TAR").Value + "-" + e.Element("BG_ZMN").Value,
                               bittarih = e.Element("SN_TAR").Value + "-" + e.Element("SN_ZMN").Value,
                               prim = (e.Element("IP_KESIN_YUV1") == null) ? e.Element(dz.ctf(-1751761745)).Value : e.Element("IP_KESIN_YUV1").Value,
                               komisyon = (e.Element(dz.ctf(-1751761648)) == null) ? String.Empty : (e.Element(dz.ctf(-1751761648)).Value == String.Empty ? e.Element(dz.ctf(-1751761637)).Value : e.Element(dz.ctf(-1751761648)).Value),
                               komisyonDiger = (e.Element(dz.ctf(-1751761637)) == null) ? String.Empty : e.Element(dz.ctf(-1751761637)).Value,
                               netprim = e.Element(dz.ctf(-1751761674)).Value,
                               giderverg = (e.Element(dz.ctf(-1751801076)) == null) ? String.Empty : (e.Element(dz.ctf(-1751801076)).Value == String.Empty ? e.Element("IP_VRG_FON_BT").Value : e.Element(dz.ctf(-1751801076)).Value),
                               ysv = (e.Element("IP_YSV_BT") == null) ? String.Empty : (e.Element("IP_YSV_BT").Value == String.Empty ? e.Element(dz.ctf(-1751761614)).Value : e.Element("IP_YSV_BT").Value),
                               trafikfon = (e.Element(dz.ctf(-1751761601)) == null) ? String.Empty : (e.Element(dz.ctf(-1751761601)).Value == String.Empty ? e.Element(dz.ctf(-1751761606)).Value : e.Element(dz.ctf(-1751761601)).Value),
                               guvence = (e.Element("IP_GUV_HES_BT") == null) ? String.Empty : (e.Element("IP_GUV_HES_BT").Value == String.Empty ? e.Element("IP_GUV_BT").Value : e.Element("IP_GUV_HES_BT").Value),
                               kur = (e.Element(dz.ctf(-1751761039)) == null) ? e.Element(dz.ctf(-1751877354)).Value : e.Element(dz.ctf(-1751761039)).Value,
                               dovizturu = e.Element("IP_MB_DVZTIP").Value,
                               sanalpos = e.Element("PM_ODM_TIP").Value,
                               sigAdi = e.Element("SIG_ADI").Value.Trim(),
                               sigKimlik = (e.Element("SIG_KIMLIK") != null) ? e.Element("SIG_KIMLIK").Value : null,
                               sigVergiNo = (e.Element("SIG_VRG_NO") != null) ? e.Element("SIG_VRG_NO").Value : String.Empty,
                               sigAdres = e.Element("SIG_ADRES").Value.Trim() + " " + e.Element("SIG_ILCE").Value.Trim() + " " + e.Element("SIG_IL").Value.Trim(),
                               sigDogum = e.Element("SIG_DGM_TAR").Value,
                               sigEttAdi = e.Element("SIG_ETT_ADI").Value.Trim(),
                               sigEttKimlik = (e.Element("SIG_ETT_KIMLIK") != null) ? e.Element("SIG_ETT_KIMLIK").Value : null,
                               sigEttVergiNo = (e.Element("SIG_ETT_VRG_NO") != null) ? e.Element("SIG_ETT_VRG_NO").Value : String.Empty,
                               sigEttAdres = e.Element("SIG_ETT_ADRES").Value.Trim() + " " + e.Element("SIG_ETT_ILCE").Value.Trim() + " " + e.Element("SIG_ETT_IL").Value.Trim(),
                               aracPlaka = (e.Element(dz.ctf(-1751761651)) != null) ? (e.Element(dz.ctf(-1751761651)).Value != String.Empty ? e.Element(dz.ctf(-1751761651)).Value.Replace(dz.ctf(-1751816141), System.String.Empty) : String.Empty) : String.Empty,
                               aracMarka = e.Element("RT_MRK_ACK").Value,
                               aracKodu = e.Element(dz.ctf(-1751761591)).Value,
                               aracMarkaTipi = e.Element("RT_MARKA_TIP").Value,
                               aracMotorNo = e.Element("PM_ARC_MTRNO").Value,
                               aracSasiNo = e.Element("RT_SSNO").Value,
                               aracModelYili = (e.Element("RT_USTGNG_TRH") != null) ? (e.Element("RT_USTGNG_TRH").Value == "0" ? e.Element(dz.ctf(-1751761566)).Value : String.Empty) : String.Empty,
                               brans = e.Element(dz.ctf(-1751761571)).Value,
                               taksit = e.Element("PM_TOP_TKST").Value,
                               policeNo = e.Element("PLC_NO").Value,
                               zeyilNo = e.Element(dz.ctf(-1751826712)).Value,
                               yenilemeNo = e.Element(dz.ctf(-1751787562)).Value,
                               zeyilTipi = (e.Element(dz.ctf(-1751761573)) == null) ? String.Empty : e.Element(dz.ctf(-1751761573)).Value,
                               zeyilAdi = (e.Element("PM_ZYL_ACK") == null) ? String.Empty : e.Element("PM_ZYL_ACK").Value,
                               produktur = e.Element(dz.ctf(-1751761463)).Value,
                               acenteNo = (e.Element("PM_AR_KODU") == null) ? String.Empty : e.Element("PM_AR_KODU").Value
                           };

            // The first pass records every row, including ones that the second pass will filter
            // out or fail on, so IsOkunan can exceed IsTransfer + IsKayitli + IsHatali whenever
            // duplicates are merged.
            foreach (var dsf in elements)
            {
                try
                {
                    okunanPoliceler.Add(new Police() { PolceNo = dsf.policeNo, ZeyilNo = dsf.zeyilNo });
                }
                catch { }
            }

            IsOkunan = okunanPoliceler.Count();
            barDurum.Durum++;


            foreach (var ds in elements)
            {
                // Copying to a local gives the lambdas below a variable to capture that belongs to
                // this iteration only.
                var p = ds;
                try
                {
                    var ff = kontrol.Where(dg => dg.PoliceNo == p.policeNo
                        && dg.ZeyilNo == p.zeyilNo).Count();

                    // ff is the number of kontrol entries with the same PoliceNo and ZeyilNo. Any
                    // match counts, so duplicates in kontrol make no difference.
                    bool kontrolet = (ff > 0) ? true : false;

                    // Truth table: a row not in kontrol with isKosullu false is kept, and a row in
                    // kontrol with isKosullu true is kept. The other two cases increment
                    // IsKayitli.
                    if (this.isKosullu == false && kontrolet == false || this.isKosullu == true && kontrolet == true)
                    {
                        // A second row with the same policy and zeyil number reuses the surrogate
                        // already built in this call and goes to the merge branch instead of
                        // creating a new one.
                        PoliceSurrogate police = policeler.Where(dg => dg.PoliceNo == p.policeNo
                            && dg.ZeyilNo == p.zeyilNo).FirstOrDefault();

                        if (police == null)
                        {
                            police = new PoliceSurrogate();
                            // Slashes are turned into dots before Convert.ToDateTime, which parses
                            // with the current culture. The result therefore depends on that
                            // culture accepting dot-separated dates.
                            police.TanzimTarihi = Convert.ToDateTime(p.tanzim.Replace('/', '.'));

                            // bastarih is BG_TAR + "-" + BG_ZMN. With BG_TAR laid out as
                            // yyyy-MM-dd, characters 8–9 give the day, 5–6 the month and 0–3 the
                            // year. These are joined with the dz.ctf(-1751815718) separator in
                            // day, month, year order, and the time part after position 10 is
                            // ignored.
                            police.BaslangicTarihi = Convert.ToDateTime(p.bastarih.Substring(8, 2) + dz.ctf(-1751815718) + p.bastarih.Substring(5, 2) + dz.ctf(-1751815718) + p.bastarih.Substring(0, 4));

                            police.BitisTarihi = Convert.ToDateTime(p.bittarih.Substring(8, 2) + dz.ctf(-1751815718) + p.bittarih.Substring(5, 2) + dz.ctf(-1751815718) + p.bittarih.Substring(0, 4));

                            police.UrunKodu = p.produktur;

                            police.PoliceNo = p.policeNo;
                            police.ZeyilNo = p.zeyilNo;
                            police.YenilemeNo = p.yenilemeNo;
                            police.ZeyilKodu = p.zeyilTipi;
                            police.ZeyilAdi = p.zeyilAdi;
                            // The company name and code are fixed values from dz.ctf, and SirketID
                            // comes from the caller-set SirketSifre, so every surrogate in one run
                            // carries the same company.
                            police.SirketAdi = dz.ctf(-1751814245);
                            police.SirketKodu = dz.ctf(-1751823371);
                            police.DKomisyon = 0;
                            police.SirketID = this.SirketSifre;
                            police.AcenteNo = p.acenteNo;
                            // Month and year for grouping come from the issue date, not from the
                            // start date.
                            police.Ay = police.TanzimTarihi.Month;
                            police.Yil = police.TanzimTarihi.Year;
                            police.SanalPos = this.SanalPos;
                            // Replacing '.' with ',' before Convert.ToDecimal means parsing works
                            // only under a culture whose decimal separator is ','. Under other
                            // cultures the value is misread or throws, and a throw puts the row in
                            // IsHatali.
                            police.NetPrim = Convert.ToDecimal(p.netprim.Replace('.', ','));
                            police.BrutPrim = Convert.ToDecimal(p.prim.Replace('.', ','));

                            if (p.komisyon != null) police.Komisyon = Convert.ToDecimal(p.komisyon.Replace('.', ','));
                            else police.Komisyon = Convert.ToDecimal(p.komisyonDiger.Replace('.', ','));

                            police.GiderVergisi = Convert.ToDecimal(p.giderverg.Replace('.', ','));
                            police.YSV = Convert.ToDecimal(p.ysv.Replace('.', ','));
                            police.TrafikGelistirmeFonu = Convert.ToDecimal(p.trafikfon.Replace('.', ','));
                            police.GuvenceHesapPayi = Convert.ToDecimal(p.guvence.Replace('.', ','));

                            // An empty exchange rate defaults to 1. A non-empty one goes through
                            // the same '.' to ',' swap and float.Parse.
                            if (p.kur != String.Empty)
                                police.Kur = float.Parse(p.kur.Replace('.', ','));
                            else
                                police.Kur = 1;

                            police.DovizTipi = p.dovizturu;

                            // The instance-wide SanalPos flag wins when true. Otherwise each row
                            // sets its own flag from PM_ODM_TIP compared with a dz.ctf value.
                            if (this.SanalPos == false) police.SanalPos = (p.sanalpos == dz.ctf(-1751651715)) ? true : false;

                            try
                            {
                                // A rate of 0 is forced to 1, so the converted amounts below are
                                // never zeroed by a missing rate.
                                if (police.Kur == 0 || police.Kur == null)
                                    police.Kur = 1;

                                // When the currency type matches the dz.ctf(-1751816181) value,
                                // the amounts are copied unchanged. Any other currency is
                                // converted using Kur.
                                if (police.DovizTipi == dz.ctf(-1751816181))
                                {
                                    police.NetPrimTL = police.NetPrim;
                                    police.BrutPrimTL = police.BrutPrim;
                                    police.KomisyonTL = police.Komisyon;
                                    police.GiderVergisiTL = police.GiderVergisi;
                                    police.YSVTL = police.YSV;
                                    police.TrafikGelistirmeFonuTL = police.TrafikGelistirmeFonu;
                                    police.GuvenceHesapPayiTL = police.GuvenceHesapPayi;
                                }
                                else
                                {
                                    // The conversion goes through float and is rounded to 2
                                    // places. For example, NetPrim 100 with Kur 30.5 gives 3050,
                                    // and NetPrim 12.345 with Kur 2 gives about 24.69. The float
                                    // step can shift the last digit for large or long values.
                                    police.NetPrimTL = Math.Round(Convert.ToDecimal((float)police.NetPrim * police.Kur), 2);
                                    police.BrutPrimTL = Math.Round(Convert.ToDecimal((float)police.BrutPrim * police.Kur), 2);
                                    police.KomisyonTL = Math.Round(Convert.ToDecimal((float)police.Komisyon * police.Kur), 2);
                                    police.GiderVergisiTL = Math.Round(Convert.ToDecimal((float)police.GiderVergisi * police.Kur), 2);
                                    police.YSVTL = Math.Round(Convert.ToDecimal((float)police.YSV * police.Kur), 2);
                                    police.TrafikGelistirmeFonuTL = Math.Round(Convert.ToDecimal((float)police.TrafikGelistirmeFonu * police.Kur), 2);
                                    police.GuvenceHesapPayiTL = Math.Round(Convert.ToDecimal((float)police.GuvenceHesapPayi * police.Kur), 2);

                                }
                            }
                            catch
                            {

                            }

                            // Names are split at the last space: for "A B C", the surname becomes
                            // "C" and the first name becomes "A B". The split happens only when
                            // SIG_KIMLIK exists and the name has a space after its first
                            // character; otherwise the whole text becomes SigortaliAdi.
                            string adiveri = p.sigAdi.Trim();

                            if (p.sigKimlik != null && adiveri.LastIndexOf(' ') > 0)
                            {
                                police.SigortaliSoyadi = adiveri.Substring(adiveri.LastIndexOf(' '), adiveri.Length - adiveri.LastIndexOf(' ')).Trim();

                                police.SigortaliAdi = adiveri.Substring(0, adiveri.LastIndexOf(' '));
                            }
                            else
                            {
                                police.SigortaliAdi = adiveri;
                                police.SigortaliSoyadi = String.Empty;
                            }

                            police.SigortaliAdres = p.sigAdres;
                            police.SigortaliDogumTarihi = p.sigDogum;

                            // A non-empty personal identity number marks the record as a person
                            // (isTC true, type 0). Otherwise the tax number is used (type 1).
                            if (p.sigKimlik != String.Empty & p.sigKimlik != null)
                            {
                                police.TCVergiNo = p.sigKimlik;
                                police.isTC = true;
                                police.SKimlikTipi = 0;
                            }
                            else
                            {
                                police.TCVergiNo = p.sigVergiNo;
                                police.isTC = false;
                                police.SKimlikTipi = 1;
                            }

                            string adiveri1 = p.sigEttAdi.Trim();

                            // This split checks only that SIG_ETT_KIMLIK exists and does not look
                            // for a space. A name without a space makes LastIndexOf return -1,
                            // Substring then throws, and the row is counted in IsHatali.
                            if (p.sigEttKimlik != null)
                            {
                                police.SigortaEttirenSoyadi = adiveri1.Substring(adiveri1.LastIndexOf(' '), adiveri1.Length - adiveri1.LastIndexOf(' ')).Trim();

                                police.SigortaEttirenAdi = adiveri1.Substring(0, adiveri1.LastIndexOf(' '));
                            }
                            else
                            {
                                police.SigortaEttirenAdi = adiveri1;
                                police.SigortaEttirenSoyadi = String.Empty;
                            }

                            police.SigortaEttirenAdresi = p.sigEttAdres;

                            if (p.sigEttKimlik != String.Empty & p.sigEttKimlik != null)
                            {
                                police.SigortaEttirenTCVergi = p.sigEttKimlik;
                                police.SigortaEttirenisTC = true;
                                police.SEKimlikTipi = 0;
                            }
                            else
                            {
                                // With no personal identity number, the policyholder's tax number
                                // is used. If that is empty too, the insured's TCVergiNo is
                                // copied.
                                police.SigortaEttirenTCVergi = (p.sigEttVergiNo == String.Empty || p.sigEttVergiNo == null) ? police.TCVergiNo : p.sigEttVergiNo;
                                police.SigortaEttirenisTC = false;
                                police.SEKimlikTipi = 1;
                            }

                            police.Plaka = System.String.Empty;

                            // A plate is kept only when it is non-empty and differs from a dz.ctf
                            // placeholder value. The dz.ctf(-1751816141) text is removed again
                            // before storing.
                            if (p.aracPlaka != null && p.aracPlaka.Length > 0 && p.aracPlaka != dz.ctf(-1751761665))
                            {
                                police.Plaka = p.aracPlaka.Replace(dz.ctf(-1751816141), System.String.Empty);
                            }

                            if (police.Plaka != System.String.Empty)
                            {
                                try
                                {
                                    String kod = System.String.Empty;
                                    // Only the first two characters are inspected. For a plate
                                    // starting "6A", kod is "6", so the dz.ctf(-1751815979) value
                                    // is prepended. For "06", kod has two digits and the plate is
                                    // kept as is. A plate shorter than two characters throws here
                                    // and is ignored by the catch.
                                    var rakam = police.Plaka.Substring(0, 2);
                                    foreach (char s in rakam)
                                        if (Char.IsDigit(s))
                                            kod += s.ToString();

                                    if (kod.Length == 1)
                                        police.Plaka = dz.ctf(-1751815979) + police.Plaka;
                                    else if (kod.Length == 3)
                                        police.Plaka = police.Plaka.Substring(1);
                                }
                                catch { }

                                // Vehicle details are copied only when a plate survived, so rows
                                // without a plate carry no vehicle data even if the XML has it.
                                police.AracSasiNo = p.aracSasiNo;
                                police.AracMotorNo = p.aracMotorNo;
                                police.AracMarkasi = p.aracMarka;
                                police.AracKodu = p.aracKodu;
                                police.AracMarkaTipi = p.aracMarkaTipi;
                                police.AracModelYili = p.aracModelYili;
                            }



                            police.Taksit = new List<TaksitlerSurregate>();
                            // Installments are an even split of the gross premium. For 1000 over
                            // 3, Math.Round(333.33) gives 333 each, so the total is 999. The
                            // correction below then raises the first installment to 334.
                            // PM_TOP_TKST of 0 divides by zero, and the row is counted in
                            // IsHatali.
                            int tkst = int.Parse(p.taksit);
                            decimal taksit = (tkst == 1) ? police.BrutPrim : Math.Round(police.BrutPrim / tkst);
                            for (int t = 0; t < tkst; t++)
                            {
                                TaksitlerSurregate tkl = new TaksitlerSurregate();
                                tkl.TaksitNo = t + 1;
                                // Installment t is due t months after the start date, so the first
                                // one falls on the start date itself.
                                tkl.Tarih = (t == 0) ? police.BaslangicTarihi : police.BaslangicTarihi.AddMonths(t);
                                tkl.Tutar = taksit;
                                // Virtual-POS policies are recorded as already paid and collected
                                // for the full installment amount. All others start at 0.
                                tkl.OdenenTutar = (police.SanalPos == true) ? taksit : 0;
                                tkl.AlinanTutar = (police.SanalPos == true) ? taksit : 0;
                                tkl.SanalPos = police.SanalPos;
                                tkl.isPolice = false;
                                tkl.isSirket = true;
                                police.Taksit.Add(tkl);
                            }


                            // Any rounding difference, positive or negative, goes onto the first
                            // installment so that the installments always add up exactly to
                            // BrutPrim. The paid and collected amounts of that installment are
                            // then recomputed from the new value.
                            if (police.Taksit.Sum(s => s.Tutar) != police.BrutPrim)
                            {
                                if (police.Taksit.Count > 0)
                                {
                                    TaksitlerSurregate tks = police.Taksit.First();

                                    if (police.Taksit.Sum(s => s.Tutar) > police.BrutPrim)
                                    {
                                        tks.Tutar = tks.Tutar - (police.Taksit.Sum(s => s.Tutar) - police.BrutPrim);
                                    }
                                    else
                                    {
                                        tks.Tutar = tks.Tutar + (police.BrutPrim - police.Taksit.Sum(s => s.Tutar));
                                    }

                                    police.Taksit[0].Tutar = tks.Tutar;
                                    police.Taksit[0].OdenenTutar = (police.SanalPos == true) ? tks.Tutar : 0;
                                    police.Taksit[0].AlinanTutar = (police.SanalPos == true) ? tks.Tutar : 0;
                                }
                            }


                            try
                            {
                                // The branch is looked up by matching SirketPliraBransi to the
                                // product code. When no match is found, only BransNo 19 is set and
                                // Brans stays unset. An exception in the lookup leaves both unset.
                                Branslar.Brans bra = Branslar.branslar.Find(delegate (Branslar.Brans q)
                                {
                                    return (q.SirketPliraBransi == police.UrunKodu);
                                });

                                if (bra != null)
                                {
                                    police.Brans = bra.BransAdi;
                                    police.BransNo = bra.BransNo;
                                }
                                else
                                {
                                    police.BransNo = 19;
                                }
                            }
                            catch { }

                            // A negative gross premium marks the record as inactive. The zeyil
                            // lookup below can override this.
                            police.isAktif = police.BrutPrim >= 0 ? true : false;

                            try
                            {
                                // An empty zeyil code is replaced by a dz.ctf default. Only codes
                                // that differ from that default are passed to ZeyilTipi.Zeyil. Its
                                // first element replaces the code (or a fallback dz.ctf value is
                                // used), and its second element, when present, is parsed as a bool
                                // into isAktif.
                                if (police.ZeyilKodu == String.Empty)
                                    police.ZeyilKodu = dz.ctf(-1751815979);
                                if (police.ZeyilKodu != dz.ctf(-1751815979) && police.ZeyilKodu != null)
                                {
                                    string[] zeydur = ZeyilTipi.Zeyil(police.ZeyilKodu, dz.ctf(-1751823371));

                                    if (zeydur[0] != null) police.ZeyilKodu = zeydur[0].ToString(); else police.ZeyilKodu = dz.ctf(-1751817934);
                                    if (zeydur[1] != null) police.isAktif = (Boolean.Parse(zeydur[1].ToString()));
                                }
                            }
                            catch
                            {

                            }

                            police.isPolice = false;
                            // The display title joins the first name and surname with the
                            // dz.ctf(-1751816141) text, the same text that is stripped out of
                            // plates above.
                            police.SigortaliUnvan = police.SigortaliAdi + dz.ctf(-1751816141) + police.SigortaliSoyadi;
                            police.DisAcente = this.isDisAcente;

                            // Added only after every field is set, so the duplicate lookup for
                            // later rows finds a complete record.
                            policeler.Add(police);
                            IsTransfer++;
                            barDurum.Durum++;
                        }
                        else
                        {
                            // For a repeated policy/zeyil row, the commission and fee fields are
                            // summed into the existing record. Premiums, installments and the
                            // other data keep the values from the first row. An empty fee value
                            // throws here, and the row is counted in IsHatali.
                            police.Komisyon += Convert.ToDecimal(p.komisyon.Replace('.', ','));
                            police.GiderVergisi += Convert.ToDecimal(p.giderverg.Replace('.', ','));
                            police.YSV += Convert.ToDecimal(p.ysv.Replace('.', ','));
                            police.TrafikGelistirmeFonu += Convert.ToDecimal(p.trafikfon.Replace('.', ','));
                            police.GuvenceHesapPayi += Convert.ToDecimal(p.guvence.Replace('.', ','));

                            // The TL amounts for the summed fields are recomputed from the new
                            // totals with the first row's Kur and currency, using the same
                            // float-and-round rule as for new records.
                            if (police.DovizTipi == dz.ctf(-1751816181))
                            {
                                police.KomisyonTL = police.Komisyon;
                                police.GiderVergisiTL = police.GiderVergisi;
                                police.YSVTL = police.YSV;
                                police.TrafikGelistirmeFonuTL = police.TrafikGelistirmeFonu;
                                police.GuvenceHesapPayiTL = police.GuvenceHesapPayi;
                            }
                            else
                            {
                                police.KomisyonTL = Math.Round(Convert.ToDecimal((float)police.Komisyon * police.Kur), 2);
                                police.GiderVergisiTL = Math.Round(Convert.ToDecimal((float)police.GiderVergisi * police.Kur), 2);
                                police.YSVTL = Math.Round(Convert.ToDecimal((float)police.YSV * police.Kur), 2);
                                police.TrafikGelistirmeFonuTL = Math.Round(Convert.ToDecimal((float)police.TrafikGelistirmeFonu * police.Kur), 2);
                                police.GuvenceHesapPayiTL = Math.Round(Convert.ToDecimal((float)police.GuvenceHesapPayi * police.Kur), 2);
                            }
                        }
                    }
                    else
                        IsKayitli++;

                    barDurum.Durum++;
                }
                catch
                {
                    // Any exception while building or merging a row lands here. A surrogate that
                    // was never added is dropped, but a merge that failed partway leaves its
                    // earlier additions in place.
                    IsHatali++;
                    barDurum.Durum++;
                }
            }

            return policeler;
        }

        /// <summary>
        /// Starts the upload of policeler. It returns as soon as the call has been started, and the
        /// result is handled by the overload below when the service replies.
        /// </summary>
        void HavuzaEkle()
        {
            ProcessMessage(IsOkunan.ToString() + dz.ctf(-1751887191) + IsTransfer.ToString() + dz.ctf(-1751887218), System.String.Empty);

            PoliceServiceClient serv = new PoliceServiceClient(dz.ctf(-1751816097), epPolice);
            // A new client and a new handler are created on every call, so each upload triggers
            // exactly one completion callback.
            serv.HavuzEkleSPCompleted += new EventHandler<HavuzEkleSPCompletedEventArgs>(HavuzaEkle);

            serv.HavuzEkleSPAsync(perKullanici, perSifre, policeler);
        }

        /// <summary>
        /// Completion handler for the upload. It reads the per-policy Onay values in the returned
        /// list, adds to IsKaydedilen and logs a summary.
        /// </summary>
        void HavuzaEkle(object c, HavuzEkleSPCompletedEventArgs e)
        {
            try
            {
                // e.Result throws when the call failed or was cancelled. The catch below then logs
                // the exception message.
                List<PoliceSurrogate> er = e.Result;

                if (er.Count() > 0)
                {
                    // When any item has Onay 0, the items with Onay 1 are added to IsKaydedilen
                    // and a success message is logged. Otherwise, if any item has Onay 3, the
                    // count of items with Onay 4 is reported as an error. Other mixes log nothing.
                    if (er.Where(dg => dg.Onay == 0).Count() > 0)
                    {
                        IsKaydedilen += er.Where(dg => dg.Onay == 1).Count();
                        barDurum.Durum++;


                        ProcessMessage(IsOkunan.ToString() + dz.ctf(-1751887191) + IsKaydedilen.ToString() + dz.ctf(-1751887139), System.String.Empty);
                    }
                    else if (er.Where(dg => dg.Onay == 3).Count() > 0)
                    {
                        ProcessMessage(IsKaydedilen.ToString() + dz.ctf(-1751887191) + er.Where(dg => dg.Onay == 4).Count().ToString() + dz.ctf(-1751887354), dz.ctf(-1751787449));
                    }
                }
            }
            catch (Exception ex)
            {
                ProcessMessage(ex.Message, dz.ctf(-1751787449));
            }
        }

        /// <summary>
        /// Sends one log record for this company through a new PoliceServiceClient. The call is
        /// asynchronous and no completion handler is attached, so failures to write the log are
        /// never seen here.
        /// </summary>
        void ProcessMessage(string logyaz, string hataBilgi)
        {
            PoliceLogSurregate plog = new PoliceLogSurregate();
            plog.TabloAdi = dz.ctf(-1751823371);
            plog.FormAdi = SirketAdi;
            // The time stamp is the local time at which the record is built, not the time of the
            // event being logged.
            plog.IslemTarihi = DateTime.Now;
            plog.LogIslemTipiNo = PoliceLogIslemTipi.Transfer;
            plog.LogAciklama = logyaz;
            plog.LogTanim = hataBilgi;
            plog.PerID = this.PerID;

            PoliceServiceClient serx = new PoliceServiceClient(dz.ctf(-1751816097), epPolice);
            serx.PoliceLogEkleAsync(perKullanici, perSifre, plog);
        }

        /// <summary>
        /// Session setup in a fixed order. eyalet gets the first cookies, linkAl reads the hidden
        /// fields, loginOl and loginOlAuth post the credentials, and UIFrameSet loads the following
        /// page. Each step depends on cookies or fields left by the one before it. UIFrameSet's
        /// bool result is ignored, and the cookie list is returned.
        /// </summary>
        public List<CookieBilgisi> girisKontrolEt()
        {
            eyalet();

            linkAl();

            loginOl();

            loginOlAuth();

            UIFrameSet();


            return this.kukiler;
        }

        /// <summary>
        /// Light key holding the policy and zeyil numbers of each row read, used only to count rows
        /// in xmlOku.
        /// </summary>
        public class Police
        {
            public string PolceNo { get; set; }

            public string ZeyilNo { get; set; }
        }

        /// <summary>
        /// Name/value pair with backing fields.
        /// </summary>
        public class kuki
        {
            string _isim = string.Empty;
            string _deger = string.Empty;

            public string isim
            {
                set { _isim = value; }
                get
                {
                    return _isim;
                }
            }

            public string deger
            {
                set { _deger = value; }
                get
                {
                    return _deger;
                }
            }
        }

        /// <summary>
        /// Parses the cookie text taken from a response header into kukiler. A name already stored
        /// gets a new value, path and domain. A new name is added with a one-year expiry, but only
        /// if its value is non-empty.
        /// </summary>
        void cookieYaz(string cookieler, string webadresi)
        {
            try
            {
                // Entries are split on ','. An entry that starts with the dz.ctf(-1751816141) text
                // is skipped.
                string[] kuk = cookieler.Split(new Char[] { ',' });

                foreach (string cok in kuk)
                {
                    if (cok.Substring(0, 1) != dz.ctf(-1751816141))
                    {
                        CookieBilgisi kik = new CookieBilgisi();

                        // The name runs up to the first dz.ctf(-1751783641) marker. The value
                        // starts one character after that marker and ends before the
                        // dz.ctf(-1751783617) marker. An entry missing either marker, or an empty
                        // entry, throws, and the catch then drops every entry after it.
                        int sss = cok.IndexOf(dz.ctf(-1751783641));

                        kik.Name = cok.Substring(0, sss);

                        int ddd = cok.IndexOf(dz.ctf(-1751783617));

                        kik.Value = cok.Substring(sss + 1, ddd - sss - 1);

                        // Names are matched exactly (case-sensitive). Because updating happens
                        // before the empty-value check, an existing cookie can be overwritten with
                        // an empty value.
                        CookieBilgisi kk = kukiler.Where(dgh => dgh.Name == kik.Name).FirstOrDefault();

                        if (kk != null)
                        {
                            kk.Path = dz.ctf(-1751805671);
                            kk.Value = kik.Value;
                            kk.Domain = webadresi;
                        }
                        else if (kik.Value != String.Empty)
                        {

                            kik.Path = dz.ctf(-1751805671);
                            kik.Domain = webadresi;
                            kik.Expires = DateTime.Now.AddYears(1);
                            kukiler.Add(kik);
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Runs the report requests in order and returns the last response body, which xmlOku
        /// parses. Every earlier response is discarded, and only its effects on the server and on
        /// this object's fields matter. girisKontrolEt must have filled kukiler first, and
        /// baslangicTarihi and bitisTarihi must already be set.
        /// </summary>
        public string transferAl()
        {
            RegionAssemb();
            // customReport refreshes the hidden fields and customReport1 scrapes the form values.
            // rapor2 through rapor5 need both, so these two calls must stay ahead of them.
            customReport();
            customReport1();
            rapor2();
            rapor3();
            rapor4();

            return rapor5();
        }

        /// <summary>
        /// First request of the session. It sets the process-wide TLS options, sends a GET, and
        /// stores any cookies from the response headers. It always returns true, and request errors
        /// are thrown to the caller.
        /// </summary>
        bool eyalet()
        {
            // ServicePointManager.SecurityProtocol is a static setting, so it applies to every
            // later HttpWebRequest in the whole process, not only to this class.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3
                                  | SecurityProtocolType.Tls
                                  | SecurityProtocolType.Tls11
                                  | SecurityProtocolType.Tls12;


            bool durum = true;

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(dz.ctf(-1751761726));

            // The same proxy block is repeated in every request method. The proxy is used when
            // isProxy or the global password flag is set, and credentials are attached only in the
            // second case. The second constructor argument makes local addresses bypass the proxy.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = myProxy;
            }

            request.Method = dz.ctf(-1751902043);
            request.Accept = dz.ctf(-1751691988);
            request.UserAgent = dz.ctf(-1751654999);
            request.Host = dz.ctf(-1751761867);
            request.Headers.Add(dz.ctf(-1751901870));
            request.Headers.Add(dz.ctf(-1751869837));
            request.Headers.Add(dz.ctf(-1751860911));

            HttpWebResponse myResponse = (HttpWebResponse)request.GetResponse();
            WebHeaderCollection myWebHeaderCollection = myResponse.Headers;
            StreamReader sr = new StreamReader(myResponse.GetResponseStream(), Encoding.UTF8);

            string strhtml = sr.ReadToEnd();

            // Cookies are read from the raw header text with a regex rather than from
            // response.Cookies. The first 12 characters of the match are cut off and the rest is
            // passed to cookieYaz with the request host as the domain. Only the first match is
            // used.
            string h = myWebHeaderCollection.ToString() + Environment.NewLine + Environment.NewLine;

            Regex cook = new Regex(dz.ctf(-1751901553), RegexOptions.IgnoreCase);
            Match boox = cook.Match(h);
            if (boox.Value != String.Empty)
            {
                String cookval = boox.Value.Substring(12);
                cookieYaz(cookval, request.Host);
            }

            myResponse.Close();

            return durum;
        }


        /// <summary>
        /// Gets the login page without following redirects and reads the three hidden ASP.NET
        /// fields from it, then stores any cookies. Any failure, including a missing hidden field,
        /// is swallowed and the method returns what was read so far or an empty string.
        /// </summary>
        public string linkAl()
        {
            HttpWebRequest request2 = (HttpWebRequest)WebRequest.Create(dz.ctf(-1751761895));

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request2.Proxy = myProxy;
            }

            // With redirects disabled, a 3xx response is returned to this code as is, so the
            // cookies it sets are captured here instead of being followed to another page.
            request2.AllowAutoRedirect = false;
            request2.Method = dz.ctf(-1751902043);
            request2.Accept = dz.ctf(-1751876674);
            request2.UserAgent = dz.ctf(-1751902202);
            request2.Host = dz.ctf(-1751761867);
            request2.Headers.Add(dz.ctf(-1751901870));

            HtmlDocument dox;

            string strhtml = String.Empty;

            try
            {
                HttpWebResponse myResponse = (HttpWebResponse)request2.GetResponse();
                WebHeaderCollection myWebHeaderCollection = myResponse.Headers;
                strhtml = new StreamReader(myResponse.GetResponseStream(), Encoding.GetEncoding(dz.ctf(-1751901793))).ReadToEnd();

                dox = new HtmlDocument();
                dox.LoadHtml(strhtml);

                // SelectSingleNode returns null when the XPath matches nothing. The following call
                // then throws, and the catch leaves this field and the ones after it unchanged.
                __VIEWSTATE = dox.DocumentNode.SelectSingleNode(dz.ctf(-1751901545)).GetAttributeValue(dz.ctf(-1751790645), String.Empty);
                __EVENTVALIDATION = dox.DocumentNode.SelectSingleNode(dz.ctf(-1751901448)).GetAttributeValue(dz.ctf(-1751790645), String.Empty);

                __VIEWSTATEGENERATOR = dox.DocumentNode.SelectSingleNode(dz.ctf(-1751655092)).GetAttributeValue(dz.ctf(-1751790645), String.Empty);

                string h = myWebHeaderCollection.ToString() + Environment.NewLine + Environment.NewLine;

                Regex cook = new Regex(dz.ctf(-1751901553), RegexOptions.IgnoreCase);
                Match boox = cook.Match(h);
                if (boox.Value != String.Empty)
                {
                    String cookval = boox.Value.Substring(12);
                    cookieYaz(cookval, request2.Host);
                }

                myResponse.Close();
            }
            catch
            {
            }

            return strhtml;
        }

        /// <summary>
        /// Posts the login form with the current __VIEWSTATE, the user name and the password, all
        /// URL-encoded, then stores the returned cookies. dur becomes true if the response contains
        /// the dz.ctf(-1751761482) text after position 1.
        /// </summary>
        public string loginOl()
        {
            string postData = dz.ctf(-1751658085) + HttpUtility.UrlEncode(__VIEWSTATE) + dz.ctf(-1751658022) + HttpUtility.UrlEncode(kullaniciAdi) + dz.ctf(-1751654808) + HttpUtility.UrlEncode(sifre) + dz.ctf(-1751654817);

            byte[] postDataBytes = System.Text.Encoding.UTF8.GetBytes(postData);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(dz.ctf(-1751761726));
            // A new container is filled from kukiler under a single fixed URI. Other methods use a
            // different URI, so the cookies a request sends depend on which URI its container was
            // filled under.
            CookieContainer myContainer2 = new CookieContainer();
            foreach (CookieBilgisi com in kukiler)
                myContainer2.Add(new Uri(dz.ctf(-1751761830)), new Cookie(com.Name, com.Value));


            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = myProxy;
            }

            request.AllowAutoRedirect = false;
            request.Method = dz.ctf(-1751901272);
            request.ContentLength = postDataBytes.Length;
            request.CookieContainer = myContainer2;
            request.Referer = dz.ctf(-1751761726);
            request.Accept = dz.ctf(-1751691988);
            request.UserAgent = dz.ctf(-1751902202);
            request.ContentType = dz.ctf(-1751876228);
            request.Host = dz.ctf(-1751761867);
            request.Headers.Add(dz.ctf(-1751873497));
            request.Headers.Add(dz.ctf(-1751860911));

            System.IO.Stream o = request.GetRequestStream();
            o.Write(postDataBytes, 0, postDataBytes.Length);
            o.Close();

            HttpWebResponse myResponse = (HttpWebResponse)request.GetResponse();
            WebHeaderCollection myWebHeaderCollection = myResponse.Headers;

            string strhtml = new StreamReader(myResponse.GetResponseStream(), Encoding.UTF8).ReadToEnd();

            string h = myWebHeaderCollection.ToString() + Environment.NewLine + Environment.NewLine;

            Regex cook = new Regex(dz.ctf(-1751901553), RegexOptions.IgnoreCase);
            Match boox = cook.Match(h);
            if (boox.Value != String.Empty)
            {
                String cookval = boox.Value.Substring(12);
                cookieYaz(cookval, request.Host);
            }

            try
            {
                // A match at index 0 or 1 does not count, because the test is > 1 rather than >=
                // 0.
                if (strhtml.IndexOf(dz.ctf(-1751761482)) > 1)
                {
                    dur = true;
                }
            }
            catch { }

            myResponse.Close();

            return strhtml;
        }

        /// <summary>
        /// Second login post. It carries all three hidden fields, the credentials and authCode, and
        /// then stores the cookies. Here the check is reversed: dur becomes true when the
        /// dz.ctf(-1751761419) text is absent from the response.
        /// </summary>
        public string loginOlAuth()
        {
            string postData = dz.ctf(-1751654433) + HttpUtility.UrlEncode(__VIEWSTATE) + dz.ctf(-1751654707) + HttpUtility.UrlEncode(__VIEWSTATEGENERATOR) + dz.ctf(-1751901667) + HttpUtility.UrlEncode(__EVENTVALIDATION) + dz.ctf(-1751654866) + HttpUtility.UrlEncode(kullaniciAdi) + dz.ctf(-1751654808) + HttpUtility.UrlEncode(sifre) + dz.ctf(-1751654817) + authCode;

            byte[] postDataBytes = System.Text.Encoding.UTF8.GetBytes(postData);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(dz.ctf(-1751761726));
            CookieContainer myContainer2 = new CookieContainer();
            foreach (CookieBilgisi com in kukiler)
                myContainer2.Add(new Uri(dz.ctf(-1751761830)), new Cookie(com.Name, com.Value));


            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request.Proxy = myProxy;
            }

            request.AllowAutoRedirect = false;
            request.Method = dz.ctf(-1751901272);
            request.ContentLength = postDataBytes.Length;
            request.CookieContainer = myContainer2;
            request.Referer = dz.ctf(-1751761512);
            request.Accept = dz.ctf(-1751691988);
            request.UserAgent = dz.ctf(-1751902202);
            request.ContentType = dz.ctf(-1751876228);
            request.Host = dz.ctf(-1751761867);
            request.Headers.Add(dz.ctf(-1751873497));
            request.Headers.Add(dz.ctf(-1751860911));

            System.IO.Stream o = request.GetRequestStream();
            o.Write(postDataBytes, 0, postDataBytes.Length);
            o.Close();

            HttpWebResponse myResponse = (HttpWebResponse)request.GetResponse();
            WebHeaderCollection myWebHeaderCollection = myResponse.Headers;

            string strhtml = new StreamReader(myResponse.GetResponseStream(), Encoding.UTF8).ReadToEnd();

            string h = myWebHeaderCollection.ToString() + Environment.NewLine + Environment.NewLine;

            Regex cook = new Regex(dz.ctf(-1751901553), RegexOptions.IgnoreCase);
            Match boox = cook.Match(h);
            if (boox.Value != String.Empty)
            {
                String cookval = boox.Value.Substring(12);
                cookieYaz(cookval, request.Host);
            }

            try
            {
                if (strhtml.IndexOf(dz.ctf(-1751761419)) == -1)
                {
                    dur = true;
                }
            }
            catch { }

            myResponse.Close();

            return strhtml;
        }

        /// <summary>
        /// Loads the page after login with the session cookies. It returns false when the
        /// dz.ctf(-1751665144) text appears after position 1 and true otherwise. The body is read
        /// with the named encoding, and no cookies are stored.
        /// </summary>
        public bool UIFrameSet()
        {
            HttpWebRequest request3 = (HttpWebRequest)WebRequest.Create(dz.ctf(-1751761444));

            CookieContainer myContainer3 = new CookieContainer();
            foreach (CookieBilgisi com in kukiler)
                myContainer3.Add(new Uri(dz.ctf(-1751761512)), new Cookie(com.Name, com.Value));

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request3.Proxy = myProxy;
            }

            request3.AllowAutoRedirect = false;
            request3.Method = dz.ctf(-1751902043);
            request3.CookieContainer = myContainer3;
            request3.Accept = dz.ctf(-1751691988);
            request3.Referer = dz.ctf(-1751761512);
            request3.UserAgent = dz.ctf(-1751654999);
            request3.Host = dz.ctf(-1751761867);
            request3.Headers.Add(dz.ctf(-1751901870));
            request3.Headers.Add(dz.ctf(-1751860911));

            HttpWebResponse myResponse = (HttpWebResponse)request3.GetResponse();
            WebHeaderCollection myWebHeaderCollection = myResponse.Headers;

            string strhtml = new StreamReader(myResponse.GetResponseStream(), Encoding.GetEncoding(dz.ctf(-1751901793))).ReadToEnd();
            myResponse.Close();

            if (strhtml.IndexOf(dz.ctf(-1751665144)) > 1)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// First step of transferAl: a GET that sends the session cookies and returns the body. Its
        /// cookies are not stored and its body is not used by the caller.
        /// </summary>
        public string RegionAssemb()
        {
            HttpWebRequest request4 = (HttpWebRequest)WebRequest.Create(dz.ctf(-1751761656));

            CookieContainer myContainer4 = new CookieContainer();
            foreach (CookieBilgisi com in kukiler)
                myContainer4.Add(new Uri(dz.ctf(-1751761512)), new Cookie(com.Name, com.Value));

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request4.Proxy = myProxy;
            }

            request4.AllowAutoRedirect = false;
            request4.Method = dz.ctf(-1751902043);
            request4.CookieContainer = myContainer4;
            request4.Accept = dz.ctf(-1751901845);
            request4.Referer = dz.ctf(-1751761512);
            request4.UserAgent = dz.ctf(-1751902202);
            request4.Host = dz.ctf(-1751761867);
            request4.Headers.Add(dz.ctf(-1751901870));

            HttpWebResponse myResponse = (HttpWebResponse)request4.GetResponse();
            WebHeaderCollection myWebHeaderCollection = myResponse.Headers;

            string strhtml = new StreamReader(myResponse.GetResponseStream(), Encoding.GetEncoding(dz.ctf(-1751901793))).ReadToEnd();
            myResponse.Close();

            return strhtml;
        }

        /// <summary>
        /// Opens the report page and, unless the dz.ctf(-1751761275) text is present, reloads the
        /// three hidden fields from it. If that text is present, the fields keep the values from
        /// the login pages.
        /// </summary>
        public string customReport()
        {
            HttpWebRequest request5 = (HttpWebRequest)WebRequest.Create(dz.ctf(-1751761600));

            CookieContainer myContainer = new CookieContainer();
            foreach (CookieBilgisi com in kukiler)
                myContainer.Add(new Uri(dz.ctf(-1751761512)), new Cookie(com.Name, com.Value));

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request5.Proxy = myProxy;
            }

            // GZip and Deflate responses are decompressed automatically, so the HTML parser
            // receives plain text.
            request5.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            request5.AllowAutoRedirect = false;
            request5.Method = dz.ctf(-1751902043);
            request5.CookieContainer = myContainer;
            request5.Accept = dz.ctf(-1751901845);
            request5.Referer = dz.ctf(-1751761512);
            request5.UserAgent = dz.ctf(-1751902202);
            request5.Host = dz.ctf(-1751761867);
            request5.Headers.Add(dz.ctf(-1751901870));

            HttpWebResponse myResponse = (HttpWebResponse)request5.GetResponse();
            WebHeaderCollection myWebHeaderCollection = myResponse.Headers;

            string strhtml = new StreamReader(myResponse.GetResponseStream(), Encoding.UTF8).ReadToEnd();

            HtmlDocument dox = new HtmlDocument();

            dox.LoadHtml(strhtml);



            if (strhtml.IndexOf(dz.ctf(-1751761275)) == -1)
            {
                // These selects are not guarded. A missing hidden field throws here and the
                // exception reaches transferAl's caller, unlike in linkAl, which swallows it.
                __VIEWSTATE = dox.DocumentNode.SelectSingleNode(dz.ctf(-1751901545)).GetAttributeValue(dz.ctf(-1751790645), String.Empty);
                __EVENTVALIDATION = dox.DocumentNode.SelectSingleNode(dz.ctf(-1751901448)).GetAttributeValue(dz.ctf(-1751790645), String.Empty);
                __VIEWSTATEGENERATOR = dox.DocumentNode.SelectSingleNode(dz.ctf(-1751655092)).GetAttributeValue(dz.ctf(-1751790645), String.Empty);
            }
            myResponse.Close();

            return strhtml;
        }

        /// <summary>
        /// Fetches the report page again and scrapes the agency number, the agency name, two list
        /// entries and two field values by searching for text markers and fixed offsets. The
        /// results go into the fields that rapor2 through rapor5 send.
        /// </summary>
        public string customReport1()
        {
            HttpWebRequest request5f = (HttpWebRequest)WebRequest.Create(dz.ctf(-1751761600));

            CookieContainer myContainer = new CookieContainer();
            foreach (CookieBilgisi com in kukiler)
                myContainer.Add(new Uri(dz.ctf(-1751761512)), new Cookie(com.Name, com.Value));

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request5f.Proxy = myProxy;
            }

            request5f.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            request5f.AllowAutoRedirect = false;
            request5f.Method = dz.ctf(-1751902043);
            request5f.CookieContainer = myContainer;
            request5f.Accept = dz.ctf(-1751657763);
            request5f.Referer = dz.ctf(-1751761512);
            request5f.UserAgent = dz.ctf(-1751902202);
            request5f.Host = dz.ctf(-1751761867);
            request5f.Headers.Add(dz.ctf(-1751901870));

            HttpWebResponse myResponse = (HttpWebResponse)request5f.GetResponse();
            WebHeaderCollection myWebHeaderCollection = myResponse.Headers;

            string strhtml = new StreamReader(myResponse.GetResponseStream(), Encoding.UTF8).ReadToEnd();

            HtmlDocument dox = new HtmlDocument();
            dox.LoadHtml(strhtml);

            // The dz.ctf(-1751875654) text is removed from the body before the marker searches
            // below, and the body is returned in that stripped form.
            strhtml = strhtml.Replace(dz.ctf(-1751875654), String.Empty);

            int orr = 0, oor = 0, o2 = 0;

            // Each value is found in three steps. First the section marker is located. Then the
            // next start marker is found and a fixed length is added (4 here, so the value begins
            // 4 characters after it). Finally the text runs up to the next end marker. A missing
            // marker makes IndexOf return -1; the offset then points near the start or Substring
            // throws, and nothing catches the exception.
            orr = strhtml.IndexOf(dz.ctf(-1751761174));

            oor = (strhtml.IndexOf(dz.ctf(-1751761206), orr)) + 4;
            o2 = strhtml.IndexOf(dz.ctf(-1751793878), oor);

            acenteNo = strhtml.Substring(oor, o2 - oor);

            // The agency name search starts from the agency number's position, so it must come
            // after that number in the page.
            oor = (strhtml.IndexOf(dz.ctf(-1751657513), oor)) + 6;
            o2 = strhtml.IndexOf(dz.ctf(-1751710364), oor);

            acenteAdi = strhtml.Substring(oor, o2 - oor);


            orr = strhtml.IndexOf(dz.ctf(-1751761215));

            oor = (strhtml.IndexOf(dz.ctf(-1751761364), orr)) + 2;
            o2 = strhtml.IndexOf(dz.ctf(-1751793878), oor);

            liste1Metin = strhtml.Substring(oor, o2 - oor);

            // The list code is the text before the first space of the entry. For an entry like "12
            // Name", the code is "12" and the whole text is kept in liste1Metin.
            string[] adfl = liste1Metin.Split(' ');
            liste1Kod = adfl[0];



            orr = strhtml.IndexOf(dz.ctf(-1751761371));

            oor = (strhtml.IndexOf(dz.ctf(-1751761364), orr)) + 2;
            o2 = strhtml.IndexOf(dz.ctf(-1751793878), oor);

            liste2Metin = strhtml.Substring(oor, o2 - oor);

            string[] adfl2 = liste2Metin.Split(' ');
            liste2Kod = adfl2[0];




            // alan1Deger starts one character after the first dz.ctf(-1751799185) text following
            // the dz.ctf(-1751761393) marker and ends at the end marker.
            orr = strhtml.IndexOf(dz.ctf(-1751761393));
            orr = (strhtml.IndexOf(dz.ctf(-1751799185), orr)) + 1;

            o2 = strhtml.IndexOf(dz.ctf(-1751793878), orr);

            alan1Deger = strhtml.Substring(orr, o2 - orr);





            // alan2Deger starts from the same section as alan1Deger, but first moves to the
            // dz.ctf(-1751657306) text, so it takes the next value after it and ends at a
            // different end marker.
            orr = strhtml.IndexOf(dz.ctf(-1751761393));
            orr = (strhtml.IndexOf(dz.ctf(-1751657306), orr));

            orr = (strhtml.IndexOf(dz.ctf(-1751799185), orr)) + 1;

            o2 = strhtml.IndexOf(dz.ctf(-1751710364), orr);

            alan2Deger = strhtml.Substring(orr, o2 - orr);


            myResponse.Close();

            return strhtml;
        }


        /// <summary>
        /// URL-encoded report post built from the scraped fields, the date range and the hidden
        /// fields. Only the list texts, the agency name and the hidden fields are encoded. The body
        /// is returned but not used by transferAl.
        /// </summary>
        public string rapor2()
        {
            string postData = dz.ctf(-1751761297) + alan1Deger + dz.ctf(-1751760971) + alan1Deger + dz.ctf(-1751659429) + alan2Deger + dz.ctf(-1751761005) + liste1Kod + dz.ctf(-1751659263) + HttpUtility.UrlEncode(liste1Metin) + dz.ctf(-1751761052) + liste2Kod + dz.ctf(-1751658772) + HttpUtility.UrlEncode(liste2Metin) + dz.ctf(-1751658758) + acenteNo + dz.ctf(-1751658883) + HttpUtility.UrlEncode(acenteAdi) + dz.ctf(-1751658934) + baslangicTarihi + dz.ctf(-1751658713) + bitisTarihi + dz.ctf(-1751764764) + HttpUtility.UrlEncode(__VIEWSTATE) + dz.ctf(-1751654707) + HttpUtility.UrlEncode(__VIEWSTATEGENERATOR) + dz.ctf(-1751901667) + HttpUtility.UrlEncode(__EVENTVALIDATION) + dz.ctf(-1751662210);

            byte[] postDataBytes = System.Text.Encoding.UTF8.GetBytes(postData);

            HttpWebRequest request6 = (HttpWebRequest)WebRequest.Create(dz.ctf(-1751761600));
            CookieContainer myContainer2 = new CookieContainer();
            foreach (CookieBilgisi com in kukiler)
                myContainer2.Add(new Uri(dz.ctf(-1751761830)), new Cookie(com.Name, com.Value));


            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request6.Proxy = myProxy;
            }

            request6.AllowAutoRedirect = false;
            request6.Method = dz.ctf(-1751901272);
            request6.ContentLength = postDataBytes.Length;
            request6.CookieContainer = myContainer2;
            request6.Referer = dz.ctf(-1751761600);
            request6.Accept = dz.ctf(-1751889600);
            request6.UserAgent = dz.ctf(-1751902202);
            request6.ContentType = dz.ctf(-1751876228);
            request6.Host = dz.ctf(-1751761867);
            request6.Headers.Add(dz.ctf(-1751873497));
            // rapor2 through rapor5 add the same extra header pair, unlike the login requests.
            request6.Headers.Add(dz.ctf(-1751658172));

            System.IO.Stream o = request6.GetRequestStream();
            o.Write(postDataBytes, 0, postDataBytes.Length);
            o.Close();

            HttpWebResponse myResponse = (HttpWebResponse)request6.GetResponse();
            WebHeaderCollection myWebHeaderCollection = myResponse.Headers;

            string strhtml = new StreamReader(myResponse.GetResponseStream(), Encoding.UTF8).ReadToEnd();

            myResponse.Close();

            return strhtml;
        }

        /// <summary>
        /// Second URL-encoded report post. The fields are arranged differently from rapor2:
        /// liste2Metin and __VIEWSTATEGENERATOR are concatenated without URL encoding here, and the
        /// date range is followed by a different field name.
        /// </summary>
        public string rapor3()
        {
            string postData = dz.ctf(-1751764277) + alan1Deger + dz.ctf(-1751659429) + alan2Deger + dz.ctf(-1751659098) + alan2Deger + dz.ctf(-1751766358) + alan1Deger + dz.ctf(-1751659014) + liste1Kod + dz.ctf(-1751659263) + HttpUtility.UrlEncode(liste1Metin) + dz.ctf(-1751761052) + liste2Kod + dz.ctf(-1751658772) + liste2Metin + dz.ctf(-1751658758) + acenteNo + dz.ctf(-1751658883) + HttpUtility.UrlEncode(acenteAdi) + dz.ctf(-1751658934) + baslangicTarihi + dz.ctf(-1751658713) + bitisTarihi + dz.ctf(-1751766346) + HttpUtility.UrlEncode(__VIEWSTATE) + dz.ctf(-1751654707) + __VIEWSTATEGENERATOR + dz.ctf(-1751901667) + HttpUtility.UrlEncode(__EVENTVALIDATION) + dz.ctf(-1751662210);

            byte[] postDataBytes = System.Text.Encoding.UTF8.GetBytes(postData);

            HttpWebRequest request6 = (HttpWebRequest)WebRequest.Create(dz.ctf(-1751761600));
            CookieContainer myContainer2 = new CookieContainer();
            foreach (CookieBilgisi com in kukiler)
                myContainer2.Add(new Uri(dz.ctf(-1751761830)), new Cookie(com.Name, com.Value));


            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request6.Proxy = myProxy;
            }

            request6.AllowAutoRedirect = false;
            request6.Method = dz.ctf(-1751901272);
            request6.ContentLength = postDataBytes.Length;
            request6.CookieContainer = myContainer2;
            request6.Referer = dz.ctf(-1751761600);
            request6.Accept = dz.ctf(-1751889600);
            request6.UserAgent = dz.ctf(-1751902202);
            request6.ContentType = dz.ctf(-1751876228);
            request6.Host = dz.ctf(-1751761867);
            request6.Headers.Add(dz.ctf(-1751873497));
            request6.Headers.Add(dz.ctf(-1751658172));

            System.IO.Stream o = request6.GetRequestStream();
            o.Write(postDataBytes, 0, postDataBytes.Length);
            o.Close();

            HttpWebResponse myResponse = (HttpWebResponse)request6.GetResponse();
            WebHeaderCollection myWebHeaderCollection = myResponse.Headers;

            string strhtml = new StreamReader(myResponse.GetResponseStream(), Encoding.UTF8).ReadToEnd();

            myResponse.Close();

            return strhtml;
        }

        /// <summary>
        /// Builds one multipart part: the dz.ctf(-1751765860) opening line, the field name, a blank
        /// line, the value and a line break. Environment.NewLine sets the line endings, so the
        /// bytes sent depend on the platform.
        /// </summary>
        static string formAlani(string ad, string deger)
        {
            return dz.ctf(-1751765860) + Environment.NewLine + ad + Environment.NewLine + Environment.NewLine + deger + Environment.NewLine;
        }

        /// <summary>
        /// Builds the whole multipart body: the fixed dz.ctf field list, the scraped values, the
        /// date range and the hidden fields, closed by the final dz.ctf(-1751765663) text. Only
        /// islemDegeri differs between rapor4 and rapor5. The values are inserted without escaping.
        /// </summary>
        string raporFormVerisi(string islemDegeri)
        {
            return formAlani(dz.ctf(-1751661943), alan1Deger)
                + formAlani(dz.ctf(-1751661877), alan2Deger)
                + formAlani(dz.ctf(-1751662029), dz.ctf(-1751815979))
                + formAlani(dz.ctf(-1751661968), alan2Deger)
                + formAlani(dz.ctf(-1751661569), alan1Deger)
                + formAlani(dz.ctf(-1751661788), String.Empty)
                + formAlani(dz.ctf(-1751661728), String.Empty)
                + formAlani(dz.ctf(-1751661378), String.Empty)
                + formAlani(dz.ctf(-1751661313), liste1Kod)
                + formAlani(dz.ctf(-1751661536), liste1Metin)
                + formAlani(dz.ctf(-1751661461), dz.ctf(-1751815979))
                + formAlani(dz.ctf(-1751661152), dz.ctf(-1751816192))
                + formAlani(dz.ctf(-1751661059), dz.ctf(-1751661252))
                + formAlani(dz.ctf(-1751661297), dz.ctf(-1751815979))
                + formAlani(dz.ctf(-1751661241), liste2Kod)
                + formAlani(dz.ctf(-1751660920), liste2Metin)
                + formAlani(dz.ctf(-1751660813), dz.ctf(-1751815979))
                + formAlani(dz.ctf(-1751661005), dz.ctf(-1751816192))
                + formAlani(dz.ctf(-1751660980), dz.ctf(-1751661252))
                + formAlani(dz.ctf(-1751660657), dz.ctf(-1751815979))
                + formAlani(dz.ctf(-1751660601), acenteNo)
                + formAlani(dz.ctf(-1751660789), acenteAdi)
                + formAlani(dz.ctf(-1751660683), dz.ctf(-1751815979))
                + formAlani(dz.ctf(-1751648076), dz.ctf(-1751816192))
                + formAlani(dz.ctf(-1751648016), dz.ctf(-1751661252))
                + formAlani(dz.ctf(-1751648206), dz.ctf(-1751815979))
                + formAlani(dz.ctf(-1751648179), String.Empty)
                + formAlani(dz.ctf(-1751647860), String.Empty)
                + formAlani(dz.ctf(-1751647755), dz.ctf(-1751661141))
                + formAlani(dz.ctf(-1751647949), dz.ctf(-1751816192))
                + formAlani(dz.ctf(-1751647926), dz.ctf(-1751661252))
                + formAlani(dz.ctf(-1751647605), dz.ctf(-1751815979))
                + formAlani(dz.ctf(-1751647551), baslangicTarihi)
                + formAlani(dz.ctf(-1751647741), bitisTarihi)
                + formAlani(dz.ctf(-1751647678), dz.ctf(-1751816192))
                + formAlani(dz.ctf(-1751647337), dz.ctf(-1751647442))
                + formAlani(dz.ctf(-1751647431), dz.ctf(-1751815979))
                + formAlani(dz.ctf(-1751647415), String.Empty)
                + formAlani(dz.ctf(-1751647096), String.Empty)
                + formAlani(dz.ctf(-1751646991), dz.ctf(-1751817974))
                + formAlani(dz.ctf(-1751647217), String.Empty)
                + formAlani(dz.ctf(-1751647162), dz.ctf(-1751661252))
                + formAlani(dz.ctf(-1751646841), dz.ctf(-1751815979))
                + formAlani(dz.ctf(-1751646755), dz.ctf(-1751815979))
                + formAlani(dz.ctf(-1751646950), dz.ctf(-1751646911))
                + formAlani(dz.ctf(-1751646892), dz.ctf(-1751815979))
                + formAlani(dz.ctf(-1751646576), dz.ctf(-1751816192))
                + formAlani(dz.ctf(-1751646679), dz.ctf(-1751661252))
                + formAlani(dz.ctf(-1751646620), dz.ctf(-1751815979))
                + formAlani(dz.ctf(-1751646280), dz.ctf(-1751816192))
                + formAlani(dz.ctf(-1751646221), dz.ctf(-1751816000))
                + formAlani(dz.ctf(-1751646416), dz.ctf(-1751816192))
                + formAlani(dz.ctf(-1751646394), dz.ctf(-1751816192))
                + formAlani(dz.ctf(-1751650151), dz.ctf(-1751661252))
                + formAlani(dz.ctf(-1751650258), dz.ctf(-1751815979))
                + formAlani(dz.ctf(-1751650045), dz.ctf(-1751817934))
                + formAlani(dz.ctf(-1751649955), dz.ctf(-1751661252))
                + formAlani(dz.ctf(-1751649635), dz.ctf(-1751815979))
                + formAlani(dz.ctf(-1751649582), String.Empty)
                + formAlani(dz.ctf(-1751649763), String.Empty)
                + formAlani(dz.ctf(-1751649700), dz.ctf(-1751817934))
                + formAlani(dz.ctf(-1751649389), dz.ctf(-1751661252))
                + formAlani(dz.ctf(-1751649492), dz.ctf(-1751815979))
                + formAlani(dz.ctf(-1751649410), String.Empty)
                + formAlani(dz.ctf(-1751649118), String.Empty)
                + formAlani(dz.ctf(-1751649026), dz.ctf(-1751817934))
                + formAlani(dz.ctf(-1751649222), dz.ctf(-1751661252))
                + formAlani(dz.ctf(-1751649156), dz.ctf(-1751815979))
                + formAlani(dz.ctf(-1751648841), String.Empty)
                + formAlani(dz.ctf(-1751648800), String.Empty)
                + formAlani(dz.ctf(-1751648987), dz.ctf(-1751817934))
                + formAlani(dz.ctf(-1751648897), dz.ctf(-1751661252))
                + formAlani(dz.ctf(-1751648577), dz.ctf(-1751815979))
                + formAlani(dz.ctf(-1751648524), String.Empty)
                + formAlani(dz.ctf(-1751648705), String.Empty)
                + formAlani(dz.ctf(-1751765811), dz.ctf(-1751817934))
                + formAlani(dz.ctf(-1751766004), dz.ctf(-1751661252))
                + formAlani(dz.ctf(-1751765899), dz.ctf(-1751815979))
                + formAlani(dz.ctf(-1751648642), dz.ctf(-1751816192))
                + formAlani(dz.ctf(-1751648327), String.Empty)
                + formAlani(dz.ctf(-1751648258), dz.ctf(-1751765581))
                + formAlani(dz.ctf(-1751648464), dz.ctf(-1751648393))
                + formAlani(dz.ctf(-1751648447), islemDegeri)
                + formAlani(dz.ctf(-1751652121), __VIEWSTATE)
                + formAlani(dz.ctf(-1751652308), __VIEWSTATEGENERATOR)
                + formAlani(dz.ctf(-1751652246), __EVENTVALIDATION)
                + formAlani(dz.ctf(-1751651923), String.Empty)
                + formAlani(dz.ctf(-1751651946), String.Empty)
                + formAlani(dz.ctf(-1751765510), dz.ctf(-1751765703))
                + formAlani(dz.ctf(-1751651874), dz.ctf(-1751652072))
                + dz.ctf(-1751765663);
        }

        /// <summary>
        /// Sends the multipart report body with the dz.ctf(-1751765628) action value. The response
        /// is read and returned, but transferAl discards it.
        /// </summary>
        public string rapor4()
        {
            string postData = raporFormVerisi(dz.ctf(-1751765628));

            byte[] postDataBytes = System.Text.Encoding.UTF8.GetBytes(postData);

            HttpWebRequest request6 = (HttpWebRequest)WebRequest.Create(dz.ctf(-1751761600));
            CookieContainer myContainer2 = new CookieContainer();
            foreach (CookieBilgisi com in kukiler)
                myContainer2.Add(new Uri(dz.ctf(-1751761830)), new Cookie(com.Name, com.Value));


            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy myProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                request6.Proxy = myProxy;
            }

            request6.AllowAutoRedirect = false;
            request6.Method = dz.ctf(-1751901272);
            request6.ContentLength = postDataBytes.Length;
            request6.CookieContainer = myContainer2;
            request6.Referer = dz.ctf(-1751761600);
            request6.Accept = dz.ctf(-1751901845);
            request6.UserAgent = dz.ctf(-1751902202);
            // The content type comes from a dz.ctf value that has to match the part separator used
            // by formAlani and the closing text of raporFormVerisi.
            request6.ContentType = dz.ctf(-1751765332);
            request6.Host = dz.ctf(-1751761867);
            request6.Headers.Add(dz.ctf(-1751873497));
            request6.Headers.Add(dz.ctf(-1751658172));

            System.IO.Stream o = request6.GetRequestStream();
            o.Write(postDataBytes, 0, postDataBytes.Length);
            o.Close();

            HttpWebResponse myResponse = (HttpWebResponse)request6.GetResponse();
            WebHeaderCollection myWebHeaderCollection = myResponse.Headers;

            string strhtml = new StreamReader(myResponse.GetResponseStream(), Encoding.UTF8).ReadToEnd();

            myResponse.Close();

            return strhtml;
        }

        /// <summary>
        /// Posts the multipart body with the dz.ctf(-1751765279) action value until the response
        /// differs from the dz.ctf(-1751765308) text or the attempt limit is reached. There is no
        /// delay between attempts. The last body read is returned and becomes the XML that xmlOku
        /// parses.
        /// </summary>
        public string rapor5()
        {
            // s counts attempts starting at 1. The break fires once s reaches 10, so at most 10
            // posts are sent, and the 10th response is returned even if it still equals the retry
            // text.
            int s = 1;
            string strhtml = String.Empty;
            HttpWebResponse myResponse;
            do
            {
                string postData = raporFormVerisi(dz.ctf(-1751765279));

                byte[] postDataBytes = System.Text.Encoding.UTF8.GetBytes(postData);

                HttpWebRequest request6 = (HttpWebRequest)WebRequest.Create(dz.ctf(-1751761600));
                CookieContainer myContainer2 = new CookieContainer();
                foreach (CookieBilgisi com in kukiler)
                    myContainer2.Add(new Uri(dz.ctf(-1751761830)), new Cookie(com.Name, com.Value));


                if (isProxy || Degiskenler.isProxySifreKullan)
                {
                    WebProxy myProxy = new WebProxy(proxy, true);
                    if (Degiskenler.isProxySifreKullan)
                        myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                    request6.Proxy = myProxy;
                }

                request6.AllowAutoRedirect = false;
                request6.Method = dz.ctf(-1751901272);
                request6.ContentLength = postDataBytes.Length;
                request6.CookieContainer = myContainer2;
                request6.Referer = dz.ctf(-1751761600);
                request6.Accept = dz.ctf(-1751901845);
                request6.UserAgent = dz.ctf(-1751902202);
                request6.ContentType = dz.ctf(-1751765332);
                request6.Host = dz.ctf(-1751761867);
                request6.Headers.Add(dz.ctf(-1751873497));
                request6.Headers.Add(dz.ctf(-1751658172));

                System.IO.Stream o = request6.GetRequestStream();
                o.Write(postDataBytes, 0, postDataBytes.Length);
                o.Close();

                myResponse = (HttpWebResponse)request6.GetResponse();
                WebHeaderCollection myWebHeaderCollection = myResponse.Headers;

                strhtml = new StreamReader(myResponse.GetResponseStream(), Encoding.UTF8).ReadToEnd();

                // Retries only when the whole body equals the retry text exactly. Any other body,
                // including an error page, ends the loop and is returned.
                if (strhtml != dz.ctf(-1751765308) || s >= 10)
                    break;

                // The response is closed here only on a retry. The response that ends the loop is
                // closed after the loop instead.
                myResponse.Close();
                s++;

            } while (true);

            myResponse.Close();

            return strhtml;
        }
    }
}
