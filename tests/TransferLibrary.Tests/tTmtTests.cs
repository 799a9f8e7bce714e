using System.Linq;
using Xunit;

namespace TransferLibrary.Tests
{
    public class tTmtTests
    {
        [Fact]
        public void transfer_logs_in_fills_the_report_package_and_reads_the_report()
        {
            using (var havuz = new Havuz())
            {
                string cikti = havuz.Baslat("tTmt", "transfer", "kullanici=mtacente", "Sifre=mt+2026", "baslangicTarihi=01.12.2026", "bitisTarihi=10.12.2026",
                    "isProxy=true", "proxy=" + havuz.Proxy);
                string yanlis = havuz.Baslat("tTmt", "transfer", "kullanici=mtacente", "Sifre=yanlis", "baslangicTarihi=01.12.2026", "bitisTarihi=10.12.2026",
                    "isProxy=true", "proxy=" + havuz.Proxy);

                Assert.Contains("9100001 zeyil 0 yenileme 0 | YUSUF ÇELEBİ | 2026-12-02 - 2027-12-02 | tanzim 2026-12-02 | brüt 950.00 TL | MT TRAFİK", cikti);
                Assert.Contains("9100002 zeyil 1 yenileme 0 | ALP KOCA | 2026-12-07 - 2027-12-02 | tanzim 2026-12-07 | brüt -316.00 USD", cikti);
                Assert.DoesNotContain("9099999", cikti);
                var p = havuz.Servis.Policeler.Single(x => x.PoliceNo == "9100001");
                Assert.Equal(5.00m, p.TrafikGelistirmeFonu);
                Assert.Equal("54YC54", p.Plaka);
                Assert.Equal(-11123.20m, havuz.Servis.Policeler.Single(x => x.PoliceNo == "9100002").BrutPrimTL);
                Assert.Contains(havuz.Servis.Loglar, l => l.LogAciklama == "2 adet veri okundu 2 adet veri kaydedildi.");
                Assert.Contains("0 returned\nlog: Hata oluştu.", yanlis);
            }
        }
    }
}
