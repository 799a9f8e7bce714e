// STAND-IN of the Nippon Sompo agency portal that tNippon reads (sbm.nipponsompo.com.tr) and of its sales system (the
// host in veri.xml's SfsHost). /login gives the form key (ufk) and a session cookie; its POST checks the user name and
// password ("Şifre hatalı" when wrong), and the same POST with the authenticator code (CompanyCode; the account's
// DogrulamaKodu) logs the session in. /?server=1 answers, for a logged-in session, a redirect to the sales system and
// the helper address that opens it. The sales system answers its cart and product pages; the query, poll and
// download steps after them are steps no file of the tree holds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace SirketPortali.Sirketler
{
    public class Nippon : ISirket
    {
        private readonly Dictionary<string, bool> oturumlar = new Dictionary<string, bool>();

        public string[] Hostlar => new[] { "sbm.nipponsompo.com.tr", "sfs.nipponsompo.com.tr" };

        public Yanit Cevapla(Istek istek, Veri veri)
        {
            XElement sirket = veri.Sirket("Nippon");
            if (istek.Host == sirket.A("SfsHost"))
                return istek.Yol.StartsWith("/Account/") || istek.Yol.StartsWith("/Cart/") || istek.Yol.StartsWith("/Product/")
                    ? Yanit.Metin("<html><body><script>var cartId = 1;</script></body></html>") : Yanit.bulunamadi;
            string oturum = istek.Cerez("NSOTURUM");
            if (oturum == null || !oturumlar.ContainsKey(oturum))
                oturumlar[oturum = Guid.NewGuid().ToString("N")] = false;
            Yanit y;
            if (istek.Yol == "/login" && istek.Yontem == "POST")
            {
                var f = istek.Form;
                if (f["UserName"] != sirket.A("Kullanici") || f["Password"] != sirket.A("Sifre"))
                    y = Yanit.Metin("{\"message\":\"Kullanıcı adı veya Şifre hatalı\"}", "application/json; charset=utf-8");
                else if (!f.ContainsKey("CompanyCode"))
                    y = Yanit.Metin("{\"authenticator\":true}", "application/json; charset=utf-8");
                else if (f["CompanyCode"] == sirket.A("DogrulamaKodu"))
                {
                    oturumlar[oturum] = true;
                    y = Yanit.Metin("<html><body>Hoş geldiniz</body></html>");
                }
                else
                    y = Yanit.Metin("<html><body>Doğrulama kodu geçersiz: Şifre hatalı</body></html>");
            }
            else if (istek.Yol == "/login")
                y = Yanit.Metin("<html><body><form><input type=\"hidden\" name=\"ufk\" value=\"" + Guid.NewGuid().ToString("N") + "\"/></form></body></html>");
            else if (istek.Yol == "/" && istek.Sorgu == "server=1" && oturumlar[oturum])
            {
                y = Yanit.Metin("<html><body><script>var ayar = {\"helperAddress\":\"https:\\/\\/" + sirket.A("SfsHost") + "\\/Account\\/LogOnFromHelper?token=" + oturum
                    + "\",\"webEndpoints\":[]};</script></body></html>", "text/html; charset=utf-8", 302);
                y.Basliklar.Add(new KeyValuePair<string, string>("Location", "https://" + sirket.A("SfsHost") + "/Home"));
            }
            else if (istek.Yol == "/user/oturumkaydi" || istek.Yol == "/")
                y = Yanit.Metin("<html><body>" + (oturumlar[oturum] ? "Ana sayfa" : "Giriş") + "</body></html>");
            else
                return Yanit.bulunamadi;
            y.Basliklar.Add(new KeyValuePair<string, string>("Set-Cookie", "NSOTURUM=" + oturum + "; path=/; secure"));
            return y;
        }
    }
}
