/*
 * Reads insurance policy records and turns each one into a ServicePolice.PoliceSurrogate, then
 * sends the whole batch to a WCF pool service. The records come either from a remote form-POST XML
 * service, queried over a date range in windows of Limit days, or from a single local XML file
 * named by Klasor. TransferAl is the entry point. It chooses the source, calls policeleriAl (list
 * request, then one detail request per listed key) or xmlOku, and finally calls havuzaEkle, whose
 * asynchronous completion handler counts the saved records. The mapping normalises identity
 * numbers, signs premiums by cancellation and endorsement state, converts amounts to TL, and
 * rebuilds plates, addresses and installment plans. The caller must set the public fields
 * (endpoint, credentials, dates, kontrol, isKosullu) before TransferAl. The private policeListesi
 * and the counters accumulate across calls on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ServiceModel;
using System.Xml.Linq;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Web;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using BeltaVik;



namespace TransferLibrary
{
    /// <summary>
    /// All configuration and all progress counters are public mutable fields, so callers set them
    /// directly before TransferAl and read them back afterwards. No constructor or method validates
    /// them first.
    /// </summary>
    public class tAveon    
    {

        /// <summary>
        /// Used by both havuzaEkle and logEkle, together with the binding configuration name
        /// "BasicHttpBinding_IPoliceService", to build a new PoliceServiceClient for each call; it
        /// must be set before any transfer or log call.
        /// </summary>
        public EndpointAddress epPolice;

        public int IsDogaOkunan = 0;
        public bool dur = false;
        /// <summary>
        /// Starting value copied into every record's SanalPos. The credit-card installment loops
        /// can later switch a record to true, but they never switch this field.
        /// </summary>
        public bool SanalPos;

        /// <summary>
        /// Read count shown in log messages. xmlOku adds the number of v1 elements in the file, and
        /// policeleriAl adds the number of keys returned by each list request, so with date windows
        /// it sums over all windows.
        /// </summary>
        public int IsOkunan = 0;
        /// <summary>
        /// Incremented once for every record added to policeListesi, in either source path;
        /// havuzaEkle reports it next to IsOkunan before sending.
        /// </summary>
        public int IsTransfer = 0;

        /// <summary>
        /// Grows only in the asynchronous completion handler, by the number of returned records
        /// flagged Kaydedildi. It is therefore not final when TransferAl returns.
        /// </summary>
        public int IsKaydedilen = 0;

        /// <summary>
        /// Counts SIGORTALI entries in policeleriAl that the kontrol filter rejected; xmlOku does
        /// not update it.
        /// </summary>
        public int IsKayitli = 0;

        /// <summary>
        /// Counts detail records in policeleriAl whose mapping threw, for example on an unparseable
        /// date or endorsement number; those records are dropped.
        /// </summary>
        public int IsHatali = 0;


        /// <summary>
        /// Copied into SirketID of every produced record.
        /// </summary>
        public int SirketSifre;
        /// <summary>
        /// Attached to every log entry sent by logEkle.
        /// </summary>
        public int PerID;
        public bool isFolder = false;
        public bool isDelete = false;
        /// <summary>
        /// Progress counter bumped at many steps: each source stage, each kept record, each
        /// SIGORTALI entry in policeleriAl and each failure. Its final value depends on record
        /// counts, not on a fixed number of steps.
        /// </summary>
        public tbar.BarDurum barDurum = new tbar.BarDurum(); 



        System.Timers.Timer zamanlayici = new System.Timers.Timer();
        /// <summary>
        /// Shared accumulator for both source paths. Nothing in this class clears it, so a second
        /// TransferAl on the same instance resends the earlier records together with the new ones.
        /// </summary>
        List<ServicePolice.PoliceSurrogate> policeListesi = new List<ServicePolice.PoliceSurrogate>();
        /// <summary>
        /// Entries matched against each incoming record by TCVergiNo and ZeylNo. Together with
        /// isKosullu they decide whether a record is kept; an empty list means no record matches.
        /// </summary>
        public List<ServicePolice.HavuzKontrol> kontrol = new List<ServicePolice.HavuzKontrol>();

        public List<ServicePolice.PoliceSurrogate> police = new List<ServicePolice.PoliceSurrogate>();
        public List<ServicePolice.PoliceEklerSurregate> ekler = new List<ServicePolice.PoliceEklerSurregate>();

        public List<ServicePolice.HasarSurregate> hasar = new List<ServicePolice.HasarSurregate>();
        public List<ServicePolice.TahsilatHavuzuSurregate> tahsilat = new List<ServicePolice.TahsilatHavuzuSurregate>();


        ServicePolice.PoliceSurrogate kayitPolice = new ServicePolice.PoliceSurrogate();
        /// <summary>
        /// Holds the most recent string returned by Durum.Log. In the failure paths this same
        /// string is also sent as the log entry text.
        /// </summary>
        public string log = string.Empty;
        string mesaj = string.Empty;


        public string Folder = string.Empty;
        /// <summary>
        /// Path of a local XML file. When it is empty, TransferAl fetches from the remote service;
        /// otherwise it reads only this file and ignores the dates.
        /// </summary>
        public string Klasor = string.Empty;

        /// <summary>
        /// Credentials for the remote form service. Only sifre is URL-encoded when the POST body is
        /// built.
        /// </summary>
        public string kullaniciAdi = string.Empty;
        public string sifre = string.Empty;
        /// <summary>
        /// Credentials passed to every PoliceServiceClient call: the pool insert and every log
        /// entry.
        /// </summary>
        public string perKullanici = string.Empty;
        public string perSifre = string.Empty;

        /// <summary>
        /// Sent as acenteKodu in both form requests. SirketAdi becomes FormAdi on log entries.
        /// </summary>
        public string acentekodu = string.Empty;
        public string SirketAdi = string.Empty;

        /// <summary>
        /// Fark.Days and Limit drive the window split in TransferAl. t1 and t2 are read directly by
        /// policeListeAl, and TransferAl overwrites both while windowing, so t1 holds the last
        /// window start afterwards.
        /// </summary>
        public TimeSpan Fark;
        public DateTime t1;
        public DateTime t2;
        public int Limit;

        /// <summary>
        /// When true (the default), or when Degiskenler.isProxySifreKullan is set, both form
        /// requests go through a WebProxy built from the proxy address.
        /// </summary>
        public bool isProxy=true;
        public string proxy = string.Empty;

        /// <summary>
        /// Inverts the kontrol filter. When false, only records with no kontrol match are kept;
        /// when true, only matching records are kept. In effect a record is kept when its match
        /// result equals this flag.
        /// </summary>
        public bool isKosullu;
        /// <summary>
        /// Copied into DisAcente only by policeleriAl; records read by xmlOku do not get it.
        /// </summary>
        public bool isDisAcente;

        /// <summary>
        /// Maps one local XML file into policeListesi and returns that shared list, which may also
        /// hold records from earlier calls. Exceptions from loading, date parsing or ZeyilNo
        /// parsing are not caught here; TransferAl catches them and abandons the rest of the file.
        /// </summary>
        public List<ServicePolice.PoliceSurrogate> xmlOku(string dosya)
        {
            XDocument xmldoc = XDocument.Load(dosya);

            // The projection is a deferred LINQ query. Each v1 element yields its SIGORTALI
            // entries plus two optional installment sources. Nothing below runs until enumeration,
            // so a bad Exchangerate value throws only when pol.Police is iterated.
            var node = from o in xmldoc.Descendants("v1")
                       select new
                       {
                           Police = from i in o.Descendants("SIGORTALI")
                                    select new
                                    {
                                        PoliceNo = i.Element("PL")?.Value,
                                        ZeyilNo = i.Element("ZNL")?.Value ?? string.Empty,
                                        ZeyilKodu = i.Element("ZYTP")?.Value,
                                        YenilemeNo = i.Element("YNL")?.Value ?? string.Empty,
                                        AcenteNo = i.Element("KAYNAK_ACENTE")?.Value,
                                        UrunKodu = i.Element("UR_KD")?.Value,
                                        TanzimTarihi = i.Element("TNZ_TRH")?.Value,
                                        BaslangicTarihi = i.Element("BS_TRH")?.Value,
                                        BitisTarihi = i.Element("BTS_TRH")?.Value,
                                        Plaka = i.Element("ARC_PLK")?.Value,
                                        Iptal = i.Element("JEVAP")?.Value ?? string.Empty,
                                        OncekiPoliceNo = i.Element("ONC_AYN_PL")?.Value,
                                        OncekiYenilemeNo = i.Element("ONC_AYN_YNL")?.Value,
                                        OncekiAcenteKodu = i.Element("ONC_AYN_ACNT_NO")?.Value,
                                        OncekiSirketKodu = i.Element("ONC_SRKT_KD")?.Value,
                                        SigortaEttirenAdi = i.Element("SEADI")?.Value,
                                        SigortaEttirenSoyadi = i.Element("SESOYADI")?.Value,
                                        SigortaEttirenTC = i.Element("SEKMLK_NO")?.Value ?? string.Empty,
                                        SigortaEttirenVergiNo = i.Element("SEVRG_NO")?.Value ?? string.Empty,
                                        SigortaEttirenIlceAdi = i.Element("SEILCEADI")?.Value,
                                        SigortaEttirenIlAdi = i.Element("SEILADI")?.Value,
                                        SigortaEttirenIlceKodu = i.Element("SEILCEKODU")?.Value,
                                        SigortaEttirenIlKodu = i.Element("SEILKODU")?.Value,
                                        KimlikNo = i.Element("KMLK_NO")?.Value ?? string.Empty,
                                        SigortaliTC = i.Element("SLKMLK_NO")?.Value ?? string.Empty,
                                        SigortaliVergiNo = i.Element("SLSGRTT_VKNO")?.Value ?? string.Empty,
                                        SigortaliAdi = i.Element("SLADI")?.Value,
                                        SigortaliSoyadi = i.Element("SLSOYADI")?.Value,
                                        SigortaliDogumTarihi = i.Element("SLTD_TRH")?.Value,
                                        SigortaliEPosta = i.Element("EPSTA_ADR")?.Value,
                                        SigortaliIlceAdi = i.Element("SLADRILCE_ADI")?.Value,
                                        SigortaliIlAdi = i.Element("SLADRIL_ADI")?.Value,
                                        SonKimlikNo = i.Element("SG_KMLK_NO")?.Value ?? string.Empty,
                                        NetPrim = i.Element("NET_PRM")?.Value,
                                        BrutPrim = i.Element("GRS_PRM")?.Value,
                                        Komisyon = i.Element("KMYN_TTR")?.Value,
                                        EkPrim = i.Element("TLLocalCommission")?.Value,
                                        Kur = i.Element("Exchangerate") == null ? 0f : float.Parse(i.Element("Exchangerate").Value, CultureInfo.InvariantCulture),
                                        DovizTipi = i.Element("SLHSPLBTND_DVZTP")?.Value,
                                        AracMarkasi = i.Element("MRK_TNM")?.Value,
                                        AracKodu = i.Element("IMAJ_MRKT_KD")?.Value,
                                        AracModelYili = i.Element("MDL_YL")?.Value,
                                        AracMarkaTipi = i.Element("TPCLS_KD")?.Value,
                                        AracSasiNo = i.Element("SSS_NMRS")?.Value,
                                        AracMotorNo = i.Element("MTR_NMRS")?.Value,
                                        DaskPoliceNo = i.Element("DaskPoliceNo")?.Value,
                                        ToplatKat = i.Element("ToplatKat")?.Value,
                                        KKullanimSekli = i.Element("KKullanimSekli")?.Value,
                                        YuzOlcumu = i.Element("YuzOlcumu")?.Value,
                                        YapiTarzi = i.Element("YapiTarzi")?.Value,
                                        Pafta = i.Element("Pafta")?.Value,
                                        Parsel = i.Element("Parsel")?.Value,
                                        SayfaNo = i.Element("SayfaNo")?.Value,
                                        Ada = i.Element("Ada")?.Value,
                                        SigortaEttirenAdresNo = i.Element("SigortaEttirenAdresNo")?.Value,
                                        RizikoAdres = i.Element("RizikoAdres")?.Value,
                                        BinaAdi = i.Element("RizikoAdresiDevamBinaAdi")?.Value ?? string.Empty,
                                        SokakAdi = i.Element("RizikoAdresiDevamSokakAdi")?.Value ?? string.Empty,
                                        CaddeAdi = i.Element("RizikoAdresiDevamCaddeAdi")?.Value ?? string.Empty,
                                        RizikoIlce = i.Element("RizikoIlceAdi")?.Value ?? string.Empty,
                                        RizikoIl = i.Element("RizikoIlAdi")?.Value ?? string.Empty,
                                        RizikoIlceKodu = i.Element("RizikoIlceKodu")?.Value,
                                        RizikoIlKodu = i.Element("RizikoIlKodu")?.Value,
                                        KoyAdi = i.Element("RizikoAdresiDevamKoyAdi")?.Value ?? string.Empty,
                                        MahalleAdi = i.Element("RizikoAdresiDevamMahalleAdi")?.Value ?? string.Empty
                                    },
                           KrediKartiTaksitleri = o.Element("DKRESULTLIST") == null ? null : from d in o.Descendants("DKRESULTLIST")
                                                  select new
                                                  {
                                                      // KrediKartiTaksitleri is null only when v1 has no
                                                      // direct DKRESULTLIST child. Otherwise every child
                                                      // element of every DKRESULTLIST descendant becomes
                                                      // one card installment with date, amount and card
                                                      // fields.
                                                      Taksitler = from hhh in d.Elements()
                                                                  select new
                                                                  {
                                                                      Tarih = hhh.Element("VadeTarihi")?.Value,
                                                                      Tutar = hhh.Element("VadeTeferruatBorcTutari")?.Value,
                                                                      KKNo = hhh.Element("KKFisNo")?.Value,
                                                                      KKAdi = hhh.Element("KKAdi")?.Value,
                                                                      KKSK = hhh.Element("KKSK")?.Value,
                                                                      UcretTipi = hhh.Element("UCRET_TIP")?.Value
                                                                  }
                                                  },
                           Taksitler = from d in o.Descendants("TAKSITLER")
                                       select new
                                       {
                                           // Plain installments: each child of each TAKSITLER
                                           // descendant gives a date (VD_TRH) and an amount
                                           // (BRT_PRM). They are used only when no card
                                           // installment source exists.
                                           Liste = from ka in d.Elements()
                                                   select new
                                                   {
                                                       Tarih = ka.Element("VD_TRH")?.Value,
                                                       Tutar = ka.Element("BRT_PRM")?.Value
                                                   }
                                       }
                       };

            // Count() enumerates the outer query once, and the foreach below enumerates it again.
            // IsOkunan therefore grows by the number of v1 elements, not by the number of
            // SIGORTALI entries.
            IsOkunan = IsOkunan + node.Count();


            barDurum.Durum = barDurum.Durum + 1;

            foreach (var pol in node)
            {
                // One surrogate per v1 element. If a v1 holds several SIGORTALI entries, each kept
                // entry overwrites the same fields, and the ck of the last entry alone decides
                // below whether pols is kept.
                ServicePolice.PoliceSurrogate pols = new ServicePolice.PoliceSurrogate();
                bool ck = false;

                foreach (var p in pol.Police)
                {
                    // Endorsement numbers are normalised through int.Parse, so "003" becomes "3"
                    // and a missing value becomes "0". A non-numeric value throws out of xmlOku.
                    pols.ZeyilNo = p.ZeyilNo == string.Empty ? "0" : int.Parse(p.ZeyilNo).ToString();
                    pols.YenilemeNo = p.YenilemeNo == string.Empty ? "0" : p.YenilemeNo;

                    // The match uses the raw SLKMLK_NO value, not the TCVergiNo chosen later. A
                    // kontrol row with ZeylNo "0" matches every endorsement of that number; for
                    // example TC X with ZeylNo "0" matches X endorsement "5".
                    ck = kontrol.Where(k => k.TCVergiNo == p.SigortaliTC && (k.ZeylNo == pols.ZeyilNo || k.ZeylNo == "0")).Count() > 0;

                    // Keeps the entry when the match result equals isKosullu; otherwise the field
                    // mapping for this entry is skipped.
                    if ((ck == false && isKosullu == false) || (ck == true && isKosullu == true))
                    {
                        pols.PoliceNo = p.PoliceNo;
                        // DateTime.Parse uses the current culture, and a missing element gives
                        // null, which throws. The tanzim date also feeds KayitTarihi, Ay and Yil.
                        pols.TanzimTarihi = DateTime.Parse(p.TanzimTarihi);
                        pols.BaslangicTarihi = DateTime.Parse(p.BaslangicTarihi);
                        pols.BitisTarihi = DateTime.Parse(p.BitisTarihi);
                        pols.UrunKodu = p.UrunKodu == null ? "0" : p.UrunKodu;
                        pols.ZeyilKodu = p.ZeyilKodu;
                        pols.SirketAdi = "Allianz";
                        pols.SirketKodu = "ALZ";
                        pols.AcenteNo = p.AcenteNo;
                        pols.SirketID = SirketSifre;
                        pols.KayitTarihi = DateTime.Parse(p.TanzimTarihi);
                        // A record is active when JEVAP is missing or empty; any text there marks
                        // it inactive and can flip the premium sign below.
                        pols.isAktif = p.Iptal == string.Empty;
                        pols.SigortaEttirenAdi = p.SigortaEttirenAdi;
                        pols.SigortaEttirenIlAdi = p.SigortaEttirenIlAdi;
                        pols.SigortaEttirenIlceAdi = p.SigortaEttirenIlceAdi;
                        pols.SigortaEttirenIlceKodu = p.SigortaEttirenIlceKodu;
                        pols.SigortaEttirenIlKodu = p.SigortaEttirenIlKodu;
                        // An 11-character SEKMLK_NO is taken as TC and used directly; anything
                        // else, including empty, falls back to SEVRG_NO.
                        pols.SigortaEttirenisTC = p.SigortaEttirenTC.Length == 11;
                        pols.SigortaEttirenSoyadi = p.SigortaEttirenSoyadi;

                        if (pols.SigortaEttirenisTC == true)
                        {
                            pols.SigortaEttirenTCVergi = p.SigortaEttirenTC;
                        }
                        else
                        {
                            pols.SigortaEttirenTCVergi = p.SigortaEttirenVergiNo;
                        }

                        if (p.KimlikNo != string.Empty)
                        {
                            pols.TCVergiNo = p.KimlikNo;
                        }

                        pols.SigortaliAdi = p.SigortaliAdi;
                        pols.SigortaliDogumTarihi = p.SigortaliDogumTarihi;
                        pols.SigortaliEPosta = p.SigortaliEPosta;
                        pols.SigortaliIlAdi = p.SigortaliIlAdi;
                        pols.SigortaliIlceAdi = p.SigortaliIlceAdi;
                        pols.SigortaliSoyadi = p.SigortaliSoyadi;

                        // Final TCVergiNo: SG_KMLK_NO when present, else SLKMLK_NO when it has 11
                        // characters, else SLSGRTT_VKNO. Example: SLKMLK_NO empty, VKNO
                        // "1234567890", SG_KMLK_NO empty gives TCVergiNo "1234567890" and isTC
                        // false.
                        pols.TCVergiNo = p.SigortaliTC;
                        pols.isTC = p.SigortaliTC.Length == 11;
                        pols.Ay = pols.TanzimTarihi.Month;
                        pols.Yil = pols.TanzimTarihi.Year;

                        // Starts from the class-level flag; the card installment loop may later
                        // set it to true.
                        pols.SanalPos = SanalPos;

                        try
                        {
                            pols.OncekiAcenteKodu = p.OncekiAcenteKodu;
                            pols.OncekiPoliceNo = p.OncekiPoliceNo;
                            pols.OncekiSirketKodu = p.OncekiSirketKodu;
                            pols.OncekiYenilemeNo = p.OncekiYenilemeNo;
                        }
                        catch
                        {
                        }


                        if (pols.isTC == true)
                        {
                            pols.TCVergiNo = p.SigortaliTC;
                        }
                        else
                        {
                            pols.TCVergiNo = p.SigortaliVergiNo;
                        }

                        if (p.SonKimlikNo != string.Empty)
                        {
                            pols.TCVergiNo = p.SonKimlikNo;
                        }

                        // Inactive endorsements are stored negative unless ZeyilKodu is in the
                        // listed exclusion set or empty. A missing ZYTP (null) is not in that set,
                        // so it is negated. EkPrim is added to BrutPrim with the same sign.
                        if (pols.isAktif == false && pols.ZeyilNo != "0" && (pols.ZeyilKodu != "301" && pols.ZeyilKodu != "32" && pols.ZeyilKodu != "54" && pols.ZeyilKodu != "35" && pols.ZeyilKodu != "55" && pols.ZeyilKodu != "48" && pols.ZeyilKodu != string.Empty))
                        {
                            pols.NetPrim = (decimal)tutarCevir(p.NetPrim) * -1;
                            pols.BrutPrim = (decimal)tutarCevir(p.BrutPrim) * -1;
                            pols.Komisyon = (decimal)tutarCevir(p.Komisyon) * -1;
                            if (p.EkPrim != null)
                            {
                                pols.BrutPrim += (decimal)(tutarCevir(p.EkPrim) * -1);
                            }
                        }
                        else
                        {
                            pols.NetPrim = (decimal)tutarCevir(p.NetPrim);
                            pols.Komisyon = (decimal)tutarCevir(p.Komisyon);
                            pols.BrutPrim = (decimal)tutarCevir(p.BrutPrim);
                            if (p.EkPrim != null)
                            {
                                pols.BrutPrim += (decimal)tutarCevir(p.EkPrim);
                            }
                        }

                        // After parsing, an endorsement's sign is forced to match its state:
                        // active with NetPrim -50 becomes 50, inactive with 50 becomes -50.
                        // BrutPrim and Komisyon are flipped together with NetPrim, and the
                        // original policy (ZeyilNo "0") keeps its parsed signs.
                        if (pols.ZeyilNo != "0" && ((pols.isAktif == true && pols.NetPrim < 0) || (pols.isAktif == false && pols.NetPrim > 0)))
                        {
                            pols.NetPrim *= -1;
                            pols.BrutPrim *= -1;
                            pols.Komisyon *= -1;
                        }

                        pols.DKomisyon = 0;
                        // Only the codes "45" and "17" are translated, to TL and USD; any other
                        // code is stored as received, which makes it take the conversion branch
                        // below.
                        if (p.DovizTipi == "45")
                        {
                            pols.DovizTipi = "TL";
                        }
                        else if (p.DovizTipi == "17")
                        {
                            pols.DovizTipi = "USD";
                        }
                        else
                        {
                            pols.DovizTipi = p.DovizTipi;
                        }
                        pols.Kur = p.Kur;

                        try
                        {
                            // A missing Exchangerate parses as 0 and is replaced by 1, so
                            // conversion never zeroes the TL amounts.
                            if (pols.Kur == 0)
                            {
                                pols.Kur = 1;
                            }
                            if (pols.DovizTipi == "TL")
                            {
                                pols.NetPrimTL = pols.NetPrim;
                                pols.BrutPrimTL = pols.BrutPrim;
                                pols.KomisyonTL = pols.Komisyon;
                                pols.GiderVergisiTL = pols.GiderVergisi;
                                pols.YSVTL = pols.YSV;
                                pols.TrafikGelistirmeFonuTL = pols.TrafikGelistirmeFonu;
                                pols.GuvenceHesapPayiTL = pols.GuvenceHesapPayi;
                            }
                            else
                            {
                                // Non-TL amounts are multiplied by Kur in floating point and
                                // rounded to two decimals with Math.Round's default banker's
                                // rounding. For example, NetPrim 100 with Kur 32.5 gives NetPrimTL
                                // 3250.00. An overflow in Convert.ToDecimal is swallowed and
                                // leaves the remaining TL fields unset.
                                pols.NetPrimTL = Math.Round(Convert.ToDecimal((float)pols.NetPrim * pols.Kur), 2);
                                pols.BrutPrimTL = Math.Round(Convert.ToDecimal((float)pols.BrutPrim * pols.Kur), 2);
                                pols.KomisyonTL = Math.Round(Convert.ToDecimal((float)pols.Komisyon * pols.Kur), 2);
                                pols.GiderVergisiTL = Math.Round(Convert.ToDecimal((float)pols.GiderVergisi * pols.Kur), 2);
                                pols.YSVTL = Math.Round(Convert.ToDecimal((float)pols.YSV * pols.Kur), 2);
                                pols.TrafikGelistirmeFonuTL = Math.Round(Convert.ToDecimal((float)pols.TrafikGelistirmeFonu * pols.Kur), 2);
                                pols.GuvenceHesapPayiTL = Math.Round(Convert.ToDecimal((float)pols.GuvenceHesapPayi * pols.Kur), 2);
                                // In this file path, only product code "3" has its main amounts
                                // replaced by the TL values and is relabelled TL with Kur 1;
                                // policeleriAl does the same for USD records instead.
                                if (pols.UrunKodu == "3")
                                {
                                    pols.NetPrim = pols.NetPrimTL;
                                    pols.BrutPrim = pols.BrutPrimTL;
                                    pols.Komisyon = pols.KomisyonTL;
                                    pols.Kur = 1;
                                    pols.DovizTipi = "TL";
                                }
                            }


                        }
                        catch (Exception)
                        {

                        }


                        // A missing plate becomes empty, and one leading "0" is stripped; the next
                        // block re-adds it only where the province part is a single digit.
                        pols.Plaka = p.Plaka == null | p.Plaka == string.Empty ? string.Empty : p.Plaka.Substring(0, 1) == "0" ? p.Plaka.Substring(1) : p.Plaka;

                        pols.AracMarkasi = p.AracMarkasi;
                        pols.AracMarkaTipi = p.AracMarkaTipi;
                        pols.AracKodu = p.AracKodu;
                        pols.AracModelYili = p.AracModelYili;
                        pols.AracMotorNo = p.AracMotorNo;
                        pols.AracSasiNo = p.AracSasiNo;



                        // Counts digits among the first two characters. Exactly one digit gets a
                        // "0" prefix, so "6ABC12" becomes "06ABC12"; "34ABC12" stays unchanged. A
                        // one-character plate makes Substring throw, which is swallowed, leaving
                        // the plate as is.
                        if (!string.IsNullOrEmpty(pols.Plaka))
                        {
                            try
                            {
                                string plakakod = string.Empty;
                                string ilkIkiplaka = pols.Plaka.Substring(0, 2);
                                foreach (char c in ilkIkiplaka)
                                {
                                    if (char.IsDigit(c))
                                    {
                                        plakakod += c;
                                    }
                                }

                                if (plakakod.Length == 1)
                                {
                                    pols.Plaka = "0" + pols.Plaka;
                                }
                                else if (plakakod.Length == 3)
                                {
                                    pols.Plaka = pols.Plaka.Substring(1);
                                }
                            }
                            catch
                            {
                            }
                        }


                        try
                        {
                            pols.YapiTarzi = p.YapiTarzi;
                            pols.ToplatKat = p.ToplatKat;
                            pols.KKullanimSekli = p.KKullanimSekli;
                            pols.Pafta = p.Pafta;
                            pols.DaskPoliceNo = p.DaskPoliceNo;
                            pols.SigortaEttirenAdresNo = p.SigortaEttirenAdresNo;
                            pols.SayfaNo = p.SayfaNo;
                            pols.Parsel = p.Parsel;
                            pols.Ada = p.Ada;
                            // int.Parse comes last in this block, so an empty or non-numeric area
                            // value only skips YuzOlcumu; the fields above are already assigned.
                            pols.YuzOlcumu = int.Parse(p.YuzOlcumu);
                        }
                        catch
                        { }



                        try
                        {
                            // The risk address is built in a fixed order: base, building, street,
                            // village, quarter, lane and district, each joined by a space, then
                            // "-" and the province. For example "No 5" plus district "Merkez" and
                            // province "Ankara" gives "No 5 Merkez-Ankara".
                            pols.RizikoAdres = p.RizikoAdres;

                            if (p.BinaAdi != string.Empty)
                            {
                                pols.RizikoAdres += " " + p.BinaAdi;
                            }

                            if (p.CaddeAdi != string.Empty)
                            {
                                pols.RizikoAdres += " " + p.CaddeAdi;
                            }

                            if (p.KoyAdi != string.Empty)
                            {
                                pols.RizikoAdres += " " + p.KoyAdi;
                            }

                            if (p.MahalleAdi != string.Empty)
                            {
                                pols.RizikoAdres += " " + p.MahalleAdi;
                            }

                            if (p.SokakAdi != string.Empty)
                            {
                                pols.RizikoAdres += " " + p.SokakAdi;
                            }

                            if (p.RizikoIlce != string.Empty)
                            {
                                pols.RizikoAdres += " " + p.RizikoIlce;
                            }

                            if (p.RizikoIl != string.Empty)
                            {
                                pols.RizikoAdres += "-" + p.RizikoIl;
                            }
                            pols.RizikoIl = p.RizikoIl;
                            pols.RizikoIlce = p.RizikoIlce;
                            pols.RizikoIlceKodu = p.RizikoIlceKodu;
                            pols.RizikoIlKodu = p.RizikoIlKodu;
                        }
                        catch
                        { }
                    }
                }

                // Same keep rule as inside the loop, using the ck left by the last SIGORTALI
                // entry. A v1 with no SIGORTALI entries has ck false, so it is kept only when
                // isKosullu is false.
                if ((ck == false && isKosullu == false) || (ck == true && isKosullu == true))
                {
                    pols.Taksit = new List<ServicePolice.TaksitlerSurregate>();

                    int taksitNo = 1;

                    // Card installments take priority whenever a DKRESULTLIST child exists;
                    // otherwise the TAKSITLER installments are used. Numbering starts at 1 and
                    // runs across all groups.
                    if (pol.KrediKartiTaksitleri != null)
                    {
                        foreach (var kt in pol.KrediKartiTaksitleri)
                        {
                            if (kt.Taksitler != null)
                            {
                                foreach (var tk in kt.Taksitler)
                                {
                                    // Once any card installment has UcretTipi "2", the record and
                                    // all later installments are marked SanalPos. Installments
                                    // before it keep the earlier value.
                                    if (pols.SanalPos == false)
                                    {
                                        pols.SanalPos = tk.UcretTipi == "2";
                                    }

                                    ServicePolice.TaksitlerSurregate tks = new ServicePolice.TaksitlerSurregate();
                                    tks.TaksitNo = taksitNo;
                                    tks.Tarih = Convert.ToDateTime(tk.Tarih);
                                    tks.Tutar = (decimal)tutarCevir(tk.Tutar);

                                    // Installment amounts follow the sign of the gross premium.
                                    // With BrutPrim -300, an installment parsed as 100 is stored
                                    // as -100.
                                    if (pols.BrutPrim < 0 && tks.Tutar > 0)
                                    {
                                        tks.Tutar *= -1;
                                    }

                                    tks.OdenenTutar = 0;
                                    tks.AlinanTutar = 0;
                                    tks.SanalPos = pols.SanalPos;
                                    tks.isPolice = false;
                                    tks.isSirket = true;
                                    tks.KKAdi = tk.KKAdi;
                                    tks.KKNo = tk.KKNo;
                                    tks.KKSK = tk.KKSK;

                                    pols.Taksit.Add(tks);
                                    taksitNo++;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Plain installments get the same sign rule, but they carry no card
                        // fields.
                        foreach (var tl in pol.Taksitler)
                        {
                            foreach (var tk in tl.Liste)
                            {
                                ServicePolice.TaksitlerSurregate tks = new ServicePolice.TaksitlerSurregate();
                                tks.TaksitNo = taksitNo;
                                tks.Tarih = Convert.ToDateTime(tk.Tarih);
                                tks.Tutar = (decimal)tutarCevir(tk.Tutar);

                                if (pols.BrutPrim < 0 && tks.Tutar > 0)
                                {
                                    tks.Tutar *= -1;
                                }

                                tks.OdenenTutar = 0;
                                tks.AlinanTutar = 0;
                                tks.SanalPos = pols.SanalPos;
                                tks.isPolice = false;
                                tks.isSirket = true;

                                pols.Taksit.Add(tks);
                                taksitNo++;
                            }
                        }
                    }

                    // Any gap between the installment total and BrutPrim is pushed onto the first
                    // installment. Example: BrutPrim 100 with three installments of 33.33 gives a
                    // first installment of 33.34. With no installments nothing changes.
                    if (pols.Taksit.Sum(c => c.Tutar) != pols.BrutPrim && pols.Taksit.Count > 0)
                    {
                        pols.Taksit.First().Tutar += (pols.BrutPrim - pols.Taksit.Sum(c => c.Tutar));
                    }



                    try
                    {
                        // Branch is looked up by UrunKodu. When there is no match, BransNo falls
                        // back to 19 and Brans stays unset.
                        Branslar.Brans bns = Branslar.branslar.Find(c => c.PoliceBransKodu == pols.UrunKodu);
                        if (bns != null)
                        {
                            pols.Brans = bns.BransAdi;
                            pols.BransNo = bns.BransNo;
                        }
                        else
                        {
                            pols.BransNo = 19;
                        }
                    }
                    catch
                    {
                    }


                    try
                    {
                        // Zeyil is called first, so if it throws, ZeyilKodu keeps its source
                        // value. Otherwise ZeyilKodu becomes "0" for positive gross and "1" for
                        // zero or negative gross. isAktif is set from zeyil[1] only after the
                        // signs were already fixed, so it no longer affects the amounts.
                        string[] zeyil = ZeyilTipi.Zeyil(pols.ZeyilKodu, "ALZ");
                        pols.ZeyilKodu = pols.BrutPrim > 0 ? "0" : "1";
                        pols.isAktif = zeyil[1] == null || bool.Parse(zeyil[1].ToString());
                    }
                    catch
                    {
                    }



                    pols.isPolice = false;
                    pols.SigortaliUnvan = pols.SigortaliAdi + " " + pols.SigortaliSoyadi;
                    // Only kept records reach the list and IsTransfer; rejected v1 elements leave
                    // no trace besides IsOkunan.
                    policeListesi.Add(pols);

                    IsTransfer = IsTransfer + 1;

                    barDurum.Durum = barDurum.Durum + 1;
                }

            }

            // Returns the shared accumulator, which may also contain records from earlier calls on
            // this instance.
            return policeListesi;
        }





        /// <summary>
        /// Parses an amount in tr-TR format, where "." groups thousands and "," is the decimal
        /// separator. For example "1.234,56" gives 1234.56, and a trailing sign also works, so
        /// "100-" gives -100.
        /// </summary>
        double tutarCevir(string c)
        {
            var styles = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite |
             NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign |
             NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands |
             NumberStyles.AllowCurrencySymbol;
            // A new culture object is built on every call, so the parse does not depend on the
            // thread's current culture.
            var culture = CultureInfo.CreateSpecificCulture("tr-TR");


            double val;
            // The success flag is ignored. A null or unparseable string gives 0, so a missing
            // premium is stored as zero instead of failing the record.
            double.TryParse(c, styles, culture, out val);

            return val;
        }



        /// <summary>
        /// Runs one whole transfer. It fetches or reads records into policeListesi, then sends them
        /// with havuzaEkle, which returns before the server answers, and returns the list.
        /// Exceptions from the remote path are caught inside policeleriAl; those from the file path
        /// are caught here.
        /// </summary>
        public List<ServicePolice.PoliceSurrogate> TransferAl()
        {
            log = Durum.Log(0);
            barDurum.Durum = barDurum.Durum + 1;


            logEkle("Sistem Aktarım İşlemi Başlamıştır.", string.Empty);




            // An empty Klasor selects the remote service; any other value is treated as a file
            // path and the date fields are ignored.
            if (Klasor == string.Empty)
            {


                // Ranges longer than Limit days are split into windows. Otherwise one request
                // covers the caller's own t1 and t2.
                if (Fark.Days > Limit)
                {

                    DateTime baslangic = t1;

                    // Windows cover Fark.Days + 1 days inclusive. Example: Fark.Days 10 and Limit
                    // 4 give windows 0–3, 4–7 and 8–10, the last one clipped to 3 days. With Limit
                    // 0 or negative, the first pass breaks and nothing is fetched.
                    for (int i = 0; i <= Fark.Days; i = i + Limit)
                    {
                        int parca = Limit;
                        if (Fark.Days + 1 < i + Limit)
                        {
                            parca = Fark.Days + 1 - i;
                        }
                        if (parca <= 0)
                            break;

                        // policeListeAl reads t1 and t2 directly, so they must be set here, before
                        // policeleriAl. Both keep the last window's values afterwards.
                        t1 = baslangic.AddDays(i);
                        t2 = t1.AddDays(parca - 1);

                        policeleriAl();
                    }

                }
                else
                {
                    // Uses t1 and t2 exactly as the caller set them.
                    policeleriAl();
                }

                log = Durum.Log(10);
                barDurum.Durum = barDurum.Durum + 1;

                // Sends only when something was kept. When records were read but all were filtered
                // out, only the read count is logged.
                if (policeListesi.Count > 0)
                {
                    havuzaEkle();
                }
                else if (IsOkunan > 0)
                {
                    logEkle(IsOkunan.ToString() + " Kayıt Okundu", string.Empty);
                }
            }
            else
            {
                try
                {

                    // FileInfo turns a relative Klasor into a full path before loading.
                    FileInfo fi = new FileInfo(Klasor);


                    log = Durum.Log(6);
                    barDurum.Durum = barDurum.Durum + 1;


                    xmlOku(fi.FullName);

                    log = Durum.Log(10);
                    barDurum.Durum = barDurum.Durum + 1;
                    if (policeListesi.Count > 0)
                    {
                        havuzaEkle();
                    }
                    else if (IsOkunan > 0)
                    {
                        logEkle(IsOkunan.ToString() + " Kayıt Okundu", string.Empty);
                    }


                }
                catch
                {
                    // Any failure in reading or mapping the file lands here. havuzaEkle is then
                    // skipped, even for records already added to policeListesi.
                    log = Durum.Log(5);
                    barDurum.Durum = barDurum.Durum + 1;
                    logEkle(log, string.Empty);
                }

            }
            return policeListesi;
        }



        /// <summary>
        /// Logs the read and transfer counts, then starts the asynchronous pool insert. The
        /// reported IsTransfer is the count at send time, not the saved count.
        /// </summary>
        void havuzaEkle()
        {
            logEkle(IsOkunan.ToString() + " Okunan Kayıt " + IsTransfer.ToString() + " Adet Transfer Edilmiştir.", string.Empty);

            ServicePolice.PoliceServiceClient svPolice = new ServicePolice.PoliceServiceClient("BasicHttpBinding_IPoliceService", epPolice);

            svPolice.HavuzEkleSPCompleted += Police_HavuzEkleSPCompleted;
            // The Async call returns immediately; Police_HavuzEkleSPCompleted runs later, so
            // TransferAl's caller sees IsKaydedilen before it is updated.
            svPolice.HavuzEkleSPAsync(perKullanici, perSifre, policeListesi);

        }


        /// <summary>
        /// Completion handler for the pool insert. It adds the number of returned records flagged
        /// Kaydedildi to IsKaydedilen and logs the outcome.
        /// </summary>
        void Police_HavuzEkleSPCompleted(object sender, ServicePolice.HavuzEkleSPCompletedEventArgs e)
        {
            try
            {
                // Reading Result rethrows a failed call's error, and the catch below logs its
                // message with the tag "Hata".
                List<ServicePolice.PoliceSurrogate> sonuc = e.Result;

                if (sonuc.Count() > 0)
                {
                    // When at least one record was saved, only the success branch runs. The
                    // failure message is logged only when none were saved, and it shows
                    // IsKaydedilen first, then the unsaved count.
                    if (sonuc.Where(c => c.Kaydedildi == true).Count() > 0)
                    {
                        IsKaydedilen = IsKaydedilen + sonuc.Where(c => c.Kaydedildi == true).Count();

                        barDurum.Durum = barDurum.Durum + 1;

                        logEkle(IsOkunan.ToString() + " Okunan Kayıt " + IsKaydedilen.ToString() + " Adet Transfer Edilmiştir.", string.Empty);

                    }
                    else if (sonuc.Where(c => c.Kaydedildi == false).Count() > 0)
                    {
                        logEkle(IsKaydedilen.ToString() + " Okunan Kayıt " + sonuc.Where(c => c.Kaydedildi == false).Count().ToString() + " Adet Kayıt Transfer Edilememiştir.", "Hata");
                    }

                }
            }
            catch (Exception ex)
            {
                logEkle(ex.Message, "Hata");
            }
        }


        /// <summary>
        /// Sends one log entry with the fixed company code as TabloAdi, SirketAdi as FormAdi, the
        /// local time and PerID. The second argument is the tag: "Hata" for errors and empty
        /// otherwise in these calls.
        /// </summary>
        void logEkle(string c, string e)
        {
            ServicePolice.PoliceLogSurregate polL = new ServicePolice.PoliceLogSurregate();
            polL.TabloAdi = "ALZ";
            polL.FormAdi = SirketAdi;
            polL.IslemTarihi = DateTime.Now;
            polL.LogIslemTipiNo = ServicePolice.PoliceLogIslemTipi.Transfer;
            polL.LogAciklama = c;
            polL.LogTanim = e;
            polL.PerID = PerID;
            ServicePolice.PoliceServiceClient svPolice = new ServicePolice.PoliceServiceClient("BasicHttpBinding_IPoliceService", epPolice);
            // Each entry uses a new client, and no completion handler is attached, so the outcome
            // of a log call is not observed.
            svPolice.PoliceLogEkleAsync(perKullanici, perSifre, polL);
        }


        /// <summary>
        /// Posts the date-range list query and returns the raw response body as UTF-8 text.
        /// policeleriAl parses that body as XML, so a non-XML answer surfaces there as a parse
        /// exception.
        /// </summary>
        public string policeListeAl(string kullaniciAdi, string sifre, string acenteNo, string baslangicTarihi, string bitisTarihi)
        {
            // The date range in the body comes from the fields t1 and t2, formatted with the
            // current culture's short date pattern. TransferAl sets these fields for each window.
            string postData = "kullaniciAdi=" + kullaniciAdi + "&sifre=" + HttpUtility.UrlEncode(sifre) + "&acenteKodu=" + acenteNo + "&bastar=" + t1.ToShortDateString() + "&siptar=" + t2.ToShortDateString();
            byte[] data = Encoding.UTF8.GetBytes(postData);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://ws.sigortaservis.example/trmws/trmws.asp");

            // The proxy is applied when isProxy is set or when proxy credentials are configured
            // globally. Credentials from Degiskenler are attached only in the latter case, and
            // local addresses bypass the proxy.
            if (isProxy == true || Degiskenler.isProxySifreKullan == true)
            {
                WebProxy wb = new WebProxy(this.proxy, true);

                if (Degiskenler.isProxySifreKullan == true)
                {
                    wb.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }

                request.Proxy = wb;
            }
            request.Method = "POST";
            // ContentLength must equal the UTF-8 byte count and must be set before the request
            // stream is opened. Non-ASCII characters in the body take more than one byte each.
            request.ContentLength = data.Length;
            request.Accept = "text/html, application/xhtml+xml, */*";
            // The Host header is set explicitly, separately from the address the request is
            // created with.
            request.Host = "trmws.sigortaservis.example";
            request.Headers.Add("Accept-Language: tr-TR");
            request.ContentType = "application/x-www-form-urlencoded";

            // The request stream is closed before GetResponse so the body is complete when the
            // response is requested.
            Stream stream = request.GetRequestStream();
            stream.Write(data, 0, data.Length);
            stream.Close();

            // GetResponse throws a WebException on an error status; policeleriAl's catch turns
            // that into a "Hata" log entry.
            WebResponse response = request.GetResponse();
            System.Net.WebHeaderCollection header = response.Headers;

            return new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
        }



        /// <summary>
        /// Same request as policeListeAl, but for a single record identified by product, policy,
        /// renewal and endorsement numbers taken from one list entry; it returns the detail XML.
        /// </summary>
        public string policeTekListeAl(string kullaniciAdi, string sifre, string acenteNo, string urunKodu, string pNo, string yNo, string zNo)
        {



            // Null keys from the list response become empty strings through concatenation, so the
            // request is still sent.
            string postData = "kullaniciAdi=" + kullaniciAdi + "&sifre=" + HttpUtility.UrlEncode(sifre) + "&acenteKodu=" + acenteNo + "&urunKodu=" + urunKodu + "&policeNo=" + pNo + "&yenilemeNo=" + yNo + "&zeyilNo=" + zNo;
            byte[] data = Encoding.UTF8.GetBytes(postData);

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://ws.sigortaservis.example/trmws/trmws.asp");

            if (isProxy == true || Degiskenler.isProxySifreKullan == true)
            {
                WebProxy wb = new WebProxy(this.proxy, true);

                if (Degiskenler.isProxySifreKullan == true)
                {
                    wb.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }


                request.Proxy = wb;
            }
            request.Method = "POST";
            request.ContentLength = data.Length;
            request.Accept = "text/html, application/xhtml+xml, */*";
            request.Host = "trmws.sigortaservis.example";
            request.Headers.Add("Accept-Language: tr-TR");
            request.ContentType = "application/x-www-form-urlencoded";

            Stream stream = request.GetRequestStream();
            stream.Write(data, 0, data.Length);
            stream.Close();

            WebResponse response = request.GetResponse();
            System.Net.WebHeaderCollection header = response.Headers;

            return new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
        }




        /// <summary>
        /// Fetches the list for the current t1–t2 window, then one detail document per listed key,
        /// and maps each kept entry into policeListesi. A failure is contained at three levels: the
        /// whole list, one key, or one record.
        /// </summary>
        void policeleriAl()
        {

            // Sets the allowed TLS versions process-wide on ServicePointManager, so every later
            // HttpWebRequest in the application domain is affected, not only these two.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            // Also process-wide: a server certificate is accepted only when the platform reports
            // no SSL policy errors.
            ServicePointManager.ServerCertificateValidationCallback = (snder, cert, chain, error) => { return error == SslPolicyErrors.None; };

            try
            {
                // The list response yields only the four keys needed for the detail call. Parsing
                // is eager, so a malformed body is caught by the outer catch at once.
                var liste = XDocument.Parse(policeListeAl(kullaniciAdi, sifre, acentekodu, t1.Date.ToShortDateString(), t2.Date.ToShortDateString())).Descendants("v1").Select(SourceList => new
                {
                    PoliceNo = SourceList.Element("PL")?.Value,
                    ZeyilNo = SourceList.Element("ZNL")?.Value,
                    YenilemeNo = SourceList.Element("YNL")?.Value,
                    UrunKodu = SourceList.Element("UR_KD")?.Value
                }).ToList();

                if (liste.Count > 0)
                {
                    // Counts every listed key as read, before any detail is fetched or filtered.
                    IsOkunan += liste.Count;
                    barDurum.Durum = barDurum.Durum + 1;

                    foreach (var ek in liste)
                    {
                        try
                        {
                            // One detail request per key. The projection stays deferred, so the
                            // field parsing runs inside the record-level try below, and a bad
                            // Exchangerate then counts as IsHatali.
                            var pol = XDocument.Parse(policeTekListeAl(kullaniciAdi, sifre, acentekodu, ek.UrunKodu, ek.PoliceNo, ek.YenilemeNo, ek.ZeyilNo)).Descendants("v1").Select(SourceList => new
                            {
                                PoliceYenilemeNo = from o in SourceList.Descendants("SIGORTALI")
                                                   select new
                                                   {
                                                       // This layout differs from the file format:
                                                       // cancellation comes from "v3", policyholder fields
                                                       // come from the nested "v4" element, passports and
                                                       // registration fields are included, and several
                                                       // vehicle fields have alternate element names.
                                                       PoliceNo = o.Element("PL")?.Value,
                                                       ZeyilNo = o.Element("ZNL")?.Value ?? string.Empty,
                                                       ZeyilKodu = o.Element("ZYTP")?.Value,
                                                       ZeyilAdi = o.Element("ZYTP_ACK") == null ? "" : o.Element("ZYTP_ACK").Value,
                                                       YenilemeNo = o.Element("YNL")?.Value ?? string.Empty,
                                                       AcenteNo = o.Element("KAYNAK_ACENTE")?.Value,
                                                       UrunKodu = o.Element("UR_KD")?.Value,
                                                       TanzimTarihi = o.Element("TNZ_TRH")?.Value,
                                                       BaslangicTarihi = o.Element("BS_TRH")?.Value,
                                                       BitisTarihi = o.Element("BTS_TRH")?.Value,
                                                       Plaka = o.Element("ARC_PLK")?.Value,
                                                       Iptal = o.Element("v3")?.Value ?? string.Empty,
                                                       OncekiPoliceNo = o.Element("ONC_AYN_PL")?.Value,
                                                       OncekiYenilemeNo = o.Element("ONCAYANORJ_YENILNO")?.Value,
                                                       OncekiAyniYenilemeNo = o.Element("ONC_AYN_YNL")?.Value,
                                                       OncekiAcenteKodu = o.Element("ONCAYANORJ_ACENTENO")?.Value,
                                                       OncekiAyniAcenteKodu = o.Element("ONC_AYN_ACNT_NO")?.Value,
                                                       OncekiSirketKodu = o.Element("ONC_SRKT_KD")?.Value,
                                                       SigortaEttirenAdi = o.Element("v4")?.Element("SG_ADI") == null ? "" : o.Element("v4").Element("SG_ADI").Value,
                                                       SigortaEttirenSoyadi = o.Element("v4")?.Element("SG_SYD") == null ? "" : o.Element("v4").Element("SG_SYD").Value,
                                                       SigortaEttirenTC = o.Element("v4")?.Element("SG_KMLK_NO")?.Value ?? string.Empty,
                                                       SigortaEttirenVergiNo = o.Element("v4")?.Element("SG_VKNO")?.Value ?? string.Empty,
                                                       SigortaEttirenIlceAdi = o.Element("v4")?.Element("TXT_SGRTTLADRLCE_ADI") == null ? "" : o.Element("v4").Element("TXT_SGRTTLADRLCE_ADI").Value,
                                                       SigortaEttirenIlAdi = o.Element("v4")?.Element("TXT_SGRTTLADRL_ADI") == null ? "" : o.Element("v4").Element("TXT_SGRTTLADRL_ADI").Value,
                                                       SigortaEttirenIlceKodu = o.Element("v4")?.Element("TXT_SGRTTL_ADLC_KD") == null ? "" : o.Element("v4").Element("TXT_SGRTTL_ADLC_KD").Value,
                                                       SigortaEttirenIlKodu = o.Element("v4")?.Element("TXT_SGRTTL_ADL_KD") == null ? "" : o.Element("v4").Element("TXT_SGRTTL_ADL_KD").Value,
                                                       SigortaEttirenPasaportNo = o.Element("v4")?.Element("SG_PSPRT_NO")?.Value,
                                                       SigortaliTC = o.Element("SLKMLK_NO")?.Value ?? string.Empty,
                                                       SigortaliVergiNo = o.Element("SLSGRTT_VKNO")?.Value ?? string.Empty,
                                                       SigortaliAdi = o.Element("SLADI") == null ? "" : o.Element("SLADI").Value,
                                                       SigortaliSoyadi = o.Element("SLSOYADI") == null ? "" : o.Element("SLSOYADI").Value,
                                                       SigortaliDogumTarihi = o.Element("SLTD_TRH") != null ? o.Element("SLTD_TRH").Value : "",
                                                       SigortaliEPosta = o.Element("EPSTA_ADR")?.Value,
                                                       SigortaliIlceAdi = o.Element("SLADRILCE_ADI") != null ? o.Element("SLADRILCE_ADI").Value : "",
                                                       SigortaliIlAdi = o.Element("SLADRIL_ADI") != null ? o.Element("SLADRIL_ADI").Value : "",
                                                       SigortaliPasaportNo = o.Element("SLPSPRT_NO")?.Value,
                                                       NetPrim = o.Element("NET_PRM")?.Value,
                                                       BrutPrim = o.Element("GRS_PRM")?.Value,
                                                       Komisyon = o.Element("KMYN_TTR")?.Value,
                                                       EkPrim = o.Element("TLLocalCommission")?.Value,
                                                       Kur = o.Element("Exchangerate") == null ? 0f : float.Parse(o.Element("Exchangerate").Value, CultureInfo.InvariantCulture),
                                                       DovizTipi = o.Element("SLHSPLBTND_DVZTP")?.Value,
                                                       AracMarkasi = o.Element("TNZ_TTR_KD") != null ? o.Element("TNZ_TTR_KD").Value : o.Element("MRK_TNM")?.Value,
                                                       AracKodu = o.Element("IMAJ_MRKT_KD") != null ? o.Element("IMAJ_MRKT_KD").Value : o.Element("aracKodu")?.Value,
                                                       AracModelYili = o.Element("MDL_YL")?.Value,
                                                       AracMarkaTipi = o.Element("aracMarkaTipi") != null ? o.Element("aracMarkaTipi").Value : o.Element("TPCLS_KD")?.Value,
                                                       AracSasiNo = o.Element("SSS_NMRS")?.Value,
                                                       AracMotorNo = o.Element("MTR_NMRS")?.Value,
                                                       AracKullanimTarzi = o.Element("KLNM_TRZ_KD")?.Value,
                                                       tescilKod = o.Element("ARCTSCLIL_ADL_KD")?.Value,
                                                       tescilNo = o.Element("ARCTSCLIL_NMRS")?.Value,
                                                       DaskPoliceNo = o.Element("DaskPoliceNo")?.Value,
                                                       ToplatKat = o.Element("ToplatKat")?.Value,
                                                       KKullanimSekli = o.Element("KKullanimSekli")?.Value,
                                                       YuzOlcumu = o.Element("YuzOlcumu")?.Value,
                                                       YapiTarzi = o.Element("YapiTarzi")?.Value,
                                                       Pafta = o.Element("Pafta")?.Value,
                                                       Parsel = o.Element("Parsel")?.Value,
                                                       SayfaNo = o.Element("SayfaNo")?.Value,
                                                       Ada = o.Element("Ada")?.Value,
                                                       SigortaEttirenAdresNo = o.Element("SigortaEttirenAdresNo")?.Value,
                                                       RizikoAdres = o.Element("RizikoAdres")?.Value,
                                                       BinaAdi = o.Element("RizikoAdresiDevamBinaAdi")?.Value ?? string.Empty,
                                                       SokakAdi = o.Element("RizikoAdresiDevamSokakAdi")?.Value ?? string.Empty,
                                                       CaddeAdi = o.Element("RizikoAdresiDevamCaddeAdi")?.Value ?? string.Empty,
                                                       RizikoIlce = o.Element("RizikoIlceAdi")?.Value ?? string.Empty,
                                                       RizikoIl = o.Element("RizikoIlAdi")?.Value ?? string.Empty,
                                                       RizikoIlceKodu = o.Element("RizikoIlceKodu")?.Value,
                                                       RizikoIlKodu = o.Element("RizikoIlKodu")?.Value,
                                                       KoyAdi = o.Element("RizikoAdresiDevamKoyAdi")?.Value ?? string.Empty,
                                                       MahalleAdi = o.Element("RizikoAdresiDevamMahalleAdi")?.Value ?? string.Empty
                                                   },
                                KrediKartiTaksitleri = SourceList.Element("DKRESULTLIST") == null ? null : from d in SourceList.Descendants("DKRESULTLIST")
                                                       select new
                                                       {
                                                           // Card installments come from every child of every
                                                           // DKRESULTLIST descendant, with the same fields as
                                                           // in the file format.
                                                           Taksitler = from kk2 in d.Elements()
                                                                       select new
                                                                       {
                                                                           Tarih = kk2.Element("VadeTarihi")?.Value,
                                                                           Tutar = kk2.Element("VadeTeferruatBorcTutari")?.Value,
                                                                           KKNo = kk2.Element("KKFisNo")?.Value,
                                                                           KKAdi = kk2.Element("KKAdi")?.Value,
                                                                           KKSK = kk2.Element("KKSK")?.Value,
                                                                           UcretTipi = kk2.Element("UCRET_TIP")?.Value
                                                                       }
                                                       },
                                Taksitler = from d in SourceList.Descendants("TAKSITLER")
                                            select new
                                            {
                                                Liste = from kk2 in d.Elements()
                                                        select new
                                                        {
                                                            Tarih = kk2.Element("VD_TRH")?.Value,
                                                            Tutar = kk2.Element("BRT_PRM")?.Value
                                                        }
                                            }
                            });

                            // Each v1 in the detail response yields one surrogate. As in xmlOku,
                            // several SIGORTALI entries overwrite the same object, and the last ck
                            // decides whether it is kept.
                            foreach (var i in pol)
                            {
                                ServicePolice.PoliceSurrogate pole = new ServicePolice.PoliceSurrogate();

                                // Any exception for this record, from dates, ZeyilNo or elsewhere,
                                // drops only this record and moves to the next.
                                try
                                {
                                    bool ck = false;

                                    foreach (var p in i.PoliceYenilemeNo)
                                    {
                                        // The same endorsement normalisation as in xmlOku: "003"
                                        // becomes "3", and empty becomes "0".
                                        pole.ZeyilNo = p.ZeyilNo == string.Empty ? "0" : int.Parse(p.ZeyilNo).ToString();
                                        pole.YenilemeNo = p.YenilemeNo == string.Empty ? "0" : p.YenilemeNo;

                                        ck = kontrol.Where(k => k.TCVergiNo == p.SigortaliTC && (k.ZeylNo == pole.ZeyilNo || k.ZeylNo == "0")).Count() > 0;

                                        // The same keep rule, match result equal to isKosullu,
                                        // checked against the raw SLKMLK_NO.
                                        if ((ck == false && isKosullu == false) || (ck == true && isKosullu == true))
                                        {
                                            pole.PoliceNo = p.PoliceNo;
                                            pole.TanzimTarihi = DateTime.Parse(p.TanzimTarihi);
                                            pole.BaslangicTarihi = DateTime.Parse(p.BaslangicTarihi);
                                            pole.BitisTarihi = DateTime.Parse(p.BitisTarihi);
                                            pole.UrunKodu = p.UrunKodu == null ? "0" : p.UrunKodu;
                                            pole.ZeyilKodu = p.ZeyilKodu;
                                            pole.ZeyilAdi = p.ZeyilAdi;
                                            pole.SirketAdi = "Allianz";
                                            pole.SirketKodu = "ALZ";
                                            pole.AcenteNo = p.AcenteNo;
                                            pole.SirketID = SirketSifre;
                                            pole.KayitTarihi = DateTime.Parse(p.TanzimTarihi);
                                            // Here the cancellation marker is the "v3" element;
                                            // when it is missing, the record counts as active.
                                            pole.isAktif = p.Iptal == string.Empty;
                                            pole.SigortaEttirenAdi = p.SigortaEttirenAdi;
                                            pole.SigortaEttirenSoyadi = p.SigortaEttirenSoyadi;
                                            pole.SigortaEttirenIlAdi = p.SigortaEttirenIlAdi;
                                            pole.SigortaEttirenIlceAdi = p.SigortaEttirenIlceAdi;
                                            pole.SigortaEttirenIlceKodu = p.SigortaEttirenIlceKodu;
                                            pole.SigortaEttirenIlKodu = p.SigortaEttirenIlKodu;

                                            // The policyholder identity falls back to the passport
                                            // only when both TC and VKN are empty. If the passport
                                            // is also empty, SigortaEttirenTCVergi and
                                            // SEKimlikTipi stay unset.
                                            if (string.IsNullOrEmpty(p.SigortaEttirenTC) == true && string.IsNullOrEmpty(p.SigortaEttirenVergiNo) == true)
                                            {
                                                if (!string.IsNullOrEmpty(p.SigortaEttirenPasaportNo))
                                                {
                                                    pole.SigortaEttirenTCVergi = p.SigortaEttirenPasaportNo;
                                                    pole.PasaportNo = p.SigortaEttirenPasaportNo;
                                                    pole.SEKimlikTipi = 3;
                                                }
                                            }
                                            else
                                            {
                                                pole.SigortaEttirenisTC = p.SigortaEttirenTC.Length == 11;
                                                if (pole.SigortaEttirenisTC == true)
                                                {
                                                    pole.SigortaEttirenTCVergi = p.SigortaEttirenTC;
                                                }
                                                else
                                                {
                                                    pole.SigortaEttirenTCVergi = p.SigortaEttirenVergiNo;
                                                }

                                                // The kind is 0 for an 11-character value and 1
                                                // otherwise. Example: TC "" with VKN "1234567890"
                                                // gives SigortaEttirenTCVergi "1234567890" and
                                                // SEKimlikTipi 1.
                                                pole.SEKimlikTipi = pole.SigortaEttirenTCVergi.Length == 11 ? 0 : 1;

                                            }

                                            pole.SigortaliAdi = p.SigortaliAdi;
                                            pole.SigortaliDogumTarihi = p.SigortaliDogumTarihi;
                                            pole.SigortaliEPosta = p.SigortaliEPosta;
                                            pole.SigortaliIlAdi = p.SigortaliIlAdi;
                                            pole.SigortaliIlceAdi = p.SigortaliIlceAdi;
                                            pole.SigortaliSoyadi = p.SigortaliSoyadi;
                                            pole.SigortaliUnvan = p.SigortaliAdi + " " + p.SigortaliSoyadi;

                                            // The insured identity follows the same passport
                                            // fallback. When both parties have passports,
                                            // PasaportNo ends up holding the insured's, since this
                                            // assignment comes later.
                                            if (string.IsNullOrEmpty(p.SigortaliTC) == true && string.IsNullOrEmpty(p.SigortaliVergiNo) == true)
                                            {
                                                if (!string.IsNullOrEmpty(p.SigortaliPasaportNo))
                                                {
                                                    pole.TCVergiNo = p.SigortaliPasaportNo;
                                                    pole.PasaportNo = p.SigortaliPasaportNo;
                                                    pole.SKimlikTipi = 3;
                                                }
                                            }
                                            else
                                            {
                                                pole.TCVergiNo = p.SigortaliTC;
                                                pole.isTC = p.SigortaliTC.Length == 11;
                                                // SKimlikTipi is derived from SigortaliTC before the
                                                // VKN swap below, so an empty TC with a VKN gives
                                                // kind 1. Unlike xmlOku, there is no SG_KMLK_NO
                                                // override in this path.
                                                pole.SKimlikTipi = pole.TCVergiNo.Length == 11 ? 0 : 1;

                                                if (pole.isTC == true)
                                                {
                                                    pole.TCVergiNo = p.SigortaliTC;
                                                }
                                                else
                                                {
                                                    pole.TCVergiNo = p.SigortaliVergiNo;
                                                }
                                            }

                                            pole.Ay = pole.TanzimTarihi.Month;
                                            pole.Yil = pole.TanzimTarihi.Year;

                                            pole.SanalPos = SanalPos;

                                            // The same sign rules as xmlOku: inactive endorsements
                                            // outside the exclusion set are negated, then the sign
                                            // is forced to match the active flag.
                                            if (pole.isAktif == false && pole.ZeyilNo != "0" && (pole.ZeyilKodu != "301" && pole.ZeyilKodu != "32" && pole.ZeyilKodu != "54" && pole.ZeyilKodu != "35" && pole.ZeyilKodu != "55" && pole.ZeyilKodu != "48" && pole.ZeyilKodu != string.Empty))
                                            {
                                                pole.NetPrim = (decimal)tutarCevir(p.NetPrim) * -1;
                                                pole.BrutPrim = (decimal)tutarCevir(p.BrutPrim) * -1;
                                                pole.Komisyon = (decimal)tutarCevir(p.Komisyon) * -1;
                                                if (p.EkPrim != null)
                                                {
                                                    pole.BrutPrim += (decimal)(tutarCevir(p.EkPrim) * -1);
                                                }
                                            }
                                            else
                                            {
                                                pole.NetPrim = (decimal)tutarCevir(p.NetPrim);
                                                pole.Komisyon = (decimal)tutarCevir(p.Komisyon);
                                                pole.BrutPrim = (decimal)tutarCevir(p.BrutPrim);
                                                if (p.EkPrim != null)
                                                {
                                                    pole.BrutPrim += (decimal)tutarCevir(p.EkPrim);
                                                }
                                            }

                                            if (pole.ZeyilNo != "0" && ((pole.isAktif == true && pole.NetPrim < 0) || (pole.isAktif == false && pole.NetPrim > 0)))
                                            {
                                                pole.NetPrim *= -1;
                                                pole.BrutPrim *= -1;
                                                pole.Komisyon *= -1;
                                            }

                                            pole.DKomisyon = 0;
                                            if (p.DovizTipi == "45")
                                            {
                                                pole.DovizTipi = "TL";
                                            }
                                            else if (p.DovizTipi == "17")
                                            {
                                                pole.DovizTipi = "USD";
                                            }
                                            else
                                            {
                                                pole.DovizTipi = p.DovizTipi;
                                            }
                                            pole.Kur = p.Kur;

                                            try
                                            {
                                                if (pole.Kur == 0)
                                                {
                                                    pole.Kur = 1;
                                                }
                                                if (pole.DovizTipi == "TL")
                                                {
                                                    pole.NetPrimTL = pole.NetPrim;
                                                    pole.BrutPrimTL = pole.BrutPrim;
                                                    pole.KomisyonTL = pole.Komisyon;
                                                    pole.GiderVergisiTL = pole.GiderVergisi;
                                                    pole.YSVTL = pole.YSV;
                                                    pole.TrafikGelistirmeFonuTL = pole.TrafikGelistirmeFonu;
                                                    pole.GuvenceHesapPayiTL = pole.GuvenceHesapPayi;
                                                }
                                                else
                                                {
                                                    pole.NetPrimTL = Math.Round(Convert.ToDecimal((float)pole.NetPrim * pole.Kur), 2);
                                                    pole.BrutPrimTL = Math.Round(Convert.ToDecimal((float)pole.BrutPrim * pole.Kur), 2);
                                                    pole.KomisyonTL = Math.Round(Convert.ToDecimal((float)pole.Komisyon * pole.Kur), 2);
                                                    pole.GiderVergisiTL = Math.Round(Convert.ToDecimal((float)pole.GiderVergisi * pole.Kur), 2);
                                                    pole.YSVTL = Math.Round(Convert.ToDecimal((float)pole.YSV * pole.Kur), 2);
                                                    pole.TrafikGelistirmeFonuTL = Math.Round(Convert.ToDecimal((float)pole.TrafikGelistirmeFonu * pole.Kur), 2);
                                                    pole.GuvenceHesapPayiTL = Math.Round(Convert.ToDecimal((float)pole.GuvenceHesapPayi * pole.Kur), 2);
                                                    // In this path every USD record has its main amounts
                                                    // replaced by the rounded TL values and is
                                                    // relabelled TL with Kur 1. Example: 100 USD at 32.5
                                                    // becomes NetPrim 3250.00 TL. Other foreign codes
                                                    // keep their original amounts.
                                                    if (pole.DovizTipi == "USD")
                                                    {
                                                        pole.NetPrim = pole.NetPrimTL;
                                                        pole.BrutPrim = pole.BrutPrimTL;
                                                        pole.Komisyon = pole.KomisyonTL;
                                                        pole.Kur = 1;
                                                        pole.DovizTipi = "TL";
                                                    }
                                                }
                                            }
                                            catch (Exception)
                                            {

                                            }

                                            try
                                            {
                                                // The ONCAYANORJ_* values are preferred, and the
                                                // ONC_AYN_* values are used when those elements are
                                                // missing.
                                                pole.OncekiAcenteKodu = p.OncekiAcenteKodu == null ? p.OncekiAyniAcenteKodu : p.OncekiAcenteKodu;
                                                pole.OncekiPoliceNo = p.OncekiPoliceNo;
                                                pole.OncekiSirketKodu = p.OncekiSirketKodu;
                                                pole.OncekiYenilemeNo = p.OncekiYenilemeNo == null ? p.OncekiAyniYenilemeNo : p.OncekiYenilemeNo;
                                            }
                                            catch
                                            {
                                            }

                                            // Same plate normalisation as xmlOku: strip one
                                            // leading "0", then pad a single-digit province part
                                            // back to two digits.
                                            pole.Plaka = p.Plaka == null | p.Plaka == string.Empty ? string.Empty : p.Plaka.Substring(0, 1) == "0" ? p.Plaka.Substring(1) : p.Plaka;
                                            pole.AracMarkasi = p.AracMarkasi;
                                            pole.AracMarkaTipi = p.AracMarkaTipi;
                                            pole.AracKodu = p.AracKodu;
                                            pole.AracModelYili = p.AracModelYili;
                                            pole.AracMotorNo = p.AracMotorNo;
                                            pole.AracSasiNo = p.AracSasiNo;

                                            // Registration code, registration number and usage
                                            // type are mapped only in this remote path.
                                            pole.tescilKod = p.tescilKod;
                                            pole.tescilNo = p.tescilNo;
                                            pole.AracKullanimTarzi = p.AracKullanimTarzi;



                                            if (!string.IsNullOrEmpty(pole.Plaka))
                                            {
                                                try
                                                {
                                                    string plakakod = string.Empty;
                                                    string ilkIkiplaka = pole.Plaka.Substring(0, 2);
                                                    foreach (char c in ilkIkiplaka)
                                                    {
                                                        if (char.IsDigit(c))
                                                        {
                                                            plakakod += c;
                                                        }
                                                    }

                                                    if (plakakod.Length == 1)
                                                    {
                                                        pole.Plaka = "0" + pole.Plaka;
                                                    }
                                                    else if (plakakod.Length == 3)
                                                    {
                                                        pole.Plaka = pole.Plaka.Substring(1);
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }

                                            try
                                            {
                                                pole.YapiTarzi = p.YapiTarzi;
                                                pole.ToplatKat = p.ToplatKat;
                                                pole.KKullanimSekli = p.KKullanimSekli;
                                                pole.Pafta = p.Pafta;
                                                pole.DaskPoliceNo = p.DaskPoliceNo;
                                                pole.SigortaEttirenAdresNo = p.SigortaEttirenAdresNo;
                                                pole.SayfaNo = p.SayfaNo;
                                                pole.Parsel = p.Parsel;
                                                pole.Ada = p.Ada;
                                                pole.YuzOlcumu = int.Parse(p.YuzOlcumu);
                                            }
                                            catch
                                            { }



                                            try
                                            {
                                                pole.RizikoAdres = p.RizikoAdres;

                                                if (p.BinaAdi != string.Empty)
                                                {
                                                    pole.RizikoAdres += " " + p.BinaAdi;
                                                }

                                                if (p.CaddeAdi != string.Empty)
                                                {
                                                    pole.RizikoAdres += " " + p.CaddeAdi;
                                                }

                                                if (p.KoyAdi != string.Empty)
                                                {
                                                    pole.RizikoAdres += " " + p.KoyAdi;
                                                }

                                                if (p.MahalleAdi != string.Empty)
                                                {
                                                    pole.RizikoAdres += " " + p.MahalleAdi;
                                                }

                                                if (p.SokakAdi != string.Empty)
                                                {
                                                    pole.RizikoAdres += " " + p.SokakAdi;
                                                }

                                                if (p.RizikoIlce != string.Empty)
                                                {
                                                    pole.RizikoAdres += " " + p.RizikoIlce;
                                                }

                                                if (p.RizikoIl != string.Empty)
                                                {
                                                    pole.RizikoAdres += "-" + p.RizikoIl;
                                                }

                                                pole.RizikoIl = p.RizikoIl;
                                                pole.RizikoIlce = p.RizikoIlce;
                                                pole.RizikoIlceKodu = p.RizikoIlceKodu;
                                                pole.RizikoIlKodu = p.RizikoIlKodu;
                                            }
                                            catch
                                            { }
                                        }
                                        else
                                        {
                                            // The rejected entry is only counted here; its fields
                                            // are not mapped.
                                            IsKayitli = IsKayitli + 1;
                                        }

                                        // Progress moves once per SIGORTALI entry, whether it was
                                        // kept or not.
                                        barDurum.Durum += 1;
                                    }

                                    if ((ck == false && isKosullu == false) || (ck == true && isKosullu == true))
                                    {
                                        try
                                        {
                                            Branslar.Brans bns = Branslar.branslar.Find(c => c.PoliceBransKodu == pole.UrunKodu);
                                            if (bns != null)
                                            {
                                                pole.Brans = bns.BransAdi;
                                                pole.BransNo = bns.BransNo;
                                            }
                                            else
                                            {
                                                pole.BransNo = 19;
                                            }
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            // Unlike xmlOku, an empty code becomes "0", and any
                                            // other non-null code is replaced by zeyil[0] from
                                            // ZeyilTipi.Zeyil, or "1" when that is null. isAktif
                                            // is not changed here.
                                            if (pole.ZeyilKodu == string.Empty)
                                            {
                                                pole.ZeyilKodu = "0";
                                            }
                                            if (pole.ZeyilKodu != "0" && pole.ZeyilKodu != null)
                                            {
                                                string[] zeyil = ZeyilTipi.Zeyil(pole.ZeyilKodu, "ALZ");
                                                pole.ZeyilKodu = zeyil[0] == null ? "1" : zeyil[0].ToString();
                                            }
                                        }
                                        catch
                                        {
                                        }

                                        pole.Taksit = new List<ServicePolice.TaksitlerSurregate>();

                                        int taksitNo = 1;

                                        // The same installment rules as xmlOku: card installments
                                        // win when a DKRESULTLIST child exists, signs follow
                                        // BrutPrim, and a UcretTipi "2" marks SanalPos from that
                                        // point on.
                                        if (i.KrediKartiTaksitleri != null)
                                        {
                                            foreach (var kt in i.KrediKartiTaksitleri)
                                            {
                                                foreach (var tk in kt.Taksitler)
                                                {
                                                    if (pole.SanalPos == false)
                                                    {
                                                        pole.SanalPos = tk.UcretTipi == "2";
                                                    }

                                                    ServicePolice.TaksitlerSurregate tks = new ServicePolice.TaksitlerSurregate();
                                                    tks.TaksitNo = taksitNo;
                                                    tks.Tarih = Convert.ToDateTime(tk.Tarih);
                                                    tks.Tutar = (decimal)tutarCevir(tk.Tutar);

                                                    if (pole.BrutPrim < 0 && tks.Tutar > 0)
                                                    {
                                                        tks.Tutar *= -1;
                                                    }

                                                    tks.OdenenTutar = 0;
                                                    tks.AlinanTutar = 0;
                                                    tks.SanalPos = pole.SanalPos;
                                                    tks.isPolice = false;
                                                    tks.isSirket = true;
                                                    tks.KKAdi = tk.KKAdi;
                                                    tks.KKNo = tk.KKNo;
                                                    tks.KKSK = tk.KKSK;

                                                    pole.Taksit.Add(tks);
                                                    taksitNo++;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            foreach (var tl in i.Taksitler)
                                            {
                                                foreach (var tk in tl.Liste)
                                                {
                                                    ServicePolice.TaksitlerSurregate tks = new ServicePolice.TaksitlerSurregate();
                                                    tks.TaksitNo = taksitNo;
                                                    tks.Tarih = Convert.ToDateTime(tk.Tarih);
                                                    tks.Tutar = (decimal)tutarCevir(tk.Tutar);

                                                    if (pole.BrutPrim < 0 && tks.Tutar > 0)
                                                    {
                                                        tks.Tutar *= -1;
                                                    }

                                                    tks.OdenenTutar = 0;
                                                    tks.AlinanTutar = 0;
                                                    tks.SanalPos = pole.SanalPos;
                                                    tks.isPolice = false;
                                                    tks.isSirket = true;

                                                    pole.Taksit.Add(tks);
                                                    taksitNo++;
                                                }
                                            }
                                        }

                                        // The first installment absorbs any gap to BrutPrim. For
                                        // example, three installments of 33.33 against 100 make
                                        // the first one 33.34.
                                        if (pole.Taksit.Sum(c => c.Tutar) != pole.BrutPrim && pole.Taksit.Count > 0)
                                        {
                                            pole.Taksit.First().Tutar += (pole.BrutPrim - pole.Taksit.Sum(c => c.Tutar));
                                        }

                                        pole.isPolice = false;
                                        // Set only in this path, from the class-level flag.
                                        pole.DisAcente = this.isDisAcente;

                                        policeListesi.Add(pole);

                                        IsTransfer = IsTransfer + 1;
                                        barDurum.Durum += 1;
                                    }
                                }
                                catch
                                {
                                    // The failed record is not added, and only this counter
                                    // records it; no log entry is written for it.
                                    IsHatali = IsHatali + 1;
                                    barDurum.Durum += 1;
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // A failed detail request or unparseable detail body is logged with
                            // the tag "Hata", and the loop continues with the next key.
                            log = Durum.Log(5);
                            barDurum.Durum += 1;
                            logEkle(log, "Hata");
                        }
                    }
                }
            }
            catch (Exception)
            {
                // A failed list request or unparseable list body ends this window without records.
                // When windowing, TransferAl still continues with the next window.
                log = Durum.Log(5);
                barDurum.Durum += 1;
                logEkle(log, "Hata");
            }
        }
    }
}
