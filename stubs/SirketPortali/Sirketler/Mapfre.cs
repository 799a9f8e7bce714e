// STAND-IN of Mapfre's agency services (tMapfre; host prod.acentemapfre.com).
// - /ws/poliinq.asmx/RetrieveXML: a token for the account in the XML body ("invalid PIN" when wrong).
// - /ws/bsvsserver.asmx/BSServicePRD?queryType=PolicyList&BSVSRequestXMLParameter=<bordro_dokum_talep sibirno ws_tanim
//   bas_tar .../>: the policies issued that day ("Incorrect" for a wrong account).
// - The agency site: /acente/Login.aspx (view state, then txtK / txtP; "alert" when wrong) and /index.aspx; the
//   customer page /Trafik/ISLEMLER/Musteri/MusteriListeEkrani.aspx answers MUSKODU with the customer as JSON.
// - The health site: /Login.aspx, /SigortaGecmisi.aspx and PoliceKesimAktarim.aspx, whose POST of a date range
//   answers with the link of its report (Order_<n>Init.aspx), the health policies as RAPOR XML.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml.Linq;

namespace SirketPortali.Sirketler
{
    public class Mapfre : ISirket
    {
        private static readonly Encoding Tr = Encoding.GetEncoding("windows-1254");
        private readonly HashSet<string> oturumlar = new HashSet<string>();
        private readonly Dictionary<string, string> raporlar = new Dictionary<string, string>();

        public string[] Hostlar => new[] { "prod.acentemapfre.com" };

        public Yanit Cevapla(Istek istek, Veri veri)
        {
            XElement sirket = veri.Sirket("Mapfre");
            var f = istek.Form;
            string oturum = istek.Cerez("ASP.NET_SessionId");
            switch (istek.Yol)
            {
                case "/ws/poliinq.asmx/RetrieveXML":
                    XElement talep = XElement.Parse(istek.Metin);
                    var kb = talep.Element("KULLANICI-BILGILERI");
                    if (!veri.Hesap("Mapfre", (string)kb.Element("KULLANICI-KODU"), (string)kb.Element("KULLANICI-SIFRE")))
                        return Yanit.Metin("<HATA>invalid PIN</HATA>", "text/xml", 200, Tr);
                    return Yanit.Metin("<SONUC><PAR-KOD>TKN</PAR-KOD><PAR-VALUE>" + Guid.NewGuid().ToString("N") + "</PAR-VALUE></SONUC>", "text/xml", 200, Tr);
                case "/ws/bsvsserver.asmx/BSServicePRD":
                    XElement p = XElement.Parse(HttpUtility.UrlDecode(istek.Sorgu.Substring(istek.Sorgu.IndexOf("BSVSRequestXMLParameter=") + 24)));
                    if (!veri.Hesap("Mapfre", (string)p.Attribute("sibirno"), (string)p.Attribute("ws_tanim")))
                        return Yanit.Metin("<hata>Incorrect user or password</hata>", "text/xml", 200, Tr);
                    DateTime gun = DateTime.ParseExact((string)p.Attribute("bas_tar"), "dd-MM-yyyy", CultureInfo.InvariantCulture);
                    return Yanit.Metin(new XElement("policies", veri.Policeler("Mapfre", gun, gun).Where(x => x.A("Tur") != "SAGLIK").Select(Police)).ToString(), "text/xml", 200, Tr);
                case "/acente/Login.aspx":
                case "/Login.aspx":
                    if (istek.Yontem == "GET" || f.ContainsKey("Button2.x"))
                    {
                        var y = Yanit.Metin("<html><body><form>" + Gizli("__VIEWSTATE") + Gizli("__VIEWSTATEGENERATOR") + Gizli("__EVENTVALIDATION") + "</form></body></html>");
                        if (oturum == null)
                        {
                            oturum = Guid.NewGuid().ToString("N");
                            y.Basliklar.Add(new KeyValuePair<string, string>("Set-Cookie", "ASP.NET_SessionId=" + oturum + "; path=/; HttpOnly"));
                        }
                        return y;
                    }
                    bool dogru = oturum != null && f["txtK"] == sirket.A("Kullanici") && f["txtP"] == sirket.A("Sifre");
                    if (dogru)
                        oturumlar.Add(oturum);
                    return Yanit.Metin(dogru ? "<html><body>Hoş geldiniz</body></html>" : "<html><body><script>alert('Kullanıcı adı veya şifre hatalı');</script></body></html>");
                case "/index.aspx":
                case "/Trafik/Default.aspx":
                case "/Saglik/Default.aspx":
                    return Yanit.Metin("<html><body>Mapfre</body></html>");
                case "/SigortaGecmisi.aspx":
                    return Yanit.Metin("<html><body><form>" + Gizli("__VIEWSTATE") + Gizli("__VIEWSTATEGENERATOR") + Gizli("__EVENTVALIDATION") + "</form></body></html>");
            }
            // A report is fetched by its order number alone.
            string rapor = istek.Yol.Replace("/Saglik/ISLEMLER/Policelestirme/", "").Replace("Init.aspx", "");
            if (raporlar.TryGetValue(rapor, out string xml))
                return Yanit.Metin(xml, "text/xml; charset=utf-8");
            if (oturum == null || !oturumlar.Contains(oturum))
                return Yanit.Metin("<html><body>Oturumunuz sona erdi.</body></html>");
            if (istek.Yol == "/Trafik/ISLEMLER/Musteri/MusteriListeEkrani.aspx")
            {
                XElement m = sirket.Elements("Musteri").FirstOrDefault(x => x.A("TcNo") == f["MUSKODU"]);
                if (m == null)
                    return Yanit.Metin("{\"HATA\":\"Müşteri Bulunamadı\"}", "application/json; charset=utf-8");
                return Yanit.Metin("{" + string.Join(",", new[] { "ADI_UNVAN", "SOYADI_UNVAN", "ACIK_ADRES", "AD_SOYAD_UNVAN", "ILCE_KODU", "IL_KODU", "DOGUM_TARIHI", "CINSIYET" }
                    .Select(k => "\"" + k + "\":\"" + m.A(k) + "\"")) + "}", "application/json; charset=utf-8");
            }
            if (istek.Yol == "/Saglik/ISLEMLER/Policelestirme/PoliceKesimAktarim.aspx")
            {
                if (istek.Yontem == "GET")
                    return Yanit.Metin("<html><body>Poliçe kesim aktarım</body></html>");
                string ad = "Order_" + Guid.NewGuid().ToString("N");
                raporlar[ad] = Saglik(veri.Policeler("Mapfre", Veri.TrTarih(f["txtStartDate"]), Veri.TrTarih(f["txtEndDate"])).Where(x => x.A("Tur") == "SAGLIK")).ToString();
                return Yanit.Metin("<html><body><script>window.open('" + ad + "Init.aspx');</script></body></html>");
            }
            return Yanit.bulunamadi;
        }

        private static string Gizli(string ad) => "<input type='hidden' id='" + ad + "' name='" + ad + "' value='" + Guid.NewGuid().ToString("N") + "'/>";

        private static string En(XElement p, string ad) => Veri.Tutar(p, ad).ToString("0.00", CultureInfo.InvariantCulture);

        // A policy as the policy list (and the file that xmlOku reads) carries it.
        public static XElement Police(XElement p) => new XElement("policy",
            new XElement("policy_info", new XElement("doc_ref_no", p.A("PoliceNo")), new XElement("Endorsment1", p.A("ZeyilNo")),
                new XElement("Endorsment2", p.A("ZeyilKodu")), new XElement("Endorsment2_explanation", p.A("ZeyilAdi")), new XElement("Endorsment3", p.A("YenilemeNo")),
                new XElement("dist_ref_no", p.A("Acente")), new XElement("prod_code", p.A("UrunKodu")),
                new XElement("p_ins_cust_kind", p.A("Iptal") == "" ? "AKTİF POLİÇE" : "İPTAL POLİÇE"),
                new XElement("issue_date", Veri.Tarih(p, "Tanzim").ToString("dd/MM/yyyy")), new XElement("start_date", Veri.Tarih(p, "Baslangic").ToString("dd/MM/yyyy")),
                new XElement("end_date", Veri.Tarih(p, "Bitis").ToString("dd/MM/yyyy")), new XElement("endorsment_issue_date", Veri.Tarih(p, "Tanzim").ToString("dd/MM/yyyy")),
                new XElement("ins_first_name", p.A("SEAdi")), new XElement("ins_last_name_title", p.A("SESoyadi")), new XElement("ins_tax_id_no", p.A("SETC") + p.A("SEVergi")),
                new XElement("ins_address", p.A("SigortaliAdres")), new XElement("ins_cust_kind", p.A("SETC") == "" ? "2" : "1"),
                new XElement("net_premium", En(p, "NetPrim")), new XElement("gross_premium", En(p, "BrutPrim")), new XElement("comission", En(p, "Komisyon")),
                new XElement("payable_tax", En(p, "GiderVergisi")), new XElement("pol_dov_kur", "TL"), new XElement("pol_dov_kur_deger", "1")),
            new XElement("insured_list", new XElement("ins_details_list", new XElement("ins_details",
                new XElement("insured_first_name", p.A("SigortaliAdi")), new XElement("insured_last_name_title", p.A("SigortaliSoyadi")),
                new XElement("insured_address", p.A("SigortaliAdres")), new XElement("insured_tax_id_no", p.A("SigortaliTC")), new XElement("insured_cust_kind", "1")))),
            new XElement("vehicle_list", new XElement("vehicle", new XElement("code", "plak_trafplk"), new XElement("value", p.A("Plaka")), new XElement("text", ""))),
            new XElement("taksitler", p.Elements("Taksit").Select(t => new XElement("taksit",
                new XElement("taksit_tutar", En(t, "Tutar")), new XElement("taksit_tarihi", Veri.Tarih(t, "Tarih").ToString("dd-MM-yyyy"))))));

        private static XElement Saglik(IEnumerable<XElement> policeler) => new XElement("RAPORLAR", policeler.Select(p => new XElement("RAPOR",
            new XElement("POLICE", new XElement("AP-UNIT-CODE", p.A("PoliceNo")), new XElement("AP-REFERANCE-NO", p.A("Referans")),
                new XElement("AP-PORTFOLIO-CODE", p.A("YenilemeNo")), new XElement("AP-END-NO", p.A("ZeyilNo")), new XElement("AP-END-TYPE", p.A("ZeyilKodu")),
                new XElement("AP-ADMIN-PRODUCER-CODE", p.A("Acente")), new XElement("AP-PRODUCT", p.A("UrunKodu")),
                new XElement("AP-HOLDER-NAME", p.A("SEAdi") + " " + p.A("SESoyadi")), new XElement("AP-HOLDER-TAX-CODE", p.A("SETC")),
                new XElement("AP-HOLDER-PRINCIPAL-ADDRESS", p.A("SigortaliAdres")), new XElement("AP-STATUS", p.A("Iptal") == "" ? "AKTİF POLİÇE" : "İPTAL"),
                new XElement("AP-TRANSACTION-DATE", p.A("Tanzim") + "T00:00:00"), new XElement("AP-BEGIN-DATE", p.A("Baslangic") + "T00:00:00"),
                new XElement("AP-END-DATE", p.A("Bitis") + "T00:00:00"),
                new XElement("KURHESAPLAR", new XElement("KURHESAP", new XElement("PF_CURRENCY_CODE", "TL"), new XElement("PF_EXCHANGE_RATE", "1")))),
            new XElement("DETAY", new XElement("KALEM",
                new XElement("PRIM", new XElement("SS-END-NO", p.A("ZeyilNo")), new XElement("SS-PURE-PREMIUM", Veri.Tr(Veri.Tutar(p, "NetPrim"))),
                    new XElement("SS-TAX", Veri.Tr(Veri.Tutar(p, "GiderVergisi"))), new XElement("SS-COMMISSION", Veri.Tr(Veri.Tutar(p, "Komisyon"))), new XElement("SS-END-NAME", p.A("ZeyilAdi"))),
                new XElement("SIGORTALI", new XElement("SA-SURNAME", p.A("SigortaliAdi")), new XElement("SA-NAME", p.A("SigortaliSoyadi")),
                    new XElement("SA-BIRTH-DATE", p.A("DogumTarihi")), new XElement("SA-TAX-CODE", ""), new XElement("SA-SSN-CODE", p.A("SigortaliTC")),
                    new XElement("SA-ADDRESS", p.A("SigortaliAdres"))),
                new XElement("TAKSITLER", p.Elements("Taksit").Select(t => new XElement("TAKSIT",
                    new XElement("PC-APPLICATION-DATE", Veri.Tarih(t, "Tarih").ToString("dd.MM.yyyy")), new XElement("PC-AMOUNT", Veri.Tr(Veri.Tutar(t, "Tutar")))))))))));
    }
}
