// STAND-IN of Payten's policy information service (tMobilAsistance). POST /pasinfo1 with an <istek> XML body
// (kullaniciAdi, parola, acenteKodu, ilkTarih, sonTarih as yyyy-MM-dd); answers the agency's records issued in the
// range as KurumKayit/Table rows, or, for a wrong account, a <Hata> without KurumKayit.
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace SirketPortali.Sirketler
{
    public class Payten : ISirket
    {
        public string[] Hostlar => new[] { "ws.payten.com.tr" };

        public Yanit Cevapla(Istek istek, Veri veri)
        {
            if (istek.Yol != "/pasinfo1")
                return Yanit.bulunamadi;
            XElement a = XElement.Parse(istek.Metin);
            if (!veri.Hesap("Payten", (string)a.Element("kullaniciAdi"), (string)a.Element("parola")))
                return Yanit.Xml(new XElement("pasinfo", new XElement("Hata", "Kullanıcı adı veya parola hatalı")));
            DateTime bas = DateTime.ParseExact((string)a.Element("ilkTarih"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
            DateTime bit = DateTime.ParseExact((string)a.Element("sonTarih"), "yyyy-MM-dd", CultureInfo.InvariantCulture);
            var satirlar = veri.Policeler("Payten", bas, bit)
                .Where(p => p.A("Acente") == (string)a.Element("acenteKodu"))
                .Select(p => new XElement("Table",
                    new XElement("KAYIT_NO", p.A("PoliceNo")),
                    new XElement("KAYIT_TARIHI", p.A("Tanzim")),
                    new XElement("START_DATE", p.A("Baslangic")),
                    new XElement("END_DATE", p.A("Bitis")),
                    new XElement("NET_PREMIUM", Veri.Tr(Veri.Tutar(p, "NetPrim"))),
                    new XElement("PREMIUM", Veri.Tr(Veri.Tutar(p, "BrutPrim"))),
                    new XElement("KOM_WITHOUT_OPER", Veri.Tr(Veri.Tutar(p, "Komisyon"))),
                    new XElement("GW_WITHOUT_OPER", Veri.Tr(Veri.Tutar(p, "GiderVergisi"))),
                    new XElement("MUSTERI_ADI", (p.A("SigortaliAdi") + " " + p.A("SigortaliSoyadi")).Trim()),
                    new XElement("TC_NO", p.A("SigortaliTC"))));
            return Yanit.Xml(new XElement("pasinfo", new XElement("KurumKayit", satirlar)));
        }
    }
}
