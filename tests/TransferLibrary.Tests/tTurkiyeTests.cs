using System.Linq;
using Xunit;

namespace TransferLibrary.Tests
{
    public class tTurkiyeTests
    {
        // transferxml logs in, walks the print pages to the report form and asks the agency's report of the range.
        [Fact]
        public void transferxml_logs_in_and_returns_the_agency_report_of_the_range()
        {
            using (var havuz = new Havuz())
            {
                string[] alanlar = { "baslangicTarihi=01.12.2026", "bitisTarihi=10.12.2026", "isProxy=true", "proxy=" + havuz.Proxy, "kullanici=tnkullanici" };
                string cikti = havuz.Baslat(new[] { "tTurkiye", "transferxml", "sifre=tn123" }.Concat(alanlar).ToArray());
                string yanlis = havuz.Baslat(new[] { "tTurkiye", "transferxml", "sifre=yanlis" }.Concat(alanlar).ToArray());

                Assert.Contains("<Rapor Acente=\"TN55\">", cikti);
                Assert.Contains("PoliceNo=\"8800101\"", cikti);
                Assert.DoesNotContain("8800102", cikti);
                Assert.Contains("job failed", yanlis);
            }
        }
    }
}
