// STAND-IN of Anadolu Sigorta's MT400 web services that tAnadolu calls (https, apps1.servis.example:7801).
// Each POST carries an XML authentication block whose <auth> holds service user:password and the request's
// fields. wsAxal_MT400Tanzimat (user:password:agency:from:to, yyyyMMdd) answers the policies issued in the range
// as polText chunks "policy/renewal/endorsement"; wsTahsilatTransfer_MT400Getir (user:password:from:to) answers the
// collections of the range with their count.
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace SirketPortali.Sirketler
{
    public class Anadolu : ISirket
    {
        public string[] Hostlar => new[] { "apps1.servis.example" };

        public Yanit Cevapla(Istek istek, Veri veri)
        {
            XElement sirket = veri.Sirket("Anadolu");
            string[] auth = ((string)XElement.Parse(istek.Metin).Element("auth") ?? "").Split(':');
            if (!veri.Hesap("Anadolu", auth[0], auth.Length > 1 ? auth[1] : null))
                return Yanit.Metin("<Fault><faultstring>Yetkisiz kullanıcı</faultstring></Fault>", "text/xml", 500);
            Func<string, DateTime> tarih = s => DateTime.ParseExact(s, "yyyyMMdd", CultureInfo.InvariantCulture);
            if (istek.Yol == "/sigortawebservisi/Mt400WebServisi.svc/wsAxal_MT400Tanzimat")
                return Yanit.Xml(new XElement("wsAxal_MT400TanzimatResponse", new XElement("polText", new XCData("*POL*<chunks>"
                    + string.Concat(veri.Policeler("Anadolu", tarih(auth[3]), tarih(auth[4])).Where(p => p.A("Acente") == auth[2])
                        .Select(p => "<chunk>" + p.A("PoliceNo") + "/" + p.A("YenilemeNo") + "/" + p.A("ZeyilNo") + "</chunk>")) + "</chunks>"))));
            if (istek.Yol == "/Getir.svc/wsTahsilatTransfer_MT400Getir")
            {
                var tahsilatlar = sirket.Elements("Tahsilat").Where(t => Veri.Tarih(t, "Tarih") >= tarih(auth[2]) && Veri.Tarih(t, "Tarih") <= tarih(auth[3])).ToList();
                return Yanit.Xml(new XElement("wsTahsilatTransfer_MT400TksResponse", new XElement("listeCount", tahsilatlar.Count.ToString("00")),
                    new XElement("Basarili", "true"), new XElement("Basarisiz", "0"),
                    new XElement("tahsilatListesi", tahsilatlar.Select(t => new XElement("poltaksitListesi", new XElement("polArray",
                        new XElement("polNo", t.A("PoliceNo")), new XElement("polZeyil", t.A("ZeyilNo")), new XElement("taksitTutar", t.A("Tutar")),
                        new XElement("taksitTarih", Veri.Tarih(t, "Tarih").ToString("yyyyMMdd"))))))));
            }
            return Yanit.bulunamadi;
        }
    }
}
