using Xunit;

namespace TransferLibrary.Tests
{
    public class tAnkaraRayTests
    {
        [Fact]
        public void tAnkara_asks_the_SOAP_service_and_each_policy_stops_at_a_lost_string()
        {
            using (var havuz = new Havuz())
            {
                string cikti = havuz.Baslat("tAnkara", "transfer", "kullanici=ankara01", "sifre=ankara!1", "bastarih=01.12.2026", "bittarih=10.12.2026");
                string yanlis = havuz.Baslat("tAnkara", "transfer", "kullanici=ankara01", "sifre=yanlis", "bastarih=01.12.2026", "bittarih=10.12.2026");

                // Two policies of the range come back; their currency mapping needs dz.ctf(-1751890070), whose twins disagree.
                Assert.Contains("0 returned", cikti);
                Assert.Contains(havuz.Servis.Loglar, l => l.TabloAdi == "21" && l.LogAciklama == "2 Kayıt Bulundu!");
                Assert.Contains("log: Hata oluştu.", yanlis);
                Assert.Empty(havuz.Servis.Policeler);
            }
        }

        [Fact]
        public void tRay_cannot_be_created_without_its_lost_session_string()
        {
            using (var havuz = new Havuz())
                Assert.Contains("cannot create tRay: System.Collections.Generic.KeyNotFoundException: dz.ctf(-1751817790)", havuz.Baslat("tRay", "Transfer"));
        }
    }
}
