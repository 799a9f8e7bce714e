// STAND-IN of the agency portal that tQuick reads (www.tarsus.com.tr, ASP.NET). login.aspx gives a session cookie;
// CaptchaHandle.aspx draws the session's captcha (the account's Captcha in veri.xml, as the agency user reads it
// from the picture); the login POST checks the user name, password and captcha and answers the welcome page (with
// its Logout link) or the login form again. With a logged-in session: the production pages, and the production
// totals page with the report's GlobalPK. The report conditions after it are steps no file of the tree holds.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace SirketPortali.Sirketler
{
    public class Tarsus : ISirket
    {
        private static readonly Encoding Tr = Encoding.GetEncoding("iso-8859-9");
        private readonly Dictionary<string, bool> oturumlar = new Dictionary<string, bool>();

        public string[] Hostlar => new[] { "www.tarsus.com.tr" };

        public Yanit Cevapla(Istek istek, Veri veri)
        {
            XElement sirket = veri.Sirket("Tarsus");
            string oturum = istek.Cerez("ASP.NET_SessionId");
            if (oturum == null || !oturumlar.ContainsKey(oturum))
                oturumlar[oturum = Guid.NewGuid().ToString("N")] = false;
            Yanit y;
            string yol = istek.Yol.ToLowerInvariant();
            if (yol == "/login.aspx" && istek.Yontem == "POST")
            {
                var f = istek.Form;
                oturumlar[oturum] = f["txfKullaniciAdi"] == sirket.A("Kullanici") && f["txfSifre"] == sirket.A("Sifre") && f.TryGetValue("txfCodeImg", out string kod) && kod == sirket.A("Captcha");
                y = Yanit.Metin(oturumlar[oturum] ? "<html><body>Bu ekran tekrar gösterilmeyecektir. <a href=\"/Logout.aspx\">Logout</a></body></html>"
                    : "<html><body><form><input name=\"txfKullaniciAdi\"/><input name=\"txfSifre\"/><span>Hatalı giriş</span></form></body></html>", "text/html; charset=iso-8859-9", 200, Tr);
            }
            else if (yol == "/login.aspx")
                y = Yanit.Metin("<html><body><form><input name=\"txfKullaniciAdi\"/><input name=\"txfSifre\"/><img src=\"/CaptchaHandle.aspx\"/></form></body></html>");
            else if (yol == "/captchahandle.aspx")
            {
                using (var resim = new Bitmap(120, 40))
                using (var g = Graphics.FromImage(resim))
                using (var akis = new MemoryStream())
                {
                    g.Clear(Color.White);
                    g.DrawString(sirket.A("Captcha"), new Font(FontFamily.GenericMonospace, 16), Brushes.Black, 8, 8);
                    resim.Save(akis, ImageFormat.Png);
                    y = new Yanit { Govde = akis.ToArray() };
                    y.Basliklar.Add(new KeyValuePair<string, string>("Content-Type", "image/png"));
                }
            }
            else if (!oturumlar[oturum])
                y = Yanit.Metin("<html><body>Oturum süresi doldu.</body></html>");
            else if (yol == "/handlers/clearcaptchainformation.ashx" || yol == "/policy/policyproduction/policyproduction.aspx" || yol == "/policy/policyproduction/yayimlanmispolicetahakkuk.aspx")
                y = Yanit.Metin("<html><body></body></html>");
            else if (yol == "/policy/policyproduction/uretimtoplamisler.aspx")
                y = Yanit.Metin("<html><body><script>var rapor = {GlobalPK:    " + oturum.Substring(0, 12) + "\", durum: 1};</script></body></html>");
            else
                return Yanit.bulunamadi;
            y.Basliklar.Add(new KeyValuePair<string, string>("Set-Cookie", "ASP.NET_SessionId=" + oturum + "; path=/; HttpOnly"));
            return y;
        }
    }
}
