using System.Linq;
using Xunit;

namespace TransferLibrary.Tests
{
    public class tQuickTests
    {
        // The captcha login (LoginOl answers whether it failed), then Transfer logs in again and reads the production
        // pages up to the report conditions that no file holds (the class's error log).
        [Fact]
        public void captcha_login_and_the_production_pages_before_the_lost_report_steps()
        {
            using (var havuz = new Havuz())
            {
                string[] alanlar = { "kullaniciAdi=trkullanici", "sifre=tr123", "isProxy=true", "proxy=" + havuz.Proxy, "Limit=10" };
                lock (Portal.Istekler) Portal.Istekler.Clear();
                string cikti = havuz.Baslat(new[] { "tQuick", "ResimAl,LoginOl,Transfer", "cappaTxt=K7P4Q" }.Concat(alanlar).ToArray());
                string yanlis = havuz.Baslat(new[] { "tQuick", "ResimAl,LoginOl", "cappaTxt=XXXX" }.Concat(alanlar).ToArray());

                Assert.Contains("System.Drawing.Bitmap\nFalse\n", cikti);
                Assert.Contains("GET https://www.tarsus.com.tr/policy/policyproduction/UretimToplamIsler.aspx -> 200", Portal.Istekler);
                Assert.Contains(havuz.Servis.Loglar, l => l.LogAciklama == "Hata oluştu." && l.LogTanim == "HATA");
                Assert.Contains("System.Drawing.Bitmap\nTrue\n", yanlis);
                Assert.Contains("log: Bağlantı kurulamadı.", yanlis);
            }
        }
    }
}
