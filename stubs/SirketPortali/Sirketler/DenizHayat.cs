// STAND-IN of Deniz Hayat's TVM service (tDemirHayat). POST /Tvmservis2/Service2.asmx with the method and its
// arguments in the body (TarihAraligiListesi?BaslangicTarihi=..&BitisTarihi=..&IslemKanal=..) and the account in
// the kullanici_adi / sifre headers; answers the records of the asked channel issued in the range, one <Root> each.
using System.Linq;
using System.Xml.Linq;

namespace SirketPortali.Sirketler
{
    public class DenizHayat : ISirket
    {
        public string[] Hostlar => new[] { "tvmservis2.denizhayat.com.tr" };

        public Yanit Cevapla(Istek istek, Veri veri)
        {
            if (istek.Yol != "/Tvmservis2/Service2.asmx" || !istek.Metin.StartsWith("TarihAraligiListesi?"))
                return Yanit.bulunamadi;
            if (!veri.Hesap("DenizHayat", istek.Baslik("kullanici_adi"), istek.Baslik("sifre")))
                return Yanit.Reddet("Kullanıcı adı veya şifre hatalı");
            var a = Istek.FormOku(istek.Metin.Substring("TarihAraligiListesi?".Length));
            var kayitlar = veri.Policeler("DenizHayat", Veri.TrTarih(a["BaslangicTarihi"]), Veri.TrTarih(a["BitisTarihi"]))
                .Where(p => (p.A("Kanal")).Trim() == a["IslemKanal"].Trim())
                .Select(p => new XElement("Root",
                    new XElement("POLICE_NO", p.A("PoliceNo")),
                    new XElement("DUZENLEME_GORDU", Veri.Tarih(p, "Tanzim").ToString("dd.MM.yyyy")),
                    new XElement("BASLAMA_TARIHI", Veri.Tarih(p, "Baslangic").ToString("dd.MM.yyyy")),
                    new XElement("BITIS_TARIHI", Veri.Tarih(p, "Bitis").ToString("dd.MM.yyyy")),
                    new XElement("URUN_KODU", p.A("UrunKodu")),
                    new XElement("EKNO", p.A("ZeyilNo")),
                    new XElement("ENO", p.A("YenilemeNo")),
                    new XElement("NET_PRIM", p.A("NetPrim")),
                    new XElement("BRUT_PRIM", p.A("BrutPrim")),
                    new XElement("KOMISYON", p.A("Komisyon")),
                    new XElement("GIDER_VERGISI", p.A("GiderVergisi")),
                    new XElement("SIGORTALILAR", new XElement("SIGORTALI",
                        new XElement("ADI", p.A("SigortaliAdi") + " " + p.A("SigortaliSoyadi")),
                        new XElement("ADRESI", p.A("SigortaliAdres")),
                        new XElement("IL", p.A("SigortaliIl")),
                        new XElement("ILCE", p.A("SigortaliIlce")),
                        new XElement("TC_KIMLIK_NO", p.A("SigortaliTC")))),
                    new XElement("SETTEN_ADI", p.A("SEAdi") + " " + p.A("SESoyadi")),
                    new XElement("SETTEN_T_C_KIMLIK_NO", p.A("SETC")),
                    new XElement("SETTEN_VERGI_NO", p.A("SEVergi"))));
            return Yanit.Xml(new XElement("TarihAraligiListesiResult", kayitlar));
        }
    }
}
