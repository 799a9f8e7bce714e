// STAND-IN of the Atlas agency portal that tAtlas reads (atlas.acenta.com.tr). /Start/Login.aspx gives the view
// state and an ASP.NET session cookie; its POST checks the user name, password and captcha text (the account's
// Captcha in veri.xml: the agency user reads it from the picture) and answers the verification screen (divEkrani);
// the same POST carrying the second-factor code (DogrulamaKodu) logs the session in. The plain POST without captcha
// (loginOl) answers the warning label (UyariSmj) when the account is wrong. /default.aspx, with a logged-in session,
// holds the Coolite resource link. The report pages after it are steps no file of the tree holds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace SirketPortali.Sirketler
{
    public class Atlas : ISirket
    {
        private readonly Dictionary<string, int> oturumlar = new Dictionary<string, int>(); // 1: verification asked, 2: logged in

        public string[] Hostlar => new[] { "atlas.acenta.com.tr" };

        public Yanit Cevapla(Istek istek, Veri veri)
        {
            XElement sirket = veri.Sirket("Atlas");
            string oturum = istek.Cerez("ASP.NET_SessionId");
            if (oturum == null || !oturumlar.ContainsKey(oturum))
                oturumlar[oturum = Guid.NewGuid().ToString("N")] = 0;
            string form = Gizli("__VIEWSTATE") + Gizli("__VIEWSTATEGENERATOR") + Gizli("__EVENTVALIDATION");
            Yanit y;
            switch (istek.Yol)
            {
                case "/Start/Login.aspx":
                    var f = istek.Form;
                    bool hesap = f.TryGetValue("ctl00$ContentPlaceHolder1$HKullaniciAdi", out string k) && k == sirket.A("Kullanici")
                        && f.TryGetValue("ctl00$ContentPlaceHolder1$HSifre", out string s) && s == sirket.A("Sifre");
                    if (istek.Yontem == "GET")
                        y = Yanit.Metin("<html><body><form>" + form + "</form></body></html>");
                    else if (!f.ContainsKey("ctl00$ContentPlaceHolder1$BtnGiris"))
                        y = Yanit.Metin("<html><body><form>" + form + (hesap ? "" : "<span id=\"UyariSmj\">Kullanıcı adı veya şifre hatalı</span>") + "</form></body></html>");
                    else if (!hesap || !f.TryGetValue("recaptcha_challenge_field", out string c) || c != sirket.A("Captcha"))
                        y = Yanit.Metin("<html><body><form>" + form + "<span>Giriş bilgileri hatalı</span></form></body></html>");
                    else if (f.Values.Contains(sirket.A("DogrulamaKodu")))
                    {
                        oturumlar[oturum] = 2;
                        y = Yanit.Metin("<html><body><div id=\"divEkrani\">Hoş geldiniz</div></body></html>");
                    }
                    else
                    {
                        oturumlar[oturum] = Math.Max(oturumlar[oturum], 1);
                        y = Yanit.Metin("<html><body><div id=\"divEkrani\">Telefonunuza gönderilen doğrulama kodunu giriniz.</div></body></html>");
                    }
                    break;
                case "/default.aspx":
                    y = Yanit.Metin(oturumlar[oturum] != 2 ? "<html><body>Oturum süresi doldu.</body></html>"
                        : "<html><head><script>var __coolite = new Coolite.Ext.Resources(\"/Coolite/Resource.axd?rapor=portfoy&v=1\");</script></head></html>");
                    break;
                default:
                    return Yanit.bulunamadi;
            }
            y.Basliklar.Add(new KeyValuePair<string, string>("Set-Cookie", "ASP.NET_SessionId=" + oturum + "; path=/; HttpOnly"));
            return y;
        }

        private static string Gizli(string ad) => "<input type='hidden' id='" + ad + "' name='" + ad + "' value='" + Guid.NewGuid().ToString("N") + "'/>";
    }
}
