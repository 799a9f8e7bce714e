// STAND-IN of the Gulf corporate portal that tGulf reads (corporate.gulfinsurance.com, a WebSphere portal). /wps/portal
// gives a JSESSIONID cookie; the guardian.logon.do POST checks the user id and password (the portal's invalid-account
// text when wrong) and logs the session in. With a logged-in session: the time-offset page, the portal and its home
// and news pages, the open-policies page and the policy-screen services. The query, poll and download steps after
// them are steps no file of the tree holds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace SirketPortali.Sirketler
{
    public class Gulf : ISirket
    {
        private readonly HashSet<string> oturumlar = new HashSet<string>();

        public string[] Hostlar => new[] { "corporate.gulfinsurance.com" };

        public Yanit Cevapla(Istek istek, Veri veri)
        {
            XElement sirket = veri.Sirket("Gulf");
            string oturum = istek.Cerez("JSESSIONID");
            string yol = "/" + istek.Yol.TrimStart('/');
            if (yol == "/wps/portal" && istek.Yontem == "GET" && oturum == null)
            {
                var y = Yanit.Metin("<html><body><form action=\"/wps/guardian.logon.do\" method=\"post\"></form></body></html>");
                y.Basliklar.Add(new KeyValuePair<string, string>("Set-Cookie", "JSESSIONID=" + Guid.NewGuid().ToString("N") + "; Path=/"));
                return y;
            }
            if (yol == "/wps/guardian.logon.do")
            {
                var f = istek.Form;
                if (oturum == null || f["userid"] != sirket.A("Kullanici") || f["passwd"] != sirket.A("Sifre"))
                    return Yanit.Metin("<html><body>Username and password are Invalid or your account is not active</body></html>", "text/html; charset=iso-8859-9");
                oturumlar.Add(oturum);
                return Yanit.Metin("<html><body>Hoş geldiniz</body></html>", "text/html; charset=iso-8859-9");
            }
            if (oturum == null || !oturumlar.Contains(oturum))
                return Yanit.Metin("<html><body><form action=\"/wps/guardian.logon.do\" method=\"post\"></form></body></html>");
            if (yol.StartsWith("/corporate/") || yol.StartsWith("/wps/portal") || yol.StartsWith("/wps/myportal/")
                || yol.StartsWith("/wps/PA_1_48OBVEWYOTCKAG08EIC13011OK/EE/UI/ee-door/service") || yol.StartsWith("/wps/PA_1_5T3VBVEWYOTSMG08EI8C17011CL/EE/UI/ee-door/service"))
                return Yanit.Metin("<html><body>" + yol + "</body></html>");
            return Yanit.bulunamadi;
        }
    }
}
