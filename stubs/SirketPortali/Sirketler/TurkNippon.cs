// STAND-IN of the broker portal that tTurkiye reads (app.turknippon.com.tr/rel-broker-web). login.do gives the form
// keys (alan1, LOK) and a session cookie; its POST checks the user (FONT) and password (PASS). With a logged-in
// session: main.do and the menu, the print page with its struts token, the print page of that token with the
// address of the report form, the report form (its agency and keys, open to its address alone) and printpdf.do,
// which answers the agency's policies issued in the asked range from the stand-in's data. Pages of a session that is
// not logged in have an empty title, as the class tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace SirketPortali.Sirketler
{
    public class TurkNippon : ISirket
    {
        private const string Kok = "/rel-broker-web";
        private readonly HashSet<string> oturumlar = new HashSet<string>();
        private readonly Dictionary<string, string> sayfalar = new Dictionary<string, string>(); // report form key -> session

        public string[] Hostlar => new[] { "app.turknippon.com.tr" };

        public Yanit Cevapla(Istek istek, Veri veri)
        {
            XElement sirket = veri.Sirket("TurkNippon");
            string oturum = istek.Cerez("JSESSIONID");
            string form = "<input name='alan1' value='" + Guid.NewGuid().ToString("N") + "'/><input name='LOK' value='TR'/>";
            Yanit y;
            if (istek.Yol == Kok + "/login.do")
            {
                if (istek.Yontem == "GET")
                    oturum = Guid.NewGuid().ToString("N");
                else if (oturum != null && istek.Form["FONT"] == sirket.A("Kullanici") && istek.Form["PASS"] == sirket.A("Sifre"))
                    oturumlar.Add(oturum);
                y = Yanit.Metin("<html><head><title>" + (oturum != null && oturumlar.Contains(oturum) ? "Ana Sayfa" : "") + "</title></head><body><form>" + form + "</form></body></html>");
            }
            else if (istek.Yol == Kok + "/portlet/lbo/manuaine/print.do" && istek.Sorgu.StartsWith("dnr=") && sayfalar.ContainsKey(istek.Sorgu.Substring(4)))
            {
                oturum = sayfalar[istek.Sorgu.Substring(4)];
                y = Yanit.Metin("<html><head><title>Tanzim</title></head><body><form>" + form + "<input name='stextGaYey8' value='" + sirket.A("Acente") + "'/></form></body></html>");
            }
            else if (oturum == null || !oturumlar.Contains(oturum))
                return Yanit.Metin("<html><head><title></title></head><body></body></html>");
            else if (istek.Yol == Kok + "/main.do" || istek.Yol == Kok + "/ajax/menu.act")
                y = Yanit.Metin("<html><head><title>Ana Sayfa</title></head><body></body></html>");
            else if (istek.Yol == Kok + "/portlet/lbo/manuaine/print.do" && istek.Sorgu == "")
                y = Yanit.Metin("<html><body><script>var t = {org.apache.struts.taglib.html.TOKEN\" : " + oturum + "\"};</script></body></html>");
            else if (istek.Yol == Kok + "/portlet/lbo/manuaine/print.do" && istek.Sorgu == "dnr=" + oturum)
            {
                string anahtar = Guid.NewGuid().ToString("N");
                sayfalar[anahtar] = oturum;
                y = Yanit.Metin("<html><body><script>var org.apache.struts.taglib.html.TOKEN = \"https://app.turknippon.com.tr" + Kok + "/portlet/lbo/manuaine/print.do?dnr=" + anahtar + "\";</script></body></html>");
            }
            else if (istek.Yol == Kok + "/portlet/lbo/manuaine/printpdf.do" && istek.Yontem == "POST")
            {
                var f = istek.Form;
                if (f["stextGaYey8"] != sirket.A("Acente"))
                    return Yanit.Metin("<html><body>Yetkisiz acente</body></html>");
                return Yanit.Xml(new XElement("Rapor", new XAttribute("Acente", f["stextGaYey8"]),
                    veri.Policeler("TurkNippon", Veri.TrTarih(f["stextTnhTH"]), Veri.TrTarih(f["stextTnhBT"]))
                        .Select(p => new XElement("Police", new XAttribute("PoliceNo", p.A("PoliceNo")), new XAttribute("ZeyilNo", p.A("ZeyilNo")), new XAttribute("Tanzim", p.A("Tanzim"))))));
            }
            else
                return Yanit.bulunamadi;
            y.Basliklar.Add(new KeyValuePair<string, string>("Set-Cookie", "JSESSIONID=" + oturum + "; Path=/rel-broker-web"));
            return y;
        }
    }
}
