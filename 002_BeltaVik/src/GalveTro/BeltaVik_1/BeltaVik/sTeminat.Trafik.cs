/*
 * Declares three numbered enums and builds the coverage options offered for a given code.
 * teminatAlTrafik always adds the same six fixed trafik rows, then switches on the code to decide
 * which option groups get rows (urun, odeme plani, asistans, IMM, hukuksal koruma) and which panel
 * flags are set. All these lists are attached to one KaskoTeminat stored on the returned Teminat.
 * For each group, the row marked Default supplies the matching top-level field on the result, or
 * an empty string when the group has none. Each call builds fresh lists, and nothing is kept
 * between calls.
 */
using System.Collections.Generic;

namespace BeltaVik
{
    /// <summary>
    /// Members take consecutive values from 0: Trafik is 0, FerdiKazaOtoKaza is 7 and Kefalet is
    /// 18. Values 0 to 15 line up with IslemTipi, so a numeric cast between the two keeps the
    /// position, though position 7 has a different name in each enum.
    /// </summary>
    public enum BransNo
    {
        Trafik = 0,
        Kasko,
        Dask,
        Saglik,
        Konut,
        Isyeri,
        SeyehatSaglik,
        FerdiKazaOtoKaza,
        Hayat,
        Nakliyat,
        Muhendislik,
        Sorumluluk,
        Tarsim,
        FerdiKazaOtoDisi,
        Yangin,
        YabanciSaglik,
        OtoDisiKaza,
        Bes,
        Kefalet,
    };

    public enum IslemTipi
    {
        Trafik = 0,
        Kasko,
        Dask,
        Saglik,
        Konut,
        Isyeri,
        SeyehatSaglik,
        FerdiKaza,
        Hayat,
        Nakliyat,
        Muhendislik,
        Sorumluluk,
        Tarsim,
        FerdiKazaOtoDisi,
        Yangin,
        YabanciSaglik,
        /// <summary>
        /// Zeyil is pinned to 20, which leaves 16 through 19 undefined in IslemTipi; casting a
        /// BransNo such as OtoDisiKaza (16) to this type gives a value with no named member.
        /// </summary>
        Zeyil = 20,
    };

    public enum SorguTipi
    {
        /// <summary>
        /// Members run consecutively from Teklif at 0 to DogumTarihi at 16.
        /// </summary>
        Teklif = 0,
        Police,
        Tahsilat,
        Hasar,
        Pdf,
        Mernis,
        Arac,
        Tramer,
        Dask,
        Makbuz,
        Policelestir,
        LoginKontrol,
        Rejistro,
        Urun,
        PoliceKontrol,
        Tarayici,
        DogumTarihi,
    }

    public partial class sTeminat
    {
        public string IMM { get; set; }


        /// <summary>
        /// sKodu picks a case by exact, case-sensitive string match. A null or unlisted code falls
        /// through to the default branch rather than throwing.
        /// </summary>
        public Teminat teminatAlTrafik(string sKodu)
        {
            Teminat data = new Teminat();

            List<Teminat.TeminatBilgi> uruntem = new List<Teminat.TeminatBilgi>();
            List<Teminat.TeminatBilgi> odemeplantem = new List<Teminat.TeminatBilgi>();
            List<Teminat.TeminatBilgi> assiytem = new List<Teminat.TeminatBilgi>();
            List<Teminat.TeminatBilgi> immtem = new List<Teminat.TeminatBilgi>();
            List<Teminat.TeminatBilgi> hukuksal = new List<Teminat.TeminatBilgi>();

            // These rows are added before the switch and never depend on sKodu, so every result
            // carries the same six trafik entries in this order.
            List<Teminat.TeminatBilgi> trafik = new List<Teminat.TeminatBilgi>();
            List<Teminat.Panel> panel = new List<Teminat.Panel>();
            // Value holds the amount with comma thousands separators and Rapor holds display text
            // with dots and a currency suffix; both stay as strings, and nothing here parses them.
            trafik.Add(new Teminat.TeminatBilgi { Teminat = Teminat.Teminatlar.AraçBaşınaMaddi, Name = "Araç Başına Maddi", Value = "15,000,000", KT = string.Empty, Rapor = "15.000.000 TL" });
            trafik.Add(new Teminat.TeminatBilgi { Teminat = Teminat.Teminatlar.KazaBaşınaMaddi, Name = "Kaza Başına Bedeni", Value = "45,000,000", KT = string.Empty, Rapor = "45.000.000 TL" });
            trafik.Add(new Teminat.TeminatBilgi { Teminat = Teminat.Teminatlar.AraçBaşınaMaddi, Name = "Kaza Başına Maddi", Value = "0", KT = string.Empty, Rapor = "0.000 TL" });
            trafik.Add(new Teminat.TeminatBilgi { Teminat = Teminat.Teminatlar.AraçBaşınaMaddi, Name = "Yolcu Başına Ölüm", Value = "30,000", KT = string.Empty, Rapor = "30.000 TL" });
            trafik.Add(new Teminat.TeminatBilgi { Teminat = Teminat.Teminatlar.AraçBaşınaMaddi, Name = "Yolcu Başına Sürekli Sakatlık", Value = "30,000", KT = string.Empty, Rapor = "30.000 TL" });
            trafik.Add(new Teminat.TeminatBilgi { Teminat = Teminat.Teminatlar.AraçBaşınaMaddi, Name = "Kaza Başına Tedavi", Value = "15,000", KT = string.Empty, Rapor = "15.000 TL" });

            // Every branch adds exactly one Panel, whose flags mark the option groups that branch
            // filled. Lists a branch does not touch stay empty rather than null.
            switch (sKodu)
            {
                case "01071503":
                    // Only the second IMM row carries Default, so for this code data.IMM becomes
                    // "2968" and the other four fields end as empty strings.
                    immtem.Add(new Teminat.TeminatBilgi { Name = "Minimum 15,000 TL limitlidir", Value = "1725", KT = string.Empty, Rapor = "Minimum 15,000 TL" });
                    immtem.Add(new Teminat.TeminatBilgi { Name = "Minimum 15,000 TL limitlidir", Value = "2968", Default = true, KT = string.Empty, Rapor = "Minimum 15,000 TL" });

                    panel.Add(new Teminat.Panel { imm = true });
                    break;
                case "01071001":
                    // The first row is the Default, so data.UrunKodu ends as "1,137,042" for this
                    // code.
                    uruntem.Add(new Teminat.TeminatBilgi { Name = "Nitelikli Yeni", Value = "1,137,042", Default = true, KT = string.Empty, Rapor = "Nitelikli Yeni" });
                    uruntem.Add(new Teminat.TeminatBilgi { Name = "Genişletilmiş Hasar Güvenceli", Value = "0", KT = string.Empty, Rapor = "Genişletilmiş Hasar Güvenceli" });
                    uruntem.Add(new Teminat.TeminatBilgi { Name = "Yeni", Value = "363,645", KT = string.Empty, Rapor = "Yeni" });
                    uruntem.Add(new Teminat.TeminatBilgi { Name = "Piyasa", Value = "27,790", KT = string.Empty, Rapor = "Piyasa" });
                    uruntem.Add(new Teminat.TeminatBilgi { Name = "Genişletilmiş", Value = "0", KT = string.Empty, Rapor = "Genişletilmiş" });

                    panel.Add(new Teminat.Panel { urun = true });
                    break;
                case "00118001":
                    uruntem.Add(new Teminat.TeminatBilgi { Name = "Genişletilmiş", Value = "0", Default = true, KT = string.Empty, Rapor = "Genişletilmiş" });
                    uruntem.Add(new Teminat.TeminatBilgi { Name = "Minimum", Value = "70,000", KT = string.Empty, Rapor = "Minimum" });

                    panel.Add(new Teminat.Panel { urun = true });
                    break;
                case "01017001":
                    // This branch fills two groups, giving OdemePlani "8,446" and Assistans "440"
                    // as the defaults, while UrunKodu, IMM and HukuksalKoruma stay empty.
                    odemeplantem.Add(new Teminat.TeminatBilgi { Name = "Peşin", Value = "8,446", Default = true, KT = string.Empty, Rapor = "Peşin" });
                    odemeplantem.Add(new Teminat.TeminatBilgi { Name = "6+3 Taksit", Value = "8,903", KT = string.Empty, Rapor = "6+3 Taksit" });
                    odemeplantem.Add(new Teminat.TeminatBilgi { Name = "Ödeme Seçeneği 3", Value = "3", KT = string.Empty, Rapor = "Ödeme Seçeneği 3" });
                    odemeplantem.Add(new Teminat.TeminatBilgi { Name = "Ödeme Seçeneği 4", Value = "4", KT = string.Empty, Rapor = "Ödeme Seçeneği 4" });

                    assiytem.Add(new Teminat.TeminatBilgi { Name = "Trafik ve Tamir Assistansı", Value = "321", KT = string.Empty, Rapor = "Trafik ve Tamir Assistansı" });
                    assiytem.Add(new Teminat.TeminatBilgi { Name = "Çok Yönlü Acil Yardım", Value = "440", Default = true, KT = string.Empty, Rapor = "Çok Yönlü Acil Yardım" });
                    assiytem.Add(new Teminat.TeminatBilgi { Name = "Assistans Seçeneği 3", Value = "0", KT = string.Empty, Rapor = "Assistans Seçeneği 3" });
                    assiytem.Add(new Teminat.TeminatBilgi { Name = "Assistans Seçeneği 4", Value = "30,000", KT = string.Empty, Rapor = "Assistans Seçeneği 4" });
                    assiytem.Add(new Teminat.TeminatBilgi { Name = "Assistans Seçeneği 5", Value = "15,000", KT = string.Empty, Rapor = "Assistans Seçeneği 5" });

                    panel.Add(new Teminat.Panel { odemeplani = true, assistans = true });
                    break;
                case "01007001":
                    odemeplantem.Add(new Teminat.TeminatBilgi { Name = "Seyahat Assistansı", Value = "8,385", Default = true, KT = string.Empty, Rapor = "Seyahat Assistansı" });
                    odemeplantem.Add(new Teminat.TeminatBilgi { Name = "Trafik ve Tamir Assistansı + Çok Yönlü Acil Yardım", Value = "8,825", KT = string.Empty, Rapor = "Trafik ve Tamir Assistansı + Çok Yönlü Acil Yardım" });

                    panel.Add(new Teminat.Panel { odemeplani = true });
                    break;
                case "01077201":
                    // This branch puts rows in both imm and urun, producing IMM "1" and UrunKodu
                    // "292" from their Default rows.
                    immtem.Add(new Teminat.TeminatBilgi { Name = "Sınırlı Taşıma Hizmeti", Value = "1", Default = true, KT = string.Empty, Rapor = "Sınırlı Taşıma Hizmeti" });
                    immtem.Add(new Teminat.TeminatBilgi { Name = "Sınırsız Taşıma Hizmeti", Value = "57", KT = string.Empty, Rapor = "Sınırsız Taşıma Hizmeti" });

                    uruntem.Add(new Teminat.TeminatBilgi { Name = "Trafik ve Tamir Assistansı", Value = "321", KT = string.Empty, Rapor = "Trafik ve Tamir Assistansı" });
                    uruntem.Add(new Teminat.TeminatBilgi { Name = "Tamir Assistansı", Value = "292", Default = true, KT = string.Empty, Rapor = "Tamir Assistansı" });

                    panel.Add(new Teminat.Panel { imm = true, urun = true });
                    break;
                case "06630192":

                    // Here Value repeats the Name text instead of an amount, so
                    // data.HukuksalKoruma becomes "Genişletilmiş Çerçeve".
                    hukuksal.Add(new Teminat.TeminatBilgi { Name = "Minimum Çerçeve", Value = "Minimum Çerçeve", KT = string.Empty, Rapor = "Minimum Çerçeve" });
                    hukuksal.Add(new Teminat.TeminatBilgi { Name = "Standart Çerçeve", Value = "Standart Çerçeve", KT = string.Empty, Rapor = "Standart Çerçeve" });
                    hukuksal.Add(new Teminat.TeminatBilgi { Name = "Genişletilmiş Çerçeve", Value = "Genişletilmiş Çerçeve", Default = true, KT = string.Empty, Rapor = "Genişletilmiş Çerçeve" });

                    panel.Add(new Teminat.Panel { hukuksalkoruma = true });
                    break;
                default:
                    // The imm and urun panel flags are set here even though both lists stay empty,
                    // so UrunKodu and IMM come back as empty strings.
                    panel.Add(new Teminat.Panel { imm = true, urun = true });
                    break;
            }

            // Every group list, the panel list and the trafik list go into this single object,
            // which becomes data.kaskotem.
            Teminat.KaskoTeminat hepsi = new Teminat.KaskoTeminat();
            hepsi.panel = panel;
            hepsi.urun = uruntem;
            hepsi.odemeplani = odemeplantem;
            hepsi.asist = assiytem;
            hepsi.imm = immtem;
            hepsi.hukuksalkoruma = hukuksal;
            hepsi.trafik = trafik;
            data.kaskotem = hepsi;

            // Find returns the first row whose Default is true, or null. The null test turns a
            // group with no default, including an empty one, into string.Empty. Each list above
            // marks at most one row, so the first-match rule never has to choose between rows.
            // Find runs twice when a default exists, which gives the same row both times.
            data.UrunKodu = uruntem.Find(p => p.Default == true) == null ? string.Empty : uruntem.Find(p => p.Default == true).Value;
            data.OdemePlani = odemeplantem.Find(p => p.Default == true) == null ? string.Empty : odemeplantem.Find(p => p.Default == true).Value;
            data.Assistans = assiytem.Find(p => p.Default == true) == null ? string.Empty : assiytem.Find(p => p.Default == true).Value;
            data.IMM = immtem.Find(p => p.Default == true) == null ? string.Empty : immtem.Find(p => p.Default == true).Value;
            data.HukuksalKoruma = hukuksal.Find(p => p.Default == true) == null ? string.Empty : hukuksal.Find(p => p.Default == true).Value;
            return data;
        }
    }
}
