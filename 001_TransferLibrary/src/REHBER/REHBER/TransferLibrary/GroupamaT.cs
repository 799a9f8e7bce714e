/*
 * Converts an XML feed of insurance policy records into PoliceSurrogate objects and appends them
 * to the class-level ked list. xmlOku loads the XML, builds a lazy LINQ projection per Policeler
 * element, and checks each policy number against the kontrol list. The isKosullu flag decides
 * whether only new or only existing policies go on. Each accepted policy gets dates, vehicle data,
 * signed premiums, currency conversion, identity numbers, installments and a branch. Progress and
 * outcomes are tallied in barDurum, IsOkunan, IsTransfer, IsKayitli and IsHatali, and kew is
 * called once at the end; kfp is the shared helper that turns compact date strings into dd/MM/yyyy
 * text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using TransferLibrary.ServicePolice;
using BeltaVik;
using System.Xml.Linq;

namespace TransferLibrary
{
    public partial class tGroupama
    {
        /// <summary>
        /// Reads the XML from the file at dosyaYolu when gelenbilgi is empty, otherwise parses
        /// gelenbilgi itself as the XML text. It returns ked, which holds this call's policies
        /// appended after whatever the list already held.
        /// </summary>
        public List<PoliceSurrogate> xmlOku(string dosyaYolu, string gelenbilgi = "")
        {
            PoliceSurrogate police;
            // A load or parse failure lands in the outer catch and counts as a single IsHatali for
            // the whole input, not one per policy.
            try
            {
                XDocument file = new XDocument();
                // Only an exactly empty string selects the file path, so a null gelenbilgi goes to
                // XDocument.Parse and ends up in the outer catch.
                if (gelenbilgi == string.Empty)
                {
                    FileInfo fInfo = new FileInfo(dosyaYolu);
                    file = XDocument.Load(fInfo.FullName);
                }
                else
                {
                    file = XDocument.Parse(gelenbilgi);
                }
                log = Durum.Log(4);
                barDurum.Durum++;
                // The projection is deferred, and its inner sequences stay lazy even when coll is
                // enumerated. Missing elements (First on an empty sequence) and bad numbers
                // therefore only throw when ksd.PoliceNo or the address and installment sequences
                // are read inside the per-policy try, where they count as IsHatali for that one
                // Policeler element.
                var coll = from n in file.Descendants("Policeler")
                           select new
                           {
                               // Each PoliceNo descendant yields one flat record, but its sibling
                               // values come from the whole Policeler node n. Every record in the
                               // same node therefore carries the same product, dates, people and
                               // amounts. Decimal fields swap "." for "," before
                               // Convert.ToDecimal, which parses with the current culture, so
                               // "123.45" is read as "123,45". The TL figures come from the
                               // TLDegeri attributes, the rate from DovizKuru on NetPrimi, and the
                               // currency type from DovizTuru on Komisyon.
                               PoliceNo = from pn in n.Descendants("PoliceNo")
                                          let net = n.Descendants("NetPrimi").First()
                                          let prim = n.Descendants("BrutPrim").First()
                                          let kom = n.Descendants("Komisyon").First()
                                          select new
                                          {
                                              // The optional vehicle fields use FirstOrDefault
                                              // with a string cast, so a missing element gives
                                              // null rather than an exception. Only Plaka is
                                              // defaulted to an empty string.
                                              PoliceNoZyl = pn.Value,
                                              AcenteNo = string.Empty,
                                              UrunKod = n.Descendants("Urun").Descendants("Kod").First().Value,
                                              UrunAdi = n.Descendants("Urun").Descendants("Aciklama").First().Value,
                                              Tanzim = n.Descendants("TanzimTarihi").First().Value,
                                              Bas = n.Descendants("BaslangicTarihi").First().Value,
                                              Bit = n.Descendants("BitisTarihi").First().Value,
                                              ZeyNo = n.Descendants("ZeyilNumarasi").First().Value,
                                              BasTarih = kfp(n.Descendants("BaslangicTarihi").First().Value),
                                              Net = Convert.ToDecimal(net.Value.Replace(".", ",")),
                                              Prim = Convert.ToDecimal(prim.Value.Replace(".", ",")),
                                              Kom = Convert.ToDecimal(kom.Value.Replace(".", ",")),
                                              TltNet = Convert.ToDecimal(net.Attribute("TLDegeri").Value.Replace(".", ",")),
                                              TltPrim = Convert.ToDecimal(prim.Attribute("TLDegeri").Value.Replace(".", ",")),
                                              TltKom = Convert.ToDecimal(kom.Attribute("TLDegeri").Value.Replace(".", ",")),
                                              Kur = Convert.ToDecimal(net.Attribute("DovizKuru").Value.Replace(".", ",")),
                                              Dvz = kom.Attribute("DovizTuru").Value,
                                              SigAd = n.Descendants("Sigortali").Descendants("Adi").First().Value,
                                              SigSoyad = n.Descendants("Sigortali").Descendants("Soyadi").First().Value,
                                              SelAd = n.Descendants("SigortaEttiren").Descendants("Adi").First().Value,
                                              SelSoyad = n.Descendants("SigortaEttiren").Descendants("Soyadi").First().Value,
                                              Plaka = (string)n.Descendants("Plaka").FirstOrDefault() ?? string.Empty,
                                              motorno = (string)n.Descendants("MotorNumarasi").FirstOrDefault(),
                                              sasino = (string)n.Descendants("SasiNumarasi").FirstOrDefault(),
                                              aracKod = (string)n.Descendants("AracinTipi").Attributes("Kodu").FirstOrDefault(),
                                              Marka = (string)n.Descendants("AracinMarkasiTipi").FirstOrDefault(),
                                              modelyil = (string)n.Descendants("AracinModeliYil").FirstOrDefault(),
                                              kullantarz = (string)n.Descendants("AracinKullanimTipi").Attributes("Aciklama").FirstOrDefault(),
                                              tescilKod = (string)n.Descendants("TescilIl").Attributes("Kodu").FirstOrDefault(),
                                              tescilNo = (string)n.Descendants("TescilNo").FirstOrDefault(),
                                          },
                               SigortaliVN = from vno in n.Descendants("SigortaliAdresi")
                                             select new
                                             {
                                                 // Element(...).Value throws if any of TCVergiNo,
                                                 // VergiNo, Ilce or Il is missing from an Adres,
                                                 // which fails the whole policy.
                                                 TcVergi = from ctmn in vno.Descendants("Adres")
                                                           select new
                                                           {
                                                               TCVRGNO = ctmn.Element("TCVergiNo").Value,
                                                               VRGNO = ctmn.Element("VergiNo").Value,
                                                               Ilce = ctmn.Element("Ilce").Value,
                                                               Il = ctmn.Element("Il").Value
                                                           },
                                             },

                               SigortaEttirenVN = from vno in n.Descendants("SigortaEttirenAdresi")
                                                  select new
                                                  {
                                                      TcVergi = from ctmn in vno.Descendants("Adres")
                                                                select new
                                                                {
                                                                    // For the policyholder, a non-empty VergiNo wins
                                                                    // over TCVergiNo, so TCVRGNO carries whichever
                                                                    // identity number is present.
                                                                    TCVRGNO = ctmn.Element("VergiNo").Value == string.Empty ? ctmn.Element("TCVergiNo").Value : ctmn.Element("VergiNo").Value,
                                                                    VRGNO = ctmn.Element("VergiNo").Value,
                                                                    Ilce = ctmn.Element("Ilce").Value,
                                                                    Il = ctmn.Element("Il").Value
                                                                },
                                                  },
                               Taksitler = from p in n.Descendants("Plans")
                                           select new
                                           {
                                               // Plans are flattened later into one numbered list.
                                               // Tutar uses the same dot-to-comma decimal
                                               // conversion as the premiums.
                                               Plan = from g in p.Descendants("Plan")
                                                      select new
                                                      {
                                                          Tarih = g.Descendants("Tarih").First().Value,
                                                          Tutar = Convert.ToDecimal(g.Descendants("Tutar").First().Value.Replace(".", ","))
                                                      }
                                           }
                           };
                // Count enumerates the outer query once, and the foreach below runs it again from
                // the start.
                IsOkunan += coll.Count();
                barDurum.Durum++;
                // Each Policeler element gets its own try, so a failure in one element is counted
                // and the loop moves on to the next.
                foreach (var ksd in coll)
                {
                    try
                    {
              
                        police = new PoliceSurrogate();
                        // The same police instance is filled from every PoliceNo record in this
                        // element.
                        foreach (var value in ksd.PoliceNo.ToList())
                        {
                            // The raw number holds the policy number followed by four more
                            // characters, and the zeyil number is its last character. For example,
                            // "1234560003" gives PoliceNo "123456" and ZeyilNo "3". A value
                            // shorter than four characters throws here.
                            police.PoliceNo = value.PoliceNoZyl.Substring(0, value.PoliceNoZyl.Length - 4);
                            police.ZeyilNo = value.PoliceNoZyl.Substring(value.PoliceNoZyl.Length - 1, 1);
                            // The duplicate check compares zeyil numbers as integers and only
                            // looks at kontrol entries with SirketID 1.
                            bool adi = this.kontrol.Where(a => a.PoliceNo == police.PoliceNo && Convert.ToInt32(a.ZeyilNo) == Convert.ToInt32(police.ZeyilNo) && a.SirketID == 1).Count() > 0;
                            // When isKosullu is false, only policies missing from kontrol are
                            // transferred. When it is true, only those already present are
                            // transferred. Any other case counts as IsKayitli.
                            if ((!adi && !isKosullu) || (adi && isKosullu))
                            {
                                // kfp turns the compact date into dd/MM/yyyy text, and
                                // DateTime.Parse then reads it with the current culture's date
                                // rules.
                                police.TanzimTarihi = DateTime.Parse(kfp(value.Tanzim));
                                police.BaslangicTarihi = DateTime.Parse(kfp(value.Bas));
                                police.BitisTarihi = DateTime.Parse(kfp(value.Bit));
                                police.UrunKodu = value.UrunKod;
                                police.UrunAdi = value.UrunAdi;
                                police.YenilemeNo = "0";
                                police.ZeyilKodu = value.ZeyNo;
                                police.SirketAdi = "Groupama Garanti Sigorta A.Ş.";
                                police.SirketKodu = "1";
                                police.AcenteNo = value.AcenteNo;
                                // Ay and Yil (month and year) follow the issue date, not the start
                                // date.
                                police.Ay = police.TanzimTarihi.Month;
                                police.Yil = police.TanzimTarihi.Year;
                                police.SigortaliAdi = value.SigAd;
                                police.SigortaliSoyadi = value.SigSoyad;

                                police.SigortaEttirenAdi = value.SelAd;
                                police.SigortaEttirenSoyadi = value.SelSoyad;
                                // Plaka is never null at this point, because the query already
                                // replaced a missing plate with an empty string.
                                police.Plaka = value.Plaka.Length == 0 ? string.Empty : value.Plaka;
                                police.AracMotorNo = value.motorno;
                                police.AracSasiNo = value.sasino;
                                // A vehicle type code of "0" is stored as empty.
                                police.AracKodu = value.aracKod == "0" ? string.Empty : value.aracKod;
                                police.AracMarkaTipi = value.Marka;
                                police.AracModelYili = value.modelyil;
                                police.AracKullanimTarzi = value.kullantarz;
                                police.tescilKod = value.tescilKod;
                                police.tescilNo = value.tescilNo;
                                // BasTarih is already in kfp's dd/MM/yyyy form. A virtual POS is
                                // flagged when it matches a fixed start-date literal in either
                                // separator style, or when the class-level SanalPos flag is set.
                                // TahsilatSekli then mirrors that as 1 or 0.
                                police.SanalPos = value.BasTarih.IndexOf("03/11/2021") > -1 || value.BasTarih.IndexOf("03.11.2021") > -1 || SanalPos;
                                police.TahsilatSekli = police.SanalPos ? 1 : 0;
                                if (police.Plaka != string.Empty)
                                {
                                    try
                                    {
                                        string a = string.Empty;
                                        // Counts the digits among the plate's first two
                                        // characters. With one digit, e.g. "6ABC12" (first two
                                        // "6A"), a leading zero is added, giving "06ABC12". A
                                        // plate of one character makes Substring throw, and the
                                        // empty catch leaves it unchanged.
                                        foreach (char c in police.Plaka.Substring(0, 2))
                                        {
                                            if (Char.IsDigit(c))
                                            {
                                                a = a + c.ToString();

                                            }
                                        }
                                        if (a.Length == 1)
                                        {
                                            police.Plaka = "0" + police.Plaka;
                                        }
                                        else if (a.Length == 3)
                                        {
                                            police.Plaka = police.Plaka.Substring(1);
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }
                                try
                                {
                                    // An empty zeyil code defaults to "0" before any mapping.
                                    if (string.IsNullOrEmpty(police.ZeyilKodu))
                                    {
                                        police.ZeyilKodu = "0";
                                    }

                                    // A non-null ZeyilAdi other than "0" is mapped through
                                    // ZeyilTipi.Zeyil with company code "1". If the first entry of
                                    // the result is null, "1Z47" is used. Errors are swallowed,
                                    // leaving ZeyilKodu as it was.
                                    if (police.ZeyilAdi != "0" && police.ZeyilAdi != null)
                                    {
                                        string[] zeyil = ZeyilTipi.Zeyil(police.ZeyilAdi, "1");
                                        police.ZeyilKodu = (zeyil[0] == null ? "1Z47" : zeyil[0].ToString());

                                    }
                                }
                                catch
                                {

                                }

                                // The base policy (ZeyilNo "0") and policies with isAktif keep
                                // positive amounts, while any other endorsement gets all three
                                // amounts negated. In both cases an empty currency type selects
                                // the TL attribute values, and a non-empty one selects the element
                                // values.
                                if (police.ZeyilNo == "0" || police.isAktif == true)
                                {
                                    if (value.Dvz == string.Empty)
                                    {
                                        police.NetPrim = value.TltNet;
                                        police.BrutPrim = value.TltPrim;
                                        police.Komisyon = value.TltKom;
                                    }
                                    else
                                    {
                                        police.NetPrim = value.Net;
                                        police.BrutPrim = value.Prim;
                                        police.Komisyon = value.Kom;
                                    }
                                }
                                else
                                {
                                    if (value.Dvz == string.Empty)
                                    {
                                        police.NetPrim = value.TltNet * (-1);
                                        police.BrutPrim = value.TltPrim * (-1);
                                        police.Komisyon = value.TltKom * (-1);
                                    }
                                    else
                                    {
                                        police.NetPrim = value.Net * (-1);
                                        police.BrutPrim = value.Prim * (-1);
                                        police.Komisyon = value.Kom * (-1);
                                    }

                                }
                                police.DKomisyon = 0;
                                // SirketID is taken from SirketSifre, even though the duplicate
                                // check above filters kontrol on SirketID 1.
                                police.SirketID = SirketSifre;



                                // A zero or missing rate is treated as TL: Kur becomes 1 and
                                // DovizTipi becomes "0", and the next block then copies the
                                // amounts to the TL fields unchanged.
                                if (value.Kur == 0)
                                {
                                    police.Kur = 1;
                                    police.DovizTipi = "0";
                                }
                                else
                                {
                                    police.Kur = (float)value.Kur;
                                    police.DovizTipi = value.Dvz;
                                }
                                //Tutarlar

                                #region "Tutarlar"

                                #region "Tutarlar"
                                try
                                {
                                    // Any failure in the conversion is swallowed, leaving the TL
                                    // fields at whatever values they already had.
                                    if (police.DovizTipi == "0")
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
                                        // For products other than "7", the TL amounts are the
                                        // currency amounts times Kur, computed in float and
                                        // rounded to 2 places. For example, NetPrim 100 at Kur
                                        // 30.5 gives NetPrimTL 3050.00.
                                        if (value.UrunKod != "7")
                                        {


                                            police.NetPrimTL = Math.Round(Convert.ToDecimal((float)police.NetPrim * police.Kur), 2);
                                            police.BrutPrimTL = Math.Round(Convert.ToDecimal((float)police.BrutPrim * police.Kur), 2);
                                            police.KomisyonTL = Math.Round(Convert.ToDecimal((float)police.Komisyon * police.Kur), 2);
                                            police.GiderVergisiTL = Math.Round(Convert.ToDecimal((float)police.GiderVergisi * police.Kur), 2);
                                            police.YSVTL = Math.Round(Convert.ToDecimal((float)police.YSV * police.Kur), 2);
                                            police.TrafikGelistirmeFonuTL = Math.Round(Convert.ToDecimal((float)police.TrafikGelistirmeFonu * police.Kur), 2);
                                            police.GuvenceHesapPayiTL = Math.Round(Convert.ToDecimal((float)police.GuvenceHesapPayi * police.Kur), 2);
                                        }
                                        else
                                        {
                                            // For product "7" the direction is reversed: the
                                            // stored amounts are taken as TL, and the currency
                                            // amounts are recomputed as TL divided by Kur, rounded
                                            // to 2 places.
                                            police.NetPrimTL = police.NetPrim;
                                            police.BrutPrimTL = police.BrutPrim;
                                            police.KomisyonTL = police.Komisyon;
                                            police.GiderVergisiTL = police.GiderVergisi;
                                            police.YSVTL = police.YSV;
                                            police.TrafikGelistirmeFonuTL = police.TrafikGelistirmeFonu;
                                            police.GuvenceHesapPayi = police.GuvenceHesapPayi;
                                            police.NetPrim = Math.Round(Convert.ToDecimal((float)police.NetPrimTL / police.Kur), 2);
                                            police.BrutPrim = Math.Round(Convert.ToDecimal((float)police.BrutPrimTL / police.Kur), 2);
                                            police.Komisyon = Math.Round(Convert.ToDecimal((float)police.KomisyonTL / police.Kur), 2);
                                            police.GiderVergisi = Math.Round(Convert.ToDecimal((float)police.GiderVergisiTL / police.Kur), 2);
                                            police.YSV = Math.Round(Convert.ToDecimal((float)police.YSVTL / police.Kur), 2);
                                            police.TrafikGelistirmeFonu = Math.Round(Convert.ToDecimal((float)police.TrafikGelistirmeFonuTL / police.Kur), 2);
                                            police.GuvenceHesapPayi = Math.Round(Convert.ToDecimal((float)police.GuvenceHesapPayiTL / police.Kur), 2);
                                        }
                                    }
                                }
                                catch
                                {

                                }
                                #endregion
                                #endregion


                                //Tc vergi atamaları
                                #region "TC Vergi atamaları"
                                foreach (var vk in ksd.SigortaliVN)
                                {
                                    // When there are several insured addresses, the last one read
                                    // wins. isTC and SKimlikTipi here rely on an 11-character
                                    // number meaning a personal identity number, and isTC is
                                    // overwritten later in the customer assignment block.
                                    foreach (var g in vk.TcVergi)
                                    {
                                        police.TCVergiNo = g.TCVRGNO;
                                        police.isTC = police.TCVergiNo.Length == 11;
                                        police.SigortaliIlceAdi = g.Ilce;
                                        police.SigortaliIlAdi = g.Il;
                                        police.SKimlikTipi = police.TCVergiNo.Length == 11 ? 0 : 1;
                                    }
                                }
                                foreach (var st in ksd.SigortaEttirenVN)
                                {
                                    foreach (var g in st.TcVergi)
                                    {
                                        // A "0" in the preferred number falls back to VergiNo, so
                                        // a policyholder with only a tax number still gets one.
                                        // Kimlik type 0 and SigortaEttirenisTC both follow the
                                        // 11-character rule.
                                        if (g.TCVRGNO != "0")
                                        {
                                            police.SigortaEttirenTCVergi = g.TCVRGNO;
                                        }
                                        else
                                        {
                                            police.SigortaEttirenTCVergi = g.VRGNO;
                                        }
                                        police.SEKimlikTipi = police.SigortaEttirenTCVergi.Length == 11 ? 0 : 1;
                                        police.SigortaEttirenisTC = police.SigortaEttirenTCVergi.Length == 11;
                                        police.SigortaEttirenIlceAdi = g.Ilce;
                                        police.SigortaEttirenIlAdi = g.Il;
                                    }
                                }
                                #endregion

                                #region "Taksitler"
                                // Installment numbers run from 1 across all Plans groups combined,
                                // in document order.
                                police.Taksit = new List<TransferLibrary.ServicePolice.TaksitlerSurregate>();
                                int taksitNo = 1;
                                foreach (var bh in ksd.Taksitler)
                                {
                                    foreach (var t in bh.Plan)
                                    {
                                        TaksitlerSurregate constakis = new TaksitlerSurregate();
                                        constakis.TaksitNo = taksitNo;
                                        constakis.Tarih = DateTime.Parse(kfp(t.Tarih));
                                        constakis.Tutar = t.Tutar;
                                        // For a negative gross premium (a refund-type
                                        // endorsement), positive installment amounts are negated
                                        // so their signs match the premium.
                                        if (police.BrutPrim < 0 && constakis.Tutar > 0)
                                        {
                                            constakis.Tutar = constakis.Tutar * (-1);
                                        }
                                        constakis.OdenenTutar = 0;
                                        constakis.AlinanTutar = 0;
                                        constakis.SanalPos = police.SanalPos;
                                        constakis.isPolice = false;
                                        constakis.isSirket = true;
                                        police.Taksit.Add(constakis);
                                        taksitNo++;
                                    }

                                }

                                // When no plan exists, a single installment is created on the
                                // issue date for the full gross premium.
                                if (police.Taksit.Count() == 0)
                                {
                                    TaksitlerSurregate tk = new TaksitlerSurregate();
                                    tk.TaksitNo = 1;
                                    tk.Tarih = police.TanzimTarihi;
                                    tk.Tutar = police.BrutPrim;
                                    tk.OdenenTutar = 0;
                                    tk.AlinanTutar = 0;
                                    tk.SanalPos = police.SanalPos;
                                    tk.isPolice = false;
                                    tk.isSirket = true;
                                    police.Taksit.Add(tk);
                                }
                                // Any difference between the installment total and the gross
                                // premium goes onto the first installment. For example, a gross of
                                // 300 with installments 100, 100 and 90 (total 290) turns the
                                // first installment into 110.
                                if (police.Taksit.Sum(p => p.Tutar) != police.BrutPrim)
                                {
                                    police.Taksit.First().Tutar += police.BrutPrim - police.Taksit.Sum(p => p.Tutar);
                                }
                                #endregion

                                #region "Branşlar tescil"
                                try
                                {
                                    // The branch is looked up by product code in the shared
                                    // Branslar.branslar list. When no branch matches, BransNo
                                    // falls back to 19 and Brans stays unset, and lookup errors
                                    // are swallowed.
                                    Branslar.Brans brans = Branslar.branslar.Find(x => x.UretimKodu == police.UrunKodu);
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

                                #endregion

                                #region "Müşteri Atama"
                                // Runs after the identity block above and overwrites TCVergiNo and
                                // isTC. isTC now ends up true whenever TCVRGNO is not "0",
                                // whatever its length, while SKimlikTipi keeps the value from the
                                // 11-character rule.
                                foreach (var vk in ksd.SigortaliVN.ToList())
                                {
                                    foreach (var g in vk.TcVergi.ToList())
                                    {
                                        if (g.TCVRGNO != "0")
                                        {
                                            police.TCVergiNo = g.TCVRGNO;
                                            police.isTC = true;
                                        }
                                        else
                                        {
                                            police.TCVergiNo = g.VRGNO;
                                            police.isTC = false;
                                        }
                                    }
                                }
                                #endregion



                                police.isPolice = false;


                                // The insured's display name is built from the first name and
                                // surname with one space between them.
                                police.SigortaliUnvan = police.SigortaliAdi + " " + police.SigortaliSoyadi;
                                police.DisAcente = this.isDisAcente;
                                // The policy is added to the shared ked list, and the transfer
                                // count goes up.
                                ked.Add(police);
                                IsTransfer++;
                                // An accepted policy advances the progress counter twice (here and
                                // after the condition), while a skipped one advances it once.
                                barDurum.Durum += 1;
                            }
                            else
                            {
                                IsKayitli++;
                            }
                            barDurum.Durum += 1;
                        }
                    }
                    catch (Exception)
                    {
                        // A failure anywhere within one Policeler element counts as one IsHatali
                        // and one progress step. Any policies from that element already added to
                        // ked stay in the list.
                        IsHatali++;
                        barDurum.Durum += 1;
                    }
                }
            }
            catch (Exception)
            {
                IsHatali++;
                barDurum.Durum += 1;
            }
            // kew is called once after all elements are processed, even when loading failed, and
            // before the list is returned.
            kew();
            return ked;
        }
        /// <summary>
        /// Turns a compact day-month-year string into dd/MM/yyyy text. A 7-character input is taken
        /// to have a one-digit day and is padded, so "1032021" becomes "01/03/2021". Any other
        /// length is read as ddMMyyyy, so "15032021" becomes "15/03/2021". Input shorter than 8
        /// characters (other than 7) makes Substring throw, and characters after the eighth are
        /// ignored.
        /// </summary>
        private string kfp(string c)
        {

            string cout = string.Empty;
            if (c.Length == 7)
            {
                string day = c.Substring(0, 1);
                string month = c.Substring(1, 2);
                string year = c.Substring(3, 4);
                cout = "0" + day + "/" + month + "/" + year;
            }
            else
            {
                string day = c.Substring(0, 2);
                string month = c.Substring(2, 2);
                string year = c.Substring(4, 4);
                cout = day + "/" + month + "/" + year;
            }
            return cout;
        }

    }
}
