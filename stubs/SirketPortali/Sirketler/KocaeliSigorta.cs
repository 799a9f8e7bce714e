// STAND-IN of Kocaeli Sigorta's transfer API (tGri). POST /api/transfer/KaskoPoliceTransfer (username, password,
// acenteKodu, baslangicTarihi, bitisTarihi) lists the agency's records issued in the range; POST
// /api/transfer/KaskoPolice (policeNo, yenilemeNo, zeyilNo) gives one record with its instalments. A wrong
// account gets 401.
using System.Linq;
using System.Xml.Linq;

namespace SirketPortali.Sirketler
{
    public class KocaeliSigorta : ISirket
    {
        public string[] Hostlar => new[] { "transferapi.insurer.example" };

        public Yanit Cevapla(Istek istek, Veri veri)
        {
            var f = istek.Form;
            if (!veri.Hesap("KocaeliSigorta", f["username"], f["password"]))
                return Yanit.Reddet("Kullanıcı adı veya şifre hatalı");
            var kayitlar = veri.Sirket("KocaeliSigorta").Elements("Police").Where(p => p.A("Acente") == f["acenteKodu"]);
            if (istek.Yol == "/api/transfer/KaskoPoliceTransfer")
                return Yanit.Xml(new XElement("PoliceListesi", veri.Policeler("KocaeliSigorta", Veri.TrTarih(f["baslangicTarihi"]), Veri.TrTarih(f["bitisTarihi"]))
                    .Where(p => kayitlar.Contains(p))
                    .Select(p => new XElement("polices",
                        new XElement("PoliceNo", p.A("PoliceNo")), new XElement("ZeyilNo", p.A("ZeyilNo")),
                        new XElement("YenilemeNo", p.A("YenilemeNo")), new XElement("UrunKodu", p.A("UrunKodu"))))));
            if (istek.Yol != "/api/transfer/KaskoPolice")
                return Yanit.bulunamadi;
            return Yanit.Xml(new XElement("PoliceDetay", kayitlar
                .Where(p => p.A("PoliceNo") == f["policeNo"] && p.A("ZeyilNo") == f["zeyilNo"] && p.A("YenilemeNo") == f["yenilemeNo"])
                .Select(p => new XElement("polices",
                    new XElement("Police",
                        new XElement("PoliceNo", p.A("PoliceNo")), new XElement("ZeyilNo", p.A("ZeyilNo")),
                        new XElement("ZeyilKodu", p.A("ZeyilKodu")), new XElement("ZeyilAciklama", p.A("ZeyilAdi")),
                        new XElement("YenilemeNo", p.A("YenilemeNo")), new XElement("AcenteKodu", p.A("Acente")),
                        new XElement("UrunKodu", p.A("UrunKodu")),
                        new XElement("TanzimTarihi", Veri.Tarih(p, "Tanzim").ToString("dd.MM.yyyy")),
                        new XElement("BaslangicTarihi", Veri.Tarih(p, "Baslangic").ToString("dd.MM.yyyy")),
                        new XElement("BitisTarihi", Veri.Tarih(p, "Bitis").ToString("dd.MM.yyyy")),
                        new XElement("Plaka", p.A("Plaka")), new XElement("IptalTarihi", p.A("Iptal")),
                        new XElement("SigortaEttirenAdi", p.A("SEAdi")), new XElement("SigortaEttirenSoyadi", p.A("SESoyadi")),
                        new XElement("SigortaEttirenTCKimlikNo", p.A("SETC")), new XElement("SigortaEttirenVergiNo", p.A("SEVergi")),
                        new XElement("SigortaliTCKimlikNo", p.A("SigortaliTC")), new XElement("SigortaliVergiNo", ""),
                        new XElement("SigortaliAd", p.A("SigortaliAdi")), new XElement("SigortaliSoyad", p.A("SigortaliSoyadi")),
                        new XElement("SigortaliIlAdi", p.A("SigortaliIl")), new XElement("SigortaliIlceAdi", p.A("SigortaliIlce")),
                        new XElement("NetPrim", Veri.Tr(Veri.Tutar(p, "NetPrim"))), new XElement("BrutPrim", Veri.Tr(Veri.Tutar(p, "BrutPrim"))),
                        new XElement("Komisyon", Veri.Tr(Veri.Tutar(p, "Komisyon"))), new XElement("GiderVergisi", Veri.Tr(Veri.Tutar(p, "GiderVergisi"))),
                        new XElement("KurTL", "1"), new XElement("DovizTipi", "0")),
                    new XElement("TaksitPrimi", p.Elements("Taksit").Select(t => new XElement("Taksit",
                        new XElement("Tarih", Veri.Tarih(t, "Tarih").ToString("dd.MM.yyyy")),
                        new XElement("Tutar", Veri.Tr(Veri.Tutar(t, "Tutar"))))))))));
        }
    }
}
