// STAND-IN of the Allianz agent portal that tGenerali reads (host agentus.alloyz.com.tr:444, /AllianzWeb).
// /servlet/login gives a session cookie and the login form (secToken, secTermId, SecureDummy); its POST checks
// UserID / Password (a wrong one gets the form's script back). With a logged-in session: the inquiry and control
// pages with the same tokens and the inquiry form's action; that action's page lists the agency's location and
// number; a ListRecordsRequest for a date range answers with an iframe of its XML report; a PrintLogRecordRequest
// for a policy answers with its PDF under siciller/; a ClaimListRecordsRequest answers with the path of the
// range's claims workbook.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace SirketPortali.Sirketler
{
    public class Generali : ISirket
    {
        private const string Site = "https://agentus.alloyz.com.tr:444/AllianzWeb/";
        private static readonly Encoding Tr = Encoding.GetEncoding("windows-1254");
        private readonly Dictionary<string, bool> oturumlar = new Dictionary<string, bool>();
        private readonly Dictionary<string, byte[]> raporlar = new Dictionary<string, byte[]>();

        public string[] Hostlar => new[] { "agentus.alloyz.com.tr" };

        public Yanit Cevapla(Istek istek, Veri veri)
        {
            XElement sirket = veri.Sirket("Generali");
            string yol = istek.Yol.Substring("/AllianzWeb/".Length);
            if (raporlar.TryGetValue(yol, out byte[] rapor))
                return new Yanit { Govde = rapor };

            string oturum = istek.Cerez("JSESSIONID");
            if (yol == "servlet/login")
            {
                if (istek.Yontem == "POST")
                {
                    var f = istek.Form;
                    bool dogru = oturum != null && oturumlar.ContainsKey(oturum) && f["UserID"] == sirket.A("Kullanici") && f["Password"] == sirket.A("Sifre");
                    if (dogru)
                        oturumlar[oturum] = true;
                    return Yanit.Metin(dogru ? "<html><frameset><frame src='servlet/ALZUI_Controller'/></frameset></html>"
                        : "<html><body>" + Jetonlar() + "<script>alert('Kullanıcı adı veya şifre hatalı');document.frm.UserID.value='';</script></body></html>");
                }
                if (oturum == null || !oturumlar.ContainsKey(oturum))
                {
                    oturum = Guid.NewGuid().ToString("N");
                    oturumlar[oturum] = false;
                }
                var giris = Yanit.Metin("<html><body><form name='frm' method='post'>" + Jetonlar() + "<input name='UserID'/><input name='Password' type='password'/></form></body></html>", "text/html; charset=windows-1254", 200, Tr);
                giris.Basliklar.Add(new KeyValuePair<string, string>("Set-Cookie", "JSESSIONID=" + oturum + "; Path=/AllianzWeb; Secure"));
                return giris;
            }
            if (oturum == null || !oturumlar.TryGetValue(oturum, out bool girdi) || !girdi)
                return Yanit.Metin("<html><body>Oturum zaman aşımına uğradı.</body></html>");

            string govde = istek.Metin;
            string acente = sirket.A("Acente"), lokasyon = sirket.A("Lokasyon");
            if ((yol == "servlet/ALZUI_InquiryController" || yol == "servlet/ALZUI_Controller") && istek.Yontem == "GET")
                return Yanit.Metin("<html><body><form name='sorgu' action=\"ALZUI_InquiryController?iAction=5&BranchID=s\" method='post'>" + Jetonlar() + "</form></body></html>", "text/html; charset=windows-1254", 200, Tr);
            if (yol == "ALZUI_InquiryController")
                return Yanit.Metin("<html><body><table><tr><td>Poliçe Red Sebebi Detayı</td><td><input name='lok' value=\"LOKASYON1;" + lokasyon + " İSTANBUL MERKEZ XXXXX\"/></td></tr>"
                    + "<tr><td colspan='2'>Sorgu seçenekleri ...........................................................</td></tr>"
                    + "<tr><td><input name='acente' value=\"ACENTE001;" + acente + " " + sirket.A("AcenteAdi") + " &amp;\"/></td><td>Detaylı Sorgu</td></tr>"
                    + "<tr><td>Poliçe Lokayonları</td><td>Kurumsal <input type='checkbox' value='0'>- Yok </td></tr></table>"
                    + "<select name='hasar'><option value=\"241265;Lokasyon" + lokasyon + " 3400 İSTANBUL\">Lokasyon</option>"
                    + "<option value=\"241257;LokasyonALZACENTE " + acente + "00\">Acente</option></select></body></html>");
            if (yol == "servlet/ALZUI_Controller" && govde.StartsWith("ListRecordsRequest="))
            {
                Match m = Regex.Match(govde, @"x00x09x98Z([0-9.]+)x99x98Y([0-9.]+)x99");
                if (!govde.Contains("x98S" + acente + "x00"))
                    return Yanit.Metin("<html><body>Acente bulunamadı</body></html>");
                string ad = "reports/CSGREP2_" + Guid.NewGuid().ToString("N") + ".xml";
                raporlar[ad] = Tr.GetBytes(new XDeclaration("1.0", "windows-1254", null) + "\r\n" + Rapor(veri.Policeler("Generali", Veri.TrTarih(m.Groups[1].Value), Veri.TrTarih(m.Groups[2].Value)), acente));
                return Yanit.Metin("<html><body><iframe src=" + ad + " width=100% height=600></iframe></body></html>");
            }
            if (yol == "servlet/ALZUI_InquiryController" && govde.StartsWith("PrintLogRecordRequest="))
            {
                Match m = Regex.Match(govde, @"CONTRACT_NO=([^%]+)%26BRANCH_CD=([^%]+)%26");
                if (!sirket.Elements("Police").Any(p => p.A("PoliceNo") == m.Groups[1].Value && p.A("ZeyilNo") == m.Groups[2].Value))
                    return Yanit.Metin("<html><body><script>document.write(\"There was an error during report generation.\");</script></body></html>");
                string ad = "siciller/POL_" + m.Groups[1].Value + "_" + m.Groups[2].Value + ".pdf";
                raporlar[ad] = Encoding.ASCII.GetBytes("%PDF-1.4\n% Allianz police " + m.Groups[1].Value + "/" + m.Groups[2].Value + "\n%%EOF\n");
                return Yanit.Metin("<html><body><script>window.open(\"" + ad + "\");</script></body></html>");
            }
            if (yol == "servlet/ALZUI_InquiryController" && govde.StartsWith("ClaimListRecordsRequest="))
            {
                Match m = Regex.Match(govde, @"x98sZ([0-9.]+)x99x98Y([0-9.]+)x99");
                string ad = "reports/HASAR_" + Guid.NewGuid().ToString("N") + ".xlsx";
                raporlar[ad] = File.ReadAllBytes(Hasarlar(sirket.Elements("Hasar").Where(h => Veri.Tarih(h, "Tarih") >= Veri.TrTarih(m.Groups[1].Value) && Veri.Tarih(h, "Tarih") <= Veri.TrTarih(m.Groups[2].Value))));
                return Yanit.Metin("<html><body><script>top.rapor.location.href=ShowReport.jsp?path=" + Site + ad + "document.close();</script></body></html>");
            }
            return Yanit.bulunamadi;
        }

        private static string Jetonlar() => "<input type='hidden' id='secToken' name='secToken' value='" + Guid.NewGuid().ToString("N") + "'/>"
            + "<input type='hidden' name='secTermId' value='T" + Environment.TickCount % 1000 + "'/><input type='hidden' id='SecureDummy' name='SecureDummy' value='SD" + Environment.TickCount % 97 + "'/>";

        private static XElement Rapor(IEnumerable<XElement> policeler, string acente) => new XElement("Report",
            policeler.Select(p => new XElement("CustomerList", new XElement("TXT_OFFICE_COLUMN", acente),
                new XElement("CUST_LOB_POLICY_LIST",
                    new[] { "TXT_POLICY_NO:PoliceNo", "TXT_BRANCH_CODE:ZeyilNo", "TXT_RENEWED_POLICY_NO_COLUMN:YenilemeNo", "TXT_PROD_SHORT_DESC_COLUMN:UrunAdi",
                        "TXT_POLICY_TYPE:UrunKodu", "TXT_CUST_NAME_COLUMN:Sigortali", "TXT_INS_CITY_COLUMN:SigortaliIl", "TXT_INS_DISTRICT_COLUMN:SigortaliIlce",
                        "TXT_INS_ADDRESS_COLUMN:SigortaliAdres", "TXT_INS_TCKN_COLUMN:SigortaliTC", "TXT_INS_TAX_NO_COLUMN:SigortaliVergi", "TXT_HOLDER_NAME_COLUMN:SigortaEttiren",
                        "TXT_HOLDER_TCKN_COLUMN:SETC", "TXT_HOLDER_CITY_COLUMN:SigortaliIl", "TXT_HOLDER_DISTRICT_COLUMN:SigortaliIlce", "TXT_HOLDER_ADDRESS_COLUMN:SigortaliAdres",
                        "TXT_HOLDER_TAX_NO_COLUMN:SEVergi", "TXT_NET_PREMIUM_COLUMN:NetPrim", "TXT_GROSS_PREMIUM_COLUMN:BrutPrim", "TXT_COMMISSION_COLUMN:Komisyon",
                        "TXT_TAX_COLUMN:GiderVergisi", "TXT_TGF_COLUMN:TGF", "TXT_YSV_COLUMN:YSV", "TXT_GHP_COLUMN:GHP", "TXT_PLATE_NO_COLUMN:Plaka",
                        "TXT_MAKE_TYPE_COLUMN:MarkaTipi", "TXT_MAKE_COLUMN:Marka", "TXT_ENGINE_NO_COLUMN:MotorNo", "TXT_VEHICLE_NO_COLUMN:SasiNo",
                        "TXT_MODEL_YEAR_COLUMN:ModelYili", "TXT_USAGE_TYPE_COLUMN:KullanimTarzi", "TXT_REG_CODE_COLUMN:TescilKod", "TXT_REG_NO_COLUMN:TescilNo",
                        "TXT_OTHER_ID_COLUMN:AracKodu", "DAT_REGISTRATION_DT_COLUMN:TescilTarihi", "DAT_TRAFFIC_ENTRY_DT_COLUMN:TescilTarihi" }
                        .Select(e => new XElement(e.Split(':')[0], p.A(e.Split(':')[1]))),
                    new XElement("TXT_READ_STATUS", Veri.Tarih(p, "Tanzim").ToString("yyyyMMdd")),
                    new XElement("TXT_POL_RET_START_DT", Veri.Tarih(p, "Baslangic").ToString("yyyyMMdd")),
                    new XElement("TXT_POL_RET_END_DT", Veri.Tarih(p, "Bitis").ToString("yyyyMMdd")),
                    new XElement("TXT_CURR_STATUS", p.A("Iptal") == "" ? "I" : "C"),
                    new XElement("TXT_CURRENCY_COLUMN", "TRY"), new XElement("TXT_EXCHANGE_RATE_COLUMN", "1"),
                    new XElement("INSTALLMENT_LIST", p.Elements("Taksit").Select(t => new XElement("INSTALLMENT",
                        new XElement("TXT_AMOUNT_COLUMN", t.A("Tutar")), new XElement("TXT_PIL_NAME_COLUMN", Veri.Tarih(t, "Tarih").ToString("dd/MM/yyyy")))))))));

        // The claims workbook: title rows, then from row 9 the header row ("Doya No" ...) and one row a claim.
        private static string Hasarlar(IEnumerable<XElement> hasarlar)
        {
            var satirlar = new List<object[]> { new object[] { "HASAR LİSTESİ" } };
            for (int i = 2; i <= 8; i++)
                satirlar.Add(new object[0]);
            satirlar.Add(new object[] { "Doya No", "Branş", "Sigortalı", "Poliçe No", "Etihbar Tarihi UTC", "Hasar Tarihi", "Durum", "Hasar Nedeni", "Eksper", "Ödenen", "Tamirhane", "Ödeme Tarihi UTC" });
            satirlar.AddRange(hasarlar.Select(h => new object[] { h.A("DosyaNo"), h.A("Brans"), h.A("Sigortali"), h.A("PoliceNo"), Veri.Tarih(h, "Ihbar").ToString("dd.MM.yyyy"),
                Veri.Tarih(h, "Tarih").ToString("dd.MM.yyyy"), h.A("Durum"), h.A("Neden"), h.A("Eksper"), h.A("Odenen"), h.A("Tamirhane"), Veri.Tarih(h, "Odeme").ToString("dd.MM.yyyy") }));
            return Xlsx.Yaz("hasar.xlsx", satirlar.ToArray());
        }
    }
}
