/*
 * Fetches policy records from a SOAP transfer service for a date range, or hands off to excelOku
 * when a file path is set. It maps each record into a PoliceSurrogate and sends the collected list
 * to a pool service. transfer is the entry point: it splits the range into windows of Limit days
 * and calls PoliceleriAl once per window. Each call appends to aktarilanlar and advances the
 * shared counters and the barDurum progress value. HavuzaKaydet then posts the list
 * asynchronously, and HavuzaKaydetTamamlandi settles the saved counts when the reply arrives.
 * LogYaz writes status entries to the same endpoint, and CerezleriGuncelle merges a cookie header
 * string into kukiler.
 */
using System;
using System.Net.Security;
using System.ServiceModel;
using System.Collections.Generic;
using System.Net;
using BeltaVik;
using System.Linq;    
using TransferLibrary.ServicePolice;
using tbar;
using TransferLibrary.ServiceAnkara;
using static TransferLibrary.Branslar;
using Police = TransferLibrary.ServiceAnkara.Police;

namespace TransferLibrary
{
    public partial class tAnkara
    {
        /// <summary>
        /// Copied into SirketID of every mapped record.
        /// </summary>
        public int SirketSifre;
        /// <summary>
        /// transfer overwrites this and bittarih with the bounds of each window before every fetch.
        /// </summary>
        public DateTime bastarih;
        public DateTime bittarih;
        /// <summary>
        /// Running count of records returned by the service across all windows, including ones
        /// later skipped or failed.
        /// </summary>
        public int IsOkunan;
        public int IsTransfer;
        public bool dur;
        public bool SanalPos;
        public bool isProxy;
        public bool isDisAcente;
        /// <summary>
        /// Window size in days; transfer can shrink it for the last window and leaves the shrunk
        /// value in place.
        /// </summary>
        public int Limit;
        /// <summary>
        /// Length of the requested range; transfer reads both Days and TotalDays from it.
        /// </summary>
        public TimeSpan Fark;
        public int IsKaydedilen;
        /// <summary>
        /// Endpoint used both for the pool save and for every LogYaz call.
        /// </summary>
        public EndpointAddress epPolice;
        public int PerID;
        public int IsKayitli;
        public int IsHatali;
        /// <summary>
        /// Inverts the pool filter in PoliceleriAl: when true, only records already present in
        /// kontrol are transferred.
        /// </summary>
        public bool isKosullu;
        /// <summary>
        /// Progress counter bumped at many steps, so its final value depends on how many records
        /// and windows were processed.
        /// </summary>
        public BarDurum barDurum = new BarDurum();
        /// <summary>
        /// Existing pool entries; each fetched record is matched against it with the hwo predicate.
        /// </summary>
        public List<HavuzKontrol> kontrol = new List<HavuzKontrol>();
        /// <summary>
        /// Accumulates mapped records across every window of a transfer call, then is sent to the
        /// pool and returned.
        /// </summary>
        List<PoliceSurrogate> aktarilanlar = new List<PoliceSurrogate>();
        public List<PoliceSurrogate> police = new List<PoliceSurrogate>();
        public List<PoliceEklerSurregate> ekler = new List<PoliceEklerSurregate>();
        PoliceSurrogate geciciPolice = new PoliceSurrogate();

        public List<HasarSurregate> hasarListesi = new List<HasarSurregate>();
        
        public string kullanici = string.Empty;
        public string sifre = string.Empty;
        /// <summary>
        /// Proxy address, applied as the process default proxy when isProxy is set.
        /// </summary>
        public string ip = string.Empty;
        /// <summary>
        /// Holds the latest status text from Durum.Log.
        /// </summary>
        public string log = string.Empty;
        public string perKullanici = string.Empty;
        public string perSifre = string.Empty;
        public string SirketAdi = string.Empty;
        public string Dosya = string.Empty;
        public string proxy = string.Empty;
        string geciciAlan1 = string.Empty;
        string geciciAlan2 = string.Empty;
        string geciciAlan3 = string.Empty;
        public string sfslink = string.Empty;
        string geciciAlan4 = string.Empty;
        string geciciAlan5 = string.Empty;
        string geciciAlan6 = string.Empty;
        string geciciAlan7 = string.Empty;
        public string acenteNo = string.Empty;
        public string baslamatarihi = string.Empty;
        public string bitistarihi = string.Empty;        
        /// <summary>
        /// Cookie store filled by CerezleriGuncelle; new entries are only added while it holds
        /// fewer than 8.
        /// </summary>
        public List<CookieBilgisi> kukiler = new List<CookieBilgisi>();
        string geciciAlan8 = string.Empty;
        string geciciAlan9;
        string geciciAlan10 = string.Empty;

        public tAnkara() { }

        /// <summary>
        /// Splits the string on commas, skips entries that start with a marker, and takes the name
        /// up to one delimiter and the value up to a second. For example, with the first delimiter
        /// at index 3 and the second at 8, the value is characters 4 to 7. A cookie matched by hwj
        /// is updated in place; otherwise it is added only if its value is non-empty and the store
        /// is under its cap.
        /// </summary>
        void CerezleriGuncelle(string cerezler, string alanAdi)
        {
            try
            {
                foreach (string cerez in cerezler.Split(','))
                {
                    // An empty entry makes Substring throw, and the outer catch then silently
                    // drops that entry and all the ones after it.
                    if (cerez.Substring(0, 1) != dz.ctf(-1751816141))
                    {
                        var yeniCerez = new ig();
                        yeniCerez.hwi = new CookieBilgisi();
                        int esittirKonumu = cerez.IndexOf(dz.ctf(-1751783641));
                        yeniCerez.hwi.Name = cerez.Substring(0, esittirKonumu);
                        int bitisKonumu = cerez.IndexOf(dz.ctf(-1751783617));
                        yeniCerez.hwi.Value = cerez.Substring(esittirKonumu + 1, bitisKonumu - esittirKonumu - 1);
                        var mevcut = kukiler.Where(yeniCerez.hwj).FirstOrDefault();
                        if (mevcut != null)
                        {
                            mevcut.Path = dz.ctf(-1751805671);
                            mevcut.Value = yeniCerez.hwi.Value;
                            mevcut.Domain = alanAdi;
                        }
                        else
                        {
                            if (yeniCerez.hwi.Value != string.Empty & kukiler.Count < 8)
                            {
                                yeniCerez.hwi.Path = dz.ctf(-1751805671);
                                yeniCerez.hwi.Domain = alanAdi;
                                // New cookies are given an expiry one year from the current time.
                                yeniCerez.hwi.Expires = DateTime.Now.AddYears(1);
                                kukiler.Add(yeniCerez.hwi);
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns aktarilanlar as soon as the pool post has been started, before the asynchronous
        /// save completes. IsKaydedilen is therefore not final when this returns.
        /// </summary>
        public List<PoliceSurrogate> transfer()
        {
            log = Durum.Log(0);
            barDurum.Durum = barDurum.Durum + 1;
            LogYaz(dz.ctf(-1751888187), string.Empty);
            try
            {
                // The non-short-circuit | still avoids a fault on null, because comparing null
                // with an empty string just yields false.
                if (Dosya == string.Empty | Dosya == null)
                {
                    // Windowing happens only when the span exceeds Limit; otherwise one fetch
                    // covers the original dates.
                    if (Fark.Days > Limit)
                    {
                        DateTime ilkTarih = bastarih;
                        // Example with Fark.Days=10 and Limit=4: windows start at day offsets 0, 4
                        // and 8. At offset 8, 10 < 12, so Limit becomes 2 and the last window
                        // covers offsets 8 and 9.
                        for (int gun = 0; gun < Fark.TotalDays; gun += Limit)
                        {
                            if ((Fark.Days < gun + Limit))
                            {
                                Limit = Fark.Days - gun;
                            }
                            bastarih = ilkTarih.AddDays(gun);
                            // Limit - 1 makes both window ends inclusive, so consecutive windows
                            // neither overlap nor leave gaps.
                            bittarih = bastarih.AddDays(Limit - 1);
                            PoliceleriAl();
                        }
                    }
                    else
                    {
                        PoliceleriAl();
                    }
                }
                else
                {
                    excelOku(Dosya);
                }
                log = Durum.Log(10);
                barDurum.Durum = barDurum.Durum + 1;
                // The pool is posted only when something was mapped. If records were read but all
                // were skipped or failed, only the read count is logged.
                if (aktarilanlar.Count > 0)
                {
                    HavuzaKaydet();
                }
                else
                {
                    if (IsOkunan > 0)
                    {
                        LogYaz(IsOkunan.ToString() + dz.ctf(-1751877463), string.Empty);
                    }
                }
            }
            catch
            {
                log = Durum.Log(5);
                barDurum.Durum = barDurum.Durum + 1;
                LogYaz(log, dz.ctf(-1751787449));
            }
            return aktarilanlar;
        }

        /// <summary>
        /// Logs the read and transferred counts, then starts the asynchronous pool insert and
        /// returns immediately.
        /// </summary>
        void HavuzaKaydet()
        {
            LogYaz(IsOkunan.ToString() + dz.ctf(-1751887191) + IsTransfer.ToString() + dz.ctf(-1751887218), string.Empty);
            PoliceServiceClient servis = new PoliceServiceClient(dz.ctf(-1751816097), epPolice);
            // The handler is attached before the call, so the completion event is not missed.
            servis.HavuzEkleSPCompleted += HavuzaKaydetTamamlandi;
            servis.HavuzEkleSPAsync(perKullanici, perSifre, aktarilanlar);
        }

        /// <summary>
        /// Reading e.Result throws if the asynchronous call failed. The catch then counts the whole
        /// of aktarilanlar as faulty.
        /// </summary>
        void HavuzaKaydetTamamlandi(object sender, HavuzEkleSPCompletedEventArgs e)
        {
            try
            {
                List<PoliceSurrogate> sonuc = e.Result;
                if (sonuc.Count() > 0)
                {
                    // Records whose HavuzGeldi is false are counted as newly saved. Only when none
                    // are false are the true ones reported, using the same second log argument as
                    // the failure paths.
                    if (sonuc.Where(p => p.HavuzGeldi == false).Count() > 0)
                    {
                        IsKaydedilen += sonuc.Where(p => p.HavuzGeldi == false).Count();
                        barDurum.Durum = barDurum.Durum + 1;
                        LogYaz(IsOkunan.ToString() + dz.ctf(-1751887191) + IsKaydedilen.ToString() + dz.ctf(-1751887139), string.Empty);
                    }
                    else if (sonuc.Where(p => p.HavuzGeldi == true).Count() > 0)
                    {
                        LogYaz(IsKaydedilen.ToString() + dz.ctf(-1751887191) + sonuc.Where(p => p.HavuzGeldi == true).Count().ToString() + dz.ctf(-1751887354), dz.ctf(-1751787449));
                    }
                }
            }
            catch
            {
                IsHatali += aktarilanlar.Count;
                LogYaz(Durum.Log(5), dz.ctf(-1751787449));
            }
        }

        /// <summary>
        /// Builds a log record stamped with the current time, SirketAdi and PerID, and sends it
        /// asynchronously on a new client without waiting for the reply.
        /// </summary>
        void LogYaz(string aciklama, string tanim)
        {
            PoliceLogSurregate kayit = new PoliceLogSurregate();
            kayit.TabloAdi = dz.ctf(-1751823665);
            kayit.FormAdi = SirketAdi;
            kayit.IslemTarihi = DateTime.Now;
            kayit.LogIslemTipiNo = PoliceLogIslemTipi.Transfer;
            kayit.LogAciklama = aciklama;
            kayit.LogTanim = tanim;
            kayit.PerID = PerID;
            PoliceServiceClient servis = new PoliceServiceClient(dz.ctf(-1751816097), epPolice);
            servis.PoliceLogEkleAsync(perKullanici, perSifre, kayit);
        }

        /// <summary>
        /// Fetches one window, bastarih to bittarih, and maps each returned policy into
        /// aktarilanlar. A failure in one record is caught so that the rest of the list continues.
        /// </summary>
        void PoliceleriAl()
        {

            // These ServicePointManager settings are process-wide and affect every later
            // connection, not only this client.
            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            // Accepts a server certificate only when no SSL policy errors are reported.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;

           TransferlerSoapClient

            objSoapClient = new TransferlerSoapClient();

                string gecici;
                if (isProxy)
                {
                    // Sets the process default proxy to ip, with the second argument bypassing
                    // local addresses; the end of this method resets it.
                    WebRequest.DefaultWebProxy = new WebProxy(ip, isProxy);
                }
                objSoapClient.ClientCredentials.UserName.UserName = kullanici;
                // ToUpper is culture-sensitive, so under a Turkish culture 'i' becomes 'İ'. The
                // Replace maps that back to ASCII 'I', and the same transform is applied to the
                // call argument.
                objSoapClient.ClientCredentials.UserName.Password = sifre.ToUpper().Replace('İ', 'I');
                // Rebuilds both bounds from year, month and day, which drops any time-of-day part.
                DateTime baslangic = new DateTime(bastarih.Date.Year, bastarih.Date.Month, bastarih.Date.Day);

                DateTime bitis = new DateTime(bittarih.Date.Year, bittarih.Date.Month, bittarih.Date.Day);
                log = Durum.Log(6);
                barDurum.Durum = barDurum.Durum + 1;
                var donus = objSoapClient.PoliceTransferi(kullanici, sifre.ToUpper().Replace('İ', 'I'), baslangic, bitis);
                barDurum.Durum = barDurum.Durum + 1;
                if (donus.Policeler != null)
                {
                    IsOkunan += donus.Policeler.Count();
                    barDurum.Durum = barDurum.Durum + 1;

                    if (donus.Policeler.Count > 0)
                    {
                        foreach (Police policeKaydi in donus.Policeler.ToList())
                        {
                            var kaynak = new ii();
                            kaynak.hwm = policeKaydi;

                            try
                            {
                                // An empty ZeyilNo is replaced by a fixed default code, the same
                                // one used for ZeyilNo and ZeyilKodu below.
                                kaynak.hwn = kaynak.hwm.ZeyilNo.ToString() == string.Empty ? dz.ctf(-1751815979) : kaynak.hwm.ZeyilNo.ToString();

                                bool havuzdaVar = kontrol.Where(kaynak.hwo).Count() > 0;
                                // & binds tighter than |, so a record is taken exactly when its
                                // presence in the pool equals isKosullu. Not-in-pool with false is
                                // taken, in-pool with true is taken, and the other two cases are
                                // counted as already recorded.
                                if (!havuzdaVar & !isKosullu | havuzdaVar & isKosullu)
                                {
                                    var hedef = new il();

                                    hedef.iic = new PoliceSurrogate();
                                    hedef.iic.TanzimTarihi = kaynak.hwm.TanzimTarihi;
                                    hedef.iic.BaslangicTarihi = kaynak.hwm.BaslangicTarihi;
                                    hedef.iic.BitisTarihi = kaynak.hwm.BitisTarihi;
                                    hedef.iic.UrunKodu = kaynak.hwm.UrunKodu;
                                    hedef.iic.PoliceNo = kaynak.hwm.PoliceNo;
                                    //PoliceNo zeyilnosu
                                    hedef.iic.ZeyilNo = kaynak.hwm.ZeyilNo.ToString() == string.Empty ? dz.ctf(-1751815979) : kaynak.hwm.ZeyilNo.ToString();
                                    hedef.iic.ZeyilKodu = kaynak.hwm.ZeyilTipi;
                                    hedef.iic.YenilemeNo = kaynak.hwm.TecditNo;
                                    hedef.iic.SirketAdi = dz.ctf(-1751814212);
                                    hedef.iic.SirketKodu = dz.ctf(-1751823665);
                                    hedef.iic.AcenteNo = kaynak.hwm.AcentaNo;
                                    // One source currency code is mapped to the default code. For
                                    // one product code, any remaining non-default currency is then
                                    // forced to the default, with rate 1 and TL-denominated
                                    // amounts.
                                    hedef.iic.DovizTipi = kaynak.hwm.DovizTipi == dz.ctf(-1751890070) ? dz.ctf(-1751816181) : kaynak.hwm.DovizTipi;
                                    if ((hedef.iic.DovizTipi != dz.ctf(-1751816181) & hedef.iic.UrunKodu == dz.ctf(-1751662595)))
                                    {
                                        hedef.iic.DovizTipi = dz.ctf(-1751816181);
                                        hedef.iic.Kur = 1;
                                        hedef.iic.NetPrim = kaynak.hwm.NetPrimTL;
                                        hedef.iic.BrutPrim = kaynak.hwm.BrutPrimTL;
                                        hedef.iic.Komisyon = kaynak.hwm.KomisyonTL;
                                        hedef.iic.GiderVergisi = kaynak.hwm.GiderVergisiTL;
                                        hedef.iic.YSV = kaynak.hwm.YSVTL;
                                        hedef.iic.TrafikGelistirmeFonu = kaynak.hwm.TrafikGelistirmeFonuTL;
                                        hedef.iic.GuvenceHesapPayi = kaynak.hwm.GuvenceHesapPayiTL;
                                    }
                                    else
                                    {
                                        hedef.iic.Kur = (float)kaynak.hwm.Kur;
                                        hedef.iic.NetPrim = kaynak.hwm.NetPrim;
                                        hedef.iic.BrutPrim = kaynak.hwm.BrutPrim;
                                        hedef.iic.Komisyon = kaynak.hwm.Komisyon;
                                        hedef.iic.GiderVergisi = kaynak.hwm.GiderVergisi;
                                        hedef.iic.YSV = kaynak.hwm.YSV;
                                        hedef.iic.TrafikGelistirmeFonu = kaynak.hwm.TrafikGelistirmeFonu;
                                        hedef.iic.GuvenceHesapPayi = kaynak.hwm.GuvenceHesapPayi;
                                    }
                                    // TL amounts are copied for every record, whichever branch set
                                    // the main amounts.
                                    hedef.iic.NetPrimTL = kaynak.hwm.NetPrimTL;
                                    hedef.iic.GiderVergisiTL = kaynak.hwm.GiderVergisiTL;
                                    hedef.iic.YSVTL = kaynak.hwm.YSVTL;
                                    hedef.iic.TrafikGelistirmeFonuTL = kaynak.hwm.TrafikGelistirmeFonuTL;
                                    hedef.iic.GuvenceHesapPayiTL = kaynak.hwm.GuvenceHesapPayiTL;
                                    hedef.iic.BrutPrimTL = kaynak.hwm.BrutPrimTL;
                                    hedef.iic.KomisyonTL = kaynak.hwm.KomisyonTL;
                                    hedef.iic.DKomisyon = 0;
                                    hedef.iic.SigortaliAdi = kaynak.hwm.SigortaliAdi;
                                    hedef.iic.SigortaliSoyadi = kaynak.hwm.SigortaliSoyadi;
                                    // Uses the TC identity number when present, otherwise the tax
                                    // number, which is also kept in gecici.
                                    hedef.iic.TCVergiNo = kaynak.hwm.SigortaliTcKimlikNo != string.Empty ? kaynak.hwm.SigortaliTcKimlikNo : hedef.iic.TCVergiNo = gecici = kaynak.hwm.SigortaliVergiNo;
                                    hedef.iic.isTC = kaynak.hwm.SigortaliTcKimlikNo != string.Empty;
                                    // The kind flag is 0 only when the TC field has 11 characters,
                                    // so records using the tax number get 1.
                                    hedef.iic.SKimlikTipi = kaynak.hwm.SigortaliTcKimlikNo.Length == 11 ? 0 : 1;
                                    hedef.iic.Plaka = kaynak.hwm.Plaka.Replace(dz.ctf(-1751816141), string.Empty);
                                    if ((hedef.iic.Plaka != string.Empty))
                                    {
                                        try
                                        {
                                            string rakamlar = string.Empty;
                                            // Looks at the first three plate characters. One digit
                                            // among them gets the default code prefixed, three
                                            // digits drop the first character, and any other count
                                            // leaves the plate unchanged. A plate shorter than
                                            // three characters throws, and the catch keeps it as
                                            // it is.
                                            gecici = hedef.iic.Plaka.Substring(0, 3);
                                            for (int i = 0; i < gecici.Length; i++)
                                            {
                                                char karakter = gecici[i];
                                                if ((char.IsDigit(karakter)))
                                                {
                                                    rakamlar += karakter.ToString();
                                                }
                                            }
                                            if (rakamlar.Length == 1)
                                            {
                                                hedef.iic.Plaka = dz.ctf(-1751815979) + hedef.iic.Plaka;
                                            }
                                            else if (rakamlar.Length == 3)
                                            {
                                                hedef.iic.Plaka = hedef.iic.Plaka.Substring(1);
                                            }
                                        }
                                        catch { }
                                    }
                                    hedef.iic.SirketID = SirketSifre;
                                    hedef.iic.tescilKod = kaynak.hwm.TescilSeriKod;
                                    hedef.iic.tescilNo = kaynak.hwm.TescilSeriNo;
                                    // The source flag forces virtual POS on; otherwise the
                                    // class-level SanalPos default applies, and TahsilatSekli
                                    // follows it.
                                    hedef.iic.SanalPos = kaynak.hwm.SanalPos == dz.ctf(-1751816192) ? true : SanalPos;
                                    hedef.iic.TahsilatSekli = hedef.iic.SanalPos ? 1 : 0;
                                    hedef.iic.AracMarkasi = kaynak.hwm.AracMarkasi.Trim();
                                    hedef.iic.AracMarkaTipi = kaynak.hwm.AracMarkaTipi.Trim();
                                    hedef.iic.AracKodu = kaynak.hwm.AracKodu;
                                    hedef.iic.AracModelYili = kaynak.hwm.AracModelYili.ToString();
                                    hedef.iic.TrafikTescilTarihi = kaynak.hwm.TrafikTescilTarihi.ToShortDateString();
                                    hedef.iic.SigortaliIlAdi = kaynak.hwm.SigortaliIlAdi;
                                    hedef.iic.SigortaliDogumTarihi = kaynak.hwm.SigortaliDogumTarihi.ToShortDateString();
                                    hedef.iic.SigortaliEPosta = kaynak.hwm.SigortaliEposta;
                                    hedef.iic.AracMotorNo = kaynak.hwm.MotorNo;
                                    hedef.iic.AracSasiNo = kaynak.hwm.SasiNo;
                                    hedef.iic.KayitTarihi = kaynak.hwm.GirisTarihi;
                                    hedef.iic.SigortaliAdres = kaynak.hwm.SigortaliAdres;
                                    hedef.iic.SigortaEttirenAdi = kaynak.hwm.SigortaEttirenAdi;
                                    hedef.iic.SigortaEttirenSoyadi = kaynak.hwm.SigortaEttirenSoyadi;
                                    hedef.iic.SigortaEttirenTCVergi = kaynak.hwm.SigortaEttirenTcKimlikNo != string.Empty ? kaynak.hwm.SigortaEttirenTcKimlikNo : kaynak.hwm.SigortaEttirenVergiNo;
                                    hedef.iic.SigortaEttirenisTC = kaynak.hwm.SigortaEttirenTcKimlikNo != string.Empty;
                                    hedef.iic.SEKimlikTipi = kaynak.hwm.SigortaEttirenTcKimlikNo.Length == 11 ? 0 : 1;
                                    hedef.iic.SirketKullanici = kaynak.hwm.Kullanici;
                                    // Month and year come from the issue date, not from the start
                                    // date.
                                    hedef.iic.Ay = hedef.iic.TanzimTarihi.Month;
                                    hedef.iic.Yil = hedef.iic.TanzimTarihi.Year;
                                    try
                                    {
                                        // An empty endorsement code becomes the default. Any other
                                        // non-null code is translated by ZeyilTipi.Zeyil, and a
                                        // null first result becomes a fixed fallback code.
                                        // Exceptions leave the code unchanged.
                                        if ((hedef.iic.ZeyilKodu == string.Empty))
                                        {
                                            hedef.iic.ZeyilKodu = dz.ctf(-1751815979);
                                        }
                                        if ((hedef.iic.ZeyilKodu != dz.ctf(-1751815979) && hedef.iic.ZeyilKodu != null))
                                        {
                                            string[] zeyil = ZeyilTipi.Zeyil(hedef.iic.ZeyilKodu, dz.ctf(-1751823665));
                                            hedef.iic.ZeyilKodu = zeyil[0] == null ? dz.ctf(-1751817934) : zeyil[0].ToString();
                                        }
                                    }
                                    catch { }
                                    try
                                    {
                                        // Looks the branch up with the iid predicate; when nothing
                                        // matches, only BransNo is set, to 19, and Brans stays
                                        // unset.
                                        Brans brans = Branslar.branslar.Find(hedef.iid);
                                        if (brans != null)
                                        {
                                            hedef.iic.Brans = brans.BransAdi;
                                            hedef.iic.BransNo = brans.BransNo;
                                        }
                                        else
                                        {
                                            hedef.iic.BransNo = 19;
                                        }
                                    }
                                    catch { }
                                    hedef.iic.isAktif = kaynak.hwm.KayitTipi.ToString() == dz.ctf(-1751662605) ? true : false;
                                    hedef.iic.isPolice = false;
                                    hedef.iic.Taksit = new List<TaksitlerSurregate>();
                                    int taksitNo = 1;
                                    // Installments are numbered from 1 in the order the service
                                    // returns them.
                                    foreach (Taksit taksit in kaynak.hwm.Taksitler)
                                    {
                                        TaksitlerSurregate taksitKaydi = new TaksitlerSurregate();
                                        taksitKaydi.TaksitNo = taksitNo;
                                        taksitKaydi.Tarih = taksit.Tarih;
                                        // An installment dated before the issue date, or any
                                        // installment on a negative gross premium, is redated.
                                        // Number 1 gets the issue date, and number n gets the
                                        // issue date plus n-1 months. For example, with an issue
                                        // date of 10 March, installment 3 is dated 10 May.
                                        if ((taksitKaydi.Tarih < hedef.iic.TanzimTarihi) | hedef.iic.BrutPrim < 0)
                                        {
                                            if (taksitKaydi.TaksitNo == 1)
                                            {
                                                taksitKaydi.Tarih = hedef.iic.TanzimTarihi;
                                            }
                                            else
                                            {
                                                taksitKaydi.Tarih = hedef.iic.TanzimTarihi.AddMonths(taksitKaydi.TaksitNo - 1);
                                            }
                                        }
                                        taksitKaydi.Tutar = taksit.Tutar;
                                        // On a negative gross premium, positive installment
                                        // amounts are negated so that they match its sign.
                                        if (hedef.iic.BrutPrim < 0 & taksitKaydi.Tutar > 0)
                                        {
                                            taksitKaydi.Tutar *= -1;
                                        }
                                        taksitKaydi.OdenenTutar = 0;
                                        taksitKaydi.AlinanTutar = 0;
                                        taksitKaydi.SanalPos = hedef.iic.SanalPos;
                                        taksitKaydi.isPolice = false;
                                        taksitKaydi.isSirket=true;
                                        hedef.iic.Taksit.Add(taksitKaydi);
                                        taksitNo += 1;
                                    }
                                    // The display name joins name and surname with the same marker
                                    // string that was stripped from the plate.
                                    hedef.iic.SigortaliUnvan = hedef.iic.SigortaliAdi + dz.ctf(-1751816141) + hedef.iic.SigortaliSoyadi;
                                    hedef.iic.DisAcente = isDisAcente;
                                    aktarilanlar.Add(hedef.iic);
                                    IsTransfer += 1;

                                    barDurum.Durum = barDurum.Durum + 1;
                                }
                                else
                                {
                                    // Counts records skipped by the pool filter.
                                    IsKayitli += 1;
                                }
                                barDurum.Durum = barDurum.Durum + 1;
                            }
                            catch
                            {
                                // Any exception while mapping a record counts it as faulty and
                                // skips it. Counters already bumped for it stay as they are.
                                IsHatali += 1;
                                barDurum.Durum = barDurum.Durum + 1;
                            }
                        }
                    }
                }
                // Replaces the default proxy with an empty WebProxy after the window is processed,
                // whether or not a proxy was set.
                WebRequest.DefaultWebProxy = new WebProxy();
            
        }
    }
}
