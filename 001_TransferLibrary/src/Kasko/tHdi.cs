/*
 * Fetches policy records one day at a time over HTTP, turns each record that passes a filter into
 * a PoliceSurrogate, and hands the results and status messages to a PoliceService client. transfer
 * and daskYeni follow the same path: for each day from bastarih across the Fark span they build a
 * dated request, parse the XML reply into anonymous policy shapes, and check each policy number
 * against the HavuzKontrol list. Each kept policy has its premiums, parties, vehicle, property,
 * risk address, installments, endorsement and branch mapped onto a surrogate, which is added to
 * the shared lei list. Progress is visible only through the public counters, the barDurum.Durum
 * tick and the log string, none of which this class resets between calls. Only daskYeni sends the
 * collected list on, through yaz(), whose asynchronous result arrives in HavuzEkleTamamlandi;
 * every status message goes through yaz(string, string).
 */
namespace TransferLibrary
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.ServiceModel;
    using System.Text;
    using System.Xml.Linq;
    using tbar;
    using TransferLibrary.ServicePolice;
    using BeltaVik;

    /// <summary>
    /// Run settings and results are all public fields that a caller sets before a run and reads
    /// afterwards. An instance keeps its state across calls: lei and every counter only grow, so a
    /// fresh instance per run is what gives per-run totals and a per-run list.
    /// </summary>
    public class tHdi
    {
        /// <summary>
        /// Collects every PoliceSurrogate built by transfer or daskYeni. Both methods return this
        /// same list object, and yaz() sends all of it, so a second call on one instance returns
        /// and sends the first call's records again along with the new ones.
        /// </summary>
        private List<PoliceSurrogate> lei = new List<PoliceSurrogate>();
        /// <summary>
        /// Holds the latest Durum.Log status text: Log(0) when a run starts, Log(10) once the day
        /// loop has finished, Log(5) after a failure that ended the run or broke the service reply.
        /// </summary>
        public string log = string.Empty;
        /// <summary>
        /// Progress ticker shared with the caller. Durum goes up at each milestone (run start, each
        /// parsed day, each policy added, each policy finished or failed, run end, saved reply), so
        /// it counts steps rather than policies; one added policy alone moves it by two.
        /// </summary>
        public BarDurum barDurum = new BarDurum();
        public bool dur;
        /// <summary>
        /// Copied onto every policy and every installment built in this class; it also sets each
        /// policy's TahsilatSekli to 1 when true and 0 when false.
        /// </summary>
        public bool SanalPos;
        /// <summary>
        /// Copied into each policy's DisAcente as the last mapping step.
        /// </summary>
        public bool isDisAcente;
        public int Limit;
        /// <summary>
        /// Length of the day loop, counted from bastarih. Offsets 0 through TotalDays inclusive are
        /// queried: the default zero still fetches bastarih itself, 2 days fetches three days, and
        /// 2.5 days fetches offsets 0, 1 and 2.
        /// </summary>
        public TimeSpan Fark;
        /// <summary>
        /// Running total of returned records flagged isPolice, added to in HavuzEkleTamamlandi each
        /// time a service reply arrives, so it changes after daskYeni has already returned.
        /// </summary>
        public int IsKaydedilen;
        /// <summary>
        /// Endpoint passed, with a named configuration, to every PoliceServiceClient created in
        /// yaz() and yaz(string, string).
        /// </summary>
        public EndpointAddress epPolice;
        /// <summary>
        /// Written into the PerID of every log entry.
        /// </summary>
        public int PerID;
        /// <summary>
        /// The methods below take a parameter with this same name, which shadows the field;
        /// SirketID on each policy comes from that parameter, not from here.
        /// </summary>
        public int SirketSifre;
        /// <summary>
        /// Credentials sent with every PoliceService call, both the bulk insert and each log write;
        /// they are separate from the kullanici and sifre pair that goes into the feed URL.
        /// </summary>
        public string perKullanici = string.Empty;
        public string perSifre = string.Empty;
        /// <summary>
        /// Used as FormAdi on every log entry.
        /// </summary>
        public string SirketAdi = string.Empty;
        /// <summary>
        /// Number of policy elements found in all replies, counted before filtering, so it includes
        /// records later kept out or failed.
        /// </summary>
        public int IsOkunan;
        /// <summary>
        /// Number of policies fully mapped and added to lei.
        /// </summary>
        public int IsTransfer;
        /// <summary>
        /// Number of policies kept out by the HavuzKontrol filter.
        /// </summary>
        public int IsKayitli;
        /// <summary>
        /// Number of policies whose mapping threw; they are not added to lei.
        /// </summary>
        public int IsHatali;
        /// <summary>
        /// Flips the HavuzKontrol filter: false keeps only policies whose number is absent from the
        /// list, true keeps only those already in it.
        /// </summary>
        public bool isKosullu;

        /// <summary>
        /// Runs the fetch-filter-map loop and returns lei without sending it anywhere. kullanici
        /// and sifre go into each request URL, SirketSifre becomes each policy's SirketID, and k
        /// supplies the policy numbers for the filter. The number of days comes from the Fark
        /// field, not from bittarih. A failure outside one policy's mapping (the request, reading
        /// the body, parsing the XML or counting the day's policies) ends the whole loop through
        /// the outer catch, and lei is still returned with whatever had been added by then.
        /// </summary>
        public List<PoliceSurrogate> transfer(string kullanici, string sifre, int SirketSifre, DateTime bastarih, DateTime bittarih, List<HavuzKontrol> k)
        {
            string str11;
            string str2;
            string[] strArray;
            Branslar.Brans brans;
            // Status is reset to the start state and a start entry is logged before any request is
            // made.
            this.log = Durum.Log(0);
            BarDurum durum = this.barDurum;
            durum.Durum++;
            // The start entry goes out with an empty LogTanim, the form every non-error message in
            // this class uses; error entries pass the Decode(-1751787449) label instead.
            this.yaz(ProjectData.Decode(-1751888187), string.Empty);
            try
            {
                // The <= makes the span inclusive, so Fark of 3 days queries bastarih plus the
                // three days after it; TotalDays is a double, so a fractional span is cut at the
                // last whole day.
                for (int gun = 0; gun <= this.Fark.TotalDays; gun++)
                {
                    // Each iteration works on bastarih plus the offset; any time of day carries
                    // over, but only year, month and day reach the URL.
                    DateTime time = bastarih.AddDays((double) gun);
                    // Month and day become strings, with the Decode(-1751815979) value put in
                    // front of any single-digit number so both single- and double-digit values
                    // follow one layout; year + month + day is then placed twice in the URL, so
                    // each request names a single day.
                    string str = !(time.Month >= 10) ? (ProjectData.Decode(-1751815979) + time.Month.ToString()) : time.Month.ToString();
                    if (time.Day >= 10)
                    {
                        str11 = time.Day.ToString();
                    }
                    else
                    {
                        string[] textArray2 = new string[] { ProjectData.Decode(-1751815979), time.Day.ToString() };
                        str11 = string.Concat(textArray2);
                    }
                    // The URL is built by plain concatenation: a fixed prefix, the feed user, a
                    // constant, the password, another constant, the day string, a third constant
                    // and the day string again. The user and password are not escaped, so
                    // characters with meaning inside a URL pass through unchanged.
                    HttpWebRequest request = (HttpWebRequest) WebRequest.Create(ProjectData.Decode(-1752101748) + kullanici + ProjectData.Decode(-1752101686) + sifre + ProjectData.Decode(-1752101666) + time.Year.ToString() + str + str11 + ProjectData.Decode(-1752101679) + time.Year.ToString() + str + str11);
                    // Redirects are turned off, so only the first reply from this address is read.
                    request.AllowAutoRedirect = false;
                    // Method, Accept, User-Agent and one extra header are fixed constants, and
                    // Host is set explicitly rather than taken from the URL.
                    request.Method = ProjectData.Decode(-1751902043);
                    request.Accept = ProjectData.Decode(-1751901845);
                    request.UserAgent = ProjectData.Decode(-1751877300);
                    request.Host = ProjectData.Decode(-1752101856);
                    request.Headers.Add(ProjectData.Decode(-1751869837));
                    // GetResponse throws on network failures and error status codes; such an
                    // exception is not caught per day, so it ends the whole run through the outer
                    // catch and the later days are never queried.
                    WebResponse response = request.GetResponse();
                    // The whole reply body is read into one string using the encoding named by the
                    // Decode(-1751901793) constant, before any check or parsing.
                    string str13 = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(ProjectData.Decode(-1751901793))).ReadToEnd();
                    // A reply containing the Decode(-1752101887) marker is skipped for that day
                    // without parsing and without any counter or progress change; only replies
                    // without it are read as XML.
                    if (str13.IndexOf(ProjectData.Decode(-1752101887)) == -1)
                    {
                        // This query is deferred: XDocument.Parse runs once when it is built,
                        // while the projection reruns on every enumeration, once for Count() and
                        // again for the foreach. Scalar fields and the single containers behind
                        // Sigortali, SigortaEttiren, Araclar and Rizikolar use First(), which
                        // throws when the element is missing; because Count() sits outside the
                        // per-policy try, that ends the whole run. The nested collections stay
                        // lazy, so their number parsing runs only at the ToList() calls below,
                        // inside the per-policy try.
                        var enumerable3 = from a in XDocument.Parse(str13).Descendants(ProjectData.Decode(-1751895893))
                                          select new
                                          {
                                              PoliceNo = a.Descendants(ProjectData.Decode(-1751836533)).First().Value,
                                              ZeyilNo = a.Descendants(ProjectData.Decode(-1752101913)).First().Value,
                                              ZeyilKodu = a.Descendants(ProjectData.Decode(-1751883815)).First().Value,
                                              ZeyilAdi = a.Descendants(ProjectData.Decode(-1751884235)).First().Value,
                                              YenilemeNo = a.Descendants(ProjectData.Decode(-1752102027)).First().Value,
                                              AcenteNo = a.Descendants(ProjectData.Decode(-1751883408)).First().Value,
                                              UrunKodu = a.Descendants(ProjectData.Decode(-1751804671)).First().Value,
                                              TanzimTar = a.Descendants(ProjectData.Decode(-1752101934)).First().Value,
                                              BaslangicTar = a.Descendants(ProjectData.Decode(-1751899915)).First().Value,
                                              BitisTar = a.Descendants(ProjectData.Decode(-1751899894)).First().Value,
                                              IsAktif = a.Descendants(ProjectData.Decode(-1751899849)).First().Value,
                                              Sigortali = from b in a.Descendants(ProjectData.Decode(-1752101981)).First().Descendants(ProjectData.Decode(-1751810115))
                                                          select new
                                                          {
                                                              // Every insured field is read with First(), so each
                                                              // listed child must be present in every insured
                                                              // element, or Sigortali.ToList() below throws and
                                                              // the policy is counted in IsHatali.
                                                              Adi = b.Descendants(ProjectData.Decode(-1751810196)).First().Value,
                                                              TCKimlikNo = b.Descendants(ProjectData.Decode(-1752102002)).First().Value,
                                                              VergiNo = b.Descendants(ProjectData.Decode(-1751898917)).First().Value,
                                                              TurTip = b.Descendants(ProjectData.Decode(-1751898938)).First().Value,
                                                              Adres = b.Descendants(ProjectData.Decode(-1751898918)).First().Value,
                                                              Adres2 = b.Descendants(ProjectData.Decode(-1751898897)).First().Value,
                                                              Adres3 = b.Descendants(ProjectData.Decode(-1751899261)).First().Value,
                                                              Adres4 = b.Descendants(ProjectData.Decode(-1751899240)).First().Value,
                                                              Adres5 = b.Descendants(ProjectData.Decode(-1751899219)).First().Value,
                                                              IlAdi = b.Descendants(ProjectData.Decode(-1751895623)).First().Value,
                                                              IlceAdi = b.Descendants(ProjectData.Decode(-1751895602)).First().Value
                                                          },
                                              SigortaEttiren = from b in a.Descendants(ProjectData.Decode(-1752102107)).First().Descendants(ProjectData.Decode(-1751810118))
                                                               select new
                                                               {
                                                                   // Same field set as the insured, read from a
                                                                   // different container and item element, so the same
                                                                   // presence rule applies at SigortaEttiren.ToList().
                                                                   Adi = b.Descendants(ProjectData.Decode(-1751810196)).First().Value,
                                                                   TCKimlikNo = b.Descendants(ProjectData.Decode(-1752102002)).First().Value,
                                                                   VergiNo = b.Descendants(ProjectData.Decode(-1751898917)).First().Value,
                                                                   TurTip = b.Descendants(ProjectData.Decode(-1751898938)).First().Value,
                                                                   Adres = b.Descendants(ProjectData.Decode(-1751898918)).First().Value,
                                                                   Adres2 = b.Descendants(ProjectData.Decode(-1751898897)).First().Value,
                                                                   Adres3 = b.Descendants(ProjectData.Decode(-1751899261)).First().Value,
                                                                   Adres4 = b.Descendants(ProjectData.Decode(-1751899240)).First().Value,
                                                                   Adres5 = b.Descendants(ProjectData.Decode(-1751899219)).First().Value,
                                                                   IlAdi = b.Descendants(ProjectData.Decode(-1751895623)).First().Value,
                                                                   IlceAdi = b.Descendants(ProjectData.Decode(-1751895602)).First().Value
                                                               },
                                              Primler = from b in a.Descendants(ProjectData.Decode(-1752102068))
                                                        select new
                                                        {
                                                            // Amounts go through double.Parse with the current
                                                            // culture, so the decimal and thousands marks in the
                                                            // feed must match the machine's culture; a mismatch
                                                            // either throws at Primler.ToList() and fails the
                                                            // policy, or misreads the value.
                                                            NetPrim = double.Parse(b.Descendants(ProjectData.Decode(-1751886326)).First().Value),
                                                            BrutPrim = double.Parse(b.Descendants(ProjectData.Decode(-1751886305)).First().Value),
                                                            Komisyon = double.Parse(b.Descendants(ProjectData.Decode(-1751886284)).First().Value),
                                                            GiderVergisi = double.Parse(b.Descendants(ProjectData.Decode(-1751897898)).First().Value),
                                                            YSV = double.Parse(b.Descendants(ProjectData.Decode(-1751897919)).First().Value),
                                                            GuvenceHesapPayi = double.Parse(b.Descendants(ProjectData.Decode(-1751897961)).First().Value),
                                                            TrafikGelistirmeFonu = double.Parse(b.Descendants(ProjectData.Decode(-1751898006)).First().Value)
                                                        },
                                              DovizPrimler = from b in a.Descendants(ProjectData.Decode(-1751898333))
                                                             select new
                                                             {
                                                                 // Kur is parsed as a float and later cast to decimal
                                                                 // for the TL amounts; GiderVergisi and YSV here are
                                                                 // read from different element names than in Primler,
                                                                 // while the other three amounts share Primler's
                                                                 // names.
                                                                 Kod = b.Descendants(ProjectData.Decode(-1751898312)).First().Value,
                                                                 DovizTipi = b.Descendants(ProjectData.Decode(-1751898291)).First().Value,
                                                                 Kur = float.Parse(b.Descendants(ProjectData.Decode(-1751898270)).First().Value),
                                                                 NetPrim = double.Parse(b.Descendants(ProjectData.Decode(-1751886326)).First().Value),
                                                                 BrutPrim = double.Parse(b.Descendants(ProjectData.Decode(-1751886305)).First().Value),
                                                                 Komisyon = double.Parse(b.Descendants(ProjectData.Decode(-1751886284)).First().Value),
                                                                 GiderVergisi = double.Parse(b.Descendants(ProjectData.Decode(-1751892952)).First().Value),
                                                                 YSV = double.Parse(b.Descendants(ProjectData.Decode(-1751892973)).First().Value)
                                                             },
                                              Taksitler = from b in a.Descendants(ProjectData.Decode(-1751810111))
                                                          select new
                                                          {
                                                              // Detay flattens the item elements under every child
                                                              // that carries the Decode(-1751810069) name, giving
                                                              // one date and amount pair per installment; Kod is
                                                              // read from the NetPrim element name.
                                                              Kod = b.Descendants(ProjectData.Decode(-1751886326)).First().Value,
                                                              Detay = from n in b.Descendants(ProjectData.Decode(-1751810069)).Descendants(ProjectData.Decode(-1751810048))
                                                                      select new
                                                                      {
                                                                          // Tarih stays a raw string here and is reordered
                                                                          // into a DateTime only when the installments are
                                                                          // built, so a bad date fails the policy at that
                                                                          // point.
                                                                          Tarih = n.Descendants(ProjectData.Decode(-1751810069)).First().Value,
                                                                          Prim = double.Parse(n.Descendants(ProjectData.Decode(-1751897191)).First().Value)
                                                                      }
                                                          },
                                              Araclar = from b in a.Descendants(ProjectData.Decode(-1751810084)).First().Descendants(ProjectData.Decode(-1752102113))
                                                        select new
                                                        {
                                                            // Vehicle values are kept as raw strings; plate,
                                                            // registration, registration date and usage code are
                                                            // reshaped during mapping.
                                                            Plaka = b.Descendants(ProjectData.Decode(-1751815688)).First().Value,
                                                            Tescil = b.Descendants(ProjectData.Decode(-1751815709)).First().Value,
                                                            AracKodu = b.Descendants(ProjectData.Decode(-1751900265)).First().Value,
                                                            Marka = b.Descendants(ProjectData.Decode(-1751900286)).First().Value,
                                                            MarkaTipi = b.Descendants(ProjectData.Decode(-1751900307)).First().Value,
                                                            TescilTarihi = b.Descendants(ProjectData.Decode(-1751900328)).First().Value,
                                                            ModelYili = b.Descendants(ProjectData.Decode(-1751895749)).First().Value,
                                                            MotorNo = b.Descendants(ProjectData.Decode(-1751895770)).First().Value,
                                                            SasiNo = b.Descendants(ProjectData.Decode(-1751895791)).First().Value,
                                                            KullanimTarzi = b.Descendants(ProjectData.Decode(-1751895812)).First().Value,
                                                            KullanimSekli = b.Descendants(ProjectData.Decode(-1751895833)).First().Value
                                                        },
                                              Daskler = from b in a.Descendants(ProjectData.Decode(-1751902624))
                                                        select new
                                                        {
                                                            // YuzOlcumu stays a string here and goes through
                                                            // int.Parse during mapping, where a failure stops
                                                            // only the property block, not the policy.
                                                            DaskPoliceNo = b.Descendants(ProjectData.Decode(-1751905226)).First().Value,
                                                            YuzOlcumu = b.Descendants(ProjectData.Decode(-1751905247)).First().Value,
                                                            YapiTarzi = b.Descendants(ProjectData.Decode(-1751896707)).First().Value,
                                                            ToplamKat = b.Descendants(ProjectData.Decode(-1751896728)).First().Value,
                                                            KullanimSekli = b.Descendants(ProjectData.Decode(-1751893116)).First().Value,
                                                            AdresNo = b.Descendants(ProjectData.Decode(-1751879028)).First().Value,
                                                            SayfaNo = b.Descendants(ProjectData.Decode(-1752101940)).First().Value,
                                                            Parsel = b.Descendants(ProjectData.Decode(-1751896683)).First().Value,
                                                            Ada = b.Descendants(ProjectData.Decode(-1751802591)).First().Value,
                                                            Pafta = b.Descendants(ProjectData.Decode(-1751804930)).First().Value
                                                        },
                                              Rizikolar = from b in a.Descendants(ProjectData.Decode(-1752102122)).First().Descendants(ProjectData.Decode(-1752102101))
                                                          select new
                                                          {
                                                              // Risk address parts; mapping joins them into one
                                                              // RizikoAdres in its own fixed order, which is not
                                                              // the order listed here.
                                                              Il = b.Descendants(ProjectData.Decode(-1751899519)).First().Value,
                                                              Ilce = b.Descendants(ProjectData.Decode(-1751896816)).First().Value,
                                                              Semt = b.Descendants(ProjectData.Decode(-1752102017)).First().Value,
                                                              Adres = b.Descendants(ProjectData.Decode(-1752102080)).First().Value,
                                                              AdresNo = b.Descendants(ProjectData.Decode(-1752102059)).First().Value,
                                                              AdresIc = b.Descendants(ProjectData.Decode(-1752102038)).First().Value,
                                                              AdresDis = b.Descendants(ProjectData.Decode(-1751896795)).First().Value,
                                                              AdresKodu = b.Descendants(ProjectData.Decode(-1751899498)).First().Value,
                                                              AdresKisa = b.Descendants(ProjectData.Decode(-1751899477)).First().Value
                                                          },
                                              YapiTarzi = a.Descendants(ProjectData.Decode(-1752102128)).First().Value
                                          };
                        // Counting enumerates the query once, so every policy of the day is
                        // projected here; one missing scalar field or container aborts the run at
                        // this point, before any of the day's policies are mapped.
                        this.IsOkunan = this.IsOkunan + enumerable3.Count();
                        BarDurum durum2 = this.barDurum;
                        // One progress tick per parsed day, before its policies are mapped.
                        durum2.Durum++;
                        // Each policy runs inside its own try, so a failing record only adds to
                        // IsHatali and the loop moves on to the next one.
                        foreach (var police in enumerable3)
                        {
                            try
                            {
                                // cek is true when the HavuzKontrol list holds an entry with
                                // exactly the same policy number string; a number written with
                                // different spacing or leading zeros counts as absent.
                                bool cek = k.Where(h => h.PoliceNo == police.PoliceNo).Count() > 0;
                                // Truth table: cek false with isKosullu false, or cek true with
                                // isKosullu true, leads to mapping; the two other combinations
                                // only add to IsKayitli.
                                if ((!cek && !this.isKosullu) || (cek && this.isKosullu))
                                {
                                    PoliceSurrogate pol = new PoliceSurrogate();
                                    try
                                    {
                                        // Dates are read as eight characters in year, month, day
                                        // order: Substring(6, 2), (4, 2) and (0, 4) put them into
                                        // day, month, year order joined by the Decode(-1751815718)
                                        // separator, and DateTime.Parse reads the result in the
                                        // current culture. Example: 20210305 becomes 05, 03 and
                                        // 2021 joined by that separator. A value shorter than
                                        // eight characters makes Substring throw, failing the
                                        // policy.
                                        str2 = police.TanzimTar.Substring(6, 2) + ProjectData.Decode(-1751815718) + police.TanzimTar.Substring(4, 2) + ProjectData.Decode(-1751815718) + police.TanzimTar.Substring(0, 4);
                                        pol.TanzimTarihi = DateTime.Parse(str2);
                                        pol.BaslangicTarihi = DateTime.Parse(police.BaslangicTar.Substring(6, 2) + ProjectData.Decode(-1751815718) + police.BaslangicTar.Substring(4, 2) + ProjectData.Decode(-1751815718) + police.BaslangicTar.Substring(0, 4));
                                        // When the end date equals the Decode(-1751735439)
                                        // constant it is not parsed, and the end date is set to
                                        // the start date.
                                        if (police.BitisTar == ProjectData.Decode(-1751735439))
                                        {
                                            pol.BitisTarihi = pol.BaslangicTarihi;
                                        }
                                        else
                                        {
                                            pol.BitisTarihi = DateTime.Parse(police.BitisTar.Substring(6, 2) + ProjectData.Decode(-1751815718) + police.BitisTar.Substring(4, 2) + ProjectData.Decode(-1751815718) + police.BitisTar.Substring(0, 4));
                                        }
                                        pol.UrunKodu = police.UrunKodu;
                                        pol.PoliceNo = police.PoliceNo;
                                        pol.ZeyilNo = police.ZeyilNo;
                                        pol.YenilemeNo = police.YenilemeNo;
                                        pol.ZeyilKodu = police.ZeyilKodu;
                                        pol.ZeyilAdi = police.ZeyilAdi;
                                        // Company name and code are fixed constants rather than
                                        // feed values; SirketKodu later keys the Branslar lookup,
                                        // and the same code constant goes to ZeyilTipi.Zeyil.
                                        pol.SirketAdi = ProjectData.Decode(-1751783774);
                                        pol.SirketKodu = ProjectData.Decode(-1751823765);
                                        pol.AcenteNo = police.AcenteNo;
                                        pol.SirketID = SirketSifre;
                                        // isAktif is true only on an exact match with the
                                        // Decode(-1751869908) constant; any other value, including
                                        // a different letter case, gives false.
                                        pol.isAktif = police.IsAktif == ProjectData.Decode(-1751869908);
                                        pol.SanalPos = this.SanalPos;
                                        // TahsilatSekli follows SanalPos: 1 when it is set, 0
                                        // otherwise.
                                        pol.TahsilatSekli = (byte) (pol.SanalPos ? 1 : 0);
                                        // Record date, month and year all follow the issue date,
                                        // not the moment of the transfer.
                                        pol.KayitTarihi = pol.TanzimTarihi;
                                        pol.Ay = pol.TanzimTarihi.Month;
                                        pol.Yil = pol.TanzimTarihi.Year;
                                        // With several currency entries each one overwrites the
                                        // previous, so the last entry decides DovizTipi, Kur and
                                        // the currency amounts; with none, those fields keep the
                                        // values the new surrogate starts with.
                                        foreach (var doviz in police.DovizPrimler.ToList())
                                        {
                                            // For the two product codes checked here, a type equal
                                            // to the Decode(-1751816181) constant only records
                                            // that type with Kur 1, leaving every amount to the
                                            // Primler loop. The single | is a non-short-circuit OR
                                            // of two plain comparisons.
                                            if ((doviz.DovizTipi == ProjectData.Decode(-1751816181)) && ((pol.UrunKodu == ProjectData.Decode(-1752101869)) | (pol.UrunKodu == ProjectData.Decode(-1751810295))))
                                            {
                                                pol.DovizTipi = ProjectData.Decode(-1751816181);
                                                pol.Kur = 1f;
                                            }
                                            else
                                            {
                                                // Any other entry first maps the Decode(-1751770910)
                                                // type onto the Decode(-1751816181) type, then
                                                // copies the currency amounts and derives the TL
                                                // ones: unchanged for that type, otherwise
                                                // multiplied by Kur. Example: NetPrim 100 at Kur
                                                // 30.5 gives NetPrimTL 3050. Kur is a float, so the
                                                // decimal cast carries float rounding into the TL
                                                // values.
                                                pol.DovizTipi = (doviz.DovizTipi == ProjectData.Decode(-1751770910)) ? ProjectData.Decode(-1751816181) : doviz.DovizTipi;
                                                pol.Kur = doviz.Kur;
                                                pol.NetPrim = (decimal) doviz.NetPrim;
                                                pol.BrutPrim = (decimal) doviz.BrutPrim;
                                                pol.Komisyon = (decimal) doviz.Komisyon;
                                                pol.NetPrimTL = (pol.DovizTipi == ProjectData.Decode(-1751816181)) ? (decimal) doviz.NetPrim : ((decimal) doviz.NetPrim * (decimal) pol.Kur);
                                                pol.BrutPrimTL = (pol.DovizTipi == ProjectData.Decode(-1751816181)) ? (decimal) doviz.BrutPrim : ((decimal) doviz.BrutPrim * (decimal) pol.Kur);
                                                pol.KomisyonTL = (pol.DovizTipi == ProjectData.Decode(-1751816181)) ? (decimal) doviz.Komisyon : ((decimal) doviz.Komisyon * (decimal) pol.Kur);
                                                pol.GiderVergisiTL = (pol.DovizTipi == ProjectData.Decode(-1751816181)) ? (decimal) doviz.GiderVergisi : ((decimal) doviz.GiderVergisi * (decimal) pol.Kur);
                                                pol.YSVTL = (pol.DovizTipi == ProjectData.Decode(-1751816181)) ? (decimal) doviz.YSV : ((decimal) doviz.YSV * (decimal) pol.Kur);
                                            }
                                        }
                                        // Runs after the currency loop because it depends on the
                                        // DovizTipi set there. For the Decode(-1751816181) type
                                        // every amount and its TL copy come straight from Primler
                                        // and DKomisyon is zeroed, overwriting anything the
                                        // currency loop wrote; for other types only a missing
                                        // commission is filled in. With several entries the last
                                        // one wins.
                                        foreach (var prim in police.Primler.ToList())
                                        {
                                            if (pol.DovizTipi == ProjectData.Decode(-1751816181))
                                            {
                                                pol.NetPrim = (decimal) prim.NetPrim;
                                                pol.BrutPrim = (decimal) prim.BrutPrim;
                                                pol.Komisyon = (decimal) prim.Komisyon;
                                                pol.NetPrimTL = (decimal) prim.NetPrim;
                                                pol.GiderVergisi = (decimal) prim.GiderVergisi;
                                                pol.GiderVergisiTL = (decimal) prim.GiderVergisi;
                                                pol.YSV = (decimal) prim.YSV;
                                                pol.YSVTL = (decimal) prim.YSV;
                                                pol.TrafikGelistirmeFonu = (decimal) prim.TrafikGelistirmeFonu;
                                                pol.TrafikGelistirmeFonuTL = (decimal) prim.TrafikGelistirmeFonu;
                                                pol.GuvenceHesapPayi = (decimal) prim.GuvenceHesapPayi;
                                                pol.GuvenceHesapPayiTL = (decimal) prim.GuvenceHesapPayi;
                                                pol.BrutPrimTL = (decimal) prim.BrutPrim;
                                                pol.KomisyonTL = (decimal) prim.Komisyon;
                                                pol.DKomisyon = decimal.Zero;
                                            }
                                            else if ((pol.Komisyon == decimal.Zero) && (prim.Komisyon != 0.0))
                                            {
                                                // For a currency policy whose currency block left
                                                // Komisyon at zero while Primler has a commission,
                                                // the Primler figure becomes KomisyonTL and is
                                                // divided by Kur for Komisyon. Example: 150 at Kur
                                                // 30 gives Komisyon 5 and KomisyonTL 150. Any
                                                // exception here is swallowed and both fields keep
                                                // their previous values.
                                                try
                                                {
                                                    // Decimal division by zero throws, so a zero rate is
                                                    // replaced with 1 first; the division then leaves
                                                    // the commission as it is and Kur stays 1 on the
                                                    // record.
                                                    if (pol.Kur == 0f)
                                                    {
                                                        pol.Kur = 1f;
                                                    }
                                                    pol.Komisyon = (decimal) prim.Komisyon / (decimal) pol.Kur;
                                                    pol.KomisyonTL = (decimal) prim.Komisyon;
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                        // With several insured entries the last one decides every
                                        // insured field.
                                        foreach (var sigortali in police.Sigortali.ToList())
                                        {
                                            pol.SigortaliAdi = sigortali.Adi;
                                            // The identity number is the TC field unless it equals
                                            // the Decode(-1751815979) constant, in which case the
                                            // tax number is used.
                                            if (sigortali.TCKimlikNo != ProjectData.Decode(-1751815979))
                                            {
                                                pol.TCVergiNo = sigortali.TCKimlikNo;
                                            }
                                            else
                                            {
                                                pol.TCVergiNo = sigortali.VergiNo;
                                            }
                                            // isTC comes from the type field against the
                                            // Decode(-1751882297) constant, independently of which
                                            // number was picked above.
                                            pol.isTC = sigortali.TurTip == ProjectData.Decode(-1751882297);
                                            // An 11-character number gives kimlik type 0 and any
                                            // other length gives 1; the length is of the chosen
                                            // string, whichever field it came from.
                                            pol.SKimlikTipi = (pol.TCVergiNo.Length != 11) ? ((byte) 1) : ((byte) 0);
                                            pol.SigortaliAdres = sigortali.Adres;
                                            if (sigortali.Adres2 != string.Empty)
                                            {
                                                pol.SigortaliAdres = pol.SigortaliAdres + ProjectData.Decode(-1751816141) + sigortali.Adres2;
                                            }
                                            if (sigortali.Adres3 != string.Empty)
                                            {
                                                pol.SigortaliAdres = pol.SigortaliAdres + ProjectData.Decode(-1751816141) + sigortali.Adres3;
                                            }
                                            if (sigortali.Adres4 != string.Empty)
                                            {
                                                pol.SigortaliAdres = pol.SigortaliAdres + ProjectData.Decode(-1751816141) + sigortali.Adres4;
                                            }
                                            if (sigortali.Adres5 != string.Empty)
                                            {
                                                pol.SigortaliAdres = pol.SigortaliAdres + ProjectData.Decode(-1751816141) + sigortali.Adres5;
                                            }
                                            pol.SigortaliIlAdi = sigortali.IlAdi;
                                            pol.SigortaliIlceAdi = sigortali.IlceAdi;
                                            // Only an isTC person's full name is split, on single
                                            // spaces; a non-TC name stays whole in SigortaliAdi
                                            // with no surname.
                                            if (pol.isTC)
                                            {
                                                // Repeated spaces yield empty parts that still count
                                                // toward the totals checked below; one part leaves
                                                // the name untouched and no surname set.
                                                strArray = pol.SigortaliAdi.Split(new char[] { ' ' });
                                                if (strArray.Count<string>() == 2)
                                                {
                                                    pol.SigortaliAdi = strArray[0].ToString();
                                                    pol.SigortaliSoyadi = strArray[1].ToString();
                                                }
                                                else if (strArray.Count<string>() > 2)
                                                {
                                                    // More than two parts: everything but the last is
                                                    // joined back with the separator as the first name
                                                    // and the last part becomes the surname. Example: A
                                                    // B C gives first name A plus separator plus B, and
                                                    // surname C.
                                                    pol.SigortaliAdi = string.Join(ProjectData.Decode(-1751816141), strArray, 0, strArray.Length - 1);
                                                    pol.SigortaliSoyadi = strArray[strArray.Length - 1].ToString();
                                                }
                                            }
                                        }
                                        // Same mapping for the policyholder, with different rules
                                        // for TC status and for splitting the name, noted below.
                                        foreach (var ettiren in police.SigortaEttiren.ToList())
                                        {
                                            pol.SigortaEttirenAdi = ettiren.Adi;
                                            if (ettiren.TCKimlikNo != ProjectData.Decode(-1751815979))
                                            {
                                                pol.SigortaEttirenTCVergi = ettiren.TCKimlikNo;
                                            }
                                            else
                                            {
                                                pol.SigortaEttirenTCVergi = ettiren.VergiNo;
                                            }
                                            // TC status here follows the TC field itself, true
                                            // whenever it differs from the Decode(-1751815979)
                                            // constant, rather than a type field as for the
                                            // insured.
                                            pol.SigortaEttirenisTC = ettiren.TCKimlikNo != ProjectData.Decode(-1751815979);
                                            pol.SEKimlikTipi = (pol.SigortaEttirenTCVergi.Length != 11) ? ((byte) 1) : ((byte) 0);
                                            pol.SigortaEttirenAdresi = ettiren.Adres;
                                            if (ettiren.Adres2 != string.Empty)
                                            {
                                                pol.SigortaEttirenAdresi = pol.SigortaEttirenAdresi + ProjectData.Decode(-1751816141) + ettiren.Adres2;
                                            }
                                            if (ettiren.Adres3 != string.Empty)
                                            {
                                                pol.SigortaEttirenAdresi = pol.SigortaEttirenAdresi + ProjectData.Decode(-1751816141) + ettiren.Adres3;
                                            }
                                            if (ettiren.Adres4 != string.Empty)
                                            {
                                                pol.SigortaEttirenAdresi = pol.SigortaEttirenAdresi + ProjectData.Decode(-1751816141) + ettiren.Adres4;
                                            }
                                            if (ettiren.Adres5 != string.Empty)
                                            {
                                                pol.SigortaEttirenAdresi = pol.SigortaEttirenAdresi + ProjectData.Decode(-1751816141) + ettiren.Adres5;
                                            }
                                            pol.SigortaEttirenIlAdi = ettiren.IlAdi;
                                            pol.SigortaEttirenIlceAdi = ettiren.IlceAdi;
                                            // Only exactly two or three name parts are split; one
                                            // part, or four or more, leaves the full name in
                                            // SigortaEttirenAdi and no surname.
                                            if (pol.SigortaEttirenisTC)
                                            {
                                                strArray = pol.SigortaEttirenAdi.Split(new char[] { ' ' });
                                                if (strArray.Count<string>() == 2)
                                                {
                                                    pol.SigortaEttirenAdi = strArray[0].ToString();
                                                    pol.SigortaEttirenSoyadi = strArray[1].ToString();
                                                }
                                                else if (strArray.Count<string>() == 3)
                                                {
                                                    // Three parts: the first two form the first name
                                                    // joined by the separator and the third becomes the
                                                    // surname.
                                                    pol.SigortaEttirenAdi = strArray[0].ToString() + ProjectData.Decode(-1751816141) + strArray[1].ToString();
                                                    pol.SigortaEttirenSoyadi = strArray[2].ToString();
                                                }
                                            }
                                        }
                                        // If the insured gave no identity number, the
                                        // policyholder's number fills TCVergiNo, so the field
                                        // holds the insured's number whenever one exists.
                                        if ((pol.TCVergiNo == null) || (pol.TCVergiNo == string.Empty))
                                        {
                                            pol.TCVergiNo = pol.SigortaEttirenTCVergi;
                                        }
                                        // The plate starts empty so the check after the vehicle
                                        // loop can tell whether any vehicle was read.
                                        pol.Plaka = string.Empty;
                                        foreach (var arac in police.Araclar.ToList())
                                        {
                                            // Three Decode constants are removed from the plate
                                            // text; with several vehicles the last one decides the
                                            // plate and every vehicle field.
                                            pol.Plaka = arac.Plaka.Replace(ProjectData.Decode(-1751816141), string.Empty).Replace(ProjectData.Decode(-1752101783), string.Empty).Replace(ProjectData.Decode(-1751879007), string.Empty);
                                            // A plate longer than five characters whose second
                                            // character is not a digit gets the
                                            // Decode(-1751815979) value put in front; shorter
                                            // plates skip this step.
                                            if (!string.IsNullOrEmpty(pol.Plaka) && (pol.Plaka.Length > 5) && !char.IsNumber(pol.Plaka.Substring(0, 2).ToCharArray()[1]))
                                            {
                                                pol.Plaka = ProjectData.Decode(-1751815979) + pol.Plaka;
                                            }
                                            try
                                            {
                                                if (!string.IsNullOrEmpty(arac.Tescil))
                                                {
                                                    // Registration text, with the separator removed, is
                                                    // split by character: letters go to tescilKod and
                                                    // digits to tescilNo, everything else is dropped.
                                                    // Example: AB 123456 yields AB and 123456.
                                                    // Characters are appended to whatever the fields
                                                    // already hold, so several vehicles run together;
                                                    // errors here are swallowed.
                                                    foreach (char c in arac.Tescil.Replace(ProjectData.Decode(-1751816141), string.Empty).ToCharArray())
                                                    {
                                                        if (char.IsLetter(c))
                                                        {
                                                            pol.tescilKod = pol.tescilKod + c.ToString();
                                                        }
                                                        if (char.IsDigit(c))
                                                        {
                                                            pol.tescilNo = pol.tescilNo + c.ToString();
                                                        }
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }
                                            pol.AracMarkasi = arac.Marka;
                                            pol.AracMarkaTipi = arac.MarkaTipi;
                                            pol.AracKodu = arac.AracKodu;
                                            pol.AracModelYili = arac.ModelYili;
                                            // Registration dates longer than four characters are
                                            // rearranged from a two, two, four layout into parts
                                            // joined by the Decode(-1751815718) separator and kept
                                            // as a string; four characters or fewer leave the
                                            // field unset, and five to seven characters make
                                            // Substring(4, 4) throw, which fails the whole policy.
                                            if (arac.TescilTarihi.Length > 4)
                                            {
                                                pol.TrafikTescilTarihi = (arac.TescilTarihi == string.Empty) ? string.Empty : (arac.TescilTarihi.Substring(0, 2) + ProjectData.Decode(-1751815718) + arac.TescilTarihi.Substring(2, 2) + ProjectData.Decode(-1751815718) + arac.TescilTarihi.Substring(4, 4));
                                            }
                                            pol.AracMotorNo = arac.MotorNo;
                                            pol.AracSasiNo = arac.SasiNo;
                                            // Usage type and usage form are concatenated and
                                            // mapped to one code by KullanimTarziBul; a pair it
                                            // does not know gives an empty string.
                                            pol.AracKullanimTarzi = this.KullanimTarziBul(arac.KullanimTarzi + arac.KullanimSekli);
                                        }
                                        // Counts the digits among the first two plate characters;
                                        // a one-character plate makes Substring(0, 2) throw, which
                                        // this try swallows, leaving the plate as it was.
                                        if (pol.Plaka != string.Empty)
                                        {
                                            try
                                            {
                                                string str15 = string.Empty;
                                                string str14 = pol.Plaka.Substring(0, 2);
                                                int index = 0;
                                                while (index < str14.Length)
                                                {
                                                    char ch2 = str14[index];
                                                    if (char.IsDigit(ch2))
                                                    {
                                                        str15 = str15 + ch2.ToString();
                                                    }
                                                    index++;
                                                }
                                                // Exactly one digit in the first two characters puts
                                                // the Decode(-1751815979) value in front of the
                                                // plate; zero or two digits leave it unchanged.
                                                if (str15.Length == 1)
                                                {
                                                    pol.Plaka = ProjectData.Decode(-1751815979) + pol.Plaka;
                                                }
                                                else if (str15.Length == 3)
                                                {
                                                    pol.Plaka = pol.Plaka.Substring(1);
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        // Property entries are copied field by field; with several
                                        // entries the last one decides. Errors are swallowed per
                                        // entry, keeping whatever fields were already set.
                                        foreach (var daskBilgi in police.Daskler.ToList())
                                        {
                                            try
                                            {
                                                pol.YapiTarzi = daskBilgi.YapiTarzi;
                                                pol.ToplatKat = daskBilgi.ToplamKat;
                                                pol.KKullanimSekli = daskBilgi.KullanimSekli;
                                                pol.Pafta = daskBilgi.Pafta;
                                                pol.DaskPoliceNo = daskBilgi.DaskPoliceNo;
                                                pol.SigortaEttirenAdresNo = daskBilgi.AdresNo;
                                                pol.SayfaNo = daskBilgi.SayfaNo;
                                                pol.Parsel = daskBilgi.Parsel;
                                                pol.Ada = daskBilgi.Ada;
                                                // If int.Parse fails here, the fields above stay set
                                                // and the next line is skipped, so YapiTarzi keeps
                                                // the entry's own value.
                                                pol.YuzOlcumu = int.Parse(daskBilgi.YuzOlcumu);
                                                // On success the entry's YapiTarzi is replaced by
                                                // the policy-level YapiTarzi read at the top of the
                                                // record.
                                                pol.YapiTarzi = police.YapiTarzi;
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        // The risk address starts from Adres and appends each
                                        // non-empty part after the Decode(-1751816141) separator,
                                        // in this order: number, inner, outer, address code, short
                                        // form, quarter, district; the province comes last after
                                        // the Decode(-1751805671) separator. The last risk entry
                                        // wins, and an exception keeps whatever was set before it.
                                        foreach (var riziko in police.Rizikolar.ToList())
                                        {
                                            try
                                            {
                                                pol.RizikoAdres = riziko.Adres;
                                                if (riziko.AdresNo != string.Empty)
                                                {
                                                    pol.RizikoAdres = pol.RizikoAdres + ProjectData.Decode(-1751816141) + riziko.AdresNo;
                                                }
                                                if (riziko.AdresIc != string.Empty)
                                                {
                                                    pol.RizikoAdres = pol.RizikoAdres + ProjectData.Decode(-1751816141) + riziko.AdresIc;
                                                }
                                                if (riziko.AdresDis != string.Empty)
                                                {
                                                    pol.RizikoAdres = pol.RizikoAdres + ProjectData.Decode(-1751816141) + riziko.AdresDis;
                                                }
                                                if (riziko.AdresKodu != string.Empty)
                                                {
                                                    pol.RizikoAdres = pol.RizikoAdres + ProjectData.Decode(-1751816141) + riziko.AdresKodu;
                                                }
                                                if (riziko.AdresKisa != string.Empty)
                                                {
                                                    pol.RizikoAdres = pol.RizikoAdres + ProjectData.Decode(-1751816141) + riziko.AdresKisa;
                                                }
                                                if (riziko.Semt != string.Empty)
                                                {
                                                    pol.RizikoAdres = pol.RizikoAdres + ProjectData.Decode(-1751816141) + riziko.Semt;
                                                }
                                                if (riziko.Ilce != string.Empty)
                                                {
                                                    pol.RizikoAdres = pol.RizikoAdres + ProjectData.Decode(-1751816141) + riziko.Ilce;
                                                }
                                                if (riziko.Il != string.Empty)
                                                {
                                                    pol.RizikoAdres = pol.RizikoAdres + ProjectData.Decode(-1751805671) + riziko.Il;
                                                }
                                                // A province value under four characters is not used
                                                // as the province name: RizikoIl then takes the
                                                // insured's province name instead. Example: a
                                                // two-character value gives RizikoIl equal to
                                                // SigortaliIlAdi.
                                                if (riziko.Il.Length < 4)
                                                {
                                                    pol.RizikoIl = pol.SigortaliIlAdi;
                                                }
                                                else
                                                {
                                                    pol.RizikoIl = riziko.Il;
                                                }
                                                pol.RizikoIlce = riziko.Ilce;
                                                // RizikoIlKodu always gets the raw province value,
                                                // whatever its length.
                                                pol.RizikoIlKodu = riziko.Il;
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        // Fallbacks for policies without a usable risk entry: an
                                        // empty risk province or district takes the insured's
                                        // value; a null one is left as it is.
                                        if (pol.RizikoIl == string.Empty)
                                        {
                                            pol.RizikoIl = pol.SigortaliIlAdi;
                                        }
                                        if (pol.RizikoIlce == string.Empty)
                                        {
                                            pol.RizikoIlce = pol.SigortaliIlceAdi;
                                        }
                                        // Installments are numbered from 1 across all groups in
                                        // document order, so two groups of three give TaksitNo 1
                                        // to 6.
                                        pol.Taksit = new List<TaksitlerSurregate>();
                                        int taksitNo = 1;
                                        foreach (var taksitGrubu in police.Taksitler.ToList())
                                        {
                                            foreach (var taksit in taksitGrubu.Detay.ToList())
                                            {
                                                // Installment dates use the same eight-character
                                                // reordering and DateTime.Parse as the policy dates;
                                                // a bad date fails the whole policy, not just this
                                                // installment.
                                                TaksitlerSurregate surregate = new TaksitlerSurregate {
                                                    SanalPos = this.SanalPos,
                                                    TaksitNo = taksitNo,
                                                    Tarih = DateTime.Parse(taksit.Tarih.Substring(6, 2) + ProjectData.Decode(-1751815718) + taksit.Tarih.Substring(4, 2) + ProjectData.Decode(-1751815718) + taksit.Tarih.Substring(0, 4))
                                                };
                                                // For the Decode(-1752101869) product every
                                                // installment carries the full BrutPrim rather than
                                                // its own amount.
                                                if (pol.UrunKodu == ProjectData.Decode(-1752101869))
                                                {
                                                    surregate.Tutar = pol.BrutPrim;
                                                }
                                                else
                                                {
                                                    surregate.Tutar = (decimal) taksit.Prim;
                                                }
                                                // A negative gross premium turns positive
                                                // installment amounts negative. Example: BrutPrim
                                                // -200 with an installment of 100 gives Tutar -100;
                                                // zero or already negative amounts stay as they are.
                                                if ((pol.BrutPrim < decimal.Zero) && (surregate.Tutar > decimal.Zero))
                                                {
                                                    surregate.Tutar *= decimal.MinusOne;
                                                }
                                                // Paid and collected amounts start at zero, and each
                                                // installment is marked with isSirket true and
                                                // isPolice false.
                                                surregate.OdenenTutar = decimal.Zero;
                                                surregate.AlinanTutar = decimal.Zero;
                                                surregate.isPolice = false;
                                                surregate.isSirket = true;
                                                pol.Taksit.Add(surregate);
                                                taksitNo++;
                                            }
                                        }
                                        // Endorsement code lookup; any exception here is swallowed
                                        // and the code keeps its value at that moment.
                                        try
                                        {
                                            // An empty code becomes the Decode(-1751815979)
                                            // constant, which the next check then leaves alone.
                                            if (pol.ZeyilKodu == string.Empty)
                                            {
                                                pol.ZeyilKodu = ProjectData.Decode(-1751815979);
                                            }
                                            // Any other non-null code is translated through
                                            // ZeyilTipi.Zeyil with the company code constant.
                                            if ((pol.ZeyilKodu != ProjectData.Decode(-1751815979)) && (pol.ZeyilKodu != null))
                                            {
                                                string[] strArray2 = ZeyilTipi.Zeyil(pol.ZeyilKodu, ProjectData.Decode(-1751823765));
                                                // A null first result is replaced by the
                                                // Decode(-1751817934) constant; an empty result
                                                // array makes the index throw, which the catch
                                                // swallows.
                                                pol.ZeyilKodu = (strArray2[0] == null) ? ProjectData.Decode(-1751817934) : strArray2[0].ToString();
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            // Branch name and number come from the first Branslar
                                            // entry with the same product and company code.
                                            brans = Branslar.branslar.Find(b => (b.UrunKodu == pol.UrunKodu) && (b.SirketKodu == pol.SirketKodu));
                                            if (brans != null)
                                            {
                                                pol.Brans = brans.BransAdi;
                                                pol.BransNo = brans.BransNo;
                                            }
                                            else
                                            {
                                                // Without a match only BransNo is set, to 19, and
                                                // Brans keeps its previous value.
                                                pol.BransNo = 19;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        // isPolice is false on every record built here; in
                                        // HavuzEkleTamamlandi only the isPolice flag on the
                                        // service reply counts a record as saved.
                                        pol.isPolice = false;
                                        // The display title is first name, separator and surname;
                                        // a null surname adds nothing, so a one-part name ends
                                        // with the separator.
                                        pol.SigortaliUnvan = pol.SigortaliAdi + ProjectData.Decode(-1751816141) + pol.SigortaliSoyadi;
                                        // The last mapping step; nothing after it can fail before
                                        // the record is added.
                                        pol.DisAcente = this.isDisAcente;
                                    }
                                    catch
                                    {
                                        // The rethrow keeps the original exception, so any mapping
                                        // error reaches the per-policy catch and the half-built
                                        // record is dropped.
                                        throw;
                                    }
                                    // Only a fully mapped record is added and counted; its
                                    // progress ticks twice, here and after the if/else.
                                    this.lei.Add(pol);
                                    this.IsTransfer++;
                                    BarDurum durum3 = this.barDurum;
                                    durum3.Durum++;
                                }
                                else
                                {
                                    // Records kept out by the filter are counted here and still
                                    // get the common progress tick below.
                                    this.IsKayitli++;
                                }
                                BarDurum durum4 = this.barDurum;
                                durum4.Durum++;
                            }
                            catch
                            {
                                // A failure anywhere in the record's mapping lands here: it is
                                // counted, the progress ticks once, and the next policy is tried.
                                this.IsHatali++;
                                BarDurum durum5 = this.barDurum;
                                durum5.Durum++;
                            }
                        }
                    }
                }
                // Reached only when every day was processed; the status becomes finished. transfer
                // does not call yaz() at this point, so nothing is sent to the service from here.
                this.log = Durum.Log(10);
                BarDurum durum6 = this.barDurum;
                durum6.Durum++;
            }
            catch
            {
                // A request, read, parse or count failure on any day ends up here: status becomes
                // Log(5) and is logged with the Decode(-1751787449) label; the remaining days are
                // not tried.
                this.log = Durum.Log(5);
                BarDurum durum7 = this.barDurum;
                durum7.Durum++;
                this.yaz(this.log, ProjectData.Decode(-1751787449));
            }
            // The shared field itself is returned, not a copy, so later additions by another call
            // on this instance show up in this list too.
            return this.lei;
        }

        /// <summary>
        /// Same day-by-day fetch, filter and mapping as transfer, against a different request URL
        /// and headers and with a few mapping branches changed. Unlike transfer, it sends the
        /// collected list to the service once the loop completes, or logs a count when nothing was
        /// kept. bittarih plays no part here either; the span comes from Fark.
        /// </summary>
        public List<PoliceSurrogate> daskYeni(string kullanici, string sifre, int SirketSifre, DateTime bastarih, DateTime bittarih, List<HavuzKontrol> k)
        {
            string str3;
            string str4;
            string str12;
            string[] strArray;
            Branslar.Brans brans;
            // Start-of-run reset and start entry, as in transfer.
            this.log = Durum.Log(0);
            BarDurum durum = this.barDurum;
            durum.Durum++;
            this.yaz(ProjectData.Decode(-1751888187), string.Empty);
            try
            {
                // Inclusive day span from bastarih over Fark, built the same way as in transfer.
                for (int gun = 0; gun <= this.Fark.TotalDays; gun++)
                {
                    DateTime time = bastarih.AddDays((double) gun);
                    str4 = !(time.Month >= 10) ? (ProjectData.Decode(-1751815979) + time.Month.ToString()) : time.Month.ToString();
                    if (time.Day >= 10)
                    {
                        str12 = time.Day.ToString();
                    }
                    else
                    {
                        string[] textArray2 = new string[] { ProjectData.Decode(-1751815979), time.Day.ToString() };
                        str12 = string.Concat(textArray2);
                    }
                    // The URL differs from transfer only in its prefix; the feed credentials and
                    // the doubled day string are added in the same way and are not escaped.
                    HttpWebRequest request = (HttpWebRequest) WebRequest.Create(ProjectData.Decode(-1752101768) + kullanici + ProjectData.Decode(-1752101686) + sifre + ProjectData.Decode(-1752101666) + time.Year.ToString() + str4 + str12 + ProjectData.Decode(-1752101679) + time.Year.ToString() + str4 + str12);
                    request.AllowAutoRedirect = false;
                    request.Method = ProjectData.Decode(-1751902043);
                    request.Accept = ProjectData.Decode(-1751691988);
                    request.UserAgent = ProjectData.Decode(-1752101472);
                    request.Host = ProjectData.Decode(-1752101591);
                    request.Headers.Add(ProjectData.Decode(-1751869837));
                    request.Headers.Add(ProjectData.Decode(-1751850303));
                    // Accept, User-Agent and Host use different constants than in transfer, and a
                    // second extra header is added; a failing request ends the whole run here as
                    // well.
                    WebResponse response = request.GetResponse();
                    string str14 = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(ProjectData.Decode(-1751901793))).ReadToEnd();
                    // Replies containing the same marker as in transfer are skipped for that day
                    // without parsing.
                    if (str14.IndexOf(ProjectData.Decode(-1752101887)) == -1)
                    {
                        // Same deferred query and field layout as in transfer, so the First()
                        // rules and the abort on a missing scalar field during Count() apply
                        // unchanged.
                        var enumerable5 = from a in XDocument.Parse(str14).Descendants(ProjectData.Decode(-1751895893))
                                          select new
                                          {
                                              PoliceNo = a.Descendants(ProjectData.Decode(-1751836533)).First().Value,
                                              ZeyilNo = a.Descendants(ProjectData.Decode(-1752101913)).First().Value,
                                              ZeyilKodu = a.Descendants(ProjectData.Decode(-1751883815)).First().Value,
                                              ZeyilAdi = a.Descendants(ProjectData.Decode(-1751884235)).First().Value,
                                              YenilemeNo = a.Descendants(ProjectData.Decode(-1752102027)).First().Value,
                                              AcenteNo = a.Descendants(ProjectData.Decode(-1751883408)).First().Value,
                                              UrunKodu = a.Descendants(ProjectData.Decode(-1751804671)).First().Value,
                                              TanzimTar = a.Descendants(ProjectData.Decode(-1752101934)).First().Value,
                                              BaslangicTar = a.Descendants(ProjectData.Decode(-1751899915)).First().Value,
                                              BitisTar = a.Descendants(ProjectData.Decode(-1751899894)).First().Value,
                                              IsAktif = a.Descendants(ProjectData.Decode(-1751899849)).First().Value,
                                              Sigortali = from b in a.Descendants(ProjectData.Decode(-1752101981)).First().Descendants(ProjectData.Decode(-1751810115))
                                                          select new
                                                          {
                                                              Adi = b.Descendants(ProjectData.Decode(-1751810196)).First().Value,
                                                              TCKimlikNo = b.Descendants(ProjectData.Decode(-1752102002)).First().Value,
                                                              VergiNo = b.Descendants(ProjectData.Decode(-1751898917)).First().Value,
                                                              TurTip = b.Descendants(ProjectData.Decode(-1751898938)).First().Value,
                                                              Adres = b.Descendants(ProjectData.Decode(-1751898918)).First().Value,
                                                              Adres2 = b.Descendants(ProjectData.Decode(-1751898897)).First().Value,
                                                              Adres3 = b.Descendants(ProjectData.Decode(-1751899261)).First().Value,
                                                              Adres4 = b.Descendants(ProjectData.Decode(-1751899240)).First().Value,
                                                              Adres5 = b.Descendants(ProjectData.Decode(-1751899219)).First().Value,
                                                              IlAdi = b.Descendants(ProjectData.Decode(-1751895623)).First().Value,
                                                              IlceAdi = b.Descendants(ProjectData.Decode(-1751895602)).First().Value
                                                          },
                                              SigortaEttiren = from b in a.Descendants(ProjectData.Decode(-1752102107)).First().Descendants(ProjectData.Decode(-1751810118))
                                                               select new
                                                               {
                                                                   Adi = b.Descendants(ProjectData.Decode(-1751810196)).First().Value,
                                                                   TCKimlikNo = b.Descendants(ProjectData.Decode(-1752102002)).First().Value,
                                                                   VergiNo = b.Descendants(ProjectData.Decode(-1751898917)).First().Value,
                                                                   TurTip = b.Descendants(ProjectData.Decode(-1751898938)).First().Value,
                                                                   Adres = b.Descendants(ProjectData.Decode(-1751898918)).First().Value,
                                                                   Adres2 = b.Descendants(ProjectData.Decode(-1751898897)).First().Value,
                                                                   Adres3 = b.Descendants(ProjectData.Decode(-1751899261)).First().Value,
                                                                   Adres4 = b.Descendants(ProjectData.Decode(-1751899240)).First().Value,
                                                                   Adres5 = b.Descendants(ProjectData.Decode(-1751899219)).First().Value,
                                                                   IlAdi = b.Descendants(ProjectData.Decode(-1751895623)).First().Value,
                                                                   IlceAdi = b.Descendants(ProjectData.Decode(-1751895602)).First().Value
                                                               },
                                              Primler = from b in a.Descendants(ProjectData.Decode(-1752102068))
                                                        select new
                                                        {
                                                            NetPrim = double.Parse(b.Descendants(ProjectData.Decode(-1751886326)).First().Value),
                                                            BrutPrim = double.Parse(b.Descendants(ProjectData.Decode(-1751886305)).First().Value),
                                                            Komisyon = double.Parse(b.Descendants(ProjectData.Decode(-1751886284)).First().Value),
                                                            GiderVergisi = double.Parse(b.Descendants(ProjectData.Decode(-1751897898)).First().Value),
                                                            YSV = double.Parse(b.Descendants(ProjectData.Decode(-1751897919)).First().Value),
                                                            GuvenceHesapPayi = double.Parse(b.Descendants(ProjectData.Decode(-1751897961)).First().Value),
                                                            TrafikGelistirmeFonu = double.Parse(b.Descendants(ProjectData.Decode(-1751898006)).First().Value)
                                                        },
                                              DovizPrimler = from b in a.Descendants(ProjectData.Decode(-1751898333))
                                                             select new
                                                             {
                                                                 Kod = b.Descendants(ProjectData.Decode(-1751898312)).First().Value,
                                                                 DovizTipi = b.Descendants(ProjectData.Decode(-1751898291)).First().Value,
                                                                 Kur = float.Parse(b.Descendants(ProjectData.Decode(-1751898270)).First().Value),
                                                                 NetPrim = double.Parse(b.Descendants(ProjectData.Decode(-1751886326)).First().Value),
                                                                 BrutPrim = double.Parse(b.Descendants(ProjectData.Decode(-1751886305)).First().Value),
                                                                 Komisyon = double.Parse(b.Descendants(ProjectData.Decode(-1751886284)).First().Value),
                                                                 GiderVergisi = double.Parse(b.Descendants(ProjectData.Decode(-1751892952)).First().Value),
                                                                 YSV = double.Parse(b.Descendants(ProjectData.Decode(-1751892973)).First().Value)
                                                             },
                                              Taksitler = from b in a.Descendants(ProjectData.Decode(-1751810111))
                                                          select new
                                                          {
                                                              Kod = b.Descendants(ProjectData.Decode(-1751886326)).First().Value,
                                                              Detay = from n in b.Descendants(ProjectData.Decode(-1751810069)).Descendants(ProjectData.Decode(-1751810048))
                                                                      select new
                                                                      {
                                                                          Tarih = n.Descendants(ProjectData.Decode(-1751810069)).First().Value,
                                                                          Prim = double.Parse(n.Descendants(ProjectData.Decode(-1751897191)).First().Value)
                                                                      }
                                                          },
                                              Araclar = from b in a.Descendants(ProjectData.Decode(-1751810084)).First().Descendants(ProjectData.Decode(-1752102113))
                                                        select new
                                                        {
                                                            Plaka = b.Descendants(ProjectData.Decode(-1751815688)).First().Value,
                                                            Tescil = b.Descendants(ProjectData.Decode(-1751815709)).First().Value,
                                                            AracKodu = b.Descendants(ProjectData.Decode(-1751900265)).First().Value,
                                                            Marka = b.Descendants(ProjectData.Decode(-1751900286)).First().Value,
                                                            MarkaTipi = b.Descendants(ProjectData.Decode(-1751900307)).First().Value,
                                                            TescilTarihi = b.Descendants(ProjectData.Decode(-1751900328)).First().Value,
                                                            ModelYili = b.Descendants(ProjectData.Decode(-1751895749)).First().Value,
                                                            MotorNo = b.Descendants(ProjectData.Decode(-1751895770)).First().Value,
                                                            SasiNo = b.Descendants(ProjectData.Decode(-1751895791)).First().Value,
                                                            KullanimTarzi = b.Descendants(ProjectData.Decode(-1751895812)).First().Value,
                                                            KullanimSekli = b.Descendants(ProjectData.Decode(-1751895833)).First().Value
                                                        },
                                              Daskler = from b in a.Descendants(ProjectData.Decode(-1751902624))
                                                        select new
                                                        {
                                                            DaskPoliceNo = b.Descendants(ProjectData.Decode(-1751905226)).First().Value,
                                                            YuzOlcumu = b.Descendants(ProjectData.Decode(-1751905247)).First().Value,
                                                            YapiTarzi = b.Descendants(ProjectData.Decode(-1751896707)).First().Value,
                                                            ToplamKat = b.Descendants(ProjectData.Decode(-1751896728)).First().Value,
                                                            KullanimSekli = b.Descendants(ProjectData.Decode(-1751893116)).First().Value,
                                                            AdresNo = b.Descendants(ProjectData.Decode(-1751879028)).First().Value,
                                                            SayfaNo = b.Descendants(ProjectData.Decode(-1752101940)).First().Value,
                                                            Parsel = b.Descendants(ProjectData.Decode(-1751896683)).First().Value,
                                                            Ada = b.Descendants(ProjectData.Decode(-1751802591)).First().Value,
                                                            Pafta = b.Descendants(ProjectData.Decode(-1751804930)).First().Value
                                                        },
                                              Rizikolar = from b in a.Descendants(ProjectData.Decode(-1752102122)).First().Descendants(ProjectData.Decode(-1752102101))
                                                          select new
                                                          {
                                                              Il = b.Descendants(ProjectData.Decode(-1751899519)).First().Value,
                                                              Ilce = b.Descendants(ProjectData.Decode(-1751896816)).First().Value,
                                                              Semt = b.Descendants(ProjectData.Decode(-1752102017)).First().Value,
                                                              Adres = b.Descendants(ProjectData.Decode(-1752102080)).First().Value,
                                                              AdresNo = b.Descendants(ProjectData.Decode(-1752102059)).First().Value,
                                                              AdresIc = b.Descendants(ProjectData.Decode(-1752102038)).First().Value,
                                                              AdresDis = b.Descendants(ProjectData.Decode(-1751896795)).First().Value,
                                                              AdresKodu = b.Descendants(ProjectData.Decode(-1751899498)).First().Value,
                                                              AdresKisa = b.Descendants(ProjectData.Decode(-1751899477)).First().Value
                                                          },
                                              YapiTarzi = a.Descendants(ProjectData.Decode(-1752102128)).First().Value
                                          };
                        // Counts the day's policy elements before filtering, as in transfer.
                        this.IsOkunan = this.IsOkunan + enumerable5.Count();
                        BarDurum durum2 = this.barDurum;
                        durum2.Durum++;
                        foreach (var police in enumerable5)
                        {
                            try
                            {
                                // A null policy number skips the record without touching any
                                // counter or progress tick.
                                if (police.PoliceNo == null)
                                {
                                    continue;
                                }
                                // Same exact-string membership check and isKosullu truth table as
                                // in transfer.
                                bool cek = k.Where(h => h.PoliceNo == police.PoliceNo).Count() > 0;
                                if ((!cek && !this.isKosullu) || (cek && this.isKosullu))
                                {
                                    PoliceSurrogate dask = new PoliceSurrogate();
                                    try
                                    {
                                        // Same eight-character year, month, day reordering before
                                        // DateTime.Parse; a short value fails the policy.
                                        str3 = police.TanzimTar.Substring(6, 2) + ProjectData.Decode(-1751815718) + police.TanzimTar.Substring(4, 2) + ProjectData.Decode(-1751815718) + police.TanzimTar.Substring(0, 4);
                                        dask.TanzimTarihi = DateTime.Parse(str3);
                                        dask.BaslangicTarihi = DateTime.Parse(police.BaslangicTar.Substring(6, 2) + ProjectData.Decode(-1751815718) + police.BaslangicTar.Substring(4, 2) + ProjectData.Decode(-1751815718) + police.BaslangicTar.Substring(0, 4));
                                        if (police.BitisTar == ProjectData.Decode(-1751735439))
                                        {
                                            dask.BitisTarihi = dask.BaslangicTarihi;
                                        }
                                        else
                                        {
                                            dask.BitisTarihi = DateTime.Parse(police.BitisTar.Substring(6, 2) + ProjectData.Decode(-1751815718) + police.BitisTar.Substring(4, 2) + ProjectData.Decode(-1751815718) + police.BitisTar.Substring(0, 4));
                                        }
                                        dask.UrunKodu = police.UrunKodu;
                                        dask.PoliceNo = police.PoliceNo;
                                        dask.ZeyilNo = police.ZeyilNo;
                                        dask.YenilemeNo = police.YenilemeNo;
                                        dask.ZeyilKodu = police.ZeyilKodu;
                                        dask.ZeyilAdi = police.ZeyilAdi;
                                        dask.SirketAdi = ProjectData.Decode(-1751783774);
                                        dask.SirketKodu = ProjectData.Decode(-1751823765);
                                        dask.AcenteNo = police.AcenteNo;
                                        dask.SirketID = SirketSifre;
                                        dask.isAktif = police.IsAktif == ProjectData.Decode(-1751869908);
                                        dask.SanalPos = this.SanalPos;
                                        dask.TahsilatSekli = (byte) (dask.SanalPos ? 1 : 0);
                                        dask.KayitTarihi = dask.TanzimTarihi;
                                        dask.Ay = dask.TanzimTarihi.Month;
                                        dask.Yil = dask.TanzimTarihi.Year;
                                        // Last currency entry wins, as in transfer, but the branch
                                        // order differs: the first branch catches the
                                        // Decode(-1751886305) type for every product.
                                        foreach (var doviz in police.DovizPrimler.ToList())
                                        {
                                            // That type is recorded as the Decode(-1751816181)
                                            // type with Kur 1 and no amounts copied, leaving the
                                            // amounts to the Primler loop.
                                            if (doviz.DovizTipi == ProjectData.Decode(-1751886305))
                                            {
                                                dask.DovizTipi = ProjectData.Decode(-1751816181);
                                                dask.Kur = 1f;
                                            }
                                            else if (((doviz.DovizTipi == ProjectData.Decode(-1751816181)) || (doviz.DovizTipi == ProjectData.Decode(-1751886305))) && ((dask.UrunKodu == ProjectData.Decode(-1752101869)) | (dask.UrunKodu == ProjectData.Decode(-1751810295))))
                                            {
                                                // The two product codes again get the
                                                // Decode(-1751816181) type and Kur 1 without
                                                // amounts; for the Decode(-1751886305) type this
                                                // branch is never reached because the first branch
                                                // already took it.
                                                dask.DovizTipi = ProjectData.Decode(-1751816181);
                                                dask.Kur = 1f;
                                            }
                                            else
                                            {
                                                // Other types are mapped and converted exactly as in
                                                // transfer: TL amounts unchanged for the
                                                // Decode(-1751816181) type, otherwise multiplied by
                                                // the float rate.
                                                dask.DovizTipi = (doviz.DovizTipi == ProjectData.Decode(-1751770910)) ? ProjectData.Decode(-1751816181) : doviz.DovizTipi;
                                                dask.Kur = doviz.Kur;
                                                dask.NetPrim = (decimal) doviz.NetPrim;
                                                dask.BrutPrim = (decimal) doviz.BrutPrim;
                                                dask.Komisyon = (decimal) doviz.Komisyon;
                                                dask.NetPrimTL = (dask.DovizTipi == ProjectData.Decode(-1751816181)) ? (decimal) doviz.NetPrim : ((decimal) doviz.NetPrim * (decimal) dask.Kur);
                                                dask.BrutPrimTL = (dask.DovizTipi == ProjectData.Decode(-1751816181)) ? (decimal) doviz.BrutPrim : ((decimal) doviz.BrutPrim * (decimal) dask.Kur);
                                                dask.KomisyonTL = (dask.DovizTipi == ProjectData.Decode(-1751816181)) ? (decimal) doviz.Komisyon : ((decimal) doviz.Komisyon * (decimal) dask.Kur);
                                                dask.GiderVergisiTL = (dask.DovizTipi == ProjectData.Decode(-1751816181)) ? (decimal) doviz.GiderVergisi : ((decimal) doviz.GiderVergisi * (decimal) dask.Kur);
                                                dask.YSVTL = (dask.DovizTipi == ProjectData.Decode(-1751816181)) ? (decimal) doviz.YSV : ((decimal) doviz.YSV * (decimal) dask.Kur);
                                            }
                                        }
                                        // Same as transfer, except that the commission fallback
                                        // runs whenever Komisyon is still zero, even when the
                                        // Primler commission is zero too, and it has no try of its
                                        // own.
                                        foreach (var prim in police.Primler.ToList())
                                        {
                                            if (dask.DovizTipi == ProjectData.Decode(-1751816181))
                                            {
                                                dask.NetPrim = (decimal) prim.NetPrim;
                                                dask.BrutPrim = (decimal) prim.BrutPrim;
                                                dask.Komisyon = (decimal) prim.Komisyon;
                                                dask.NetPrimTL = (decimal) prim.NetPrim;
                                                dask.GiderVergisi = (decimal) prim.GiderVergisi;
                                                dask.GiderVergisiTL = (decimal) prim.GiderVergisi;
                                                dask.YSV = (decimal) prim.YSV;
                                                dask.YSVTL = (decimal) prim.YSV;
                                                dask.TrafikGelistirmeFonu = (decimal) prim.TrafikGelistirmeFonu;
                                                dask.TrafikGelistirmeFonuTL = (decimal) prim.TrafikGelistirmeFonu;
                                                dask.GuvenceHesapPayi = (decimal) prim.GuvenceHesapPayi;
                                                dask.GuvenceHesapPayiTL = (decimal) prim.GuvenceHesapPayi;
                                                dask.BrutPrimTL = (decimal) prim.BrutPrim;
                                                dask.KomisyonTL = (decimal) prim.Komisyon;
                                                dask.DKomisyon = decimal.Zero;
                                            }
                                            else if (dask.Komisyon == decimal.Zero)
                                            {
                                                // The zero-rate guard keeps the decimal division
                                                // from throwing; an exception here would fail the
                                                // whole policy.
                                                if (dask.Kur == 0f)
                                                {
                                                    dask.Kur = 1f;
                                                }
                                                dask.Komisyon = (decimal) prim.Komisyon / (decimal) dask.Kur;
                                                dask.KomisyonTL = (decimal) prim.Komisyon;
                                            }
                                        }
                                        // Insured mapping as in transfer, with a null check added
                                        // on the TC field and a stricter name split.
                                        foreach (var sigortali in police.Sigortali.ToList())
                                        {
                                            dask.SigortaliAdi = sigortali.Adi;
                                            // A null TC field also falls back to the tax number.
                                            if ((sigortali.TCKimlikNo != ProjectData.Decode(-1751815979)) && (sigortali.TCKimlikNo != null))
                                            {
                                                dask.TCVergiNo = sigortali.TCKimlikNo;
                                            }
                                            else
                                            {
                                                dask.TCVergiNo = sigortali.VergiNo;
                                            }
                                            dask.isTC = sigortali.TurTip == ProjectData.Decode(-1751882297);
                                            dask.SKimlikTipi = (dask.TCVergiNo.Length != 11) ? ((byte) 1) : ((byte) 0);
                                            dask.SigortaliAdres = sigortali.Adres;
                                            if (sigortali.Adres2 != string.Empty)
                                            {
                                                dask.SigortaliAdres = dask.SigortaliAdres + ProjectData.Decode(-1751816141) + sigortali.Adres2;
                                            }
                                            if (sigortali.Adres3 != string.Empty)
                                            {
                                                dask.SigortaliAdres = dask.SigortaliAdres + ProjectData.Decode(-1751816141) + sigortali.Adres3;
                                            }
                                            if (sigortali.Adres4 != string.Empty)
                                            {
                                                dask.SigortaliAdres = dask.SigortaliAdres + ProjectData.Decode(-1751816141) + sigortali.Adres4;
                                            }
                                            if (sigortali.Adres5 != string.Empty)
                                            {
                                                dask.SigortaliAdres = dask.SigortaliAdres + ProjectData.Decode(-1751816141) + sigortali.Adres5;
                                            }
                                            dask.SigortaliIlAdi = sigortali.IlAdi;
                                            dask.SigortaliIlceAdi = sigortali.IlceAdi;
                                            // For isTC persons, two parts become first name and
                                            // surname; any other count is read as at least three
                                            // parts.
                                            if (dask.isTC)
                                            {
                                                strArray = dask.SigortaliAdi.Split(new char[] { ' ' });
                                                if (strArray.Count<string>() == 2)
                                                {
                                                    dask.SigortaliAdi = strArray[0].ToString();
                                                    dask.SigortaliSoyadi = strArray[1].ToString();
                                                }
                                                else
                                                {
                                                    // The first two parts form the first name and the
                                                    // third the surname: a one-part name makes
                                                    // strArray[1] throw and the policy counts as failed,
                                                    // and four or more parts drop everything after the
                                                    // third.
                                                    dask.SigortaliAdi = strArray[0].ToString() + ProjectData.Decode(-1751816141) + strArray[1].ToString();
                                                    dask.SigortaliSoyadi = strArray[2].ToString();
                                                }
                                            }
                                        }
                                        // Policyholder mapping as in transfer, with the same null
                                        // check on the TC field and a simpler name split.
                                        foreach (var ettiren in police.SigortaEttiren.ToList())
                                        {
                                            dask.SigortaEttirenAdi = ettiren.Adi;
                                            if ((ettiren.TCKimlikNo != ProjectData.Decode(-1751815979)) && (ettiren.TCKimlikNo != null))
                                            {
                                                dask.SigortaEttirenTCVergi = ettiren.TCKimlikNo;
                                            }
                                            else
                                            {
                                                dask.SigortaEttirenTCVergi = ettiren.VergiNo;
                                            }
                                            // TC status follows the TC field against the
                                            // Decode(-1751815979) constant, so a null TC field
                                            // counts as TC here even though the tax number was
                                            // chosen above.
                                            dask.SigortaEttirenisTC = ettiren.TCKimlikNo != ProjectData.Decode(-1751815979);
                                            dask.SEKimlikTipi = (dask.SigortaEttirenTCVergi.Length != 11) ? ((byte) 1) : ((byte) 0);
                                            dask.SigortaEttirenAdresi = ettiren.Adres;
                                            if (ettiren.Adres2 != string.Empty)
                                            {
                                                dask.SigortaEttirenAdresi = dask.SigortaEttirenAdresi + ProjectData.Decode(-1751816141) + ettiren.Adres2;
                                            }
                                            if (ettiren.Adres3 != string.Empty)
                                            {
                                                dask.SigortaEttirenAdresi = dask.SigortaEttirenAdresi + ProjectData.Decode(-1751816141) + ettiren.Adres3;
                                            }
                                            if (ettiren.Adres4 != string.Empty)
                                            {
                                                dask.SigortaEttirenAdresi = dask.SigortaEttirenAdresi + ProjectData.Decode(-1751816141) + ettiren.Adres4;
                                            }
                                            if (ettiren.Adres5 != string.Empty)
                                            {
                                                dask.SigortaEttirenAdresi = dask.SigortaEttirenAdresi + ProjectData.Decode(-1751816141) + ettiren.Adres5;
                                            }
                                            dask.SigortaEttirenIlAdi = ettiren.IlAdi;
                                            dask.SigortaEttirenIlceAdi = ettiren.IlceAdi;
                                            // Only for TC policyholders: the first part becomes
                                            // the first name and the second, if present, the
                                            // surname; further parts are dropped.
                                            if (dask.SigortaEttirenisTC)
                                            {
                                                strArray = dask.SigortaEttirenAdi.Split(new char[] { ' ' });
                                                dask.SigortaEttirenAdi = strArray[0].ToString();
                                                if (strArray.Count<string>() > 1)
                                                {
                                                    dask.SigortaEttirenSoyadi = strArray[1].ToString();
                                                }
                                            }
                                        }
                                        // Same fallback as in transfer: the insured's number is
                                        // kept when present, otherwise the policyholder's is used.
                                        if ((dask.TCVergiNo == null) || (dask.TCVergiNo == string.Empty))
                                        {
                                            dask.TCVergiNo = dask.SigortaEttirenTCVergi;
                                        }
                                        dask.Plaka = string.Empty;
                                        foreach (var arac in police.Araclar.ToList())
                                        {
                                            // Plate cleanup with the same three Decode constants
                                            // as in transfer.
                                            dask.Plaka = arac.Plaka.Replace(ProjectData.Decode(-1751816141), string.Empty).Replace(ProjectData.Decode(-1752101783), string.Empty).Replace(ProjectData.Decode(-1751879007), string.Empty);
                                            // Unlike transfer there is no length check: any
                                            // non-empty plate whose second character is not a
                                            // digit gets the prefix, and a one-character plate
                                            // makes Substring(0, 2) throw, failing the policy.
                                            if (!string.IsNullOrEmpty(dask.Plaka) && !char.IsNumber(dask.Plaka.Substring(0, 2).ToCharArray()[1]))
                                            {
                                                dask.Plaka = ProjectData.Decode(-1751815979) + dask.Plaka;
                                            }
                                            // The vehicle details sit inside this try, so an error
                                            // while splitting the registration also skips brand,
                                            // model, engine, chassis and usage code; there is no
                                            // registration-date step.
                                            try
                                            {
                                                if (!string.IsNullOrEmpty(arac.Tescil))
                                                {
                                                    foreach (char c in arac.Tescil.Replace(ProjectData.Decode(-1751816141), string.Empty).ToCharArray())
                                                    {
                                                        if (char.IsLetter(c))
                                                        {
                                                            dask.tescilKod = dask.tescilKod + c.ToString();
                                                        }
                                                        if (char.IsDigit(c))
                                                        {
                                                            dask.tescilNo = dask.tescilNo + c.ToString();
                                                        }
                                                    }
                                                }
                                                // These copies run only if the registration split
                                                // above did not throw.
                                                dask.AracMarkasi = arac.Marka;
                                                dask.AracMarkaTipi = arac.MarkaTipi;
                                                dask.AracKodu = arac.AracKodu;
                                                dask.AracModelYili = arac.ModelYili;
                                                dask.AracMotorNo = arac.MotorNo;
                                                dask.AracSasiNo = arac.SasiNo;
                                                dask.AracKullanimTarzi = this.KullanimTarziBul(arac.KullanimTarzi + arac.KullanimSekli);
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        // Same two-character digit count as in transfer: exactly
                                        // one digit adds the prefix, and a failure is swallowed.
                                        if (dask.Plaka != string.Empty)
                                        {
                                            try
                                            {
                                                string str16 = string.Empty;
                                                string str15 = dask.Plaka.Substring(0, 2);
                                                int index = 0;
                                                while (index < str15.Length)
                                                {
                                                    char ch = str15[index];
                                                    if (char.IsDigit(ch))
                                                    {
                                                        str16 = str16 + ch.ToString();
                                                    }
                                                    index++;
                                                }
                                                if (str16.Length == 1)
                                                {
                                                    dask.Plaka = ProjectData.Decode(-1751815979) + dask.Plaka;
                                                }
                                                else if (str16.Length == 3)
                                                {
                                                    dask.Plaka = dask.Plaka.Substring(1);
                                                }
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        // Property entries are copied as in transfer, with errors
                                        // swallowed per entry.
                                        foreach (var daskBilgi in police.Daskler.ToList())
                                        {
                                            try
                                            {
                                                dask.YapiTarzi = daskBilgi.YapiTarzi;
                                                dask.ToplatKat = daskBilgi.ToplamKat;
                                                dask.KKullanimSekli = daskBilgi.KullanimSekli;
                                                dask.Pafta = daskBilgi.Pafta;
                                                dask.DaskPoliceNo = daskBilgi.DaskPoliceNo;
                                                dask.SigortaEttirenAdresNo = daskBilgi.AdresNo;
                                                dask.SayfaNo = daskBilgi.SayfaNo;
                                                dask.Parsel = daskBilgi.Parsel;
                                                dask.Ada = daskBilgi.Ada;
                                                // A failed int.Parse keeps the fields above and
                                                // skips the policy-level YapiTarzi on the next line.
                                                dask.YuzOlcumu = int.Parse(daskBilgi.YuzOlcumu);
                                                dask.YapiTarzi = police.YapiTarzi;
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        // Risk address built in the same order and with the same
                                        // separators as in transfer; the last entry wins.
                                        foreach (var riziko in police.Rizikolar.ToList())
                                        {
                                            try
                                            {
                                                dask.RizikoAdres = riziko.Adres;
                                                if (riziko.AdresNo != string.Empty)
                                                {
                                                    dask.RizikoAdres = dask.RizikoAdres + ProjectData.Decode(-1751816141) + riziko.AdresNo;
                                                }
                                                if (riziko.AdresIc != string.Empty)
                                                {
                                                    dask.RizikoAdres = dask.RizikoAdres + ProjectData.Decode(-1751816141) + riziko.AdresIc;
                                                }
                                                if (riziko.AdresDis != string.Empty)
                                                {
                                                    dask.RizikoAdres = dask.RizikoAdres + ProjectData.Decode(-1751816141) + riziko.AdresDis;
                                                }
                                                if (riziko.AdresKodu != string.Empty)
                                                {
                                                    dask.RizikoAdres = dask.RizikoAdres + ProjectData.Decode(-1751816141) + riziko.AdresKodu;
                                                }
                                                if (riziko.AdresKisa != string.Empty)
                                                {
                                                    dask.RizikoAdres = dask.RizikoAdres + ProjectData.Decode(-1751816141) + riziko.AdresKisa;
                                                }
                                                if (riziko.Semt != string.Empty)
                                                {
                                                    dask.RizikoAdres = dask.RizikoAdres + ProjectData.Decode(-1751816141) + riziko.Semt;
                                                }
                                                if (riziko.Ilce != string.Empty)
                                                {
                                                    dask.RizikoAdres = dask.RizikoAdres + ProjectData.Decode(-1751816141) + riziko.Ilce;
                                                }
                                                if (riziko.Il != string.Empty)
                                                {
                                                    dask.RizikoAdres = dask.RizikoAdres + ProjectData.Decode(-1751805671) + riziko.Il;
                                                }
                                                // A province value under four characters falls back
                                                // to the insured's province name; RizikoIlKodu still
                                                // gets the raw value.
                                                if (riziko.Il.Length < 4)
                                                {
                                                    dask.RizikoIl = dask.SigortaliIlAdi;
                                                }
                                                else
                                                {
                                                    dask.RizikoIl = riziko.Il;
                                                }
                                                dask.RizikoIlce = riziko.Ilce;
                                                dask.RizikoIlKodu = riziko.Il;
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        // Empty risk province and district fall back to the
                                        // insured's values, as in transfer.
                                        if (dask.RizikoIl == string.Empty)
                                        {
                                            dask.RizikoIl = dask.SigortaliIlAdi;
                                        }
                                        if (dask.RizikoIlce == string.Empty)
                                        {
                                            dask.RizikoIlce = dask.SigortaliIlceAdi;
                                        }
                                        // Installments numbered from 1 across all groups, as in
                                        // transfer.
                                        dask.Taksit = new List<TaksitlerSurregate>();
                                        int taksitNo = 1;
                                        foreach (var taksitGrubu in police.Taksitler.ToList())
                                        {
                                            foreach (var taksit in taksitGrubu.Detay.ToList())
                                            {
                                                // Dates reordered and parsed as for the policy
                                                // dates; a bad date fails the policy.
                                                TaksitlerSurregate surregate = new TaksitlerSurregate {
                                                    SanalPos = this.SanalPos,
                                                    TaksitNo = taksitNo,
                                                    Tarih = DateTime.Parse(taksit.Tarih.Substring(6, 2) + ProjectData.Decode(-1751815718) + taksit.Tarih.Substring(4, 2) + ProjectData.Decode(-1751815718) + taksit.Tarih.Substring(0, 4))
                                                };
                                                // The Decode(-1752101869) product again puts the
                                                // full BrutPrim on every installment.
                                                if (dask.UrunKodu == ProjectData.Decode(-1752101869))
                                                {
                                                    surregate.Tutar = dask.BrutPrim;
                                                }
                                                else
                                                {
                                                    surregate.Tutar = (decimal) taksit.Prim;
                                                }
                                                // A negative gross premium turns positive
                                                // installment amounts negative, as in transfer.
                                                if ((dask.BrutPrim < decimal.Zero) && (surregate.Tutar > decimal.Zero))
                                                {
                                                    surregate.Tutar *= decimal.MinusOne;
                                                }
                                                surregate.OdenenTutar = decimal.Zero;
                                                surregate.AlinanTutar = decimal.Zero;
                                                surregate.isPolice = false;
                                                surregate.isSirket = true;
                                                dask.Taksit.Add(surregate);
                                                taksitNo++;
                                            }
                                        }
                                        // Endorsement translation identical to transfer, with
                                        // errors swallowed.
                                        try
                                        {
                                            if (dask.ZeyilKodu == string.Empty)
                                            {
                                                dask.ZeyilKodu = ProjectData.Decode(-1751815979);
                                            }
                                            if ((dask.ZeyilKodu != ProjectData.Decode(-1751815979)) && (dask.ZeyilKodu != null))
                                            {
                                                string[] strArray2 = ZeyilTipi.Zeyil(dask.ZeyilKodu, ProjectData.Decode(-1751823765));
                                                dask.ZeyilKodu = (strArray2[0] == null) ? ProjectData.Decode(-1751817934) : strArray2[0].ToString();
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        // Branch lookup with the same fallback BransNo of 19 when
                                        // nothing matches.
                                        try
                                        {
                                            brans = Branslar.branslar.Find(b => (b.UrunKodu == dask.UrunKodu) && (b.SirketKodu == dask.SirketKodu));
                                            if (brans != null)
                                            {
                                                dask.Brans = brans.BransAdi;
                                                dask.BransNo = brans.BransNo;
                                            }
                                            else
                                            {
                                                dask.BransNo = 19;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        // Built records are not flagged as saved; the service
                                        // reply decides that.
                                        dask.isPolice = false;
                                        dask.SigortaliUnvan = dask.SigortaliAdi + ProjectData.Decode(-1751816141) + dask.SigortaliSoyadi;
                                        dask.DisAcente = this.isDisAcente;
                                    }
                                    catch
                                    {
                                        // Rethrows to the per-policy catch so a half-built record
                                        // is never added.
                                        throw;
                                    }
                                    // Added and counted only after full mapping; the progress
                                    // ticks here and again after the if/else.
                                    this.lei.Add(dask);
                                    this.IsTransfer++;
                                    BarDurum durum3 = this.barDurum;
                                    durum3.Durum++;
                                }
                                else
                                {
                                    this.IsKayitli++;
                                }
                                BarDurum durum4 = this.barDurum;
                                durum4.Durum++;
                            }
                            catch
                            {
                                // Failed records are counted and skipped, as in transfer.
                                this.IsHatali++;
                                BarDurum durum5 = this.barDurum;
                                durum5.Durum++;
                            }
                        }
                    }
                }
                // Reached only when every day was processed.
                this.log = Durum.Log(10);
                BarDurum durum6 = this.barDurum;
                durum6.Durum++;
                // A non-empty lei goes to the service through yaz(); when policies were read but
                // none kept, only a count message is logged; with nothing read, nothing is sent or
                // logged. Because lei is shared, records from an earlier call on this instance are
                // sent again.
                if (this.lei.Count > 0)
                {
                    this.yaz();
                }
                else if (this.IsOkunan > 0)
                {
                    // The message starts with IsOkunan and adds the Decode(-1751877463) text, with
                    // an empty LogTanim.
                    this.yaz(this.IsOkunan.ToString() + ProjectData.Decode(-1751877463), string.Empty);
                }
            }
            catch
            {
                // Run-ending failures are logged with the error label, as in transfer; lei is not
                // sent in this case.
                this.log = Durum.Log(5);
                BarDurum durum7 = this.barDurum;
                durum7.Durum++;
                this.yaz(this.log, ProjectData.Decode(-1751787449));
            }
            // Returns the shared list; the send started above may still be running.
            return this.lei;
        }

        /// <summary>
        /// Logs a read and transferred summary, then starts the bulk insert of the whole lei list
        /// on a new client. The call returns at once, and the reply is handled later in
        /// HavuzEkleTamamlandi, so IsKaydedilen is not final when daskYeni returns.
        /// </summary>
        private void yaz()
        {
            // The summary puts IsOkunan and IsTransfer between fixed texts, logged as a normal
            // entry.
            this.yaz(this.IsOkunan.ToString() + ProjectData.Decode(-1751887191) + this.IsTransfer.ToString() + ProjectData.Decode(-1751887218), string.Empty);
            // The client is built from a named configuration plus the epPolice address, so both
            // must be valid for the send to start.
            PoliceServiceClient client = new PoliceServiceClient(ProjectData.Decode(-1751816097), this.epPolice);
            client.HavuzEkleSPCompleted += new EventHandler<HavuzEkleSPCompletedEventArgs>(this.HavuzEkleTamamlandi);
            // The handler is attached before the call starts, so the completion cannot fire before
            // it is listened for; the list object itself is handed over, not a copy.
            client.HavuzEkleSPAsync(this.perKullanici, this.perSifre, this.lei);
        }

        /// <summary>
        /// Completion handler for the bulk insert. Reading e.Result throws when the call failed,
        /// and any exception in here is logged as Log(5) with the error label. An empty reply logs
        /// nothing.
        /// </summary>
        private void HavuzEkleTamamlandi(object c, HavuzEkleSPCompletedEventArgs e)
        {
            try
            {
                // The returned list is read once and queried several times below.
                List<PoliceSurrogate> result = e.Result;
                // Example: a reply of five records with three flagged isPolice adds 3 to
                // IsKaydedilen and logs only the saved line; the two unflagged records go
                // unreported in that case.
                if (result.Count<PoliceSurrogate>() > 0)
                {
                    // Any flagged record takes this branch, so the failed-count branch below runs
                    // only when no record in the reply is flagged.
                    if (result.Where<PoliceSurrogate>(p => p.isPolice).Count<PoliceSurrogate>() > 0)
                    {
                        // The total accumulates over every reply received by this instance, then
                        // the progress ticks and a saved message is logged with IsOkunan and the
                        // new total.
                        this.IsKaydedilen = this.IsKaydedilen + result.Where<PoliceSurrogate>(p => p.isPolice).Count<PoliceSurrogate>();
                        BarDurum durum = this.barDurum;
                        durum.Durum++;
                        this.yaz(this.IsOkunan.ToString() + ProjectData.Decode(-1751887191) + this.IsKaydedilen.ToString() + ProjectData.Decode(-1751887139), string.Empty);
                    }
                    else if (result.Where<PoliceSurrogate>(p => !p.isPolice).Count<PoliceSurrogate>() > 0)
                    {
                        // This message starts with IsKaydedilen, not IsOkunan, and is logged with
                        // the error label.
                        string str5 = this.IsKaydedilen.ToString();
                        string str6 = ProjectData.Decode(-1751887191);
                        // Since no record is flagged here, this count equals the whole reply.
                        int count = result.Where<PoliceSurrogate>(p => !p.isPolice).Count<PoliceSurrogate>();
                        this.yaz(str5 + str6 + count.ToString() + ProjectData.Decode(-1751887354), ProjectData.Decode(-1751787449));
                    }
                }
            }
            catch
            {
                // Covers a failed call as well as any error while reading the reply; IsKaydedilen
                // is left unchanged.
                this.yaz(Durum.Log(5), ProjectData.Decode(-1751787449));
            }
        }

        /// <summary>
        /// Writes one log entry: c becomes the description and e the definition, empty for normal
        /// messages and the Decode(-1751787449) label for errors. Each call creates a new client
        /// and starts PoliceLogEkleAsync with no completion handler, so the method returns at once
        /// and the outcome of the write is not observed here.
        /// </summary>
        private void yaz(string c, string e)
        {
            // TabloAdi uses the same constant as the company code; the timestamp is local time
            // when the entry is built, and the entry type is always Transfer.
            PoliceLogSurregate surregate = new PoliceLogSurregate {
                TabloAdi = ProjectData.Decode(-1751823765),
                FormAdi = this.SirketAdi,
                IslemTarihi = DateTime.Now,
                LogIslemTipiNo = PoliceLogIslemTipi.Transfer,
                LogAciklama = c,
                LogTanim = e,
                PerID = this.PerID
            };
            // The entry is sent with perKullanici and perSifre through the epPolice endpoint.
            new PoliceServiceClient(ProjectData.Decode(-1751816097), this.epPolice).PoliceLogEkleAsync(this.perKullanici, this.perSifre, surregate);
        }

        /// <summary>
        /// Maps a usage type plus usage form string to one code by exact, case-sensitive comparison
        /// against fixed constants. Groups are checked top to bottom and the first match wins;
        /// several inputs share one code. Input that matches none of the constants returns
        /// string.Empty.
        /// </summary>
        private string KullanimTarziBul(string c)
        {
            string e = string.Empty;
            // Each branch lists the accepted inputs for one output code; adding an input means
            // adding a comparison to the right group.
            if ((c == ProjectData.Decode(-1752101533)) || (c == ProjectData.Decode(-1752101513)) || (c == ProjectData.Decode(-1752101557)))
            {
                e = ProjectData.Decode(-1751887870);
            }
            else if (c == ProjectData.Decode(-1752101537))
            {
                e = ProjectData.Decode(-1751900420);
            }
            else if (c == ProjectData.Decode(-1752101549))
            {
                e = ProjectData.Decode(-1751905066);
            }
            else if ((c == ProjectData.Decode(-1752101209)) || (c == ProjectData.Decode(-1752101189)) || (c == ProjectData.Decode(-1752101233)))
            {
                e = ProjectData.Decode(-1751890112);
            }
            else if ((c == ProjectData.Decode(-1752101245)) || (c == ProjectData.Decode(-1752101225)) || (c == ProjectData.Decode(-1752101141)))
            {
                e = ProjectData.Decode(-1751900427);
            }
            else if ((c == ProjectData.Decode(-1752101121)) || (c == ProjectData.Decode(-1752101133)) || (c == ProjectData.Decode(-1752101177)) || (c == ProjectData.Decode(-1752101157)))
            {
                e = ProjectData.Decode(-1751887845);
            }
            else if ((c == ProjectData.Decode(-1752101329)) || (c == ProjectData.Decode(-1752101341)) || (c == ProjectData.Decode(-1752101321)) || (c == ProjectData.Decode(-1752101365)) || (c == ProjectData.Decode(-1752101345)) || (c == ProjectData.Decode(-1752101357)) || (c == ProjectData.Decode(-1752101273)))
            {
                e = ProjectData.Decode(-1751810174);
            }
            else if ((c == ProjectData.Decode(-1752101253)) || (c == ProjectData.Decode(-1752101297)) || (c == ProjectData.Decode(-1752101309)) || (c == ProjectData.Decode(-1752101289)))
            {
                e = ProjectData.Decode(-1751895533);
            }
            else if ((c == ProjectData.Decode(-1752100949)) || (c == ProjectData.Decode(-1752100929)))
            {
                e = ProjectData.Decode(-1751905233);
            }
            else if (c == ProjectData.Decode(-1752100941))
            {
                e = ProjectData.Decode(-1751817974);
            }
            else if ((c == ProjectData.Decode(-1752100985)) || (c == ProjectData.Decode(-1752100965)))
            {
                e = ProjectData.Decode(-1751895448);
            }
            else if (c == ProjectData.Decode(-1752100881))
            {
                e = ProjectData.Decode(-1751900392);
            }
            else if (c == ProjectData.Decode(-1752100893))
            {
                e = ProjectData.Decode(-1751900399);
            }
            else if (c == ProjectData.Decode(-1752100873))
            {
                e = ProjectData.Decode(-1751877324);
            }
            else if (c == ProjectData.Decode(-1752100917))
            {
                e = ProjectData.Decode(-1751896729);
            }
            // e is still string.Empty when no branch matched, and callers store that value as the
            // vehicle's usage code.
            return e;
        }
    }
}
