/*
 * Reads a policy export in XML, from raw XML text or a path, and turns each policy line into a
 * ServicePolice.PoliceSurrogate that it appends to the shared havuz list. grt parses the document
 * once into a lazy LINQ to XML projection. A first pass counts the lines into IsOkunan; a second
 * pass filters each line against kontrol and maps it. The filter compares branch code, policy
 * number and derived endorsement number, and isKosullu decides whether unmatched or matched lines
 * are kept. IsTransfer, IsKayitli and IsHatali count outcomes, and barDurum.Durum advances as
 * lines are handled; a line that throws is counted as failed and the loop continues.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Xml.Linq;
using System.ServiceModel;
using BeltaVik;

namespace TransferLibrary
{
    public partial class tAllianz
    {
        /// <summary>
        /// When c, after trimming leading whitespace, starts with "&lt;", it is parsed as XML text;
        /// otherwise XDocument.Load treats it as a path or URI. A parse or load error is thrown
        /// here, before any counter changes, because it happens outside the per-line try.
        /// </summary>
        void grt(string c)
        {
         
                // Only the document parse and the root Descendants call run at this point. Every
                // nested sequence below is deferred, so it is rebuilt from the element tree each
                // time it is enumerated. For example, Sigortalilar is walked twice for DSK lines,
                // and each pass creates new anonymous objects.
                var pdf =
          from c1 in (c.TrimStart().StartsWith("<") ? XDocument.Parse(c) : XDocument.Load(c)).Descendants("TrafikKaraceriBrans")
          select new
          {
              // Block children are matched by LocalName, so a namespaced PoliceSatirlari still
              // matches. The other lookups use unqualified names and find only elements without a
              // namespace.
              PoliceSatirlari =
              from ps in (from p in c1.Elements() select p)
              where ps.Name.LocalName == "PoliceSatirlari"

              select new
              {
                  // Each PoliceSatiri child of a PoliceSatirlari group becomes one record. That
                  // record is the unit the main loop counts, filters and transfers.
                  PoliceSatiri =
              from p2 in ps.Elements()
              where p2.Name.LocalName == "PoliceSatiri"
              select new
              {
                  // Fields read through p2 come from the policy line itself. Fields read through
                  // c1, such as AcenteKonsolide, PoliceTarihi and the Police data, come from the
                  // enclosing block, so every line in one block shares them. A missing element
                  // gives null, except where ?? string.Empty turns it into an empty string.
                  PoliceNo = (string)p2.Descendants("PoliceNo").FirstOrDefault(),
                  Zeyil = (string)p2.Descendants("Zeyil").FirstOrDefault() ?? string.Empty,
                  ZeyilKodu = (string)p2.Descendants("ZeyilKodu").FirstOrDefault(),
                  PoliceYenilemeNo = (string)p2.Descendants("PoliceYenilemeNo").FirstOrDefault(),
                  AcenteKonsolide = (string)c1.Descendants("AcenteKonsolide").FirstOrDefault(),
                  KisaBransKodu = (string)p2.Descendants("KisaBransKodu").FirstOrDefault(),
                  PoliceTarihi = (string)c1.Descendants("PoliceTarihi").FirstOrDefault(),
                  BaslamaTarihi = (string)p2.Descendants("BaslamaTarihi").FirstOrDefault(),
                  SonKontrolTarihi = (string)p2.Descendants("SonKontrolTarihi").FirstOrDefault() ?? string.Empty,

                  PoliceNetPrimYTL = p2.Descendants("BrutPrimYTL").Any() ? (double)p2.Descendants("BrutPrimYTL").First() : (double?)p2.Descendants("PoliceNetPrimYTL").FirstOrDefault() ?? 0,
                  GerNetPrimYTL = (double?)p2.Descendants("GerNetPrimYTL").FirstOrDefault() ?? 0,
                  KomisyonTutariYTL = (double?)p2.Descendants("KomisyonTutariYTL").FirstOrDefault() ?? 0,

                  PoliceNetPrim = p2.Descendants("BrutPrim").Any() ? (double)p2.Descendants("BrutPrim").First() : (double?)p2.Descendants("PoliceNetPrim").FirstOrDefault() ?? 0,
                  GerNetPrim = (double?)p2.Descendants("GerNetPrim").FirstOrDefault() ?? 0,
                  KomisyonTutari = (double?)p2.Descendants("KomisyonTutari").FirstOrDefault() ?? 0,

                  SigortaEttirenAdi = (string)c1.Elements("Police").Elements("Adi").FirstOrDefault(),
                  SigortaliUnvani = (string)c1.Elements("Police").Elements("SigortaliUnvani").FirstOrDefault(),
                  TC = (string)c1.Elements("Police").Elements("TC").FirstOrDefault() ?? string.Empty,
                  VergiNo = (string)c1.Elements("Police").Elements("VergiNo").FirstOrDefault() ?? string.Empty,
                  AdresNo = (string)c1.Elements("Police").Elements("AdresNo").FirstOrDefault(),
                  Adres = (string)c1.Elements("Police").Elements().FirstOrDefault(s => s.Value.IndexOf("/") > -1) ?? string.Empty,
                  AraclarinBulunduguAdres = (string)c1.Descendants("AraclarinBulunduguAdres").FirstOrDefault() ?? string.Empty,

                  EskiPoliceNoFDF = (string)c1.Descendants("ESKIPOLICENOFDF").FirstOrDefault(),
                  EskiPoliceNo = (string)p2.Descendants("OncekiPoliceNo").FirstOrDefault(),

                  ZeyZeyKodu = (string)p2.Descendants("ZeyZeyKodu").FirstOrDefault(),
                  DovizTipi = (string)p2.Descendants("DovizTipi").FirstOrDefault(),
                  DovizKuru = (float?)p2.Descendants("DovizKuru").FirstOrDefault() ?? 0,

                  Sigortalilar = from tcx in c1.Elements("Police").Elements()
                                 select new
                                 {
                                     // One entry is built for every child element of Police, not
                                     // only for nodes that hold insured data. Entries for other
                                     // children simply carry nulls and empty strings.
                                     SigortaliUnvani = (string)tcx.Descendants("SigortaliUnvani").FirstOrDefault(),
                                     Adi = (string)tcx.Descendants("Adi").FirstOrDefault(),
                                     TCKimlikNo = (string)tcx.Element("TCKimlikNo") ?? string.Empty,
                                     VergiNo = (string)tcx.Element("VergiNo") ?? string.Empty,
                                 },
                  Taksitler = from tk in p2.Descendants("Taksitler")
                              select new
                              {
                                  Taksit = from t in tk.Elements()
                                           select new
                                           {
                                               Tarih = (string)t.Element("Tarih"),
                                               Tutar = (double)t.Element("Tutar"),
                                           }
                              },
                  Ucretler = from u in c1.Elements("Police").Elements()
                             where u.Element("Tur") != null
                             select new
                             {
                                 Tur = (string)u.Element("Tur"),
                                 Tutar = (double)u.Element("Tutar"),
                             },
                  Riskler = from str in c1.Elements("Police").Elements()
                            select new
                            {
                                ArackoduAracKullanimi = (string)str.Element("ArackoduAracKullanimi"),
                                Tarife = (string)str.Element("Tarife"),
                                AracModelYili = (string)str.Element("AracModelYili"),
                                MotorNo = (string)str.Element("MotorNo"),
                                SasiNo = (string)str.Element("SasiNo"),
                                AracTescilTarihi = (string)str.Element("AracTescilTarihi"),
                                PlakaNo = (string)str.Element("PlakaNo"),
                                ToplamKat = (string)str.Descendants("ToplamKat").FirstOrDefault(),
                                KullanimSekli = (string)str.Descendants("KullanimSekli").FirstOrDefault(),
                                Ada = (string)str.Descendants("Ada").FirstOrDefault(),
                                Pafta = (string)str.Descendants("Pafta").FirstOrDefault(),
                                Parsel = (string)str.Descendants("Parsel").FirstOrDefault(),
                                SayfaNo = (string)str.Descendants("SayfaNo").FirstOrDefault(),
                                YapiTarzi = (string)str.Descendants("YapiTarzi").FirstOrDefault(),
                                YuzolcumuTipi = (string)str.Descendants("YuzolcumuTipi").FirstOrDefault(),
                                AdresNo = (string)str.Descendants("AdresNo").FirstOrDefault(),
                                RizikoAdresi = (string)str.Descendants("RizikoAdresi").FirstOrDefault() ?? string.Empty,
                            },
              }
              }
          };

            // The first pass only counts policy lines, so IsOkunan holds the total before any
            // mapping starts.
            foreach (var sat1 in pdf)
                foreach (var sat in sat1.PoliceSatirlari)
                    IsOkunan += sat.PoliceSatiri.Count();

            // Advances progress once for the counting pass, before the per-line steps.
            barDurum.Durum++;

            foreach (var sat1 in pdf) foreach (var sat in sat1.PoliceSatirlari)
                    foreach (var policeSatiri in sat.PoliceSatiri)
                    {
                        // Any exception in the body lands in the catch at the end. That catch
                        // counts the line in IsHatali instead of stopping the import.
                        try
                        {
                            // kaynakZeyliNo is the endorsement number used both for matching
                            // against kontrol and as ZeyilNo. For non-DSK lines it is Zeyil minus
                            // one, e.g. "3" gives "2", and an empty Zeyil gives "0". For DSK lines
                            // it is Zeyil as an int when epPolice's text contains the literal
                            // checked here. Otherwise it drops the first four characters and
                            // subtracts one, e.g. "00003" gives "2". A non-numeric value throws
                            // and fails the line.
                            string kaynakZeyliNo = "0";
                            if (policeSatiri.KisaBransKodu == "DSK")
                                if (epPolice.ToString().Contains("allianz"))
                                    kaynakZeyliNo = int.Parse(policeSatiri.Zeyil).ToString();
                                else
                                    kaynakZeyliNo = (int.Parse(policeSatiri.Zeyil.Substring(4)) - 1).ToString();
                            else
                                kaynakZeyliNo = policeSatiri.Zeyil != String.Empty ? (int.Parse(policeSatiri.Zeyil) - 1).ToString() : "0";

                            // A line counts as recorded when kontrol has an entry with the same
                            // branch code, policy number and derived endorsement number.
                            var kayitli = kontrol.Where(w => w.KaynakKod == policeSatiri.KisaBransKodu && w.Police == policeSatiri.PoliceNo && w.KaynakZeyliNo == kaynakZeyliNo).Any();
                            // When isKosullu is false, only lines not yet in kontrol are
                            // transferred; when it is true, only lines already in kontrol are.
                            // Every other line goes to IsKayitli.
                            if ((!kayitli && isKosullu == false) || (kayitli && isKosullu == true))
                            {
                                var surrogate = new ServicePolice.PoliceSurrogate();
                                // Dates arrive as yyyyMMdd and are rebuilt as dd.MM.yyyy before
                                // DateTime.Parse, e.g. "20230415" becomes "15.04.2023". Parsing
                                // therefore depends on the current culture accepting day-first
                                // dotted dates, and a string shorter than eight characters throws.
                                surrogate.TanzimTarihi = DateTime.Parse(policeSatiri.PoliceTarihi.Substring(6, 2) + "." + policeSatiri.PoliceTarihi.Substring(4, 2) + "." + policeSatiri.PoliceTarihi.Substring(0, 4));
                                surrogate.BaslangicTarihi = DateTime.Parse(policeSatiri.BaslamaTarihi.Substring(6, 2) + "." + policeSatiri.BaslamaTarihi.Substring(4, 2) + "." + policeSatiri.BaslamaTarihi.Substring(0, 4));
                                // Without a SonKontrolTarihi, the end date is set equal to the
                                // start date.
                                if (policeSatiri.SonKontrolTarihi == string.Empty)
                                {

                                    surrogate.BitisTarihi = DateTime.Parse(policeSatiri.BaslamaTarihi.Substring(6, 2) + "." + policeSatiri.BaslamaTarihi.Substring(4, 2) + "." + policeSatiri.BaslamaTarihi.Substring(0, 4));
                                }
                                else
                                {

                                    surrogate.BitisTarihi = DateTime.Parse(policeSatiri.SonKontrolTarihi.Substring(6, 2) + "." + policeSatiri.SonKontrolTarihi.Substring(4, 2) + "." + policeSatiri.SonKontrolTarihi.Substring(0, 4));
                                }

                                surrogate.UrunKodu = policeSatiri.KisaBransKodu;

                                surrogate.PoliceNo = policeSatiri.PoliceNo;
                                if (policeSatiri.KisaBransKodu == "DSK")
                                {
                                    // Replace removes every occurrence of that substring anywhere
                                    // in the policy number, not just a leading one.
                                    surrogate.DaskPoliceNo = surrogate.PoliceNo.Replace("71", string.Empty);
                                }
                                if (policeSatiri.Zeyil.IndexOf(DateTime.Now.Year.ToString()) > -1)
                                    surrogate.ZeyilNo = policeSatiri.Zeyil.Replace(DateTime.Now.Year.ToString(), string.Empty);
                                else
                                    surrogate.ZeyilNo = policeSatiri.Zeyil;

                                // The stored endorsement number is kaynakZeyliNo, the same value
                                // used for the kontrol match above.
                                surrogate.ZeyilNo = kaynakZeyliNo;
                                surrogate.YenilemeNo = policeSatiri.PoliceYenilemeNo;
                                surrogate.ZeyilKodu = policeSatiri.ZeyilKodu;
                                surrogate.SirketAdi = "Allianz Sigorta A.Ş";
                                surrogate.SirketKodu = "ALZ";
                                // AcenteNo is the part of AcenteKonsolide before its first "-",
                                // e.g. "1234-5" gives "1234". SirketKullanici keeps the full
                                // string. A null AcenteKonsolide throws and fails the line.
                                surrogate.AcenteNo = policeSatiri.AcenteKonsolide.IndexOf("-") > -1 ? policeSatiri.AcenteKonsolide.Substring(0, policeSatiri.AcenteKonsolide.IndexOf("-")) : policeSatiri.AcenteKonsolide;
                                surrogate.SirketKullanici = policeSatiri.AcenteKonsolide;
                                // TL amounts come from the YTL fields. Net premium uses the
                                // BrutPrimYTL/PoliceNetPrimYTL fallback, and gross premium takes
                                // GerNetPrimYTL.
                                surrogate.NetPrimTL = (decimal)policeSatiri.PoliceNetPrimYTL;
                                surrogate.BrutPrimTL = (decimal)policeSatiri.GerNetPrimYTL;
                                surrogate.KomisyonTL = (decimal)policeSatiri.KomisyonTutariYTL;
                                surrogate.DKomisyon = decimal.Zero;

                                surrogate.NetPrim = (decimal)policeSatiri.PoliceNetPrim;
                                surrogate.BrutPrim = (decimal)policeSatiri.GerNetPrim;
                                surrogate.Komisyon = (decimal)policeSatiri.KomisyonTutari;
                                surrogate.DKomisyon = decimal.Zero;
                                // A currency code of "YT" is stored as "TL"; any other code is
                                // kept as it is.
                                surrogate.DovizTipi = policeSatiri.DovizTipi == "YT" ? "TL" : policeSatiri.DovizTipi;
                                surrogate.Kur = policeSatiri.DovizKuru;
                                surrogate.SirketID = SirketSifre;

                                // Both paths end in break, so only the first Sigortalilar entry is
                                // used. If there is none, SigortaliAdi stays null and the
                                // insurer's identity is copied in further down. SigortaliUnvani is
                                // preferred over Adi, and an 11-character identifier gives kimlik
                                // type 0, any other length gives 1.
                                foreach (var tcx in policeSatiri.Sigortalilar)
                                {
                                    if (tcx.SigortaliUnvani != null)
                                    {
                                        surrogate.SigortaliAdi = tcx.SigortaliUnvani;
                                    }
                                    else
                                    {
                                        surrogate.SigortaliAdi = tcx.Adi;
                                    }
                                    surrogate.isTC = tcx.TCKimlikNo != string.Empty;
                                    surrogate.TCVergiNo = tcx.TCKimlikNo != string.Empty ? tcx.TCKimlikNo : tcx.VergiNo;
                                    surrogate.SKimlikTipi = surrogate.TCVergiNo.Length == 11 ? 0 : 1;
                                    // For a non-TC identifier the name is kept whole as a title
                                    // and not split.
                                    if (surrogate.isTC == false)
                                        break;
                                    // Splits on single spaces. "A B" gives Adi "A" and Soyadi "B".
                                    // "A B C" gives Adi "A B" and Soyadi "C". A single word "A"
                                    // gives Adi "A" and an empty Soyadi, because Math.Max keeps at
                                    // least one word.
                                    var ad = surrogate.SigortaliAdi.Split(' ');
                                    if (ad.Count() == 2)
                                    {
                                        surrogate.SigortaliAdi = ad[0].ToString();
                                        surrogate.SigortaliSoyadi = ad[1].ToString();
                                    }
                                    else
                                    {
                                        surrogate.SigortaliAdi = string.Join(" ", ad, 0, Math.Max(ad.Length - 1, 1));
                                        surrogate.SigortaliSoyadi = ad.Length > 1 ? ad[ad.Length - 1] : string.Empty;
                                    }
                                    break;
                                }

                                surrogate.SigortaliUnvan = surrogate.SigortaliAdi + " " + surrogate.SigortaliSoyadi;

                                // For DSK every Sigortalilar entry becomes a listed insured. An
                                // entry without SigortaliUnvani keeps null Adi and Soyadi, so its
                                // Unvani is a single space. A one-word title throws
                                // IndexOutOfRangeException and the outer catch fails the line;
                                // with four or more words only the first three are used.
                                if (surrogate.UrunKodu == "DSK")
                                {
                                    surrogate.Sigortalilar = new List<ServicePolice.PoliceSigortaliSurregate>();
                                    foreach (var tcx in policeSatiri.Sigortalilar)
                                    {
                                        var sigortali = new ServicePolice.PoliceSigortaliSurregate();
                                        if (tcx.SigortaliUnvani != null)
                                        {
                                            var ad = tcx.SigortaliUnvani.Split(' ');
                                            if (ad.Count() == 2)
                                            {
                                                sigortali.Adi = ad[0].ToString();
                                                sigortali.Soyadi = ad[1].ToString();
                                            }
                                            else
                                            {
                                                sigortali.Adi = ad[0].ToString() + " " + ad[1].ToString();
                                                sigortali.Soyadi = ad[2].ToString();
                                            }
                                            sigortali.KimlikNo = tcx.TCKimlikNo;
                                        }
                                        sigortali.Unvani = sigortali.Adi + " " + sigortali.Soyadi;
                                        surrogate.Sigortalilar.Add(sigortali);
                                    }
                                }

                                // Fees are matched by their Tur code. Every "Vergiler" amount is
                                // summed, while each other code keeps its last value, and every TL
                                // amount is the fee times DovizKuru. For example, taxes of 10 and
                                // 5 at rate 2 give GiderVergisi 15 and GiderVergisiTL 30. If any
                                // fee throws, the empty catch also skips the tax assignment after
                                // the loop.
                                var giderVergisiTL = decimal.Zero;
                                try
                                {
                                    foreach (var str in policeSatiri.Ucretler)
                                    {
                                        if (str.Tur == "OKT")
                                        {
                                            surrogate.YSV = (decimal)str.Tutar;
                                            surrogate.YSVTL = surrogate.YSV * (decimal)policeSatiri.DovizKuru;
                                        }
                                        else if (str.Tur == "Vergiler")
                                        {
                                            giderVergisiTL += (decimal)str.Tutar;
                                        }
                                        else if (str.Tur == "TFG")
                                        {
                                            surrogate.TrafikGelistirmeFonu = (decimal)str.Tutar;
                                            surrogate.TrafikGelistirmeFonuTL = surrogate.TrafikGelistirmeFonu * (decimal)policeSatiri.DovizKuru;
                                        }
                                        else if (str.Tur == "GHP")
                                        {
                                            surrogate.GuvenceHesapPayi = (decimal)str.Tutar;
                                            surrogate.GuvenceHesapPayiTL = surrogate.GuvenceHesapPayi * (decimal)policeSatiri.DovizKuru;
                                        }
                                    }
                                    surrogate.GiderVergisi = giderVergisiTL;
                                    surrogate.GiderVergisiTL = giderVergisiTL * (decimal)policeSatiri.DovizKuru;
                                }
                                catch { }
                                surrogate.SirketID = SirketSifre;
                                // Virtual POS is on when the line's ZeyZeyKodu is "OKT" or the
                                // instance-wide SanalPos flag is set. TahsilatSekli mirrors it as
                                // 1 or 0.
                                surrogate.SanalPos = policeSatiri.ZeyZeyKodu == "OKT" || SanalPos == true;


                                surrogate.TahsilatSekli = surrogate.SanalPos == true ? 1 : 0;

                                surrogate.Plaka = string.Empty;
                                // Every Police child is tried in turn. A child without PlakaNo
                                // throws at the Replace before changing anything, and the empty
                                // catch skips its vehicle fields. The values from the last child
                                // that has vehicle data are the ones kept.
                                foreach (var str in policeSatiri.Riskler)
                                {
                                    try
                                    {
                                        surrogate.Plaka = str.PlakaNo.Replace(" ", string.Empty);

                                        // Vehicle code and tariff are each left-padded with one
                                        // zero when shorter than three characters; the int 0
                                        // concatenates as "0". For example, code "5" and tariff
                                        // "12" give "05" + "012" = "05012".
                                        if (str.ArackoduAracKullanimi.Length == 1)
                                            surrogate.AracKodu = "0" + str.ArackoduAracKullanimi;
                                        else if (str.ArackoduAracKullanimi.Length == 2)
                                            surrogate.AracKodu = 0 + str.ArackoduAracKullanimi;
                                        else
                                            surrogate.AracKodu = str.ArackoduAracKullanimi;


                                        if (str.Tarife.Length == 1)
                                            surrogate.AracKodu += "0" + str.Tarife;
                                        else if (str.Tarife.Length == 2)
                                            surrogate.AracKodu += 0 + str.Tarife;
                                        else
                                            surrogate.AracKodu += str.Tarife;


                                        surrogate.AracModelYili = str.AracModelYili;
                                        surrogate.AracMotorNo = str.MotorNo;
                                        surrogate.AracSasiNo = str.SasiNo;
                                        // kullanimTipi receives the raw, unpadded vehicle code.
                                        surrogate.AracKullanimTarzi = kullanimTipi(str.ArackoduAracKullanimi);
                                        surrogate.AracTrafikCikis = str.AracTescilTarihi;
                                        surrogate.AracMarkasi = string.Empty;
                                        surrogate.AracMarkaTipi = string.Empty;
                                    }
                                    catch { }
                                    // Property fields sit in a separate try. A child whose
                                    // YuzolcumuTipi is missing or not an integer throws at
                                    // int.Parse, which skips the rest of this block for that
                                    // child.
                                    try
                                    {
                                        surrogate.YuzOlcumu = int.Parse(str.YuzolcumuTipi);
                                        surrogate.YapiTarzi = str.YapiTarzi;
                                        surrogate.ToplatKat = str.ToplamKat;
                                        surrogate.KKullanimSekli = str.KullanimSekli;
                                        surrogate.Pafta = str.Pafta;
                                        surrogate.SigortaEttirenAdresNo = str.AdresNo;
                                        surrogate.SayfaNo = str.SayfaNo;
                                        surrogate.Parsel = str.Parsel;
                                        surrogate.Ada = str.Ada;
                                        surrogate.YapiTarzi = str.YapiTarzi;
                                        surrogate.RizikoAdres = str.RizikoAdresi;
                                    }
                                    catch { }
                                }
                                // Counts digits among the plate's first two characters and adds a
                                // leading zero when there is only one. For example, "6AB123" gives
                                // "06AB123". A plate with two leading digits, or none, is left as
                                // it is, and a plate shorter than two characters throws into the
                                // empty catch.
                                if (surrogate.Plaka != string.Empty)
                                {
                                    try
                                    {
                                        string numara = string.Empty;
                                        string ilPlaka = surrogate.Plaka.Substring(0, 2);
                                        foreach (char harf in ilPlaka)
                                        {
                                            if (char.IsDigit(harf))
                                                numara += harf;
                                        }
                                        if (numara.Length == 1)
                                            surrogate.Plaka = "0" + surrogate.Plaka;
                                        else if (numara.Length == 3)
                                            surrogate.Plaka = surrogate.Plaka.Substring(1);
                                    }
                                    catch { }
                                }
                                surrogate.tescilKod = string.Empty;
                                surrogate.tescilNo = string.Empty;
                                surrogate.KayitTarihi = surrogate.TanzimTarihi;
                                // The insurer name comes from Police/Adi, or otherwise from
                                // SigortaliUnvani. It is split into first name and surname only
                                // when the first insured had a TC identifier. Two words split as
                                // "A"/"B" and three as "A B"/"C". A single word throws and fails
                                // the line.
                                if (policeSatiri.SigortaEttirenAdi != null)
                                {
                                    surrogate.SigortaEttirenAdi = policeSatiri.SigortaEttirenAdi;
                                    if (surrogate.isTC == true)
                                    {
                                        var ad = surrogate.SigortaEttirenAdi.Split(' ');
                                        if (ad.Count() == 2)
                                        {
                                            surrogate.SigortaEttirenAdi = ad[0].ToString();
                                            surrogate.SigortaEttirenSoyadi = ad[1].ToString();
                                        }
                                        else
                                        {
                                            surrogate.SigortaEttirenAdi = ad[0].ToString() + " " + ad[1].ToString();
                                            surrogate.SigortaEttirenSoyadi = ad[2].ToString();
                                        }
                                    }

                                }
                                else if (policeSatiri.SigortaliUnvani != null)
                                {
                                    surrogate.SigortaEttirenAdi = policeSatiri.SigortaliUnvani;
                                    if (surrogate.isTC == true)
                                    {
                                        var ad = surrogate.SigortaEttirenAdi.Split(' ');
                                        if (ad.Count() == 2)
                                        {
                                            surrogate.SigortaEttirenAdi = ad[0].ToString();
                                            surrogate.SigortaEttirenSoyadi = ad[1].ToString();
                                        }
                                        else
                                        {
                                            surrogate.SigortaEttirenAdi = ad[0].ToString() + " " + ad[1].ToString();
                                            surrogate.SigortaEttirenSoyadi = ad[2].ToString();
                                        }
                                    }
                                }

                                // TC and VergiNo default to empty strings, so the identifier is
                                // never null. It uses TC when present, otherwise VergiNo, and its
                                // length picks kimlik type 0 for 11 characters, 1 otherwise.
                                surrogate.SigortaEttirenTCVergi = policeSatiri.TC != string.Empty ? policeSatiri.TC : policeSatiri.VergiNo;
                                surrogate.SigortaEttirenAdresNo = policeSatiri.AdresNo;
                                surrogate.SigortaEttirenisTC = policeSatiri.TC != string.Empty;
                                surrogate.SEKimlikTipi = surrogate.SigortaEttirenTCVergi.Length == 11 ? 0 : 1;


                                // Expects comma-separated parts with the province name and code in
                                // the second part. For example, "X, CITY 12/345, TOWN, STREET 1"
                                // gives IlAdi "CITY", IlKodu "12", IlceAdi "TOWN", IlceKodu
                                // "12/345" and Adresi "STREET 1". If a part is missing, the catch
                                // stores the raw text as the address, and any province fields
                                // already set stay as they are.
                                if (policeSatiri.Adres.IndexOf("/") > -1)
                                {
                                    try
                                    {
                                        var kod = policeSatiri.Adres.Trim().Split(',');
                                        var il = kod[1].Trim().Split(' ');
                                        surrogate.SigortaEttirenIlAdi = il[0].ToUpper();
                                        surrogate.SigortaEttirenIlKodu = il[1].Substring(0, 2);
                                        surrogate.SigortaEttirenIlceAdi = kod[2].Trim().ToUpper();
                                        surrogate.SigortaEttirenIlceKodu = il[1];
                                        surrogate.SigortaEttirenAdresi = kod[3].Trim();
                                    }
                                    catch
                                    {
                                        surrogate.SigortaEttirenAdresi = policeSatiri.Adres;
                                    }
                                }
                                else
                                {
                                    surrogate.SigortaEttirenAdresi = policeSatiri.Adres;
                                }

                                // The insured's address fields are copied from the insurer's
                                // parsed address.
                                surrogate.SigortaliAdres = surrogate.SigortaEttirenAdresi;
                                surrogate.SigortaliIlAdi = surrogate.SigortaEttirenIlAdi;
                                surrogate.SigortaliIlKodu = surrogate.SigortaEttirenIlKodu;
                                surrogate.SigortaliIlceAdi = surrogate.SigortaEttirenIlceAdi;
                                surrogate.SigortaliIlceKodu = surrogate.SigortaEttirenIlceKodu;
                                // Only TRM lines with a vehicle location address try to read risk
                                // province and district from its second and third comma parts.
                                // Parse failures are ignored.
                                if (policeSatiri.AraclarinBulunduguAdres != string.Empty && surrogate.UrunKodu == "TRM")
                                {
                                    try
                                    {
                                        var yer = policeSatiri.AraclarinBulunduguAdres.Split(',');
                                        surrogate.RizikoIlce = yer[2].Trim();
                                        var il = yer[1].Trim();
                                        surrogate.RizikoIl = il.Substring(0, il.Length - il.IndexOf(" ")).Trim();
                                        surrogate.RizikoIlce = surrogate.RizikoIlce.ToUpper();
                                        surrogate.RizikoIl = surrogate.RizikoIl.ToUpper();
                                    }
                                    catch
                                    {
                                    }
                                }

                                if (surrogate.RizikoIl == string.Empty)
                                {
                                    surrogate.RizikoIl = surrogate.SigortaliIlAdi;
                                }
                                if (surrogate.RizikoIlce == string.Empty)
                                {
                                    surrogate.RizikoIlce = surrogate.SigortaliIlceAdi;
                                }

                                // Whatever the steps above produced, risk province and district
                                // end up equal to the insured's province and district from the
                                // insurer address parse.
                                surrogate.RizikoIl = surrogate.SigortaliIlAdi;
                                surrogate.RizikoIlce = surrogate.SigortaliIlceAdi;

                                // Period month and year come from the issue date, not the start
                                // date.
                                surrogate.Ay = surrogate.TanzimTarihi.Month;
                                surrogate.Yil = surrogate.TanzimTarihi.Year;
                                // With no insured found in Sigortalilar, the insured's name,
                                // identifier and TC flag are taken from the insurer.
                                if (surrogate.SigortaliAdi == null)
                                {
                                    surrogate.SigortaliAdi = surrogate.SigortaEttirenAdi;
                                    surrogate.SigortaliSoyadi = surrogate.SigortaEttirenSoyadi;
                                    surrogate.TCVergiNo = surrogate.SigortaEttirenTCVergi;
                                    surrogate.isTC = surrogate.SigortaEttirenisTC;
                                }
                                surrogate.SigortaliUnvan = surrogate.SigortaliAdi + " " + surrogate.SigortaliSoyadi;

                                // If the line is not already virtual POS and gpz holds an entry
                                // for the same policy number, endorsement number and product code,
                                // that entry's OdemeTipi decides SanalPos. The two payment type
                                // values are compared as strings.
                                if (!surrogate.SanalPos && gpz.Exists(x => x.PoliceNo == surrogate.PoliceNo && x.ZeyilNo == surrogate.ZeyilNo && x.URunKodu == surrogate.UrunKodu))
                                {
                                    var res = gpz.Find(x => x.PoliceNo == surrogate.PoliceNo && x.ZeyilNo == surrogate.ZeyilNo && x.URunKodu == surrogate.UrunKodu);
                                    surrogate.SanalPos = res.OdemeTipi == "5" | res.OdemeTipi == "6";
                                }

                                // Installments are numbered from 1 across all Taksitler groups of
                                // the line. A date before the issue date, or any date when the
                                // gross premium is negative, is replaced by the issue date plus
                                // (number - 1) months; the third installment, for example, becomes
                                // the issue date plus two months. With a negative gross premium,
                                // positive installment amounts are negated.
                                surrogate.Taksit = new List<ServicePolice.TaksitlerSurregate>();
                                try
                                {
                                    var taksitSayisi = 1;
                                    foreach (var str in policeSatiri.Taksitler)
                                    {
                                        var list = str.Taksit.ToList();
                                        foreach (var str2 in str.Taksit)
                                        {
                                            var taksit = new ServicePolice.TaksitlerSurregate();
                                            taksit.TaksitNo = taksitSayisi;
                                            taksit.Tarih = DateTime.Parse(str2.Tarih.Substring(6, 2) + "." + str2.Tarih.Substring(4, 2) + "." + str2.Tarih.Substring(0, 4));
                                            if (taksit.Tarih < surrogate.TanzimTarihi || surrogate.BrutPrim < decimal.Zero)
                                            {
                                                if (taksitSayisi == 1)
                                                {
                                                    taksit.Tarih = surrogate.TanzimTarihi;
                                                }
                                                else
                                                {
                                                    taksit.Tarih = surrogate.TanzimTarihi.AddMonths(taksitSayisi - 1);
                                                }
                                            }
                                            taksit.Tutar = (decimal)str2.Tutar;
                                            if (surrogate.BrutPrim < 0 & taksit.Tutar > decimal.Zero)
                                                taksit.Tutar *= -1;
                                            taksit.OdenenTutar = decimal.Zero;
                                            taksit.AlinanTutar = decimal.Zero;
                                            taksit.SanalPos = surrogate.SanalPos;
                                            taksit.isPolice = false;
                                            taksit.isSirket = true;
                                            surrogate.Taksit.Add(taksit);
                                            taksitSayisi++;
                                        }
                                    }
                                }
                                catch
                                {
                                    var taksit = new ServicePolice.TaksitlerSurregate();
                                    taksit.TaksitNo = 1;
                                    taksit.Tarih = surrogate.BaslangicTarihi;
                                    taksit.Tutar = surrogate.BrutPrim;
                                    if (surrogate.BrutPrim < 0 & taksit.Tutar > decimal.Zero)
                                        taksit.Tutar *= -1;
                                    taksit.OdenenTutar = decimal.Zero;
                                    taksit.AlinanTutar = decimal.Zero;
                                    taksit.SanalPos = surrogate.SanalPos;
                                    taksit.isPolice = false;
                                    taksit.isSirket = true;
                                    surrogate.Taksit.Add(taksit);
                                }

                                try
                                {
                                    // The branch is looked up by product code and the fixed
                                    // company name. Without a match only BransNo is set, to a
                                    // fixed default. A DSK branch with endorsement "0" gets the
                                    // issue year modulo 1000 as its endorsement, so a year whose
                                    // last three digits are 023 gives "23".
                                    var brans = Branslar.branslar.Find(x => x.KaynakKod == surrogate.UrunKodu && x.SirketAdi == "Allianz Sigorta A.Ş");
                                    if (brans != null)
                                    {
                                        surrogate.Brans = brans.BransAdi;
                                        surrogate.BransNo = brans.BransNo;
                                    }
                                    else
                                    {
                                        surrogate.BransNo = 19;
                                    }
                                    if (surrogate.Brans == "DSK" && surrogate.ZeyilNo == "0")
                                    {
                                        surrogate.ZeyilNo = (surrogate.Yil % 1000).ToString();
                                    }
                                }
                                catch { }
                                // For branch number 2 the DASK policy number is replaced by
                                // ESKIPOLICENOFDF. Otherwise the previous policy number prefers
                                // ESKIPOLICENOFDF and falls back to OncekiPoliceNo.
                                if (surrogate.BransNo == 2)
                                {
                                    surrogate.DaskPoliceNo = policeSatiri.EskiPoliceNoFDF;
                                }
                                else
                                {
                                    surrogate.OncekiPoliceNo = string.IsNullOrEmpty(policeSatiri.EskiPoliceNoFDF) ? policeSatiri.EskiPoliceNo : policeSatiri.EskiPoliceNoFDF;
                                }
                                // A record starts active when its gross premium is zero or
                                // positive; the endorsement lookup below may override this.
                                surrogate.isAktif = surrogate.BrutPrim >= decimal.Zero;

                                try
                                {
                                    // An empty endorsement code is normalised to "0". Any other
                                    // non-null code is mapped through ZeyilTipi.Zeyil. Its first
                                    // element replaces the code, with "KD" used when it is null,
                                    // and its second element, when present, is parsed as the
                                    // active flag. A failure leaves the earlier values in place.
                                    if (surrogate.ZeyilKodu == string.Empty)
                                    {
                                        surrogate.ZeyilKodu = "0";
                                    }
                                    if (surrogate.ZeyilKodu != "0" && surrogate.ZeyilKodu != null)
                                    {
                                        var zeyil = ZeyilTipi.Zeyil(surrogate.ZeyilKodu, "ALZ");
                                        surrogate.ZeyilKodu = zeyil[0] == null ? "KD" : zeyil[0].ToString();
                                        if (zeyil[1] != null)
                                        {
                                            surrogate.isAktif = bool.Parse(zeyil[1].ToString());
                                        }
                                    }
                                }
                                catch { }
                                surrogate.isPolice = false;
                                surrogate.SigortaliUnvan = surrogate.SigortaliAdi + " " + surrogate.SigortaliSoyadi;
                                surrogate.DisAcente = isDisAcente;
                                // Only records reaching this point enter havuz. A transferred line
                                // advances barDurum twice, here and after the branch, while
                                // skipped and failed lines advance it once.
                                havuz.Add(surrogate);
                                IsTransfer++;
                                barDurum.Durum++;
                            }
                            else
                            {
                                // Lines excluded by the kontrol/isKosullu filter are counted here,
                                // whichever direction the filter runs.
                                IsKayitli++;
                            }
                            barDurum.Durum++;
                        }
                        catch { IsHatali++; barDurum.Durum++; continue; }
                    }
        }
    }
}
