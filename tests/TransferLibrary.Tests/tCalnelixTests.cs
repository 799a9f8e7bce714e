using System.Linq;
using Xunit;

namespace TransferLibrary.Tests
{
    public class tCalnelixTests
    {
        private const string Hesap = "ip=2020 kullaniciAdi=etskullanici sifre=ets+&123 baslangicTarihi=01.12.2026 bitisTarihi=10.12.2026";

        private static string[] Is(Havuz havuz, string sinifIs, params string[] ek) =>
            (sinifIs + " " + Hesap + " isProxy=true proxy=" + havuz.Proxy).Split(' ').Concat(ek).ToArray();

        [Fact]
        public void transfer_unzips_the_day_report_and_runs_again()
        {
            using (var havuz = new Havuz())
            {
                string ilk = havuz.Baslat(Is(havuz, "tCalnelix transfer"));
                string ikinci = havuz.Baslat(Is(havuz, "tCalnelix transfer"));

                Assert.Contains("4400101 zeyil 0 yenileme 0 | FATMA NUR EREN | 2026-12-02 - 2027-12-02 | tanzim 2026-12-01 | brüt 157.50 TL | 0020 DSK1", ilk);
                Assert.Contains("4400102 zeyil 1 yenileme 0 | KAAN ERDEM", ilk);
                Assert.DoesNotContain("4400050", ilk);
                Assert.Contains("2 returned", ikinci);
                var p = havuz.Servis.Policeler.Single(x => x.PoliceNo == "4400101");
                Assert.Equal(7.50m, p.GiderVergisi);
                Assert.Equal("ANKARA", p.SigortaliIlAdi);
                Assert.Equal("7777777777", havuz.Servis.Policeler.Single(x => x.PoliceNo == "4400102").SigortaEttirenTCVergi);
            }
        }

        [Fact]
        public void transfer_reads_a_local_file_and_counts_a_broken_record()
        {
            string xml = "<policeler><police><sigortaliEkBilgiler><policeBilgileri><policeNumarasi>4500001</policeNumarasi><zeyilNo>0</zeyilNo>"
                + "<zeyilKodu></zeyilKodu><yenilemeNo>0</yenilemeNo><urunKodu>DSK1</urunKodu><acenteKodu>E55</acenteKodu><tanzimTarih>2026-12-03</tanzimTarih>"
                + "<policeBaslangic>2026-12-03</policeBaslangic><policeBitis>2027-12-03</policeBitis><daskHesaplamaKodu></daskHesaplamaKodu>"
                + "<beyanOncekiPoliceNumarasi></beyanOncekiPoliceNumarasi><netPrimi>10.00</netPrimi><brutPrimi>10.50</brutPrimi><komisyonOrani>1.00</komisyonOrani>"
                + "<netPrimiTL>10.00</netPrimiTL><brutPrimiTL>10.50</brutPrimiTL><komisyonuTL>1.00</komisyonuTL><policeDisDovizCinsi>TL</policeDisDovizCinsi>"
                + "</policeBilgileri></sigortaliEkBilgiler><riskBilgiler><arac kod=\"200000011\">06ETS06</arac></riskBilgiler></police>"
                + "<police><sigortaliEkBilgiler><policeBilgileri><policeNumarasi>4500002</policeNumarasi></policeBilgileri></sigortaliEkBilgiler></police></policeler>";
            using (var havuz = new Havuz())
            {
                string cikti = havuz.Baslat(Is(havuz, "tCalnelix transfer", "Dosya=" + Havuz.Dosya("ets.xml", xml)));

                Assert.Contains("4500001 zeyil 0 yenileme 0 |   | 2026-12-03 - 2027-12-03 | tanzim 2026-12-03 | brüt 10.50 TL | 0020 DSK1", cikti);
                Assert.Contains("1 returned", cikti);
                Assert.Equal("06ETS06", havuz.Servis.Policeler.Single().Plaka);
                Assert.Contains(havuz.Servis.Loglar, l => l.LogAciklama == "2 ADET VERİ OKUNDU.1 ADET KAYIT TRANSFERE HAZIRLANDI.");
            }
        }

        [Fact]
        public void pdftransfer_and_policeGoruntule_keep_the_portal_session()
        {
            using (var havuz = new Havuz())
            {
                string pdf = havuz.Baslat(Is(havuz, "tCalnelix pdftransfer", "police=4400101/0,4400102/1"));
                string tescil = havuz.Baslat(Is(havuz, "tCalnelix policeGoruntule", "police=4400101/0,4400102/1"));

                Assert.Contains("ekler:\n4400101 zeyil 0 | \\Police_4400101_0.pdf | 41 bytes\n4400102 zeyil 1 | \\Police_4400102_1.pdf", pdf);
                Assert.Contains("4400101 zeyil 0 yenileme  |   | 0001-01-01 - 0001-01-01 | tanzim 0001-01-01 | brüt 0  |   | tescil AB 123456", tescil);
            }
        }

        [Fact]
        public void tahsilattransfer_reads_each_row_of_the_collection_list()
        {
            using (var havuz = new Havuz())
            {
                havuz.Baslat(Is(havuz, "tCalnelix tahsilattransfer"));

                var t = havuz.Servis.Tahsilatlar.OrderBy(x => x.PoliceNo).ToList();
                Assert.Equal(new[] { "4400101", "4400102" }, t.Select(x => x.PoliceNo));
                Assert.Equal(1157.50m, t[0].BrutPrim);
                Assert.Equal(-31.50m, t[1].Tutar);
                Assert.Equal(1, t[1].IslemTipi);
                Assert.Equal("KAAN ERDEM", t[1].KartSahibi);
            }
        }

        [Fact]
        public void hasarAl_sends_the_claims_and_a_wrong_password_stops_at_login()
        {
            using (var havuz = new Havuz())
            {
                string cikti = havuz.Baslat(Is(havuz, "tCalnelix hasarAl"));
                string yanlis = havuz.Baslat(Is(havuz, "tCalnelix hasarAl", "sifre=yanlis"));

                Assert.Contains("DosyaNo=H-901", cikti);
                var h = havuz.Servis.Hasarlar.OrderBy(x => x.DosyaNo).ToList();
                Assert.Equal(new[] { "H-901", "H-902" }, h.Select(x => x.DosyaNo));
                Assert.Equal("AÇIK EKSPERTİZDE", h[0].DurumAdi);
                Assert.Equal(750.25m, h[1].OdenenTutar);
                Assert.Contains("0 returned\nlog: Kullanıcı adı, Şifre  veya Uyeno hatalı", yanlis);
            }
        }
    }
}
