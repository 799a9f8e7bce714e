// STAND-IN of the trmws policy service that tAveon reads (company "Allianz", ALZ). POST /trmws/trmws.asp with
// kullaniciAdi, sifre, acenteKodu and either bastar/siptar (the list of records issued in the range: v1 with PL,
// ZNL, YNL, UR_KD) or policeNo/yenilemeNo/zeyilNo (one record: v1/SIGORTALI and its instalments,
// DKRESULTLIST for a card plan, else TAKSITLER).
// A wrong account gets 401.
using System.Linq;
using System.Xml.Linq;

namespace SirketPortali.Sirketler
{
    public class Aveon : ISirket
    {
        public string[] Hostlar => new[] { "ws.sigortaservis.example" };

        public Yanit Cevapla(Istek istek, Veri veri)
        {
            if (istek.Yol != "/trmws/trmws.asp")
                return Yanit.bulunamadi;
            var f = istek.Form;
            if (!veri.Hesap("Aveon", f["kullaniciAdi"], f["sifre"]))
                return Yanit.Reddet("Kullanıcı adı veya şifre hatalı");
            var kayitlar = veri.Sirket("Aveon").Elements("Police").Where(p => p.A("Acente") == f["acenteKodu"]);
            if (!f.ContainsKey("policeNo"))
                return Yanit.Xml(new XElement("trmws", veri.Policeler("Aveon", Veri.TrTarih(f["bastar"]), Veri.TrTarih(f["siptar"]))
                    .Where(p => kayitlar.Contains(p))
                    .Select(p => new XElement("v1", new XElement("PL", p.A("PoliceNo")), new XElement("ZNL", p.A("ZeyilNo")),
                        new XElement("YNL", p.A("YenilemeNo")), new XElement("UR_KD", p.A("UrunKodu"))))));
            return Yanit.Xml(new XElement("trmws", kayitlar
                .Where(p => p.A("PoliceNo") == f["policeNo"] && p.A("ZeyilNo") == f["zeyilNo"] && p.A("YenilemeNo") == f["yenilemeNo"])
                .Select(p => new XElement("v1",
                    new XElement("SIGORTALI",
                        new XElement("PL", p.A("PoliceNo")), new XElement("ZNL", p.A("ZeyilNo")), new XElement("ZYTP", p.A("ZeyilKodu")),
                        new XElement("ZYTP_ACK", p.A("ZeyilAdi")), new XElement("YNL", p.A("YenilemeNo")),
                        new XElement("KAYNAK_ACENTE", p.A("Acente")), new XElement("UR_KD", p.A("UrunKodu")),
                        new XElement("TNZ_TRH", Veri.Tarih(p, "Tanzim").ToString("dd.MM.yyyy")),
                        new XElement("BS_TRH", Veri.Tarih(p, "Baslangic").ToString("dd.MM.yyyy")),
                        new XElement("BTS_TRH", Veri.Tarih(p, "Bitis").ToString("dd.MM.yyyy")),
                        new XElement("ARC_PLK", p.A("Plaka")), new XElement("v3", p.A("Iptal")),
                        new XElement("v4", new XElement("SG_ADI", p.A("SEAdi")), new XElement("SG_SYD", p.A("SESoyadi")),
                            new XElement("SG_KMLK_NO", p.A("SETC")), new XElement("SG_VKNO", p.A("SEVergi"))),
                        new XElement("SLKMLK_NO", p.A("SigortaliTC")), new XElement("SLADI", p.A("SigortaliAdi")),
                        new XElement("SLSOYADI", p.A("SigortaliSoyadi")), new XElement("SLADRIL_ADI", p.A("SigortaliIl")),
                        new XElement("SLADRILCE_ADI", p.A("SigortaliIlce")),
                        new XElement("NET_PRM", Veri.Tr(Veri.Tutar(p, "NetPrim"))), new XElement("GRS_PRM", Veri.Tr(Veri.Tutar(p, "BrutPrim"))),
                        new XElement("KMYN_TTR", Veri.Tr(Veri.Tutar(p, "Komisyon"))), new XElement("Exchangerate", "1"),
                        new XElement("SLHSPLBTND_DVZTP", "45")),
                    p.A("UcretTipi") == "" ? new XElement("TAKSITLER", p.Elements("Taksit").Select(t => new XElement("TAKSIT",
                        new XElement("VD_TRH", Veri.Tarih(t, "Tarih").ToString("dd.MM.yyyy")), new XElement("BRT_PRM", Veri.Tr(Veri.Tutar(t, "Tutar"))))))
                    : new XElement("DKRESULTLIST", p.Elements("Taksit").Select(t => new XElement("Taksit",
                        new XElement("VadeTarihi", Veri.Tarih(t, "Tarih").ToString("dd.MM.yyyy")),
                        new XElement("VadeTeferruatBorcTutari", Veri.Tr(Veri.Tutar(t, "Tutar"))),
                        new XElement("UCRET_TIP", p.A("UcretTipi")))))))));
        }
    }
}
