// STAND-IN of the MT (mtmsigorta) agency portal that tTmt reads (www.mtmsigorta.com.tr, ASP.NET pages under /Public).
// Login.aspx gives a session cookie and the view state; its POST checks the user name and password (the error label
// when wrong). With a logged-in session: UIFrameSet, SEH and Doc pages; Doc.aspx frames the report package
// (PaketFillOut.aspx) that lists the agency's selections; a multipart POST of Doc.aspx asks the policy list of a date
// range and answers with its report source id; Viewer.aspx?Id=<id> gives that report as XML.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace SirketPortali.Sirketler
{
    public class Tmt : ISirket
    {
        private static readonly Encoding Tr = Encoding.GetEncoding("windows-1254");
        private readonly HashSet<string> oturumlar = new HashSet<string>();
        private readonly Dictionary<string, string> raporlar = new Dictionary<string, string>();

        public string[] Hostlar => new[] { "www.mtmsigorta.com.tr" };

        public Yanit Cevapla(Istek istek, Veri veri)
        {
            XElement sirket = veri.Sirket("Tmt");
            string oturum = istek.Cerez("ASP.NET_SessionId");
            string form = "<form>" + Gizli("__VIEWSTATE") + Gizli("__EVENTTARGET") + Gizli("__EVENTVALIDATION") + "</form>";
            switch (istek.Yol)
            {
                case "/Public/Default.aspx":
                    return Yanit.Metin("<html><body>MT Sigorta</body></html>");
                case "/Public/Login.aspx":
                    var f = istek.Form;
                    bool post = istek.Yontem == "POST", dogru = post && f["ctl00$cphMain$TextBox_Username"] == sirket.A("Kullanici") && f["ctl00$cphMain$TextBox_Password"] == sirket.A("Sifre");
                    if (oturum == null || !post)
                        oturum = Guid.NewGuid().ToString("N");
                    if (dogru)
                        oturumlar.Add(oturum);
                    var y = Yanit.Metin("<html><body>" + form + (post && !dogru ? "<span id=\"cphMain_Label_Message\" class=\"errorMessage\">Kullanıcı adı veya şifre hatalı</span>" : "") + "</body></html>");
                    y.Basliklar.Add(new KeyValuePair<string, string>("Set-Cookie", "ASP.NET_SessionId=" + oturum + "; path=/; HttpOnly"));
                    return y;
                case "/Public/Viewer.aspx":
                    string anahtar = raporlar.Keys.FirstOrDefault(k => istek.Sorgu.Contains(k));
                    return anahtar == null ? Yanit.bulunamadi : Yanit.Metin(raporlar[anahtar], "text/xml; charset=windows-1254", 200, Tr);
            }
            if (oturum == null || !oturumlar.Contains(oturum))
                return Yanit.Metin("<html><body>Oturum süresi doldu.</body></html>");
            string acente = sirket.A("Acente");
            switch (istek.Yol)
            {
                case "/Public/UIFrameSet.aspx":
                case "/Public/SEH.aspx":
                    return Yanit.Metin("<html><body>" + form + "</body></html>");
                case "/Public/Doc.aspx":
                    if (istek.Yontem == "GET")
                        return Yanit.Metin("<html><body>" + form + "<iframe src=\"PaketFillOut.aspx?PaketNo=7\" width=\"100%\"></iframe></body></html>");
                    string govde = istek.Metin;
                    Match parametre = Regex.Match(govde, @"TanzimTarihi=([^|]*)\|TanzimTarihiSon=([^|]*)\|Secilenler=([^|]*)\|");
                    string bas = parametre.Groups[1].Value, bit = parametre.Groups[2].Value;
                    if (parametre.Groups[3].Value != acente)
                        return Yanit.Metin("<html><body>Yetkisiz acente</body></html>");
                    string id = "RS" + Guid.NewGuid().ToString("N");
                    raporlar[id] = new XDeclaration("1.0", "windows-1254", null) + "\r\n" + Rapor(veri.Policeler("Tmt", Veri.TrTarih(bas), Veri.TrTarih(bit)), acente);
                    return Yanit.Metin("0|{\"ReportSource\":\"" + id + "\",EPARAM:\"Viewer.aspx\"}");
                case "/Public/PaketFillOut.aspx":
                    return Yanit.Metin("<html><body><select id=\"ctl00_cphMain_ddlAcentelerim\"><option value=\"ACENTE001;" + acente + " MERKEZ ACENTE    \">MATRİS</option></select>"
                        + "<p>............................................................................</p><input type='hidden' value=\"ALTBIRIM1;" + acente + "01 ALT BİRİM\" selected=true/>"
                        + "<select id=\"ctl00_cphMain_ddlAcenteAltBirimi\"></select>"
                        + "<input type='hidden' id=\"ctl00_cphMain_hfHidSecilenler\" value=\"SECILEN01;" + acente + " SEÇİLİ\" selected=true/></body></html>");
            }
            return Yanit.bulunamadi;
        }

        private static string Gizli(string ad) => "<input type='hidden' id='" + ad + "' name='" + ad + "' value='" + Guid.NewGuid().ToString("N") + "'/>";

        private static XElement Rapor(IEnumerable<XElement> policeler, string acente) => new XElement("NewDataSet", new XElement("Table", new XElement("AcenteNo", acente),
            policeler.Select(p => new XElement("Police",
                new[] { "PoliceNo", "ZeyilNo", "YenilemeNo", "UrunNo:UrunKodu", "UrunAdi", "SigortaliIlAdi:SigortaliIl", "SigortaliIlceAdi:SigortaliIlce", "SigortaliAdres",
                    "SigortaliTckno:SigortaliTC", "SigortaliVergiNo:SigortaliVergi", "Plaka", "AracMarkaTipi:MarkaTipi", "AracMarkasi:Marka", "TescilTarihi", "AracMotorNo:MotorNo",
                    "AracSasiNo:SasiNo", "TrafigeCikisTarihi:TescilTarihi", "AracModelYili:ModelYili", "AracKullanimTarzi:KullanimTarzi" }
                    .Select(e => new XElement(e.Split(':')[0], p.A(e.Split(':').Last()))),
                new XElement("SigortaliAdi", p.A("SigortaliAdi") + " " + p.A("SigortaliSoyadi")),
                new XElement("TanzimTarihi", Veri.Tarih(p, "Tanzim").ToString("yyyyMMdd")), new XElement("PolBasTarihi", Veri.Tarih(p, "Baslangic").ToString("yyyyMMdd")),
                new XElement("PolBitTarihi", Veri.Tarih(p, "Bitis").ToString("yyyyMMdd")), new XElement("IptalMi", p.A("Iptal") == "" ? "HAYIR" : "EVET"),
                new[] { "NetPrim", "BrutPrim", "Komisyon", "GiderVergisi", "TrafikGelistirmeFonu", "YSV", "GuvenceHesapPayi" }.Select(e => new XElement(e, Veri.Tutar(p, e).ToString("0.00", CultureInfo.InvariantCulture))),
                new XElement("DovizCinsi", p.A("Doviz")), new XElement("Kur", (string)p.Attribute("Kur") ?? "1"),
                new XElement("TaksitBilgisi", p.Elements("Taksit").Select(t => new XElement("Taksit", new XElement("Tutar", Veri.Tutar(t, "Tutar").ToString("0.00", CultureInfo.InvariantCulture)),
                    new XElement("VadeTarihi", Veri.Tarih(t, "Tarih").ToString("dd/MM/yyyy")))))))));
    }
}
