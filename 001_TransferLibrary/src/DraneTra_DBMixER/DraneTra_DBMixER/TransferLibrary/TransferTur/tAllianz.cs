
/*
 * Reads policy records from an XML document into PoliceSurrogate objects with installment lists,
 * adds the selected ones to havuz, keeps read, transferred, already-registered and failed counts,
 * and advances barDurum.Durum as it goes. veriGez builds a deferred LINQ projection of the XML and
 * walks it twice: once to count policies and once to convert them. During conversion it checks
 * each policy against kontrol, Branslar and ZeyilTipi, and against gpz for payment type.
 * digitalGiris and digitalMernis run fixed sequences of instance calls that share state through
 * fields such as gqg, gqd and adi; digitalMernis calls digitalGiris first so that gqg is set
 * before it branches on it. gostercNormal and gostercYeni each send one HTTP request carrying the
 * cookies held in gqd, then pass a value matched in the response headers back into gqd through
 * grs.
 */
using BeltaVik;

namespace TransferLibrary
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Net;
    using System.IO;
    using System.Xml;
    using System.Xml.Linq;
    using System.Text;
    using System.Web;
    using System.Text.RegularExpressions;
    using System.Timers;
    using System.Drawing.Imaging;
    using TransferLibrary.ServicePolice;

    public partial class tAllianz
    {
        /// <summary>
        /// Allianz deki verileri gez
        /// </summary>
        /// <param name="file">Xml dosya yolu ya da xml içeriği</param>
        private void veriGez(string file)
        {
            // If file contains the dz.ctf(-1751874517) text it is parsed as XML markup; otherwise
            // it is passed to XDocument.Load as a path or URI.
            XDocument doc;
            if (file.IndexOf(dz.ctf(-1751874517)) > -1)
                doc = XDocument.Parse(file);
            else
                doc = XDocument.Load(file);

            // The projection is deferred: nothing is read until it is enumerated, and each foreach
            // below re-runs it, so the counting pass and the conversion pass each build fresh
            // objects. Missing child elements become null through the (string) casts instead of
            // throwing.
            var sres = from osut in doc.Descendants(dz.ctf(-1751874502))
                       select new
                       {
                           // Each result element under a matched root yields one group of
                           // policies. Policies are found with Descendants, so they may sit at any
                           // depth below the group.
                           Sonuclar = from eks in osut.Elements(dz.ctf(-1751894714))
                                      select new
                                      {
                                          Policeler = from police in eks.Descendants(dz.ctf(-1751817497))
                                                      select new
                                                      {
                                                          // All policy fields stay raw strings here, and Kur
                                                          // is fixed at 1 for every policy. Dates, amounts and
                                                          // names are converted later inside the per-policy
                                                          // try, so a malformed value fails only that policy.
                                                          PoliceNo = (string)police.Element(dz.ctf(-1751784446)),
                                                          ZeyilNo = (string)police.Element(dz.ctf(-1751837870)),
                                                          ZeyilKodu = (string)police.Element(dz.ctf(-1751837869)),
                                                          YenilemeNo = (string)police.Element(dz.ctf(-1751825834)),
                                                          Acente = (string)police.Element(dz.ctf(-1751824976)),
                                                          UrunKodu = (string)police.Element(dz.ctf(-1751837803)),
                                                          TanzimTarihi = (string)police.Element(dz.ctf(-1751825059)),
                                                          BaslangicTarihi = (string)police.Element(dz.ctf(-1751837746)),
                                                          BitisTarihi = (string)police.Element(dz.ctf(-1751837833)),
                                                          NetPrim = (string)police.Element(dz.ctf(-1751806185)),
                                                          BrutPrim = (string)police.Element(dz.ctf(-1751827660)),
                                                          Komisyon = (string)police.Element(dz.ctf(-1751806340)),
                                                          SigortaEttirenAdi = (string)police.Element(dz.ctf(-1751817005)),
                                                          UnvanAdi = (string)police.Element(dz.ctf(-1751883199)),
                                                          SigortaEttirenTC = (string)police.Element(dz.ctf(-1751757347)),
                                                          VergiNo = (string)police.Element(dz.ctf(-1751778803)),
                                                          AdresNo = (string)police.Element(dz.ctf(-1751876586)),
                                                          Adres = (string)police.Element(dz.ctf(-1751824755)),
                                                          OdemeKodu = (string)police.Element(dz.ctf(-1751837858)),
                                                          DovizTipi = (string)police.Element(dz.ctf(-1751876775)),
                                                          Kur = 1f,
                                                          Sigortalilar = from taliP in police.Descendants(dz.ctf(-1751757485))
                                                                         select new
                                                                         {
                                                                             // Insured persons are nested under each insured
                                                                             // group, and veriGez later reads only the first
                                                                             // person of each group.
                                                                             Kisiler = from TaliPar in taliP.Descendants(dz.ctf(-1751756851))
                                                                                       select new
                                                                                       {
                                                                                           // TCKimlikNo uses the same element key as the
                                                                                           // policyholder's SigortaEttirenTC, while this
                                                                                           // VergiNo uses a different key from the policy-level
                                                                                           // VergiNo.
                                                                                           Adi = (string)TaliPar.Element(dz.ctf(-1751816682)),
                                                                                           Unvan = (string)TaliPar.Element(dz.ctf(-1751781689)),
                                                                                           TCKimlikNo = (string)TaliPar.Element(dz.ctf(-1751757347)),
                                                                                           VergiNo = (string)TaliPar.Element(dz.ctf(-1751779555))
                                                                                       }
                                                                         },
                                                          Taksitler = from taksit in police.Descendants(dz.ctf(-1751800590))
                                                                      select new
                                                                      {
                                                                          // Payment rows sit under installment groups and are
                                                                          // later numbered consecutively across all groups.
                                                                          Odemeler = from odeme in taksit.Descendants(dz.ctf(-1751793253))
                                                                                     select new
                                                                                     {
                                                                                         // Tutar is written here but parsed only when
                                                                                         // Odemeler is enumerated inside the installment try
                                                                                         // below. There, a missing amount element throws a
                                                                                         // NullReferenceException and a bad number a
                                                                                         // FormatException, and either one sends the policy
                                                                                         // to the single-installment fallback.
                                                                                         Tarih = (string)odeme.Element(dz.ctf(-1751796649)),
                                                                                         Tutar = double.Parse((string)odeme.Element(dz.ctf(-1751801999)).Element(dz.ctf(-1751809094)), NumberStyles.Float, new CultureInfo(dz.ctf(-1751812496)))
                                                                                     }
                                                                      }
                                                      }
                                      }
                       };

            // The first pass adds the number of policies in every group to IsOkunan before any
            // conversion, so the total is known before per-policy progress starts.
            foreach (var Rsut in sres)
            {
                foreach (var RsutSub in Rsut.Sonuclar)
                {
                    this.IsOkunan += RsutSub.Policeler.Count();
                }
            }
            #region Servis Tarama
            // One progress step marks the start of the conversion pass. After that, each policy
            // advances barDurum.Durum twice when transferred and once when already registered or
            // failed.
            this.barDurum.Durum++;
            foreach (var Servis in sres)
            {
                foreach (var Rsut in Servis.Sonuclar)
                {
                    foreach (var Donus in Rsut.Policeler)
                    {
                        // Any exception while converting a policy lands in the catch at the end,
                        // which counts it in IsHatali and moves on. Nothing reaches havuz for that
                        // policy because havuz.Add is the last step.
                        try
                        {
                            // If the endorsement number contains the current year as text, every
                            // occurrence of that year is removed; for example, the current year's
                            // four digits followed by 3 becomes just 3. The stripped value is used
                            // both for the duplicate check and for PoliceS.ZeyilNo.
                            string zeyilNo = Donus.ZeyilNo.IndexOf(DateTime.Now.Year.ToString()) > -1 ? Donus.ZeyilNo.Replace(DateTime.Now.Year.ToString(), String.Empty) : Donus.ZeyilNo;
                            // kayitli is true when kontrol already holds an entry with the same
                            // policy number and the same stripped endorsement number.
                            bool kayitli = kontrol.Where(cp => cp.PoliceNo == Donus.PoliceNo && cp.ZeyilNo == zeyilNo).Count() > 0;

                            // isKosullu flips the selection. When it is false, only policies not
                            // yet in kontrol are converted; when it is true, only those already in
                            // kontrol are. Every other policy is counted in IsKayitli.
                            if ((!kayitli && !isKosullu) || (kayitli && isKosullu))
                            {
                                #region Etransfer veri Havuzuna Atma
                                PoliceSurrogate PoliceS = new PoliceSurrogate();
                                // Dates arrive as eight-character year-month-day text. Characters
                                // 6–7 give the day, 4–5 the month and 0–3 the year; these are
                                // rejoined in day, month, year order with the dz.ctf(-1751815718)
                                // separator and parsed by DateTime.Parse under the current
                                // culture. A shorter or null string throws and fails the policy.
                                PoliceS.TanzimTarihi = DateTime.Parse(Donus.TanzimTarihi.Substring(6, 2) + dz.ctf(-1751815718) + Donus.TanzimTarihi.Substring(4, 2) + dz.ctf(-1751815718) + Donus.TanzimTarihi.Substring(0, 4));
                                PoliceS.BaslangicTarihi = DateTime.Parse(Donus.BaslangicTarihi.Substring(6, 2) + dz.ctf(-1751815718) + Donus.BaslangicTarihi.Substring(4, 2) + dz.ctf(-1751815718) + Donus.BaslangicTarihi.Substring(0, 4));
                                // An empty end date falls back to the start date, so the policy
                                // ends on the day it starts.
                                if (Donus.BitisTarihi == String.Empty)
                                    PoliceS.BitisTarihi = DateTime.Parse(Donus.BaslangicTarihi.Substring(6, 2) + dz.ctf(-1751815718) + Donus.BaslangicTarihi.Substring(4, 2) + dz.ctf(-1751815718) + Donus.BaslangicTarihi.Substring(0, 4));
                                else
                                    PoliceS.BitisTarihi = DateTime.Parse(Donus.BitisTarihi.Substring(6, 2) + dz.ctf(-1751815718) + Donus.BitisTarihi.Substring(4, 2) + dz.ctf(-1751815718) + Donus.BitisTarihi.Substring(0, 4));
                                PoliceS.UrunKodu = Donus.UrunKodu;
                                PoliceS.PoliceNo = Donus.PoliceNo;

                                PoliceS.ZeyilNo = zeyilNo;

                                PoliceS.YenilemeNo = Donus.YenilemeNo;

                                // SirketKodu reuses the same dz.ctf key that names the PoliceNo
                                // element in the query.
                                PoliceS.SirketAdi = dz.ctf(-1751814408);
                                PoliceS.SirketKodu = dz.ctf(-1751784446);
                                // AcenteNo keeps only the agency text before the first
                                // dz.ctf(-1751816087) marker, or the whole text when the marker is
                                // absent; SirketKullanici keeps the full text.
                                PoliceS.AcenteNo = Donus.Acente.IndexOf(dz.ctf(-1751816087)) > -1 ? Donus.Acente.Substring(0, Donus.Acente.IndexOf(dz.ctf(-1751816087))) : Donus.Acente;

                                PoliceS.SirketKullanici = Donus.Acente;
                                // Amounts are parsed with one fixed culture, so the decimal
                                // separator does not depend on the machine's settings. A null
                                // amount throws and fails the policy.
                                PoliceS.NetPrimTL = Decimal.Parse(Donus.NetPrim, new CultureInfo(dz.ctf(-1751812496)));
                                PoliceS.BrutPrimTL = Decimal.Parse(Donus.BrutPrim, new CultureInfo(dz.ctf(-1751812496)));
                                PoliceS.KomisyonTL = Decimal.Parse(Donus.Komisyon, new CultureInfo(dz.ctf(-1751812496)));
                                PoliceS.DKomisyon = 0m;

                                // No currency conversion is done: the plain amounts equal the TL
                                // amounts, which matches Kur being 1.
                                PoliceS.NetPrim = PoliceS.NetPrimTL;
                                PoliceS.BrutPrim = PoliceS.BrutPrimTL;
                                PoliceS.Komisyon = PoliceS.KomisyonTL;

                                PoliceS.DKomisyon = 0m;

                                // One DovizTipi value is replaced by another; all other values
                                // pass through unchanged.
                                PoliceS.DovizTipi = Donus.DovizTipi == dz.ctf(-1751890070) ? dz.ctf(-1751816181) : Donus.DovizTipi;
                                PoliceS.Kur = Donus.Kur;
                                PoliceS.SirketID = SirketSifre;

                                #region Sigortali Bilgisi
                                // Because of the break, only the first person of each insured
                                // group is read. With several groups, the values from the last
                                // group's first person remain.
                                foreach (var Sigortali in Donus.Sigortalilar)
                                {
                                    foreach (var Kisi in Sigortali.Kisiler)
                                    {
                                        if (Kisi.Adi != null)
                                        {
                                            PoliceS.SigortaliAdi = Kisi.Adi;
                                        }
                                        else { PoliceS.SigortaliAdi = Kisi.Unvan; }

                                        // A missing TC element gives null, which does not equal
                                        // String.Empty, so isTC is also true then and TCVergiNo
                                        // becomes null.
                                        PoliceS.isTC = Kisi.TCKimlikNo != String.Empty;
                                        PoliceS.TCVergiNo = Kisi.TCKimlikNo != String.Empty ? Kisi.TCKimlikNo : Kisi.VergiNo;

                                        // For a person with a TC number the name is split on
                                        // spaces. Two words give first name and surname. With
                                        // three words A B C, A and B are rejoined with the
                                        // dz.ctf(-1751816141) separator as the first name and C
                                        // becomes the surname. A single word stays whole and
                                        // leaves the surname unset.
                                        if (PoliceS.isTC)
                                        {
                                            String[] AdSoyad = PoliceS.SigortaliAdi.Split(' ');
                                            if (AdSoyad.Count() == 2)
                                            {
                                                PoliceS.SigortaliAdi = AdSoyad[0].ToString();
                                                PoliceS.SigortaliSoyadi = AdSoyad[1].ToString();
                                            }
                                            else if (AdSoyad.Count() > 2)
                                            {
                                                PoliceS.SigortaliAdi = String.Join(dz.ctf(-1751816141), AdSoyad, 0, AdSoyad.Length - 1);
                                                PoliceS.SigortaliSoyadi = AdSoyad[AdSoyad.Length - 1].ToString();
                                            }
                                        }
                                        break;
                                    }
                                }
                                #endregion

                                // The title is built again after the fallback to the policyholder
                                // and once more before the record is added, so only the final
                                // build is kept.
                                PoliceS.SigortaliUnvan = PoliceS.SigortaliAdi + dz.ctf(-1751816141) + PoliceS.SigortaliSoyadi;

                                PoliceS.SirketID = SirketSifre;
                                // A payment code equal to dz.ctf(-1751816192) forces virtual POS;
                                // otherwise the instance's SanalPos setting is used.
                                PoliceS.SanalPos = Donus.OdemeKodu == dz.ctf(-1751816192) ? true : SanalPos;

                                // TahsilatSekli is taken from SanalPos at this point, before the
                                // gpz lookup further down can still set SanalPos to true.
                                PoliceS.TahsilatSekli = PoliceS.SanalPos ? 1 : 0;
                                PoliceS.Plaka = String.Empty;
                                PoliceS.KayitTarihi = PoliceS.TanzimTarihi;

                                // The policyholder name comes from SigortaEttirenAdi, or from
                                // UnvanAdi when that is absent. It is split into first name and
                                // surname only when a TC number is present, using the same
                                // two-word and many-word rules as for the insured person. When
                                // both are null, the name fields stay unset.
                                if (Donus.SigortaEttirenAdi != null)
                                {
                                    PoliceS.SigortaEttirenAdi = Donus.SigortaEttirenAdi;

                                    if (Donus.SigortaEttirenTC != String.Empty)
                                    {
                                        String[] AdSoyad = PoliceS.SigortaEttirenAdi.Split(' ');
                                        if (AdSoyad.Count() == 2)
                                        {
                                            PoliceS.SigortaEttirenAdi = AdSoyad[0].ToString();
                                            PoliceS.SigortaEttirenSoyadi = AdSoyad[1].ToString();
                                        }
                                        else if (AdSoyad.Count() > 2)
                                        {
                                            PoliceS.SigortaEttirenAdi = String.Join(dz.ctf(-1751816141), AdSoyad, 0, AdSoyad.Length - 1);
                                            PoliceS.SigortaEttirenSoyadi = AdSoyad[AdSoyad.Length - 1].ToString();
                                        }
                                    }

                                }
                                else if (Donus.UnvanAdi != null)
                                {
                                    PoliceS.SigortaEttirenAdi = Donus.UnvanAdi;

                                    if (Donus.SigortaEttirenTC != String.Empty)
                                    {
                                        String[] AdSoyad = PoliceS.SigortaEttirenAdi.Split(' ');
                                        if (AdSoyad.Count() == 2)
                                        {
                                            PoliceS.SigortaEttirenAdi = AdSoyad[0].ToString();
                                            PoliceS.SigortaEttirenSoyadi = AdSoyad[1].ToString();
                                        }
                                        else if (AdSoyad.Count() > 2)
                                        {
                                            PoliceS.SigortaEttirenAdi = String.Join(dz.ctf(-1751816141), AdSoyad, 0, AdSoyad.Length - 1);
                                            PoliceS.SigortaEttirenSoyadi = AdSoyad[AdSoyad.Length - 1].ToString();
                                        }
                                    }
                                }


                                // With an empty TC the tax number is used instead, and the holder
                                // is flagged as not a TC person.
                                PoliceS.SigortaEttirenTCVergi = Donus.SigortaEttirenTC == String.Empty ? Donus.VergiNo : Donus.SigortaEttirenTC;
                                PoliceS.SigortaEttirenAdresNo = Donus.AdresNo;
                                PoliceS.SigortaEttirenisTC = Donus.SigortaEttirenTC == String.Empty ? false : true;

                                #region BelgeAdres
                                // The address is split only when it contains the
                                // dz.ctf(-1751793878) marker. The split expects at least four
                                // comma-separated parts, the second being a province name followed
                                // by a code whose first two characters become the province code
                                // and whose full text is also stored as the district code. A
                                // shorter address raises an index error, and the catch keeps the
                                // full address text.
                                if (Donus.Adres.IndexOf(dz.ctf(-1751793878)) > -1)
                                {
                                    try
                                    {
                                        String[] adr = Donus.Adres.Trim().Split(',');
                                        String[] il = adr[1].Trim().Split(' ');
                                        PoliceS.SigortaEttirenIlAdi = il[0].ToUpper();
                                        PoliceS.SigortaEttirenIlKodu = il[1].Substring(0, 2);

                                        PoliceS.SigortaEttirenIlceAdi = adr[2].Trim().ToUpper();
                                        PoliceS.SigortaEttirenIlceKodu = il[1];
                                        PoliceS.SigortaEttirenAdresi = adr[3].Trim();
                                    }
                                    catch
                                    {
                                        PoliceS.SigortaEttirenAdresi = Donus.Adres;
                                    }
                                }
                                else
                                {
                                    PoliceS.SigortaEttirenAdresi = Donus.Adres;
                                }
                                #endregion

                                // The query reads no address for insured persons, so the insured
                                // address fields are copied from the policyholder's.
                                PoliceS.SigortaliAdres = PoliceS.SigortaEttirenAdresi;
                                PoliceS.SigortaliIlAdi = PoliceS.SigortaEttirenIlAdi;
                                PoliceS.SigortaliIlKodu = PoliceS.SigortaEttirenIlKodu;
                                PoliceS.SigortaliIlceAdi = PoliceS.SigortaEttirenIlceAdi;
                                PoliceS.SigortaliIlceKodu = PoliceS.SigortaEttirenIlceKodu;

                                PoliceS.Ay = PoliceS.TanzimTarihi.Month;
                                PoliceS.Yil = PoliceS.TanzimTarihi.Year;

                                // When no insured person supplied a name, the insured name, number
                                // and TC flag are taken from the policyholder.
                                if (PoliceS.SigortaliAdi == null)
                                {
                                    PoliceS.SigortaliAdi = PoliceS.SigortaEttirenAdi;
                                    PoliceS.SigortaliSoyadi = PoliceS.SigortaEttirenSoyadi;
                                    PoliceS.TCVergiNo = PoliceS.SigortaEttirenTCVergi;
                                    PoliceS.isTC = PoliceS.SigortaEttirenisTC;
                                }

                                PoliceS.SigortaliUnvan = PoliceS.SigortaliAdi + dz.ctf(-1751816141) + PoliceS.SigortaliSoyadi;

                                // If virtual POS is still off and gpz holds a record with this
                                // policy number, the first such record decides. SanalPos becomes
                                // true when its OdemeTipi equals either of two dz.ctf values.
                                if (!PoliceS.SanalPos && gpz.Exists(cp => cp.PoliceNo == PoliceS.PoliceNo))
                                {
                                    var onay = gpz.Find(cp => cp.PoliceNo == PoliceS.PoliceNo);
                                    PoliceS.SanalPos = onay.OdemeTipi == dz.ctf(-1751874455) | onay.OdemeTipi == dz.ctf(-1751800048) ? true : false;
                                }

                                // Installments are numbered from 1 across all payment rows of all
                                // installment groups.
                                PoliceS.Taksit = new List<TaksitlerSurregate>();

                                #region Taksitler
                                try
                                {

                                    Int32 i = 1;
                                    foreach (var Taksit in Donus.Taksitler)
                                    {
                                        foreach (var Odeme in Taksit.Odemeler)
                                        {
                                            var TaksitlerSyb = new TaksitlerSurregate();
                                            TaksitlerSyb.TaksitNo = i;
                                            // Payment dates use the same day-month-year rebuild as
                                            // the policy dates; a null or short date throws and
                                            // leads to the fallback installment.
                                            TaksitlerSyb.Tarih = DateTime.Parse(Odeme.Tarih.Substring(6, 2) + dz.ctf(-1751815718) + Odeme.Tarih.Substring(4, 2) + dz.ctf(-1751815718) + Odeme.Tarih.Substring(0, 4));
                                            // An installment dated before the issue date, or any
                                            // installment of a policy with a negative gross
                                            // premium, gets a date derived from the issue date.
                                            // The first keeps the issue date and later ones add
                                            // i−1 months, so installment 3 falls two months after
                                            // issue.
                                            if (TaksitlerSyb.Tarih < PoliceS.TanzimTarihi || PoliceS.BrutPrim < 0m)
                                            {
                                                if (i == 1)
                                                    TaksitlerSyb.Tarih = PoliceS.TanzimTarihi;
                                                else
                                                    TaksitlerSyb.Tarih = PoliceS.TanzimTarihi.AddMonths(i - 1);
                                            }

                                            // On a negative gross premium, positive installment
                                            // amounts are negated so they match the premium's
                                            // sign.
                                            TaksitlerSyb.Tutar = (decimal)Odeme.Tutar;
                                            if (PoliceS.BrutPrim < decimal.Zero && TaksitlerSyb.Tutar > decimal.Zero) TaksitlerSyb.Tutar *= -1m;
                                            TaksitlerSyb.OdenenTutar = decimal.Zero;
                                            TaksitlerSyb.AlinanTutar = decimal.Zero;

                                            TaksitlerSyb.SanalPos = PoliceS.SanalPos;
                                            TaksitlerSyb.isPolice = false;
                                            TaksitlerSyb.isSirket = true;

                                            PoliceS.Taksit.Add(TaksitlerSyb);
                                            i++;
                                        }
                                    }
                                }
                                catch
                                {
                                    // On any exception while building installments, one
                                    // installment for the whole gross premium, dated at the policy
                                    // start date, is appended.
                                    var TaksitlerSyb = new TaksitlerSurregate();
                                    TaksitlerSyb.TaksitNo = 1;
                                    TaksitlerSyb.Tarih = PoliceS.BaslangicTarihi;
                                    TaksitlerSyb.Tutar = PoliceS.BrutPrim;

                                    if (PoliceS.BrutPrim < decimal.Zero && TaksitlerSyb.Tutar > decimal.Zero) TaksitlerSyb.Tutar *= -1m;
                                    TaksitlerSyb.OdenenTutar = decimal.Zero;
                                    TaksitlerSyb.AlinanTutar = decimal.Zero;

                                    TaksitlerSyb.SanalPos = PoliceS.SanalPos;
                                    TaksitlerSyb.isPolice = false;
                                    TaksitlerSyb.isSirket = true;

                                    PoliceS.Taksit.Add(TaksitlerSyb);
                                }
                                #endregion

                                try
                                {
                                    // The branch is looked up by product code. An unknown code
                                    // sets only BransNo to 19 and leaves Brans unset; any
                                    // exception leaves both unchanged.
                                    var Bsn = Branslar.branslar.Find(cp => cp.BransKodu == PoliceS.UrunKodu);
                                    if (Bsn != null)
                                    {
                                        PoliceS.Brans = Bsn.BransAdi;
                                        PoliceS.BransNo = Bsn.BransNo;
                                    }
                                    else
                                    {
                                        PoliceS.BransNo = 19;
                                    }
                                }
                                catch
                                { }

                                // A negative gross premium marks the record inactive by default.
                                PoliceS.isAktif = (PoliceS.BrutPrim < decimal.Zero ? false : true);

                                try
                                {
                                    // The first element of the ZeyilTipi.Zeyil result becomes
                                    // ZeyilKodu, or the dz.ctf(-1751817934) value when it is null.
                                    // A non-null second element is parsed as a bool and overrides
                                    // isAktif. Any exception keeps the earlier values.
                                    var ZeyilKoduS = ZeyilTipi.Zeyil(Donus.ZeyilKodu, dz.ctf(-1751784446));
                                    PoliceS.ZeyilKodu = ZeyilKoduS[0] == null ? dz.ctf(-1751817934) : ZeyilKoduS[0].ToString();
                                    if (ZeyilKoduS[1] != null) PoliceS.isAktif = bool.Parse(ZeyilKoduS[1].ToString());
                                }
                                catch
                                { }

                                PoliceS.isPolice = false;
                                PoliceS.SigortaliUnvan = PoliceS.SigortaliAdi + dz.ctf(-1751816141) + PoliceS.SigortaliSoyadi;

                                PoliceS.DisAcente = isDisAcente;

                                // Adding to havuz is the last conversion step, so a policy that
                                // throws earlier never reaches havuz or IsTransfer.
                                havuz.Add(PoliceS);
                                ++this.IsTransfer;
                                #endregion
                                this.barDurum.Durum++;
                            }
                            else
                            {
                                // Policies left out by the isKosullu rule are counted here as
                                // already registered.
                                ++this.IsKayitli;
                            }
                            this.barDurum.Durum++;
                        }
                        catch
                        {
                            ++this.IsHatali;
                            this.barDurum.Durum++;
                        }
                    }
                }
            }

            #endregion
        }

        /// <summary>
        /// Maps an endorsement code to another by exact comparison against a fixed chain of dz.ctf
        /// values. The first equal value wins, and an unmatched or null input returns an empty
        /// string. Each input is mapped once, even where a result value also appears as an input
        /// further down the chain.
        /// </summary>
        private string zeyilCevir(string zeyil)
        {
            string result = String.Empty;

            if (zeyil == dz.ctf(-1751816192)) result = dz.ctf(-1751887870);
            else if (zeyil == dz.ctf(-1751895434)) result = dz.ctf(-1751900420);
            else if (zeyil == dz.ctf(-1751817766)) result = dz.ctf(-1751905066);
            else if (zeyil == dz.ctf(-1751895448)) result = dz.ctf(-1751890112);
            else if (zeyil == dz.ctf(-1751817774)) result = dz.ctf(-1751900427);
            else if (zeyil == dz.ctf(-1751817950)) result = dz.ctf(-1751887845);
            else if (zeyil == dz.ctf(-1751817942)) result = dz.ctf(-1751810174);
            else if (zeyil == dz.ctf(-1751900392)) result = dz.ctf(-1751895533);
            else if (zeyil == dz.ctf(-1751814766)) result = dz.ctf(-1751905233);
            else if (zeyil == dz.ctf(-1751817974)) result = dz.ctf(-1751900470);
            else if (zeyil == dz.ctf(-1751817934)) result = dz.ctf(-1751817974);
            else if (zeyil == dz.ctf(-1751817926)) result = dz.ctf(-1751895448);
            else if (zeyil == dz.ctf(-1751900470)) result = dz.ctf(-1751900392);
            else if (zeyil == dz.ctf(-1751896729)) result = dz.ctf(-1751895455);
            else if (zeyil == dz.ctf(-1751900634)) result = dz.ctf(-1751900477);
            else if (zeyil == dz.ctf(-1751877324)) result = dz.ctf(-1751900314);

            return result;
        }

        /// <summary>
        /// Sigortacı payal da login girişi
        /// </summary>
        /// <returns></returns>
        public string digitalGiris()
        {
            // result is never assigned after this, so digitalGiris returns an empty string on both
            // paths; callers read gqg instead.
            string result = String.Empty;
            // The first chain passes a string from step to step, starting with the value from
            // loginCas1, and barDurum.Durum advances once after each step.
            string login1 = loginCas1();
            barDurum.Durum++;
            login1 = grx(login1);
            barDurum.Durum++;
            login1 = gry(login1);
            barDurum.Durum++;
            login1 = grz(login1);
            barDurum.Durum++;
            login1 = gsa(login1);
            barDurum.Durum++;

            // A non-empty string after the first chain sets gqg true and runs the second chain and
            // the parameterless rp calls in order. An empty string sets gqg false and skips them.
            if (login1 != String.Empty)
            {
                gqg = true;
                login1 = gsb(login1);
                barDurum.Durum++;
                login1 = gsc(login1);
                barDurum.Durum++;
                login1 = gsd(login1);
                barDurum.Durum++;
                login1 = gse(login1);
                barDurum.Durum++;
                rpf();
                barDurum.Durum++;
                rpg();
                barDurum.Durum++;
                rph();
                barDurum.Durum++;
                rpi();
                barDurum.Durum++;
                rpj();
                barDurum.Durum++;
                gsh();
                barDurum.Durum++;

                return result;
            }
            gqg = false;
            return result;
        }
        /// <summary>
        /// Mernis Sorgusu
        /// </summary>
        public bool digitalMernis()
        {
            // Any exception anywhere in the sequence makes the result false; otherwise success
            // depends only on adi being non-empty at the end.
            bool result = true;
            try
            {
                // digitalGiris runs first because it sets gqg, which picks the branch below; its
                // return value is discarded.
                digitalGiris();
                gostercNormal();
                barDurum.Durum++;
                gostercYeni();
                barDurum.Durum++;
                // gqg chooses between the rop and ror pair and the rot and row pair.
                if (gqg)
                {
                    rop();
                    barDurum.Durum++;
                    ror();
                    barDurum.Durum++;
                }
                else
                {
                    rot();
                    barDurum.Durum++;
                    row();
                    barDurum.Durum++;
                }
                // gsa through gse are called here without arguments, unlike in digitalGiris. The
                // string from gsa passes through grv and grw into rpc.
                string r = gsa();
                barDurum.Durum++;
                r = grv(r);
                barDurum.Durum++;
                r = grw(r);
                barDurum.Durum++;
                rpc(r);
                barDurum.Durum++;
                rpa();
                barDurum.Durum++;
                gsb();
                barDurum.Durum++;
                gsc();
                barDurum.Durum++;
                gsd();
                barDurum.Durum++;
                rpe();
                barDurum.Durum++;
                gse();
                barDurum.Durum++;
                gsf();
                barDurum.Durum++;

                // adi is read only after every call has run, so the result reflects whatever the
                // sequence left in it.
                result = adi != String.Empty ? true : false;
            }
            catch
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Sends one request built from gqj and the cookies in gqd, then stores back into gqd a
        /// value matched in the response headers.
        /// </summary>
        private void gostercNormal()
        {
            System.Net.HttpWebRequest http;
            // The body is gqj wrapped between two dz.ctf values and encoded as UTF-8.
            // ContentLength is later set from this same array's length, so the two must stay in
            // step.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(dz.ctf(-1751874436) + gqj + dz.ctf(-1751874172));
            http = (HttpWebRequest)WebRequest.Create(dz.ctf(-1751873877));

            CookieContainer cook = new CookieContainer();
            // Every cookie in gqd is replayed under one fixed URI.
            foreach (var c in gqd) cook.Add(new Uri(dz.ctf(-1751873845)), new Cookie(c.Name, c.Value));

            // Redirects are not followed, so the headers read below belong to this response itself
            // and not to a page it points to.
            http.AllowAutoRedirect = false;
            // A proxy is used when isProxy is set or proxy credentials are enabled; credentials
            // are attached only in the second case.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                System.Net.WebProxy myproxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    myproxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                http.Proxy = myproxy;
            }

            http.Method = dz.ctf(-1751901272);
            http.ContentLength = bytes.Length;
            http.CookieContainer = cook;
            http.Referer = dz.ctf(-1751874011);
            http.Accept = dz.ctf(-1751873950);
            http.UserAgent = dz.ctf(-1751877300);
            http.ContentType = dz.ctf(-1751876228);
            http.Host = dz.ctf(-1751873926);
            // WebHeaderCollection.Add with a single string expects a whole header line in
            // name-colon-value form.
            http.Headers.Add(dz.ctf(-1751901870));
            http.Headers.Add(dz.ctf(-1751873956));
            http.Headers.Add(dz.ctf(-1751873627));

            // The body is written and the stream closed before GetResponse, which sends the
            // request and waits for the reply.
            Stream os = http.GetRequestStream();
            os.Write(bytes, 0, bytes.Length);
            os.Close();

            WebResponse webResponse = http.GetResponse();
            string gelen = new StreamReader(webResponse.GetResponseStream()).ReadToEnd();

            HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(gelen);

            // The whole header collection is flattened into one text block so a single regex can
            // search it.
            var headers = webResponse.Headers.ToString() + Environment.NewLine + Environment.NewLine;

            Regex regex = new Regex(dz.ctf(-1751901553), RegexOptions.IgnoreCase);

            Match mc = regex.Match(headers);
            if (mc.Success)
            {
                // The first 12 characters of the match are dropped, and the rest is passed to grs
                // with the current gqd; the result replaces gqd. When nothing matches, gqd stays
                // as it was.
                String cookiAl = mc.Value.Substring(12);
                gqd = grs(gqd, cookiAl);
            }
        }
        /// <summary>
        /// Follows the same request flow as gostercNormal, but with a fixed body, a different URL,
        /// referer, accept and content type, and three more headers; it updates gqd the same way.
        /// </summary>
        private void gostercYeni()
        {

            System.Net.HttpWebRequest http;
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(dz.ctf(-1751873658));
            http = (HttpWebRequest)WebRequest.Create(dz.ctf(-1751873565));

            CookieContainer cook = new CookieContainer();
            // When called from digitalMernis, the cookies replayed here include any value
            // gostercNormal just merged into gqd.
            foreach (var c in gqd) cook.Add(new Uri(dz.ctf(-1751873845)), new Cookie(c.Name, c.Value));

            http.AllowAutoRedirect = false;
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                System.Net.WebProxy myproxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    myproxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                http.Proxy = myproxy;
            }

            http.Method = dz.ctf(-1751901272);
            http.ContentLength = bytes.Length;
            http.CookieContainer = cook;
            // The referer is set to the same value as the request URL.
            http.Referer = dz.ctf(-1751873565);
            http.Accept = dz.ctf(-1751889600);
            http.UserAgent = dz.ctf(-1751877300);
            http.ContentType = dz.ctf(-1751901249);
            http.Host = dz.ctf(-1751873926);
            http.Headers.Add(dz.ctf(-1751901870));
            http.Headers.Add(dz.ctf(-1751873731));
            http.Headers.Add(dz.ctf(-1751873763));
            http.Headers.Add(dz.ctf(-1751873627));
            http.Headers.Add(dz.ctf(-1751873691));
            http.Headers.Add(dz.ctf(-1751873714));

            Stream os = http.GetRequestStream();
            os.Write(bytes, 0, bytes.Length);
            os.Close();

            WebResponse webResponse = http.GetResponse();
            string gelen = new StreamReader(webResponse.GetResponseStream()).ReadToEnd();

            HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(gelen);

            var headers = webResponse.Headers.ToString() + Environment.NewLine + Environment.NewLine;

            Regex regex = new Regex(dz.ctf(-1751901553), RegexOptions.IgnoreCase);

            // Same header match and cookie merge as in gostercNormal.
            Match mc = regex.Match(headers);
            if (mc.Success)
            {
                String cookiAl = mc.Value.Substring(12);
                gqd = grs(gqd, cookiAl);
            }
        }
    }
}
