/*
 * Reads Groupama policy XML, either from the file path in Dosya or from the given string, and
 * turns each sgl_police element into a PoliceSurrogate with its parties, vehicle parameters and
 * installments. A deferred LINQ query first projects the raw element text. The loop then filters
 * each record against the kontrol list, rebuilds dates, fixes the sign and currency of the
 * amounts, resolves endorsement and branch codes, and appends the result to the shared ked list.
 * The counters IsOkunan, IsTransfer, IsKayitli and IsHatali and the progress value barDurum.Durum
 * change as records are read, transferred, skipped or rejected, and a failure inside one record's
 * processing does not stop the next.
 */
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Drawing.Imaging;
using System.Linq;
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Collections.Generic;
using System.Xml.Linq;
using BeltaVik;
using Renci.SshNet;
using Newtonsoft.Json;
using System.ServiceModel;
using System.Net.Mail;
using HtmlAgilityPack;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO.Compression;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    public partial class tGroupama
    {
        /* Xml Versiyon */
        public List<PoliceSurrogate> xmlOku(string xml = "")
        {
            // A non-empty Dosya takes priority and the xml argument is then ignored. If both are
            // empty, XDocument.Parse receives an empty string and throws, and no try block
            // surrounds it.
            XDocument xdoc;
            if (Dosya != string.Empty)
            {
                xdoc = XDocument.Load(Dosya);
            }
            else
            {
                xdoc = XDocument.Parse(xml);
            }
            // The query is deferred and builds anonymous objects. Its inner collections are lazy
            // sub-queries as well, so every element lookup and number conversion runs only when
            // the query is enumerated, and it runs again on each enumeration.
            var policeNolar =
                from root in xdoc.Descendants(".sgl_police".Substring(1))
                select new
                {
                    // Each name literal loses its first character through Substring(1) before the
                    // lookup. The amount fields swap '.' for ',' and then parse with the current
                    // culture. Under a comma-decimal culture, "1234.56" becomes "1234,56" and
                    // reads as 1234.56. Kur is parsed the same way, but as a float.
                    PoliceNo = root.Element(".POLICE_NO".Substring(1)).j().Trim(),
                    ZeyilNo = root.Element(".ZEYIL_NO".Substring(1)).j().Trim(),
                    YenilemeNo = root.Element(".YENILEME_NO".Substring(1)).j().Trim(),
                    AcenteNo = root.Element(".ACENTE_KODU".Substring(1)).j().Trim(),
                    UrunKodu = root.Element(".URUN_KODU".Substring(1)).j().Trim(),
                    ZeyilKodu = root.Element(".ZEYIL_KODU".Substring(1)).j().Trim(),
                    ZeyilAciklamasi = root.Element(".ZEYIL_ACIKLAMASI".Substring(1)).j().Trim(),
                    TanzimTarihi = root.Element(".TANZIM_TARIHI".Substring(1)).j().Trim(),
                    BaslangicTarihi = root.Element(".BASLANGIC_TARIHI".Substring(1)).j().Trim(),
                    BitisTarihi = root.Element(".BITIS_TARIHI".Substring(1)).j().Trim(),
                    NetPrim = Convert.ToDecimal(root.Element(".TL_NETPRIM".Substring(1)).j().Trim().Replace(".", ",")),
                    BrutPrim = Convert.ToDecimal(root.Element(".TL_BRUTPRIM".Substring(1)).j().Trim().Replace(".", ",")),
                    Komisyon = Convert.ToDecimal(root.Element(".TL_KOMISYON".Substring(1)).j().Trim().Replace(".", ",")),
                    GiderVergisi = Convert.ToDecimal(root.Element(".TL_GIDER_VERGISI".Substring(1)).j().Trim().Replace(".", ",")),
                    DURUM = root.Element(".DURUM".Substring(1)).j().Trim(),
                    Kur = Convert.ToSingle(root.Element(".KUR".Substring(1)).j().Trim().Replace(".", ",")),
                    DovizTipi = root.Element(".DOVIZ_TIPI".Substring(1)).j().Trim(),

                    Sigortalilar =
                       from child in root.Elements(".sgl_sigorta_ettiren".Substring(1))
                       select new
                       {
                           // The Sigortalilar entries are read from sgl_sigorta_ettiren elements.
                           // Each element yields name, address, province, district, surname, TC
                           // number and tax number.
                           SigortaliAdi = child.Element(".ADSOYAD".Substring(1)).j().Trim(),
                           SigortaliAdres = child.Element(".ADRES".Substring(1)).j().Trim(),
                           SigortaliIlAdi = child.Element(".IL".Substring(1)).j().Trim(),
                           SigortaliIlceAdi = child.Element(".ILCE".Substring(1)).j().Trim(),
                           SigortaliSoyadi = child.Element(".SOYAD".Substring(1)).j().Trim(),
                           SigortaliTCNo = child.Element(".TCKIMLIKNO".Substring(1)).j().Trim(),
                           SigortaliVergiNo = child.Element(".VERGINO".Substring(1)).j().Trim(),
                       },

                    SigortaEttirenler =
                       from child in root.Elements(".sgl_sigorta_eden1".Substring(1))
                       select new
                       {
                           // The SigortaEttirenler entries have the same shape but come from
                           // sgl_sigorta_eden1 elements.
                           SigortaliAdi = child.Element(".ADSOYAD".Substring(1)).j().Trim(),
                           SigortaliAdres = child.Element(".ADRES".Substring(1)).j().Trim(),
                           SigortaliIlAdi = child.Element(".IL".Substring(1)).j().Trim(),
                           SigortaliIlceAdi = child.Element(".ILCE".Substring(1)).j().Trim(),
                           SigortaliSoyadi = child.Element(".SOYAD".Substring(1)).j().Trim(),
                           SigortaliTCNo = child.Element(".TCKIMLIKNO".Substring(1)).j().Trim(),
                           SigortaliVergiNo = child.Element(".VERGINO".Substring(1)).j().Trim(),
                       },

                    Taksitlerr =
                       from child in root.Elements(".SGL_TAKSIT_LISTE1".Substring(1))
                       select new
                       {
                           // Installments sit two levels deep, under SGL_TAKSIT_LISTE1 and then
                           // SGL_TAKSIT. The amount is parsed to decimal here, while TARIH3 stays
                           // as text and is converted in the loop.
                           Taksitler = from child2 in child.Elements(".SGL_TAKSIT".Substring(1))
                                       select new { Tutar = Convert.ToDecimal(child2.Element(".TL_TAKSIT_TUTAR".Substring(1)).j().Trim().Replace(".", ",")), Tarih = child2.Element(".TARIH3".Substring(1)).j().Trim() }
                       },

                    AracBilgileri =
                         from child in root.Elements(".SGL_POLICEPARAMETRE".Substring(1))
                         select new
                         {
                             // Vehicle data arrives as description/value pairs. The
                             // PARAMETRE_DEGER text is stored under the name PARAMETRE_KODU, and
                             // the loop matches fields on the description.
                             Parametreler = from child2 in child.Elements(".PARAMETRELER".Substring(1))
                                            select new { PARAMETRE_ACIKLAMA = child2.Element(".PARAMETRE_ACIKLAMA".Substring(1)).j().Trim(), PARAMETRE_KODU = child2.Element(".PARAMETRE_DEGER".Substring(1)).j().Trim() }
                         },
                };
            // Count() enumerates the whole projection. A malformed amount in any record therefore
            // throws here, outside the per-record try blocks, and ends the method before any
            // record is processed.
            IsOkunan += policeNolar.Count();
            // The progress value advances once for the file, then again for each record below.
            barDurum.Durum++;
            foreach (var i in policeNolar)
            {
                try
                {
                    // A record counts as existing when kontrol has a GROUPAMA entry with the same
                    // policy, endorsement and renewal numbers. Comparing that flag with isKosullu
                    // selects which records go on. When isKosullu is false, only records absent
                    // from kontrol are converted. When it is true, only records already present
                    // are converted. All others are counted in IsKayitli.
                    if (((from c in kontrol where c.SirketAdi == "GROUPAMA" & c.PoliceNo == i.PoliceNo & c.ZeyilNo == i.ZeyilNo & c.YenilemeNo == i.YenilemeNo select c).Count()) > 0 == isKosullu)
                    {
                        PoliceSurrogate police = new PoliceSurrogate();
                        // Each date text is read by character position as year (0–3), month (5–6)
                        // and day (8–9), rebuilt as day.month.year and parsed with the current
                        // culture. For example, "YYYY-MM-DD" becomes "DD.MM.YYYY". A string
                        // shorter than 10 characters throws, and the record then counts as failed.
                        police.TanzimTarihi = DateTime.Parse(i.TanzimTarihi.Substring(8, 2) + "." + i.TanzimTarihi.Substring(5, 2) + "." + i.TanzimTarihi.Substring(0, 4));
                        police.BaslangicTarihi = DateTime.Parse(i.BaslangicTarihi.Substring(8, 2) + "." + i.BaslangicTarihi.Substring(5, 2) + "." + i.BaslangicTarihi.Substring(0, 4));
                        police.BitisTarihi = DateTime.Parse(i.BitisTarihi.Substring(8, 2) + "." + i.BitisTarihi.Substring(5, 2) + "." + i.BitisTarihi.Substring(0, 4));
                        police.UrunKodu = i.UrunKodu;
                        police.PoliceNo = i.PoliceNo;
                        police.ZeyilNo = i.ZeyilNo;
                        police.YenilemeNo = i.YenilemeNo;
                        police.ZeyilKodu = i.ZeyilKodu;
                        police.SirketAdi = "GROUPAMA";
                        police.SirketKodu = "1";
                        // Only the exact text "Aktif" marks the policy as active. Every other
                        // DURUM value counts as inactive and has its amounts negated below.
                        police.isAktif = i.DURUM == @"Aktif";
                        police.DKomisyon = 0;
                        police.SirketID = SirketSifre;
                        police.AcenteNo = i.AcenteNo;
                        // The month and year both come from the issue date, not from the start
                        // date.
                        police.Ay = police.TanzimTarihi.Month;
                        police.Yil = police.TanzimTarihi.Year;
                        police.SanalPos = SanalPos;
                        police.Plaka = string.Empty;
                        // Each description is tested against every substring with case-sensitive
                        // Contains, so one description can set several fields. When several
                        // parameters match the same key, the last one read wins.
                        foreach (var t in i.AracBilgileri)
                        {
                            foreach (var o in t.Parametreler)
                            {
                                if (o.PARAMETRE_ACIKLAMA.Contains("REGISTRATION_NO"))
                                {
                                    police.Plaka = o.PARAMETRE_KODU;
                                }
                                if (o.PARAMETRE_ACIKLAMA.Contains("AUTO_BRAND"))
                                {
                                    police.AracMarkasi = o.PARAMETRE_KODU;
                                }
                                if (o.PARAMETRE_ACIKLAMA.Contains("AUTO_TYPE"))
                                {
                                    police.AracMarkaTipi = o.PARAMETRE_KODU;
                                }
                                if (o.PARAMETRE_ACIKLAMA.Contains("EngineNo"))
                                {
                                    police.AracMotorNo = o.PARAMETRE_KODU;
                                }
                                if (o.PARAMETRE_ACIKLAMA.Contains("SaseNo"))
                                {
                                    police.AracSasiNo = o.PARAMETRE_KODU;
                                }
                                if (o.PARAMETRE_ACIKLAMA.Contains("ÇIKIŞ_BELGESİ_NO"))
                                {
                                    police.AracTrafikCikis = o.PARAMETRE_KODU;
                                }
                                if (o.PARAMETRE_ACIKLAMA.Contains("REGISTRATION_DATE"))
                                {
                                    police.TrafikTescilTarihi = o.PARAMETRE_KODU;
                                }
                                if (o.PARAMETRE_ACIKLAMA.Contains("MESLEKSIZ_H"))
                                {
                                    police.AracKullanimTarzi = o.PARAMETRE_KODU;
                                }
                                if (o.PARAMETRE_ACIKLAMA.Contains("REGISTRATION_TYPE"))
                                {
                                    police.tescilKod = o.PARAMETRE_KODU;
                                }
                                if (o.PARAMETRE_ACIKLAMA.Contains("SERI_NO"))
                                {
                                    police.tescilNo = o.PARAMETRE_KODU;
                                }
                                if (o.PARAMETRE_ACIKLAMA.Contains("ONCEKI_ACENTE_KODU"))
                                {
                                    police.OncekiAcenteKodu = o.PARAMETRE_KODU;
                                }
                                if (o.PARAMETRE_ACIKLAMA.Contains("ONCEKI_POLICE_NO"))
                                {
                                    police.OncekiPoliceNo = o.PARAMETRE_KODU;
                                }
                                if (o.PARAMETRE_ACIKLAMA.Contains("ONCEKI_YENILEME_NO"))
                                {
                                    police.OncekiYenilemeNo = o.PARAMETRE_KODU;
                                }
                            }
                        }
                        // The plate is normalised only when a REGISTRATION_NO parameter set it.
                        if (police.Plaka != string.Empty)
                        {
                            try
                            {
                                string plaka = string.Empty;
                                // Only the first two characters are inspected, and their digits
                                // are collected into plaka. For example, "6ABC12" yields "6", so a
                                // "0" is prepended to give "06ABC12". A plate shorter than two
                                // characters makes Substring throw, the empty catch absorbs it,
                                // and the plate stays unchanged.
                                var il = police.Plaka.Substring(0, 2);
                                for (int plakin = 0; plakin < il.Length; plakin++)
                                {
                                    var sayi = il[plakin];
                                    if (Char.IsDigit(sayi))
                                    {
                                        plaka += sayi.ToString();
                                    }
                                }
                                if (plaka.Length == 1)
                                {
                                    police.Plaka = "0" + police.Plaka;
                                }
                                else if (plaka.Length == 3)
                                {
                                    police.Plaka = police.Plaka.Substring(1, police.Plaka.Length - 1);
                                }
                            }
                            catch
                            {
                            }
                        }
                        // Inactive policies are stored with all four amounts negated. For example,
                        // a net premium of 150 becomes -150.
                        if (police.isAktif)
                        {
                            police.NetPrim = i.NetPrim;
                            police.BrutPrim = i.BrutPrim;
                            police.Komisyon = i.Komisyon;
                            police.GiderVergisi = i.GiderVergisi;
                        }
                        else
                        {
                            police.NetPrim = i.NetPrim * -1;
                            police.BrutPrim = i.BrutPrim * -1;
                            police.Komisyon = i.Komisyon * -1;
                            police.GiderVergisi = i.GiderVergisi * -1;
                        }
                        // Active endorsements (ZeyilNo other than "0") with codes B20, B21, B22,
                        // B24 or B27 are also forced negative, but only while the net premium is
                        // still positive, so amounts that are already negative are left alone.
                        if (police.isAktif == true && police.ZeyilNo != "0")
                        {
                            if (police.ZeyilKodu == "B20" || police.ZeyilKodu == "B24" || police.ZeyilKodu == "B27" || police.ZeyilKodu == "B21" || police.ZeyilKodu == "B22")
                            {
                                if (police.NetPrim > 0)
                                {
                                    police.NetPrim = i.NetPrim * -1;
                                    police.BrutPrim = i.BrutPrim * -1;
                                    police.Komisyon = i.Komisyon * -1;
                                    police.GiderVergisi = i.GiderVergisi * -1;
                                }
                            }
                        }
                        // TL amounts and product 425 are treated as local currency: the code
                        // becomes "YT" and the rate is fixed at 1, whatever the XML rate says.
                        if (i.DovizTipi == "TL" || police.UrunKodu == "425")
                        {
                            police.DovizTipi = "YT";
                            police.Kur = 1;
                        }
                        else
                        {
                            police.DovizTipi = i.DovizTipi;
                            police.Kur = (float)i.Kur;
                        }
                        try
                        {
                            // A zero rate is replaced by 1. Dividing a float by zero gives
                            // infinity, and Convert.ToDecimal would then throw.
                            if (police.Kur == 0) { police.Kur = 1; }
                            if (police.DovizTipi == @"YT")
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
                                // For foreign currency, the parsed amounts are kept as the TL
                                // values, and the unsuffixed fields are recomputed in the foreign
                                // currency.
                                police.NetPrimTL = police.NetPrim;
                                police.BrutPrimTL = police.BrutPrim;
                                police.KomisyonTL = police.Komisyon;
                                police.GiderVergisiTL = police.GiderVergisi;
                                police.YSVTL = police.YSV;
                                police.TrafikGelistirmeFonuTL = police.TrafikGelistirmeFonu;
                                police.GuvenceHesapPayi = police.GuvenceHesapPayi;
                                // Each foreign amount is the TL amount divided by the rate through
                                // float, rounded to two places. For example, a TL net premium of
                                // 1000 at rate 20 gives 50.00. YSV and the other fund fields are
                                // not filled in this method, so their divisions use whatever the
                                // object already holds.
                                police.NetPrim = Math.Round(Convert.ToDecimal((float)police.NetPrimTL / police.Kur), 2);
                                police.BrutPrim = Math.Round(Convert.ToDecimal((float)police.BrutPrimTL / police.Kur), 2);
                                police.Komisyon = Math.Round(Convert.ToDecimal((float)police.KomisyonTL / police.Kur), 2);
                                police.GiderVergisi = Math.Round(Convert.ToDecimal((float)police.GiderVergisiTL / police.Kur), 2);
                                police.YSV = Math.Round(Convert.ToDecimal((float)police.YSVTL / police.Kur), 2);
                                police.TrafikGelistirmeFonu = Math.Round(Convert.ToDecimal((float)police.TrafikGelistirmeFonuTL / police.Kur), 2);
                                police.GuvenceHesapPayi = Math.Round(Convert.ToDecimal((float)police.GuvenceHesapPayiTL / police.Kur), 2);
                            }
                        }
                        catch
                        {
                        }
                        // Each insured entry overwrites the previous one, so only the last
                        // sgl_sigorta_ettiren element survives on the policy.
                        foreach (var sigortali in i.Sigortalilar)
                        {
                            police.SigortaliAdi = sigortali.SigortaliAdi;
                            police.SigortaliAdres = sigortali.SigortaliAdres;
                            police.SigortaliIlAdi = sigortali.SigortaliIlAdi;
                            police.SigortaliIlceAdi = sigortali.SigortaliIlceAdi;
                            police.SigortaliSoyadi = sigortali.SigortaliSoyadi;
                            if (!string.IsNullOrEmpty(sigortali.SigortaliTCNo))
                            {
                                police.TCVergiNo = sigortali.SigortaliTCNo;
                                // A non-empty TC number is used as the identity number and marks
                                // isTC only when it is exactly 11 characters long. An empty one
                                // falls back to the tax number with isTC false.
                                police.isTC = sigortali.SigortaliTCNo.Length == 11;
                            }
                            else
                            {
                                police.TCVergiNo = sigortali.SigortaliVergiNo;
                                police.isTC = false;
                            }
                        }
                        // As with the insured, the last policyholder element read wins.
                        foreach (var sigorta_ettiren in i.SigortaEttirenler)
                        {
                            police.SigortaEttirenAdi = sigorta_ettiren.SigortaliAdi;
                            police.SigortaEttirenAdresi = sigorta_ettiren.SigortaliAdres;
                            police.SigortaEttirenIlAdi = sigorta_ettiren.SigortaliIlAdi;
                            police.SigortaEttirenIlceAdi = sigorta_ettiren.SigortaliIlceAdi;
                            police.SigortaEttirenSoyadi = sigorta_ettiren.SigortaliSoyadi;
                            if (sigorta_ettiren.SigortaliTCNo != null)
                            {
                                police.SigortaEttirenTCVergi = sigorta_ettiren.SigortaliTCNo;
                                police.SigortaEttirenisTC = sigorta_ettiren.SigortaliTCNo.Length == 11;
                            }
                            else
                            {
                                police.SigortaEttirenTCVergi = sigorta_ettiren.SigortaliVergiNo;
                                police.SigortaEttirenisTC = false;
                            }
                        }
                        // Installment numbers run from 1 across every list in order. Two lists
                        // holding 2 and 3 entries therefore produce numbers 1 to 5.
                        police.Taksit = new List<TaksitlerSurregate> { };
                        int nox = 1;
                        foreach (var res in i.Taksitlerr)
                        {
                            foreach (var kk in res.Taksitler)
                            {
                                TaksitlerSurregate taksit = new TaksitlerSurregate();
                                taksit.TaksitNo = nox;
                                // The installment date uses the same positional rebuild as the
                                // policy dates.
                                taksit.Tarih = Convert.ToDateTime(kk.Tarih.Substring(8, 2) + @"." + kk.Tarih.Substring(5, 2) + @"." + kk.Tarih.Substring(0, 4));
                                taksit.Tutar = kk.Tutar;
                                // Installments follow the gross premium's sign. A positive 200 on
                                // a policy with a negative gross premium is stored as -200.
                                if (police.BrutPrim < 0 & taksit.Tutar > 0) { taksit.Tutar = taksit.Tutar * -1; }
                                taksit.OdenenTutar = 0;
                                taksit.AlinanTutar = 0;
                                taksit.SanalPos = police.SanalPos;
                                taksit.isPolice = false;
                                taksit.isSirket = true;
                                police.Taksit.Add(taksit);
                                nox++;
                            }
                        }
                        try
                        {
                            // A null or empty endorsement code becomes "0", and that value skips
                            // the lookup. Any other code is mapped through ZeyilTipi.Zeyil under
                            // company code "1", with "A30" used when the first result is null. A
                            // lookup failure leaves the raw code in place.
                            if (police.ZeyilKodu == null | police.ZeyilKodu == @"") { police.ZeyilKodu = "0"; }
                            if (police.ZeyilKodu != "0")
                            {
                                var zeyil = ZeyilTipi.Zeyil(police.ZeyilKodu, police.SirketKodu);
                                police.ZeyilKodu = zeyil[0] == null ? "A30" : zeyil[0].ToString();
                            }
                        }
                        catch
                        {
                        }
                        try
                        {
                            // The branch is found by company code "1" and product code. When
                            // nothing matches, only BransNo is set, to 19, and Brans stays empty.
                            var Brans = Branslar.branslar.Find(c => c.SirketKodu == "1" & c.UrunKodu == police.UrunKodu);
                            if (Brans != null)
                            {
                                police.Brans = Brans.BransAdi;
                                police.BransNo = Brans.BransNo;
                            }
                            else
                            {
                                police.BransNo = 19;
                            }
                        }
                        catch
                        {
                        }
                        police.isPolice = false;
                        // The display title joins first name and surname with a space, so two
                        // empty names give " ".
                        police.SigortaliUnvan = police.SigortaliAdi + " " + police.SigortaliSoyadi;
                        police.DisAcente = isDisAcente;
                        // Records are appended to the ked field rather than to a new list. This
                        // method never clears it, so successive calls accumulate results.
                        ked.Add(police);
                        IsTransfer++;
                        // A transferred record advances the progress value twice, here and again
                        // after the if/else.
                        barDurum.Durum++;
                    }
                    else
                    {
                        // A record skipped by the kontrol filter counts as already registered and
                        // advances the progress value once, below.
                        IsKayitli++;
                    }
                    barDurum.Durum++;
                }
                catch
                {
                    // Any exception in the record's conversion drops that record without adding it
                    // to ked, counts it as failed and advances the progress value once.
                    IsHatali++;
                    barDurum.Durum++;
                }
            }
            // The returned list is the shared ked list, so it includes records from any earlier
            // calls.
            return ked;
        }
    }
}
