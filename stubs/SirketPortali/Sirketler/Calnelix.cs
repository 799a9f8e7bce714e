// STAND-IN of the portal that tCalnelix reads (company "0020", ETS; host portal.insurer.example).
// - POST /servis/report/daskpoliceler (uyeNo, kullaniciAdi, parola, date range): a ZIP holding ETS/<day>/policeler.xml.
// - The portal: /servis/portal/index gives a session cookie and the login form (_flowExecutionKey, _eventId,
//   CSRFToken); its POST checks the account ("error_page" when wrong). Every other page wants a logged-in session:
//   /portal/pages/produce, /app/alt/all.jsp, polgor.jsp (a policy's registration), /rest/report/policepdf,
//   tahglr.jsp (collections of a range), tazmglr.jsp and /portal/pages/tazminatlarim (claims of a range).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace SirketPortali.Sirketler
{
    public class Calnelix : ISirket
    {
        private readonly Dictionary<string, bool> oturumlar = new Dictionary<string, bool>();

        public string[] Hostlar => new[] { "portal.insurer.example" };

        public Yanit Cevapla(Istek istek, Veri veri)
        {
            XElement sirket = veri.Sirket("Calnelix");
            var f = istek.Form;
            if (istek.Yol == "/servis/report/daskpoliceler")
            {
                if (f["uyeNo"] != sirket.A("UyeNo") || !veri.Hesap("Calnelix", f["kullaniciAdi"], f["parola"]))
                    return Yanit.Reddet("Üye no, kullanıcı adı veya parola hatalı");
                return Zip(veri.Policeler("Calnelix", Veri.TrTarih(f["baslangicTarihi"]), Veri.TrTarih(f["bitisTarihi"])));
            }

            string oturum = istek.Cerez("JSESSIONID");
            if (istek.Yol == "/servis/portal/index")
            {
                if (istek.Yontem == "POST")
                {
                    bool dogru = f["kullaniciAdi"] == sirket.A("Kullanici") && f["parola"] == sirket.A("Sifre") && oturum != null && oturumlar.ContainsKey(oturum);
                    if (dogru)
                        oturumlar[oturum] = true;
                    return Yanit.Metin(dogru ? "<html><body>Hoş geldiniz</body></html>" : "<html><body><div class='error_page'>Giriş yapılamadı</div></body></html>");
                }
                if (oturum == null || !oturumlar.ContainsKey(oturum))
                {
                    oturum = Guid.NewGuid().ToString("N");
                    oturumlar[oturum] = false;
                }
                var giris = Form("");
                giris.Basliklar.Add(new KeyValuePair<string, string>("Set-Cookie", "JSESSIONID=" + oturum + "; Path=/; Secure"));
                return giris;
            }
            if (oturum == null || !oturumlar.TryGetValue(oturum, out bool girdi) || !girdi)
                return Yanit.Metin("<html><body>Oturum yok: giriş sayfasına dönün</body></html>");

            switch (istek.Yol)
            {
                case "/portal/pages/produce":
                case "/app/alt/all.jsp":
                case "/app/alt/tazmglr.jsp":
                    return Form("");
                case "/app/alt/polgor.jsp":
                    if (istek.Yontem == "GET")
                        return Form("");
                    XElement p = sirket.Elements("Police").FirstOrDefault(x => x.A("PoliceNo") == f["policeNo"]);
                    return Yanit.Metin("<html><body><table><tr><td>TESCİL MERKEZ : Seri " + (p == null ? "" : p.A("Tescil")) + "</td></tr></table></body></html>");
                case "/rest/report/policepdf":
                    var q = istek.Form;
                    if (!sirket.Elements("Police").Any(x => x.A("PoliceNo") == q["num"]))
                        return Yanit.bulunamadi;
                    var pdf = Yanit.Metin("%PDF-1.4\n% Poliçe " + q["num"] + " zeyil " + q["zeyil"] + "\n%%EOF\n", "application/pdf");
                    return pdf;
                case "/app/alt/tahglr.jsp":
                    if (istek.Yontem == "GET")
                        return Form("");
                    var tahsilatlar = Aralik(sirket, "Tahsilat", f["baslangic"], f["bitis"]).Select(t =>
                        "<tr class='y2 pol2'>" + string.Concat(new[] { t.A("PoliceNo"), t.A("ZeyilNo"), t.A("Acente"), Tutar(t, "BrutPrim"), "", t.A("KartSahibi"),
                            t.A("KartNo"), "", Tutar(t, "Tutar"), "", Veri.Tarih(t, "Tarih").ToString("dd.MM.yyyy") }.Select(h => "<td class='trad'>" + h + "</td>")) + "</tr>");
                    return Yanit.Metin("<html><body><section id='info'><table>" + string.Concat(tahsilatlar) + "</table></section></body></html>");
                case "/portal/pages/tazminatlarim":
                    var hasarlar = Aralik(sirket, "Hasar", f["baslangicTarihi"], f["bitisTarihi"]).Select((h, n) =>
                        "<tbody><tr>" + string.Concat(new[] { (n + 1).ToString(), h.A("DosyaNo"), h.A("PoliceNo"), h.A("Durum"), h.A("Brans"), h.A("Sigortali"), "-",
                            h.A("Muallak"), h.A("Odenen"), h.A("Durum2"), Veri.Tarih(h, "Tarih").ToString("dd.MM.yyyy") }.Where(d => d != "").Select(d => "\n        <td>" + d + "</td>")) + "</tr></tbody>");
                    return Yanit.Metin("<html><body><section id='section-son'><table><tr class='pol2'><td><table id='dgRes'>" + string.Concat(hasarlar) + "</table></td></tr></table></section></body></html>");
            }
            return Yanit.bulunamadi;
        }

        private static IEnumerable<XElement> Aralik(XElement sirket, string ad, string bas, string bit) =>
            sirket.Elements(ad).Where(t => Veri.Tarih(t, "Tarih") >= Veri.TrTarih(bas) && Veri.Tarih(t, "Tarih") <= Veri.TrTarih(bit));

        private static string Tutar(XElement t, string ad) => Veri.Tutar(t, ad).ToString("#,0.00", new CultureInfo("tr-TR"));

        // A page with the flow's three hidden inputs, as every portal form carries them.
        private static Yanit Form(string icerik) => Yanit.Metin("<html><body><form><input type='hidden' name='_flowExecutionKey' value='e1s" + Environment.TickCount % 97
            + "'/><input type='hidden' id='_eventId' value='submit'/><input type='hidden' name='CSRFToken' value='" + Guid.NewGuid().ToString("N") + "'/>" + icerik + "</form></body></html>");

        private static Yanit Zip(IEnumerable<XElement> policeler)
        {
            var xml = new XElement("policeler", policeler.Select(p => new XElement("police",
                new XElement("sigortaliEkBilgiler", new XElement("policeBilgileri",
                    new XElement("policeNumarasi", p.A("PoliceNo")), new XElement("zeyilNo", p.A("ZeyilNo")), new XElement("zeyilKodu", p.A("ZeyilKodu")),
                    new XElement("yenilemeNo", p.A("YenilemeNo")), new XElement("urunKodu", p.A("UrunKodu")), new XElement("acenteKodu", p.A("Acente")),
                    new XElement("tanzimTarih", p.A("Tanzim")), new XElement("policeBaslangic", p.A("Baslangic")), new XElement("policeBitis", p.A("Bitis")),
                    new XElement("daskHesaplamaKodu", ""), new XElement("beyanOncekiPoliceNumarasi", ""),
                    new XElement("netPrimi", p.A("NetPrim")), new XElement("brutPrimi", p.A("BrutPrim")), new XElement("komisyonOrani", p.A("Komisyon")),
                    new XElement("netPrimiTL", p.A("NetPrim")), new XElement("brutPrimiTL", p.A("BrutPrim")), new XElement("komisyonuTL", p.A("Komisyon")),
                    new XElement("policeDisDovizCinsi", "TL"))),
                new XElement("vergiler", new XElement("vergi", new XElement("teminatKodu", "003"),
                    new XElement("vergiTutari", p.A("GiderVergisi")), new XElement("vergiTLKarsiligi", p.A("GiderVergisi")))),
                new XElement("odemeplan", new XElement("taksitlendirilmis"), new XElement("taksitler", p.Elements("Taksit").Select(t =>
                    new XElement("taksit", new XElement("tarih", t.A("Tarih")), new XElement("tutar", t.A("Tutar")))))),
                new XElement("kurlar", new XElement("kur", new XElement("kur", "1"))),
                new XElement("taraflar",
                    new XElement("taraf", new XElement("rol", "SIGORTALI"), new XElement("ad", p.A("SigortaliAdi") + " " + p.A("SigortaliSoyadi")),
                        new XElement("adres", p.A("SigortaliAdres")), new XElement("turu", "T"), new XElement("kimlikNo", p.A("SigortaliTC"))),
                    new XElement("taraf", new XElement("rol", "SIGORTAETTIREN"), new XElement("ad", p.A("SEAdi") + " " + p.A("SESoyadi")),
                        new XElement("adres", p.A("SigortaliAdres")), new XElement("turu", p.A("SETC") == "" ? "V" : "T"), new XElement("kimlikNo", p.A("SETC") + p.A("SEVergi")))))));
            var bellek = new MemoryStream();
            using (var zip = new ZipArchive(bellek, ZipArchiveMode.Create, true))
            using (var w = new StreamWriter(zip.CreateEntry("ETS/" + DateTime.Now.ToString("yyyyMMdd") + "/policeler.xml").Open(), new UTF8Encoding(false)))
                w.Write(xml.ToString());
            var y = new Yanit { Govde = bellek.ToArray() };
            y.Basliklar.Add(new KeyValuePair<string, string>("Content-Type", "application/zip"));
            return y;
        }
    }
}
