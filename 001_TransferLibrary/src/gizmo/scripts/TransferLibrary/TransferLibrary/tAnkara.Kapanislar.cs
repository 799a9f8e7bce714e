using System;
using BeltaVik;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    // The lambdas of tAnkara that the decompiler left as closure classes; the BT part shows them in plain form.
    public partial class tAnkara
    {
        // k => k.Name == hwi.Name
        class ig
        {
            public CookieBilgisi hwi;
            public bool hwj(CookieBilgisi k) => k.Name == hwi.Name;
        }

        // kz => the pool already holds this policy of Ankara Sigorta ("21")
        class ii
        {
            public ServiceAnkara.Police hwm;
            public string hwn;
            public bool hwo(HavuzKontrol kz) => kz.PoliceNo == hwm.PoliceNo && kz.TanzimTarihi == hwm.TanzimTarihi && kz.ZeyilNo == hwn && kz.SirketKodu == "21";
        }

        // br => br.BransAdi == iic.Brans
        class il
        {
            public PoliceSurrogate iic;
            public bool iid(Branslar.Brans br) => br.BransAdi == iic.Brans;
        }

        // The file mode's reader: no file of the tree shows its columns.
        void excelOku(string dosya)
        {
            throw new NotSupportedException("tAnkara.excelOku(" + dosya + "): no file of the tree shows the columns of Ankara Sigorta's export");
        }
    }
}
