/*
 * Pulls policy records for the date range t1 to t2 from a remote service and turns each one into a
 * PoliceSurrogate, which it appends to joz. It first fetches a summary list with policeListeAl,
 * then calls policeTekListeAl once per listed policy to get that policy's detail XML. For each
 * detail it normalises the endorsement and renewal numbers, checks kontrol for an existing record,
 * maps the insured party, amounts, currency, vehicle, property and risk address, and builds the
 * instalments. Counters on the class and barDurum.Durum are updated as it goes: IsOkunan,
 * IsKayitli, IsTransfer and IsHatali. Errors are swallowed at several levels, so one bad record or
 * block of fields does not stop the rest of the run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;
using BeltaVik;
using Newtonsoft.Json;
using System.ServiceModel;
using System.Security.Cryptography;
using ActiveUp.Net.Mail;
using System.Xml.Linq;
using System.Net;
using System.Net.Security;
using Renci.SshNet;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    public partial class tDoga
    {
        private void jqc()
        {
            // Sets TLS 1.2 on ServicePointManager, which is process-wide, so every later HTTP or
            // SOAP call in the process uses it, not only the service calls below.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // Also process-wide: the callback accepts a server certificate only when the
            // SslPolicyErrors value is None. Any chain, name or availability error makes the
            // connection fail.
            ServicePointManager.ServerCertificateValidationCallback = (s, c, h, p) => p == SslPolicyErrors.None;


            // Covers the list fetch and parse. A failure anywhere here that the inner catches do
            // not handle ends the whole run at the catch below, which writes one log entry.
            try
            {
                // The dates are passed as ToShortDateString text, so their format follows the
                // current culture. Each NewDataSet element becomes one summary item holding the
                // four keys needed for the detail call. Because .Value is used, a missing element
                // throws and abandons the entire list.
                var polLs = XDocument.Parse(policeListeAl(kullaniciAdi, sifre, acentekodu, t1.Date.ToShortDateString(), t2.Date.ToShortDateString())).Descendants("NewDataSet").Select(x => new
                {
                    YenilemeNo = x.Element("YENILEME_NO_M").Value,
                    PoliceNo = x.Element("POLICE_NO_M").Value,
                    ZeyilNo = x.Element("ZEYIL_NO_M").Value,
                    SigortaliNo = x.Element("SIGORTALI_M").Value
                }).ToList();

                // If the list is empty, nothing is counted and no progress tick is made.
                if (polLs.Count > 0)
                {
                    // IsOkunan grows by the number of listed policies, not by the number of
                    // records that are later saved.
                    IsOkunan += polLs.Count;
                    // A single progress tick for the list fetch itself; later ticks are added per
                    // info record, per saved policy and per failure.
                    barDurum.Durum += 1;

                    foreach (var item in polLs)
                    {
                        // Covers one policy. A failed detail call or parse is logged and counted
                        // as progress, and the loop moves on to the next summary item.
                        try
                        {
                            // Required fields are read with .Value, so a missing element throws a
                            // NullReferenceException when the lazy query is first enumerated,
                            // which happens inside the loop below. Optional fields are read with a
                            // (string) cast, so a missing element gives null instead. Kur and
                            // KomisyonOrani fall back to 0 when TryParse fails; for example, an
                            // empty KUR element gives Kur = 0f.
                            var pll = XDocument.Parse(policeTekListeAl(kullaniciAdi, sifre, acentekodu, item.SigortaliNo, item.YenilemeNo, item.ZeyilNo, item.PoliceNo)).
                                Descendants("NewDataSet").Select(cw => new
                                {
                                    Bilgiler = cw.Descendants("INFO").Select(cx => new
                                    {
                                        PoliceNo = cx.Element("POLICE_NO").Value,
                                        ZeyilNo = cx.Element("ZEYIL_NO").Value,
                                        ZeyilKodu = cx.Element("ZEYIL_KODU").Value,
                                        ZeyilAdi = cx.Element("ZEYIL_ADI").Value,
                                        YenilemeNo = cx.Element("YENILEME_NO").Value,
                                        AcenteNo = cx.Element("ACENTE_NO").Value,
                                        UrunKodu = cx.Element("URUN_KODU").Value,
                                        TanzimTarihi = cx.Element("POLICE_TANZIM_TARIHI").Value,
                                        BaslangicTarihi = cx.Element("POLICE_BASLANGIC_TARIHI").Value,
                                        BitisTarihi = cx.Element("POLICE_BITIS_TARIHI").Value,
                                        Plaka = cx.Element("ARAC_PLAKA_NO").Value,
                                        IptalGerekceKodu = cx.Element("IPTAL_GEREKCE_KODU").Value,
                                        OncekiPoliceNo = cx.Element("ONCEKI_POLICE_NO").Value,
                                        OncekiYenilemeNo = cx.Element("ONCEKI_YENILEME_NO").Value,
                                        OncekiZeyilNo = cx.Element("ONCEKI_ZEYIL_NO").Value,
                                        OncekiAcenteKodu = cx.Element("ONCEKI_ACENTE_KODU").Value,
                                        OncekiSbmKodu = cx.Element("ONCEKI_SBM_KODU").Value,
                                        OncekiSirketKodu = cx.Element("ONCEKI_SIRKET_KODU").Value,
                                        SigortaEttirenAdi = cx.Element("SIGORTA_ETTIREN_ADI").Value,
                                        SigortaEttirenSoyadi = cx.Element("SIGORTA_ETTIREN_SOYADI").Value,
                                        SigortaEttiren = cx.Element("SIGORTA_ETTIREN").Value,
                                        SigortaEttirenTCKimlikNo = cx.Element("T_C_KIMLIK_NO_SE").Value,
                                        SigortaEttirenVergiNo = cx.Element("VERGI_NO_SE").Value,
                                        Adres = cx.Element("ADRES").Value,
                                        SigortaEttirenIlceAdi = cx.Element("ILCE_ADI_SE").Value,
                                        SigortaEttirenIlAdi = cx.Element("IL_ADI_SE").Value,
                                        CepTelefonu = cx.Element("CEP_TELEFONU").Value,
                                        SigortaEttirenIlceKodu = (string)cx.Element("ILCE_KODU_SE"),
                                        SigortaEttirenIlKodu = (string)cx.Element("IL_KODU_SE"),
                                        SigortaEttirenPasaportNo = (string)cx.Element("PASAPORT_NO_SE"),
                                        SigortaliTCKimlikNo = cx.Element("T_C_KIMLIK_NO_S").Value,
                                        SigortaliVergiNo = cx.Element("VERGI_NO_S").Value,
                                        SigortaliAdi = cx.Element("SIGORTALI_ADI").Value,
                                        SigortaliSoyadi = cx.Element("SIGORTALI_SOYADI").Value,
                                        SigortaliYabanciAdi = cx.Element("SIGORTALI_YABANCI_ADI").Value,
                                        DogumTarihi = cx.Element("DOGUM_TARIHI").Value,
                                        EPosta = cx.Element("E_POSTA").Value,
                                        SigortaliIlceAdi = cx.Element("ILCE_ADI_S").Value,
                                        SigortaliIlAdi = cx.Element("IL_ADI_S").Value,
                                        SigortaliNo = cx.Element("SIGORTALI_NO").Value,
                                        SigortaliUnvanli = cx.Element("SIGORTALI_UNVANLI").Value,
                                        SigortaliTipi = cx.Element("SIGORTALI_TIPI").Value,
                                        SigortaliPasaportNo = (string)cx.Element("PASAPORT_NO_S"),
                                        NetPrim = cx.Element("NET_PRIM").Value,
                                        BrutPrim = cx.Element("BRUT_PRIM").Value,
                                        KomisyonTutari = cx.Element("KOMISYON_TUTARI").Value,
                                        EkPrim = cx.Element("EK_PRIM_1").Value,
                                        Kur = float.TryParse(cx.Element("KUR").Value, out float kur) ? kur : 0f,
                                        KomisyonOrani = decimal.TryParse(cx.Element("KOMISYON_ORANI").Value, out decimal oran) ? oran : 0m,
                                        DovizTipi = cx.Element("DOVIZ_TIPI_KODU").Value,
                                        GiderVergisiTutar = cx.Element("GIDER_VERGISI_TUTAR").Value,
                                        TsvTutar = cx.Element("T_S_V_TUTAR").Value,
                                        AracMarkaKodu = cx.Element("ARAC_MARKA_KODU").Value,
                                        AracModelKodu = cx.Element("ARAC_MODEL_KODU").Value,
                                        AracYapimYili = cx.Element("ARAC_YAPIM_YILI").Value,
                                        AracModelTanimi = cx.Element("ARAC_MODEL_TANIMI").Value,
                                        AracSasiNo = cx.Element("ARAC_SASI_NO").Value,
                                        AracMotorNo = cx.Element("ARAC_MOTOR_NO").Value,
                                        KullanimTarziKodu = cx.Element("KULLANIM_TARZI_KODU").Value,
                                        RuhsatKodu = cx.Element("RUHSAT_KODU").Value,
                                        RuhsatNo = cx.Element("RUHSAT_NO").Value,
                                        DaskPoliceNo = cx.Element("DASK_POLICE_NO").Value,
                                        YapiTarziAciklama = cx.Element("YAPI_TARZI_ACIKLAMA").Value,
                                        ToplamKatSayisi = cx.Element("TOPLAM_KAT_SAYISI").Value,
                                        KullanimTarziAciklama = cx.Element("KULLANIM_TARZI_ACIKLAMA").Value,
                                        Metrekare = cx.Element("METREKARE").Value,
                                        YapiTarziKodu = cx.Element("YAPI_TARZI_KODU").Value,
                                        PaftaNo = cx.Element("PAFTA_NO").Value,
                                        ParselNo = cx.Element("PARSEL_NO").Value,
                                        SayfaNo = cx.Element("SAYFA_NO").Value,
                                        AdaNo = cx.Element("ADA_NO").Value,
                                        SigortaliAdresNo = cx.Element("SIGORTALI_ADRES_NO").Value,
                                        RizikoAdresi = cx.Element("RIZIKO_ADRESI").Value,
                                        RizikoMahalle = cx.Element("RIZIKO_MAHALLE").Value,
                                        RizikoSemtAdi = cx.Element("RIZIKO_SEMT_ADI").Value,
                                        RizikoSokak = cx.Element("RIZIKO_SOKAK").Value,
                                        RizikoIlceAdi = cx.Element("RIZIKO_ILCE_ADI").Value,
                                        RizikoIlAdi = cx.Element("RIZIKO_IL_ADI").Value,
                                        RizikoIlce = cx.Element("RIZIKO_ILCE").Value,
                                        RizikoIl = cx.Element("RIZIKO_IL").Value,
                                        RizikoBinaNo = cx.Element("RIZIKO_BINA_NO").Value,
                                        RizikoBinaIciNo = cx.Element("RIZIKO_BINA_ICI_NO").Value
                                    }),
                                    Taksitler = cw.Descendants("TAKSITLER").Select(cy => new
                                    {
                                        Taksit = cy.Descendants("TAKSIT").Select(cz => new
                                        {
                                            Tarih = cz.Element("TAKSIT_TARIHI").Value,
                                            Tutar = cz.Element("TAKSIT_TUTARI").Value,
                                            KartNo = (string)cz.Element("KART_NO"),
                                            OdemeTipiAdi = cz.Element("ODEME_TIPI_ADI").Value,
                                            KartSKT = (string)cz.Element("KART_SKT"),
                                            OdemeTipiKodu = cz.Element("ODEME_TIPI_KODU").Value
                                        })
                                    }),
                                    OdemePlanlari = cw.Descendants("ODEME_PLANLARI").Select(da => new
                                    {
                                        Detaylar = da.Descendants("OP_DETAY").Select(db => new
                                        {
                                            Tarih = db.Element("TAKSIT_TARIHI").Value,
                                            Tutar = db.Element("TAKSIT_TUTARI").Value
                                        })
                                    })
                                });

                            // One police instance is created per summary item and reused for every
                            // NewDataSet and INFO record in this detail. Any field that a later
                            // record does not overwrite keeps the value from the earlier one.
                            PoliceSurrogate police = new PoliceSurrogate();

                            foreach (var pl in pll)
                            {
                                // Covers one NewDataSet. Any exception while mapping or building
                                // instalments is counted in IsHatali, and that dataset is skipped.
                                try
                                {
                                    // Holds the duplicate-check result of the last INFO record
                                    // processed. That value then decides, after the loop, whether
                                    // instalments are built and the policy is added.
                                    bool kayitli = false;

                                    foreach (var info in pl.Bilgiler)
                                    {
                                        // int.Parse strips leading zeros, so "003" becomes "3".
                                        // This keeps ZeyilNo comparable with the numbers stored in
                                        // kontrol. An empty value is replaced by the
                                        // dz.ctf(-1751815979) value, and text that is not numeric
                                        // throws into the dataset catch.
                                        police.ZeyilNo = info.ZeyilNo != string.Empty ? int.Parse(info.ZeyilNo).ToString() : dz.ctf(-1751815979);
                                        // An empty renewal number is replaced by the same
                                        // dz.ctf(-1751815979) value used as the default for
                                        // ZeyilNo.
                                        police.YenilemeNo = info.YenilemeNo == string.Empty ? dz.ctf(-1751815979) : info.YenilemeNo;

                                        // A record counts as already stored when kontrol holds an
                                        // entry with the same PoliceNo, YenilemeNo and ZeyilNo.
                                        // The renewal and endorsement numbers are the normalised
                                        // values from the two lines above.
                                        kayitli = kontrol.Where(x => x.PoliceNo == info.PoliceNo && x.YenilemeNo == police.YenilemeNo && x.ZeyilNo == police.ZeyilNo).Count() > 0;

                                        // This is true when kayitli equals isKosullu. With
                                        // isKosullu false, only records not in kontrol are mapped;
                                        // with isKosullu true, only records already in kontrol are
                                        // mapped. Example: kayitli = true and isKosullu = false
                                        // goes to the else branch and increments IsKayitli.
                                        if ((!kayitli && !isKosullu) || (kayitli && isKosullu))
                                        {
                                            police.PoliceNo = info.PoliceNo;
                                            // DateTime.Parse uses the current culture. A date it
                                            // cannot read throws into the dataset catch, and the
                                            // record is counted in IsHatali.
                                            police.TanzimTarihi = DateTime.Parse(info.TanzimTarihi);
                                            police.BaslangicTarihi = DateTime.Parse(info.BaslangicTarihi);
                                            police.BitisTarihi = DateTime.Parse(info.BitisTarihi);
                                            police.UrunKodu = info.UrunKodu == null ? dz.ctf(-1751815979) : info.UrunKodu;
                                            police.ZeyilKodu = info.ZeyilKodu;
                                            police.ZeyilAdi = info.ZeyilAdi;
                                            police.SirketAdi = dz.ctf(-1751814678);
                                            police.SirketKodu = dz.ctf(-1751823795);
                                            police.AcenteNo = info.AcenteNo;
                                            // SirketID is taken from the class field SirketSifre,
                                            // not from the XML.
                                            police.SirketID = SirketSifre;
                                            // KayitTarihi is set from the issue date, not from the
                                            // current time.
                                            police.KayitTarihi = DateTime.Parse(info.TanzimTarihi);
                                            // A policy is active only when it has no cancellation
                                            // reason code. This flag later drives the sign of the
                                            // amounts.
                                            police.isAktif = info.IptalGerekceKodu == string.Empty;
                                            police.SigortaEttirenAdi = info.SigortaEttirenAdi;
                                            police.SigortaEttirenSoyadi = info.SigortaEttirenSoyadi;
                                            police.SigortaEttirenIlAdi = info.SigortaEttirenIlAdi;
                                            police.SigortaEttirenIlceAdi = info.SigortaEttirenIlceAdi;
                                            police.SigortaEttirenIlceKodu = info.SigortaEttirenIlceKodu;
                                            police.SigortaEttirenIlKodu = info.SigortaEttirenIlKodu;

                                            // Identity for the policyholder. A passport is used
                                            // only when both the national ID and the tax number
                                            // are empty. If the passport is also empty, nothing is
                                            // set, and the values from an earlier record stay on
                                            // police.
                                            if (string.IsNullOrEmpty(info.SigortaEttirenTCKimlikNo) && string.IsNullOrEmpty(info.SigortaEttirenVergiNo))
                                            {
                                                if (!string.IsNullOrEmpty(info.SigortaEttirenPasaportNo))
                                                {
                                                    police.SigortaEttirenTCVergi = info.SigortaEttirenPasaportNo;
                                                    police.PasaportNo = info.SigortaEttirenPasaportNo;
                                                    // SEKimlikTipi is 3 for a passport, 0 for an
                                                    // 11-character identifier, and 1 otherwise.
                                                    police.SEKimlikTipi = 3;
                                                }
                                            }
                                            else
                                            {
                                                // An 11-character national ID wins over the tax
                                                // number. For example, a 10-digit tax number
                                                // together with an empty national ID gives
                                                // SigortaEttirenisTC = false and SEKimlikTipi = 1.
                                                police.SigortaEttirenisTC = info.SigortaEttirenTCKimlikNo.Length == 11;
                                                if (police.SigortaEttirenisTC)
                                                    police.SigortaEttirenTCVergi = info.SigortaEttirenTCKimlikNo;
                                                else
                                                    police.SigortaEttirenTCVergi = info.SigortaEttirenVergiNo;
                                                police.SEKimlikTipi = police.SigortaEttirenTCVergi.Length == 11 ? 0 : 1;
                                            }

                                            police.SigortaliAdi = info.SigortaliAdi;
                                            police.SigortaliDogumTarihi = info.DogumTarihi;
                                            police.SigortaliEPosta = info.EPosta;
                                            police.SigortaliIlAdi = info.SigortaliIlAdi;
                                            police.SigortaliIlceAdi = info.SigortaliIlceAdi;
                                            police.SigortaliSoyadi = info.SigortaliSoyadi;
                                            // The display name joins first name and surname with
                                            // the dz.ctf(-1751816141) separator, the same
                                            // separator used when building the risk address below.
                                            police.SigortaliUnvan = info.SigortaliAdi + dz.ctf(-1751816141) + info.SigortaliSoyadi;

                                            // Identity for the insured person follows the same
                                            // passport rule as the policyholder. When both
                                            // identifiers are empty and no passport exists, the
                                            // TCVergiNo and SKimlikTipi values from an earlier
                                            // record remain.
                                            if (string.IsNullOrEmpty(info.SigortaliTCKimlikNo) && string.IsNullOrEmpty(info.SigortaliVergiNo))
                                            {
                                                if (!string.IsNullOrEmpty(info.SigortaliPasaportNo))
                                                {
                                                    police.TCVergiNo = info.SigortaliPasaportNo;
                                                    police.PasaportNo = info.SigortaliPasaportNo;
                                                    police.SKimlikTipi = 3;
                                                }
                                            }
                                            else
                                            {
                                                // SKimlikTipi is computed from the national ID
                                                // length before TCVergiNo is replaced. Example:
                                                // national ID empty and tax number "1234567890"
                                                // gives isTC = false, SKimlikTipi = 1, and TCVergiNo
                                                // set to the tax number.
                                                police.TCVergiNo = info.SigortaliTCKimlikNo;
                                                police.isTC = info.SigortaliTCKimlikNo.Length == 11;
                                                police.SKimlikTipi = police.TCVergiNo.Length == 11 ? 0 : 1;
                                                if (police.isTC)
                                                    police.TCVergiNo = info.SigortaliTCKimlikNo;
                                                else
                                                    police.TCVergiNo = info.SigortaliVergiNo;
                                            }

                                            // Month and year are taken from the issue date, so
                                            // each record is bucketed by when it was issued, not
                                            // by when it starts.
                                            police.Ay = police.TanzimTarihi.Month;
                                            police.Yil = police.TanzimTarihi.Year;
                                            // This starts from the class-level SanalPos value. The
                                            // instalment loop can later switch it on for this
                                            // policy.
                                            police.SanalPos = SanalPos;

                                            // Amounts are negated when the record is inactive,
                                            // carries a real endorsement number, and has an
                                            // endorsement code that is not empty and is not one of
                                            // the six listed dz.ctf codes. Every other case keeps
                                            // the amounts exactly as the service reports them.
                                            if (!police.isAktif && police.ZeyilNo != dz.ctf(-1751815979)
                                                && police.ZeyilKodu != dz.ctf(-1751904065)
                                                && police.ZeyilKodu != dz.ctf(-1751900273)
                                                && police.ZeyilKodu != dz.ctf(-1751887782)
                                                && police.ZeyilKodu != dz.ctf(-1751904076)
                                                && police.ZeyilKodu != dz.ctf(-1751900596)
                                                && police.ZeyilKodu != dz.ctf(-1751900381)
                                                && police.ZeyilKodu != string.Empty)
                                            {
                                                // SayiCevir converts the service's number text, and
                                                // the result is cast to decimal. EkPrim is then
                                                // added to the gross amount with the same sign.
                                                police.NetPrim = (decimal)SayiCevir(info.NetPrim) * -1;
                                                police.BrutPrim = (decimal)SayiCevir(info.BrutPrim) * -1;
                                                police.Komisyon = (decimal)SayiCevir(info.KomisyonTutari) * -1;
                                                if (info.EkPrim != null)
                                                    police.BrutPrim += (decimal)(SayiCevir(info.EkPrim) * -1d);
                                            }
                                            else
                                            {
                                                police.NetPrim = (decimal)SayiCevir(info.NetPrim);
                                                police.Komisyon = (decimal)SayiCevir(info.KomisyonTutari);
                                                police.BrutPrim = (decimal)SayiCevir(info.BrutPrim);
                                                if (info.EkPrim != null)
                                                    police.BrutPrim += (decimal)SayiCevir(info.EkPrim);
                                            }

                                            // Forces the sign to match the status for endorsements
                                            // only: active records end positive and inactive ones
                                            // negative. Example: active with NetPrim -120 and
                                            // BrutPrim -130 becomes 120 and 130, and Komisyon
                                            // flips as well. Records whose ZeyilNo equals the
                                            // default value are never flipped here.
                                            if (police.ZeyilNo != dz.ctf(-1751815979) && ((police.isAktif && police.NetPrim < 0) || (!police.isAktif && police.NetPrim > 0)))
                                            {
                                                police.NetPrim *= -1;
                                                police.BrutPrim *= -1;
                                                police.Komisyon *= -1;
                                            }

                                            // Commission in foreign currency is always zeroed; no
                                            // foreign commission is read from the response.
                                            police.DKomisyon = 0;

                                            // The service code "TRY" is stored as "TL". One other
                                            // code is mapped through dz.ctf, and all other codes
                                            // are stored unchanged.
                                            if (info.DovizTipi == "TRY")
                                                police.DovizTipi = "TL";
                                            else if (info.DovizTipi == dz.ctf(-1751900314))
                                                police.DovizTipi = dz.ctf(-1751691656);
                                            else
                                                police.DovizTipi = info.DovizTipi;

                                            // Kur holds 0 when KUR was empty or did not parse.
                                            police.Kur = info.Kur;

                                            try
                                            {
                                                // A rate of 0 is treated as 1 so that the conversion
                                                // below does not zero out the TL amounts.
                                                if (police.Kur == 0f)
                                                    police.Kur = 1f;

                                                // For TL the TL fields copy the base amounts as they
                                                // are. GiderVergisi, YSV, TrafikGelistirmeFonu and
                                                // GuvenceHesapPayi are not set in this method, so
                                                // they carry whatever police already holds.
                                                if (police.DovizTipi == "TL")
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
                                                    // Each amount is converted through float, multiplied
                                                    // by the rate, and rounded to 2 decimals. Example:
                                                    // NetPrim 100 with Kur 30.5 gives NetPrimTL 3050.00.
                                                    // Float precision can move values in the last cents.
                                                    police.NetPrimTL = Math.Round(Convert.ToDecimal((float)police.NetPrim * police.Kur), 2);
                                                    police.BrutPrimTL = Math.Round(Convert.ToDecimal((float)police.BrutPrim * police.Kur), 2);
                                                    police.KomisyonTL = Math.Round(Convert.ToDecimal((float)police.Komisyon * police.Kur), 2);
                                                    police.GiderVergisiTL = Math.Round(Convert.ToDecimal((float)police.GiderVergisi * police.Kur), 2);
                                                    police.YSVTL = Math.Round(Convert.ToDecimal((float)police.YSV * police.Kur), 2);
                                                    police.TrafikGelistirmeFonuTL = Math.Round(Convert.ToDecimal((float)police.TrafikGelistirmeFonu * police.Kur), 2);
                                                    police.GuvenceHesapPayiTL = Math.Round(Convert.ToDecimal((float)police.GuvenceHesapPayi * police.Kur), 2);

                                                    // For the currency mapped at the top via
                                                    // dz.ctf(-1751691656), the TL figures replace the
                                                    // base amounts and the record is rewritten as TL
                                                    // with rate 1. Other foreign currencies keep both
                                                    // the foreign and the TL amounts.
                                                    if (police.DovizTipi == dz.ctf(-1751691656))
                                                    {
                                                        police.NetPrim = police.NetPrimTL;
                                                        police.BrutPrim = police.BrutPrimTL;
                                                        police.Komisyon = police.KomisyonTL;
                                                        police.Kur = 1f;
                                                        police.DovizTipi = "TL";
                                                    }
                                                }
                                            }
                                            catch
                                            {
                                            }

                                            try
                                            {
                                                // A null agency code falls back to the SBM code, and
                                                // a null renewal number falls back to the
                                                // endorsement number. Both values come from the
                                                // ONCEKI_ fields of the response.
                                                police.OncekiAcenteKodu = info.OncekiAcenteKodu == null ? info.OncekiSbmKodu : info.OncekiAcenteKodu;
                                                police.OncekiPoliceNo = info.OncekiPoliceNo;
                                                police.OncekiSirketKodu = info.OncekiSirketKodu;
                                                police.OncekiYenilemeNo = info.OncekiYenilemeNo == null ? info.OncekiZeyilNo : info.OncekiYenilemeNo;
                                            }
                                            catch
                                            {
                                            }

                                            // An empty or missing plate becomes string.Empty. If
                                            // the first character equals the dz.ctf(-1751815979)
                                            // value, that character is dropped before the plate is
                                            // normalised below.
                                            police.Plaka = info.Plaka == null || info.Plaka == string.Empty ? string.Empty : info.Plaka.Substring(0, 1) == dz.ctf(-1751815979) ? info.Plaka.Substring(1) : info.Plaka;
                                            police.AracMarkasi = info.AracMarkaKodu;
                                            police.AracMarkaTipi = info.AracModelTanimi;
                                            police.AracKodu = info.AracModelKodu;
                                            police.AracModelYili = info.AracYapimYili;
                                            police.AracMotorNo = info.AracMotorNo;
                                            police.AracSasiNo = info.AracSasiNo;
                                            police.tescilKod = info.RuhsatKodu;
                                            police.tescilNo = info.RuhsatNo;
                                            police.AracKullanimTarzi = info.KullanimTarziKodu;

                                            // The plate prefix is normalised by counting the
                                            // digits in its first two characters. Example:
                                            // "6ABC123" has one digit in "6A", so the
                                            // dz.ctf(-1751815979) value is prepended. A plate
                                            // shorter than 2 characters makes Substring throw, the
                                            // catch ignores it, and the plate is kept unchanged.
                                            if (!string.IsNullOrEmpty(police.Plaka))
                                            {
                                                try
                                                {
                                                    string ilKodu = string.Empty;
                                                    foreach (char harf in police.Plaka.Substring(0, 2))
                                                    {
                                                        if (char.IsDigit(harf))
                                                            ilKodu += harf.ToString();
                                                    }

                                                    if (ilKodu.Length == 1)
                                                        police.Plaka = dz.ctf(-1751815979) + police.Plaka;
                                                    else if (ilKodu.Length == 3)
                                                        police.Plaka = police.Plaka.Substring(1);
                                                }
                                                catch
                                                {
                                                }
                                            }

                                            // These are property fields. Assignments run in order,
                                            // so if int.Parse on Metrekare fails (for example,
                                            // when it is empty), every field before it is still
                                            // set and only YuzOlcumu is left as it was.
                                            try
                                            {
                                                police.YapiTarzi = info.YapiTarziKodu;
                                                police.ToplatKat = info.ToplamKatSayisi;
                                                police.KKullanimSekli = info.KullanimTarziAciklama;
                                                police.Pafta = info.PaftaNo;
                                                police.DaskPoliceNo = info.DaskPoliceNo;
                                                police.SigortaEttirenAdresNo = info.SigortaliAdresNo;
                                                police.SayfaNo = info.SayfaNo;
                                                police.Parsel = info.ParselNo;
                                                police.Ada = info.AdaNo;
                                                police.YuzOlcumu = int.Parse(info.Metrekare);
                                            }
                                            catch
                                            {
                                            }

                                            // The risk address is built by appending each
                                            // non-empty part with the dz.ctf(-1751816141)
                                            // separator, in this order: street address,
                                            // neighbourhood, street, building, unit, district,
                                            // county. The province is added last with a different
                                            // separator taken from dz.ctf(-1751805671).
                                            try
                                            {
                                                police.RizikoAdres = info.RizikoAdresi;
                                                if (info.RizikoMahalle != string.Empty)
                                                    police.RizikoAdres = police.RizikoAdres + dz.ctf(-1751816141) + info.RizikoMahalle;
                                                if (info.RizikoSokak != string.Empty)
                                                    police.RizikoAdres = police.RizikoAdres + dz.ctf(-1751816141) + info.RizikoSokak;
                                                if (info.RizikoBinaNo != string.Empty)
                                                    police.RizikoAdres = police.RizikoAdres + dz.ctf(-1751816141) + info.RizikoBinaNo;
                                                if (info.RizikoBinaIciNo != string.Empty)
                                                    police.RizikoAdres = police.RizikoAdres + dz.ctf(-1751816141) + info.RizikoBinaIciNo;
                                                if (info.RizikoSemtAdi != string.Empty)
                                                    police.RizikoAdres = police.RizikoAdres + dz.ctf(-1751816141) + info.RizikoSemtAdi;
                                                if (info.RizikoIlceAdi != string.Empty)
                                                    police.RizikoAdres = police.RizikoAdres + dz.ctf(-1751816141) + info.RizikoIlceAdi;
                                                if (info.RizikoIlAdi != string.Empty)
                                                    police.RizikoAdres = police.RizikoAdres + dz.ctf(-1751805671) + info.RizikoIlAdi;

                                                // Names and codes are stored separately. RizikoIl
                                                // and RizikoIlce hold the names, while the *Kodu
                                                // fields hold the RIZIKO_IL and RIZIKO_ILCE codes.
                                                police.RizikoIl = info.RizikoIlAdi;
                                                police.RizikoIlce = info.RizikoIlceAdi;
                                                police.RizikoIlceKodu = info.RizikoIlce;
                                                police.RizikoIlKodu = info.RizikoIl;
                                            }
                                            catch
                                            {
                                            }
                                        }
                                        else
                                        {
                                            // A record skipped by the duplicate rule only
                                            // increments IsKayitli; police keeps whatever was
                                            // mapped before.
                                            IsKayitli += 1;
                                        }

                                        // One progress tick is made for every INFO record, whether
                                        // it was mapped or skipped.
                                        barDurum.Durum += 1;
                                    }

                                    // This repeats the mapping test using the kayitli value from
                                    // the last INFO record. Instalments and the add to joz happen
                                    // once per NewDataSet, not once per INFO record.
                                    if ((!kayitli && !isKosullu) || (kayitli && isKosullu))
                                    {
                                        try
                                        {
                                            // The branch is looked up by product code in
                                            // Branslar.branslar. When no entry matches, BransNo is
                                            // set to 19 and Brans is left unchanged.
                                            Branslar.Brans brans = Branslar.branslar.Find(x => x.UrunKodu == police.UrunKodu);
                                            if (brans != null)
                                            {
                                                police.Brans = brans.BransAdi;
                                                police.BransNo = brans.BransNo;
                                            }
                                            else
                                            {
                                                police.BransNo = 19;
                                            }
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            // An empty endorsement code is replaced by the default
                                            // dz value, which skips the lookup below.
                                            if (police.ZeyilKodu == string.Empty)
                                                police.ZeyilKodu = dz.ctf(-1751815979);

                                            if (police.ZeyilKodu != dz.ctf(-1751815979) && police.ZeyilKodu != null)
                                            {
                                                // ZeyilTipi.Zeyil maps the service's endorsement
                                                // code to a stored code. A null first element is
                                                // replaced by dz.ctf(-1751817934). If the lookup
                                                // throws, the code stays as the service sent it.
                                                string[] zeyil = ZeyilTipi.Zeyil(police.ZeyilKodu, dz.ctf(-1751823795));
                                                police.ZeyilKodu = zeyil[0] == null ? dz.ctf(-1751817934) : zeyil[0].ToString();
                                            }
                                        }
                                        catch
                                        {
                                        }

                                        // Instalments are rebuilt from scratch for each dataset
                                        // and numbered from 1. TAKSITLER entries are preferred;
                                        // ODEME_PLANLARI details are used only when there are no
                                        // TAKSITLER elements.
                                        police.Taksit = new List<TaksitlerSurregate>();
                                        int taksitNo = 1;

                                        if (pl.Taksitler.Any())
                                        {
                                            foreach (var taksitler in pl.Taksitler)
                                            {
                                                foreach (var taksit in taksitler.Taksit)
                                                {
                                                    // Once any instalment has payment type code "99",
                                                    // SanalPos becomes true and stays true for that
                                                    // instalment and all later ones. Instalments
                                                    // processed earlier keep the value they already had.
                                                    if (!police.SanalPos)
                                                        police.SanalPos = taksit.OdemeTipiKodu == "99";

                                                    TaksitlerSurregate yeniTaksit = new TaksitlerSurregate();
                                                    yeniTaksit.TaksitNo = taksitNo;
                                                    yeniTaksit.Tarih = Convert.ToDateTime(taksit.Tarih);
                                                    yeniTaksit.Tutar = (decimal)SayiCevir(taksit.Tutar);
                                                    // Instalment amounts follow the sign of the gross
                                                    // premium. For a negative BrutPrim, a positive
                                                    // amount of 50 becomes -50, while amounts that are
                                                    // already negative are left as they are.
                                                    if (police.BrutPrim < 0 && yeniTaksit.Tutar > 0)
                                                        yeniTaksit.Tutar *= -1;
                                                    yeniTaksit.OdenenTutar = 0;
                                                    yeniTaksit.AlinanTutar = 0;
                                                    yeniTaksit.SanalPos = police.SanalPos;
                                                    yeniTaksit.isPolice = false;
                                                    yeniTaksit.isSirket = true;
                                                    // Card name, number and expiry are copied only in
                                                    // the TAKSITLER branch; plan-based instalments leave
                                                    // them unset.
                                                    yeniTaksit.KKAdi = taksit.OdemeTipiAdi;
                                                    yeniTaksit.KKNo = taksit.KartNo;
                                                    yeniTaksit.KKSK = taksit.KartSKT;
                                                    police.Taksit.Add(yeniTaksit);
                                                    taksitNo++;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // In the fallback from ODEME_PLANLARI, only the date
                                            // and amount are read from each OP_DETAY element. Zero
                                            // plan elements leave the list empty.
                                            foreach (var plan in pl.OdemePlanlari)
                                            {
                                                foreach (var detay in plan.Detaylar)
                                                {
                                                    TaksitlerSurregate yeniTaksit = new TaksitlerSurregate();
                                                    yeniTaksit.TaksitNo = taksitNo;
                                                    yeniTaksit.Tarih = Convert.ToDateTime(detay.Tarih);
                                                    yeniTaksit.Tutar = (decimal)SayiCevir(detay.Tutar);
                                                    if (police.BrutPrim < 0 && yeniTaksit.Tutar > 0)
                                                        yeniTaksit.Tutar *= -1;
                                                    yeniTaksit.OdenenTutar = 0;
                                                    yeniTaksit.AlinanTutar = 0;
                                                    yeniTaksit.SanalPos = police.SanalPos;
                                                    yeniTaksit.isPolice = false;
                                                    yeniTaksit.isSirket = true;
                                                    police.Taksit.Add(yeniTaksit);
                                                    taksitNo++;
                                                }
                                            }
                                        }

                                        // Any rounding gap between the instalments and the gross
                                        // premium is absorbed by the first instalment. Example:
                                        // BrutPrim 100 with three instalments of 33.33 sum to
                                        // 99.99, so the first instalment becomes 33.34. Nothing is
                                        // adjusted when there are no instalments.
                                        if (police.Taksit.Sum(x => x.Tutar) != police.BrutPrim && police.Taksit.Count > 0)
                                        {
                                            police.Taksit.First().Tutar += police.BrutPrim - police.Taksit.Sum(x => x.Tutar);
                                        }

                                        // The record is marked with isPolice false and with the
                                        // run's isDisAcente flag, then added to joz. Because
                                        // police is reused across datasets, adding it for more
                                        // than one dataset adds the same object more than once.
                                        police.isPolice = false;
                                        police.DisAcente = isDisAcente;
                                        joz.Add(police);
                                        IsTransfer += 1;
                                        barDurum.Durum += 1;
                                    }
                                }
                                catch
                                {
                                    // A mapping failure still counts as progress, so the progress
                                    // bar keeps moving.
                                    IsHatali += 1;
                                    barDurum.Durum += 1;
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // A failed detail call or parse for one policy writes Durum.Log(5)
                            // with the dz.ctf(-1751787449) text, and the loop continues with the
                            // next summary item.
                            log = Durum.Log(5);
                            barDurum.Durum += 1;
                            LogEkle(log, dz.ctf(-1751787449));
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Failure of the list call or of its parsing, or any exception that escapes the
                // per-policy handler, lands here. It writes the same log entry once and ends the
                // run.
                log = Durum.Log(5);
                barDurum.Durum += 1;
                LogEkle(log, dz.ctf(-1751787449));
            }
        }
    }
}
