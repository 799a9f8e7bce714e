/*
 * Builds the default coverage option lists for a quote, chosen by a company code and, for the
 * traffic product, by a vehicle usage type. teminatAlTrafik and teminatAlSaglik each create a
 * fresh Teminat and fill local TeminatBilgi lists and a list of Panel flags in a switch on sKodu.
 * They then assign those lists onto the kaskotem member and set that member on the new Teminat.
 * Each summary string on the result, such as UrunKodu or OdemePlani, is the Value of the first
 * entry in its list whose Default is true, or an empty string when no entry has it. KaskoTeminat,
 * nested below, holds lists of the same kinds as plain get/set properties over private fields.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Xml.Serialization;

namespace BeltaVik
{
    public partial class Teminat
    {
        #region Methods
        /// <summary>
        /// Returns a new Teminat for the traffic product in three steps. First, kt picks the fixed
        /// vehicle-attribute rows. Next, sKodu picks one company-specific group of option lists and
        /// Panel flags. Last, every list is written to kaskotem and the defaults are summarised. A
        /// code that matches neither a literal case nor one of the resource-loaded codes still gets
        /// a Panel with imm and urun set, but with empty lists, so all five summaries come out as
        /// empty strings.
        /// </summary>
        public Teminat teminatAlTrafik(String sKodu, string kt)
        {
            // A new result object is made on each call; this method fills only its kaskotem and
            // its summary strings.
            Teminat teminat = new Teminat();
            List<TeminatBilgi> trafik, urunTem, odemePlanTem, assistansTem, immTem, hukuksalkorumaTem;
            // Every list starts empty rather than null, so each property assignment and each Find
            // call at the end gets a list even when the chosen branch adds nothing to it.
            urunTem = new List<TeminatBilgi>();
            odemePlanTem = new List<TeminatBilgi>();
            assistansTem = new List<TeminatBilgi>();
            immTem = new List<TeminatBilgi>();
            hukuksalkorumaTem = new List<TeminatBilgi>();
            trafik = new List<TeminatBilgi>();
            // Panel entries tell which option groups the chosen code uses; each branch of the
            // switch below adds one Panel, sometimes with two flags set.
            List<Panel> panel = new List<Panel>();
            // String == is an ordinal, case-sensitive comparison, so a kt of "ticari" in lower
            // case matches neither branch and trafik stays empty.
            if (kt == "Ticari")
            {
                // These six rows carry fixed measurements and flags. Value and Rapor are equal on
                // every row except the fuel row, where the report text differs from the stored
                // value.
                trafik.Add(new TeminatBilgi { Teminat = Teminatlar.AraçBaşınaMaddi, Name = "GENİŞLİĞİ", Value = "2,20", KT = string.Empty, Rapor = "2,20" });
                trafik.Add(new TeminatBilgi { Teminat = Teminatlar.KazaBaşınaMaddi, Name = "YÜKSEKLİĞİ", Value = "3,20", KT = string.Empty, Rapor = "3,20" });
                trafik.Add(new TeminatBilgi { Teminat = Teminatlar.AraçBaşınaMaddi, Name = "UZUNLUĞU", Value = "6,10", KT = string.Empty, Rapor = "6,10" });
                trafik.Add(new TeminatBilgi { Teminat = Teminatlar.AraçBaşınaMaddi, Name = "DİZEL/ELEKTRİK", Value = "1,98", KT = string.Empty, Rapor = "LPG DIŞI" });
                trafik.Add(new TeminatBilgi { Teminat = Teminatlar.AraçBaşınaMaddi, Name = "TEKERLEK ÇAPI", Value = "252 EN/DIŞ", KT = string.Empty, Rapor = "252 EN/DIŞ" });
                trafik.Add(new TeminatBilgi { Teminat = Teminatlar.AraçBaşınaMaddi, Name = "TEHLİKELİ MADDE", Value = "Hayır", KT = string.Empty, Rapor = "Hayır" });
            }
            else if (kt == "Hususi" || kt == "Moskof" || kt == "Özel")
            {
                // These are the same six rows as the Ticari branch; only the fuel row's Rapor
                // differs, so reports tell the two usage groups apart while Value stays the same.
                trafik.Add(new TeminatBilgi { Teminat = Teminatlar.AraçBaşınaMaddi, Name = "GENİŞLİĞİ", Value = "2,20", KT = string.Empty, Rapor = "2,20" });
                trafik.Add(new TeminatBilgi { Teminat = Teminatlar.KazaBaşınaMaddi, Name = "YÜKSEKLİĞİ", Value = "3,20", KT = string.Empty, Rapor = "3,20" });
                trafik.Add(new TeminatBilgi { Teminat = Teminatlar.AraçBaşınaMaddi, Name = "UZUNLUĞU", Value = "6,10", KT = string.Empty, Rapor = "6,10" });
                trafik.Add(new TeminatBilgi { Teminat = Teminatlar.AraçBaşınaMaddi, Name = "DİZEL/ELEKTRİK", Value = "1,98", KT = string.Empty, Rapor = "Benzin" });
                trafik.Add(new TeminatBilgi { Teminat = Teminatlar.AraçBaşınaMaddi, Name = "TEKERLEK ÇAPI", Value = "252 EN/DIŞ", KT = string.Empty, Rapor = "252 EN/DIŞ" });
                trafik.Add(new TeminatBilgi { Teminat = Teminatlar.AraçBaşınaMaddi, Name = "TEHLİKELİ MADDE", Value = "Hayır", KT = string.Empty, Rapor = "Hayır" });
            }

            // Only constant codes can be case labels, so codes read from ResourceCache are tested
            // with if/else inside the default branch instead.
            switch (sKodu)
            {
                case "AXA":

                #region AXA Teminatları
                if (sKodu == "AXA")
                {
                        // Two IMM options are added and the second one is the default, so for this
                        // code IMM becomes "Dahil" and the other four summaries stay empty.
                        immTem.Add(new TeminatBilgi { Name = "Maddi Hasar", Value = "Dahil", KT = string.Empty, Rapor = "Dahil" });
                        immTem.Add(new TeminatBilgi { Name = "Araç Değer Kaybı", Value = "Dahil", Default = true, KT = string.Empty, Rapor = "Dahil" });
                        panel.Add(new Panel { imm = true });
                }
                break;
            #endregion
            case "MAPFRE":
                #region Mapfre Teminatları
                if (sKodu == "MAPFRE")
                {
                    // Five product options are added, with names and values read from
                    // ResourceCache by numeric key; the first is marked Default and so supplies
                    // UrunKodu.
                    urunTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948569023), Value = ResourceCache.GetString(948642620), Default = true, KT = string.Empty, Rapor = ResourceCache.GetString(948569023) });
                    urunTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948568916), Value = ResourceCache.GetString(948649750), KT = string.Empty, Rapor = ResourceCache.GetString(948568916) });
                    urunTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948568857), Value = ResourceCache.GetString(948649773), KT = string.Empty, Rapor = ResourceCache.GetString(948568857) });
                    urunTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948568868), Value = ResourceCache.GetString(948649160), KT = string.Empty, Rapor = ResourceCache.GetString(948568868) });
                    urunTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948568305), Value = ResourceCache.GetString(948649191), KT = string.Empty, Rapor = ResourceCache.GetString(948568305) });
                    panel.Add(new Panel { urun = true });
                }
                break;
            #endregion
            case "ERGO":
                #region Ergo Teminatlar
                if (sKodu == "ERGO")
                {
                    // The first entry is the default, so for this code OdemePlani is "Dahil" and
                    // the other summaries are empty.
                    odemePlanTem.Add(new TeminatBilgi { Name = "ÖNCEKİ_KAZA_YOK", Value = "Dahil", Default = true, KT = string.Empty, Rapor = "Dahil" });
                    odemePlanTem.Add(new TeminatBilgi { Name = "ÖNCEKİ_KAZA_VAR", Value = "Dahil", KT = string.Empty, Rapor = "Dahil" });
                    panel.Add(new Panel { odemeplani = true });
                }
                break;
            #endregion
            case "GROUPAMA":
                #region Groupama Teminatları
                if (sKodu == "GROUPAMA")
                {
                    // The third entry is the default, so for this code HukuksalKoruma becomes
                    // "ENGELLIUPBZ"; the next case reuses the first two names but puts Default on
                    // the first one.
                    hukuksalkorumaTem.Add(new TeminatBilgi { Name = "ARACSAHIPLISIZ", Value = "ARACSAHIPLISIZ", KT = string.Empty, Rapor = "ARACSAHIPLISIZ" });
                    hukuksalkorumaTem.Add(new TeminatBilgi { Name = "ENGELLIU", Value = "ENGELLIU", KT = string.Empty, Rapor = "ENGELLIU" });
                    hukuksalkorumaTem.Add(new TeminatBilgi { Name = "ENGELLIUPBZ", Value = "ENGELLIUPBZ", Default = true, KT = string.Empty, Rapor = "ENGELLIUPBZ" });
                    panel.Add(new Panel { hukuksalkoruma = true });
                }
                break;
            #endregion
            case "UNICO":
                #region Unico Teminatlar
                if (sKodu == "UNICO")
                {
                    // With Default on the first entry, HukuksalKoruma comes out as
                    // "ARACSAHIPLISIZ" for this code.
                    hukuksalkorumaTem.Add(new TeminatBilgi { Name = "ARACSAHIPLISIZ", Value = "ARACSAHIPLISIZ", KT = string.Empty, Default = true, Rapor = "ARACSAHIPLISIZ" });
                    hukuksalkorumaTem.Add(new TeminatBilgi { Name = "ENGELLIU", Value = "ENGELLIU", KT = string.Empty, Rapor = "ENGELLIU" });
                    panel.Add(new Panel { hukuksalkoruma = true });
                }
                break;
            #endregion
            default:
                #region Diğer Teminatlar
                // The three looked-up codes are compared in order, and ResourceCache.GetString is
                // called for each test; an sKodu equal to none of them falls through to the final
                // else.
                if (sKodu == ResourceCache.GetString(948649594))
                {
                    urunTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948568248), Value = ResourceCache.GetString(948568229), Default = true, KT = string.Empty, Rapor = ResourceCache.GetString(948568248) });
                    urunTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948568159), Value = ResourceCache.GetString(948568136), KT = string.Empty, Rapor = ResourceCache.GetString(948568159) });
                    panel.Add(new Panel { urun = true });
                }
                else if (sKodu == ResourceCache.GetString(948649496))
                {
                    // This code fills both a payment plan list and an assistance list, and its
                    // single Panel sets both flags. The first payment entry and the second
                    // assistance entry carry Default, and they feed OdemePlani and Assistans.
                    odemePlanTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948568130), Value = ResourceCache.GetString(948576708), Default = true, KT = string.Empty, Rapor = ResourceCache.GetString(948568130) });
                    odemePlanTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948664588), Value = ResourceCache.GetString(948568089), KT = string.Empty, Rapor = ResourceCache.GetString(948664588) });
                    odemePlanTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948664623), Value = ResourceCache.GetString(948576764), KT = string.Empty, Rapor = ResourceCache.GetString(948664623) });
                    odemePlanTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948666089), Value = ResourceCache.GetString(948576759), KT = string.Empty, Rapor = ResourceCache.GetString(948666089) });
                    odemePlanTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948568080), Value = ResourceCache.GetString(948568109), KT = string.Empty, Rapor = ResourceCache.GetString(948568080) });
                    // Rapor here comes from its own key instead of repeating Name as the other
                    // rows do, so the report label for this option is looked up separately.
                    assistansTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948642570), Value = ResourceCache.GetString(948642620), KT = string.Empty, Rapor = ResourceCache.GetString(948568103) });
                    assistansTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948568528), Value = ResourceCache.GetString(948649090), Default = true, KT = string.Empty, Rapor = ResourceCache.GetString(948568528) });
                    assistansTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948568549), Value = ResourceCache.GetString(948649048), KT = string.Empty, Rapor = ResourceCache.GetString(948568549) });
                    assistansTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948568510), Value = ResourceCache.GetString(948649954), KT = string.Empty, Rapor = ResourceCache.GetString(948568510) });
                    panel.Add(new Panel { odemeplani = true, assistans = true });
                }
                else if (sKodu == ResourceCache.GetString(948649654))
                {
                    // The IMM and product lists are both filled. The first IMM entry and the
                    // second product entry are the defaults, and they feed IMM and UrunKodu.
                    immTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948568339), Value = ResourceCache.GetString(948641967), Default = true, KT = string.Empty, Rapor = ResourceCache.GetString(948568339) });
                    immTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948568354), Value = ResourceCache.GetString(948642612), KT = string.Empty, Rapor = ResourceCache.GetString(948568354) });
                    urunTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948569837), Value = ResourceCache.GetString(948641908), KT = string.Empty, Rapor = ResourceCache.GetString(948569837) });
                    urunTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948569680), Value = ResourceCache.GetString(948641897), Default = true, KT = string.Empty, Rapor = ResourceCache.GetString(948569680) });
                    panel.Add(new Panel { imm = true, urun = true });
                }
                else
                {
                    // Any other code gets the same panel flags as the branch above but no options,
                    // so UrunKodu and IMM both resolve to empty strings.
                    panel.Add(new Panel { imm = true, urun = true });
                }
                break;
                #endregion
            }

            // kaskotem is not created in this method. The seven lists are written onto the
            // existing kaskotem, which is then set as the returned Teminat's kaskotem.
            kaskotem.panel = panel;
            kaskotem.urun = urunTem;
            kaskotem.odemeplani = odemePlanTem;
            kaskotem.asist = assistansTem;
            kaskotem.imm = immTem;
            kaskotem.hukuksalkoruma = hukuksalkorumaTem;
            kaskotem.trafik = trafik;
            teminat.kaskotem = kaskotem;
            #region Panel Teminatlar
            // Find returns the first entry whose Default is true, or null when none matches, and
            // null is mapped to string.Empty; Find runs twice, once for the test and once to read
            // Value. For example, when the product list has Default on its first row, UrunKodu
            // gets that row's Value.
            teminat.UrunKodu = urunTem.Find(t => t.Default == true) == null ? string.Empty : urunTem.Find(t => t.Default == true).Value;
            // The same first-default rule applies to each remaining list; when a branch filled
            // only one group, the other summaries here are empty strings.
            teminat.OdemePlani = odemePlanTem.Find(t => t.Default == true) == null ? string.Empty : odemePlanTem.Find(t => t.Default == true).Value;
            teminat.Assistans = assistansTem.Find(t => t.Default == true) == null ? string.Empty : assistansTem.Find(t => t.Default == true).Value;
            teminat.IMM = immTem.Find(t => t.Default == true) == null ? string.Empty : immTem.Find(t => t.Default == true).Value;
            teminat.HukuksalKoruma = hukuksalkorumaTem.Find(t => t.Default == true) == null ? string.Empty : hukuksalkorumaTem.Find(t => t.Default == true).Value;
            #endregion
            // The caller receives both the full lists through kaskotem and the pre-picked defaults
            // as plain strings.
            return teminat;
        }
        /// <summary>
        /// Returns a new Teminat for the health product using the same build-and-summarise steps as
        /// teminatAlTrafik. It uses only a payment plan list and a secondary digerTem list, and it
        /// also stores the company code on the result.
        /// </summary>
        public Teminat teminatAlSaglik(String sKodu, string kt)
        {
            Teminat teminat = new Teminat();
            // Unlike the traffic method, this one records the company code on the result as
            // SirketKodu.
            teminat.SirketKodu = sKodu;
            List<TeminatBilgi> odemePlanTem, digerTem;
            odemePlanTem = new List<TeminatBilgi>();
            digerTem = new List<TeminatBilgi>();
            // As in the traffic method, each switch branch adds one Panel describing which groups
            // the code shows.
            List<Panel> panel = new List<Panel>();
            switch (sKodu)
            {
            case "MAPFRE":
                #region Mapfre Teminatları
                // Ten rows vary by seat band. Name shows the band, while Value and Rapor share one
                // label kept distinct by a trailing number. The first row is the default, so
                // OdemePlani becomes "Ölüm ve Sürekli Sakatlık (Her Kişi Başı)".
                odemePlanTem.Add(new TeminatBilgi { Name = "2 Koltuk - Ölüm ve Sürekli Sakatlık", Value = "Ölüm ve Sürekli Sakatlık (Her Kişi Başı)", KT = string.Empty, Rapor = "Ölüm ve Sürekli Sakatlık (Her Kişi Başı)", Default = true });
                odemePlanTem.Add(new TeminatBilgi { Name = "4 Koltuk - Ölüm ve Sürekli Sakatlık", Value = "Ölüm ve Sürekli Sakatlık (Her Kişi Başı) 1", KT = string.Empty, Rapor = "Ölüm ve Sürekli Sakatlık (Her Kişi Başı) 1" });
                odemePlanTem.Add(new TeminatBilgi { Name = "11 Koltuk - Ölüm ve Sürekli Sakatlık", Value = "Ölüm ve Sürekli Sakatlık (Her Kişi Başı) 2", KT = string.Empty, Rapor = "Ölüm ve Sürekli Sakatlık (Her Kişi Başı) 2" });
                odemePlanTem.Add(new TeminatBilgi { Name = "12 Koltuk - Ölüm ve Sürekli Sakatlık", Value = "Ölüm ve Sürekli Sakatlık (Her Kişi Başı) 3", KT = string.Empty, Rapor = "Ölüm ve Sürekli Sakatlık (Her Kişi Başı) 3" });
                odemePlanTem.Add(new TeminatBilgi { Name = "16 Koltuk - Ölüm ve Sürekli Sakatlık", Value = "Ölüm ve Sürekli Sakatlık (Her Kişi Başı) 4", KT = string.Empty, Rapor = "Ölüm ve Sürekli Sakatlık (Her Kişi Başı) 4" });
                odemePlanTem.Add(new TeminatBilgi { Name = "11-20 Koltuk - Ölüm ve Sürekli Sakatlık", Value = "Ölüm ve Sürekli Sakatlık (Her Kişi Başı) 5", KT = string.Empty, Rapor = "Ölüm ve Sürekli Sakatlık (Her Kişi Başı) 5" });
                odemePlanTem.Add(new TeminatBilgi { Name = "21 ve Üzeri Koltuk - Ölüm ve Sürekli Sakatlık", Value = "Ölüm ve Sürekli Sakatlık (Her Kişi Başı) 6", KT = string.Empty, Rapor = "Ölüm ve Sürekli Sakatlık (Her Kişi Başı) 6" });
                odemePlanTem.Add(new TeminatBilgi { Name = "4 Koltuk - İhracat", Value = "İhracat 1", KT = string.Empty, Rapor = "İhracat 1" });
                odemePlanTem.Add(new TeminatBilgi { Name = "11-20 Koltuk - İhracat", Value = "İhracat 2", KT = string.Empty, Rapor = "İhracat 2" });
                odemePlanTem.Add(new TeminatBilgi { Name = "21 ve Üzeri Koltuk - İhracat", Value = "İhracat 3", KT = string.Empty, Rapor = "İhracat 3" });
                panel.Add(new Panel { odemeplani = true });
                #endregion
                break;
            default:
                // Codes loaded from ResourceCache cannot be case labels, so they are compared here
                // in order, and the first one that matches wins.
                if (sKodu == ResourceCache.GetString(948649714))
                {
                    // Thirteen rows are added, and the first is the default. Its Rapor, like those
                    // of the last three rows, comes from a separate key instead of repeating Name.
                    odemePlanTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948638341), Value = ResourceCache.GetString(948569163), KT = string.Empty, Rapor = ResourceCache.GetString(948638376), Default = true });
                    odemePlanTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948569213), Value = ResourceCache.GetString(948569106), KT = string.Empty, Rapor = ResourceCache.GetString(948569213) });
                    odemePlanTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948569092), Value = ResourceCache.GetString(948569557), KT = string.Empty, Rapor = ResourceCache.GetString(948569092) });
                    odemePlanTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948569551), Value = ResourceCache.GetString(948569500), KT = string.Empty, Rapor = ResourceCache.GetString(948569551) });
                    odemePlanTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948569494), Value = ResourceCache.GetString(948569511), KT = string.Empty, Rapor = ResourceCache.GetString(948569494) });
                    odemePlanTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948569433), Value = ResourceCache.GetString(948569454), KT = string.Empty, Rapor = ResourceCache.GetString(948569433) });
                    odemePlanTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948569440), Value = ResourceCache.GetString(948569393), KT = string.Empty, Rapor = ResourceCache.GetString(948569440) });
                    odemePlanTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948569387), Value = ResourceCache.GetString(948570872), KT = string.Empty, Rapor = ResourceCache.GetString(948569387) });
                    odemePlanTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948570866), Value = ResourceCache.GetString(948570755), KT = string.Empty, Rapor = ResourceCache.GetString(948570866) });
                    odemePlanTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948570805), Value = ResourceCache.GetString(948570698), KT = string.Empty, Rapor = ResourceCache.GetString(948570805) });
                    odemePlanTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948570748), Value = ResourceCache.GetString(948570649), KT = string.Empty, Rapor = ResourceCache.GetString(948665930) });
                    odemePlanTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948570643), Value = ResourceCache.GetString(948570668), KT = string.Empty, Rapor = ResourceCache.GetString(948665957) });
                    odemePlanTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948570662), Value = ResourceCache.GetString(948571133), KT = string.Empty, Rapor = ResourceCache.GetString(948650213) });
                    panel.Add(new Panel { odemeplani = true });
                }
                else if (sKodu == ResourceCache.GetString(948649630))
                {
                    // This branch fills digerTem as well as the payment list. The first entry of
                    // each list carries Default, so OdemePlani and DigerTem are both taken from
                    // those first rows.
                    odemePlanTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948638341), Value = ResourceCache.GetString(948642620), KT = string.Empty, Rapor = ResourceCache.GetString(948638376), Default = true });
                    odemePlanTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948571127), Value = ResourceCache.GetString(948649750), KT = string.Empty, Rapor = ResourceCache.GetString(948571127) });
                    odemePlanTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948571020), Value = ResourceCache.GetString(948649773), KT = string.Empty, Rapor = ResourceCache.GetString(948571020) });
                    odemePlanTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948571045), Value = ResourceCache.GetString(948649160), KT = string.Empty, Rapor = ResourceCache.GetString(948571045) });
                    odemePlanTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948570946), Value = ResourceCache.GetString(948649191), KT = string.Empty, Rapor = ResourceCache.GetString(948570946) });
                    odemePlanTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948570907), Value = ResourceCache.GetString(948649090), KT = string.Empty, Rapor = ResourceCache.GetString(948570907) });
                    odemePlanTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948570928), Value = ResourceCache.GetString(948649048), KT = string.Empty, Rapor = ResourceCache.GetString(948570928) });
                    odemePlanTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948570313), Value = ResourceCache.GetString(948649954), KT = string.Empty, Rapor = ResourceCache.GetString(948570313) });
                    digerTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948570342), Value = ResourceCache.GetString(948642620), KT = string.Empty, Rapor = ResourceCache.GetString(948570342), Default = true });
                    digerTem.Add(new TeminatBilgi { Name = ResourceCache.GetString(948570252), Value = ResourceCache.GetString(948649750), KT = string.Empty, Rapor = ResourceCache.GetString(948570252) });
                    // The one Panel sets both flags, matching the two lists filled above.
                    panel.Add(new Panel { odemeplani = true, digerTem = true });
                }
                else
                {
                    // Any other code shows both panels but has empty lists, so OdemePlani and
                    // DigerTem are left as empty strings.
                    panel.Add(new Panel { odemeplani = true, digerTem = true });
                }
                break;
            }
            // Only panel, odemeplani and digerTem are written to kaskotem by this method; it does
            // not touch the other lists on kaskotem.
            kaskotem.panel = panel;
            kaskotem.odemeplani = odemePlanTem;
            teminat.kaskotem = kaskotem; 
            #region Panel Teminatlar
            teminat.OdemePlani = odemePlanTem.Find(t => t.Default == true) == null ? string.Empty : odemePlanTem.Find(t => t.Default == true).Value;
            // digerTem is attached after the OdemePlani summary; the order does not matter because
            // neither step reads what the other writes.
            kaskotem.digerTem = digerTem;
            // The same first-default rule applies: when digerTem has no entry with Default set,
            // DigerTem is string.Empty.
            teminat.DigerTem = digerTem.Find(t => t.Default == true) == null ? string.Empty : digerTem.Find(t => t.Default == true).Value;
            #endregion
            return teminat;
        }
        #endregion
        public partial class KaskoTeminat
        {
            #region Panel Properties
            /// <summary>
            /// Each list is kept in a private field with no initializer, so it holds null until a
            /// setter assigns it. The public properties below read and write these fields directly,
            /// with no copying or null checks, so the getter returns the same list object that was
            /// assigned.
            /// </summary>
            private List<Panel> panelValue;
            private List<TeminatBilgi> asistValue;
            private List<TeminatBilgi> servisValue;
            private List<TeminatBilgi> urunValue;
            private List<TeminatBilgi> manevitazminatValue;
            private List<TeminatBilgi> immValue;
            private List<TeminatBilgi> fkValue;
            private List<TeminatBilgi> odemetipiValue;
            private List<TeminatBilgi> odemeplaniValue;
            #endregion
            #region Trafik Properties
            private List<TeminatBilgi> disiplanyeriValue;
            private List<TeminatBilgi> otototalValue;
            private List<TeminatBilgi> uyeginifValue;
            private List<TeminatBilgi> kasatuplamkrValue;
            private List<TeminatBilgi> muafiyetValue;
            private List<TeminatBilgi> tuketimmalzValue;
            private List<TeminatBilgi> geceplakaUmumutesisValue;
            private List<TeminatBilgi> hsrValue;
            private List<TeminatBilgi> asistructificialValue;
            private List<TeminatBilgi> araclastirmaValue;
            private List<TeminatBilgi> lpgkitsizValue;
            private List<TeminatBilgi> hukuksalkorumaValue;
            private List<TeminatBilgi> ekListe1Value;
            private List<TeminatBilgi> ekListe2Value;
            private List<TeminatBilgi> ekListe3Value;
            private List<TeminatBilgi> ekListe4Value;
            private List<TeminatBilgi> ekListe5Value;
            private List<TeminatBilgi> ekListe6Value;
            private List<TeminatBilgi> ekListe7Value;
            private List<TeminatBilgi> ekListe8Value;
            private List<TeminatBilgi> digerTemValue;
            /// <summary>
            /// This field holds a Teminat reference, unlike its neighbours, which are all option
            /// lists.
            /// </summary>
            private Teminat ASTOTEM;
            private List<TeminatBilgi> trafikValue;
            private List<TeminatBilgi> urunVariables;

            #endregion
            #region Panel 
            /// <summary>
            /// Both builder methods assign their Panel list here, and each call replaces the
            /// previous list.
            /// </summary>
            public List<Panel> panel
            {
                get { return panelValue; }
                set { panelValue = value; }
            }
            /// <summary>
            /// Receives the assistance options from the traffic builder; a new instance holds null
            /// until it is set.
            /// </summary>
            public List<TeminatBilgi> asist
            {
                get { return asistValue; }
                set { asistValue = value; }
            }
            /// <summary>
            /// Neither builder above assigns servis, so after they run it keeps whatever value it
            /// already held.
            /// </summary>
            public List<TeminatBilgi> servis
            {
                get { return servisValue; }
                set { servisValue = value; }
            }
            /// <summary>
            /// Holds the product options. Teminat.UrunKodu is taken from this list's default entry
            /// when the list is built, so later edits here do not change UrunKodu.
            /// </summary>
            public List<TeminatBilgi> urun
            {
                get { return urunValue; }
                set { urunValue = value; }
            }
            public List<TeminatBilgi> manevitazminat
            {
                get { return manevitazminatValue; }
                set { manevitazminatValue = value; }
            }
            /// <summary>
            /// Holds the IMM options; as with urun, Teminat.IMM is a copy of the default Value
            /// taken at build time.
            /// </summary>
            public List<TeminatBilgi> imm
            {
                get { return immValue; }
                set { immValue = value; }
            }
            public List<TeminatBilgi> fk
            {
                get { return fkValue; }
                set { fkValue = value; }
            }
            public List<TeminatBilgi> odemetipi
            {
                get { return odemetipiValue; }
                set { odemetipiValue = value; }
            }
            /// <summary>
            /// Both builders write this property, so whichever ran last on this holder decides
            /// which payment plan list it returns.
            /// </summary>
            public List<TeminatBilgi> odemeplani
            {
                get { return odemeplaniValue; }
                set { odemeplaniValue = value; }
            }
            #endregion
        }
    }
}
