/*
 * Pulls insurance policy records from an insurer's agent web services and portal pages, turns each
 * record into a PoliceSurrogate, and hands the collected list to a PoliceService client for
 * storage in a pool. transfer queries an XML service one day at a time. xmlOku reads a local file
 * with the same policy layout. saglikTransferiAl walks the health section of the portal, downloads
 * a report and parses it with saglikXmlOku. All three append to the shared aktarilanPoliceler
 * list, advance the IsOkunan, IsTransfer, IsKayitli, IsHatali and barDurum counters, and call
 * servisHavuzEkle when anything was collected; that call's asynchronous completion updates
 * IsKaydedilen later. pdf and MusteriSorgu run the same three-step portal login, and MusteriSorgu
 * follows it with a customer lookup. The helpers share the kukiler cookie list and the view-state
 * fields, so they must run in their listed order on one instance after the caller has set the
 * public endpoint, credential and proxy fields.
 */
using HtmlAgilityPack;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml.Linq;
using BeltaVik;
using TransferLibrary.ServicePolice;
using tbar;

namespace TransferLibrary
{
    /// <summary>
    /// Holds one transfer session: configuration fields the caller sets, counters the caller reads
    /// back after a run, and cookie and form-state fields carried from one portal request to the
    /// next. Nothing here resets that state between runs, so the collected policy list and the
    /// counters keep growing across calls on the same instance.
    /// </summary>
    public class tMapfre
    {
        /// <summary>
        /// Endpoint passed to every PoliceServiceClient created in servisHavuzEkle and Log, so it
        /// must be set before any method that logs or uploads.
        /// </summary>
        public EndpointAddress epPolice;
        /// <summary>
        /// Copied into SirketID of every policy built by transfer, xmlOku and saglikXmlOku.
        /// </summary>
        public int SirketSifre;

        /// <summary>
        /// Does no setup; callers configure the instance through its public fields after
        /// construction.
        /// </summary>
        public tMapfre()
        {

        }

        /// <summary>
        /// Posts a parameter-query request with the company user code and password and stores the
        /// returned parameter value in the private token field. Every exception is swallowed, so a
        /// network or parse failure leaves token unchanged and gives no sign to the caller; only an
        /// explicit PIN rejection is reported, through log and barDurum.
        /// </summary>
        public void TransferToken(PoliceSirketlerSurragate sirket)
        {
            try
            {
                // These assignments are process-wide: they apply to every HttpWebRequest in the
                // application domain, not only to this one. The callback accepts a server
                // certificate only when the platform reported no SSL policy errors.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                ServicePointManager.ServerCertificateValidationCallback = (sender, cert, chain, error) => { return error == SslPolicyErrors.None; };

                // Strips a fixed suffix from the user name before it goes into the XML. The result
                // is written back into the caller's sirket object, so the caller sees the
                // shortened name afterwards, and a later call finds nothing left to strip.
                sirket.Kullanici = sirket.Kullanici.Replace(".ANAMERKEZ", string.Empty);
                // Request template; the two ##...## placeholders are filled below with the user
                // code and the password by plain string replacement.
                var login_data = @"<?xml version=""1.0"" encoding=""ISO-8859-9"" ?>
<EKSTRA-PARAMETRE-SORGULAMA>
<KULLANICI-BILGILERI>
<KULLANICI-KODU>##kullanicikodu##</KULLANICI-KODU>
<KULLANICI-SIFRE>##kullanicisifre##</KULLANICI-SIFRE>
<GRUP-KODU>1</GRUP-KODU>
</KULLANICI-BILGILERI>
<SORGULAMA-ALANLARI>
<PAR-KOD>TKN</PAR-KOD>
</SORGULAMA-ALANLARI>
</EKSTRA-PARAMETRE-SORGULAMA>";

                login_data = login_data.Replace(@"##kullanicikodu##", sirket.Kullanici);
                login_data = login_data.Replace(@"##kullanicisifre##", sirket.Sifre);

                string s;
                // The body is encoded to UTF-8 bytes, and ContentLength is taken from this byte
                // count rather than from the string length, so multi-byte characters are counted
                // correctly.
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(login_data);
                HttpWebRequest req2 = (HttpWebRequest)WebRequest.Create(@"https://prod.acentemapfre.com/ws/poliinq.asmx/RetrieveXML");
                // Redirects are not followed, so a redirect reply is read as the response body
                // instead of being chased to another page.
                req2.AllowAutoRedirect = false;
                req2.Method = "POST";
                req2.ContentLength = bytes.Length;
                req2.ContentType = "application/x-www-form-urlencoded";
                req2.Host = "prod.acentemapfre.com";
                req2.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/537.11 (KHTML, like Gecko) Chrome/23.0.1271.97 Safari/537.11";
                req2.Headers.Add("Cache-Control: no-cache");
                req2.Accept = "*/*";

                // The body must be written and the stream closed before GetResponse is called; the
                // request is sent only once the stream is complete.
                System.IO.Stream str2 = req2.GetRequestStream();
                str2.Write(bytes, 0, bytes.Length);
                str2.Close();

                WebResponse res2 = req2.GetResponse();

                // The reply is decoded as Windows-1254 so that Turkish characters in the returned
                // XML come through intact.
                s = new System.IO.StreamReader(res2.GetResponseStream(), System.Text.Encoding.GetEncoding("Windows-1254")).ReadToEnd();

                // A reply containing the text invalid PIN is treated as a credential failure:
                // status 3 goes to log, progress advances, and no token is stored. A reply with
                // neither marker leaves token as it was.
                if (s.IndexOf("invalid PIN") > -1)
                {
                    log = Durum.Log(3);
                    barDurum.Durum++;
                }
                else if (s.IndexOf("<PAR-VALUE>") > -1)
                {
                    // The +11 skips the opening tag, which is eleven characters long, so start
                    // points at the first character of the value. Example: for
                    // <PAR-VALUE>abc</PAR-VALUE> at offset 0, start is 11, end is 14 and token
                    // becomes abc. Only the first PAR-VALUE element in the reply is read.
                    int start = s.IndexOf("<PAR-VALUE>") + 11;
                    int end = s.IndexOf("</PAR-VALUE>", start);
                    token = s.Substring(start, end - start);
                }

            }
            catch (Exception)
            {
            }
        }

        public List<PoliceSurrogate> police = new List<PoliceSurrogate>();
        /// <summary>
        /// Accumulates every policy built by the reading methods; they return it and send it to the
        /// pool service. It is never cleared, so a second run on the same instance returns and
        /// uploads the earlier policies again, and saglikXmlOku searches it to attach extra insured
        /// persons to policies it already built.
        /// </summary>
        List<PoliceSurrogate> aktarilanPoliceler = new List<PoliceSurrogate>();

        /// <summary>
        /// Already-stored policies used for duplicate checks. transfer uses its own parameter of
        /// the same name instead of this field, xmlOku reads this field, and saglikTransferiAl
        /// overwrites it with its argument.
        /// </summary>
        public List<HavuzKontrol> KontrolList = new List<HavuzKontrol>();
        /// <summary>
        /// Stop flag raised on login, lookup or query errors. MusteriSorgu returns its negation.
        /// transfer sets it on a rejected query but keeps looping over the remaining days.
        /// </summary>
        public bool dur;
        /// <summary>
        /// Copied to each policy's SanalPos; TahsilatSekli then becomes 1 when it is true and 0
        /// when it is false.
        /// </summary>
        public bool SanalPos;
        /// <summary>
        /// When true, or when the global Degiskenler.isProxySifreKullan is set, every portal
        /// request goes through a WebProxy built from the proxy field. Credentials are added only
        /// in the second case.
        /// </summary>
        public bool isProxy;
        public int Limit;
        /// <summary>
        /// Length of the transfer range. transfer reads it instead of bittarih to decide how many
        /// days to query.
        /// </summary>
        public TimeSpan Fark;
        /// <summary>
        /// Inverts the duplicate filter in transfer: when false, only policies absent from the
        /// control list are processed; when true, only policies already present in it are
        /// processed.
        /// </summary>
        public bool isKosullu;
        /// <summary>
        /// Decides MusteriTipKodu in MusteriSorgu: A when true, K when false.
        /// </summary>
        public bool TCNoMu;
        /// <summary>
        /// Run counters. IsOkunan counts parsed top-level records, IsTransfer counts records turned
        /// into policies, and IsKaydedilen counts records the pool service reports as stored. This
        /// class never resets them.
        /// </summary>
        public int IsOkunan, IsTransfer, IsKaydedilen;
        public int PerID;
        /// <summary>
        /// Incremented when the duplicate filter skips a record in transfer or xmlOku; saglikXmlOku
        /// only advances barDurum in that case.
        /// </summary>
        public int IsKayitli;
        /// <summary>
        /// Incremented when an exception escapes one record. In transfer and xmlOku that record is
        /// a single policy element; in saglikXmlOku it is a whole RAPOR element with all of its
        /// policies.
        /// </summary>
        public int IsHatali;
        /// <summary>
        /// Copied to DisAcente of every produced policy.
        /// </summary>
        public bool isDisAcente;
        /// <summary>
        /// Progress counter advanced at many points. The number of increments per run depends on
        /// the record count and on the branches taken, so it counts steps rather than measuring a
        /// fraction of the work done.
        /// </summary>
        public tbar.BarDurum barDurum = new tbar.BarDurum();
        /// <summary>
        /// Queries the policy-list service once per day starting at bastarih and parses each XML
        /// reply into nested anonymous records. It filters them against the KontrolList parameter
        /// and maps each kept record into a PoliceSurrogate: premiums and their TL values, insured
        /// person, risk location, vehicle or dwelling details, installments, endorsement code and
        /// branch. The collected list is sent to the pool service and returned. An exception inside
        /// one policy element only counts that element in IsHatali. An exception outside it, such
        /// as a failed request or unparsable XML, ends the whole day loop and logs status 5.
        /// </summary>
        public List<PoliceSurrogate> transfer(PoliceSirketlerSurragate sirket, DateTime bastarih, DateTime bittarih, List<HavuzKontrol> KontrolList)
        {
            log = Durum.Log(0);
            barDurum.Durum++;

            Log("POLICE TRANSFERİ", string.Empty);

            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            ServicePointManager.ServerCertificateValidationCallback = (sender, cert, chain, error) => { return error == SslPolicyErrors.None; };
            // Adds a second, identical validation delegate to the one assigned above. For a
            // multicast callback the return value of the last delegate is used, so acceptance
            // still depends only on the absence of SSL policy errors.
            ServicePointManager.ServerCertificateValidationCallback += (sender, cert, chain, error) => { return error == SslPolicyErrors.None; };

            try
            {
                // The suffix is stripped into a local copy here, so unlike TransferToken this
                // method leaves the caller's sirket object unchanged.
                var sirketKullanici = sirket.Kullanici.Replace(".ANAMERKEZ", string.Empty);

                // Runs from day 0 to Fark.TotalDays inclusive, with the integer counter compared
                // against the double. A span of 2.0 days queries three days, and a span of 1.5
                // days queries two.
                for (int i = 0; i <= Fark.TotalDays; i++)
                {
                    DateTime GunBas = bastarih.AddDays(i);
                    // The day goes into the query as day-month-year joined by dashes. For example,
                    // day 5 of month 3 becomes 05-03 followed by the four-digit year.
                    string GunBasString = string.Format("{0:dd-MM-yyyy}", GunBas).Replace('.', '/');

                    // The whole request is carried in the query string as one XML element. The
                    // user code and password go into its sibirno and ws_tanim attributes and
                    // bas_tar carries the day; the remaining attributes are fixed or sent empty.
                    HttpWebRequest req7 = (HttpWebRequest)WebRequest.Create(@"https://prod.acentemapfre.com/ws/bsvsserver.asmx/BSServicePRD?queryType=PolicyList&BSVSRequestXMLParameter=<bordro_dokum_talep ws_key=""key"" sibirno=""" + sirketKullanici + @""" ws_tanim=""" + sirket.Sifre + @""" iso_kod=""LIZ"" bas_tar=""" + GunBasString + @""" tarih_tip=""1"" tip_id_no="""" tip_ks_ad="""" tip_ks_unvan="""" tip_ks_tel="""" bolge="""" rehber_no="""" brans="""" DOV_KUR=""TL"" tip_kur_degeri=""""/>");
                    req7.Method = "GET";
                    req7.Accept = "text/html, application/xhtml+xml, */*";
                    req7.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/39.0.2171.95 Safari/537.36";
                    req7.Host = "prod.acentemapfre.com";
                    req7.Headers.Add("Cache-Control: no-cache");

                    // Read as Windows-1254, like the token reply. GetResponse throws on an HTTP
                    // error status; the outer handler catches that and skips every remaining day.
                    string s = new System.IO.StreamReader(req7.GetResponse().GetResponseStream(), System.Text.Encoding.GetEncoding("Windows-1254")).ReadToEnd();

                    // A reply containing Incorrect at index 2 or later marks the query as
                    // rejected. Status 3 is logged and dur is set, but the loop continues with the
                    // next day.
                    if (s.IndexOf("Incorrect") > 1)
                    {
                        log = Durum.Log(3);
                        barDurum.Durum++;
                        dur = true;
                    }
                    else
                    {
                        // Status 6 is set before parsing of the day's reply starts.
                        log = Durum.Log(6);
                        barDurum.Durum++;

                        // Projects each policy element into nested anonymous objects.
                        // XDocument.Parse runs at once, so malformed XML reaches the outer catch.
                        // The projection is deferred: Count below only walks the policy elements,
                        // and the Element(...).Value reads run when each part is enumerated in the
                        // loop. A missing child element therefore throws a NullReferenceException
                        // there and is counted per policy instead of failing the whole day. Every
                        // enumeration rebuilds these objects and calls sayiCevir again.
                        var sigortalilar = XDocument.Parse(s).Descendants("policy").Select(xml => new
                        {
                            Bilgiler = xml.Elements("policy_info").Select(b => new
                            {
                                PoliceNo = b.Element("doc_ref_no").Value,
                                ZeyilNo = b.Element("Endorsment1").Value,
                                ZeyilKodu = b.Element("Endorsment2").Value,
                                ZeyilAdi = b.Element("Endorsment2_explanation").Value,
                                YenilemeNo = b.Element("Endorsment3").Value,
                                AcenteNo = b.Element("dist_ref_no").Value,
                                UrunKodu = b.Element("prod_code").Value,
                                PoliceDurumu = b.Element("p_ins_cust_kind").Value,
                                TanzimTarihi = b.Element("issue_date").Value,
                                BaslangicTarihi = b.Element("start_date").Value,
                                BitisTarihi = b.Element("end_date").Value,
                                ZeyilTanzimTarihi = b.Element("endorsment_issue_date").Value,
                                SigortaEttirenAdi = b.Element("ins_first_name").Value,
                                SigortaEttirenSoyadi = b.Element("ins_last_name_title").Value,
                                SigortaEttirenTCVergi = b.Element("ins_tax_id_no").Value,
                                SigortaEttirenAdresi = b.Element("ins_address").Value,
                                SigortaEttirenisTC = b.Element("ins_cust_kind").Value,
                                NetPrim = sayiCevir(b.Element("net_premium").Value),
                                BrutPrim = sayiCevir(b.Element("gross_premium").Value),
                                Komisyon = sayiCevir(b.Element("comission").Value),
                                GiderVergisi = sayiCevir(b.Element("payable_tax").Value),
                                DovizTipi = b.Element("pol_dov_kur").Value,
                                Kur = sayiCevir(b.Element("pol_dov_kur_deger").Value)
                            }),
                            SigortaEdilenEk = xml.Elements("insured_list").Select(e => new
                            {
                                Kisiler = e.Elements("ins_details_list").Select(k => new
                                {
                                    Liste = k.Elements("ins_details").Select(d => new
                                    {
                                        SigortaliAdi = d.Element("insured_first_name").Value,
                                        SigortaliSoyadi = d.Element("insured_last_name_title").Value,
                                        SigortaliAdres = d.Element("insured_address").Value,
                                        TCVergiNo = d.Element("insured_tax_id_no").Value,
                                        SigortaliIsTC = d.Element("insured_cust_kind").Value
                                    })
                                }),
                                Rizikolar = e.Elements("Riziko_List").Select(r => new
                                {
                                    Liste = r.Elements("Riziko").Select(z => new
                                    {
                                        Kod = z.Element("Riziko_Code").Value,
                                        Deger = z.Element("Riziko_Value").Value,
                                        Aciklama = z.Element("Riziko_Text").Value
                                    })
                                })
                            }),
                            EkBilgiler = xml.Elements("vehicle_list").Select(e => new
                            {
                                Liste = e.Elements("vehicle").Select(v => new
                                {
                                    Kod = v.Element("code").Value,
                                    Deger = v.Element("value").Value,
                                    Aciklama = v.Element("text").Value
                                })
                            }),
                            Taksitler = xml.Elements("taksitler").Select(e => new
                            {
                                Liste = e.Elements("taksit").Select(t => new
                                {
                                    taksitTutar = Convert.ToDecimal(sayiCevir(t.Element("taksit_tutar").Value)),
                                    taksitTarihi = t.Element("taksit_tarihi").Value
                                })
                            })
                        });

                        // IsOkunan counts policy elements, not the policy_info entries inside
                        // them.
                        IsOkunan += sigortalilar.Count();
                        barDurum.Durum++;

                        foreach (var id in sigortalilar)
                        {
                            try
                            {
                                // One PoliceSurrogate per policy element; the policy_info loop
                                // below writes every field of it.
                                var pol = new PoliceSurrogate();

                                foreach (var detay in id.Bilgiler.ToList())
                                {
                                    // A record counts as already stored when the control list
                                    // holds an entry with the same policy, endorsement and renewal
                                    // numbers. All three are compared as strings, so 01 and 1 do
                                    // not match.
                                    bool kayitli = KontrolList.Where(x => x.PoliceNo == detay.PoliceNo && x.ZeyilNo == detay.ZeyilNo && x.YenilemeNo == detay.YenilemeNo).Count() > 0;

                                    // Keeps new records in normal mode and known records in
                                    // conditional mode; the other two combinations only increment
                                    // IsKayitli.
                                    if ((!kayitli && !isKosullu) || (kayitli && isKosullu))
                                    {
                                        // The base policy (endorsement 0) takes its issue date
                                        // from the policy issue date; an endorsement takes it from
                                        // the endorsement issue date. Slashes become dots and the
                                        // result is parsed with the current thread culture.
                                        if (detay.ZeyilNo == "0")
                                            pol.TanzimTarihi = DateTime.Parse(detay.TanzimTarihi.Replace('/', '.'));
                                        else
                                            pol.TanzimTarihi = DateTime.Parse(detay.ZeyilTanzimTarihi.Replace('/', '.'));
                                        pol.BaslangicTarihi = DateTime.Parse(detay.BaslangicTarihi.Replace('/', '.'));
                                        pol.BitisTarihi = DateTime.Parse(detay.BitisTarihi.Replace('/', '.'));

                                        pol.UrunKodu = detay.UrunKodu;
                                        pol.PoliceNo = detay.PoliceNo;
                                        pol.ZeyilNo = detay.ZeyilNo;
                                        pol.YenilemeNo = detay.YenilemeNo;
                                        pol.ZeyilKodu = detay.ZeyilKodu;
                                        pol.ZeyilAdi = detay.ZeyilAdi;
                                        pol.SirketAdi = "MAPFRE SİGORTA";
                                        pol.SirketKodu = "MAPFRE";
                                        pol.AcenteNo = detay.AcenteNo;
                                        // The amounts arrive as doubles from sayiCevir and are
                                        // cast to decimal; an amount that failed to parse has
                                        // already become 0.
                                        pol.NetPrim = (decimal)detay.NetPrim;
                                        pol.BrutPrim = (decimal)detay.BrutPrim;
                                        pol.Komisyon = (decimal)detay.Komisyon;
                                        pol.GiderVergisi = (decimal)detay.GiderVergisi;
                                        // This service supplies no value for these amounts, so
                                        // they are fixed at zero and their TL copies below are
                                        // zero too.
                                        pol.DKomisyon = 0;
                                        pol.SirketID = SirketSifre;
                                        pol.YSV = 0;
                                        pol.TrafikGelistirmeFonu = 0;
                                        pol.GuvenceHesapPayi = 0;
                                        pol.DovizTipi = detay.DovizTipi;
                                        pol.SigortaEttirenAdi = detay.SigortaEttirenAdi;
                                        pol.SigortaEttirenSoyadi = detay.SigortaEttirenSoyadi;
                                        // A tax or ID number shorter than ten characters gets
                                        // exactly one leading zero. A nine-digit 123456789 becomes
                                        // 0123456789, while an eight-digit value gains only one
                                        // zero and stays at nine characters.
                                        if (detay.SigortaEttirenTCVergi.Length < 10)
                                            pol.SigortaEttirenTCVergi = "0" + detay.SigortaEttirenTCVergi;
                                        else
                                            pol.SigortaEttirenTCVergi = detay.SigortaEttirenTCVergi;
                                        // An 11-character identifier gives identity type 0; every
                                        // other length, including a padded ten-character number,
                                        // gives type 1.
                                        pol.SEKimlikTipi = pol.SigortaEttirenTCVergi.Length == 11 ? 0 : 1;
                                        // The customer-kind string 1 maps to true; any other
                                        // value, including an empty one, gives false.
                                        pol.SigortaEttirenisTC = detay.SigortaEttirenisTC == "1" ? true : false;
                                        pol.SigortaEttirenAdresi = detay.SigortaEttirenAdresi;
                                        // The rate is stored as float, so only about seven
                                        // significant digits of it survive.
                                        pol.Kur = (float)detay.Kur;
                                        pol.Ay = pol.TanzimTarihi.Month;
                                        pol.Yil = pol.TanzimTarihi.Year;
                                        // Active only when the status text equals the exact
                                        // literal, including its dotted capital İ characters.
                                        pol.isAktif = (detay.PoliceDurumu == "AKTİF POLİÇE");

                                        try
                                        {
                                            // A missing or zero rate is forced to 1, so a
                                            // foreign-currency policy without a rate keeps its
                                            // amounts instead of converting them to zero.
                                            if (pol.Kur == 0) pol.Kur = 1;

                                            // TL policies copy each amount unchanged. Any other
                                            // currency code, including an empty one, is converted
                                            // through the rate.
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
                                                // Each product is computed in float, converted back
                                                // to decimal and rounded to two places. Example:
                                                // NetPrim 100 at rate 30.5 gives 3050.00.
                                                pol.NetPrimTL = Math.Round(Convert.ToDecimal((float)pol.NetPrim * (float)pol.Kur), 2);
                                                pol.BrutPrimTL = Math.Round(Convert.ToDecimal((float)pol.BrutPrim * (float)pol.Kur), 2);
                                                pol.KomisyonTL = Math.Round(Convert.ToDecimal((float)pol.Komisyon * (float)pol.Kur), 2);
                                                pol.GiderVergisiTL = Math.Round(Convert.ToDecimal((float)pol.GiderVergisi * (float)pol.Kur), 2);
                                                pol.YSVTL = Math.Round(Convert.ToDecimal((float)pol.YSV * (float)pol.Kur), 2);
                                                pol.TrafikGelistirmeFonuTL = Math.Round(Convert.ToDecimal((float)pol.TrafikGelistirmeFonu * (float)pol.Kur), 2);
                                                pol.GuvenceHesapPayiTL = Math.Round(Convert.ToDecimal((float)pol.GuvenceHesapPayi * (float)pol.Kur), 2);
                                            }
                                        }
                                        catch
                                        {
                                        }

                                        // Each listed insured person overwrites the same policy
                                        // fields, so the last person in the reply is the one kept.
                                        foreach (var ara in id.SigortaEdilenEk)
                                        {
                                            foreach (var kisiler in ara.Kisiler)
                                            {
                                                foreach (var sger in kisiler.Liste)
                                                {
                                                    pol.SigortaliAdi = sger.SigortaliAdi;
                                                    pol.SigortaliSoyadi = sger.SigortaliSoyadi;
                                                    pol.SigortaliAdres = sger.SigortaliAdres;

                                                    try
                                                    {
                                                        // A short address is split on spaces, and its first
                                                        // two words become the province and district names.
                                                        // A one-word address throws on adresTemp[1] after
                                                        // the province is already set, and the empty catch
                                                        // absorbs it. An address of 50 or more characters
                                                        // leaves both names unset.
                                                        if (pol.SigortaliAdres.Length < 50)
                                                        {
                                                            var adresTemp = pol.SigortaliAdres.Split(' ');
                                                            pol.SigortaliIlAdi = adresTemp[0];
                                                            pol.SigortaliIlceAdi = adresTemp[1];
                                                        }

                                                    }
                                                    catch
                                                    {
                                                    }

                                                    // Same one-zero padding as for the policyholder
                                                    // number.
                                                    if (sger.TCVergiNo.Length < 10)
                                                        pol.TCVergiNo = "0" + sger.TCVergiNo;
                                                    else
                                                        pol.TCVergiNo = sger.TCVergiNo;
                                                    pol.isTC = (sger.SigortaliIsTC == "1") ? true : false;
                                                    // Identity type comes from the padded length: 11
                                                    // characters give 0, anything else gives 1.
                                                    pol.SKimlikTipi = pol.TCVergiNo.Length == 11 ? 0 : 1;
                                                }
                                            }

                                            foreach (var rizikolar in ara.Rizikolar)
                                            {
                                                foreach (var riziko in rizikolar.Liste)
                                                {
                                                    try
                                                    {
                                                        // Only risk entries with a non-empty value are
                                                        // considered, yet the stored name is taken from the
                                                        // text field; a district entry also needs non-empty
                                                        // text.
                                                        if (riziko.Deger != String.Empty)
                                                        {
                                                            if (riziko.Kod == "RIZIKOIL") pol.RizikoIl = riziko.Aciklama;
                                                            if (riziko.Kod == "RIZIKOILCE" && riziko.Aciklama != String.Empty) pol.RizikoIlce = riziko.Aciklama;
                                                        }

                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                            }
                                        }

                                        // The policyholder's location fields are copied from the
                                        // insured person's. SigortaliIlKodu and SigortaliIlceKodu
                                        // are never assigned in this method, so those two copies
                                        // carry whatever the new object started with.
                                        pol.SigortaEttirenIlKodu = pol.SigortaliIlKodu;
                                        pol.SigortaEttirenIlAdi = pol.SigortaliIlAdi;
                                        pol.SigortaEttirenIlceKodu = pol.SigortaliIlceKodu;
                                        pol.SigortaEttirenIlceAdi = pol.SigortaliIlceAdi;
                                        // The plate is reset to empty so that the padding step
                                        // further down runs only when an extra-info entry supplies
                                        // one.
                                        pol.Plaka = string.Empty;

                                        // Falls back to the holder's location when no risk entry
                                        // set one. Only an empty string triggers this, not null.
                                        if (pol.RizikoIl == String.Empty) pol.RizikoIl = pol.SigortaEttirenIlAdi;
                                        if (pol.RizikoIlce == String.Empty) pol.RizikoIlce = pol.SigortaEttirenIlceAdi;

                                        // Each vehicle_list entry carries a code, a value and a
                                        // text, and the code chooses which policy field receives
                                        // the value. Entries with an empty value are skipped.
                                        // Later entries overwrite earlier ones, and several codes
                                        // share a field, so reply order decides the winner:
                                        // registration and document number both fill tescilNo, and
                                        // floor area and unit count both fill YuzOlcumu.
                                        // vehicle_type is appended to AracKodu rather than
                                        // replacing it. The usage-type code goes through
                                        // kodUretAspect. Int32.Parse throws on non-numeric text,
                                        // and the per-entry catch then drops only that entry.
                                        foreach (var ek in id.EkBilgiler.ToList())
                                        {
                                            foreach (var plakaNO in ek.Liste.ToList())
                                            {
                                                try
                                                {
                                                    if (plakaNO.Deger != String.Empty)
                                                    {
                                                        // For this plate code only the two characters after
                                                        // the first are kept, so X34ABC gives 34. A value
                                                        // shorter than three characters throws, and the
                                                        // entry is dropped.
                                                        if (plakaNO.Kod == "plak_meskrplk") pol.Plaka = plakaNO.Deger.Substring(1, 2);
                                                        else if (plakaNO.Kod == "plak_trafplk") pol.Plaka = plakaNO.Deger;
                                                        else if (plakaNO.Kod == "plak_tescilno") pol.tescilNo = plakaNO.Deger;
                                                        else if (plakaNO.Kod == "plak_tescilkod") pol.tescilKod = plakaNO.Deger;
                                                        else if (plakaNO.Kod == "plak_belgeno") pol.tescilNo = plakaNO.Deger;
                                                        else if (plakaNO.Kod == "vehicle_frame_no") pol.AracSasiNo = plakaNO.Deger;
                                                        else if (plakaNO.Kod == "vehicle_motor_no") pol.AracMotorNo = plakaNO.Deger;
                                                        else if (plakaNO.Kod == "vehicle_codemodel") pol.AracKodu = plakaNO.Deger;
                                                        else if (plakaNO.Kod == "vehicle_type") pol.AracKodu += plakaNO.Deger;
                                                        else if (plakaNO.Kod == "vehicle_coderoof") pol.AracModelYili = plakaNO.Deger;
                                                        else if (plakaNO.Kod == "plak_idmark_emtyp") pol.AracKullanimTarzi = kodUretAspect(plakaNO.Aciklama);
                                                        else if (plakaNO.Kod == "vehicle_people_cnt") pol.AracYolcuSayisi = plakaNO.Deger;
                                                        else if (plakaNO.Kod == "p_traf_tarih")
                                                        {
                                                            // An eight-character date written as day, month and
                                                            // four-digit year is reformatted with slashes; any
                                                            // other length is stored exactly as received.
                                                            pol.TrafikTescilTarihi = plakaNO.Deger;
                                                            if (pol.TrafikTescilTarihi.Length == 8) //07072006
                                                            {
                                                                pol.TrafikTescilTarihi = pol.TrafikTescilTarihi.Substring(0, 2) + "/" + pol.TrafikTescilTarihi.Substring(2, 2) + "/" + pol.TrafikTescilTarihi.Substring(4, 4);
                                                            }
                                                        }
                                                        else if (plakaNO.Kod == "vehicle_trafficexit_date")
                                                        {
                                                            // Same eight-character reformatting as the
                                                            // registration date above.
                                                            pol.AracTrafikCikis = plakaNO.Deger;
                                                            if (pol.AracTrafikCikis.Length == 8) //07072006
                                                            {
                                                                pol.AracTrafikCikis = pol.AracTrafikCikis.Substring(0, 2) + "/" + pol.AracTrafikCikis.Substring(2, 2) + "/" + pol.AracTrafikCikis.Substring(4, 4);
                                                            }
                                                        }
                                                        else if (plakaNO.Kod == "pol_onceki_sirket_kod") pol.OncekiSirketKodu = plakaNO.Deger;
                                                        else if (plakaNO.Kod == "pol_onceki_acente_kod") pol.OncekiAcenteKodu = plakaNO.Deger;
                                                        else if (plakaNO.Kod == "pol_onceki_polno") pol.OncekiPoliceNo = plakaNO.Deger;
                                                        else if (plakaNO.Kod == "pol_onceki_policonum") pol.OncekiYenilemeNo = plakaNO.Deger;
                                                        else if (plakaNO.Kod == "pol_onceki_sbsno") pol.SigortaEttirenAdresNo = plakaNO.Deger;
                                                        else if (plakaNO.Kod == "ins_adres_no") pol.SigortaEttirenAdresNo = plakaNO.Deger;
                                                        else if (plakaNO.Kod == "konut_toplam_kat") pol.ToplatKat = plakaNO.Deger;
                                                        else if (plakaNO.Kod == "konut_inşaat_alanı") pol.YuzOlcumu = Int32.Parse(plakaNO.Deger);
                                                        else if (plakaNO.Kod == "konut_daire_sayısı") pol.YuzOlcumu = Int32.Parse(plakaNO.Deger);
                                                        else if (plakaNO.Kod == "konut_pol_no") pol.DaskPoliceNo = plakaNO.Deger;
                                                        else if (plakaNO.Kod == "konut_kullanim") pol.KKullanimSekli = plakaNO.Deger;
                                                        else if (plakaNO.Kod == "konut_izahname") pol.KKullanimSekli = plakaNO.Deger;
                                                        else if (plakaNO.Kod == "konut_kat_sayisi") pol.YapiTarzi = plakaNO.Deger;
                                                        else if (plakaNO.Kod == "konut_yapi_tarzi") pol.YapiTarzi = plakaNO.Deger;
                                                        else if (plakaNO.Kod == "konut_parsel") pol.Parsel = plakaNO.Deger;
                                                        else if (plakaNO.Kod == "konut_ada") pol.Ada = plakaNO.Deger;
                                                        else if (plakaNO.Kod == "konut_uav_kodu") pol.InsaaYili = plakaNO.Deger;
                                                        else if (plakaNO.Kod == "konut_insa_yili") pol.InsaaYili = plakaNO.Deger;
                                                        else if (plakaNO.Kod == "RIZIKOIL")
                                                        {
                                                            // A province code in the vehicle list overrides any
                                                            // province name from the risk list and also stores
                                                            // the code taken from the value field.
                                                            pol.RizikoIl = plakaNO.Aciklama;
                                                            pol.RizikoIlKodu = plakaNO.Deger;
                                                        }
                                                        else if (plakaNO.Kod == "RIZIKOILCE")
                                                        {
                                                            // Same override for the district name and its code.
                                                            pol.RizikoIlce = plakaNO.Aciklama;
                                                            pol.RizikoIlceKodu = plakaNO.Deger;
                                                        }
                                                        else if (plakaNO.Kod == "riziko_adres") pol.RizikoAdres = plakaNO.Deger;
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }

                                        // Scans the first two characters of the plate for digits.
                                        // One digit gets a 0 prepended, so 6ABC12 becomes 06ABC12;
                                        // two digits leave the plate unchanged. A plate shorter
                                        // than two characters makes Substring throw, and the plate
                                        // is kept as is.
                                        if (!String.IsNullOrEmpty(pol.Plaka))
                                        {
                                            try
                                            {
                                                string belirle = string.Empty;
                                                var gonder = pol.Plaka.Substring(0, 2);
                                                for (int j = 0; j < gonder.Length; j++)
                                                {
                                                    char hema = gonder[j];
                                                    if (Char.IsDigit(hema))
                                                    {
                                                        belirle += hema;
                                                    }
                                                }

                                                if (belirle.Length == 1)
                                                {
                                                    pol.Plaka = "0" + pol.Plaka;
                                                }
                                                else if (belirle.Length == 3)
                                                {
                                                    pol.Plaka = pol.Plaka.Substring(1);
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }

                                        #region Taksitler
                                        // Installments are numbered from 1 in reply order across
                                        // all taksitler groups.
                                        pol.Taksit = new List<TaksitlerSurregate>();
                                        TaksitlerSurregate tak;
                                        int TaksitNo = 1;

                                        foreach (var tkList in id.Taksitler.ToList())
                                        {
                                            foreach (var cek in tkList.Liste)
                                            {
                                                tak = new TaksitlerSurregate();
                                                tak.TaksitNo = TaksitNo;
                                                // Dashes become dots before Convert.ToDateTime,
                                                // which parses with the current thread culture; a
                                                // bad date throws and counts the whole policy in
                                                // IsHatali.
                                                tak.Tarih = Convert.ToDateTime(cek.taksitTarihi.Replace('-', '.'));
                                                tak.Tutar = cek.taksitTutar;

                                                // When the gross premium is negative, positive
                                                // installment amounts are negated to match its sign.
                                                // With BrutPrim -100, an installment of 50 becomes
                                                // -50.
                                                if (pol.BrutPrim < 0 && tak.Tutar > 0)
                                                    tak.Tutar *= -1;

                                                tak.OdenenTutar = 0;
                                                tak.AlinanTutar = 0;
                                                tak.SanalPos = pol.SanalPos;
                                                tak.isPolice = false;
                                                tak.isSirket = true;
                                                pol.Taksit.Add(tak);
                                                TaksitNo++;
                                            }
                                        }
                                        #endregion

                                        // TahsilatSekli follows the instance-wide SanalPos
                                        // setting: 1 when set, 0 otherwise.
                                        pol.SanalPos = SanalPos;
                                        pol.TahsilatSekli = pol.SanalPos == true ? 1 : 0;
                                        // The registration date is taken from the issue date
                                        // computed above.
                                        pol.KayitTarihi = pol.TanzimTarihi;

                                        try
                                        {
                                            // An empty endorsement code becomes 0. Any other
                                            // non-zero code is translated through ZeyilTipi.Zeyil
                                            // with the fixed company code, and a null first
                                            // element in the result becomes Z. A code of 0 is left
                                            // as is.
                                            if (pol.ZeyilKodu == string.Empty) pol.ZeyilKodu = "0";
                                            if (pol.ZeyilKodu != "0" && pol.ZeyilKodu != null)
                                            {
                                                var ZTA = ZeyilTipi.Zeyil(pol.ZeyilKodu, "MAPFRE");
                                                pol.ZeyilKodu = ZTA[0] == null ? "Z" : ZTA[0].ToString();
                                            }
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {

                                            // Looks up the branch by the fixed company code and
                                            // the product code in the shared Branslar.branslar
                                            // list. With no match only BransNo is set, to 19, and
                                            // Brans keeps its earlier value.
                                            Branslar.Brans GetBrans = Branslar.branslar.Find(x => x.SirketKodu == "MAPFRE" && x.UrunKodu == pol.UrunKodu);
                                            if (GetBrans != null)
                                            {
                                                pol.Brans = GetBrans.BransAdi;
                                                pol.BransNo = GetBrans.BransNo;
                                            }
                                            else
                                                pol.BransNo = 19;

                                        }
                                        catch
                                        {
                                        }

                                        // Every outgoing record has isPolice false; the completion
                                        // handler counts the returned entries on which the service
                                        // set it to true.
                                        pol.isPolice = false;
                                        pol.SigortaliUnvan = pol.SigortaliAdi + " " + pol.SigortaliSoyadi;
                                        pol.DisAcente = isDisAcente;
                                        // The policy is added only here, after all mapping steps;
                                        // an exception earlier in the block skips the Add and
                                        // counts the policy in IsHatali.
                                        aktarilanPoliceler.Add(pol);
                                        IsTransfer++;
                                        barDurum.Durum++;
                                    }
                                    else
                                    {
                                        // Skipped by the duplicate filter; nothing is built for
                                        // this entry.
                                        IsKayitli++;
                                    }

                                    // Progress advances once per policy_info entry, whichever
                                    // branch ran.
                                    barDurum.Durum++;
                                }
                            }
                            catch
                            {
                                // Any unhandled error while mapping this policy element drops it
                                // and moves on to the next one.
                                IsHatali++;
                                barDurum.Durum++;
                            }
                        }
                    }
                }

                // Status 10 marks the end of parsing. The pool upload starts only when the shared
                // list holds at least one policy; otherwise a count message is logged if anything
                // was read.
                log = Durum.Log(10);
                barDurum.Durum++;
                if (aktarilanPoliceler.Count > 0)
                    servisHavuzEkle();
                else if (IsOkunan > 0)
                    Log(IsOkunan.ToString() + " Poliçe Okundu,", string.Empty);
            }
            catch
            {
                // Reached when a request, the XML parse or the setup fails; status 5 is logged,
                // and the list collected so far is still returned.
                log = Durum.Log(5);
                barDurum.Durum++;
                Log(log, "Error Hatası !!!");

            }

            // Returns the shared field itself, so the caller holds the same list this instance
            // keeps appending to.
            return aktarilanPoliceler;
        }

        /// <summary>
        /// Maps a vehicle usage description to a numeric code string by exact, case-sensitive
        /// match. The case labels mix dotted and dotless letter forms, so the input must match them
        /// character for character; TAKSI, for instance, gives 3. Any unlisted text, including text
        /// that differs only in case, returns an empty string.
        /// </summary>
        string kodUretAspect(string deger)
        {
            var sonuc = string.Empty;

            switch (deger)
            {
                case "ÖZEL":
                    sonuc = "1";
                    break;
                case "TAKSI":
                    sonuc = "3";
                    break;
                case "OTOMiBÜS":
                    sonuc = "4";
                    break;
                case "KiRALIK":
                    sonuc = "9";
                    break;
                case "MOTORSİKLET (ÖZEL)":
                    sonuc = "14";
                    break;
                case "OTOMOBiL (KARAVAN)":
                    sonuc = "22";
                    break;
                case "DİĞER (MiNiBÜS VB. 24 KOLTUK ÜSTÜ)":
                    sonuc = "41";
                    break;
                case "DİĞER (TAKSi DOLMUŞLUK, KASALI MİNİBÜS,JEEPS,VAN)":
                    sonuc = "43";
                    break;
                case "OTO.TESLİM(DEALER)":
                    sonuc = "44";
                    break;
                case "SADECE TARiFE YAPMAYAN OTOBÜSLER.":
                    sonuc = "46";
                    break;
                case "KAMYON(4342)":
                    sonuc = "51";
                    break;
                case "KAMYONET(4342)":
                    sonuc = "54";
                    break;
                case "TRAKTÖR,(4342 SAYILI KANUN KAPSAMI DIŞI)":
                    sonuc = "56";
                    break;
                case "ÇEKİCİ ARAÇ(4342 SAYILI KANUN KAPSAMI DIŞI)":
                    sonuc = "59";
                    break;
                case "TÜM KAPALI KASALI KAMYONETLER (4342 SAYILI KANUN KAPSAMI DIŞI)":
                    sonuc = "61";
                    break;
                case "TURİSTİK AMAÇLI İHRAÇ":
                    sonuc = "63";
                    break;
                default:
                    sonuc = string.Empty;
                    break;
            }

            return sonuc;
        }

        /// <summary>
        /// Reads policies from a local XML file with the same policy layout as the service reply,
        /// except that extra data comes from extra_list and extra elements holding address number,
        /// region codes and renewal number. It filters on policy and endorsement number only and
        /// ignores isKosullu. It defaults the renewal number to 0, balances installments against
        /// the gross premium, and lets ZeyilTipi also decide the active flag. Results go into the
        /// same shared list and are uploaded as in transfer.
        /// </summary>
        public List<PoliceSurrogate> xmlOku(string dosya)
        {
            // The start status and log entry are sent before the file is opened, so they appear
            // even if the file cannot be read.
            log = Durum.Log(0);
            barDurum.Durum++;
            Log("POLICE TRANSFERİ", string.Empty);

            log = Durum.Log(6);
            barDurum.Durum++;

            try
            {
                // XDocument.Load reads the file at once, so a missing file or malformed XML goes
                // to the outer catch; the projection itself is deferred as in transfer.
                var sigortalilar = XDocument.Load(dosya).Descendants("policy").Select(xml => new
                {
                    Bilgiler = xml.Elements("policy_info").Select(b => new
                    {
                        PoliceNo = b.Element("doc_ref_no").Value,
                        ZeyilNo = b.Element("Endorsment1").Value,
                        ZeyilKodu = b.Element("Endorsment2").Value,
                        ZeyilAdi = b.Element("Endorsment2_explanation").Value,
                        AcenteNo = b.Element("dist_ref_no").Value,
                        UrunKodu = b.Element("prod_code").Value,
                        TanzimTarihi = b.Element("issue_date").Value,
                        BaslangicTarihi = b.Element("start_date").Value,
                        BitisTarihi = b.Element("end_date").Value,
                        ZeyilTanzimTarihi = b.Element("endorsment_issue_date").Value,
                        SigortaEttirenAdi = b.Element("ins_first_name").Value,
                        SigortaEttirenSoyadi = b.Element("ins_last_name_title").Value,
                        SigortaEttirenTCVergi = b.Element("ins_tax_id_no").Value,
                        SigortaEttirenAdresi = b.Element("ins_address").Value,
                        SigortaEttirenisTC = b.Element("ins_cust_kind").Value,
                        NetPrim = sayiCevir(b.Element("net_premium").Value),
                        BrutPrim = sayiCevir(b.Element("gross_premium").Value),
                        Komisyon = sayiCevir(b.Element("comission").Value),
                        GiderVergisi = sayiCevir(b.Element("payable_tax").Value),
                        DovizTipi = b.Element("pol_dov_kur").Value,
                        Kur = sayiCevir(b.Element("pol_dov_kur_deger").Value)
                    }),
                    SigortaEdilenEk = xml.Elements("insured_list").Select(e => new
                    {
                        Kisiler = e.Elements("ins_details_list").Select(k => new
                        {
                            Liste = k.Elements("ins_details").Select(d => new
                            {
                                SigortaliAdi = d.Element("insured_first_name").Value,
                                SigortaliSoyadi = d.Element("insured_last_name_title").Value,
                                SigortaliAdres = d.Element("insured_address").Value,
                                TCVergiNo = d.Element("insured_tax_id_no").Value,
                                SigortaliIsTC = d.Element("insured_cust_kind").Value
                            })
                        }),
                        Rizikolar = e.Elements("Riziko_List").Select(r => new
                        {
                            Liste = r.Elements("Riziko").Select(z => new
                            {
                                Kod = z.Element("Riziko_Code").Value,
                                Deger = z.Element("Riziko_Value").Value,
                                Aciklama = z.Element("Riziko_Text").Value
                            })
                        })
                    }),
                    EkBilgiler = xml.Elements("extra_list").Select(e => new
                    {
                        Liste = e.Elements("extra").Select(v => new
                        {
                            Kod = v.Element("code").Value,
                            Deger = v.Element("value").Value,
                            Aciklama = v.Element("text").Value
                        })
                    }),
                    Taksitler = xml.Elements("taksitler").Select(e => new
                    {
                        Liste = e.Elements("taksit").Select(t => new
                        {
                            taksitTutar = Convert.ToDecimal(sayiCevir(t.Element("taksit_tutar").Value)),
                            taksitTarihi = t.Element("taksit_tarihi").Value
                        })
                    })
                });

                // Counts policy elements, as in transfer.
                IsOkunan += sigortalilar.Count();
                barDurum.Durum++;

                foreach (var id in sigortalilar)
                {
                    try
                    {
                        var pol = new PoliceSurrogate();

                        foreach (var detay in id.Bilgiler.ToList())
                        {
                            // The duplicate test here compares policy and endorsement numbers
                            // only; the renewal number is not compared.
                            if (!(KontrolList.Where(x => x.PoliceNo == detay.PoliceNo && x.ZeyilNo == detay.ZeyilNo).Count() > 0))
                            {
                                if (detay.ZeyilNo == "0")
                                    pol.TanzimTarihi = DateTime.Parse(detay.TanzimTarihi.Replace('/', '.'));
                                else
                                    pol.TanzimTarihi = DateTime.Parse(detay.ZeyilTanzimTarihi.Replace('/', '.'));
                                pol.BaslangicTarihi = DateTime.Parse(detay.BaslangicTarihi.Replace('/', '.'));
                                pol.BitisTarihi = DateTime.Parse(detay.BitisTarihi.Replace('/', '.'));
                                pol.UrunKodu = detay.UrunKodu;
                                pol.PoliceNo = detay.PoliceNo;
                                pol.ZeyilNo = detay.ZeyilNo;
                                // The renewal number defaults to 0 and is replaced below only by a
                                // non-empty yenileme_no entry.
                                pol.YenilemeNo = "0";
                                pol.ZeyilKodu = detay.ZeyilKodu;
                                pol.SirketAdi = "MAPFRE SİGORTA";
                                pol.SirketKodu = "MAPFRE";
                                pol.AcenteNo = detay.AcenteNo;
                                pol.NetPrim = (decimal)detay.NetPrim;
                                pol.BrutPrim = (decimal)detay.BrutPrim;
                                pol.Komisyon = (decimal)detay.Komisyon;
                                pol.GiderVergisi = (decimal)detay.GiderVergisi;
                                pol.DKomisyon = 0;
                                pol.SirketID = SirketSifre;
                                pol.YSV = 0;
                                pol.TrafikGelistirmeFonu = 0;
                                pol.GuvenceHesapPayi = 0;
                                pol.DovizTipi = detay.DovizTipi;
                                pol.SigortaEttirenAdi = detay.SigortaEttirenAdi;
                                pol.SigortaEttirenSoyadi = detay.SigortaEttirenSoyadi;
                                // Same one-zero padding as in transfer; this method does not set
                                // SEKimlikTipi.
                                if (detay.SigortaEttirenTCVergi.Length < 10)
                                    pol.SigortaEttirenTCVergi = "0" + detay.SigortaEttirenTCVergi;
                                else
                                    pol.SigortaEttirenTCVergi = detay.SigortaEttirenTCVergi;
                                pol.SigortaEttirenisTC = detay.SigortaEttirenisTC == "1" ? true : false;
                                pol.SigortaEttirenAdresi = detay.SigortaEttirenAdresi;
                                pol.Kur = (float)detay.Kur;
                                pol.Ay = pol.TanzimTarihi.Month;
                                pol.Yil = pol.TanzimTarihi.Year;

                                // As in transfer, the last listed insured person wins, and a short
                                // address is split into province and district names.
                                foreach (var ara in id.SigortaEdilenEk)
                                {
                                    foreach (var kisiler in ara.Kisiler)
                                    {
                                        foreach (var sger in kisiler.Liste)
                                        {
                                            pol.SigortaliAdi = sger.SigortaliAdi;
                                            pol.SigortaliSoyadi = sger.SigortaliSoyadi;
                                            pol.SigortaliAdres = sger.SigortaliAdres;

                                            try
                                            {
                                                if (pol.SigortaliAdres.Length < 50)
                                                {
                                                    var adresTemp = pol.SigortaliAdres.Split(' ');
                                                    pol.SigortaliIlAdi = adresTemp[0];
                                                    pol.SigortaliIlceAdi = adresTemp[1];
                                                }
                                            }
                                            catch
                                            {
                                            }

                                            if (sger.TCVergiNo.Length < 10)
                                                pol.TCVergiNo = "0" + sger.TCVergiNo;
                                            else
                                                pol.TCVergiNo = sger.TCVergiNo;
                                            pol.isTC = (sger.SigortaliIsTC == "1") ? true : false;
                                        }
                                    }
                                }

                                try
                                {
                                    // A missing or zero rate becomes 1.
                                    if (pol.Kur == 0) pol.Kur = 1;

                                    // YTL is treated as TL, so such policies copy their amounts
                                    // unchanged instead of converting them through the rate.
                                    if (pol.DovizTipi == "YTL") pol.DovizTipi = "TL";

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
                                        // Same float-based conversion and two-place rounding as in
                                        // transfer.
                                        pol.NetPrimTL = Math.Round(Convert.ToDecimal((float)pol.NetPrim * (float)pol.Kur), 2);
                                        pol.BrutPrimTL = Math.Round(Convert.ToDecimal((float)pol.BrutPrim * (float)pol.Kur), 2);
                                        pol.KomisyonTL = Math.Round(Convert.ToDecimal((float)pol.Komisyon * (float)pol.Kur), 2);
                                        pol.GiderVergisiTL = Math.Round(Convert.ToDecimal((float)pol.GiderVergisi * (float)pol.Kur), 2);
                                        pol.YSVTL = Math.Round(Convert.ToDecimal((float)pol.YSV * (float)pol.Kur), 2);
                                        pol.TrafikGelistirmeFonuTL = Math.Round(Convert.ToDecimal((float)pol.TrafikGelistirmeFonu * (float)pol.Kur), 2);
                                        pol.GuvenceHesapPayiTL = Math.Round(Convert.ToDecimal((float)pol.GuvenceHesapPayi * (float)pol.Kur), 2);
                                    }
                                }
                                catch
                                {
                                }

                                // Only four codes are read here. They fill the address number, the
                                // region codes and the renewal number, and the region codes are
                                // then copied to the holder fields just below.
                                foreach (var ek in id.EkBilgiler.ToList())
                                {
                                    foreach (var bilgi in ek.Liste.ToList())
                                    {
                                        if (bilgi.Deger != String.Empty)
                                        {
                                            if (bilgi.Kod == "adres_no") pol.SigortaEttirenAdresNo = bilgi.Deger;
                                            if (bilgi.Kod == "il_kodu") pol.SigortaliIlKodu = bilgi.Deger;
                                            if (bilgi.Kod == "ilce_kodu") pol.SigortaliIlceKodu = bilgi.Deger;
                                            if (bilgi.Kod == "yenileme_no" && bilgi.Deger != String.Empty) pol.YenilemeNo = bilgi.Deger;
                                        }
                                    }
                                }

                                pol.SigortaEttirenIlKodu = pol.SigortaliIlKodu;
                                pol.SigortaEttirenIlceKodu = pol.SigortaliIlceKodu;

                                #region Taksitler
                                pol.Taksit = new List<TaksitlerSurregate>();
                                TaksitlerSurregate tak;
                                int TaksitNo = 1;

                                foreach (var tkList in id.Taksitler.ToList())
                                {
                                    foreach (var cek in tkList.Liste)
                                    {
                                        tak = new TaksitlerSurregate();
                                        tak.TaksitNo = TaksitNo;
                                        tak.Tarih = Convert.ToDateTime(cek.taksitTarihi.Replace('-', '.'));
                                        tak.Tutar = cek.taksitTutar;

                                        if (pol.BrutPrim < 0 && tak.Tutar > 0)
                                            tak.Tutar *= -1;

                                        tak.OdenenTutar = 0;
                                        tak.AlinanTutar = 0;
                                        tak.SanalPos = pol.SanalPos;
                                        tak.isPolice = false;
                                        tak.isSirket = true;
                                        pol.Taksit.Add(tak);
                                        TaksitNo++;
                                    }
                                }
                                #endregion

                                pol.SanalPos = SanalPos;
                                pol.TahsilatSekli = pol.SanalPos == true ? 1 : 0;

                                // Rebalances the installments: if their total differs from the
                                // gross premium, the difference is added to the first one.
                                // Installments of 50 and 40 with BrutPrim 100 sum to 90, so the
                                // first becomes 60 and the total matches. The count check prevents
                                // First from throwing when there are no installments.
                                if (pol.Taksit.Count > 0 && pol.Taksit.Sum(x => x.Tutar) != pol.BrutPrim)
                                {
                                    pol.Taksit.First().Tutar += pol.BrutPrim - pol.Taksit.Sum(x => x.Tutar);
                                }

                                pol.KayitTarihi = pol.TanzimTarihi;
                                // Active by default when the gross premium is zero or positive;
                                // ZeyilTipi may override this below.
                                pol.isAktif = pol.BrutPrim >= 0 ? true : false;

                                try
                                {
                                    // Unlike transfer, the code is translated even when it is 0 or
                                    // empty. A non-null second element is parsed as a boolean that
                                    // replaces isAktif. A value other than true or false throws
                                    // after the code has already been replaced, and the catch
                                    // keeps that replacement.
                                    string[] ZTA = ZeyilTipi.Zeyil(pol.ZeyilKodu, "MAPFRE");
                                    pol.ZeyilKodu = ZTA[0] == null ? "Z" : ZTA[0].ToString();
                                    if (ZTA[1] != null)
                                        pol.isAktif = Boolean.Parse(ZTA[1].ToString());
                                }
                                catch
                                {
                                }

                                try
                                {
                                    // Same branch lookup as in transfer, with 19 as the fallback
                                    // number.
                                    Branslar.Brans GetBrans = Branslar.branslar.Find(x => x.SirketKodu == "MAPFRE" && x.UrunKodu == pol.UrunKodu);
                                    if (GetBrans != null)
                                    {
                                        pol.Brans = GetBrans.BransAdi;
                                        pol.BransNo = GetBrans.BransNo;
                                    }
                                    else
                                        pol.BransNo = 19;
                                }
                                catch
                                {
                                }

                                pol.isPolice = false;
                                pol.SigortaliUnvan = pol.SigortaliAdi + " " + pol.SigortaliSoyadi;
                                pol.DisAcente = isDisAcente;
                                aktarilanPoliceler.Add(pol);
                                IsTransfer++;
                                barDurum.Durum++;
                            }
                            else
                            {
                                IsKayitli++;
                            }

                            barDurum.Durum++;
                        }
                    }
                    catch
                    {
                        IsHatali++;
                        barDurum.Durum++;
                    }
                }

                log = Durum.Log(10);
                barDurum.Durum++;
                if (aktarilanPoliceler.Count > 0)
                    servisHavuzEkle();
                else if (IsOkunan > 0)
                    Log(IsOkunan.ToString() + " Poliçe Okundu,", string.Empty);
            }
            catch
            {
                log = Durum.Log(5);
                barDurum.Durum++;
                Log(log, "Error Hatası !!!");
            }

            return aktarilanPoliceler;
        }

        /// <summary>
        /// Parses with en-US rules: a dot is the decimal separator and commas are thousands
        /// separators, so 1,234.56 gives 1234.56. Surrounding spaces, a leading or trailing sign
        /// and a currency symbol are accepted. The TryParse result is ignored, so text that does
        /// not parse, including empty or null input, returns 0.
        /// </summary>
        private double sayiCevir(string deger)
        {
            double sonuc;
            NumberStyles stil = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowCurrencySymbol;
            CultureInfo kultur = CultureInfo.CreateSpecificCulture("en-US");
            double.TryParse(deger, stil, kultur, out sonuc);
            return sonuc;
        }

        #region MAPFRE XML

        /// <summary>
        /// Logs the counts, then sends the whole shared list to the pool service asynchronously
        /// with the perKullanici and perSifre credentials. The method returns before the service
        /// answers; havuzEkleTamamlandi handles the reply, so IsKaydedilen is not final when the
        /// reading method returns.
        /// </summary>
        private void servisHavuzEkle()
        {
            Log(IsOkunan.ToString() + " okundu, " + IsTransfer.ToString() + " transfer edildi.", string.Empty);

            PoliceServiceClient Service = new PoliceServiceClient("PoliceService", epPolice);
            // The completion handler is attached before the asynchronous call starts so the reply
            // cannot arrive with no handler in place.
            Service.HavuzEkleSPCompleted += havuzEkleTamamlandi;
            Service.HavuzEkleSPAsync(perKullanici, perSifre, aktarilanPoliceler);
        }

        /// <summary>
        /// Handles the pool service reply. Reading e.Result rethrows the error of a failed or
        /// cancelled call, and the catch logs that message. Returned entries whose isPolice is true
        /// are added to IsKaydedilen and reported together with the read count.
        /// </summary>
        private void havuzEkleTamamlandi(object sender, HavuzEkleSPCompletedEventArgs e)
        {
            try
            {
                List<PoliceSurrogate> sonuc = e.Result;
                if (sonuc.Count() > 0)
                {
                    if (sonuc.Where(x => x.isPolice).Count() > 0)
                    {
                        IsKaydedilen += sonuc.Where(x => x.isPolice).Count();
                        barDurum.Durum++;
                        Log(IsOkunan.ToString() + " okundu, " + IsKaydedilen.ToString() + " kaydedildi.", string.Empty);
                    }
                    else if (sonuc.Where(x => !x.isPolice).Count() > 0)
                    {
                        Log(IsKaydedilen.ToString() + " okundu, " + sonuc.Where(x => !x.isPolice).Count().ToString() + " kaydedilemedi.", "Error Hatası !!!");
                    }
                }
            }
            catch (Exception ex)
            {
                Log(ex.Message, "Error Hatası !!!");
            }
        }

        /// <summary>
        /// Builds a log entry tagged with a fixed table name, SirketAdi as form name, the current
        /// time, the transfer operation type and PerID. It sends the entry with a new service
        /// client and does not wait for or check the reply.
        /// </summary>
        private void Log(string Log, string LogAciklama)
        {
            PoliceLogSurregate PoliceLog = new PoliceLogSurregate();

            PoliceLog.TabloAdi = "MAPFRE";
            PoliceLog.FormAdi = SirketAdi;
            PoliceLog.IslemTarihi = DateTime.Now;
            PoliceLog.LogIslemTipiNo = PoliceLogIslemTipi.Transfer;
            PoliceLog.LogAciklama = Log;
            PoliceLog.LogTanim = LogAciklama;
            PoliceLog.PerID = PerID;

            PoliceServiceClient Service = new PoliceServiceClient("PoliceService", epPolice);
            Service.PoliceLogEkleAsync(perKullanici, perSifre, PoliceLog);
        }

        /// <summary>
        /// Last status text: either the result of a Durum.Log code or a message set by the login
        /// and lookup helpers.
        /// </summary>
        public string log = string.Empty;
        /// <summary>
        /// Portal credentials for the login helpers, and the proxy address used when proxying is
        /// on.
        /// </summary>
        public string kullaniciAdi = string.Empty, sifre = string.Empty, proxy = string.Empty;
        /// <summary>
        /// Customer lookup input (MusteriTipKodu, TcNo) and the output fields filled by trafik2,
        /// plus the pool-service credentials and the SirketAdi value used in log entries.
        /// </summary>
        public string MusteriTipKodu = string.Empty, TcNo = string.Empty, AdiUnvan = string.Empty, SoyadiUnvan = string.Empty, AcikAdres = string.Empty,
            AdSoyadUnvan = string.Empty, IlceKodu = string.Empty, IlKodu = string.Empty, DogumTarihi = string.Empty, Cinsiyet = string.Empty,
            perKullanici = string.Empty, perSifre = string.Empty, SirketAdi = string.Empty;
        /// <summary>
        /// utoken1 carries the __VIEWSTATE from login1 to login2; token holds the value extracted
        /// by TransferToken.
        /// </summary>
        string utoken1 = string.Empty, token = string.Empty;

        /// <summary>
        /// Cookie jar shared by every portal request. SetCook fills it from response headers, and
        /// each request copies its entries into a fresh CookieContainer.
        /// </summary>
        public List<CookieBilgisi> kukiler = new List<CookieBilgisi>();
        /// <summary>
        /// When set, the next new cookie is stored even if its value is empty, and the flag is then
        /// cleared.
        /// </summary>
        bool FirstCookies;

        /// <summary>
        /// ASP.NET form state captured from one health-section page and posted back by the next
        /// request, plus the report path prefix found by saglikRaporAl.
        /// </summary>
        string viewState = string.Empty, viewStateGenerator = string.Empty, eventValidation = string.Empty, raporAdresi = string.Empty;

        /// <summary>
        /// Runs the three-step portal login. It returns an empty string unless login2 or login3
        /// throws, in which case it returns an error text. login1 records its own errors in log and
        /// dur, and a rejected password only sets dur, so callers must check dur as well as the
        /// return value.
        /// </summary>
        public string pdf()
        {
            string sonuc = string.Empty;

            try
            {
                login1();
                barDurum.Durum++;
                login2();
                barDurum.Durum++;
                login3();
                barDurum.Durum++;
            }
            catch
            {
                sonuc = "Error Hatası !!!";
            }


            return sonuc;
        }
        /// <summary>
        /// Parses a cookie fragment of the form name=value; and merges it into kukiler for domain
        /// d. The text is split on commas, and a piece starting with a space is skipped. For
        /// example, SID=abc; gives name SID and value abc. A piece without a semicolon, or an empty
        /// piece, makes Substring throw, and the empty catch then drops that piece and all the ones
        /// after it.
        /// </summary>
        private void SetCook(string k, string d)
        {
            CookieBilgisi ck;
            string[] m = k.Split(',');

            try
            {
                foreach (string n in m)
                {
                    if (n.Substring(0, 1) != " ")
                    {
                        ck = new CookieBilgisi();
                        int p = n.IndexOf("=");
                        ck.Name = n.Substring(0, p);
                        int l = n.IndexOf(";");
                        ck.Value = n.Substring(p + 1, l - p - 1);
                        // A cookie already stored under the same name has its value, path and
                        // domain refreshed instead of being added a second time.
                        var ckF = kukiler.Where(c => c.Name == ck.Name).FirstOrDefault();

                        if (ckF != null)
                        {
                            ckF.Path = "/";
                            ckF.Value = ck.Value;
                            ckF.Domain = d;
                        }
                        else
                            if (FirstCookies)
                        {
                            ck.Path = "/";
                            ck.Domain = d;
                            ck.Expires = DateTime.Now.AddYears(1);
                            kukiler.Add(ck);
                            FirstCookies = false;
                        }
                        else if (ck.Value != string.Empty && kukiler.Count < 8)
                        {
                            ck.Path = "/";
                            ck.Domain = d;
                            ck.Expires = DateTime.Now.AddYears(1);
                            kukiler.Add(ck);
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// First login step: loads the login page, stores its session cookie and keeps the page's
        /// __VIEWSTATE in utoken1 for login2. Errors are caught, written to log and raise dur, and
        /// the callers still go on to login2 afterwards.
        /// </summary>
        public void login1()
        {
            HttpWebRequest l = (HttpWebRequest)WebRequest.Create("https://prod.acentemapfre.com/acente/Login.aspx");

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                // The second WebProxy argument turns on bypass for local addresses. Credentials
                // are attached only when the global proxy-password flag is set.
                WebProxy p0 = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    p0.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                l.Proxy = p0;
            }

            l.Method = "GET";
            l.Accept = "text/html, application/xhtml+xml, */*";
            l.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/39.0.2171.95 Safari/537.36";
            l.Host = "prod.acentemapfre.com";
            l.Headers.Add("Cache-Control: no-cache");

            try
            {
                var p = l.GetResponse();

                string semper = new System.IO.StreamReader(p.GetResponseStream()).ReadToEnd();
                // Headers.ToString renders each header on its own line as Name: value. The regex
                // takes the first Set-Cookie header up to its first semicolon, and Substring(12)
                // drops the eleven characters of Set-Cookie: plus the following space, leaving
                // name=value; for SetCook. Any further cookies in the headers are not captured.
                string sisi = p.Headers.ToString() + Environment.NewLine + Environment.NewLine;
                string pattern = @"Set-Cookie:(.*?)\;";
                Regex r = new Regex(pattern, RegexOptions.IgnoreCase);
                Match m = r.Match(sisi);

                if (m.Value != String.Empty)
                {
                    string k = m.Value.Substring(12);
                    SetCook(k, l.Host);
                }

                HtmlDocument d = new HtmlDocument();
                d.LoadHtml(semper);
                // SelectSingleNode returns null when the page has no __VIEWSTATE input; the
                // resulting NullReferenceException is handled like a request failure.
                utoken1 = d.DocumentNode.SelectSingleNode("//input[@id='__VIEWSTATE']").GetAttributeValue("value", string.Empty);
            }
            catch (Exception e)
            {
                log = "HATA > " + e.Message;
                dur = true;
            }
        }

        /// <summary>
        /// Posts the view state and the credentials back to the login page with the cookies
        /// collected so far. Redirects are off, so the reply headers and the cookie they set are
        /// read directly. Request errors in this step are not caught and reach the caller.
        /// </summary>
        public void login2()
        {
            // A fresh container is built for each request from kukiler, with every cookie bound to
            // the site root.
            CookieContainer cookies = new CookieContainer();
            foreach (CookieBilgisi c in kukiler)
                cookies.Add(new Uri("https://prod.acentemapfre.com"), new Cookie(c.Name, c.Value));

            // Each field is URL-encoded, so the view state and any special characters in the
            // credentials survive the form body.
            string p = "__VIEWSTATE=" + HttpUtility.UrlEncode(utoken1) + "&txtK=" + HttpUtility.UrlEncode(kullaniciAdi) + "&txtP=" + HttpUtility.UrlEncode(sifre);

            byte[] b = Encoding.UTF8.GetBytes(p);

            HttpWebRequest l;
            WebResponse p2;
            l = (HttpWebRequest)WebRequest.Create("https://prod.acentemapfre.com/acente/Login.aspx");

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy p0 = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    p0.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                l.Proxy = p0;
            }

            l.AllowAutoRedirect = false;
            l.Method = "POST";
            l.ContentLength = b.Length;
            l.CookieContainer = cookies;
            l.Referer = "https://prod.acentemapfre.com/acente/Login.aspx";
            l.Accept = "text/html, application/xhtml+xml, */*";
            l.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/39.0.2171.95 Safari/537.36";
            l.ContentType = "application/x-www-form-urlencoded";
            l.Host = "prod.acentemapfre.com";
            l.Headers.Add("Cache-Control: no-cache");

            System.IO.Stream s = l.GetRequestStream();
            s.Write(b, 0, b.Length);
            s.Close();

            p2 = l.GetResponse();
            string p3 = new System.IO.StreamReader(p2.GetResponseStream()).ReadToEnd();

            try
            {
                // A reply containing alert at index 2 or later is taken to mean a wrong user name
                // or password.
                if (p3.IndexOf("alert") > 1)
                {
                    log = "Hatalı Kullanıcı Adı Veya Şifre";
                    dur = true;
                }
            }
            catch
            {
            }

            // The new session cookie from the login reply is merged into kukiler so that login3
            // and later requests send it.
            string sisi = p2.Headers.ToString() + Environment.NewLine + Environment.NewLine;
            string pattern = @"Set-Cookie:(.*?)\;";

            Regex r = new Regex(pattern, RegexOptions.IgnoreCase);
            Match m = r.Match(sisi);
            if (m.Value != String.Empty)
            {
                string k = m.Value.Substring(12);
                SetCook(k, l.Host);
            }
        }

        /// <summary>
        /// Opens the portal start page with the session cookies to finish the login. The body is
        /// read and discarded, and no cookies from this reply are stored.
        /// </summary>
        public void login3()
        {
            CookieContainer cookies = new CookieContainer();
            foreach (CookieBilgisi c in kukiler)
                cookies.Add(new Uri("https://prod.acentemapfre.com"), new Cookie(c.Name, c.Value));

            HttpWebRequest l;
            l = (HttpWebRequest)WebRequest.Create("https://prod.acentemapfre.com/index.aspx");

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy p0 = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    p0.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                l.Proxy = p0;
            }

            l.Method = "GET";
            l.CookieContainer = cookies;
            l.Accept = "text/html, application/xhtml+xml, */*";
            l.Referer = "https://prod.acentemapfre.com/acente/Login.aspx";
            l.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/39.0.2171.95 Safari/537.36";
            l.Host = "prod.acentemapfre.com";
            l.Headers.Add("Cache-Control: no-cache");

            WebResponse p2;

            p2 = l.GetResponse();
            new System.IO.StreamReader(p2.GetResponseStream()).ReadToEnd();
        }

        /// <summary>
        /// Looks up a customer by TcNo: logs in, opens the traffic section, and posts the lookup,
        /// with trafik2 filling the customer fields. An escaping exception sets dur. The result is
        /// the negation of dur, which is not cleared at the start, so a flag left over from an
        /// earlier call makes this return false even when every step succeeds.
        /// </summary>
        public bool MusteriSorgu()
        {
            try
            {
                if (TCNoMu == true)
                {
                    MusteriTipKodu = "A";
                }
                else
                {
                    MusteriTipKodu = "K";
                }

                login1();
                login2();
                login3();
                trafik1();
                trafik2();
            }
            catch
            {
                dur = true;
            }
            return !dur;
        }

        /// <summary>
        /// Opens the traffic section's start page with the session cookies; nothing from the reply
        /// is kept.
        /// </summary>
        public void trafik1()
        {
            CookieContainer cookies = new CookieContainer();
            foreach (CookieBilgisi c in kukiler)
                cookies.Add(new Uri("https://prod.acentemapfre.com/Trafik/ISLEMLER/Musteri/MusteriListeEkrani.aspx"), new Cookie(c.Name, c.Value));

            HttpWebRequest l;
            l = (HttpWebRequest)WebRequest.Create("https://prod.acentemapfre.com/Trafik/Default.aspx");

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy p0 = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    p0.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);

                l.Proxy = p0;
            }

            l.Method = "GET";
            l.CookieContainer = cookies;
            l.Accept = "text/html, application/xhtml+xml, */*";
            l.Referer = "https://prod.acentemapfre.com/index.aspx";
            l.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/39.0.2171.95 Safari/537.36";
            l.Host = "prod.acentemapfre.com";
            l.Headers.Add("Cache-Control: no-cache");

            WebResponse p2;
            p2 = l.GetResponse();

            new System.IO.StreamReader(p2.GetResponseStream()).ReadToEnd();
        }

        /// <summary>
        /// Posts MUSKODU set to TcNo as an AJAX-style form request and expects JSON back. If the
        /// reply contains the customer-not-found text at index 2 or later, log and dur are set.
        /// Otherwise the named JSON properties fill the customer fields in order. A missing
        /// property, or a reply that is not JSON, stops the filling at that point, and the fields
        /// set before it keep their new values. The raw reply is returned in every case.
        /// </summary>
        public string trafik2()
        {
            CookieContainer cookies = new CookieContainer();
            foreach (CookieBilgisi c in kukiler)
                cookies.Add(new Uri("https://prod.acentemapfre.com/Trafik/ISLEMLER/Musteri/MusteriListeEkrani.aspx"), new Cookie(c.Name, c.Value));

            var p = "MUSKODU=" + TcNo;
            byte[] b = Encoding.UTF8.GetBytes(p);

            HttpWebRequest l;
            l = (HttpWebRequest)WebRequest.Create("https://prod.acentemapfre.com/Trafik/ISLEMLER/Musteri/MusteriListeEkrani.aspx");

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy p0 = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    p0.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                l.Proxy = p0;
            }

            l.AllowAutoRedirect = false;
            l.Method = "POST";
            l.ContentLength = b.Length;
            l.CookieContainer = cookies;
            l.Referer = "https://prod.acentemapfre.com/Trafik/Default.aspx";
            l.Accept = "text/javascript, application/javascript";
            l.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/39.0.2171.95 Safari/537.36";
            l.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";
            l.Host = "prod.acentemapfre.com";
            l.Headers.Add("Cache-Control: no-cache");
            // This header makes the request look like a script call from the page, matching the
            // JSON-only Accept header above.
            l.Headers.Add("X-Requested-With: XMLHttpRequest");

            System.IO.Stream s = l.GetRequestStream();
            s.Write(b, 0, b.Length);
            s.Close();

            string p2 = new System.IO.StreamReader(l.GetResponse().GetResponseStream()).ReadToEnd();

            if (p2.IndexOf("Müşteri Bulunamadı") > 1)
            {
                log = "Müşteri Bulunamadı";
                dur = true;
            }
            else
            {
                try
                {
                    JToken o2 = JObject.Parse(p2);
                    AdiUnvan = o2["ADI_UNVAN"].ToString();
                    SoyadiUnvan = o2["SOYADI_UNVAN"].ToString();
                    AcikAdres = o2["ACIK_ADRES"].ToString();
                    AdSoyadUnvan = o2["AD_SOYAD_UNVAN"].ToString();
                    IlceKodu = o2["ILCE_KODU"].ToString();
                    IlKodu = o2["IL_KODU"].ToString();
                    DogumTarihi = o2["DOGUM_TARIHI"].ToString();
                    Cinsiyet = o2["CINSIYET"].ToString();
                }
                catch
                {
                }
            }

            return p2;
        }
        #endregion

        #region SAGLIK
        /// <summary>
        /// Transfers health policies. It replaces KontrolList with the given list, then walks the
        /// portal pages in a fixed order so that each step has the cookies and form state the next
        /// one posts. It requests a report for the date range, downloads it and parses it. The
        /// order matters because saglikLoginSayfasi, sigHistory and sigHistory2 each overwrite the
        /// shared view-state fields that the following POST sends.
        /// </summary>
        public List<PoliceSurrogate> saglikTransferiAl(DateTime bastarih, DateTime bittarih, List<HavuzKontrol> List)
        {
            KontrolList = List;

            saglikAnaSayfa();
            saglikLoginSayfasi();
            saglikLogin();
            sigHistory();
            sigHistory2();
            saglikGetPolicies();

            saglikRaporAl(bastarih, bittarih);

            string rapor = saglikRaporIndir();

            return saglikXmlOku(rapor);
        }

        /// <summary>
        /// Requests the health home page without cookies and with redirects off. Nothing from the
        /// reply is kept; failures are recorded in log and dur, and the sequence continues.
        /// </summary>
        private void saglikAnaSayfa()
        {
            HttpWebRequest l = (HttpWebRequest)WebRequest.Create("https://prod.acentemapfre.com/Saglik/Default.aspx");

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy p0 = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    p0.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                l.Proxy = p0;
            }

            l.AllowAutoRedirect = false;
            l.Method = "GET";
            l.Accept = "text/html, application/xhtml+xml, */*";
            l.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/39.0.2171.95 Safari/537.36";
            l.Host = "prod.acentemapfre.com";
            l.Headers.Add("Cache-Control: no-cache");
            l.Headers.Add("Accept-Language: tr-TR");

            try
            {
                new System.IO.StreamReader(l.GetResponse().GetResponseStream()).ReadToEnd();
            }
            catch (Exception e)
            {
                log = "HATA > " + e.Message;
                dur = true;
            }
        }

        /// <summary>
        /// Loads the login page, stores its first cookie, and captures the three ASP.NET hidden
        /// fields for saglikLogin. A missing field throws and is recorded in log and dur; the
        /// fields after it keep their previous values.
        /// </summary>
        private void saglikLoginSayfasi()
        {
            HttpWebRequest l = (HttpWebRequest)WebRequest.Create("https://prod.acentemapfre.com/Login.aspx");

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy p0 = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    p0.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                l.Proxy = p0;
            }

            l.Method = "GET";
            l.Accept = "text/html, application/xhtml+xml, */*";
            l.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/39.0.2171.95 Safari/537.36";
            l.Host = "prod.acentemapfre.com";
            l.Headers.Add("Cache-Control: no-cache");
            l.Headers.Add("Accept-Language: tr-TR");

            try
            {
                var p = l.GetResponse();

                string p3 = new System.IO.StreamReader(p.GetResponseStream()).ReadToEnd();
                string sisi = p.Headers.ToString() + Environment.NewLine + Environment.NewLine;
                string pattern = @"Set-Cookie:(.*?)\;";
                Regex r = new Regex(pattern, RegexOptions.IgnoreCase);
                Match m = r.Match(sisi);

                if (m.Value != String.Empty)
                {
                    string k = m.Value.Substring(12);
                    SetCook(k, l.Host);
                }

                HtmlDocument d = new HtmlDocument();
                d.LoadHtml(p3);

                viewState = d.DocumentNode.SelectSingleNode("//input[@id='__VIEWSTATE']").GetAttributeValue("value", string.Empty);
                viewStateGenerator = d.DocumentNode.SelectSingleNode("//input[@id='__VIEWSTATEGENERATOR']").GetAttributeValue("value", string.Empty);
                eventValidation = d.DocumentNode.SelectSingleNode("//input[@id='__EVENTVALIDATION']").GetAttributeValue("value", string.Empty);
            }
            catch (Exception e)
            {
                log = "HATA > " + e.Message;
                dur = true;
            }
        }

        /// <summary>
        /// Posts the captured form state and the credentials. The view state and event validation
        /// are URL-encoded here, while the generator, user name and password are inserted
        /// unencoded. An alert in the reply marks bad credentials. All exceptions are swallowed,
        /// and cookies from this reply are not stored.
        /// </summary>
        private void saglikLogin()
        {
            CookieContainer cookies = new CookieContainer();
            foreach (CookieBilgisi c in kukiler)
                cookies.Add(new Uri("https://prod.acentemapfre.com/Saglik/Default.aspx"), new Cookie(c.Name, c.Value, "/"));

            var icerik = "__VIEWSTATE=" + HttpUtility.UrlEncode(viewState) + "&__VIEWSTATEGENERATOR=" + viewStateGenerator + "&__EVENTVALIDATION=" + HttpUtility.UrlEncode(eventValidation) + "&txtK=" + kullaniciAdi + "&txtP=" + sifre;
            byte[] b = Encoding.UTF8.GetBytes(icerik);

            HttpWebRequest l2;
            l2 = (HttpWebRequest)WebRequest.Create("https://prod.acentemapfre.com/Login.aspx");

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy p0 = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    p0.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                l2.Proxy = p0;
            }

            l2.AllowAutoRedirect = false;
            l2.Method = "POST";
            l2.ContentLength = b.Length;
            l2.CookieContainer = cookies;
            l2.Referer = "https://prod.acentemapfre.com/Login.aspx";
            l2.Accept = "text/html, application/xhtml+xml, */*";
            l2.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/39.0.2171.95 Safari/537.36";
            l2.ContentType = "application/x-www-form-urlencoded";
            l2.Host = "prod.acentemapfre.com";
            l2.Headers.Add("Cache-Control: no-cache");

            try
            {
                var p5 = l2.GetRequestStream();
                p5.Write(b, 0, b.Length);
                p5.Close();

                if (new System.IO.StreamReader(l2.GetResponse().GetResponseStream()).ReadToEnd().IndexOf("alert") > 1)
                {
                    log = "Hatalı Kullanıcı Adı Veya Şifre";
                    dur = true;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads the insurance history page with the session cookies and captures its hidden fields
        /// for sigHistory2 to post. Failures are ignored and leave the previous field values in
        /// place.
        /// </summary>
        private void sigHistory()
        {
            HttpWebRequest l3;
            l3 = (HttpWebRequest)WebRequest.Create("https://prod.acentemapfre.com/SigortaGecmisi.aspx");

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy p0 = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    p0.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                l3.Proxy = p0;
            }

            l3.CookieContainer = new CookieContainer();
            foreach (CookieBilgisi c in kukiler)
                l3.CookieContainer.Add(new Uri("https://prod.acentemapfre.com/SigortaGecmisi.aspx"), new Cookie(c.Name, c.Value));

            l3.Method = "GET";
            l3.Accept = "text/html, application/xhtml+xml, */*";
            l3.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/39.0.2171.95 Safari/537.36";
            l3.Host = "prod.acentemapfre.com";
            l3.Headers.Add("Cache-Control: no-cache");
            l3.Headers.Add("Accept-Language: tr-TR");
            l3.Referer = "https://prod.acentemapfre.com/Login.aspx";

            try
            {
                string p33 = new System.IO.StreamReader(l3.GetResponse().GetResponseStream()).ReadToEnd();
                HtmlDocument d3 = new HtmlDocument();
                d3.LoadHtml(p33);

                viewState = d3.DocumentNode.SelectSingleNode("//input[@id='__VIEWSTATE']").GetAttributeValue("value", string.Empty);
                viewStateGenerator = d3.DocumentNode.SelectSingleNode("//input[@id='__VIEWSTATEGENERATOR']").GetAttributeValue("value", string.Empty);
                eventValidation = d3.DocumentNode.SelectSingleNode("//input[@id='__EVENTVALIDATION']").GetAttributeValue("value", string.Empty);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Posts the history page's form state together with a fixed set of literal form fields
        /// (button click coordinates, selected product and contract) to the login page, then
        /// captures the hidden fields of the reply. Request errors here are not caught and
        /// propagate out of saglikTransferiAl.
        /// </summary>
        private void sigHistory2()
        {
            CookieContainer cookies = new CookieContainer();
            foreach (CookieBilgisi c in kukiler)
                cookies.Add(new Uri("https://prod.acentemapfre.com/Saglik/Default.aspx"), new Cookie(c.Name, c.Value, "/"));

            var icerik = "__VIEWSTATE=" + HttpUtility.UrlEncode(viewState) + "&__VIEWSTATEGENERATOR=" + viewStateGenerator + "&__EVENTVALIDATION=" + HttpUtility.UrlEncode(eventValidation) + "&Button2.x=40&Button2.y=9&hdnAction=&hdnAgencyCode=&hdnOperationClassCode=&hdnSubAgencyCode=&hdnTransActionDetailID=&IsPopUp=false&rdIAP=S&SelectedContract=T-03&SelectedProduct=50&ShowProductAndContractDialog=True&txtSelectedProductCode=&txtSelectedProductName=";
            byte[] b = Encoding.UTF8.GetBytes(icerik);

            HttpWebRequest l2;
            l2 = (HttpWebRequest)WebRequest.Create("https://prod.acentemapfre.com/Login.aspx");

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy p0 = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    p0.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                l2.Proxy = p0;
            }

            l2.AllowAutoRedirect = false;
            l2.Method = "POST";
            l2.ContentLength = b.Length;
            l2.CookieContainer = cookies;
            l2.Referer = "https://prod.acentemapfre.com/Login.aspx";
            l2.Accept = "text/html, application/xhtml+xml, */*";
            l2.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/39.0.2171.95 Safari/537.36";
            l2.ContentType = "application/x-www-form-urlencoded";
            l2.Host = "prod.acentemapfre.com";
            l2.Headers.Add("Cache-Control: no-cache");

            var p5 = l2.GetRequestStream();
            p5.Write(b, 0, b.Length);
            p5.Close();

            string p33 = new System.IO.StreamReader(l2.GetResponse().GetResponseStream()).ReadToEnd();

            try
            {
                HtmlDocument d3 = new HtmlDocument();
                d3.LoadHtml(p33);

                viewState = d3.DocumentNode.SelectSingleNode("//input[@id='__VIEWSTATE']").GetAttributeValue("value", string.Empty);
                viewStateGenerator = d3.DocumentNode.SelectSingleNode("//input[@id='__VIEWSTATEGENERATOR']").GetAttributeValue("value", string.Empty);
                eventValidation = d3.DocumentNode.SelectSingleNode("//input[@id='__EVENTVALIDATION']").GetAttributeValue("value", string.Empty);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Opens the policy export page. The reply is discarded and its form state is not captured,
        /// so the report request that follows posts only its own fields.
        /// </summary>
        private void saglikGetPolicies()
        {
            HttpWebRequest l4;
            l4 = (HttpWebRequest)WebRequest.Create("https://prod.acentemapfre.com/Saglik/ISLEMLER/Policelestirme/PoliceKesimAktarim.aspx");

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy p0 = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    p0.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                l4.Proxy = p0;
            }

            l4.CookieContainer = new CookieContainer();
            foreach (CookieBilgisi c in kukiler)
                l4.CookieContainer.Add(new Uri("https://prod.acentemapfre.com/SigortaGecmisi.aspx"), new Cookie(c.Name, c.Value));

            l4.Method = "GET";
            l4.Accept = "text/html, application/xhtml+xml, */*";
            l4.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/39.0.2171.95 Safari/537.36";
            l4.Host = "prod.acentemapfre.com";
            l4.Headers.Add("Cache-Control: no-cache");
            l4.Headers.Add("Accept-Language: tr-TR");
            l4.Referer = "https://prod.acentemapfre.com/SigortaGecmisi.aspx";

            try
            {
                new System.IO.StreamReader(l4.GetResponse().GetResponseStream()).ReadToEnd();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Posts the date range to the export page and looks in the reply for the report path. The
        /// text from the first Order_ up to the next Init.aspx is kept in raporAdresi; for example,
        /// Order_12/Init.aspx yields Order_12/. The dates come from ToShortDateString, so their
        /// format follows the current culture. If Order_ is absent, raporAdresi keeps its previous
        /// value.
        /// </summary>
        private void saglikRaporAl(DateTime bastarih, DateTime bittarih)
        {
            CookieContainer cookies = new CookieContainer();
            foreach (CookieBilgisi c in kukiler)
                cookies.Add(new Uri("https://prod.acentemapfre.com/Saglik/Default.aspx"), new Cookie(c.Name, c.Value, "/"));

            var d6 = "btnDownloadPolicy.x=43&btnDownloadPolicy.y=9&txtStartDate=" + bastarih.ToShortDateString() + "&txtEndDate=" + bittarih.ToShortDateString() + "";
            byte[] b6 = Encoding.UTF8.GetBytes(d6);

            HttpWebRequest l5;
            l5 = (HttpWebRequest)WebRequest.Create("https://prod.acentemapfre.com/Saglik/ISLEMLER/Policelestirme/PoliceKesimAktarim.aspx");

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy p0 = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    p0.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                l5.Proxy = p0;
            }

            l5.AllowAutoRedirect = false;
            l5.Method = "POST";
            l5.ContentLength = b6.Length;
            l5.CookieContainer = cookies;
            l5.Referer = "https://prod.acentemapfre.com/Saglik/ISLEMLER/Policelestirme/PoliceKesimAktarim.aspx";
            l5.Accept = "text/javascript, application/javascript";
            l5.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/39.0.2171.95 Safari/537.36";
            l5.ContentType = "application/x-www-form-urlencoded";
            l5.Host = "prod.acentemapfre.com";
            l5.Headers.Add("Cache-Control: no-cache");

            var p6 = l5.GetRequestStream();
            p6.Write(b6, 0, b6.Length);
            p6.Close();

            string p35 = new System.IO.StreamReader(l5.GetResponse().GetResponseStream()).ReadToEnd();

            int start_2 = 0;
            int end_2 = 0;

            try
            {
                if (p35.IndexOf("Order_") > -1)
                {
                    start_2 = p35.IndexOf("Order_");
                    // If no Init.aspx follows, IndexOf returns -1, the computed length is negative
                    // and Substring throws; the catch then leaves raporAdresi unchanged.
                    end_2 = p35.IndexOf("Init.aspx", start_2);
                    raporAdresi = p35.Substring(start_2, end_2 - start_2);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Downloads the report by appending Init.aspx to the stored prefix under the export folder
        /// and returns its text. Any failure returns an empty string, which saglikXmlOku cannot
        /// parse, so that case ends with status 5.
        /// </summary>
        private string saglikRaporIndir()
        {
            HttpWebRequest l6;
            l6 = (HttpWebRequest)WebRequest.Create("https://prod.acentemapfre.com/Saglik/ISLEMLER/Policelestirme/" + raporAdresi + "Init.aspx");

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy p0 = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                    p0.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                l6.Proxy = p0;
            }

            l6.CookieContainer = new CookieContainer();
            foreach (CookieBilgisi c in kukiler)
                l6.CookieContainer.Add(new Uri("https://prod.acentemapfre.com/SigortaGecmisi.aspx"), new Cookie(c.Name, c.Value));

            l6.Method = "GET";
            l6.Accept = "text/html, application/xhtml+xml, */*";
            l6.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/39.0.2171.95 Safari/537.36";
            l6.Host = "prod.acentemapfre.com";
            l6.Headers.Add("Cache-Control: no-cache");
            l6.Headers.Add("Accept-Language: tr-TR");
            l6.Referer = "https://prod.acentemapfre.com/Saglik/ISLEMLER/Policelestirme/PoliceKesimAktarim.aspx";

            string sonuc = string.Empty;

            try
            {
                sonuc = new System.IO.StreamReader(l6.GetResponse().GetResponseStream()).ReadToEnd();
            }
            catch (Exception)
            {
            }

            return sonuc;
        }

        /// <summary>
        /// Parses the health report. Each RAPOR element holds POLICE headers and DETAY and KALEM
        /// lines with premiums, insured persons and installments. A policy already in KontrolList
        /// with the same policy, endorsement and renewal numbers is skipped. One already in
        /// aktarilanPoliceler with the same reference and policy number only gains another insured
        /// person. Any other becomes a new PoliceSurrogate. An exception anywhere in a RAPOR
        /// element abandons the rest of that element and counts it once in IsHatali.
        /// </summary>
        public List<PoliceSurrogate> saglikXmlOku(string dosya)
        {
            log = Durum.Log(0);
            barDurum.Durum++;
            Log("POLICE TRANSFERİ", string.Empty);

            log = Durum.Log(6);
            barDurum.Durum++;

            try
            {
                XDocument xmlDosya;

                // dosya is treated as a file path when it contains .xml anywhere, and as XML text
                // otherwise. The byte order mark character is removed in both cases before
                // parsing.
                if (dosya.IndexOf(".xml") > -1)
                {
                    xmlDosya = XDocument.Parse(new StreamReader(new FileStream(dosya, FileMode.Open, FileAccess.Read)).ReadToEnd().Replace("\uFEFF", string.Empty));
                }
                else
                {
                    dosya = dosya.Replace("\uFEFF", string.Empty);
                    xmlDosya = XDocument.Parse(dosya);
                }

                #region Liste

                // Header fields use .Value, which throws on a missing element. Person, rate and
                // installment fields use string casts, which give null instead; the code below
                // checks for those nulls.
                var policeKodlari = xmlDosya.Descendants("RAPOR").Select(xml => new
                {
                    Policeler = xml.Elements("POLICE").Select(p => new
                    {
                        PoliceNo = p.Element("AP-UNIT-CODE").Value,
                        ReferansNo = p.Element("AP-REFERANCE-NO").Value,
                        YenilemeNo = p.Element("AP-PORTFOLIO-CODE").Value,
                        ZeyilNo = p.Element("AP-END-NO").Value,
                        ZeyilKodu = p.Element("AP-END-TYPE").Value,
                        AcenteNo = p.Element("AP-ADMIN-PRODUCER-CODE").Value,
                        UrunKodu = p.Element("AP-PRODUCT").Value,
                        SigortaEttirenAdi = p.Element("AP-HOLDER-NAME").Value,
                        SigortaEttirenTCVergi = p.Element("AP-HOLDER-TAX-CODE").Value,
                        SigortaEttirenAdresi = p.Element("AP-HOLDER-PRINCIPAL-ADDRESS").Value,
                        PoliceDurumu = p.Element("AP-STATUS").Value,
                        TanzimTarihi = p.Element("AP-TRANSACTION-DATE").Value,
                        BaslangicTarihi = p.Element("AP-BEGIN-DATE").Value,
                        BitisTarihi = p.Element("AP-END-DATE").Value,
                        KurHesabi = p.Elements("KURHESAPLAR").Select(k => new
                        {
                            Liste = k.Elements("KURHESAP").Select(kr => new
                            {
                                DovizTipi = (string)kr.Element("PF_CURRENCY_CODE"),
                                Kur = (string)kr.Element("PF_EXCHANGE_RATE")
                            })
                        })
                    }),
                    Detaylar = xml.Elements("DETAY").Select(d => new
                    {
                        Kalemler = d.Elements("KALEM").Select(k => new
                        {
                            Primler = k.Elements("PRIM").Select(pr => new
                            {
                                ZeyilNo = pr.Element("SS-END-NO").Value,
                                NetPrim = pr.Element("SS-PURE-PREMIUM").Value,
                                GiderVergisi = pr.Element("SS-TAX").Value,
                                Komisyon = pr.Element("SS-COMMISSION").Value,
                                ZeyilAdi = pr.Element("SS-END-NAME").Value
                            }),
                            Sigortalilar = k.Elements("SIGORTALI").Select(sg => new
                            {
                                SigortaliAdi = (string)sg.Element("SA-SURNAME"),
                                SigortaliSoyadi = (string)sg.Element("SA-NAME"),
                                SigortaliDogumTarihi = (string)sg.Element("SA-BIRTH-DATE"),
                                SigortaliVergiNo = (string)sg.Element("SA-TAX-CODE"),
                                SigortaliTCVergi = (string)sg.Element("SA-SSN-CODE"),
                                SigortaliAdres = (string)sg.Element("SA-ADDRESS")
                            }),
                            Taksitler = k.Elements("TAKSITLER").Select(t => new
                            {
                                Liste = t.Elements("TAKSIT").Select(tk => new
                                {
                                    TaksitTarihi = (string)tk.Element("PC-APPLICATION-DATE"),
                                    TaksitTutar = (string)tk.Element("PC-AMOUNT")
                                })
                            })
                        })
                    })
                });

                #endregion

                // IsOkunan counts RAPOR elements, so a report holding many policies in one RAPOR
                // adds only one.
                IsOkunan += policeKodlari.Count();
                barDurum.Durum++;

                foreach (var rapor in policeKodlari)
                {
                    try
                    {
                        foreach (var pol in rapor.Policeler)
                        {
                            var pol_ekle = new PoliceSurrogate();
                            pol_ekle.Sigortalilar = new List<PoliceSigortaliSurregate>();

                            if (!(KontrolList.Where(x => x.PoliceNo == pol.PoliceNo && x.ZeyilNo == pol.ZeyilNo && x.YenilemeNo == pol.YenilemeNo).Count() > 0))
                            {
                                // Matches on reference and policy number among all collected
                                // policies. A match means this POLICE row adds one more insured
                                // person to an existing policy instead of creating a new one.
                                var mevcut = aktarilanPoliceler.Where(x => x.PoliceReferans == pol.ReferansNo && x.PoliceNo == pol.PoliceNo).FirstOrDefault();

                                if (mevcut != null)
                                {
                                    var sigortali = new PoliceSigortaliSurregate();
                                    bool bulundu = false;

                                    // The nested loops walk every detail line. break leaves only
                                    // the person loop, so each later line with a named person
                                    // overwrites the same sigortali object and the last such line
                                    // wins. Its premiums come from the last PRIM of that line,
                                    // with gross set equal to net.
                                    foreach (var detay in rapor.Detaylar)
                                    {
                                        foreach (var kalem in detay.Kalemler)
                                        {
                                            bulundu = true;

                                            foreach (var kisi in kalem.Sigortalilar)
                                            {
                                                if (kisi.SigortaliAdi != null && bulundu)
                                                {
                                                    sigortali.Adi = kisi.SigortaliAdi;
                                                    sigortali.Soyadi = kisi.SigortaliSoyadi;
                                                    sigortali.DogumTarihi = Convert.ToDateTime(kisi.SigortaliDogumTarihi);
                                                    sigortali.Adres = kisi.SigortaliAdres;
                                                    sigortali.KimlikNo = kisi.SigortaliTCVergi;
                                                    // An 11-character identifier gives type 0; any other
                                                    // length gives type 1.
                                                    sigortali.KimlikTipi = sigortali.KimlikNo.Length == 11 ? 0 : 1;
                                                    sigortali.Unvani = sigortali.Adi + " " + sigortali.Soyadi;

                                                    foreach (var prim in kalem.Primler)
                                                    {
                                                        sigortali.NetPrim = decimal.Parse(prim.NetPrim);
                                                        sigortali.BrutPrim = sigortali.NetPrim;
                                                        sigortali.Komisyon = decimal.Parse(prim.Komisyon);
                                                    }

                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    // The person is added even when no line had a named person; in
                                    // that case it carries only the values the new object started
                                    // with.
                                    mevcut.Sigortalilar.Add(sigortali);
                                }
                                else
                                {
                                    pol_ekle.PoliceReferans = pol.ReferansNo;
                                    pol_ekle.PoliceNo = pol.PoliceNo;
                                    pol_ekle.YenilemeNo = pol.YenilemeNo;
                                    pol_ekle.ZeyilNo = pol.ZeyilNo;
                                    pol_ekle.ZeyilKodu = pol.ZeyilKodu;
                                    pol_ekle.UrunKodu = pol.UrunKodu;
                                    pol_ekle.AcenteNo = pol.AcenteNo;
                                    pol_ekle.SigortaEttirenAdresi = pol.SigortaEttirenAdresi;
                                    pol_ekle.SigortaEttirenTCVergi = pol.SigortaEttirenTCVergi;
                                    pol_ekle.SirketKodu = "MAPFRE";
                                    pol_ekle.SirketAdi = "MAPFRE SİGORTA";
                                    pol_ekle.SirketID = SirketSifre;
                                    pol_ekle.isAktif = (pol.PoliceDurumu == "AKTİF POLİÇE");

                                    var ad = string.Empty;

                                    // When the header carries no holder name, the holder is looked
                                    // up among the insured persons by matching identifier. break
                                    // again leaves only the innermost loop, so a later match
                                    // overwrites an earlier one.
                                    if (pol.SigortaEttirenAdi == string.Empty)
                                    {
                                        foreach (var detay in rapor.Detaylar)
                                        {
                                            foreach (var kalem in detay.Kalemler)
                                            {
                                                foreach (var ara in kalem.Sigortalilar)
                                                {
                                                    if (ara.SigortaliTCVergi == pol.SigortaEttirenTCVergi)
                                                    {
                                                        pol_ekle.SigortaEttirenSoyadi = ara.SigortaliSoyadi;
                                                        pol_ekle.SigortaEttirenAdi = ara.SigortaliAdi;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Otherwise the trimmed name is split at its last space:
                                        // the final word becomes the surname and everything before
                                        // it the first name, so A B C gives first name A B and
                                        // surname C. A single-word name has no space, Substring
                                        // gets length -1 and throws, and the whole RAPOR is
                                        // counted in IsHatali.
                                        ad = pol.SigortaEttirenAdi.Trim();
                                        pol_ekle.SigortaEttirenSoyadi = ad.Substring(ad.LastIndexOf(' ') + 1, ad.Length - ad.LastIndexOf(' ') - 1);
                                        pol_ekle.SigortaEttirenAdi = ad.Substring(0, ad.LastIndexOf(' '));
                                    }
                                    // The dates arrive with a midnight time suffix; the suffix is
                                    // cut and the rest is parsed with the current culture.
                                    pol_ekle.TanzimTarihi = DateTime.Parse(pol.TanzimTarihi.Replace("T00:00:00", string.Empty));
                                    pol_ekle.BaslangicTarihi = DateTime.Parse(pol.BaslangicTarihi.Replace("T00:00:00", string.Empty));
                                    pol_ekle.BitisTarihi = DateTime.Parse(pol.BitisTarihi.Replace("T00:00:00", string.Empty));
                                    pol_ekle.Ay = pol_ekle.TanzimTarihi.Month;
                                    pol_ekle.Yil = pol_ekle.TanzimTarihi.Year;
                                    // Holder identity comes from length alone: 11 characters give
                                    // a TC flag of true and type 0, anything else false and type
                                    // 1.
                                    pol_ekle.SigortaEttirenisTC = pol_ekle.SigortaEttirenTCVergi.Length == 11 ? true : false;
                                    pol_ekle.SEKimlikTipi = pol_ekle.SigortaEttirenTCVergi.Length == 11 ? 0 : 1;

                                    // Branch, premiums, insured person, currency and installments
                                    // are recomputed for each detail element, so with several
                                    // DETAY elements the last one's values remain.
                                    foreach (var detay in rapor.Detaylar)
                                    {
                                        #region Branş

                                        try
                                        {
                                            // Same branch lookup as in transfer, with 19 as the
                                            // fallback number.
                                            Branslar.Brans GetBrans = Branslar.branslar.Find(x => x.SirketKodu == "MAPFRE" && x.UrunKodu == pol_ekle.UrunKodu);

                                            if (GetBrans != null)
                                            {
                                                pol_ekle.Brans = GetBrans.BransAdi;
                                                pol_ekle.BransNo = GetBrans.BransNo;
                                            }
                                            else
                                                pol_ekle.BransNo = 19;
                                        }
                                        catch
                                        {
                                        }
                                        #endregion

                                        pol_ekle.isPolice = false;
                                        pol_ekle.DisAcente = isDisAcente;

                                        bool primBulundu = false;

                                        foreach (var kalem in detay.Kalemler)
                                        {
                                            // Only PRIM rows carrying the policy's endorsement
                                            // number supply premiums, and gross equals net because
                                            // no separate gross figure is read. Once any row
                                            // matches, primBulundu stays true for the remaining
                                            // lines of the same detail.
                                            foreach (var prim in kalem.Primler.Where(x => x.ZeyilNo == pol_ekle.ZeyilNo))
                                            {
                                                primBulundu = true;
                                                pol_ekle.NetPrim = decimal.Parse(prim.NetPrim);
                                                pol_ekle.BrutPrim = pol_ekle.NetPrim;
                                                pol_ekle.Komisyon = decimal.Parse(prim.Komisyon);
                                                // Tax is parsed only when present. decimal.Parse
                                                // uses the current culture, so these premium strings
                                                // must use its decimal separator.
                                                if (prim.GiderVergisi != string.Empty)
                                                    pol_ekle.GiderVergisi = decimal.Parse(prim.GiderVergisi);
                                                pol_ekle.KayitTarihi = pol_ekle.TanzimTarihi;
                                                pol_ekle.ZeyilAdi = prim.ZeyilAdi;

                                                #region Zeyil

                                                try
                                                {
                                                    if (pol_ekle.ZeyilKodu == string.Empty) pol_ekle.ZeyilKodu = "0";
                                                    if (pol_ekle.ZeyilKodu != "0" && pol_ekle.ZeyilKodu != null)
                                                    {
                                                        switch (pol_ekle.ZeyilKodu)
                                                        {
                                                            case "01":
                                                                pol_ekle.ZeyilKodu = pol_ekle.isAktif ? "Y" : "I";
                                                                break;
                                                            case "02":
                                                                pol_ekle.ZeyilKodu = "0";
                                                                break;
                                                            case "03":
                                                                pol_ekle.ZeyilKodu = "0";
                                                                break;
                                                            case "04":
                                                                pol_ekle.ZeyilKodu = "A";
                                                                break;
                                                            case "05":
                                                                pol_ekle.ZeyilKodu = "E";
                                                                break;
                                                            case "06":
                                                                pol_ekle.ZeyilKodu = "A";
                                                                break;
                                                            default:
                                                                pol_ekle.ZeyilKodu = "Z";
                                                                break;
                                                        }
                                                    }
                                                }
                                                catch
                                                {
                                                }

                                                #endregion
                                            }

                                            #region Sigortalı

                                            foreach (var kisi in kalem.Sigortalilar)
                                            {
                                                // The first named person on a line, once a premium
                                                // match has been found, becomes the insured person;
                                                // later lines can overwrite it.
                                                if (kisi.SigortaliAdi != null && primBulundu)
                                                {
                                                    pol_ekle.SigortaliAdi = kisi.SigortaliAdi;
                                                    pol_ekle.SigortaliSoyadi = kisi.SigortaliSoyadi;
                                                    // The birth date is kept as text with its midnight
                                                    // suffix removed.
                                                    pol_ekle.SigortaliDogumTarihi = kisi.SigortaliDogumTarihi.Replace("T00:00:00", string.Empty);
                                                    pol_ekle.SigortaliAdres = kisi.SigortaliAdres;
                                                    pol_ekle.TCVergiNo = kisi.SigortaliTCVergi;
                                                    pol_ekle.isTC = pol_ekle.TCVergiNo.Length == 11;
                                                    pol_ekle.SKimlikTipi = pol_ekle.TCVergiNo.Length == 11 ? 0 : 1;
                                                    break;
                                                }
                                            }

                                            #endregion

                                            #region Döviz

                                            // Each rate row replaces the previous result, so the
                                            // last row decides. TL or a missing code copies the
                                            // amounts with rate 1. Any other code converts with
                                            // the rate string after its dots become commas, so
                                            // 30.5 becomes 30,5; this parse relies on a current
                                            // culture that uses a comma as decimal separator.
                                            // Unlike transfer, the converted amounts are not
                                            // rounded.
                                            foreach (var kurlar in pol.KurHesabi)
                                            {
                                                foreach (var khb in kurlar.Liste)
                                                {
                                                    if (khb.DovizTipi == "TL" || khb.DovizTipi == null)
                                                    {
                                                        pol_ekle.NetPrimTL = pol_ekle.NetPrim;
                                                        pol_ekle.BrutPrimTL = pol_ekle.BrutPrim;
                                                        pol_ekle.KomisyonTL = pol_ekle.Komisyon;
                                                        pol_ekle.GiderVergisiTL = pol_ekle.GiderVergisi;
                                                        pol_ekle.DovizTipi = "TL";
                                                        pol_ekle.Kur = 1;
                                                    }
                                                    else
                                                    {
                                                        pol_ekle.DovizTipi = khb.DovizTipi;
                                                        pol_ekle.Kur = float.Parse(khb.Kur.Replace('.', ','));
                                                        pol_ekle.NetPrimTL = pol_ekle.NetPrim * decimal.Parse(khb.Kur.Replace('.', ','));
                                                        pol_ekle.BrutPrimTL = pol_ekle.BrutPrim * decimal.Parse(khb.Kur.Replace('.', ','));
                                                        pol_ekle.KomisyonTL = pol_ekle.Komisyon * decimal.Parse(khb.Kur.Replace('.', ','));
                                                        pol_ekle.GiderVergisiTL = pol_ekle.GiderVergisi * decimal.Parse(khb.Kur.Replace('.', ','));
                                                    }
                                                }
                                            }

                                            #endregion

                                            #region Taksitler

                                            // The installment list is recreated for every KALEM,
                                            // so only the last line's installments remain on the
                                            // policy.
                                            pol_ekle.Taksit = new List<TaksitlerSurregate>();
                                            TaksitlerSurregate tak;
                                            var TaksitNo = 1;
                                            var TT = string.Empty;

                                            foreach (var taksitler in kalem.Taksitler)
                                            {
                                                foreach (var cek in taksitler.Liste.ToList())
                                                {
                                                    // A row is used only when it has an amount and a
                                                    // premium match has been found in this detail.
                                                    if (cek.TaksitTutar != null && primBulundu)
                                                    {
                                                        tak = new TaksitlerSurregate();
                                                        tak.TaksitNo = TaksitNo;
                                                        tak.Tarih = Convert.ToDateTime(cek.TaksitTarihi.Replace('-', '.'));

                                                        // Amounts are cut, not rounded, to two decimals and
                                                        // then parsed with invariant rules: 123.456 becomes
                                                        // 123.45 and 123 stays 123. A single decimal digit,
                                                        // as in 123.4, makes Substring(0, 2) throw and
                                                        // counts the whole RAPOR in IsHatali. An amount of
                                                        // exactly 0 is not parsed and keeps the
                                                        // installment's initial value.
                                                        if (cek.TaksitTutar != "0")
                                                        {
                                                            var param = cek.TaksitTutar.Split('.');

                                                            if (param.Count() == 1)
                                                            {
                                                                TT = param[0];
                                                            }
                                                            else
                                                            {
                                                                TT = param[0] + "." + param[1].Substring(0, 2);
                                                            }

                                                            tak.Tutar = decimal.Parse(TT, CultureInfo.InvariantCulture);
                                                        }

                                                        // Positive installments are negated when the gross
                                                        // premium is negative, as in transfer.
                                                        if (pol_ekle.BrutPrim < 0 && tak.Tutar > 0)
                                                            tak.Tutar *= -1;

                                                        tak.OdenenTutar = 0;
                                                        tak.AlinanTutar = 0;
                                                        tak.SanalPos = pol_ekle.SanalPos;
                                                        tak.isPolice = false;
                                                        tak.isSirket = true;
                                                        pol_ekle.Taksit.Add(tak);
                                                        TaksitNo++;
                                                    }
                                                }
                                            }

                                            // The same balancing as in xmlOku, but without the
                                            // count check: with no installments and a non-zero
                                            // premium, First throws and the RAPOR is counted in
                                            // IsHatali.
                                            if (pol_ekle.Taksit.Sum(x => x.Tutar) != pol_ekle.BrutPrim)
                                            {
                                                pol_ekle.Taksit.First().Tutar += pol_ekle.BrutPrim - pol_ekle.Taksit.Sum(x => x.Tutar);
                                            }

                                            #endregion
                                        }
                                    }

                                    // Joins first and last name with a space, which gives a lone
                                    // space when no insured person was found.
                                    pol_ekle.SigortaliUnvan = pol_ekle.SigortaliAdi + " " + pol_ekle.SigortaliSoyadi;
                                    // A new policy is added once per POLICE row, after all of its
                                    // detail elements have been applied.
                                    aktarilanPoliceler.Add(pol_ekle);
                                    IsTransfer++;
                                    barDurum.Durum++;
                                }
                            }
                            else
                            {
                                // A skipped duplicate only advances progress; this method does not
                                // increment IsKayitli.
                                barDurum.Durum++;
                            }
                        }
                    }
                    catch
                    {
                        // Any exception in this RAPOR element discards its remaining policies,
                        // though policies already added from it stay in the list.
                        IsHatali++;
                        barDurum.Durum++;
                    }
                }
                // As in transfer, status 10 marks the end of parsing, and the upload starts only
                // when the shared list is not empty.
                log = Durum.Log(10);
                barDurum.Durum++;
                if (aktarilanPoliceler.Count > 0)
                    servisHavuzEkle();
                else if (IsOkunan > 0)
                    Log(IsOkunan.ToString() + " Poliçe Okundu,", string.Empty);
            }
            catch
            {
                // Reached when the report cannot be read or parsed, including an empty download;
                // status 5 is logged and the list collected so far is returned.
                log = Durum.Log(5);
                barDurum.Durum++;
                Log(log, "Error Hatası !!!");

            }

            return aktarilanPoliceler;
        }
        #endregion
    }
}
