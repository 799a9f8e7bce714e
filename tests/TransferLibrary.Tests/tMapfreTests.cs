using System.Linq;
using System.Xml.Linq;
using SirketPortali.Sirketler;
using Xunit;

namespace TransferLibrary.Tests
{
    public class tMapfreTests
    {
        private const string Hesap = "Kullanici=MP100.ANAMERKEZ;Sifre=mp$123";

        [Fact]
        public void transfer_asks_the_service_day_by_day()
        {
            using (var havuz = new Havuz())
            {
                string cikti = havuz.Baslat("tMapfre", "transfer", "Fark=9.00:00:00", "--", Hesap, "01.12.2026", "10.12.2026", "");

                Assert.Contains("5100001 zeyil 0 yenileme 0 | TUNA BAŞ | 2026-12-02 - 2027-12-02 | tanzim 2026-12-02 | brüt 2100 TL | MAPFRE 310", cikti);
                Assert.Contains("5100002 zeyil 1 yenileme 0 | SİBEL ONAT | 2026-12-04 - 2027-12-02 | tanzim 2026-12-04 | brüt -525 TL", cikti);
                Assert.DoesNotContain("5099999", cikti);
                var p = havuz.Servis.Policeler.Single(x => x.PoliceNo == "5100002");
                Assert.False(p.isAktif);
                Assert.Equal("8888888888", p.SigortaEttirenTCVergi);
                Assert.Equal("06ON06", p.Plaka);
                Assert.Equal(-525m, p.Taksit.Single().Tutar);
            }
        }

        [Fact]
        public void xmlOku_reads_the_policy_file_and_counts_a_broken_policy()
        {
            // The file carries its renewal number in extra_list.
            var dosya = new XElement("policies",
                Mapfre.Police(XElement.Parse("<Police PoliceNo='5200001' ZeyilNo='0' YenilemeNo='2' UrunKodu='340' Acente='MP100' Tanzim='2026-12-05' Baslangic='2026-12-05' Bitis='2027-12-05'"
                    + " NetPrim='10' BrutPrim='10.5' Komisyon='1' GiderVergisi='0.5' SigortaliAdi='EDA' SigortaliSoyadi='KAR' SigortaliTC='46464646464' SigortaliAdres='MERKEZ ORDU'"
                    + " SEAdi='EDA' SESoyadi='KAR' SETC='46464646464' Plaka=''><Taksit Tarih='2026-12-05' Tutar='10.5'/></Police>")),
                new XElement("policy", new XElement("policy_info", new XElement("doc_ref_no", "5200002"))));
            dosya.Elements().First().Add(new XElement("extra_list", new XElement("extra", new XElement("code", "yenileme_no"), new XElement("value", "2"), new XElement("text", "")),
                new XElement("extra", new XElement("code", "il_kodu"), new XElement("value", "52"), new XElement("text", ""))));
            using (var havuz = new Havuz())
            {
                string cikti = havuz.Baslat("tMapfre", "xmlOku", "--", Havuz.Dosya("mapfre.xml", dosya.ToString()));

                Assert.Contains("5200001 zeyil 0 yenileme 2 | EDA KAR | 2026-12-05 - 2027-12-05 | tanzim 2026-12-05 | brüt 10.5 TL | MAPFRE 340", cikti);
                Assert.Contains("1 returned", cikti);
                var p = havuz.Servis.Policeler.Single();
                Assert.Equal("5200001", p.PoliceNo);
                Assert.Equal(0.5m, p.GiderVergisi);
                Assert.Equal("52", p.SigortaEttirenIlKodu);
            }
        }

        [Fact]
        public void saglikTransferiAl_downloads_the_health_report()
        {
            using (var havuz = new Havuz())
            {
                string cikti = havuz.Baslat("tMapfre", "saglikTransferiAl", "kullaniciAdi=MP100", "sifre=mp$123", "isProxy=true", "proxy=" + havuz.Proxy,
                    "--", "01.12.2026", "10.12.2026", "");

                Assert.Contains("7700001 zeyil 0 yenileme 0 | ARDA SOY | 2026-12-03 - 2027-12-03 | tanzim 2026-12-03 | brüt 1500.00 TL | MAPFRE S50", cikti);
                Assert.Contains("7700002 zeyil 0 yenileme 1 | NİL DERE", cikti);
                Assert.Equal(2, havuz.Servis.Policeler.Count);
                Assert.Equal("Y", havuz.Servis.Policeler.First().ZeyilKodu);
                Assert.Equal("SOY", havuz.Servis.Policeler.First().SigortaEttirenSoyadi);
            }
        }

        [Fact]
        public void MusteriSorgu_reads_a_customer_and_reports_an_unknown_one()
        {
            using (var havuz = new Havuz())
            {
                string bulunan = havuz.Baslat("tMapfre", "MusteriSorgu", "kullaniciAdi=MP100", "sifre=mp$123", "TcNo=41414141414", "TCNoMu=true", "isProxy=true", "proxy=" + havuz.Proxy);
                string yok = havuz.Baslat("tMapfre", "MusteriSorgu", "kullaniciAdi=MP100", "sifre=mp$123", "TcNo=10000000000", "isProxy=true", "proxy=" + havuz.Proxy);

                Assert.Contains("True\nMusteriTipKodu: A\nAdiUnvan: TUNA\nSoyadiUnvan: BAŞ\nAcikAdres: Moda Cd. 3 KADIKÖY İSTANBUL", bulunan);
                Assert.Contains("IlKodu: 34", bulunan);
                Assert.Contains("False", yok);
                Assert.Contains("log: Müşteri Bulunamadı", yok);
            }
        }

        [Fact]
        public void TransferToken_refuses_a_wrong_password_and_tHdi_stops_at_its_lost_strings()
        {
            using (var havuz = new Havuz())
            {
                string token = havuz.Baslat("tMapfre", "TransferToken", "--", "Kullanici=MP100;Sifre=yanlis");
                string hdi = havuz.Baslat("tHdi", "transfer", "--", "u", "p", "0", "01.12.2026", "10.12.2026", "");

                Assert.Contains("log: Kullanıcı adı veya şifre hatalı.", token);
                Assert.Contains("job failed: System.Collections.Generic.KeyNotFoundException: ProjectData.Decode(-1751823765)", hdi);
            }
        }
    }
}
