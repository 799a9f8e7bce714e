using System.Linq;
using SirketPortali;
using Xunit;

namespace TransferLibrary.Tests
{
    public class tGeneraliTests
    {
        private static string[] Is(Havuz havuz, string sinifIs, params string[] ek) =>
            (sinifIs + " kullanici=alzweb Sifre=Alz!2026 baslangicTarihi=01.12.2026 bitisTarihi=10.12.2026 isProxy=true proxy=" + havuz.Proxy).Split(' ').Concat(ek).ToArray();

        [Fact]
        public void transfer_logs_in_asks_the_report_and_reads_it()
        {
            using (var havuz = new Havuz())
            {
                string cikti = havuz.Baslat(Is(havuz, "tGenerali transfer"));
                string yanlis = havuz.Baslat(Is(havuz, "tGenerali transfer", "Sifre=yanlis"));

                Assert.Contains("61000001 zeyil 0 yenileme 1 | ÇAĞLA ŞEN | 2026-12-03 - 2027-12-03 | tanzim 2026-12-02 | brüt 3150.00 TRY | ALLIANZ KSK | tescil AB 123456", cikti);
                Assert.Contains("61000002 zeyil 1 yenileme 0 | ORHAN GÜR | 2026-12-09 - 2027-06-01 | tanzim 2026-12-09 | brüt -420.00 TRY", cikti);
                Assert.DoesNotContain("60999999", cikti);
                var p = havuz.Servis.Policeler.Single(x => x.PoliceNo == "61000001");
                Assert.Equal(0.5m, p.YSV);
                Assert.Equal("HUSUSİ", p.AracKullanimTarzi);
                var iptal = havuz.Servis.Policeler.Single(x => x.PoliceNo == "61000002");
                Assert.False(iptal.isAktif);
                Assert.Equal(-1.50m, iptal.YSV);
                Assert.Contains("0 returned\nlog: Hata oluştu.", yanlis);
            }
        }

        [Fact]
        public void pdftransfer_downloads_the_policy_documents()
        {
            using (var havuz = new Havuz())
            {
                string cikti = havuz.Baslat(Is(havuz, "tGenerali pdftransfer", "police=61000001/0,61009999/0"));

                Assert.Contains("ekler:\n61000001 zeyil 0 | POL_61000001_0.pdf | 43 bytes\n1 returned", cikti);
            }
        }

        [Fact]
        public void hasarAl_reads_the_claims_workbook_of_the_portal_or_a_file()
        {
            var satirlar = new object[11][];
            for (int i = 0; i < 8; i++)
                satirlar[i] = new object[0];
            satirlar[8] = new object[] { "Doya No", "Branş", "Sigortalı", "Poliçe No", "Etihbar Tarihi UTC", "Hasar Tarihi", "Durum", "Hasar Nedeni", "Eksper", "Ödenen", "Tamirhane", "Ödeme Tarihi UTC" };
            satirlar[9] = new object[] { "AH-777", "KASKO", "EMİNE TAŞ", "61000003", "02.12.2026", "01.12.2026", "3 Kapandı", "11 Çarpışma", "E", "99,50", "T", "03.12.2026" };
            satirlar[10] = new object[] { "AH-778", "KASKO", "BOZUK KAYIT", "61000004", "tarih yok", "01.12.2026", "3 Kapandı", "11 Çarpışma", "E", "1", "T", "03.12.2026" };
            using (var havuz = new Havuz())
            {
                havuz.Baslat(Is(havuz, "tGenerali hasarAl"));
                string dosya = havuz.Baslat(Is(havuz, "tGenerali hasarAl", "Dosya=" + Xlsx.Yaz("hasar.xlsx", satirlar)));

                var h = havuz.Servis.Hasarlar.OrderBy(x => x.DosyaNo).ToList();
                Assert.Equal(new[] { "AH-501", "AH-502", "AH-777" }, h.Select(x => x.DosyaNo));
                Assert.Equal("Ödendi ", h[1].DurumAdi);
                Assert.Equal(5, h[1].Durum);
                Assert.Equal(1250.75m, h[1].OdenenTutar);
                Assert.Equal(12, h[1].HasarNedeni);
                Assert.Equal(99.50m, h[2].OdenenTutar);
                Assert.Contains("1 returned", dosya);
            }
        }
    }
}
