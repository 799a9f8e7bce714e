// STAND-IN of Doğa's report portal that tDoga's report pages read (krm.dogasigorta.com/krmPortal). The policy and
// claim report pages answer their list for a logged-in session (a KRMSESSION cookie) and the portal's login page
// otherwise; the login itself goes through strings that no file of the tree holds.

namespace SirketPortali.Sirketler
{
    public class Doga : ISirket
    {
        public string[] Hostlar => new[] { "krm.dogasigorta.com" };

        public Yanit Cevapla(Istek istek, Veri veri)
        {
            string yol = istek.Yol.Replace("//", "/");
            if (yol != "/krmPortal/policeIstem/policeSorgulama/tumRaporlar.do" && yol != "/krmPortal/policeIstem/policeSorgulama/tumHasarlar2.do"
                && yol != "/krmPortal/policeIstem/policeSorgulama/hasarlarim.do")
                return Yanit.bulunamadi;
            bool oturum = istek.Cerez("KRMSESSION") != null;
            return Yanit.Metin(oturum ? "<html><body><table id=\"raporlar\"></table></body></html>"
                : "<html><body><form action=\"/krmPortal/login.do\" method=\"post\">Oturumunuz açık değil. Lütfen giriş yapınız.</form></body></html>",
                "text/html; charset=iso-8859-9", 200, System.Text.Encoding.GetEncoding("iso-8859-9"));
        }
    }
}
