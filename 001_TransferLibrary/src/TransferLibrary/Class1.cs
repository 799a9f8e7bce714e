/*
 * Converts a policy export XML file into PoliceSurrogate records and fetches report and claim
 * pages from the insurer's web portal as HTML text. xmlOku turns each PoliceListesi element into
 * anonymous objects and keeps only the policies that pass a check against the kontrol list and the
 * isKosullu flag. For those it fixes the sign of the amounts, the currency, the plate and the
 * address, builds the installments, and appends the result to the shared joz list. Along the way
 * it updates the IsOkunan and IsTransfer counters and barDurum, and it reads SirketAdi,
 * SirketSifre, SanalPos and branslar from the class state. Each of the three portal methods sends
 * one GET request with the cookies from kukiler and the optional proxy settings, then returns the
 * response body as a string.
 */
using ActiveUp.Net.Mail;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using HtmlAgilityPack;
using System.Xml.Linq;
using TransferLibrary.ServicePolice;
using System.Security.Policy;
using Renci.SshNet;
using tbar;
using BeltaVik;
using static TransferLibrary.Branslar;

namespace TransferLibrary
{
    public partial class tDoga
    {
        /// <summary>
        /// Reads one XML file and returns joz, the class-level list, after appending each accepted
        /// policy to it, so entries from earlier calls stay in it. An element read with .Value that
        /// is missing throws NullReferenceException and aborts the whole call. An element read with
        /// a (string) cast simply becomes null.
        /// </summary>
        public List<PoliceSurrogate> xmlOku(String dosya)
        {
            // XDocument.Load runs here, but the Select is lazy. The projection below runs once for
            // Count() and again for the foreach, so the anonymous objects are rebuilt on each
            // pass.
            var policeler = XDocument.Load(dosya).Descendants("PoliceListesi").Select(c =>
                 new
                 {
                     Bilgi = c.Elements("PoliceBilgileri").Select(b =>
                     {
                         // The vehicle, premium and risk-address sections come from the enclosing
                         // PoliceListesi, not from b, so every PoliceBilgileri under one list
                         // shares them. The empty placeholder element lets the casts below return
                         // null instead of throwing when a section is absent.
                         XElement arac = c.Element("AracBilgileri") ?? new XElement("AracBilgileri");
                         XElement prim = c.Element("PrimBilgileri") ?? new XElement("PrimBilgileri");
                         XElement dask = c.Element("RizikoAdresBilgileri") ?? new XElement("RizikoAdresBilgileri");

                         return new
                         {
                             PoliceNo = b.Element("PoliceNumarasi").Value,
                             YenilemeNo = b.Element("YenilemeNo").Value,
                             TanzimTarihi = b.Element("TanzimTarihi").Value,
                             BaslangicTarihi = b.Element("PoliceBaslangicTarihi").Value,
                             BitisTarihi = b.Element("PoliceBitisTarihi").Value,
                             UrunKodu = b.Element("UrunKodu").Value,
                             ZeyilNo = b.Element("ZeyilPoliceNo").Value,
                             ZeyilKodu = b.Element("ZeyilKodu").Value,
                             AcenteNo = b.Element("AcenteNumarasi").Value,
                             IptalTarihi = b.Element("IptalTarihi").Value,
                             OncekiPoliceNo = (string)b.Element("OncekiPoliceNo"),
                             OncekiYenilemeNo = (string)b.Element("OncekiYenilemeNo"),
                             OncekiAcenteKodu = (string)b.Element("OncekiAcenteKodu"),
                             OncekiSirketKodu = (string)b.Element("OncekiSirketKodu"),
                             SigortaEttirenAdi = b.Element("SigortaEttirenAdi").Value,
                             SigortaEttirenIlAdi = b.Element("SigortaEttirenIlAdi").Value,
                             SigortaEttirenIlceAdi = b.Element("SigortaEttirenIlceAdi").Value,
                             SigortaEttirenSoyadi = b.Element("SigortaEttirenSoyadi").Value,
                             SigortaEttirenTcVerginiz = b.Element("SigortaEttirenTcVerginiz").Value,
                             SigortaEttirenVergiNo = b.Element("SigortaEttirenVergiNo").Value,
                             SigortaEttirenIlceKodu = b.Element("SigortaEttirenIlceKodu").Value,
                             SigortaEttirenIlkKodu = b.Element("SigortaEttirenIlkKodu").Value,
                             SigortaliAdi = b.Element("SigortaliAdi").Value,
                             SigortaliDogumTarihi = b.Element("SigortaliDogumTarihi").Value,
                             SigortaliEPosta = b.Element("SigortaliEposta").Value,
                             SigortaliIlAdi = b.Element("SigortaliIlAdi").Value,
                             SigortaliIlceAdi = b.Element("SigortaliIlceAdi").Value,
                             SigortaliSoyadi = b.Element("SigortaliSoyadi").Value,
                             TCVergiNo = b.Element("TCVergiNo").Value,

                             TrafikPlakaNo = (string)arac.Element("TrafikPlakaNo"),
                             KayitNumarasi = (string)arac.Element("RizikoKayitNumarasi"),
                             MarkasiSanNo = (string)arac.Element("MarkaSanayiTescilNo"),
                             MarkasiTipi = (string)arac.Element("MarkaTipi"),
                             MarkasiKodu = (string)arac.Element("AracMarkasi"),
                             ModelYili = (string)arac.Element("ModelYili"),
                             MotorNo = (string)arac.Element("MotorNo"),
                             SasiNo = (string)arac.Element("SasiNo"),

                             NetPrim = (string)prim.Element("NetPrim"),
                             BrutPrim = (string)prim.Element("BrutPrim"),
                             Komisyon = (string)prim.Element("KomisyonTutar"),
                             EkPrim = prim.Elements("EkPrimlerBilgileri").Where(e => (string)e.Element("EkPrimKodu") == "0" & e.Element("EkTutar") != null).Select(e => e.Element("EkTutar").Value).FirstOrDefault(),
                             DovizTipi = (string)prim.Element("DovizCinsi"),
                             Kur = (float)Convert.ToDouble((string)prim.Element("TlKuru")),

                             SigortaliAdresNo = (string)dask.Element("SigortaEttirenAdresNumarasi"),
                             BinaTarzi = (string)dask.Element("BinaTarziKodu"),
                             KatSayi = (string)dask.Element("BinaTopKatSayisi"),
                             KullanimSekli = (string)dask.Element("BinaKullanimKodu"),
                             Pafta = (string)dask.Element("PaftaKodu"),
                             Parsel = (string)dask.Element("ParselKodu"),
                             Ada = (string)dask.Element("AdaKodu"),
                             SayfaNo = (string)dask.Element("SayfaNumarasi"),
                             IlceKodu = (string)dask.Element("RizikoAdresIlceKodu"),
                             IlKodu = (string)dask.Element("RizikoAdresIlKodu"),
                             Mahalle = (string)dask.Element("RizikoAdresMahalle") ?? String.Empty,
                             Sokak = (string)dask.Element("RizikoAdresBulvarCaddeSokak") ?? String.Empty,
                             Metro = (string)dask.Element("RizikoAdresMetroIsmi") ?? String.Empty,
                             Site = (string)dask.Element("RizikoAdresSiteIsmi") ?? String.Empty,
                             BinaNo = (string)dask.Element("RizikoAdresBinaNumarasi") ?? String.Empty,
                             BloKNo = (string)dask.Element("RizikoAdresBlokNumarasi") ?? String.Empty,
                             Ilce = (string)dask.Element("RizikoAdresIlce") ?? String.Empty,
                             Il = (string)dask.Element("RizikoAdresIl") ?? String.Empty,
                             YuzolcumG = (string)dask.Element("BinaYuzOlcumu")
                         };
                     }),
                     Taksit = c.Elements("aciklama").Any(b => b.Element("KrediKartiNumarasi") != null) ? new[]
                     {
                         new
                         {
                             // Taksit is built only when at least one aciklama has a card number.
                             // It is then a one-element array whose Liste holds just those card
                             // rows; otherwise it is null, which sends the installment step to
                             // KKNo instead.
                             Liste = c.Elements("aciklama").Where(b => b.Element("KrediKartiNumarasi") != null).Select(b =>
                             new
                             {
                                 KKNo = b.Element("KrediKartiNumarasi").Value,
                                 KKAdi = b.Element("aciklama3").Value,
                                 KKSK = b.Element("KrediKartiSonKullanmaTarihi").Value,
                                 Tarih = b.Element("Tarih").Value,
                                 Tutar = b.Element("MakbuzTutar").Value,
                                 KKDurum = b.Element("KKIslemCevapHatasi").Value
                             })
                         }
                     } : null,
                     KKNo = new[]
                     {
                         new
                         {
                             // KKNo is always a one-element array whose Liste holds the aciklama
                             // rows without a card number, read as Key (date) and Value (amount)
                             // pairs.
                             Liste = c.Elements("aciklama").Where(b => b.Element("KrediKartiNumarasi") == null).Select(b =>
                             new
                             {
                                 Tarih = b.Element("Key").Value,
                                 Tutar = b.Element("Value").Value,
                             })
                         }
                     },
                 });

            // IsOkunan counts every PoliceListesi read, accepted or not, and the progress counter
            // moves once per file before the per-policy steps.
            IsOkunan += policeler.Count();
            barDurum.Durum++;


            foreach (var police in policeler)
            {
                // There is one surrogate per PoliceListesi. If a list has several PoliceBilgileri,
                // each pass overwrites the same object and the last one wins; policeVar likewise
                // reflects only the last one when the installment block decides.
                PoliceSurrogate policeSur = new PoliceSurrogate();

                Boolean policeVar = false;

                foreach (var bilgi in police.Bilgi)
                {
                    // Int32.Parse drops leading zeros, so "003" becomes "3" before the duplicate
                    // check compares it. A non-numeric value throws and ends the call.
                    policeSur.ZeyilNo = bilgi.ZeyilNo == String.Empty ? "0" : Int32.Parse(bilgi.ZeyilNo).ToString();
                    // The duplicate check below matches kontrol on policy, endorsement and renewal
                    // number, company name and ID, and cancellation state, where a cancelled
                    // policy is one with a non-empty IptalTarihi.
                    policeSur.YenilemeNo = bilgi.YenilemeNo == String.Empty ? "0" : bilgi.YenilemeNo;

                    //Poliçe kontrol
                    policeVar = (kontrol.Where(c => c.PoliceNo == bilgi.PoliceNo & c.ZeyilNo == policeSur.ZeyilNo & c.YenilemeNo == policeSur.YenilemeNo & c.SirketAdi == SirketAdi & c.SirketID == SirketSifre & c.Iptal == (bilgi.IptalTarihi != String.Empty)).Count() > 0);


                    // A policy is processed only when its existence equals isKosullu. With
                    // isKosullu false, only policies absent from kontrol are converted; with it
                    // true, only those already present are. The same test is repeated after this
                    // loop.
                    if ((policeVar == false & isKosullu == false) || (policeVar == true & isKosullu == true))
                    {
                        policeSur.PoliceNo = bilgi.PoliceNo;



                        // DateTime.Parse uses the current culture, and an unparsable date throws
                        // out of the method.
                        policeSur.TanzimTarihi = DateTime.Parse(bilgi.TanzimTarihi);
                        policeSur.BaslangicTarihi = DateTime.Parse(bilgi.BaslangicTarihi);
                        policeSur.BitisTarihi = DateTime.Parse(bilgi.BitisTarihi);
                        policeSur.UrunKodu = bilgi.UrunKodu == null ? "0" : bilgi.UrunKodu;
                        policeSur.ZeyilKodu = bilgi.ZeyilKodu;

                        policeSur.SirketAdi = "Doğa Sigorta";
                        policeSur.SirketKodu = "doga";

                        policeSur.AcenteNo = bilgi.AcenteNo;
                        // KayitTarihi is set to the issue date, not the import time.
                        policeSur.SirketID = SirketSifre;
                        policeSur.KayitTarihi = DateTime.Parse(bilgi.TanzimTarihi);
                        // A policy counts as active only when IptalTarihi is empty; the
                        // endorsement lookup near the end may override this.
                        policeSur.isAktif = (bilgi.IptalTarihi == String.Empty ? true : false);

                        policeSur.SigortaEttirenAdi = bilgi.SigortaEttirenAdi;
                        policeSur.SigortaEttirenIlAdi = bilgi.SigortaEttirenIlAdi;
                        policeSur.SigortaEttirenIlceAdi = bilgi.SigortaEttirenIlceAdi;
                        policeSur.SigortaEttirenIlceKodu = bilgi.SigortaEttirenIlceKodu;
                        policeSur.SigortaEttirenIlKodu = bilgi.SigortaEttirenIlkKodu;
                        // An 11-character identifier is treated as a personal ID number; any other
                        // length makes the policyholder's tax number the stored identifier.
                        policeSur.SigortaEttirenisTC = (bilgi.SigortaEttirenTcVerginiz.Length == 11 ? true : false);
                        policeSur.SigortaEttirenSoyadi = bilgi.SigortaEttirenSoyadi;
                        if (policeSur.SigortaEttirenisTC)
                        {
                            policeSur.SigortaEttirenTCVergi = bilgi.SigortaEttirenTcVerginiz;
                        }
                        else
                        {
                            policeSur.SigortaEttirenTCVergi = bilgi.SigortaEttirenVergiNo;
                        }
                        if (bilgi.TCVergiNo != String.Empty)
                        {
                            policeSur.TCVergiNo = bilgi.TCVergiNo;
                        }
                        policeSur.SigortaliAdi = bilgi.SigortaliAdi;
                        // The birth date and e-mail are copied as raw strings without parsing.
                        policeSur.SigortaliDogumTarihi = bilgi.SigortaliDogumTarihi;
                        policeSur.SigortaliEPosta = bilgi.SigortaliEPosta;
                        policeSur.SigortaliIlAdi = bilgi.SigortaliIlAdi;
                        policeSur.SigortaliIlceAdi = bilgi.SigortaliIlceAdi;
                        policeSur.SigortaliSoyadi = bilgi.SigortaliSoyadi;
                        policeSur.TCVergiNo = bilgi.TCVergiNo;
                        // isTC is false for an empty TCVergiNo, because its length is 0.
                        policeSur.isTC = (bilgi.TCVergiNo.Length == 11 ? true : false);

                        policeSur.Ay = policeSur.TanzimTarihi.Month;
                        policeSur.Yil = policeSur.TanzimTarihi.Year;

                        // SanalPos starts from the class-level value, and the card-installment
                        // loop may switch it to true.
                        policeSur.SanalPos = SanalPos;

                        // The previous-policy fields come from (string) casts and are null when
                        // the elements are absent.
                        try
                        {
                            policeSur.OncekiAcenteKodu = bilgi.OncekiAcenteKodu;
                            policeSur.OncekiPoliceNo = bilgi.OncekiPoliceNo;
                            policeSur.OncekiSirketKodu = bilgi.OncekiSirketKodu;
                            policeSur.OncekiYenilemeNo = bilgi.OncekiYenilemeNo;
                        }
                        catch
                        {

                        }



                        // Taken together with the next check, TCVergiNo keeps the insured's number
                        // when it is non-empty and otherwise takes the policyholder's tax number.
                        if (policeSur.isTC)
                        {
                            policeSur.TCVergiNo = bilgi.TCVergiNo;
                        }
                        else
                        {
                            policeSur.TCVergiNo = bilgi.SigortaEttirenVergiNo;
                        }
                        if (bilgi.TCVergiNo != String.Empty)
                        {
                            policeSur.TCVergiNo = bilgi.TCVergiNo;
                        }

                        // Cancelled endorsements whose ZeyilKodu is neither one of the listed
                        // codes nor empty get all their amounts negated. For example, ZeyilNo "2",
                        // ZeyilKodu "003", a cancel date and NetPrim 150 store -150. A basic
                        // policy (ZeyilNo "0") is never negated here.
                        if ((policeSur.isAktif == false & policeSur.ZeyilNo != "0" & (policeSur.ZeyilKodu != "016" & policeSur.ZeyilKodu != "024" & policeSur.ZeyilKodu != "010" & policeSur.ZeyilKodu != "017" & policeSur.ZeyilKodu != "027" & policeSur.ZeyilKodu != "025" & policeSur.ZeyilKodu != "000" & policeSur.ZeyilKodu != String.Empty)))
                        {
                            policeSur.NetPrim = (decimal)SayiCevir(bilgi.NetPrim) * -1;
                            policeSur.BrutPrim = (decimal)SayiCevir(bilgi.BrutPrim) * -1;
                            policeSur.Komisyon = (decimal)SayiCevir(bilgi.Komisyon) * -1;

                            if (bilgi.EkPrim != null)
                            {
                                // The extra premium is added to BrutPrim only, with the same sign
                                // as the main amounts; NetPrim and Komisyon leave it out.
                                policeSur.BrutPrim += (decimal)(SayiCevir(bilgi.EkPrim) * -1);
                            }

                        }
                        else
                        {
                            policeSur.NetPrim = (decimal)SayiCevir(bilgi.NetPrim);
                            policeSur.Komisyon = (decimal)SayiCevir(bilgi.Komisyon);
                            policeSur.BrutPrim = (decimal)SayiCevir(bilgi.BrutPrim);

                            if (bilgi.EkPrim != null)
                            {
                                policeSur.BrutPrim += (decimal)SayiCevir(bilgi.EkPrim);
                            }

                        }

                        // This second sign pass applies to endorsements only: when NetPrim's sign
                        // disagrees with the state tested here, all three amounts flip together.
                        // An active endorsement with NetPrim -80 becomes 80, and an inactive one
                        // with NetPrim 80 becomes -80. A NetPrim of 0 never flips.
                        if (policeSur.ZeyilNo != "0" & (((policeSur.isAktif == true | policeSur.ZeyilKodu == "005") & policeSur.NetPrim < 0) | ((policeSur.isAktif == false | policeSur.ZeyilKodu == "007" | policeSur.ZeyilKodu == "013" | policeSur.ZeyilKodu == "020" | policeSur.ZeyilKodu == "005" | policeSur.ZeyilKodu == "012") & policeSur.NetPrim > 0)))
                        {
                            policeSur.NetPrim *= -1;
                            policeSur.BrutPrim *= -1;
                            policeSur.Komisyon *= -1;
                        }

                        policeSur.DKomisyon = 0;

                        // Currency codes "0" and "2" map to TRL and EUR; any other code is stored
                        // as received.
                        if (bilgi.DovizTipi == "0")
                        {
                            policeSur.DovizTipi = "TRL";
                        }
                        else if (bilgi.DovizTipi == "2")
                        {
                            policeSur.DovizTipi = "EUR";
                        }
                        else
                        {
                            policeSur.DovizTipi = bilgi.DovizTipi;
                        }

                        // Kur is a float, so every TL conversion below multiplies in float and
                        // rounds back to decimal.
                        policeSur.Kur = bilgi.Kur;

                        // An overflow in Convert.ToDecimal lands in the empty catch and leaves the
                        // remaining TL fields unset without dropping the policy.
                        try
                        {
                            // A missing or zero rate would make every TL amount zero, so it is
                            // forced to 1.
                            if (policeSur.Kur == 0)
                            {
                                policeSur.Kur = (float)1;
                            }
                            if (policeSur.DovizTipi == "TRL")
                            {
                                policeSur.NetPrimTL = policeSur.NetPrim;
                                policeSur.BrutPrimTL = policeSur.BrutPrim;
                                policeSur.KomisyonTL = policeSur.Komisyon;
                                policeSur.GiderVergisiTL = policeSur.GiderVergisi;
                                policeSur.YSVTL = policeSur.YSV;
                                policeSur.TrafikGelistirmeFonuTL = policeSur.TrafikGelistirmeFonu;
                                policeSur.GuvenceHesapPayiTL = policeSur.GuvenceHesapPayi;
                            }
                            else
                            {
                                // Each amount is multiplied by Kur and rounded to two places; for
                                // example, NetPrim 100 at Kur 34.5 gives NetPrimTL 3450.00.
                                policeSur.NetPrimTL = Math.Round(Convert.ToDecimal((float)policeSur.NetPrim * policeSur.Kur), 2);
                                policeSur.BrutPrimTL = Math.Round(Convert.ToDecimal((float)policeSur.BrutPrim * policeSur.Kur), 2);
                                policeSur.KomisyonTL = Math.Round(Convert.ToDecimal((float)policeSur.Komisyon * policeSur.Kur), 2);
                                policeSur.GiderVergisiTL = Math.Round(Convert.ToDecimal((float)policeSur.GiderVergisi * policeSur.Kur), 2);
                                policeSur.YSVTL = Math.Round(Convert.ToDecimal((float)policeSur.YSV * policeSur.Kur), 2);
                                policeSur.TrafikGelistirmeFonuTL = Math.Round(Convert.ToDecimal((float)policeSur.TrafikGelistirmeFonu * policeSur.Kur), 2);
                                policeSur.GuvenceHesapPayiTL = Math.Round(Convert.ToDecimal((float)policeSur.GuvenceHesapPayi * policeSur.Kur), 2);

                                // For product code "008", the TL figures replace the original
                                // amounts and the policy is restated as TRL with a rate of 1.
                                if (policeSur.UrunKodu == "008")
                                {
                                    policeSur.NetPrim = policeSur.NetPrimTL;
                                    policeSur.BrutPrim = policeSur.BrutPrimTL;
                                    policeSur.Komisyon = policeSur.KomisyonTL;
                                    policeSur.Kur = 1;
                                    policeSur.DovizTipi = "TRL";
                                }
                            }
                        }
                        catch
                        {
                        }

                        //Plaka
                        policeSur.Plaka = bilgi.TrafikPlakaNo == null | bilgi.TrafikPlakaNo == String.Empty ? String.Empty : bilgi.TrafikPlakaNo.Substring(0, 1) == "0" ? bilgi.TrafikPlakaNo.Substring(1) : bilgi.TrafikPlakaNo;

                        // The vehicle fields are null when the AracBilgileri section is absent.
                        policeSur.AracMarkasi = bilgi.MarkasiSanNo;
                        policeSur.AracMarkaTipi = bilgi.MarkasiTipi;
                        policeSur.AracKodu = bilgi.MarkasiKodu;
                        policeSur.AracModelYili = bilgi.ModelYili;
                        policeSur.AracMotorNo = bilgi.MotorNo;
                        policeSur.AracSasiNo = bilgi.SasiNo;

                        // Plaka was taken from TrafikPlakaNo with one leading "0" dropped. This
                        // block counts the digits in its first two characters and pads a lone
                        // digit, so "034ABC12" becomes "34ABC12" and stays that way, while
                        // "6ABC12" becomes "06ABC12". A one-character plate throws inside
                        // Substring, and the catch keeps it unchanged.
                        if (!String.IsNullOrEmpty(policeSur.Plaka))
                        {
                            try
                            {
                                String rakamlar = String.Empty;
                                foreach (var kar in policeSur.Plaka.Substring(0, 2))
                                {
                                    if (Char.IsDigit(kar))
                                    {
                                        rakamlar += kar.ToString();
                                    }
                                }

                                if (rakamlar.Length == 1)
                                {
                                    policeSur.Plaka = "0" + policeSur.Plaka;
                                }
                                else if (rakamlar.Length == 3)
                                {
                                    policeSur.Plaka = policeSur.Plaka.Substring(1);
                                }
                            }
                            catch
                            {

                            }
                        }

                        // The Dask fields are assigned before Int32.Parse, so a missing or
                        // non-numeric BinaYuzOlcumu leaves only YuzOlcumu unset.
                        try
                        {
                            //Dask
                            policeSur.YapiTarzi = bilgi.BinaTarzi;
                            policeSur.ToplatKat = bilgi.KatSayi;
                            policeSur.KKullanimSekli = bilgi.KullanimSekli;
                            policeSur.Pafta = bilgi.Pafta;
                            policeSur.DaskPoliceNo = bilgi.KayitNumarasi;
                            policeSur.SigortaEttirenAdresNo = bilgi.SigortaliAdresNo;
                            policeSur.SayfaNo = bilgi.SayfaNo;
                            policeSur.Parsel = bilgi.Parsel;
                            policeSur.Ada = bilgi.Ada;
                            policeSur.YuzOlcumu = Int32.Parse(bilgi.YuzolcumG);
                        }
                        catch { }

                        try
                        {
                            // The non-empty address parts are joined with spaces and the province
                            // goes after " / "; for example, Mahalle "A", Sokak "B" and Il "C"
                            // give "A B / C".
                            policeSur.RizikoAdres = bilgi.Mahalle;

                            if (bilgi.Sokak != String.Empty)
                            {
                                policeSur.RizikoAdres += " " + bilgi.Sokak;
                            }
                            if (bilgi.Metro != String.Empty)
                            {
                                policeSur.RizikoAdres += " " + bilgi.Metro;
                            }
                            if (bilgi.Site != String.Empty)
                            {
                                policeSur.RizikoAdres += " " + bilgi.Site;
                            }
                            if (bilgi.BinaNo != String.Empty)
                            {
                                policeSur.RizikoAdres += " " + bilgi.BinaNo;
                            }
                            if (bilgi.BloKNo != String.Empty)
                            {
                                policeSur.RizikoAdres += " " + bilgi.BloKNo;
                            }
                            if (bilgi.Ilce != String.Empty)
                            {
                                policeSur.RizikoAdres += " " + bilgi.Ilce;
                            }
                            if (bilgi.Il != String.Empty)
                            {
                                policeSur.RizikoAdres += " / " + bilgi.Il;
                            }

                            // RizikoIl and RizikoIlce are empty strings when missing, while the
                            // two code fields are null.
                            policeSur.RizikoIl = bilgi.Il;
                            policeSur.RizikoIlce = bilgi.Ilce;
                            policeSur.RizikoIlceKodu = bilgi.IlceKodu;
                            policeSur.RizikoIlKodu = bilgi.IlKodu;
                        }
                        catch { }

                    }
                }

                // This reuses policeVar from the last PoliceBilgileri. If the list had none,
                // policeVar stays false, so with isKosullu false a surrogate without policy data
                // is still built and added.
                if ((policeVar == false & isKosullu == false) || (policeVar == true & isKosullu == true))
                {
                    policeSur.Taksit = new List<TaksitlerSurregate>();
                    // Installment numbers start at 1 and run across all groups.
                    int sayac = 1;

                    if (police.Taksit != null)
                    {
                        foreach (var grup in police.Taksit)
                        {
                            if (grup.Liste != null)
                            {
                                foreach (var taksit in grup.Liste)
                                {
                                    // SanalPos turns true at the first row whose KKDurum is "0"
                                    // and then stays true. Rows before that one keep the earlier
                                    // false value in their own SanalPos.
                                    if (policeSur.SanalPos == false)
                                    {
                                        policeSur.SanalPos = (taksit.KKDurum == "0" ? true : false);
                                    }
                                    TaksitlerSurregate taksitSurregate = new TaksitlerSurregate();

                                    taksitSurregate.TaksitNo = sayac;
                                    // Convert.ToDateTime uses the current culture, and a bad date
                                    // or amount here throws out of the whole call because this
                                    // loop has no catch.
                                    taksitSurregate.Tarih = Convert.ToDateTime(taksit.Tarih);
                                    taksitSurregate.Tutar = (decimal)SayiCevir(taksit.Tutar);

                                    // When BrutPrim is negative, positive installment amounts are
                                    // negated so they match the premium's sign.
                                    if (policeSur.BrutPrim < 0 & taksitSurregate.Tutar > 0)
                                    {
                                        taksitSurregate.Tutar *= -1;
                                    }

                                    taksitSurregate.OdenenTutar = 0;
                                    taksitSurregate.AlinanTutar = 0;
                                    taksitSurregate.SanalPos = policeSur.SanalPos;
                                    taksitSurregate.isPolice = false;
                                    taksitSurregate.isSirket = true;
                                    taksitSurregate.KKAdi = taksit.KKAdi;
                                    taksitSurregate.KKNo = taksit.KKNo;
                                    taksitSurregate.KKSK = taksit.KKSK;

                                    policeSur.Taksit.Add(taksitSurregate);
                                    sayac++;

                                }
                            }
                        }

                    }
                    else
                    {
                        // Without card rows, the installments come from the Key/Value rows and
                        // carry no card details.
                        foreach (var grup in police.KKNo)
                        {
                            foreach (var taksit in grup.Liste)
                            {
                                TaksitlerSurregate taksitSurregate = new TaksitlerSurregate();

                                taksitSurregate.TaksitNo = sayac;
                                taksitSurregate.Tarih = Convert.ToDateTime(taksit.Tarih);
                                taksitSurregate.Tutar = (decimal)SayiCevir(taksit.Tutar);

                                if (policeSur.BrutPrim < 0 & taksitSurregate.Tutar > 0)
                                {
                                    taksitSurregate.Tutar *= -1;
                                }
                                taksitSurregate.OdenenTutar = 0;
                                taksitSurregate.AlinanTutar = 0;
                                taksitSurregate.SanalPos = policeSur.SanalPos;
                                taksitSurregate.isPolice = false;
                                taksitSurregate.isSirket = true;

                                policeSur.Taksit.Add(taksitSurregate);
                                sayac++;

                            }
                        }
                    }

                    // Any gap between the installment total and BrutPrim is added to the first
                    // installment; for example, BrutPrim 100 with three rows of 33.33 makes the
                    // first one 33.34. Nothing changes when there are no installments.
                    if (policeSur.Taksit.Sum(c => c.Tutar) != policeSur.BrutPrim & policeSur.Taksit.Count > 0)
                    {
                        policeSur.Taksit.First().Tutar += policeSur.BrutPrim - policeSur.Taksit.Sum(c => c.Tutar);
                    }

                    try
                    {
                        // The branch lookup matches on UrunKodu and SirketAdi. When no match is
                        // found, only BransNo is set, to 19, and Brans stays unset.
                        Brans x = branslar.Find(c => c.Kod == policeSur.UrunKodu & c.Sirket == SirketAdi);

                        if (x != null)
                        {
                            policeSur.Brans = x.BransAdi;
                            policeSur.BransNo = x.BransNo;
                        }
                        else
                        {
                            policeSur.BransNo = 19;
                        }
                    }
                    catch
                    {
                    }



                    try
                    {

                        // Zeyil is called with the original ZeyilKodu before it is overwritten,
                        // and element [1], when not null, is parsed as a Boolean into isAktif.
                        // ZeyilKodu then becomes "0" for a positive BrutPrim and "5" otherwise,
                        // zero included. If Zeyil throws, both fields keep their earlier values;
                        // if only the parse fails, ZeyilKodu has already been replaced.
                        var zeyilBilgisi = ZeyilTipi.Zeyil(policeSur.ZeyilKodu, "doga");

                        policeSur.ZeyilKodu = policeSur.BrutPrim > 0 ? "0" : "5";
                        policeSur.isAktif = zeyilBilgisi[1] == null ? true : Boolean.Parse(zeyilBilgisi[1].ToString());
                    }
                    catch
                    { }


                    // SigortaliUnvan joins the first and last name with a space, and IsTransfer
                    // and the progress counter move once per accepted policy.
                    policeSur.isPolice = false;
                    policeSur.SigortaliUnvan = policeSur.SigortaliAdi + " " + policeSur.SigortaliSoyadi;
                    joz.Add(policeSur);
                    IsTransfer++;
                    barDurum.Durum++;
                }
            }
            // The shared list is returned rather than a new one, so callers see every policy added
            // so far.
            return joz;
        }

        /// <summary>
        /// Fetches the all-reports page with the session cookies in kukiler and returns its HTML.
        /// Each call builds a fresh container, so cookies set by the response are not written back
        /// to kukiler.
        /// </summary>
        public String tumRaporlar()
        {
            var webRequest = (HttpWebRequest)HttpWebRequest.Create("https://krm.dogasigorta.com/krmPortal/policeIstem/policeSorgulama/tumRaporlar.do");

            CookieContainer myContainer = new CookieContainer();
            // Cookies are copied by name and value only; their original domain, path and expiry
            // are not carried over.
            foreach (BeltaVik.CookieBilgisi kuki in kukiler)
            {
                myContainer.Add(new Uri("http://doga.proxy.ws"), new Cookie(kuki.Name, kuki.Value));
            }

            // A proxy is used when isProxy is set or when proxy credentials are enabled.
            // Credentials are attached only in the second case, and local addresses bypass the
            // proxy.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var myProxy = new WebProxy(proxy);
                myProxy.BypassProxyOnLocal = true;
                if (Degiskenler.isProxySifreKullan)
                {
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                webRequest.Proxy = myProxy;
            }


            // Redirects are not followed, so a redirect answer is read and returned as its own
            // body instead of the target page.
            webRequest.AllowAutoRedirect = false;
            webRequest.Method = "GET";
            webRequest.CookieContainer = myContainer;
            webRequest.Referer = "https://krm.dogasigorta.com/krmPortal/policeIstem/policeSorgulama/policeSonucEkranim.do";
            webRequest.Accept = "text/html, application/xhtml+xml, */*";
            webRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";

            webRequest.Host = "krm.dogasigorta.com";
            webRequest.Headers.Add("Accept-Language: tr-TR,tr;q=0.8,en-US;q=0.5,en;q=0.3");



            // GetResponse throws a WebException for error status codes. The body is decoded as
            // ISO-8859-9 rather than by the charset the response declares.
            var resp = webRequest.GetResponse();
            return new System.IO.StreamReader(resp.GetResponseStream(), System.Text.Encoding.GetEncoding("ISO-8859-9")).ReadToEnd();

        }

        /// <summary>
        /// Uses the same request pattern as tumRaporlar, sent to the claims-list page with a
        /// different Referer.
        /// </summary>
        public String hasarListesi()
        {
            var webRequest = (HttpWebRequest)HttpWebRequest.Create("https://krm.dogasigorta.com/krmPortal/policeIstem/policeSorgulama/tumHasarlar2.do");

            CookieContainer myContainer = new CookieContainer();
            foreach (BeltaVik.CookieBilgisi kuki in kukiler)
            {
                myContainer.Add(new Uri("http://doga.proxy.ws"), new Cookie(kuki.Name, kuki.Value));
            }

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var myProxy = new WebProxy(proxy);
                myProxy.BypassProxyOnLocal = true;
                if (Degiskenler.isProxySifreKullan)
                {
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                webRequest.Proxy = myProxy;
            }


            webRequest.AllowAutoRedirect = false;
            webRequest.Method = "GET";
            webRequest.CookieContainer = myContainer;
            webRequest.Referer = "https://krm.dogasigorta.com/krmPortal/policeIstem/policeSorgulama/policeSorgulama.do";
            webRequest.Accept = "text/html, application/xhtml+xml, */*";
            webRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";

            webRequest.Host = "krm.dogasigorta.com";
            webRequest.Headers.Add("Accept-Language: tr-TR,tr;q=0.8,en-US;q=0.5,en;q=0.3");



            var resp = webRequest.GetResponse();
            return new System.IO.StreamReader(resp.GetResponseStream(), System.Text.Encoding.GetEncoding("ISO-8859-9")).ReadToEnd();

        }

        /// <summary>
        /// Uses the same pattern again for the second claims page. Its Referer is the page that
        /// hasarListesi fetches, and its Accept header offers HTML or any type.
        /// </summary>
        public String hasarListesi1()
        {
            var webRequest = (HttpWebRequest)HttpWebRequest.Create("https://krm.dogasigorta.com/krmPortal/policeIstem/policeSorgulama//hasarlarim.do");

            CookieContainer myContainer = new CookieContainer();
            foreach (BeltaVik.CookieBilgisi kuki in kukiler)
            {
                myContainer.Add(new Uri("http://doga.proxy.ws"), new Cookie(kuki.Name, kuki.Value));
            }

            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                var myProxy = new WebProxy(proxy);
                myProxy.BypassProxyOnLocal = true;
                if (Degiskenler.isProxySifreKullan)
                {
                    myProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                webRequest.Proxy = myProxy;
            }


            webRequest.AllowAutoRedirect = false;
            webRequest.Method = "GET";
            webRequest.CookieContainer = myContainer;
            webRequest.Referer = "https://krm.dogasigorta.com/krmPortal/policeIstem/policeSorgulama/tumHasarlar2.do";
            webRequest.Accept = "text/html, */*";
            webRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; Trident/7.0; rv:11.0) like Gecko";

            webRequest.Host = "krm.dogasigorta.com";
            webRequest.Headers.Add("Accept-Language: tr-TR,tr;q=0.8,en-US;q=0.5,en;q=0.3");



            var resp = webRequest.GetResponse();
            return new System.IO.StreamReader(resp.GetResponseStream(), System.Text.Encoding.GetEncoding("ISO-8859-9")).ReadToEnd();

        }
    }
}
