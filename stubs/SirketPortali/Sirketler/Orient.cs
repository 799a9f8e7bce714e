// STAND-IN of the Orient agency portal that tOrient reads (trkasko.com, ASP.NET pages under /trkweb). login.aspx gives
// the view state and a session cookie (written "name=value;Expires=..." as the class reads it); its POST checks the
// user name and password (the failure label when wrong) and then "sends" the SMS code, which is the account's
// SmsKodu in veri.xml; the same POST with that code logs the session in. With a logged-in session: UIFrameset, the
// detailed portfolio report page (view state and the Coolite link) and the Coolite page that names the agency, its
// region and the report. The report queries that follow (the partner gateway) are steps no file of the tree holds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace SirketPortali.Sirketler
{
    public class Orient : ISirket
    {
        private static readonly Encoding Tr = Encoding.GetEncoding("windows-1254");
        private readonly Dictionary<string, int> oturumlar = new Dictionary<string, int>(); // 1: password right, 2: logged in

        public string[] Hostlar => new[] { "trkasko.com" };

        public Yanit Cevapla(Istek istek, Veri veri)
        {
            XElement sirket = veri.Sirket("Orient");
            string oturum = istek.Cerez("ORSESSION");
            string form = Gizli("__VIEWSTATE") + Gizli("__VIEWSTATEGENERATOR") + Gizli("__EVENTVALIDATION");
            if (istek.Yol == "/trkweb/login.aspx")
            {
                if (istek.Yontem == "GET" || oturum == null || !oturumlar.ContainsKey(oturum))
                {
                    oturum = Guid.NewGuid().ToString("N");
                    oturumlar[oturum] = 0;
                }
                Yanit y;
                if (istek.Yontem == "GET")
                    y = Yanit.Metin("<html><body><form>" + form + "</form></body></html>", "text/html; charset=windows-1254", 200, Tr);
                else
                {
                    var f = istek.Form;
                    string kod = f.TryGetValue("ctl04$UserLoginControl$txtSMSCode", out string k) ? k : "";
                    if (f["ctl04$UserLoginControl$UserName"] != sirket.A("Kullanici") || f["ctl04$UserLoginControl$Password"] != sirket.A("Sifre"))
                        y = Yanit.Metin("<html><body><form>" + form + "<span id=\"lblFailureText\">Kullanıcı adı veya parola hatalı.</span></form></body></html>");
                    else if (kod == "")
                    {
                        oturumlar[oturum] = 1;
                        y = Yanit.Metin("<html><body><form>" + form + "<p>Telefonunuza gönderilen SMS kodunu giriniz.</p><input name=\"ctl04$UserLoginControl$txtSMSCode\"/></form></body></html>");
                    }
                    else if (oturumlar[oturum] >= 1 && kod == sirket.A("SmsKodu"))
                    {
                        oturumlar[oturum] = 2;
                        y = Yanit.Metin("<html><body>Kullanıcı girişi yapıldı</body></html>");
                    }
                    else
                        y = Yanit.Metin("<html><body><form>" + form + "<p>SMS kodu geçersiz.</p></form></body></html>");
                }
                y.Basliklar.Add(new KeyValuePair<string, string>("Set-Cookie", "ORSESSION=" + oturum + ";Expires=" + DateTime.UtcNow.AddHours(8).ToString("r")));
                return y;
            }
            if (oturum == null || !oturumlar.TryGetValue(oturum, out int durum) || durum != 2)
                return Yanit.Metin("<html><body>Oturumunuz sona erdi.</body></html>", "text/html; charset=windows-1254", 200, Tr);
            switch (istek.Yol.ToLowerInvariant())
            {
                case "/trkweb/trkweb/yoneticiislemleri/uiframeset.aspx":
                    return Yanit.Metin("<html><body><form>" + form + "</form></body></html>", "text/html; charset=windows-1254", 200, Tr);
                case "/trkweb/yoneticiislemleri/rapordetayliportfoytransferi.aspx":
                    return Yanit.Metin("<html><head><link rel='stylesheet' id='CooliteCssClientRenderingUrl'>/trkweb/coolite/rapor.axd?RaporNo=10</link></head><body><form>" + form
                        + "</form></body></html>", "text/html; charset=windows-1254", 200, Tr);
                case "/trkweb/coolite/rapor.axd":
                    return Yanit.Metin("<html><body><table><tr><td><div>Recovery Code: 10-1218-8</div>\r\n" + sirket.A("AcenteAdi") + " </tr></table>"
                        + "<div class=\"prm-main-wrapper\"><div class=\"prm-header-title\">" + sirket.A("Bolge") + "</div></div>"
                        + "<table><tr><input type=\"hidden\" name=\"rapor\" value=\"\"R10-DPT\" /><th id=\"ctl00$ctl75$ctl04$ctl00$ctl00$Label1\">Detaylı Portföy Transferi</th></tr></table></body></html>");
            }
            return Yanit.bulunamadi;
        }

        private static string Gizli(string ad) => "<input type='hidden' id='" + ad + "' name='" + ad + "' value='" + Guid.NewGuid().ToString("N") + "'/>";
    }
}
