using System.Collections.Generic;

namespace TransferLibrary
{
    // The agency's branch / product table; the agency program fills `branslar`, the classes look their codes up in it.
    public static class Branslar
    {
        public static List<Brans> branslar = new List<Brans>();

        public class Brans
        {
            public int BransNo { get; set; }
            public string BransAdi { get; set; }
            public string BransKodu { get; set; }
            public string BransSifre { get; set; }
            public string SirketPliraBransi { get; set; }
            public string Kod { get; set; }
            public string Sirket { get; set; }
            public string Kodu { get; set; }
            public string KaynakKod { get; set; }
            public string KisaAd { get; set; }
            public string UrunKodu { get; set; }
            public string SirketKodu { get; set; }
            public string SirketAdi { get; set; }
            public string PoliceBransKodu { get; set; }
            public string YapKayKodu { get; set; }
            public string UretimKodu { get; set; }
            public string Sigorta { get; set; }
            public int KodUrun { get; set; }
            public List<string> Kodlari { get; set; }
        }

        public enum TipKod
        {
            IlkZeyil,
            YenilemedenDogan,
            Tadil,
            Mukerrer,
            Iptal,
            Fek,
            Otomatik,
            Ticari,
            Otobus,
            Özel,
            Minibüs,
            Taksi
        }

        // An Allianz product code's branch number, found as tAllianz finds it; 19 where the table has no such product.
        public static int AllianzBransAyir(string urunKodu)
        {
            Brans brans = branslar.Find(x => x.KaynakKod == urunKodu && x.SirketAdi == "Allianz Sigorta A.Ş");
            return brans != null ? brans.BransNo : 19;
        }
    }
}
