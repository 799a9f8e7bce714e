using System.Collections.Generic;

namespace BeltaVik
{
    // The data half of Teminat stands in sTeminat (SirketKodu, UrunKodu, OdemePlani, Assistans, IMM,
    // HukuksalKoruma, DigerTem, kaskotem); teminatAlTrafik / teminatAlSaglik fill it.
    public partial class Teminat : sTeminat
    {
        public Teminat()
        {
            kaskotem = new KaskoTeminat();
        }

        public enum Teminatlar
        {
            AraçBaşınaMaddi,
            KazaBaşınaMaddi
        }

        public class TeminatBilgi
        {
            public Teminatlar Teminat { get; set; }
            public string Name { get; set; }
            public string Value { get; set; }
            public string KT { get; set; }
            public string Rapor { get; set; }
            public bool Default { get; set; }
        }

        public class Panel
        {
            public bool imm { get; set; }
            public bool urun { get; set; }
            public bool odemeplani { get; set; }
            public bool assistans { get; set; }
            public bool hukuksalkoruma { get; set; }
            public bool digerTem { get; set; }
        }

        public partial class KaskoTeminat
        {
            public List<TeminatBilgi> trafik
            {
                get { return trafikValue; }
                set { trafikValue = value; }
            }
            public List<TeminatBilgi> hukuksalkoruma
            {
                get { return hukuksalkorumaValue; }
                set { hukuksalkorumaValue = value; }
            }
            public List<TeminatBilgi> digerTem
            {
                get { return digerTemValue; }
                set { digerTemValue = value; }
            }
        }
    }
}
