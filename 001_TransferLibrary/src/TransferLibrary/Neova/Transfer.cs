/*
 * Fetches insurance policy records from a remote HTTP service over a date range, or reads them
 * from a local XML file. Each record becomes a PoliceSurrogate carrying premiums, currency
 * conversion, vehicle, property, risk address and installments, and the batch is sent to a WCF
 * pool service. anaTransfer is the entry point: it either cuts the t1 to t2 range into chunks of
 * Limit days and calls PoliceleriAl for each chunk, or calls xmlOku when Klasor holds a path. Both
 * paths append to the shared aktarilanlar list, skip records found in kontrol (isKosullu reverses
 * that test) and bump the counters and barDurum.Durum. HavuzaGonder then posts the list
 * asynchronously, its completion handler counts the saved records, and LogEkle sends every status
 * line to the same service.
 */
namespace TransferLibrary
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.ServiceModel;
    using System.Text;
    using System.Timers;
    using System.Web;
    using System.Xml.Linq;
    using BeltaVik;
    using tbar;
    using TransferLibrary.ServicePolice;
    using Newtonsoft.Json.Linq;

    public partial class tAna
    {
        /// <summary>
        /// Service address that HavuzaGonder and LogEkle pass to each PoliceServiceClient they
        /// create; it has to be set before anaTransfer runs, because both methods use it.
        /// </summary>
        public EndpointAddress epPolice;
        /// <summary>
        /// Progress counter. Durum is raised by one at each stage of anaTransfer and once per
        /// record or failure in the mapping loops, so its final value depends on how many records
        /// were read.
        /// </summary>
        public BarDurum barDurum = new BarDurum();

        public bool isMailAlindi;
        public bool SanalPos = false;

        private Timer zamanlayici = new Timer();
        /// <summary>
        /// Shared result list. PoliceleriAl and xmlOku append every mapped record here, anaTransfer
        /// and xmlOku return it, and HavuzaGonder sends it as one batch, so records from all date
        /// chunks end up together.
        /// </summary>
        private List<PoliceSurrogate> aktarilanlar = new List<PoliceSurrogate>();
        /// <summary>
        /// Entries already in the pool. Each incoming record is tested against them with HavuzdaVar
        /// or DosyaKaydiHavuzdaVar, after its ZeyilNo and YenilemeNo are set, to decide whether it
        /// is kept.
        /// </summary>
        public List<HavuzKontrol> kontrol = new List<HavuzKontrol>();
        public List<PoliceSurrogate> police = new List<PoliceSurrogate>();
        public List<PoliceEklerSurregate> ekler = new List<PoliceEklerSurregate>();
        public List<HasarSurregate> hasar = new List<HasarSurregate>();
        public List<TahsilatHavuzuSurregate> tahsilat = new List<TahsilatHavuzuSurregate>();
        private PoliceSurrogate gecerliPolice = new PoliceSurrogate();

        public string log = string.Empty;
        private string sonHata = string.Empty;
        public string Folder = string.Empty;
        public string Klasor = string.Empty;
        /// <summary>
        /// Counters raised as records move through: IsOkunan counts list elements read, IsTransfer
        /// counts records added to aktarilanlar, IsKayitli counts elements dropped by the kontrol
        /// test, IsHatali counts elements whose mapping threw, and IsKaydedilen is raised when the
        /// pool replies.
        /// </summary>
        public int IsDogaOkunan;
        public int IsOkunan = 0;
        public int IsTransfer = 0;
        public int IsKaydedilen = 0;
        public int IsKayitli = 0;
        public int IsHatali = 0;
        public bool dur = false;
        public string kullaniciAdi = string.Empty;
        public string sifre = string.Empty;
        public string perKullanici = string.Empty;
        public string perSifre = string.Empty;
        public string acentekodu = string.Empty;
        public string SirketAdi = string.Empty;
        public int SirketSifre = 0;
        public int PerID = 0;

        /// <summary>
        /// A proxy is used when this is true or when Degiskenler.isProxySifreKullan is set; since
        /// this defaults to true, both HTTP requests go through the proxy address unless a caller
        /// clears it.
        /// </summary>
        public bool isProxy = true;
        public string proxy = string.Empty;
        public bool isFolder = false;
        public bool isDelete = false;
        /// <summary>
        /// Date range for one PoliceleriAl call. Both ends are sent as short date strings; when
        /// anaTransfer chunks the range, t2 is set to t1 plus Limit minus one day, so each chunk
        /// covers whole days from t1 to t2 inclusive.
        /// </summary>
        public DateTime t1;
        public DateTime t2;

        public string EPosta = string.Empty;
        public string GelenEposta = string.Empty;
        public string EPostaSifre = string.Empty;
        public string EPostaHost = string.Empty;
        public bool isPOP = true;

        private bool isBasladi = false;
        private string ekBilgi1 = string.Empty;
        private string ekBilgi2 = string.Empty;
        private string ekBilgi3 = string.Empty;
        private string ekBilgi4 = string.Empty;
        private string ekBilgi5 = string.Empty;
        private string ekBilgi6 = string.Empty;
        public bool isSSL = false;
        public bool isDisAcente;

        public string tcNo = string.Empty;
        public string sAdi = string.Empty;
        public string sSoyadi = string.Empty;
        public string sDogumTar = string.Empty;
        public string sDogumYeri = string.Empty;
        public string cinsiyet = string.Empty;
        public string sBabaAdi = string.Empty;
        public string medenihali = string.Empty;
        public string PasaportNo = string.Empty;
        public string Uyruk = string.Empty;
        public string sMahalle = string.Empty;
        public string sCadde = string.Empty;
        public string sSokak = string.Empty;
        public string sApartman = string.Empty;
        public string ilAdi = string.Empty;
        public string ilKodu = string.Empty;
        public string ilceAdi = string.Empty;
        public string ilceKodu = string.Empty;
        public string ilceKodu1 = string.Empty;
        public string AcikAdres = string.Empty;
        public string UavtIlKodu = string.Empty;
        public string UavtIlceKodu = string.Empty;
        public string UavtKoyKodu = string.Empty;
        public string UavtMahalleKodu = string.Empty;
        public string UavtCsbmKodu = string.Empty;
        public string UavtBinaKodu = string.Empty;
        public string UavtDaireKodu = string.Empty;
        public string UavtMusteriAdresKodu = string.Empty;
        public string sAnaAdi = string.Empty;
        public string sMedeniHali = string.Empty;
        public string Cadde = string.Empty;
        public string Mahalle = string.Empty;
        public string Sokak = string.Empty;
        public string Apartman_Adi = string.Empty;
        public string Kapi_No = string.Empty;
        public string Daire_No = string.Empty;
        public string Semt = string.Empty;
        public string SbmIlAdi = string.Empty;
        public string SbmIlceAdi = string.Empty;
        public string SbmIlKodu = string.Empty;
        public string SbmIlceKodu = string.Empty;

        public string gercektuzel = string.Empty;

        public string urunKodu = string.Empty;
        public string plaka0 = string.Empty;
        public string plaka1 = string.Empty;
        public string plaka2 = string.Empty;
        public string hatalog = string.Empty;
        private bool isIlkIstek = true;
        private string oturumBilgisi = string.Empty;
        private string oturumAnahtari = string.Empty;
        /// <summary>
        /// Chunk length in days used by anaTransfer. It is also overwritten there with the shorter
        /// length of the final chunk, so after a chunked run it no longer holds the value it had on
        /// entry.
        /// </summary>
        public int Limit = 0;
        /// <summary>
        /// Length of the whole requested range. anaTransfer reads Days and TotalDays from it to
        /// decide whether to chunk and when to stop, and does not compute it itself.
        /// </summary>
        public TimeSpan Fark;
        public bool TahsilatEsitle = false;
        /// <summary>
        /// Reverses the duplicate filter: when false only records not found in kontrol are kept,
        /// and when true only records already found in kontrol are kept; the other group is counted
        /// in IsKayitli.
        /// </summary>
        public bool isKosullu = false;
        public int hatakodu = 0;

        public List<CookieBilgisi> kukiler = new List<CookieBilgisi>();
        public JObject KisiselBilgilerJson;
        public JToken KisiselBilgilerJToken;
        public JToken KisiselBilgilerJToken1;
        public tAna()
        {
        }

        /// <summary>
        /// Takes the part before the first T, splits it on hyphens and joins the pieces in reverse
        /// order with a separator, so input shaped aaaa-bb-ccTxx returns cc, bb and aaaa joined by
        /// that separator. Input with fewer than three hyphen-separated parts throws
        /// IndexOutOfRangeException.
        /// </summary>
        private string TarihCevir(string c)
        {
            string[] strArray = c.Split(new char[] { 'T' })[0].Split(new char[] { '-' });
            return (strArray[2] + dz.ctf(-1751815718) + strArray[1] + dz.ctf(-1751815718) + strArray[0]);
        }

        /// <summary>
        /// Runs one transfer and returns the shared result list. The list is returned as soon as
        /// HavuzaGonder has started the asynchronous pool call, so IsKaydedilen and the pool's
        /// completion log entries may arrive after the method returns.
        /// </summary>
        public List<PoliceSurrogate> anaTransfer()
        {
            log = Durum.Log(0);
            barDurum.Durum += 1;
            LogEkle(dz.ctf(-1751888187), string.Empty);
            // An empty Klasor selects the remote path. Any other value is treated as a file path
            // and read with xmlOku.
            if (Klasor == string.Empty)
            {
                // Chunking runs only when the range is longer than Limit days; otherwise a single
                // PoliceleriAl call covers t1 to t2 as they were set.
                if (Fark.Days > Limit)
                {
                    // The original start is kept here because t1 is reassigned on every pass, and
                    // every chunk start is computed as this start plus the days already covered.
                    DateTime time = t1;
                    int days = 0;
                    while (days < Fark.TotalDays)
                    {
                        // Shortens the last chunk to the days that remain. With Fark.Days 10 and
                        // Limit 4, the passes cover offsets 0 to 3 and 4 to 7; on the third pass
                        // 10 < 8 + 4, so Limit becomes 2 and offsets 8 to 9 are covered, after
                        // which days reaches 10 and the loop ends.
                        if (Fark.Days < (days + Limit))
                        {
                            Limit = Fark.Days - days;
                        }
                        t1 = time.AddDays((double)days);
                        t2 = t1.AddDays((double)(Limit - 1));
                        PoliceleriAl();
                        days += Limit;
                    }
                }
                else
                {
                    PoliceleriAl();
                }
                log = Durum.Log(10);
                barDurum.Durum += 1;
                // The batch is sent only when at least one record was mapped. When records were
                // read but every one was filtered out or failed, only the read count is logged and
                // no service call is made.
                if (aktarilanlar.Count > 0)
                {
                    HavuzaGonder();
                }
                else if (IsOkunan > 0)
                {
                    LogEkle(IsOkunan.ToString() + dz.ctf(-1751877463), string.Empty);
                }
            }
            else
            {
                // The file path has a single catch around the whole sequence, so a missing or
                // malformed file, or any throw inside xmlOku, leaves the records mapped so far
                // unsent and writes status 5 to the log.
                try
                {
                    FileInfo info = new FileInfo(Klasor);
                    log = Durum.Log(6);
                    barDurum.Durum += 1;
                    xmlOku(info.FullName);
                    log = Durum.Log(10);
                    barDurum.Durum += 1;
                    if (aktarilanlar.Count > 0)
                    {
                        HavuzaGonder();
                    }
                    else if (IsOkunan > 0)
                    {
                        LogEkle(IsOkunan.ToString() + dz.ctf(-1751877463), string.Empty);
                    }
                }
                catch
                {
                    log = Durum.Log(5);
                    barDurum.Durum += 1;
                    LogEkle(log, string.Empty);
                }
            }
            return aktarilanlar;
        }

        /// <summary>
        /// Logs the read and transferred counts, then starts the asynchronous pool call with
        /// aktarilanlar. The completion handler is attached before the call starts, so the reply
        /// cannot arrive before anything is listening; the method returns without waiting.
        /// </summary>
        private void HavuzaGonder()
        {
            LogEkle(IsOkunan.ToString() + dz.ctf(-1751887191) + IsTransfer.ToString() + dz.ctf(-1751887218), string.Empty);
            PoliceServiceClient client = new PoliceServiceClient(dz.ctf(-1751816097), epPolice);
            client.HavuzEkleSPCompleted += new EventHandler<HavuzEkleSPCompletedEventArgs>(this.HavuzEkleSPTamamlandi);
            client.HavuzEkleSPAsync(perKullanici, perSifre, aktarilanlar);
        }

        /// <summary>
        /// Runs when the pool call finishes. Reading e.Result raises the call's error if it failed,
        /// and the catch sends that message to the log with the error tag, so a failed batch shows
        /// up only in the log.
        /// </summary>
        private void HavuzEkleSPTamamlandi(object c, HavuzEkleSPCompletedEventArgs e)
        {
            try
            {
                List<PoliceSurrogate> result = e.Result;
                if (result.Count<PoliceSurrogate>() > 0)
                {
                    // Checks saved records first: when any returned record passes HavuzaEklendi,
                    // only that count is added and logged. The HavuzaEklenemedi count is logged
                    // only when no record passed, so a reply that mixes both kinds reports only
                    // the saved ones.
                    if (result.Where<PoliceSurrogate>(p => HavuzaEklendi(p)).Count<PoliceSurrogate>() > 0)
                    {
                        IsKaydedilen += result.Where<PoliceSurrogate>(p => HavuzaEklendi(p)).Count<PoliceSurrogate>();
                        // These three lines have the same effect as barDurum.Durum += 1, done
                        // through a local reference to the same object.
                        BarDurum barDurum = this.barDurum;
                        int durum = barDurum.Durum;
                        barDurum.Durum = durum + 1;
                        LogEkle(IsOkunan.ToString() + dz.ctf(-1751887191) + IsKaydedilen.ToString() + dz.ctf(-1751887139), string.Empty);
                    }
                    else if (result.Where<PoliceSurrogate>(p => HavuzaEklenemedi(p)).Count<PoliceSurrogate>() > 0)
                    {
                        // Failure branch. The line logged is the running saved total, a separator
                        // and the number of records rejected in this reply, tagged with the same
                        // error definition used by the other failure logs.
                        string kaydedilen = IsKaydedilen.ToString();
                        string ayrac = dz.ctf(-1751887191);
                        int hataliSayisi = result.Where<PoliceSurrogate>(p => HavuzaEklenemedi(p)).Count<PoliceSurrogate>();
                        LogEkle(kaydedilen + ayrac + hataliSayisi.ToString() + dz.ctf(-1751887354), dz.ctf(-1751787449));
                    }
                }
            }
            catch (Exception ex)
            {
                LogEkle(ex.Message, dz.ctf(-1751787449));
            }
        }

        /// <summary>
        /// Writes one status line to the service's log. The argument c is the description and e is
        /// the definition: empty for progress messages and a fixed error tag for failures. A new
        /// client is created per call and the asynchronous call is started with no completion
        /// handler, so its outcome is never read here.
        /// </summary>
        private void LogEkle(string c, string e)
        {
            PoliceLogSurregate logKaydi = new PoliceLogSurregate();
            logKaydi.TabloAdi = dz.ctf(-1751823795);
            logKaydi.FormAdi = SirketAdi;
            // Timestamps use local time at the moment the line is queued, not when the service
            // stores it.
            logKaydi.IslemTarihi = DateTime.Now;
            logKaydi.LogIslemTipiNo = PoliceLogIslemTipi.Transfer;
            logKaydi.LogAciklama = c;
            logKaydi.LogTanim = e;
            logKaydi.PerID = PerID;
            PoliceServiceClient client = new PoliceServiceClient(dz.ctf(-1751816097), epPolice);
            client.PoliceLogEkleAsync(perKullanici, perSifre, logKaydi);
        }

        /// <summary>
        /// Posts a form body to the list endpoint and returns the whole response body as a UTF-8
        /// string, which PoliceleriAl parses as XML. The call blocks until the response is read; a
        /// non-success HTTP status makes GetResponse throw WebException, and PoliceleriAl's outer
        /// catch handles that.
        /// </summary>
        public string policeListeAl(string kullaniciAdi, string sifre, string acenteNo, string baslangicTarihi, string bitisTarihi)
        {
            // The body is built by joining fixed field-name pieces with the values. Only the
            // password is URL-encoded, so the other values go into the body exactly as given.
            string str = dz.ctf(-1751692278) + kullaniciAdi + dz.ctf(-1751692266) + HttpUtility.UrlEncode(sifre) + dz.ctf(-1751692183) + acenteNo + dz.ctf(-1751692170) + baslangicTarihi + dz.ctf(-1751691842) + bitisTarihi;
            // ContentLength is set from the UTF-8 byte count, not the string length, so multi-byte
            // characters in the values still match the bytes written to the stream below.
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(dz.ctf(-1751691894));
            // The second argument of WebProxy turns on bypass for local addresses. Credentials are
            // attached only when the global flag is set; otherwise the proxy is used without
            // authentication.
            if (this.isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxy = new WebProxy(this.proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                request.Proxy = proxy;
            }
            request.Method = dz.ctf(-1751901272);
            request.ContentLength = bytes.Length;
            request.Accept = dz.ctf(-1751691988);
            request.Host = dz.ctf(-1751691586);
            request.Headers.Add(dz.ctf(-1751901870));
            request.ContentType = dz.ctf(-1751901249);
            Stream requestStream = request.GetRequestStream();
            requestStream.Write(bytes, 0, bytes.Length);
            requestStream.Close();
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            return new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
        }

        /// <summary>
        /// Same request pattern as policeListeAl, sent to a different address with product, policy,
        /// renewal and endorsement number fields instead of a date range; it returns the detail XML
        /// for one list entry, which PoliceleriAl maps into a PoliceSurrogate.
        /// </summary>
        public string policeTekListeAl(string kullaniciAdi, string sifre, string acenteNo, string urunKodu, string pNo, string yNo, string zNo)
        {
            string str = dz.ctf(-1751692278) + kullaniciAdi + dz.ctf(-1751692266) + HttpUtility.UrlEncode(sifre) + dz.ctf(-1751692183) + acenteNo + dz.ctf(-1751691647) + urunKodu + dz.ctf(-1751691629) + pNo + dz.ctf(-1751691552) + yNo + dz.ctf(-1751691535) + zNo;
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(dz.ctf(-1751691583));
            if (this.isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxy = new WebProxy(this.proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                request.Proxy = proxy;
            }
            request.Method = dz.ctf(-1751901272);
            request.ContentLength = bytes.Length;
            request.Accept = dz.ctf(-1751691988);
            request.Host = dz.ctf(-1751691586);
            request.Headers.Add(dz.ctf(-1751901870));
            request.ContentType = dz.ctf(-1751901249);
            Stream requestStream = request.GetRequestStream();
            requestStream.Write(bytes, 0, bytes.Length);
            requestStream.Close();
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            return new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
        }


        /// <summary>
        /// Fetches the list for t1 to t2, then requests each entry's details and maps them.
        /// Failures are caught at three levels: a failed list call logs status 5 once, a failed
        /// detail call logs status 5 and moves to the next entry, and a failed mapping of one
        /// element raises IsHatali.
        /// </summary>
        private void PoliceleriAl()
        {
            // This setting applies to the whole process, so the enabled protocols also change for
            // every other HTTP call made after this point.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            try
            {
                // The t1 and t2 dates are formatted with the current culture's short date pattern,
                // so the string sent depends on the machine's culture settings.
                List<XElement> liste = XDocument.Parse(policeListeAl(kullaniciAdi, sifre, acentekodu, t1.Date.ToShortDateString(), t2.Date.ToShortDateString())).Descendants(dz.ctf(-1751691673)).ToList<XElement>();
                if (liste.Count > 0)
                {
                    IsOkunan += liste.Count;
                    barDurum.Durum += 1;
                    foreach (XElement element in liste)
                    {
                        try
                        {
                            // A single PoliceSurrogate is created per list entry and shared by
                            // every matching element in that entry's detail response, so its
                            // fields carry over from one element to the next.
                            PoliceSurrogate yeniPolice = new PoliceSurrogate();
                            // The four keys read from the list element are passed as product code,
                            // policy number, renewal number and endorsement number, in that order,
                            // to fetch this entry's details.
                            foreach (XElement pol in XDocument.Parse(policeTekListeAl(kullaniciAdi, sifre, acentekodu, element.bkb(), element.bjy(), element.bka(), element.bjz())).Descendants(dz.ctf(-1751691673)))
                            {
                                try
                                {
                                    bool kayitliMi = false;
                                    // Each element from eca overwrites the same fields, so with
                                    // several elements the last one wins, and kayitliMi from the
                                    // last element decides whether the record is kept below.
                                    foreach (XElement guncelle in pol.eca())
                                    {
                                        // int.Parse normalises the endorsement number, for example
                                        // 007 becomes 7; an empty value takes a fixed default
                                        // string, and a non-numeric value throws, which the
                                        // element catch counts in IsHatali.
                                        yeniPolice.ZeyilNo = (guncelle.cwo() != string.Empty) ? int.Parse(guncelle.cwo()).ToString() : dz.ctf(-1751815979);
                                        yeniPolice.YenilemeNo = (guncelle.cwr() == string.Empty) ? dz.ctf(-1751815979) : guncelle.cwr();
                                        // ZeyilNo and YenilemeNo have to be assigned before this
                                        // check, because the comparison receives yeniPolice and
                                        // reads them from it.
                                        kayitliMi = kontrol.Where(p => HavuzdaVar(p, guncelle, yeniPolice)).Count<HavuzKontrol>() > 0;
                                        // Truth table: not found and isKosullu false keeps the
                                        // record; found and isKosullu true keeps it; the other two
                                        // cases go to IsKayitli.
                                        if ((!kayitliMi && !isKosullu) || (kayitliMi && isKosullu))
                                        {
                                            yeniPolice.PoliceNo = guncelle.cwn();
                                            // DateTime.Parse uses the current culture, and an
                                            // unparseable date throws, which the element catch
                                            // counts in IsHatali.
                                            yeniPolice.TanzimTarihi = DateTime.Parse(guncelle.cwu());
                                            yeniPolice.BaslangicTarihi = DateTime.Parse(guncelle.cwv());
                                            yeniPolice.BitisTarihi = DateTime.Parse(guncelle.cww());
                                            yeniPolice.UrunKodu = (guncelle.cwt() == null) ? dz.ctf(-1751815979) : guncelle.cwt();
                                            yeniPolice.ZeyilKodu = guncelle.cwp();
                                            yeniPolice.ZeyilAdi = guncelle.cwq();
                                            yeniPolice.SirketAdi = dz.ctf(-1751783548);
                                            yeniPolice.SirketKodu = dz.ctf(-1751810828);
                                            yeniPolice.AcenteNo = guncelle.cws();
                                            yeniPolice.SirketID = SirketSifre;
                                            yeniPolice.KayitTarihi = DateTime.Parse(guncelle.cwu());
                                            // A record counts as active when the cwy value is
                                            // empty; this flag drives the premium sign rules
                                            // below.
                                            yeniPolice.isAktif = guncelle.cwy() == string.Empty;
                                            yeniPolice.SigortaEttirenAdi = guncelle.cxf();
                                            yeniPolice.SigortaEttirenSoyadi = guncelle.cxg();
                                            yeniPolice.SigortaEttirenIlAdi = guncelle.cxm();
                                            yeniPolice.SigortaEttirenIlceAdi = guncelle.cxl();
                                            yeniPolice.SigortaEttirenIlceKodu = guncelle.cxo();
                                            yeniPolice.SigortaEttirenIlKodu = guncelle.cxp();
                                            // Policyholder identity. When both cxi and cxj are
                                            // empty, cxq (if present) fills both the identity and
                                            // passport fields with type 3. Otherwise an
                                            // 11-character cxi is used, or cxj if cxi is not 11
                                            // characters, and the type is 0 for 11 characters and
                                            // 1 for any other length.
                                            if (string.IsNullOrEmpty(guncelle.cxi()) && string.IsNullOrEmpty(guncelle.cxj()))
                                            {
                                                if (!string.IsNullOrEmpty(guncelle.cxq()))
                                                {
                                                    yeniPolice.SigortaEttirenTCVergi = guncelle.cxq();
                                                    yeniPolice.PasaportNo = guncelle.cxq();
                                                    yeniPolice.SEKimlikTipi = 3;
                                                }
                                            }
                                            else
                                            {
                                                yeniPolice.SigortaEttirenisTC = guncelle.cxi().Length == 11;
                                                if (yeniPolice.SigortaEttirenisTC)
                                                {
                                                    yeniPolice.SigortaEttirenTCVergi = guncelle.cxi();
                                                }
                                                else
                                                {
                                                    yeniPolice.SigortaEttirenTCVergi = guncelle.cxj();
                                                }
                                                yeniPolice.SEKimlikTipi = yeniPolice.SigortaEttirenTCVergi.Length == 11 ? 0 : 1;
                                            }
                                            yeniPolice.SigortaliAdi = guncelle.cxt();
                                            yeniPolice.SigortaliDogumTarihi = guncelle.cxw();
                                            yeniPolice.SigortaliEPosta = guncelle.cxx();
                                            yeniPolice.SigortaliIlAdi = guncelle.cxz();
                                            yeniPolice.SigortaliIlceAdi = guncelle.cxy();
                                            yeniPolice.SigortaliSoyadi = guncelle.cxu();
                                            yeniPolice.SigortaliUnvan = guncelle.cxt() + dz.ctf(-1751816141) + guncelle.cxu();

                                            // Insured identity. The same passport fallback applies
                                            // with cyd and type 3. In the other branch,
                                            // SKimlikTipi is computed from cxr before TCVergiNo is
                                            // switched to cxs, so the type is 0 only when cxr
                                            // itself has 11 characters.
                                            if (string.IsNullOrEmpty(guncelle.cxr()) && string.IsNullOrEmpty(guncelle.cxs()))
                                            {
                                                if (!string.IsNullOrEmpty(guncelle.cyd()))
                                                {
                                                    yeniPolice.TCVergiNo = guncelle.cyd();
                                                    yeniPolice.PasaportNo = guncelle.cyd();
                                                    yeniPolice.SKimlikTipi = 3;
                                                }
                                            }
                                            else
                                            {
                                                yeniPolice.TCVergiNo = guncelle.cxr();
                                                yeniPolice.isTC = guncelle.cxr().Length == 11;
                                                yeniPolice.SKimlikTipi = yeniPolice.TCVergiNo.Length == 11 ? 0 : 1;
                                                if (yeniPolice.isTC)
                                                {
                                                    yeniPolice.TCVergiNo = guncelle.cxr();
                                                }
                                                else
                                                {
                                                    yeniPolice.TCVergiNo = guncelle.cxs();
                                                }
                                            }
                                            yeniPolice.Ay = yeniPolice.TanzimTarihi.Month;
                                            yeniPolice.Yil = yeniPolice.TanzimTarihi.Year;
                                            yeniPolice.SanalPos = SanalPos;
                                            // Amounts are read as negative when the record is
                                            // inactive, its ZeyilNo is not the default, and its
                                            // ZeyilKodu is neither empty nor one of six listed
                                            // codes. The optional cyh amount is added to BrutPrim
                                            // with the same sign as the other amounts.
                                            if (!yeniPolice.isAktif && (yeniPolice.ZeyilNo != dz.ctf(-1751815979)) && (yeniPolice.ZeyilKodu != dz.ctf(-1751904065)) && (yeniPolice.ZeyilKodu != dz.ctf(-1751900273)) && (yeniPolice.ZeyilKodu != dz.ctf(-1751887782)) && (yeniPolice.ZeyilKodu != dz.ctf(-1751904076)) && (yeniPolice.ZeyilKodu != dz.ctf(-1751900596)) && (yeniPolice.ZeyilKodu != dz.ctf(-1751900381)) && (yeniPolice.ZeyilKodu != string.Empty))
                                            {
                                                yeniPolice.NetPrim = ((decimal)this.SayiCevir(guncelle.cye())) * decimal.MinusOne;
                                                yeniPolice.BrutPrim = ((decimal)this.SayiCevir(guncelle.cyf())) * decimal.MinusOne;
                                                yeniPolice.Komisyon = ((decimal)this.SayiCevir(guncelle.cyg())) * decimal.MinusOne;
                                                if (guncelle.cyh() != null)
                                                {
                                                    yeniPolice.BrutPrim += ((decimal)(this.SayiCevir(guncelle.cyh()) * -1.0));
                                                }
                                            }
                                            else
                                            {
                                                yeniPolice.NetPrim = ((decimal)this.SayiCevir(guncelle.cye()));
                                                yeniPolice.Komisyon = ((decimal)this.SayiCevir(guncelle.cyg()));
                                                yeniPolice.BrutPrim = ((decimal)this.SayiCevir(guncelle.cyf()));
                                                if (guncelle.cyh() != null)
                                                {
                                                    yeniPolice.BrutPrim += ((decimal)this.SayiCevir(guncelle.cyh()));
                                                }
                                            }
                                            // Second sign pass for records whose ZeyilNo is not
                                            // the default: the sign of NetPrim is forced to match
                                            // isAktif. An inactive record whose code is in the
                                            // excluded list reads NetPrim 100 above and is flipped
                                            // here to -100; an active record with -100 becomes
                                            // 100. BrutPrim and Komisyon flip with NetPrim even if
                                            // their own signs already differed.
                                            if ((yeniPolice.ZeyilNo != dz.ctf(-1751815979)) && ((yeniPolice.isAktif && (yeniPolice.NetPrim < 0M)) || (!yeniPolice.isAktif && (yeniPolice.NetPrim > 0M))))
                                            {
                                                yeniPolice.NetPrim *= decimal.MinusOne;
                                                yeniPolice.BrutPrim *= decimal.MinusOne;
                                                yeniPolice.Komisyon *= decimal.MinusOne;
                                            }
                                            yeniPolice.DKomisyon = 0M;
                                            // Two source currency codes are replaced by fixed
                                            // values, and any other code is stored unchanged. The
                                            // first fixed value is the one treated below as
                                            // needing no conversion.
                                            if (guncelle.cyk() == dz.ctf(-1751900360))
                                            {
                                                yeniPolice.DovizTipi = dz.ctf(-1751816181);
                                            }
                                            else if (guncelle.cyk() == dz.ctf(-1751900314))
                                            {
                                                yeniPolice.DovizTipi = dz.ctf(-1751691656);
                                            }
                                            else
                                            {
                                                yeniPolice.DovizTipi = guncelle.cyk();
                                            }
                                            // A rate of zero is replaced with 1 just below, so a
                                            // missing rate leaves the converted amounts equal to
                                            // the originals instead of zeroing them.
                                            yeniPolice.Kur = (float)guncelle.cyi();
                                            try
                                            {
                                                if (yeniPolice.Kur == 0f)
                                                {
                                                    yeniPolice.Kur = 1f;
                                                }
                                                // For the no-conversion currency the amounts are
                                                // copied as they are. Otherwise each amount is
                                                // multiplied by Kur in float and rounded to two
                                                // decimals; NetPrim 100.5 at rate 2.5 gives 251.25.
                                                // Any throw here is swallowed and leaves the
                                                // converted fields as they were.
                                                if (yeniPolice.DovizTipi == dz.ctf(-1751816181))
                                                {
                                                    yeniPolice.NetPrimTL = yeniPolice.NetPrim;
                                                    yeniPolice.BrutPrimTL = yeniPolice.BrutPrim;
                                                    yeniPolice.KomisyonTL = yeniPolice.Komisyon;
                                                    yeniPolice.GiderVergisiTL = yeniPolice.GiderVergisi;
                                                    yeniPolice.YSVTL = yeniPolice.YSV;
                                                    yeniPolice.TrafikGelistirmeFonuTL = yeniPolice.TrafikGelistirmeFonu;
                                                    yeniPolice.GuvenceHesapPayiTL = yeniPolice.GuvenceHesapPayi;
                                                }
                                                else
                                                {
                                                    yeniPolice.NetPrimTL = Math.Round(Convert.ToDecimal(((float)yeniPolice.NetPrim) * yeniPolice.Kur), 2);
                                                    yeniPolice.BrutPrimTL = Math.Round(Convert.ToDecimal(((float)yeniPolice.BrutPrim) * yeniPolice.Kur), 2);
                                                    yeniPolice.KomisyonTL = Math.Round(Convert.ToDecimal(((float)yeniPolice.Komisyon) * yeniPolice.Kur), 2);
                                                    yeniPolice.GiderVergisiTL = Math.Round(Convert.ToDecimal(((float)yeniPolice.GiderVergisi) * yeniPolice.Kur), 2);
                                                    yeniPolice.YSVTL = Math.Round(Convert.ToDecimal(((float)yeniPolice.YSV) * yeniPolice.Kur), 2);
                                                    yeniPolice.TrafikGelistirmeFonuTL = Math.Round(Convert.ToDecimal(((float)yeniPolice.TrafikGelistirmeFonu) * yeniPolice.Kur), 2);
                                                    yeniPolice.GuvenceHesapPayiTL = Math.Round(Convert.ToDecimal(((float)yeniPolice.GuvenceHesapPayi) * yeniPolice.Kur), 2);
                                                    // For the second mapped currency the record is
                                                    // restated: the original amounts are replaced by the
                                                    // converted ones, Kur is set to 1 and the currency
                                                    // becomes the no-conversion code, so downstream code
                                                    // sees it as already converted.
                                                    if (yeniPolice.DovizTipi == dz.ctf(-1751691656))
                                                    {
                                                        yeniPolice.NetPrim = yeniPolice.NetPrimTL;
                                                        yeniPolice.BrutPrim = yeniPolice.BrutPrimTL;
                                                        yeniPolice.Komisyon = yeniPolice.KomisyonTL;
                                                        yeniPolice.Kur = 1f;
                                                        yeniPolice.DovizTipi = dz.ctf(-1751816181);
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }
                                            try
                                            {
                                                // Each previous-policy field falls back to an
                                                // alternative value when the first one is null; a
                                                // throw here is swallowed and leaves the remaining
                                                // fields unset.
                                                yeniPolice.OncekiAcenteKodu = (guncelle.cxc() == null) ? guncelle.cxd() : guncelle.cxc();
                                                yeniPolice.OncekiPoliceNo = guncelle.cwz();
                                                yeniPolice.OncekiSirketKodu = guncelle.cxe();
                                                yeniPolice.OncekiYenilemeNo = (guncelle.cxa() == null) ? guncelle.cxb() : guncelle.cxa();
                                            }
                                            catch
                                            {
                                            }
                                            // Drops the plate's first character when it equals the
                                            // same fixed string used as the ZeyilNo default; a
                                            // null or empty plate becomes an empty string.
                                            yeniPolice.Plaka = ((guncelle.cwx() != null) && (guncelle.cwx() != string.Empty)) ? ((guncelle.cwx().Substring(0, 1) == dz.ctf(-1751815979)) ? guncelle.cwx().Substring(1) : guncelle.cwx()) : string.Empty;
                                            yeniPolice.AracMarkasi = guncelle.cyn();
                                            yeniPolice.AracMarkaTipi = guncelle.cyq();
                                            yeniPolice.AracKodu = guncelle.cyo();
                                            yeniPolice.AracModelYili = guncelle.cyp();
                                            yeniPolice.AracMotorNo = guncelle.cys();
                                            yeniPolice.AracSasiNo = guncelle.cyr();
                                            yeniPolice.tescilKod = guncelle.cyu();
                                            yeniPolice.tescilNo = guncelle.cyv();
                                            yeniPolice.AracKullanimTarzi = guncelle.cyt();
                                            // Normalises the plate prefix by counting digits in
                                            // its first two characters. For example, 6ABC12 has
                                            // one digit in 6A, so the fixed string is put in
                                            // front. A plate shorter than two characters makes
                                            // Substring throw, and the catch leaves the plate
                                            // unchanged.
                                            if (!string.IsNullOrEmpty(yeniPolice.Plaka))
                                            {
                                                try
                                                {
                                                    string rakamlar = string.Empty;
                                                    string ilIkiKarakter = yeniPolice.Plaka.Substring(0, 2);
                                                    for (int i = 0; i < ilIkiKarakter.Length; i++)
                                                    {
                                                        char ch = ilIkiKarakter[i];
                                                        if (char.IsDigit(ch))
                                                        {
                                                            rakamlar = rakamlar + ch.ToString();
                                                        }
                                                    }
                                                    if (rakamlar.Length == 1)
                                                    {
                                                        yeniPolice.Plaka = dz.ctf(-1751815979) + yeniPolice.Plaka;
                                                    }
                                                    else if (rakamlar.Length == 3)
                                                    {
                                                        yeniPolice.Plaka = yeniPolice.Plaka.Substring(1);
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                            }
                                            // Property fields are set in order inside one try, so
                                            // a throw stops the fields after it. YuzOlcumu is
                                            // last, so when its int.Parse fails every other
                                            // property field is already set and only that value
                                            // stays at its default.
                                            try
                                            {
                                                yeniPolice.YapiTarzi = guncelle.czb();
                                                yeniPolice.ToplatKat = guncelle.cyy();
                                                yeniPolice.KKullanimSekli = guncelle.cyz();
                                                yeniPolice.Pafta = guncelle.czc();
                                                yeniPolice.DaskPoliceNo = guncelle.cyw();
                                                yeniPolice.SigortaEttirenAdresNo = guncelle.czg();
                                                yeniPolice.SayfaNo = guncelle.cze();
                                                yeniPolice.Parsel = guncelle.czd();
                                                yeniPolice.Ada = guncelle.czf();
                                                yeniPolice.YuzOlcumu = int.Parse(guncelle.cza());
                                            }
                                            catch
                                            {
                                            }
                                            // The risk address starts from czh, and each non-empty
                                            // part is appended after a separator; czm is appended
                                            // last with a different separator. The czm and czl
                                            // values also go into RizikoIl and RizikoIlce on their
                                            // own, outside the joined text.
                                            try
                                            {
                                                yeniPolice.RizikoAdres = guncelle.czh();
                                                if (guncelle.czi() != string.Empty)
                                                {
                                                    yeniPolice.RizikoAdres += dz.ctf(-1751816141) + guncelle.czi();
                                                }
                                                if (guncelle.czk() != string.Empty)
                                                {
                                                    yeniPolice.RizikoAdres += dz.ctf(-1751816141) + guncelle.czk();
                                                }
                                                if (guncelle.czp() != string.Empty)
                                                {
                                                    yeniPolice.RizikoAdres += dz.ctf(-1751816141) + guncelle.czp();
                                                }
                                                if (guncelle.czq() != string.Empty)
                                                {
                                                    yeniPolice.RizikoAdres += dz.ctf(-1751816141) + guncelle.czq();
                                                }
                                                if (guncelle.czj() != string.Empty)
                                                {
                                                    yeniPolice.RizikoAdres += dz.ctf(-1751816141) + guncelle.czj();
                                                }
                                                if (guncelle.czl() != string.Empty)
                                                {
                                                    yeniPolice.RizikoAdres += dz.ctf(-1751816141) + guncelle.czl();
                                                }
                                                if (guncelle.czm() != string.Empty)
                                                {
                                                    yeniPolice.RizikoAdres += dz.ctf(-1751805671) + guncelle.czm();
                                                }
                                                yeniPolice.RizikoIl = guncelle.czm();
                                                yeniPolice.RizikoIlce = guncelle.czl();
                                                yeniPolice.RizikoIlceKodu = guncelle.czn();
                                                yeniPolice.RizikoIlKodu = guncelle.czo();
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        else
                                        {
                                            // Elements that fail the filter are counted here and
                                            // get no further mapping.
                                            IsKayitli++;
                                        }
                                        barDurum.Durum += 1;
                                    }
                                    // Uses kayitliMi from the last eca element. When eca yields
                                    // nothing, kayitliMi stays false, so with isKosullu false the
                                    // record is still added with only its default fields.
                                    if ((!kayitliMi && !isKosullu) || (kayitliMi && isKosullu))
                                    {
                                        try
                                        {
                                            // The branch is looked up with BransUygun against the
                                            // mapped record; when nothing matches, BransNo falls
                                            // back to 19 and Brans is left unset.
                                            Branslar.Brans brans = Branslar.branslar.Find(p => BransUygun(p, yeniPolice));
                                            if (brans != null)
                                            {
                                                yeniPolice.Brans = brans.BransAdi;
                                                yeniPolice.BransNo = brans.BransNo;
                                            }
                                            else
                                            {
                                                yeniPolice.BransNo = 19;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        try
                                        {
                                            // An empty endorsement code becomes the fixed default
                                            // string. Any other non-null code is replaced by the
                                            // first element returned from ZeyilTipi.Zeyil for the
                                            // company code, or by another fixed string when that
                                            // element is null.
                                            if (yeniPolice.ZeyilKodu == string.Empty)
                                            {
                                                yeniPolice.ZeyilKodu = dz.ctf(-1751815979);
                                            }
                                            if ((yeniPolice.ZeyilKodu != dz.ctf(-1751815979)) && (yeniPolice.ZeyilKodu != null))
                                            {
                                                string[] zeyil = ZeyilTipi.Zeyil(yeniPolice.ZeyilKodu, dz.ctf(-1751810828));
                                                yeniPolice.ZeyilKodu = (zeyil[0] == null) ? dz.ctf(-1751817934) : zeyil[0].ToString();
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        // Installments come from one of two shapes. Payment groups
                                        // from ecb carry card details; if ecb is null, plan rows
                                        // from ecc carry only a date and an amount. taksitNo keeps
                                        // counting across groups, so numbers run 1, 2, 3 and so on
                                        // over the whole record.
                                        yeniPolice.Taksit = new List<TaksitlerSurregate>();
                                        int taksitNo = 1;
                                        if (pol.ecb() != null)
                                        {
                                            foreach (i<IEnumerable<ck<string, string, string, string, string, string>>> grup in pol.ecb())
                                            {
                                                foreach (ck<string, string, string, string, string, string> odeme in grup.ri())
                                                {
                                                    // SanalPos only ever moves from false to true here:
                                                    // once any payment row matches the fixed code, the
                                                    // record and every later installment keep true.
                                                    if (!yeniPolice.SanalPos)
                                                    {
                                                        yeniPolice.SanalPos = odeme.bvy() == dz.ctf(-1751691698);
                                                    }
                                                    TaksitlerSurregate taksitler = new TaksitlerSurregate();
                                                    taksitler.TaksitNo = taksitNo;
                                                    taksitler.Tarih = Convert.ToDateTime(odeme.bvt());
                                                    taksitler.Tutar = (decimal)this.SayiCevir(odeme.bvu());
                                                    // When the gross premium is negative, positive
                                                    // installment amounts are negated so the
                                                    // installments share the premium's sign.
                                                    if ((yeniPolice.BrutPrim < 0M) && (taksitler.Tutar > 0M))
                                                    {
                                                        taksitler.Tutar *= decimal.MinusOne;
                                                    }
                                                    taksitler.OdenenTutar = 0M;
                                                    taksitler.AlinanTutar = 0M;
                                                    taksitler.SanalPos = yeniPolice.SanalPos;
                                                    taksitler.isPolice = false;
                                                    taksitler.isSirket = true;
                                                    taksitler.KKAdi = odeme.bvw();
                                                    taksitler.KKNo = odeme.bvv();
                                                    taksitler.KKSK = odeme.bvx();
                                                    yeniPolice.Taksit.Add(taksitler);
                                                    taksitNo++;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            foreach (an<IEnumerable<eq<string, string>>> plan in pol.ecc())
                                            {
                                                foreach (eq<string, string> satir in plan.amj())
                                                {
                                                    TaksitlerSurregate planTaksiti = new TaksitlerSurregate();
                                                    planTaksiti.TaksitNo = taksitNo;
                                                    planTaksiti.Tarih = Convert.ToDateTime(satir.dld());
                                                    planTaksiti.Tutar = (decimal)this.SayiCevir(satir.dle());
                                                    if ((yeniPolice.BrutPrim < 0M) && (planTaksiti.Tutar > 0M))
                                                    {
                                                        planTaksiti.Tutar *= decimal.MinusOne;
                                                    }
                                                    planTaksiti.OdenenTutar = 0M;
                                                    planTaksiti.AlinanTutar = 0M;
                                                    planTaksiti.SanalPos = yeniPolice.SanalPos;
                                                    planTaksiti.isPolice = false;
                                                    planTaksiti.isSirket = true;
                                                    yeniPolice.Taksit.Add(planTaksiti);
                                                    taksitNo++;
                                                }
                                            }
                                        }
                                        // Reconciles installments with the gross premium by adding
                                        // the whole difference to the first installment. For a
                                        // BrutPrim of 300 and installments 100, 100 and 99.99, the
                                        // first becomes 100.01. Records with no installments skip
                                        // this step.
                                        if ((from d in yeniPolice.Taksit select d.Tutar).Sum() != yeniPolice.BrutPrim && yeniPolice.Taksit.Count > 0)
                                        {
                                            yeniPolice.Taksit.First<TaksitlerSurregate>().Tutar += yeniPolice.BrutPrim - (from d in yeniPolice.Taksit select d.Tutar).Sum();
                                        }
                                        yeniPolice.isPolice = false;
                                        yeniPolice.DisAcente = isDisAcente;
                                        // The record is added once per matching detail element.
                                        // Because the object is shared within one list entry, a
                                        // second matching element adds the same instance again.
                                        aktarilanlar.Add(yeniPolice);
                                        IsTransfer++;
                                        barDurum.Durum += 1;
                                    }
                                }
                                catch
                                {
                                    // A throw anywhere while mapping one detail element counts it
                                    // as an error and moves on to the next element, without
                                    // writing a log line.
                                    IsHatali++;
                                    barDurum.Durum += 1;
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // Reached when the detail request or its XML parse fails, so that list
                            // entry is skipped and status 5 is logged with the error tag.
                            log = Durum.Log(5);
                            barDurum.Durum += 1;
                            LogEkle(log, dz.ctf(-1751787449));
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Reached when the list request or its parse fails, so nothing from this date
                // chunk is read.
                log = Durum.Log(5);
                barDurum.Durum += 1;
                LogEkle(log, dz.ctf(-1751787449));
            }
        }

        /// <summary>
        /// Maps records from an XML file into aktarilanlar using the same rules as PoliceleriAl,
        /// with other element accessors and DosyaKaydiHavuzdaVar for the duplicate test. It has no
        /// per-element catch, so one bad record throws out of the method and stops the rest of the
        /// file.
        /// </summary>
        public List<PoliceSurrogate> xmlOku(string dosya)
        {
            // Descendants is evaluated lazily, so the document is walked once for Count and again
            // for the loop.
            IEnumerable<XElement> kayitlar = XDocument.Load(dosya).Descendants(dz.ctf(-1751691673));
            IsOkunan += kayitlar.Count<XElement>();
            barDurum.Durum += 1;
            foreach (XElement dataxml in kayitlar)
            {
                PoliceSurrogate yeniPolice = new PoliceSurrogate();
                bool kayitliMi = false;
                foreach (XElement guncelle in dataxml.eca())
                {
                    // Same normalisation as the remote path: leading zeros are removed by
                    // int.Parse, an empty value takes the fixed default string, and a non-numeric
                    // value throws out of xmlOku.
                    yeniPolice.ZeyilNo = (guncelle.bgw() != string.Empty) ? int.Parse(guncelle.bgw()).ToString() : dz.ctf(-1751815979);
                    yeniPolice.YenilemeNo = (guncelle.bgz() == string.Empty) ? dz.ctf(-1751815979) : guncelle.bgz();
                    kayitliMi = kontrol.Where(p => DosyaKaydiHavuzdaVar(p, guncelle, yeniPolice)).Count<HavuzKontrol>() > 0;
                    if ((!kayitliMi && !isKosullu) || (kayitliMi && isKosullu))
                    {
                        yeniPolice.PoliceNo = guncelle.bgv();
                        yeniPolice.TanzimTarihi = DateTime.Parse(guncelle.bhc());
                        yeniPolice.BaslangicTarihi = DateTime.Parse(guncelle.bhd());
                        yeniPolice.BitisTarihi = DateTime.Parse(guncelle.bhe());
                        yeniPolice.UrunKodu = (guncelle.bhb() == null) ? dz.ctf(-1751815979) : guncelle.bhb();
                        yeniPolice.ZeyilKodu = guncelle.bgx();
                        yeniPolice.SirketAdi = dz.ctf(-1751783548);
                        yeniPolice.SirketKodu = dz.ctf(-1751810828);
                        yeniPolice.AcenteNo = guncelle.bha();
                        yeniPolice.SirketID = SirketSifre;
                        yeniPolice.KayitTarihi = DateTime.Parse(guncelle.bhc());
                        yeniPolice.isAktif = guncelle.bhg() == string.Empty;
                        yeniPolice.SigortaEttirenAdi = guncelle.bhl();
                        yeniPolice.SigortaEttirenIlAdi = guncelle.bhs();
                        yeniPolice.SigortaEttirenIlceAdi = guncelle.bhr();
                        yeniPolice.SigortaEttirenIlceKodu = guncelle.bhu();
                        yeniPolice.SigortaEttirenIlKodu = guncelle.bhv();
                        // The policyholder uses the 11-character bho value when it has 11
                        // characters and bhp otherwise. Unlike the remote path, this path has no
                        // passport fallback and never sets SEKimlikTipi.
                        yeniPolice.SigortaEttirenisTC = guncelle.bho().Length == 11;
                        yeniPolice.SigortaEttirenSoyadi = guncelle.bhm();
                        if (yeniPolice.SigortaEttirenisTC)
                        {
                            yeniPolice.SigortaEttirenTCVergi = guncelle.bho();
                        }
                        else
                        {
                            yeniPolice.SigortaEttirenTCVergi = guncelle.bhp();
                        }
                        if (guncelle.bhw() != string.Empty)
                        {
                            yeniPolice.TCVergiNo = guncelle.bhw();
                        }
                        yeniPolice.SigortaliAdi = guncelle.bhz();
                        yeniPolice.SigortaliDogumTarihi = guncelle.bic();
                        yeniPolice.SigortaliEPosta = guncelle.bid();
                        yeniPolice.SigortaliIlAdi = guncelle.bif();
                        yeniPolice.SigortaliIlceAdi = guncelle.bie();
                        yeniPolice.SigortaliSoyadi = guncelle.bia();
                        // TCVergiNo is assigned several times. Its final value is bij when that is
                        // non-empty, otherwise bhx when bhx has 11 characters, otherwise bhy, so
                        // the earlier bhw assignment has no lasting effect.
                        yeniPolice.TCVergiNo = guncelle.bhx();
                        yeniPolice.isTC = guncelle.bhx().Length == 11;
                        yeniPolice.Ay = yeniPolice.TanzimTarihi.Month;
                        yeniPolice.Yil = yeniPolice.TanzimTarihi.Year;

                        yeniPolice.SanalPos = SanalPos;
                        try
                        {
                            yeniPolice.OncekiAcenteKodu = guncelle.bhj();
                            yeniPolice.OncekiPoliceNo = guncelle.bhh();
                            yeniPolice.OncekiSirketKodu = guncelle.bhk();
                            yeniPolice.OncekiYenilemeNo = guncelle.bhi();
                        }
                        catch
                        {
                        }
                        if (yeniPolice.isTC)
                        {
                            yeniPolice.TCVergiNo = guncelle.bhx();
                        }
                        else
                        {
                            yeniPolice.TCVergiNo = guncelle.bhy();
                        }
                        if (guncelle.bij() != string.Empty)
                        {
                            yeniPolice.TCVergiNo = guncelle.bij();
                        }
                        // Same two-pass sign rule as the remote path: first negate for inactive
                        // records whose endorsement code is outside the excluded list, then force
                        // the sign of NetPrim to match isAktif for any record whose ZeyilNo is not
                        // the default.
                        if (!yeniPolice.isAktif && (yeniPolice.ZeyilNo != dz.ctf(-1751815979)) && (yeniPolice.ZeyilKodu != dz.ctf(-1751904065)) && (yeniPolice.ZeyilKodu != dz.ctf(-1751900273)) && (yeniPolice.ZeyilKodu != dz.ctf(-1751887782)) && (yeniPolice.ZeyilKodu != dz.ctf(-1751904076)) && (yeniPolice.ZeyilKodu != dz.ctf(-1751900596)) && (yeniPolice.ZeyilKodu != dz.ctf(-1751900381)) && (yeniPolice.ZeyilKodu != string.Empty))
                        {
                            yeniPolice.NetPrim = ((decimal)this.SayiCevir(guncelle.bik())) * decimal.MinusOne;
                            yeniPolice.BrutPrim = ((decimal)this.SayiCevir(guncelle.bil())) * decimal.MinusOne;
                            yeniPolice.Komisyon = ((decimal)this.SayiCevir(guncelle.bim())) * decimal.MinusOne;
                            if (guncelle.bin() != null)
                            {
                                yeniPolice.BrutPrim += ((decimal)(this.SayiCevir(guncelle.bin()) * -1.0));
                            }
                        }
                        else
                        {
                            yeniPolice.NetPrim = ((decimal)this.SayiCevir(guncelle.bik()));
                            yeniPolice.Komisyon = ((decimal)this.SayiCevir(guncelle.bim()));
                            yeniPolice.BrutPrim = ((decimal)this.SayiCevir(guncelle.bil()));
                            if (guncelle.bin() != null)
                            {
                                yeniPolice.BrutPrim += ((decimal)this.SayiCevir(guncelle.bin()));
                            }
                        }
                        if ((yeniPolice.ZeyilNo != dz.ctf(-1751815979)) && ((yeniPolice.isAktif && (yeniPolice.NetPrim < 0M)) || (!yeniPolice.isAktif && (yeniPolice.NetPrim > 0M))))
                        {
                            yeniPolice.NetPrim *= decimal.MinusOne;
                            yeniPolice.BrutPrim *= decimal.MinusOne;
                            yeniPolice.Komisyon *= decimal.MinusOne;
                        }
                        yeniPolice.DKomisyon = 0M;
                        if (guncelle.biq() == dz.ctf(-1751900360))
                        {
                            yeniPolice.DovizTipi = dz.ctf(-1751816181);
                        }
                        else if (guncelle.biq() == dz.ctf(-1751900314))
                        {
                            yeniPolice.DovizTipi = dz.ctf(-1751691656);
                        }
                        else
                        {
                            yeniPolice.DovizTipi = guncelle.biq();
                        }
                        yeniPolice.Kur = (float)guncelle.bio();
                        try
                        {
                            if (yeniPolice.Kur == 0f)
                            {
                                yeniPolice.Kur = 1f;
                            }
                            if (yeniPolice.DovizTipi == dz.ctf(-1751816181))
                            {
                                yeniPolice.NetPrimTL = yeniPolice.NetPrim;
                                yeniPolice.BrutPrimTL = yeniPolice.BrutPrim;
                                yeniPolice.KomisyonTL = yeniPolice.Komisyon;
                                yeniPolice.GiderVergisiTL = yeniPolice.GiderVergisi;
                                yeniPolice.YSVTL = yeniPolice.YSV;
                                yeniPolice.TrafikGelistirmeFonuTL = yeniPolice.TrafikGelistirmeFonu;
                                yeniPolice.GuvenceHesapPayiTL = yeniPolice.GuvenceHesapPayi;
                            }
                            else
                            {
                                yeniPolice.NetPrimTL = Math.Round(Convert.ToDecimal(((float)yeniPolice.NetPrim) * yeniPolice.Kur), 2);
                                yeniPolice.BrutPrimTL = Math.Round(Convert.ToDecimal(((float)yeniPolice.BrutPrim) * yeniPolice.Kur), 2);
                                yeniPolice.KomisyonTL = Math.Round(Convert.ToDecimal(((float)yeniPolice.Komisyon) * yeniPolice.Kur), 2);
                                yeniPolice.GiderVergisiTL = Math.Round(Convert.ToDecimal(((float)yeniPolice.GiderVergisi) * yeniPolice.Kur), 2);
                                yeniPolice.YSVTL = Math.Round(Convert.ToDecimal(((float)yeniPolice.YSV) * yeniPolice.Kur), 2);
                                yeniPolice.TrafikGelistirmeFonuTL = Math.Round(Convert.ToDecimal(((float)yeniPolice.TrafikGelistirmeFonu) * yeniPolice.Kur), 2);
                                yeniPolice.GuvenceHesapPayiTL = Math.Round(Convert.ToDecimal(((float)yeniPolice.GuvenceHesapPayi) * yeniPolice.Kur), 2);
                                // Unlike the remote path, the restatement here is keyed on the
                                // product code, not the currency code. Records with this product
                                // code have their converted amounts copied back, Kur set to 1 and
                                // the currency set to the no-conversion code.
                                if (yeniPolice.UrunKodu == dz.ctf(-1751691706))
                                {
                                    yeniPolice.NetPrim = yeniPolice.NetPrimTL;
                                    yeniPolice.BrutPrim = yeniPolice.BrutPrimTL;
                                    yeniPolice.Komisyon = yeniPolice.KomisyonTL;
                                    yeniPolice.Kur = 1f;
                                    yeniPolice.DovizTipi = dz.ctf(-1751816181);
                                }
                            }
                        }
                        catch
                        {
                        }
                        yeniPolice.Plaka = (((guncelle.bhf() != null) && (guncelle.bhf() != string.Empty)) ? ((guncelle.bhf().Substring(0, 1) == dz.ctf(-1751815979)) ? guncelle.bhf().Substring(1) : guncelle.bhf()) : string.Empty);
                        yeniPolice.AracMarkasi = guncelle.bit();
                        yeniPolice.AracMarkaTipi = guncelle.biw();
                        yeniPolice.AracKodu = guncelle.biu();
                        yeniPolice.AracModelYili = guncelle.biv();
                        yeniPolice.AracMotorNo = guncelle.biy();
                        yeniPolice.AracSasiNo = guncelle.bix();
                        // Same plate-prefix rule as the remote path: one digit in the first two
                        // characters puts the fixed string in front, and a plate shorter than two
                        // characters is left unchanged by the catch.
                        if (!string.IsNullOrEmpty(yeniPolice.Plaka))
                        {
                            try
                            {
                                string rakamlar = string.Empty;
                                string ilIkiKarakter = yeniPolice.Plaka.Substring(0, 2);
                                for (int i = 0; i < ilIkiKarakter.Length; i++)
                                {
                                    char ch = ilIkiKarakter[i];
                                    if (char.IsDigit(ch))
                                    {
                                        rakamlar = rakamlar + ch.ToString();
                                    }
                                }
                                if (rakamlar.Length == 1)
                                {
                                    yeniPolice.Plaka = dz.ctf(-1751815979) + yeniPolice.Plaka;
                                }
                                else if (rakamlar.Length == 3)
                                {
                                    yeniPolice.Plaka = yeniPolice.Plaka.Substring(1);
                                }
                            }
                            catch
                            {
                            }
                        }
                        // As in the remote path, a throw stops the fields after it, and the area
                        // parse comes last, so its failure leaves only YuzOlcumu unset.
                        try
                        {
                            yeniPolice.YapiTarzi = guncelle.bje();
                            yeniPolice.ToplatKat = guncelle.bjb();
                            yeniPolice.KKullanimSekli = guncelle.bjc();
                            yeniPolice.Pafta = guncelle.bjf();
                            yeniPolice.DaskPoliceNo = guncelle.biz();
                            yeniPolice.SigortaEttirenAdresNo = guncelle.bjj();
                            yeniPolice.SayfaNo = guncelle.bjh();
                            yeniPolice.Parsel = guncelle.bjg();
                            yeniPolice.Ada = guncelle.bji();
                            yeniPolice.YuzOlcumu = int.Parse(guncelle.bjd());
                        }
                        catch
                        {
                        }
                        // Builds the risk address with the same order and separators as the remote
                        // path: base text, non-empty parts after one separator, and the bjp value
                        // last after the other separator.
                        try
                        {
                            yeniPolice.RizikoAdres = guncelle.bjk();
                            if (guncelle.bjl() != string.Empty)
                            {
                                yeniPolice.RizikoAdres += dz.ctf(-1751816141) + guncelle.bjl();
                            }
                            if (guncelle.bjn() != string.Empty)
                            {
                                yeniPolice.RizikoAdres += dz.ctf(-1751816141) + guncelle.bjn();
                            }
                            if (guncelle.bjs() != string.Empty)
                            {
                                yeniPolice.RizikoAdres += dz.ctf(-1751816141) + guncelle.bjs();
                            }
                            if (guncelle.bjt() != string.Empty)
                            {
                                yeniPolice.RizikoAdres += dz.ctf(-1751816141) + guncelle.bjt();
                            }
                            if (guncelle.bjm() != string.Empty)
                            {
                                yeniPolice.RizikoAdres += dz.ctf(-1751816141) + guncelle.bjm();
                            }
                            if (guncelle.bjo() != string.Empty)
                            {
                                yeniPolice.RizikoAdres += dz.ctf(-1751816141) + guncelle.bjo();
                            }
                            if (guncelle.bjp() != string.Empty)
                            {
                                yeniPolice.RizikoAdres += dz.ctf(-1751805671) + guncelle.bjp();
                            }
                            yeniPolice.RizikoIl = guncelle.bjp();
                            yeniPolice.RizikoIlce = guncelle.bjo();
                            yeniPolice.RizikoIlceKodu = guncelle.bjq();
                            yeniPolice.RizikoIlKodu = guncelle.bjr();
                        }
                        catch
                        {
                        }
                    }
                }
                // The filter result comes from the last element, so an empty eca still yields a
                // record when isKosullu is false.
                if ((!kayitliMi && !isKosullu) || (kayitliMi && isKosullu))
                {
                    yeniPolice.Taksit = new List<TaksitlerSurregate>();
                    int taksitNo = 1;
                    if (dataxml.ecb() != null)
                    {
                        // Payment groups whose row list is null are skipped here, whereas the
                        // remote path iterates every group without this filter.
                        foreach (i<IEnumerable<ck<string, string, string, string, string, string>>> grup in (from d in dataxml.ecb() where d.ri() != null select d))
                        {
                            foreach (ck<string, string, string, string, string, string> odeme in grup.ri())
                            {
                                if (!yeniPolice.SanalPos)
                                {
                                    yeniPolice.SanalPos = odeme.bvy() == dz.ctf(-1751691698);
                                }
                                TaksitlerSurregate taksitler = new TaksitlerSurregate();
                                taksitler.TaksitNo = taksitNo;
                                taksitler.Tarih = Convert.ToDateTime(odeme.bvt());
                                taksitler.Tutar = (decimal)this.SayiCevir(odeme.bvu());
                                if ((yeniPolice.BrutPrim < 0M) && (taksitler.Tutar > 0M))
                                {
                                    taksitler.Tutar *= decimal.MinusOne;
                                }
                                taksitler.OdenenTutar = 0M;
                                taksitler.AlinanTutar = 0M;
                                taksitler.SanalPos = yeniPolice.SanalPos;
                                taksitler.isPolice = false;
                                taksitler.isSirket = true;
                                taksitler.KKAdi = odeme.bvw();
                                taksitler.KKNo = odeme.bvv();
                                taksitler.KKSK = odeme.bvx();
                                yeniPolice.Taksit.Add(taksitler);
                                taksitNo++;
                            }
                        }
                    }
                    else
                    {
                        foreach (an<IEnumerable<eq<string, string>>> plan in dataxml.ecc())
                        {
                            foreach (eq<string, string> satir in plan.amj())
                            {
                                TaksitlerSurregate planTaksiti = new TaksitlerSurregate();
                                planTaksiti.TaksitNo = taksitNo;
                                planTaksiti.Tarih = Convert.ToDateTime(satir.dld());
                                planTaksiti.Tutar = (decimal)this.SayiCevir(satir.dle());
                                if ((yeniPolice.BrutPrim < 0M) && (planTaksiti.Tutar > 0M))
                                {
                                    planTaksiti.Tutar *= decimal.MinusOne;
                                }
                                planTaksiti.OdenenTutar = 0M;
                                planTaksiti.AlinanTutar = 0M;
                                planTaksiti.SanalPos = yeniPolice.SanalPos;
                                planTaksiti.isPolice = false;
                                planTaksiti.isSirket = true;
                                yeniPolice.Taksit.Add(planTaksiti);
                                taksitNo++;
                            }
                        }
                    }
                    // Any gap between the installment total and BrutPrim is put on the first
                    // installment, as in the remote path.
                    if ((from d in yeniPolice.Taksit select d.Tutar).Sum() != yeniPolice.BrutPrim && yeniPolice.Taksit.Count > 0)
                    {
                        yeniPolice.Taksit.First<TaksitlerSurregate>().Tutar += yeniPolice.BrutPrim - (from d in yeniPolice.Taksit select d.Tutar).Sum();
                    }
                    try
                    {
                        Branslar.Brans brans = Branslar.branslar.Find(p => BransUygun(p, yeniPolice));
                        if (brans != null)
                        {
                            yeniPolice.Brans = brans.BransAdi;
                            yeniPolice.BransNo = brans.BransNo;
                        }
                        else
                        {
                            // The fallback branch number 19 matches the one used in the remote
                            // path.
                            yeniPolice.BransNo = 19;
                        }
                    }
                    catch
                    {
                    }
                    // Unlike the remote path, the endorsement code is set from the sign of
                    // BrutPrim: a positive premium gives the fixed default string and zero or
                    // negative gives the other fixed string. The Zeyil result only sets isAktif,
                    // which is true when its second element is null and otherwise comes from
                    // bool.Parse. A failing parse leaves the new code in place and isAktif as it
                    // was.
                    try
                    {
                        string[] zeyil = ZeyilTipi.Zeyil(yeniPolice.ZeyilKodu, dz.ctf(-1751810828));
                        yeniPolice.ZeyilKodu = (yeniPolice.BrutPrim > 0M) ? dz.ctf(-1751815979) : dz.ctf(-1751817934);
                        yeniPolice.isAktif = zeyil[1] == null || bool.Parse(zeyil[1].ToString());
                    }
                    catch
                    {
                    }
                    yeniPolice.isPolice = false;
                    // The insured's full name is built here after mapping, from the stored name
                    // and surname joined with the same separator used for the address parts.
                    yeniPolice.SigortaliUnvan = yeniPolice.SigortaliAdi + dz.ctf(-1751816141) + yeniPolice.SigortaliSoyadi;
                    aktarilanlar.Add(yeniPolice);
                    IsTransfer++;
                    barDurum.Durum += 1;
                }
            }
            // Returns the shared list, which also holds any records appended before this call.
            return aktarilanlar;
        }

        /// <summary>
        /// Parses an amount with the culture named by the fixed string, allowing surrounding
        /// spaces, a leading or trailing sign, a decimal point, thousands separators and a currency
        /// symbol. TryParse sets the result to 0 on failure, so null, empty or unparseable text
        /// gives 0 rather than an exception; with that culture, 100- gives -100 when its negative
        /// sign is a hyphen.
        /// </summary>
        private double SayiCevir(string c)
        {
            double num;
            double.TryParse(c, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowCurrencySymbol, CultureInfo.CreateSpecificCulture(dz.ctf(-1751877363)), out num);
            return num;
        }
    }
}
