/*
 * Pulls policy records from an XML export, either a local file or files fetched over SFTP, and
 * turns each record into a PoliceSurrogate with signed amounts, TL-converted figures, vehicle and
 * party details and numbered instalments. transfer is the entry point: it gets the XML, hands it
 * to xmlOku, and then calls havuzaGonder to post the collected list to the policy web service
 * asynchronously. The completion handler and logYaz report results back through the same service.
 * The policeler list and the counters (IsOkunan, IsTransfer, IsKayitli, IsHatali, IsKaydedilen)
 * are shared state that accumulates across all these calls. barDurum.Durum is bumped as a running
 * progress count.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using System.ServiceModel;
using TransferLibrary.ServicePolice;
using Renci.SshNet;
using Renci.SshNet.Sftp;
using tbar;
using static TransferLibrary.Branslar;
using BeltaVik;

namespace TransferLibrary
{
    /// <summary>
    /// Callers set the public configuration fields, such as credentials, endpoint, filter list and
    /// flags, before calling transfer, and read the counters and barDurum afterwards.
    /// </summary>
    public class tZurich
    {
        /// <summary>
        /// Progress tracker; its Durum value only ever increases, once per stage and roughly twice
        /// per record processed.
        /// </summary>
        public BarDurum barDurum = new BarDurum();
        /// <summary>
        /// Copied into SirketID on every record built.
        /// </summary>
        public int SirketSifre = 0;
        /// <summary>
        /// Number of Upload elements seen, summed across every xmlOku call on this instance.
        /// </summary>
        public int IsOkunan = 0;
        /// <summary>
        /// Records turned into PoliceSurrogate objects and added to policeler.
        /// </summary>
        public int IsTransfer = 0;
        public bool SanalPos = false;
        /// <summary>
        /// Copied into DisAcente on every record.
        /// </summary>
        public bool isDisAcente = false;
        public bool dur = false;
        public int Limit = 0;
        public TimeSpan Fark;
        public int IsKaydedilen = 0;
        /// <summary>
        /// Endpoint used for both the pool upload and every log call.
        /// </summary>
        public EndpointAddress epPolice;
        /// <summary>
        /// Already-known records, matched on policy, endorsement and renewal numbers plus issue
        /// date; xmlOku uses it together with isKosullu to decide which records pass.
        /// </summary>
        public List<HavuzKontrol> kontrol = new List<HavuzKontrol>();
        /// <summary>
        /// Shared result list: xmlOku appends to it and returns it, and havuzaGonder sends it, so
        /// it grows across repeated calls.
        /// </summary>
        private List<PoliceSurrogate> policeler = new List<PoliceSurrogate>();
        /// <summary>
        /// When non-empty, the XML is loaded from this local path and SFTP is skipped.
        /// </summary>
        public string Dosya = string.Empty;
        public string log = string.Empty;
        public string perKullanici = string.Empty;
        public string perSifre = string.Empty;
        public int PerID = 0;
        public string SirketAdi = string.Empty;
        public string ftpUserName = string.Empty;
        public string ftpPassword = string.Empty;
        /// <summary>
        /// Records skipped by the kontrol/isKosullu filter.
        /// </summary>
        public int IsKayitli = 0;
        /// <summary>
        /// Counts Upload elements whose processing threw; records already added from that element
        /// stay in policeler.
        /// </summary>
        public int IsHatali = 0;
        /// <summary>
        /// Inverts the filter: false keeps only records absent from kontrol, true keeps only
        /// records present in it.
        /// </summary>
        public bool isKosullu = false;
        public bool isProxy = false;
        /// <summary>
        /// Expected as "host:port" and split on ':'; it is used only when isProxy is true.
        /// </summary>
        public string proxy = string.Empty;

        /// <summary>
        /// Returns policeler as it stands once the upload has been started, not after the service
        /// replies. Any failure while fetching or parsing is swallowed, logged through
        /// Durum.Log(5), and still returns the list.
        /// </summary>
        public List<PoliceSurrogate> transfer()
        {
            log = Durum.Log(0); barDurum.Durum++;
            logYaz("Dosya Okunuyor...", string.Empty);
            try
            {
                #region XML OKU
                // A local file takes priority; with no file, the XML comes from the SFTP server,
                // authenticated with ftpUserName and ftpPassword.
                if (Dosya != string.Empty)
                    policeler = xmlOku();
                else
                {
                    string host = "vpn.turkiyezurichsigorta.com.tr";
                    // The split runs even without a proxy; if isProxy is set and there is no ':'
                    // in proxy, rp[1] or int.Parse throws and the outer catch ends the transfer.
                    string[] rp = proxy.Split(':');
                    ConnectionInfo ci;
                    if (isProxy)
                    {
                        ci = new ConnectionInfo(host, 22, ftpUserName, ProxyTypes.Http, rp[0], int.Parse(rp[1]), string.Empty, string.Empty,
                            new PasswordAuthenticationMethod(ftpUserName, ftpPassword));
                    }
                    else ci = new ConnectionInfo(host, 22, ftpUserName, new PasswordAuthenticationMethod(ftpUserName, ftpPassword));
                    // Disposing the client closes the connection even if a read or parse throws
                    // before Disconnect.
                    using (var sftp = new SftpClient(ci))
                    {
                        string data = string.Empty;
                        string path = string.Empty;
                        sftp.Connect();
                        IEnumerable<SftpFile> files = sftp.ListDirectory(path);
                        // Only entries whose full name contains the fixed marker are considered.
                        // Each matching file is parsed separately, and since xmlOku appends to the
                        // same list, records from all files accumulate.
                        foreach (var file in files)
                            if (file.FullName.IndexOf("ZURICH") > -1)
                            {
                                // Files last written today or later are read; older matching files
                                // are deleted from the server instead of being processed.
                                if (file.LastWriteTime.Date >= DateTime.Now.Date)
                                {
                                    data = sftp.ReadAllText(file.FullName);
                                    policeler = xmlOku(data);
                                }
                                else
                                    sftp.DeleteFile(file.FullName);
                            }

                        sftp.Disconnect();
                    }
                }
                #endregion
                #region TRANSFER
                // The upload happens only if at least one record passed the filter; otherwise, if
                // anything was read, the read count is logged.
                log = Durum.Log(10); barDurum.Durum++;
                if (policeler.Count > 0)
                {
                    havuzaGonder();
                }
                else
                    if (IsOkunan > 0)
                    logYaz(IsOkunan + " Kayıtlı...", string.Empty);
                #endregion
            }
            catch
            {
                // Any exception from connecting, listing, reading or the top-level XML load lands
                // here, with no detail kept.
                log = Durum.Log(5); barDurum.Durum++;
            }
            return policeler;
        }

        /// <summary>
        /// With no argument, the XML is loaded from Dosya; otherwise the given text is parsed.
        /// Every accepted record is appended to policeler, and the same list is returned.
        /// </summary>
        public List<PoliceSurrogate> xmlOku(string xml = "")
        {
            XDocument doc;
            if (xml == string.Empty)
                doc = XDocument.Load(Dosya);
            else
                doc = XDocument.Parse(xml);

            // The query is deferred: the outer Select only builds one object per Upload, and each
            // inner projection runs later inside the per-upload try. A missing required attribute
            // (Value on null) or a number that fails to parse therefore surfaces there and counts
            // toward IsHatali, instead of failing the whole document.
            var ul = doc.Descendants("Upload").Select(u => new
            {
                u = u.Descendants("UploadInformation").Select(ui => new
                {
                    TanzimTarihi = ui.Attribute("UploadDate").Value,
                    ZeyilNo = ui.Attribute("Seq").Value,
                    KartNo = ui.Attribute("KartNo").Value,
                    RecordType = ui.Attribute("RecordType").Value,
                    YenilemeNo = ui.Attribute("RenewalSeq").Value,
                    PoliceNo = ui.Attribute("PoliceNo").Value,
                    AcenteNo = ui.Attribute("TaliNo").Value,
                    UrunKodu = ui.Attribute("UrunNo").Value,
                    BaslangicTarihi = ui.Attribute("TrafficDate").Value,
                    BitisTarihi = ui.Attribute("TrafficEndDate").Value,
                    AracKodu = (string)ui.Attribute("AracKodu") ?? string.Empty,
                    NetPrim = decimal.Parse(ui.Attribute("Amount").Value, CultureInfo.InvariantCulture),
                    GiderVergisi = decimal.Parse(ui.Attribute("AmountToll").Value, CultureInfo.InvariantCulture),
                    GuvenceHesapPayi = decimal.Parse(ui.Attribute("AmountGuaranteeFee").Value, CultureInfo.InvariantCulture),
                    Komisyon = decimal.Parse(ui.Attribute("Comission").Value, CultureInfo.InvariantCulture),
                    Parsal = decimal.Parse(ui.Attribute("AmountPartial").Value, CultureInfo.InvariantCulture),
                    YSV = decimal.Parse(ui.Attribute("AmountYSV").Value, CultureInfo.InvariantCulture),
                    TrafikGelistirmeFonu = decimal.Parse(ui.Attribute("AmountTGF").Value, CultureInfo.InvariantCulture)
                }),
                etten = u.Descendants("Etten").Select(e => new
                {
                    Adi = e.Attributes().Where(a => a.Name == "EttenAdi" && a.Value != string.Empty).Any() ? e.Attribute("EttenAdi").Value : string.Empty,
                    Soyadi = e.Attributes().Where(a => a.Name == "EttenSoyadi" && a.Value != string.Empty).Any() ? e.Attribute("EttenSoyadi").Value : string.Empty,
                    TCVergiNo = e.Attributes().Where(a => a.Name == "TCVergiNo" && a.Value != "NotDefined").Any() ? e.Attribute("TCVergiNo").Value : string.Empty,
                    DigerTCVergiNo = e.Attributes().Where(a => a.Name == "NKAdresTipi" && a.Value != "MK-01" && a.Value != "NotDefined").Any() ? e.Attribute("TCVergiNo").Value : "NKAdresTipi: " + (string)e.Attribute("NKAdresTipi") + " TCVergiNo: " + e.Attribute("TCVergiNo").Value,
                    Adres = e.Descendants("Etten_Adres").Select(ea => new
                    {
                        adi = ea.Attribute("Adres").Value,
                        ilAdi = ea.Attribute("SehirAdi").Value,
                        ilceAdi = ea.Attribute("IlceAdi").Value,
                    })
                }),
                ettiren = u.Descendants("Ettiren").Select(e => new
                {
                    Adi = e.Attributes().Where(a => a.Name == "EttirenAdi" && a.Value != string.Empty).Any() ? e.Attribute("EttirenAdi").Value : string.Empty,
                    Soyadi = e.Attributes().Where(a => a.Name == "EttirenSoyadi" && a.Value != string.Empty).Any() ? e.Attribute("EttirenSoyadi").Value : string.Empty,
                    TCVergiNo = e.Attributes().Where(a => a.Name == "TCVergiNo" && a.Value != string.Empty).Any() ? e.Attribute("TCVergiNo").Value : string.Empty,
                    DigerTCVergiNo = e.Attribute("NKAdresTipi") != null ? e.Attribute("NKAdresTipi").Value : string.Empty,
                    Adres = e.Descendants("Ettiren_Adres").Select(ea => new
                    {
                        adi = ea.Attribute("Adres").Value,
                        ilAdi = ea.Attribute("SehirAdi").Value,
                        ilceAdi = ea.Attribute("IlceAdi").Value,
                    })
                }),
                taksit = u.Descendants("Installments").Select(t => new
                {
                    TaksitNo = t.Descendants("TaksitDetay").Select(a => new
                    {
                        Tutar = decimal.Parse(a.Attribute("NKTutar").Value, CultureInfo.InvariantCulture),
                        taksitTarihi = a.Attribute("NKTarih").Value
                    })
                }),
                teklif = u.Descendants("Teklif").Select(t => new
                {
                    Liste = t.Descendants().Select(a => new
                    {
                        Adi = a.Name.LocalName,
                        Deger = (string)a.Attribute(a.Name.LocalName) ?? a.Value
                    })
                }),
                doviz = u.Descendants("Teklif").Select(t => new
                {
                    Liste = t.Descendants("Cins_Doviz").Select(d => new
                    {
                        dovizTipi = d.Attribute("DVZTIP").Value,
                        Kur = decimal.Parse(d.Attribute("KUR").Value, CultureInfo.InvariantCulture)
                    })
                })
            });
            // Count() enumerates only the Upload elements, so it cannot hit attribute errors; the
            // foreach below enumerates them again.
            IsOkunan += ul.Count();
            this.barDurum.Durum++;
            // Each Upload is handled on its own, so a failure partway through one leaves earlier
            // uploads and earlier records intact.
            foreach (var b in ul)
            {
                try
                {
                    foreach (var c in b.u)
                    {
                        PoliceSurrogate ds = new PoliceSurrogate();
                        // Looks for a kontrol entry with the same policy, endorsement and renewal
                        // numbers and the same issue day; only the date part of TanzimTarihi is
                        // compared.
                        bool cek = kontrol.Where(k => k.PoliceNo == c.PoliceNo && k.ZeyilNo == c.ZeyilNo && k.YenilemeNo == c.YenilemeNo && k.TanzimTarihi.Date == DateTime.Parse(c.TanzimTarihi).Date).Count() > 0;
                        // Keeps a record when it is unknown and isKosullu is off, or known and
                        // isKosullu is on; every other case only increments IsKayitli.
                        if ((!cek && !isKosullu) || cek && isKosullu)
                        {
                            ds.TanzimTarihi = DateTime.Parse(c.TanzimTarihi);
                            ds.BaslangicTarihi = DateTime.Parse(c.BaslangicTarihi);
                            ds.BitisTarihi = DateTime.Parse(c.BitisTarihi);
                            ds.UrunKodu = c.UrunKodu;
                            ds.PoliceNo = c.PoliceNo;
                            ds.ZeyilNo = c.ZeyilNo;
                            ds.YenilemeNo = c.YenilemeNo;
                            ds.SirketAdi = "Zurich Sigorta";
                            ds.SirketKodu = "Zurich";
                            // A record counts as active only when RecordType is exactly
                            // "ZeyilUpload"; any other type is treated as a reversal and its
                            // amounts are negated below.
                            ds.isAktif = c.RecordType == "ZeyilUpload";
                            ds.DKomisyon = decimal.Zero;
                            ds.SirketID = SirketSifre;
                            ds.AcenteNo = c.AcenteNo;
                            ds.Ay = ds.TanzimTarihi.Month;
                            ds.Yil = ds.TanzimTarihi.Year;
                            ds.SanalPos = SanalPos;
                            ds.AracKodu = c.AracKodu;
                            if (ds.isAktif)
                            {
                                ds.NetPrim = c.NetPrim;
                                ds.GuvenceHesapPayi = c.GuvenceHesapPayi;
                                ds.GiderVergisi = c.GiderVergisi;
                                ds.YSV = c.YSV;
                                ds.TrafikGelistirmeFonu = c.TrafikGelistirmeFonu;
                                ds.Komisyon = c.Komisyon;
                                // Gross premium is net plus expense tax plus YSV; for example, 100
                                // + 5 + 2 gives 107, and a reversal of the same record gives -107.
                                ds.BrutPrim = ds.NetPrim + ds.GiderVergisi + ds.YSV;
                            }
                            else
                            {
                                ds.NetPrim = c.NetPrim * -1;
                                ds.GuvenceHesapPayi = c.GuvenceHesapPayi * -1;
                                ds.GiderVergisi = c.GiderVergisi * -1;
                                ds.YSV = c.YSV * -1;
                                ds.TrafikGelistirmeFonu = c.TrafikGelistirmeFonu * -1;
                                ds.Komisyon = c.Komisyon * -1;
                                ds.BrutPrim = ds.NetPrim + ds.GiderVergisi + ds.YSV;
                            }
                            // The break leaves only the inner loop, so each Teklif sets currency
                            // and rate from its first Cins_Doviz, and the last Teklif that has one
                            // wins.
                            foreach (var t in b.doviz)
                                foreach (var d in t.Liste)
                                {
                                    ds.DovizTipi = d.dovizTipi;
                                    ds.Kur = (float)d.Kur;
                                    break;
                                }
                            try
                            {
                                // A zero rate becomes 1, so the division by Kur further down never
                                // divides by zero.
                                if (ds.Kur == 0 | ds.Kur == null) ds.Kur = 1;
                                if (ds.DovizTipi == "TL")
                                {
                                    ds.NetPrimTL = ds.NetPrim;
                                    ds.BrutPrimTL = ds.BrutPrim;
                                    ds.KomisyonTL = ds.Komisyon;
                                    ds.GiderVergisiTL = ds.GiderVergisi;
                                    ds.YSVTL = ds.YSV;
                                    ds.TrafikGelistirmeFonuTL = ds.TrafikGelistirmeFonu;
                                    ds.GuvenceHesapPayiTL = ds.GuvenceHesapPayi;
                                    ds.BrutPrimTL = ds.NetPrim + ds.GiderVergisi + ds.YSV;
                                }
                                else
                                {
                                    // For non-TL records the TL net premium comes from the
                                    // AmountPartial field, with its sign following isAktif.
                                    ds.NetPrimTL = ds.isAktif ? c.Parsal : c.Parsal * -1;
                                    // Commission is converted to the foreign currency by dividing
                                    // by the rate and rounding to 2 places; for example, 300 at
                                    // rate 30 gives 10.00. The TL commission keeps the original
                                    // amount.
                                    ds.Komisyon = Math.Round(Convert.ToDecimal((float)ds.Komisyon / ds.Kur), 2);
                                    ds.KomisyonTL = ds.isAktif ? c.Komisyon : c.Komisyon * -1;
                                    ds.GiderVergisiTL = ds.GiderVergisi;
                                    ds.YSVTL = ds.YSV;
                                    ds.TrafikGelistirmeFonuTL = ds.TrafikGelistirmeFonu;
                                    ds.GuvenceHesapPayiTL = ds.GuvenceHesapPayi;
                                    // Unlike the TL branch, gross TL here is net TL plus expense
                                    // tax only, without YSV.
                                    ds.BrutPrimTL = ds.NetPrimTL + ds.GiderVergisi;
                                }
                            }
                            catch { }
                            ds.Plaka = string.Empty;
                            // Every element under Teklif arrives as a name and value pair.
                            // Matching uses Contains, so any element name holding the key sets the
                            // field, and a later match overwrites an earlier one.
                            foreach (var t in b.teklif)
                            {
                                foreach (var alan in t.Liste)
                                {
                                    if (alan.Adi.Contains("PLAKA")) ds.Plaka = alan.Deger;
                                    if (alan.Adi.Contains("ARAC"))
                                    {
                                        // The vehicle text is split at its first space, so "ABC
                                        // DEF 1.6" gives make "ABC" and type "DEF 1.6"; text with
                                        // no space leaves both fields unset.
                                        int v = alan.Deger.IndexOf(" ");
                                        if (v > -1)
                                        {
                                            ds.AracMarkasi = alan.Deger.Substring(0, v);
                                            ds.AracMarkaTipi = alan.Deger.Substring(v + 1);
                                        }
                                    }
                                    if (alan.Adi.Contains("MOTORNO")) ds.AracMotorNo = alan.Deger;
                                    if (alan.Adi.Contains("SASBILNO")) ds.AracSasiNo = alan.Deger;
                                    if (alan.Adi.Contains("TRFTESTAR")) ds.AracTrafikCikis = alan.Deger;
                                    if (alan.Adi.Contains("TRFTESTAR")) ds.TrafikTescilTarihi = alan.Deger;
                                    if (alan.Adi.Contains("KULTARZI")) ds.AracKullanimTarzi = alan.Deger;
                                    if (alan.Adi.Contains("KODU")) ds.tescilKod = alan.Deger;
                                    if (alan.Adi.Contains("TESTES")) ds.tescilNo = alan.Deger;
                                    if (alan.Adi == "MDLYIL") ds.AracModelYili = alan.Deger;
                                }
                            }

                            // Normalises the plate prefix by counting digits in its first two
                            // characters; for example, "6ABC123" has one digit in "6A", so it
                            // becomes "06ABC123". Plates shorter than two characters throw in
                            // Substring and are left as they are.
                            if (ds.Plaka != string.Empty)
                                try
                                {
                                    string karakter = string.Empty;
                                    string kontrol = ds.Plaka.Substring(0, 2);
                                    for (int i = 0; i < kontrol.Length; i++)
                                    {
                                        char c2 = kontrol[i];
                                        if (Char.IsDigit(c2))
                                            karakter += c2.ToString();
                                    }
                                    if (karakter.Length == 1)
                                        ds.Plaka = "0" + ds.Plaka;
                                    else if (karakter.Length == 3)
                                    {
                                        ds.Plaka = ds.Plaka.Substring(1);
                                    }
                                }
                                catch { }
                            // If there are several insured entries or addresses, the last one
                            // wins.
                            foreach (var s in b.etten)
                            {
                                ds.SigortaliAdi = s.Adi;
                                ds.SigortaliSoyadi = s.Soyadi;
                                foreach (var e in s.Adres)
                                {
                                    ds.SigortaliAdres = e.adi;
                                    ds.SigortaliIlAdi = e.ilAdi;
                                    ds.SigortaliIlceAdi = e.ilceAdi;
                                }
                                // An 11-character number is treated as a personal ID (isTC true,
                                // type 0); any other length gets type 1. When the ID is empty, the
                                // fallback string is used and isTC is forced to false.
                                if (s.TCVergiNo != string.Empty)
                                {
                                    ds.TCVergiNo = s.TCVergiNo;
                                    ds.isTC = s.TCVergiNo.Length == 11;
                                    ds.SKimlikTipi = ds.TCVergiNo.Length == 11 ? 0 : 1;
                                }
                                else
                                {
                                    ds.TCVergiNo = s.DigerTCVergiNo;
                                    ds.isTC = false;
                                    ds.SKimlikTipi = ds.TCVergiNo.Length == 11 ? 0 : 1;
                                }
                            }
                            // The policyholder is filled the same way as the insured, except that
                            // its fallback value is the raw NKAdresTipi attribute.
                            foreach (var ET in b.ettiren)
                            {
                                ds.SigortaEttirenAdi = ET.Adi;
                                ds.SigortaEttirenSoyadi = ET.Soyadi;
                                foreach (var e in ET.Adres)
                                {
                                    ds.SigortaEttirenAdresi = e.adi;
                                    ds.SigortaEttirenIlAdi = e.ilAdi;
                                    ds.SigortaEttirenIlceAdi = e.ilceAdi;
                                }
                                if (ET.TCVergiNo != string.Empty)
                                {
                                    ds.SigortaEttirenTCVergi = ET.TCVergiNo;
                                    ds.SigortaEttirenisTC = ET.TCVergiNo.Length == 11;
                                    ds.SEKimlikTipi = ds.SigortaEttirenTCVergi.Length == 11 ? 0 : 1;
                                }
                                else
                                {
                                    ds.SigortaEttirenTCVergi = ET.DigerTCVergiNo;
                                    ds.SigortaEttirenisTC = false;
                                    ds.SEKimlikTipi = ds.SigortaEttirenTCVergi.Length == 11 ? 0 : 1;
                                }
                            }
                            ds.DisAcente = isDisAcente;
                            ds.Taksit = new List<TaksitlerSurregate>();
                            // Instalments are numbered from 1 across all Installments elements of
                            // the upload, not restarted for each one.
                            int tn = 1;
                            foreach (var t in b.taksit)
                            {
                                foreach (var td in t.TaksitNo)
                                {
                                    TaksitlerSurregate ts = new TaksitlerSurregate();
                                    ts.TaksitNo = tn;
                                    ts.Tarih = DateTime.Parse(td.taksitTarihi);
                                    ts.Tutar = td.Tutar;
                                    // When the record's gross premium is negative, positive
                                    // instalment amounts are flipped, so the instalments carry the
                                    // same sign as the reversal.
                                    if (ds.BrutPrim < 0 && ts.Tutar > 0) ts.Tutar *= -1;
                                    ts.OdenenTutar = 0;
                                    ts.AlinanTutar = 0;
                                    ts.SanalPos = ds.SanalPos;
                                    ts.isPolice = false;
                                    ts.isSirket = true;
                                    ds.Taksit.Add(ts);
                                    tn++;
                                }
                            }
                            try
                            {
                                // The branch is looked up by product code in the shared Branslar
                                // table; when nothing matches, BransNo is set to 19 and Brans is
                                // left unset.
                                Brans branslar = Branslar.branslar.Find(p => p.Kodu != null && p.Kodu == ds.UrunKodu);
                                if (branslar != null)
                                {
                                    ds.Brans = branslar.BransAdi;
                                    ds.BransNo = branslar.BransNo;
                                }
                                else
                                    ds.BransNo = 19;
                            }
                            catch
                            {
                                
                            }

                            try
                            {
                                // Endorsement code is mapped through ZeyilTipi; a null first entry
                                // becomes "--", and any exception leaves ZeyilKodu unchanged.
                                string[] kod = ZeyilTipi.Zeyil(ds.ZeyilKodu, "Zurich".ToString());
                                ds.ZeyilKodu = kod[0] == null ? "--" : kod[0].ToString();
                            }
                            catch { }
                            ds.isPolice = false;
                            // The insured's title is first name and surname joined by a space, so
                            // missing parts leave stray spaces.
                            ds.SigortaliUnvan = ds.SigortaliAdi + " " + ds.SigortaliSoyadi;

                            policeler.Add(ds);
                            IsTransfer++;
                            barDurum.Durum++;
                        }
                        else IsKayitli++;
                        this.barDurum.Durum++;
                    }
                }
                catch
                {
                    // Reached when anything in this Upload throws, including deferred attribute
                    // and parse errors, and ends processing of that Upload's remaining records.
                    IsHatali++;
                    this.barDurum.Durum++;
                }
            }
            return policeler;
        }

        /// <summary>
        /// Logs the read and transfer counts, then sends the whole of policeler to
        /// HavuzEkleSPAsync; the outcome arrives later in havuzEkleTamamlandi.
        /// </summary>
        private void havuzaGonder()
        {
            logYaz(IsOkunan + " kayıttan " + IsTransfer + " Okundu...", string.Empty);
            PoliceServiceClient ws = new PoliceServiceClient("BasicHttpBinding_IPoliceService", epPolice);
            ws.HavuzEkleSPCompleted += new EventHandler<HavuzEkleSPCompletedEventArgs>(havuzEkleTamamlandi);
            // The call is asynchronous, so transfer returns before the service has answered.
            ws.HavuzEkleSPAsync(perKullanici, perSifre, policeler);
        }

        #region LOG
        /// <summary>
        /// e.Result holds the records sent back by the service. Those with isKayitliDegil true are
        /// added to IsKaydedilen and logged as saved; only when there are none is the count of
        /// false ones logged as errors. Reading Result rethrows a failed call's error, which is
        /// caught and logged.
        /// </summary>
        private void havuzEkleTamamlandi(object c, HavuzEkleSPCompletedEventArgs e)
        {
            try
            {
                List<PoliceSurrogate> dt = e.Result;
                if (dt.Count() > 0)
                    if (dt.Where(p=>p.isKayitliDegil == true).Count() > 0)
                    {
                        IsKaydedilen += dt.Where(p => p.isKayitliDegil == true).Count();
                        barDurum.Durum++;
                        logYaz(IsOkunan + " kayıttan " + IsKaydedilen + " Başarı ile Kaydedildi...", string.Empty);
                    }
                    else if (dt.Where(p => p.isKayitliDegil == false).Count() > 0)
                        logYaz(IsKaydedilen + " Kaydedildi, " + dt.Where(p => p.isKayitliDegil == false).Count() + " Hatalı...", "Calvatorsigorta");
            }
            catch (Exception ex)
            {
                logYaz(ex.Message, "Calvatorsigorta");
            }
        }

        /// <summary>
        /// Writes c as the log text and e as its label, stamped with the current time, SirketAdi
        /// and PerID, as a transfer-type entry.
        /// </summary>
        private void logYaz(string c, string e)
        {
            PoliceLogSurregate v = new PoliceLogSurregate();
            v.TabloAdi = "Zurich";
            v.FormAdi = SirketAdi;
            v.IslemTarihi = DateTime.Now;
            v.LogIslemTipiNo = PoliceLogIslemTipi.Transfer;
            v.LogAciklama = c;
            v.LogTanim = e;
            v.PerID = PerID;
            // A new client is created for each log call, and the asynchronous send is started
            // without waiting for or checking its result.
            PoliceServiceClient wp = new PoliceServiceClient("BasicHttpBinding_IPoliceService", epPolice);
            wp.PoliceLogEkleAsync(perKullanici, perSifre, v);
        }
        #endregion
    }
}
