using System.Linq;
using Xunit;

namespace TransferLibrary.Tests
{
    public class tNipponTests
    {
        // The login with the authenticator code, the sales system's helper address, then transferAl opens the sales
        // system's pages and stops at the query steps that no file holds (the class's error log).
        [Fact]
        public void girisYap_with_the_code_opens_the_sales_system_that_transferAl_walks()
        {
            using (var havuz = new Havuz())
            {
                string[] alanlar = { "Kullanici=nskullanici", "Sifre=ns!123", "isProxy=true", "proxy=" + havuz.Proxy, "Limit=10" };
                lock (Portal.Istekler) Portal.Istekler.Clear();
                string cikti = havuz.Baslat(new[] { "tNippon", "girisYap,Login3,transferAl", "authCode=736204" }.Concat(alanlar).ToArray());
                string yanlisKod = havuz.Baslat(new[] { "tNippon", "girisYap,Login3", "authCode=000000" }.Concat(alanlar).ToArray());

                Assert.Contains("link: https://sfs.nipponsompo.com.tr/Account/LogOnFromHelper?token=", cikti);
                Assert.Contains("sfsYolu: sfs.nipponsompo.com.tr", cikti);
                Assert.Contains("GET https://sfs.nipponsompo.com.tr/Product/Personal -> 200", Portal.Istekler);
                Assert.Contains(havuz.Servis.Loglar, l => l.TabloAdi == "Police" && l.LogAciklama == "Hata oluştu.");
                Assert.Contains("False\n", yanlisKod);
                Assert.Contains("log: Kullanıcı adı veya şifre hatalı.", yanlisKod);
            }
        }
    }
}
