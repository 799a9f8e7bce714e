/*
 * Collects insurance policy records, either from a local XML file or by logging in to a web portal
 * and downloading its export, turns each record into a PoliceSurrogate, and sends the batch to the
 * policy pool service. transfer drives the flow. Without a file, rskYarat, login, login_backward,
 * aramaSayfasi, policeSayfasi, policeYonlendir, liste_halka and excelAl must run in that order,
 * because each reads the cookie list, form tokens and redirect codes that earlier steps store in
 * fields. xmlOku filters records against kontrol and normalises dates, signs, currency and plates.
 * havuzaGonder submits the list asynchronously and havuzEkleTamamlandi logs the reply, while
 * logYaz and barDurum report progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using BeltaVik;
using System.Net;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using tbar;
using HtmlAgilityPack;
using System.Web;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    /// <summary>
    /// One instance holds one portal session plus its counters and result list. Nothing resets
    /// them, so calling transfer again on the same instance adds to the earlier counts and
    /// policies.
    /// </summary>
    public class tDubai
    {
        /// <summary>
        /// Copied into SirketID of every policy built by xmlOku.
        /// </summary>
        public int SirketSifre = 0;
        /// <summary>
        /// When non-empty, transfer parses this XML file and makes no portal requests at all.
        /// </summary>
        public string Dosya = string.Empty;
        /// <summary>
        /// Holds the latest status text: Durum.Log output from transfer, or the value login stores
        /// after a failed login.
        /// </summary>
        public string log = string.Empty;
        /// <summary>
        /// perKullanici and perSifre are sent with every pool service call (HavuzEkleSPAsync and
        /// PoliceLogEkleAsync). They are separate from the portal credentials kullaniciAdi and
        /// sifre.
        /// </summary>
        public string perKullanici = string.Empty;
        public string perSifre = string.Empty;
        /// <summary>
        /// Grows by the number of Police elements each time xmlOku runs, whether or not the records
        /// are later kept.
        /// </summary>
        public int IsOkunan = 0;
        /// <summary>
        /// Counts records that passed the kontrol filter and were added to policeler.
        /// </summary>
        public int IsTransfer = 0;
        /// <summary>
        /// Copied onto each policy and onto each of its installments.
        /// </summary>
        public bool SanalPos = false;
        public bool isDisAcente = false;
        /// <summary>
        /// Known records. A record matches when its policy, endorsement and renewal numbers all
        /// equal one entry here, and isKosullu decides whether matches are kept or skipped.
        /// </summary>
        public List<HavuzKontrol> kontrol = new List<ServicePolice.HavuzKontrol>();
        public BarDurum barDurum = new BarDurum();
        /// <summary>
        /// Set to true by login only when the response holds the specific wrong-password warning
        /// text. This class never reads it back.
        /// </summary>
        public bool dur = false;
        public int Limit = 0;
        public TimeSpan Fark;
        /// <summary>
        /// Increased only in havuzEkleTamamlandi, which runs after the asynchronous pool call
        /// completes.
        /// </summary>
        public int IsKaydedilen = 0;
        public string SirketAdi = string.Empty;
        public EndpointAddress epPolice;
        public int PerID = 0;
        /// <summary>
        /// Counts records dropped by the kontrol filter in xmlOku.
        /// </summary>
        public int IsKayitli = 0;
        /// <summary>
        /// Counts records whose conversion threw inside the per-record try block.
        /// </summary>
        public int IsHatali = 0;
        /// <summary>
        /// false keeps only records not found in kontrol. true keeps only records that are found
        /// there.
        /// </summary>
        public bool isKosullu = false;
        /// <summary>
        /// Result list. xmlOku appends to it, havuzaGonder sends all of it, and transfer returns
        /// it, so a second run also resends the policies from the first run.
        /// </summary>
        private List<PoliceSurrogate> policeler = new List<ServicePolice.PoliceSurrogate>();
        /// <summary>
        /// Path value scraped by policeYonlendir. liste_halka appends it to the host to form a URL,
        /// and excelAl uses it both as a query value and in the Referer.
        /// </summary>
        private string parametreAnahtari = string.Empty;
        /// <summary>
        /// Hidden-input value from the list page, which excelAl inserts into the export form.
        /// </summary>
        private string otomasyonKimlik = string.Empty;
        /// <summary>
        /// csrf, csrfToken and otomasyonIdentifier are stored already URL-encoded, so the form
        /// bodies can concatenate them directly. rskYarat sets them first and liste_halka
        /// overwrites them.
        /// </summary>
        private string csrf = string.Empty;
        private string csrfToken = string.Empty;
        private string otomasyonIdentifier = string.Empty;
        /// <summary>
        /// Code scraped from page script. aramaSayfasi sets it for aramaYonlendir, then
        /// policeSayfasi overwrites it for policeYonlendir.
        /// </summary>
        private string yonlendirmeKodu = string.Empty;
        /// <summary>
        /// Every request goes through a WebProxy at this address when isProxy or
        /// Degiskenler.isProxySifreKullan is true. Proxy credentials are attached only in the
        /// second case.
        /// </summary>
        public bool isProxy = false;
        public string proxy = string.Empty;
        /// <summary>
        /// baslangicTarihi and bitisTarihi go into the two cnvTarih fields of the export form
        /// exactly as given, without URL encoding.
        /// </summary>
        public string baslangicTarihi = string.Empty;
        public string bitisTarihi = string.Empty;
        /// <summary>
        /// Portal credentials, URL-encoded into the login form body.
        /// </summary>
        public string kullaniciAdi = string.Empty;
        public string sifre = string.Empty;
        /// <summary>
        /// Hand-kept cookie store. Each request builds a fresh CookieContainer from it, and only
        /// kukiAl adds to it or updates it.
        /// </summary>
        public List<CookieBilgisi> kukiler = new List<CookieBilgisi>();

        public tDubai()
        {
        }
        /// <summary>
        /// Parses Set-Cookie-style text into kukiler. Items are split on commas, and an item
        /// starting with a space is skipped; this drops the tail of an Expires date such as "Thu,
        /// 01 Jan ...". The name is the text before the first '=', and the value runs from that '='
        /// to the first ';'. For example, "JSESSIONID=abc; Path=/" gives name JSESSIONID and value
        /// abc. An item with no ';' makes Substring throw, and the empty catch then abandons every
        /// remaining item.
        /// </summary>
        public void kukiAl(string cookie, string domain)
        {
            try
            {
                foreach (string item in cookie.Split(','))
                {
                    if (item.Substring(0, 1) != " ")
                    {
                        var yeniKuki = new CookieBilgisi();
                        yeniKuki.Name = item.Substring(0, item.IndexOf("="));
                        var deferSize = item.IndexOf(";");
                        yeniKuki.Value = item.Substring(item.IndexOf("=") + 1, deferSize - item.IndexOf("=") - 1);
                        // A name already stored has its value, path and domain replaced, even when
                        // the new value is empty.
                        CookieBilgisi kuki = kukiler.Where(x => x.Name == yeniKuki.Name).FirstOrDefault();
                        if (kuki != null)
                        {
                            kuki.Path = "/";
                            kuki.Value = yeniKuki.Value;
                            kuki.Domain = domain;
                        }
                        else
                        {
                            // A new name is added only when its value is non-empty and fewer than
                            // eight cookies are stored. Once eight are held, new names are
                            // silently ignored, although existing ones still update.
                            if (yeniKuki.Value != string.Empty & kukiler.Count < 8)
                            {
                                yeniKuki.Path = "/";
                                yeniKuki.Domain = domain;
                                yeniKuki.Expires = System.DateTime.Now.AddYears(1);
                                kukiler.Add(yeniKuki);
                            }
                        }
                    }
                }
            }
            catch { }
        }
        public List<PoliceSurrogate> transfer()
        {
            // Status text for the start of a run, taken from Durum.Log.
            log = Durum.Log(0);
            barDurum.Durum++;
            logYaz("Transfer işlemine başlandı!", string.Empty);
            try
            {
                // File mode bypasses the whole portal sequence and parses the file directly into
                // policeler.
                if (Dosya != string.Empty)
                {
                    policeler = xmlOku(string.Empty);
                }
                else
                {
                    // Each call depends on the state left by the previous one: cookies and tokens
                    // from rskYarat feed login, the redirect code from policeSayfasi feeds
                    // policeYonlendir, whose key feeds liste_halka and excelAl. Any exception in
                    // the chain jumps to the catch below and skips the remaining steps.
                    rskYarat();
                    barDurum.Durum++;

                    login();
                    barDurum.Durum++;

                    login_backward();
                    barDurum.Durum++;

                    aramaSayfasi();
                    barDurum.Durum++;

                    policeSayfasi();
                    barDurum.Durum++;

                    policeYonlendir();
                    barDurum.Durum++;

                    liste_halka();
                    barDurum.Durum++;

                    // The export response body is treated as XML. In effect any non-empty body is
                    // passed to xmlOku, and a non-XML body makes XDocument.Parse throw into the
                    // catch below.
                    string v = excelAl();
                    if (v != string.Empty || v.IndexOf("policeDto") > -1)
                    {
                        policeler = xmlOku(v);
                    }
                }
                // Sends only when the list holds something. If every record was filtered out or
                // failed, only the read count is logged.
                if (policeler.Count > 0)
                {
                    havuzaGonder();
                }
                else
                {
                    if (IsOkunan > 0) logYaz(IsOkunan + " adet police okundu.", string.Empty);
                }
            }
            catch(Exception ex)
            {
                var ss = ex.ToString();
                log = Durum.Log(5);
                barDurum.Durum++;
                logYaz(log, "HATA");
            }
            return policeler;
        }
        /// <summary>
        /// Builds PoliceSurrogate objects from Police elements, taken from the Dosya file when xml
        /// is empty and from the given text otherwise. Kept records are appended to policeler, and
        /// IsTransfer, IsKayitli and IsHatali are updated.
        /// </summary>
        public List<PoliceSurrogate> xmlOku(string xml = "")
        {
            XDocument doc;
            if (xml == string.Empty)
            {
                doc = XDocument.Load(Dosya);
            }
            else
            {
                doc = XDocument.Parse(xml);
            }
            // The query is deferred. Required fields use .Value or explicit decimal/float casts,
            // which throw when an element is missing. Those throws happen during q.Count() below,
            // outside the per-record try block, so one bad Police element aborts the whole call
            // and surfaces in transfer's catch.
            var q = from p in doc.Descendants("Police")
                    select new
                    {
                        policeNo = p.Element("policeNo").Value,
                        zeyilNo = p.Element("zeyilNo").Value,
                        sigortaYenilemeNo = p.Element("sigortaYenilemeNo").Value,
                        acenteNo = p.Element("acenteNo").Value,
                        urunKoduAdi = p.Element("urunKoduAdi").Value,
                        zeyilKodu_Kacinci = p.Element("zeyilKodu_Kacinci").Value,
                        olusmaTarihi = p.Element("olusmaTarihi").Value,
                        sigortaBaslamaTarihi = p.Element("sigortaBaslamaTarihi").Value,
                        sigortaBitisTarihi = p.Element("sigortaBitisTarihi").Value,
                        Netprim = (decimal)p.Element("Netprim"),
                        BrutPrim = (decimal)p.Element("BrutPrim"),
                        toplamKomisyonTutari = (decimal)p.Element("toplamKomisyonTutari"),
                        giderVergisi = (decimal)p.Element("giderVergisi"),
                        policeDurumu = p.Element("policeDurumu").Value,
                        dovizKuru = (float)p.Element("dovizKuru"),
                        dovizTipi = p.Element("dovizTipi").Value,
                        sigortali = from s in p.Elements("sigortali")
                                    select new
                                    {
                                        // In both party blocks, tckn reads the tcvkn element and
                                        // ilce reads the ulke element. The string casts yield null
                                        // rather than throwing when an element is absent.
                                        ad = (string)s.Element("ad"),
                                        soyad = (string)s.Element("soyad"),
                                        tckn = (string)s.Element("tcvkn"),
                                        vkn = (string)s.Element("vkn"),
                                        il = (string)s.Element("il"),
                                        ilce = (string)s.Element("ulke"),
                                        adres = (string)s.Element("txtAdres")
                                    },
                        sigortaEttiren = from s in p.Elements("sigortaEttiren")
                                         select new
                                         {
                                             ad = (string)s.Element("ad"),
                                             soyad = (string)s.Element("soyad"),
                                             tckn = (string)s.Element("tcvkn"),
                                             vkn = (string)s.Element("vkn"),
                                             il = (string)s.Element("il"),
                                             ilce = (string)s.Element("ulke"),
                                             adres = (string)s.Element("txtAdres")
                                         },
                        taksitler = from t in p.Elements("taksitler")
                                    select new
                                    {
                                        // Installment projections stay lazy until the loop below
                                        // enumerates them inside the per-record try block. A
                                        // missing tutar or dovizTutar therefore fails only that
                                        // record.
                                        taksitListesi = from k in t.Elements("taksit")
                                                        select new
                                                        {
                                                            tutar = (decimal)k.Element("tutar"),
                                                            vadeTarihi = (string)k.Element("vadeTarihi"),
                                                            dovizTutar = (decimal)k.Element("dovizTutar")
                                                        }
                                    },
                        ekBilgiler = from b in p.Elements("ekBilgiler")
                                     select new
                                     {
                                         bilgiler = from d in b.Elements("bilgi")
                                                    select new
                                                    {
                                                        ad = (string)d.Element("ad"),
                                                        deger = (string)d.Element("deger")
                                                    }
                                     }
                    };

            // Count enumerates and projects every record once. The foreach then enumerates the
            // query again and re-runs the projection.
            IsOkunan += q.Count();
            barDurum.Durum++;
            foreach (var item in q)
            {
                try
                {
                    var yeniPolice = new PoliceSurrogate();
                    // isEk is true when some kontrol entry matches all three of the policy,
                    // endorsement and renewal numbers.
                    bool isEk = kontrol.Where(x => x.policeNo == item.policeNo && x.zeyilNo == item.zeyilNo && x.yenilemeNo == item.sigortaYenilemeNo).Count() > 0;
                    // A record is kept when (not isEk and not isKosullu) or (isEk and isKosullu).
                    // Otherwise it is counted in IsKayitli.
                    if ((!isEk && !isKosullu) || (isEk && isKosullu))
                    {
                        // The date texts must start with year, month and day at positions 0–3, 5–6
                        // and 8–9. They are rebuilt as day/month/year and parsed with the current
                        // culture's rules, so the result depends on that culture's date order.
                        // Text shorter than ten characters throws, and the record is counted as
                        // failed.
                        yeniPolice.TanzimTarihi = DateTime.Parse(item.olusmaTarihi.Substring(8, 2) + "/" + item.olusmaTarihi.Substring(5, 2) + "/" + item.olusmaTarihi.Substring(0, 4));
                        yeniPolice.BaslangicTarihi = DateTime.Parse(item.sigortaBaslamaTarihi.Substring(8, 2) + "/" + item.sigortaBaslamaTarihi.Substring(5, 2) + "/" + item.sigortaBaslamaTarihi.Substring(0, 4));
                        yeniPolice.BitisTarihi = DateTime.Parse(item.sigortaBitisTarihi.Substring(8, 2) + "/" + item.sigortaBitisTarihi.Substring(5, 2) + "/" + item.sigortaBitisTarihi.Substring(0, 4));
                        yeniPolice.UrunKodu = item.urunKoduAdi;
                        yeniPolice.PoliceNo = item.policeNo;
                        yeniPolice.ZeyilNo = item.zeyilNo;
                        yeniPolice.YenilemeNo = item.sigortaYenilemeNo;
                        yeniPolice.ZeyilKodu = item.zeyilKodu_Kacinci;
                        yeniPolice.SirketAdi = "ON KATILIM HESABI";
                        yeniPolice.SirketKodu = "SOM001";
                        // The policy is active only when its status text equals one fixed value.
                        // This flag later decides the sign of all amounts.
                        yeniPolice.isAktif = item.policeDurumu == dz.ctf(-1751652597);
                        yeniPolice.DKomisyon = 0;
                        yeniPolice.SirketID = SirketSifre;
                        yeniPolice.AcenteNo = item.acenteNo;
                        yeniPolice.Ay = yeniPolice.TanzimTarihi.Month;
                        yeniPolice.Yil = yeniPolice.TanzimTarihi.Year;
                        yeniPolice.SanalPos = SanalPos;
                        yeniPolice.Plaka = string.Empty;
                        // Each extra-info name is tested for containing fixed labels. Every test
                        // runs, so one name can fill several fields, and a later matching entry
                        // overwrites an earlier one.
                        foreach (var ekBilgi in item.ekBilgiler)
                        {
                            foreach (var bilgi in ekBilgi.bilgiler)
                            {
                                if (bilgi.ad.Contains(dz.ctf(-1751770701)))
                                {
                                    yeniPolice.Plaka = bilgi.deger;
                                }
                                if (bilgi.ad.Contains(dz.ctf(-1751729646)))
                                {
                                    yeniPolice.AracMarkasi = bilgi.deger;
                                }
                                if (bilgi.ad.Contains(dz.ctf(-1751729562)))
                                {
                                    yeniPolice.AracMarkaTipi = bilgi.deger;
                                }
                                if (bilgi.ad.Contains(dz.ctf(-1751888773)))
                                {
                                    yeniPolice.AracMotorNo = bilgi.deger;
                                }
                                if (bilgi.ad.Contains(dz.ctf(-1751888822)))
                                {
                                    yeniPolice.AracSasiNo = bilgi.deger;
                                }
                                if (bilgi.ad.Contains(dz.ctf(-1751729546)))
                                {
                                    yeniPolice.AracTrafikCikis = bilgi.deger;
                                }
                                if (bilgi.ad.Contains(dz.ctf(-1751729598)))
                                {
                                    yeniPolice.TrafikTescilTarihi = bilgi.deger;
                                }
                                if (bilgi.ad.Contains(dz.ctf(-1751729234)))
                                {
                                    yeniPolice.AracKullanimTarzi = bilgi.deger;
                                }
                                if (bilgi.ad.Contains(dz.ctf(-1751729222)))
                                {
                                    yeniPolice.tescilKod = bilgi.deger;
                                }
                                if (bilgi.ad.Contains(dz.ctf(-1751729272)))
                                {
                                    yeniPolice.tescilNo = bilgi.deger;
                                }
                                if (bilgi.ad.Contains(dz.ctf(-1751729258)))
                                {
                                    yeniPolice.OncekiAcenteKodu = bilgi.deger;
                                }
                                if (bilgi.ad.Contains(dz.ctf(-1751729182)))
                                {
                                    yeniPolice.OncekiPoliceNo = bilgi.deger;
                                }
                                if (bilgi.ad.Contains(dz.ctf(-1751729167)))
                                {
                                    yeniPolice.OncekiYenilemeNo = bilgi.deger;
                                }
                                if (bilgi.ad.Contains(dz.ctf(-1751729187)))
                                {
                                    // The previous-company value is mapped to a company code by
                                    // sirketKoduBul, which returns an empty string when no label
                                    // matches.
                                    yeniPolice.OncekiSirketKodu = sirketKoduBul(bilgi.deger);
                                }
                                if (bilgi.ad.Contains(dz.ctf(-1751729365)))
                                {
                                    yeniPolice.DaskPoliceNo = bilgi.deger;
                                }
                                if (bilgi.ad.Contains(dz.ctf(-1751729351)))
                                {
                                    yeniPolice.Pafta = bilgi.deger;
                                }
                                if (bilgi.ad.Contains(dz.ctf(-1751729403)))
                                {
                                    yeniPolice.Ada = bilgi.deger;
                                }
                                if (bilgi.ad.Contains(dz.ctf(-1751729390)))
                                {
                                    yeniPolice.Parsel = bilgi.deger;
                                }
                                if (bilgi.ad.Contains(dz.ctf(-1751729282)))
                                {
                                    yeniPolice.SayfaNo = bilgi.deger;
                                }
                            }
                        }
                        // Plate normalisation counts the digits among the first two characters. A
                        // plate whose first two characters hold one digit, such as "6ABC", gets a
                        // leading zero and becomes "06ABC". A plate with two leading digits is
                        // left unchanged. A plate under two characters throws in Substring, and
                        // the empty catch keeps it as is.
                        if(!string.IsNullOrEmpty(yeniPolice.Plaka))
                        {
                            try
                            {
                                string plakaKodu = string.Empty;
                                string plakaKodu2 = yeniPolice.Plaka.Substring(0, 2);
                                foreach (var c in plakaKodu2)
                                {
                                    if (Char.IsDigit(c))
                                    {
                                        plakaKodu += c;
                                    }
                                }
                                if (plakaKodu.Length == 1)
                                {
                                    yeniPolice.Plaka = "0" + yeniPolice.Plaka;
                                }
                                else if(plakaKodu.Length==3)
                                {
                                    yeniPolice.Plaka = yeniPolice.Plaka.Substring(1);
                                }
                            }catch
                            {}
                        }
                        // Inactive policies get every amount negated. For example, a net premium
                        // of 100 is stored as -100, which keeps cancelled business negative in
                        // totals.
                        if (yeniPolice.isAktif)
                        {
                            yeniPolice.NetPrim = item.Netprim;
                            yeniPolice.BrutPrim = item.BrutPrim;
                            yeniPolice.Komisyon = item.toplamKomisyonTutari;
                            yeniPolice.GiderVergisi = item.giderVergisi;
                        }
                        else
                        {
                            yeniPolice.NetPrim = item.Netprim * -1;
                            yeniPolice.BrutPrim = item.BrutPrim * -1;
                            yeniPolice.Komisyon = item.toplamKomisyonTutari * -1;
                            yeniPolice.GiderVergisi = item.giderVergisi * -1;
                        }
                        // Lira is assumed, with a rate of 1, when the currency code matches a
                        // fixed value or the product code matches another fixed value. Otherwise
                        // the record's own currency and rate are used.
                        if (item.dovizTipi == dz.ctf(-1751890070) || yeniPolice.UrunKodu == dz.ctf(-1751729336))
                        {
                            yeniPolice.DovizTipi = "TL";
                            yeniPolice.Kur = 1;
                        }
                        else
                        {
                            yeniPolice.DovizTipi = item.dovizTipi;
                            yeniPolice.Kur = item.dovizKuru;
                            // A rate above 10 is treated as scaled and divided by one million. For
                            // example, 35000000 becomes 35.
                            if (yeniPolice.Kur > 10)
                            {
                                yeniPolice.Kur = yeniPolice.Kur / 1000000f;
                            }
                        }
                        try
                        {
                            // Forcing a zero rate to 1 prevents the float division below from
                            // producing infinity. Convert.ToDecimal would reject infinity with an
                            // OverflowException.
                            if (yeniPolice.Kur == 0)
                            {
                                yeniPolice.Kur = 1;
                            }
                            // The TL copies are taken before conversion, so the *TL fields keep
                            // the amounts as received. The plain fields are then divided by the
                            // rate for foreign-currency policies.
                            yeniPolice.NetPrimTL = yeniPolice.NetPrim;
                            yeniPolice.BrutPrimTL = yeniPolice.BrutPrim;
                            yeniPolice.KomisyonTL = yeniPolice.Komisyon;
                            yeniPolice.GiderVergisiTL = yeniPolice.GiderVergisi;
                            yeniPolice.YSVTL = yeniPolice.YSV;
                            yeniPolice.TrafikGelistirmeFonuTL = yeniPolice.TrafikGelistirmeFonu;
                            yeniPolice.GuvenceHesapPayiTL = yeniPolice.GuvenceHesapPayi;
                            if (yeniPolice.DovizTipi != "TL")
                            {
                                // Each amount is divided by the rate through float and rounded to
                                // two decimals. For example, a gross premium of 350 at a rate of
                                // 35 becomes 10.00.
                                yeniPolice.NetPrim = Math.Round(Convert.ToDecimal((float)yeniPolice.NetPrim / yeniPolice.Kur), 2);
                                yeniPolice.BrutPrim = Math.Round(Convert.ToDecimal((float)yeniPolice.BrutPrim / yeniPolice.Kur), 2);
                                yeniPolice.Komisyon = Math.Round(Convert.ToDecimal((float)yeniPolice.Komisyon / yeniPolice.Kur), 2);
                                yeniPolice.GiderVergisi = Math.Round(Convert.ToDecimal((float)yeniPolice.GiderVergisi / yeniPolice.Kur), 2);
                                yeniPolice.YSV = Math.Round(Convert.ToDecimal((float)yeniPolice.YSV / yeniPolice.Kur), 2);
                                yeniPolice.TrafikGelistirmeFonu = Math.Round(Convert.ToDecimal((float)yeniPolice.TrafikGelistirmeFonu / yeniPolice.Kur), 2);
                                yeniPolice.GuvenceHesapPayi = Math.Round(Convert.ToDecimal((float)yeniPolice.GuvenceHesapPayi / yeniPolice.Kur), 2);
                            }
                        }
                        catch { }
                        // If several sigortali elements exist, the last one wins. The ID comes
                        // from tcvkn, falling back to vkn, and when both are null, reading Length
                        // throws and the record fails. An 11-character ID marks a person (isTC
                        // true, type 0); any other length gives type 1.
                        foreach (var s in item.sigortali)
                        {
                            yeniPolice.SigortaliAdi = s.ad;
                            yeniPolice.SigortaliAdres = s.adres;
                            yeniPolice.SigortaliIlAdi = s.il;
                            yeniPolice.SigortaliIlceAdi = s.ilce;
                            yeniPolice.SigortaliSoyadi = s.soyad;
                            yeniPolice.TCVergiNo = s.tckn != null ? s.tckn : s.vkn;
                            yeniPolice.isTC = yeniPolice.TCVergiNo.Length == 11;
                            yeniPolice.SKimlikTipi = yeniPolice.TCVergiNo.Length == 11 ? 0 : 1;
                        }
                        // Same rules as the insured block, applied to the policyholder fields.
                        foreach (var s in item.sigortaEttiren)
                        {
                            yeniPolice.SigortaEttirenAdi = s.ad;
                            yeniPolice.SigortaEttirenAdresi = s.adres;
                            yeniPolice.SigortaEttirenIlAdi = s.il;
                            yeniPolice.SigortaEttirenIlceAdi = s.ilce;
                            yeniPolice.SigortaEttirenSoyadi = s.soyad;
                            yeniPolice.SigortaEttirenTCVergi = s.tckn != null ? s.tckn : s.vkn;
                            yeniPolice.SigortaEttirenisTC = yeniPolice.SigortaEttirenTCVergi.Length == 11;
                            yeniPolice.SEKimlikTipi = yeniPolice.SigortaEttirenTCVergi.Length == 11 ? 0 : 1;
                        }
                        // Installments from all groups are numbered in one sequence starting at 1.
                        // Due dates use the same year/month/day slicing as above.
                        yeniPolice.Taksit = new List<ServicePolice.TaksitlerSurregate>();
                        int sira = 1;
                        foreach (var taksitGrubu in item.taksitler)
                        {
                            foreach (var t in taksitGrubu.taksitListesi)
                            {
                                var tksa = new TransferLibrary.ServicePolice.TaksitlerSurregate();
                                tksa.TaksitNo = sira;
                                tksa.Tarih = Convert.ToDateTime(t.vadeTarihi.Substring(8, 2) + "/" + t.vadeTarihi.Substring(5, 2) + "/" + t.vadeTarihi.Substring(0, 4));
                                // Lira policies take the lira installment amount; others take the
                                // foreign-currency amount, matching the converted premium fields.
                                if (yeniPolice.DovizTipi == "TL")
                                {
                                    tksa.Tutar = t.tutar;
                                }
                                else
                                {
                                    tksa.Tutar = t.dovizTutar;
                                }
                                // For a negative gross premium, which means an inactive policy,
                                // positive installments are flipped so they carry the same sign as
                                // the premium.
                                if (yeniPolice.BrutPrim < 0 && tksa.Tutar > 0) tksa.Tutar *= -1;
                                tksa.OdenenTutar = 0;
                                tksa.AlinanTutar = 0;
                                tksa.SanalPos = yeniPolice.SanalPos;
                                tksa.isPolice = false;
                                tksa.isSirket = true;
                                yeniPolice.Taksit.Add(tksa);
                                sira += 1;
                            }
                        }
                        try
                        {
                            // An empty endorsement code becomes "0". Any other code is mapped
                            // through ZeyilTipi.Zeyil, and a null first element yields "2". If the
                            // lookup throws, the code keeps its current value.
                            if (string.IsNullOrEmpty(yeniPolice.ZeyilKodu))
                            {
                                yeniPolice.ZeyilKodu = "0";
                            }
                            if (yeniPolice.ZeyilKodu != "0")
                            {
                                string[] z = ZeyilTipi.Zeyil(yeniPolice.ZeyilKodu, "SOM001");
                                yeniPolice.ZeyilKodu = z[0] == null ? "2" : z[0].ToString();

                            }
                        }
                        catch
                        { }
                        try
                        {
                            // Brans is not set earlier in this method, so the lookup runs on
                            // whatever a new PoliceSurrogate carries. When that is null, or no
                            // branch KisaAd is contained in it, BransNo falls back to 19.
                            Branslar.Brans brns = yeniPolice.Brans == null ? null : Branslar.branslar.Find(x => yeniPolice.Brans.ToUpper().Contains(x.KisaAd.ToUpper()));
                            if (brns != null)
                            {
                                yeniPolice.Brans = brns.BransAdi;
                                yeniPolice.BransNo = brns.BransNo;
                            }
                            else
                            {
                                yeniPolice.BransNo = 19;
                            }
                        }
                        catch { }
                        yeniPolice.isPolice = false;
                        // The display name joins first and last name with a space. A null surname
                        // leaves only the first name followed by a space.
                        yeniPolice.SigortaliUnvan = yeniPolice.SigortaliAdi + " " + yeniPolice.SigortaliSoyadi;
                        yeniPolice.DisAcente = isDisAcente;
                        policeler.Add(yeniPolice);
                        IsTransfer++;
                        // Kept records advance the progress bar twice, here and after the if/else.
                        // Skipped records advance it once.
                        barDurum.Durum++;
                    }
                    else
                    {
                        IsKayitli++;
                    }
                    barDurum.Durum++;
                }
                catch
                {
                    // Any exception while converting a single record lands here. The record is
                    // dropped, counted as failed, and the loop moves on to the next one.
                    IsHatali++;
                    barDurum.Durum++;
                }
            }
            return policeler;
        }
        /// <summary>
        /// Starts the pool upload asynchronously with a new client and returns at once. transfer
        /// therefore returns before havuzEkleTamamlandi has run, and IsKaydedilen has not yet been
        /// updated at that point.
        /// </summary>
        void havuzaGonder()
        {
            logYaz(IsOkunan + " kayıttan, " + IsTransfer + " adet yeni kayıt sisteme yazılmak üzere hazırlandı.", string.Empty);
            PoliceServiceClient putSrv = new PoliceServiceClient("BasicHttpBinding_IPoliceService", epPolice);
            putSrv.HavuzEkleSPCompleted += havuzEkleTamamlandi;
            putSrv.HavuzEkleSPAsync(perKullanici, perSifre, policeler);
        }
        /// <summary>
        /// Runs when the pool call completes. If the call failed, e.Result throws and the catch
        /// logs a write failure. An empty result logs nothing.
        /// </summary>
        void havuzEkleTamamlandi(object c, HavuzEkleSPCompletedEventArgs e)
        {
            try
            {
                List<PoliceSurrogate> res = e.Result;
                if (res.Count() > 0)
                {
                    // When any returned record has KayitTipi 2, the records with any other
                    // KayitTipi are added to IsKaydedilen and a success line is logged. Only when
                    // no type 2 exists are type 3 records reported as an error. Neither code is
                    // interpreted here.
                    if (res.Where(x => x.KayitTipi == 2).Count() > 0)
                    {
                        IsKaydedilen += res.Where(x => x.KayitTipi != 2).Count();
                        barDurum.Durum++;
                        logYaz(IsOkunan + " kayıttan, " + IsKaydedilen + " adet yeni kayıt sisteme yazıldı.", string.Empty);
                    }
                    else if (res.Where(x => x.KayitTipi == 3).Count() > 0)
                    {
                        logYaz(IsKaydedilen + " kayıttan, " + res.Where(x => x.KayitTipi == 3).Count() + " adet yeni kayıt sisteme yazıldı. Hatalı kayıt bulunuyor!","HATA");
                    }
                }
            }
            catch
            {
                logYaz("Kayıtlar sisteme yazılamadı!", "HATA");
            }
        }
        /// <summary>
        /// Sends one log entry per call: c is the message and e the tag, where "HATA" marks errors
        /// and an empty string marks normal progress. Each call creates its own client and fires
        /// PoliceLogEkleAsync without a completion handler, so failures are not observed here.
        /// </summary>
        void logYaz(string c, string e)
        {
            var log = new PoliceLogSurregate();
            log.TabloAdi = "SOM001";
            log.FormAdi = SirketAdi;
            log.IslemTarihi = System.DateTime.Now;
            log.LogIslemTipiNo = PoliceLogIslemTipi.Transfer;
            log.LogAciklama = c;
            log.LogTanim = e;
            log.PerID = PerID;
            PoliceServiceClient logsrv = new PoliceServiceClient("BasicHttpBinding_IPoliceService", epPolice);
            logsrv.PoliceLogEkleAsync(perKullanici, perSifre, log);
        }
        void rskYarat()
        {
            // ServicePointManager is process-wide, so forcing TLS 1.2 here also affects every
            // later connection in the process.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("https://portal.on-katilim.com.tr/login");
            // WebProxy(proxy, true) sends local addresses directly. This same proxy block is
            // repeated in every request method.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObject = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                request.Proxy = proxyObject;
            }
            // Redirects are disabled so the response's own Set-Cookie headers can be read instead
            // of those from a redirected page.
            request.AllowAutoRedirect = false;
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            request.Method = "GET";
            request.Accept = "text/html, application/xhtml+xml, */*";
            request.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.0;)";
            request.Host = "portal.on-katilim.com.tr";
            request.Headers.Add("Accept-Encoding: gzip, deflate");
            request.Headers.Add("Accept-Language: tr,en-US;q=0.7,en;q=0.3");

            System.Net.WebResponse myWebResponse = request.GetResponse();
            System.Net.WebHeaderCollection myWebHeaderCollection = myWebResponse.Headers;
            StreamReader reader = new StreamReader(myWebResponse.GetResponseStream(), Encoding.UTF8);

            string allString = reader.ReadToEnd();
            var document = new HtmlDocument();
            document.LoadHtml(allString);
            // SelectSingleNode returns null when a hidden input is missing. GetAttributeValue on
            // that null then throws, which aborts the sequence into transfer's catch.
            var nodes = document.DocumentNode.SelectSingleNode("//input[@id='_csrf']");
            var token = nodes.GetAttributeValue("value", string.Empty);
            csrf = HttpUtility.UrlEncode(token);

            var n2odes = document.DocumentNode.SelectSingleNode("//input[@id='CSRF_TOKEN']");
            var t2oken = n2odes.GetAttributeValue("value", string.Empty);
            csrfToken = HttpUtility.UrlEncode(t2oken);

            var n2odes2 = document.DocumentNode.SelectSingleNode("//input[@id='OTOMASYON_IDENTIFIER']");
            var t2oken2 = n2odes2.GetAttributeValue("value", string.Empty);
            otomasyonIdentifier = HttpUtility.UrlEncode(t2oken2);
            // The response headers are flattened into text so the regex can find the XSRF-TOKEN
            // cookie. The greedy pattern runs to the last ';' on that header line.
            string denek = myWebHeaderCollection.ToString() + Environment.NewLine + Environment.NewLine;

            Regex r = new Regex("(XSRF-TOKEN)+(.*)+;", RegexOptions.IgnoreCase);
            Match m = r.Match(denek);
            if (m.Value != string.Empty)
            {
                // The text from the twelfth character of the match onward is handed to kukiAl. It
                // parses only those items that contain both '=' and ';'.
                var cuki = m.Value.Substring(12);
                kukiAl(cuki, request.Host);
            }
            myWebResponse.Close();
        }

        /// <summary>
        /// Posts the login form using the tokens from rskYarat and the stored cookies. With
        /// redirects off, the XSRF cookie set by the login reply is captured from this response.
        /// </summary>
        void login()
        {

            var postData = "_csrf=" + csrf + "&OTOMASYON_IDENTIFIER=" + otomasyonIdentifier + "&CSRF_TOKEN=" + csrfToken + "&username=" + HttpUtility.UrlEncode(kullaniciAdi) + "&password=" + HttpUtility.UrlEncode(sifre);
            var data = Encoding.UTF8.GetBytes(postData);

            var request = (HttpWebRequest)WebRequest.Create("https://portal.on-katilim.com.tr/login");
            CookieContainer myContainer = new CookieContainer();
            // Each stored cookie is added under the portal root URI, so the container sends all of
            // them with this request.
            foreach (CookieBilgisi c in kukiler)
            {
                myContainer.Add(new Uri("https://portal.on-katilim.com.tr"), new Cookie(c.Name, c.Value));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObject = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                request.Proxy = proxyObject;
            }
            request.AllowAutoRedirect = false;
            request.Method = "POST";
            request.ContentLength = data.Length;
            request.CookieContainer = myContainer;
            request.Referer = "https://portal.on-katilim.com.tr/login";
            request.Accept = "text/html, application/xhtml+xml, */*";
            request.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.0;)";
            request.ContentType = "application/x-www-form-urlencoded";
            request.Host = "portal.on-katilim.com.tr";
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            request.Headers.Add("Accept-Encoding: gzip, deflate");
            Stream stream = request.GetRequestStream();
            stream.Write(data, 0, data.Length);
            stream.Close();

            System.Net.WebResponse myWebResponse = request.GetResponse();
            System.Net.WebHeaderCollection myWebHeaderCollection = myWebResponse.Headers;
            StreamReader reader = new StreamReader(myWebResponse.GetResponseStream());
            string allString = reader.ReadToEnd();
            // Only this exact warning text is recognised. It sets dur and stores a fixed message
            // in log, but the method does not stop, and transfer continues with the next steps
            // either way.
            if (allString.IndexOf("Hatalı Kullanıcı Adı/Şifre Girdiniz. 1 Deneme Hakkı kaldı. Lütfen dikkat edin!") > -1)
            {
                dur = true;
                log = dz.ctf(-1751875872);
            }
            string denek = myWebHeaderCollection.ToString() + Environment.NewLine + Environment.NewLine;
            Regex r = new Regex("(XSRF-TOKEN)+(.*)+;", RegexOptions.IgnoreCase);
            Match m = r.Match(denek);

            if (m.Value != string.Empty)
            {
                var cuki = m.Value.Substring(12);
                kukiAl(cuki, request.Host);
            }
        }

        /// <summary>
        /// Loads the post-login page with the current cookies. The body is read and discarded, and
        /// no cookies are taken from this response.
        /// </summary>
        void login_backward()
        {
            var request = (HttpWebRequest)WebRequest.Create("https://portal.on-katilim.com.tr/login_backward");
            CookieContainer myContainer = new CookieContainer();
            foreach (CookieBilgisi c in kukiler)
            {
                myContainer.Add(new Uri("https://portal.on-katilim.com.tr"), new Cookie(c.Name, c.Value));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObject = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                request.Proxy = proxyObject;
            }
            request.AllowAutoRedirect = false;
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            request.Method = "GET";
            request.CookieContainer = myContainer;
            request.Accept = "text/html, application/xhtml+xml, */*";
            request.Referer = "https://portal.on-katilim.com.tr/login";
            request.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.0;)";
            request.Host = "portal.on-katilim.com.tr";
            request.Headers.Add("Accept-Encoding: gzip, deflate");
            request.Headers.Add("Accept-Language: tr,en-US;q=0.7,en;q=0.3");

            System.Net.WebResponse myWebResponse = request.GetResponse();
            System.Net.WebHeaderCollection system = myWebResponse.Headers;

            new StreamReader(myWebResponse.GetResponseStream(), Encoding.UTF8).ReadToEnd();
            myWebResponse.Close();
        }

        /// <summary>
        /// Follows the redirect code that aramaSayfasi just stored. AllowAutoRedirect stays at its
        /// default here, so the redirect chain is followed, and the body is discarded.
        /// </summary>
        void aramaYonlendir()
        {
            var request = (HttpWebRequest)WebRequest.Create("https://portal.on-katilim.com.tr/yonlendir?g=" + yonlendirmeKodu);
            CookieContainer myContainer = new CookieContainer();
            foreach (CookieBilgisi c in kukiler)
            {
                myContainer.Add(new Uri("https://portal.on-katilim.com.tr"), new Cookie(c.Name, c.Value));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObject = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                request.Proxy = proxyObject;
            }
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            request.Method = "GET";
            request.CookieContainer = myContainer;
            request.Accept = "*/*";
            request.Referer = "https://portal.on-katilim.com.tr/policy/page";
            request.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.0;)";
            request.Host = "portal.on-katilim.com.tr";
            request.Headers.Add("Accept-Encoding: gzip, deflate");
            request.Headers.Add("Accept-Language: tr,en-US;q=0.7,en;q=0.3");
            System.Net.WebResponse myWebResponse = request.GetResponse();
            System.Net.WebHeaderCollection system = myWebResponse.Headers;
            new StreamReader(myWebResponse.GetResponseStream(), Encoding.UTF8).ReadToEnd();
            myWebResponse.Close();
        }

        /// <summary>
        /// Loads the policy page and extracts the redirect code that policeYonlendir needs.
        /// </summary>
        void policeSayfasi()
        {
            var request = (HttpWebRequest)WebRequest.Create("https://portal.on-katilim.com.tr/policy/page");
            CookieContainer myContainer = new CookieContainer();
            foreach (CookieBilgisi c in kukiler)
            {
                myContainer.Add(new Uri("https://portal.on-katilim.com.tr"), new Cookie(c.Name, c.Value));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObject = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                request.Proxy = proxyObject;
            }
            request.AllowAutoRedirect = false;
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            request.Method = "GET";
            request.CookieContainer = myContainer;
            request.Accept = "application/json, text/javascript, */*; q=0.01";
            request.Referer = "https://portal.on-katilim.com.tr/login_backward";
            request.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.0;)";
            request.Host = "portal.on-katilim.com.tr";
            request.Headers.Add("Accept-Encoding: gzip, deflate");
            request.Headers.Add("Accept-Language: tr,en-US;q=0.7,en;q=0.3");
            System.Net.WebResponse myWebResponse = request.GetResponse();
            System.Net.WebHeaderCollection system = myWebResponse.Headers;

            var allString = new StreamReader(myWebResponse.GetResponseStream(), Encoding.UTF8).ReadToEnd();
            // The code starts a fixed 39 characters after the start of the script marker and ends
            // at the next fixed delimiter. If the delimiter is missing, the negative length makes
            // Substring throw.
            int startIndex = allString.IndexOf("ytak.ajax.GET") + 39;
            int endIndex = allString.IndexOf(dz.ctf(-1751875654), startIndex);
            yonlendirmeKodu = allString.Substring(startIndex, endIndex - startIndex);
            myWebResponse.Close();
        }
        /// <summary>
        /// Follows the policy redirect code with redirects enabled. It then scrapes the parameter
        /// key that liste_halka and excelAl depend on.
        /// </summary>
        void policeYonlendir()
        {
            var request = (HttpWebRequest)WebRequest.Create("https://portal.on-katilim.com.tr/yonlendir?g=" + yonlendirmeKodu);
            CookieContainer myContainer = new CookieContainer();
            foreach (CookieBilgisi c in kukiler)
            {
                myContainer.Add(new Uri("https://portal.on-katilim.com.tr"), new Cookie(c.Name, c.Value));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObject = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                request.Proxy = proxyObject;
            }
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            request.Method = "GET";
            request.CookieContainer = myContainer;
            request.Accept = "*/*";
            request.Referer = "https://portal.on-katilim.com.tr/policy/page";
            request.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.0;)";
            request.Host = "portal.on-katilim.com.tr";
            request.Headers.Add("Accept-Encoding: gzip, deflate");
            request.Headers.Add("Accept-Language: tr,en-US;q=0.7,en;q=0.3");

            System.Net.WebResponse myWebResponse = request.GetResponse();
            System.Net.WebHeaderCollection system = myWebResponse.Headers;

            var allString = new StreamReader(myWebResponse.GetResponseStream(), Encoding.UTF8).ReadToEnd();

            myWebResponse.Close();
            // The key starts 4 characters after the start of a fixed marker and runs to the next
            // single quote. The body is already in memory, so closing the response first does not
            // affect parsing.
            int startIndex = allString.IndexOf(dz.ctf(-1751728893)) + 4;
            int endIndex = allString.IndexOf("'", startIndex);
            parametreAnahtari = allString.Substring(startIndex, endIndex - startIndex);
        }

        /// <summary>
        /// Loads the advanced search page, extracts a redirect code with the same rule as
        /// policeSayfasi, and immediately follows it through aramaYonlendir.
        /// </summary>
        void aramaSayfasi()
        {
            var request = (HttpWebRequest)WebRequest.Create("https://portal.on-katilim.com.tr/search/advanced/DODMKRESULT");
            CookieContainer myContainer = new CookieContainer();
            foreach (CookieBilgisi c in kukiler)
            {
                myContainer.Add(new Uri("https://portal.on-katilim.com.tr"), new Cookie(c.Name, c.Value));
            }

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObject = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                request.Proxy = proxyObject;
            }
            request.AllowAutoRedirect = false;
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            request.Method = "GET";
            request.CookieContainer = myContainer;
            request.Accept = "text/html, application/xhtml+xml, */*";
            request.Referer = "https://portal.on-katilim.com.tr/login_backward";
            // This second Accept assignment replaces the first, so the request advertises JSON.
            request.Accept = "application/json, text/javascript, */*; q=0.01";
            request.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.0;)";
            request.Host = "portal.on-katilim.com.tr";
            request.Headers.Add("Accept-Encoding: gzip, deflate");
            request.Headers.Add("Accept-Language: tr,en-US;q=0.7,en;q=0.3");
            System.Net.WebResponse myWebResponse = request.GetResponse();
            System.Net.WebHeaderCollection system = myWebResponse.Headers;
            var allString = new StreamReader(myWebResponse.GetResponseStream(), Encoding.UTF8).ReadToEnd();
            int startIndex = allString.IndexOf("ytak.ajax.GET") + 39;
            int endIndex = allString.IndexOf(dz.ctf(-1751875654), startIndex);
            // policeSayfasi later overwrites this value, so this code is used only by the
            // aramaYonlendir call below.
            yonlendirmeKodu = allString.Substring(startIndex, endIndex - startIndex);
            aramaYonlendir();
            myWebResponse.Close();
        }

        /// <summary>
        /// Loads the list page at the host plus parametreAnahtari, so the key supplies the whole
        /// path. It then refreshes every form token, replacing the values from the login page.
        /// </summary>
        void liste_halka()
        {
            var request = (HttpWebRequest)WebRequest.Create("https://portal.on-katilim.com.tr" + parametreAnahtari);
            CookieContainer myContainer = new CookieContainer();
            foreach (CookieBilgisi c in kukiler)
            {
                myContainer.Add(new Uri("https://portal.on-katilim.com.tr"), new Cookie(c.Name, c.Value));
            }
            request.CookieContainer = myContainer;
            var denek="";
            HtmlDocument document;
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObject = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                request.Proxy = proxyObject;
            }
            request.AllowAutoRedirect = false;
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            request.Method = "GET";
            request.Accept = "text/html, application/xhtml+xml, */*";
            request.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.0;)";
            request.Host = "portal.on-katilim.com.tr";
            request.Headers.Add("Accept-Encoding: gzip, deflate");
            request.Headers.Add("Accept-Language: tr,en-US;q=0.7,en;q=0.3");

            System.Net.WebResponse myWebResponse = request.GetResponse();
            System.Net.WebHeaderCollection system = myWebResponse.Headers;
            StreamReader reader = new StreamReader(myWebResponse.GetResponseStream(), Encoding.UTF8);

            var allString = reader.ReadToEnd();
            myWebResponse.Close();

            document = new HtmlDocument();
            document.LoadHtml(allString);
            // otomasyonKimlik and otomasyonIdentifier come from the same hidden input, so both
            // receive the same encoded value.
            var nodes = document.DocumentNode.SelectSingleNode("//input[@id='OTOMASYON_IDENTIFIER']");
            var token = nodes.GetAttributeValue("value", string.Empty);
            otomasyonKimlik = HttpUtility.UrlEncode(token);

            var onodes = document.DocumentNode.SelectSingleNode("//input[@id='_csrf']");
            var otoken = onodes.GetAttributeValue("value", string.Empty);
            csrf = HttpUtility.UrlEncode(otoken);

            var n2odes = document.DocumentNode.SelectSingleNode("//input[@id='CSRF_TOKEN']");
            var t2oken = n2odes.GetAttributeValue("value", string.Empty);
            csrfToken = HttpUtility.UrlEncode(t2oken);

            var n2odes2 = document.DocumentNode.SelectSingleNode("//input[@id='OTOMASYON_IDENTIFIER']");
            var t2oken2 = n2odes2.GetAttributeValue("value", string.Empty);
            otomasyonIdentifier = HttpUtility.UrlEncode(t2oken2);

            // The header collection was captured before the response was closed. It is still
            // scanned for a refreshed XSRF-TOKEN, just as in rskYarat and login.
            denek = system.ToString() + Environment.NewLine + Environment.NewLine;

            Regex r = new Regex("(XSRF-TOKEN)+(.*)+;", RegexOptions.IgnoreCase);
            Match m = r.Match(denek);
            if (m.Value != string.Empty)
            {
                var cuki = m.Value.Substring(12);
                kukiAl(cuki, request.Host);
            }
        }

        /// <summary>
        /// Posts the search form to the export endpoint and returns the response body as text. The
        /// form fixes several filter fields and fills in the date range, the current tokens and
        /// otomasyonKimlik.
        /// </summary>
        string excelAl()
        {
            var postData = "_csrf=" + csrf + "&OTOMASYON_IDENTIFIER=" + otomasyonIdentifier + "&CSRF_TOKEN=" + csrfToken + dz.ctf(-1751728387) + otomasyonKimlik + "&uretimSubesi.hitapKodu=11&ureticiKodu.hitapKodu=5000&ureticiKodu2.hitapKodu=1&branskodlist%5B0%5D.brans.kod=&acenteKoduForKurum.kod=&cnvTarih=" + baslangicTarihi + "&cnvTarih=" + bitisTarihi + "&policeNo=&risk=&lov_policeDurumKodu.kod=&tckn=&sigortaliAdSoyad=&pnrCode=&lov_urun.kod=&lov_aktifUrun.accordionJSON=&lov_aktifUrun.hitapKodu=&lov_aktifUrun.autohidden=true";
            var data = Encoding.UTF8.GetBytes(postData);
            var request = (HttpWebRequest)WebRequest.Create("https://portal.on-katilim.com.tr/policy/searchForCaleExcel.xls?tdhCachedParameterKey=" + parametreAnahtari);
            CookieContainer myContainer = new CookieContainer();
            // Only the JSESSIONID cookie is sent with the export request. The other stored cookies
            // are left out.
            foreach (CookieBilgisi c in kukiler)
            {
                if (c.Name == "JSESSIONID")
                {
                    myContainer.Add(new Uri("https://portal.on-katilim.com.tr/yonlendir"), new Cookie(c.Name, c.Value));
                }
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy proxyObject = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    proxyObject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                request.Proxy = proxyObject;
            }
            
            request.Method = "POST";
            request.ContentLength = data.Length;
            request.CookieContainer = myContainer;
            request.Referer = "https://portal.on-katilim.com.tr" + parametreAnahtari;
            request.Accept = "text/html, application/xhtml+xml, */*";
            
            request.UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.0;)";
            request.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";
            request.Host = "portal.on-katilim.com.tr";
            request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            request.Headers.Add("Accept-Encoding: gzip, deflate");
            Stream myStream = request.GetRequestStream();
            myStream.Write(data, 0, data.Length);
            myStream.Close();

            System.Net.WebResponse myWebResponse = request.GetResponse();
            System.Net.WebHeaderCollection system = myWebResponse.Headers;
            // The body is read with StreamReader's default encoding detection. The caller then
            // parses this text as XML.
            var allString = new StreamReader(myWebResponse.GetResponseStream()).ReadToEnd();
            return allString;
        }
        /// <summary>
        /// Maps a company label to a company code with an ordered chain of substring tests. The
        /// first match wins, several labels share one code, and an unmatched value returns an empty
        /// string.
        /// </summary>
        string sirketKoduBul(string otomasyonKey)
        {
            string ss = string.Empty;
            if (otomasyonKey.Contains(dz.ctf(-1751805132)))
            {
                ss = dz.ctf(-1751823795);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751805004)))
            {
                ss = dz.ctf(-1751823459);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751814850)))
            {
                ss = "SOM001";
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751814907)))
            {
                ss = dz.ctf(-1751823765);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751814885)))
            {
                ss = dz.ctf(-1751823851);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751814804)))
            {
                ss = dz.ctf(-1751823623);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751804967)))
            {
                ss = dz.ctf(-1751823775);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751805343)))
            {
                ss = dz.ctf(-1751823481);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751814483)))
            {
                ss = dz.ctf(-1751823805);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751814480)))
            {
                ss = dz.ctf(-1751823805);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751805196)))
            {
                ss = dz.ctf(-1751823653);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751805350)))
            {
                ss = dz.ctf(-1751823863);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751805362)))
            {
                ss = dz.ctf(-1751823383);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751805139)))
            {
                ss = dz.ctf(-1751823783);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751805076)))
            {
                ss = dz.ctf(-1751823413);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751805012)))
            {
                ss = dz.ctf(-1751823429);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751805151)))
            {
                ss = dz.ctf(-1751823753);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751818114)))
            {
                ss = dz.ctf(-1751823665);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751805031)))
            {
                ss = dz.ctf(-1751823371);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751805177)))
            {
                ss = dz.ctf(-1751823441);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751805211)))
            {
                ss = dz.ctf(-1751823451);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751804994)))
            {
                ss = dz.ctf(-1751823841);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751728280)))
            {
                ss = dz.ctf(-1751823663);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751805224)))
            {
                ss = dz.ctf(-1751823663);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751805384)))
            {
                ss = dz.ctf(-1751823423);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751805372)))
            {
                ss = dz.ctf(-1751823423);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751805087)))
            {
                ss = dz.ctf(-1751810908);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751805160)))
            {
                ss = dz.ctf(-1751810840);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751818133)))
            {
                ss = dz.ctf(-1751823811);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751818160)))
            {
                ss = dz.ctf(-1751823469);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751728263)))
            {
                ss = dz.ctf(-1751823645);
            }
            else if (otomasyonKey.Contains(dz.ctf(-1751805297)))
            {
                ss = dz.ctf(-1751823439);
            }
            return ss;
        }

        /// <summary>
        /// Plain name/value holder with explicit backing fields.
        /// </summary>
        public class kuki
        {
            string PROP_isim;
            public string isim
            {
                get { return PROP_isim; }
                set { PROP_isim = value; }
            }
            string PROP_deger;
            public string deger
            {
                get { return PROP_deger; }
                set { PROP_deger = value; }
            }
        }
    }
}
