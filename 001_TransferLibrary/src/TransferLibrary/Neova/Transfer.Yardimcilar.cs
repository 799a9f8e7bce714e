using System.Xml.Linq;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    // tAna's predicates, written as twin tPrive writes them inline.
    public partial class tAna
    {
        // tPrive's pool answer: `p.KayitTarihi == null` (saved) / `!= null` (not saved).
        private bool HavuzaEklendi(PoliceSurrogate p) => p.KayitTarihi == null;
        private bool HavuzaEklenemedi(PoliceSurrogate p) => p.KayitTarihi != null;
        // tPrive's pool check: `k.sGrNo == 2 && k.Police == pol.PoliceNo && k.PoliceDet == kayit.YenilemeNo`.
        private bool HavuzdaVar(HavuzKontrol k, XElement kayit, PoliceSurrogate pol) => k.sGrNo == 2 && k.Police == pol.PoliceNo && k.PoliceDet == kayit.cwr();
        private bool DosyaKaydiHavuzdaVar(HavuzKontrol k, XElement kayit, PoliceSurrogate pol) => k.sGrNo == 2 && k.Police == pol.PoliceNo && k.PoliceDet == kayit.bgz();
        // tPrive's branch look-up: `b.BransKodu == pol.UrunKodu`.
        private bool BransUygun(Branslar.Brans b, PoliceSurrogate p) => b.BransKodu == p.UrunKodu;
    }
}
