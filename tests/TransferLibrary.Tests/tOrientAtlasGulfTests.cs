using System.Linq;
using Xunit;

namespace TransferLibrary.Tests
{
    // The three portals whose report steps no file holds: each job logs in (with its second factor) and reads the
    // pages before those steps, then stops there with the class's error log.
    public class tOrientAtlasGulfTests
    {
        [Fact]
        public void tOrient_logs_in_with_the_sms_code_and_reads_the_agency_from_the_coolite_page()
        {
            using (var havuz = new Havuz())
            {
                string[] alanlar = { "Kullanici=orkullanici", "Sifre=or+123", "isProxy=true", "proxy=" + havuz.Proxy };
                string cikti = havuz.Baslat(new[] { "tOrient", "GirisYap,girisDevam,Transfer" }.Concat(alanlar).Concat(new[] { "--", "482913" }).ToArray());
                string yanlisKod = havuz.Baslat(new[] { "tOrient", "GirisYap,girisDevam,Transfer" }.Concat(alanlar).Concat(new[] { "--", "111111" }).ToArray());

                Assert.Contains("__coolite: /trkweb/coolite/rapor.axd?RaporNo=10", cikti);
                Assert.Contains("acenteNo: OR77", cikti);
                Assert.Contains("log: Hata oluştu.", cikti);
                Assert.DoesNotContain("acenteNo:", yanlisKod);
                Assert.Contains(havuz.Servis.Loglar, l => l.LogAciklama == "Hata oluştu." && l.LogTanim == "HATA");
                Assert.Contains("POST https://trkasko.com/trkweb/login.aspx -> 200", Portal.Istekler);
                Assert.DoesNotContain("POST http://trkasko.com/trkweb/login.aspx -> 200", Portal.Istekler);
            }
        }

        [Fact]
        public void tAtlas_logs_in_with_captcha_and_verification_code_and_finds_the_coolite_link()
        {
            using (var havuz = new Havuz())
            {
                string[] alanlar = { "Kullanici=atkullanici", "Sifre=at123", "cappaTxt=7KQ2", "isProxy=true", "proxy=" + havuz.Proxy };
                string cikti = havuz.Baslat(new[] { "tAtlas", "linkAl,girisKontrolEt,Transfer", "authCode=&ctl00$ContentPlaceHolder1$HDogrulamaKodu=551177" }.Concat(alanlar).ToArray());
                string yanlisKod = havuz.Baslat(new[] { "tAtlas", "linkAl,girisKontrolEt", "authCode=&ctl00$ContentPlaceHolder1$HDogrulamaKodu=000000" }.Concat(alanlar).ToArray());
                string yanlisSifre = havuz.Baslat("tAtlas", "linkAl,loginOl", "Kullanici=atkullanici", "Sifre=yanlis", "isProxy=true", "proxy=" + havuz.Proxy);

                Assert.Contains("Name=ASP.NET_SessionId Value=", cikti);
                Assert.Contains("__coolite: /Coolite/Resource.axd?rapor=portfoy", cikti);
                Assert.Contains(havuz.Servis.Loglar, l => l.LogTanim == "Transfer Aşamasında Hata Var!");
                Assert.DoesNotContain("__coolite:", yanlisKod);
                Assert.Contains("log: Kullanıcı adı veya şifre hatalı.", yanlisSifre);
            }
        }

        [Fact]
        public void tGulf_logs_in_with_the_session_cookie_and_opens_the_policy_screens()
        {
            using (var havuz = new Havuz())
            {
                string[] alanlar = { "kullanici=gfkullanici", "isProxy=true", "proxy=" + havuz.Proxy, "baslangicTarihi=01.12.2026", "bitisTarihi=10.12.2026", "Limit=10" };
                lock (Portal.Istekler) Portal.Istekler.Clear();
                string cikti = havuz.Baslat(new[] { "tGulf", "transfer", "sifre=gf#123" }.Concat(alanlar).ToArray());
                string yanlis = havuz.Baslat(new[] { "tGulf", "login1,login2", "sifre=yanlis" }.Concat(alanlar).ToArray());

                Assert.Contains("log: Hata oluştu.", cikti);
                Assert.Contains("GET https://corporate.gulfinsurance.com/wps/PA_1_5T3VBVEWYOTSMG08EI8C17011CL/EE/UI/ee-door/service -> 200", Portal.Istekler);
                Assert.Contains(havuz.Servis.Loglar, l => l.TabloAdi == "OdatasPolice" && l.LogTanim == "HATA");
                Assert.Contains("log: Kullanıcı adı veya şifre hatalı.", yanlis);
            }
        }
    }
}
