using System.Linq;
using Xunit;

namespace TransferLibrary.Tests
{
    public class tNeovaTests
    {
        private static string Kayit(string no, string ettiren, string brut) =>
            "<Table><UrunAdi>KASKO</UrunAdi><TanzimTarihi>2026-12-02T00:00:00</TanzimTarihi><BaslanigicTarihi>2026-12-02T00:00:00</BaslanigicTarihi>"
            + "<BitisTarihi>2027-12-02T00:00:00</BitisTarihi><PoliceNo>" + no + "</PoliceNo><ZeyilNo>0</ZeyilNo><UrunKod>310</UrunKod><ZeyilKodu>0</ZeyilKodu>"
            + "<ZeyilAdi>YENİ</ZeyilAdi><SirketKodu>N</SirketKodu><AcenteKod>A7</AcenteKod><OncekiPoliceNo/><DovizTipi>TRY</DovizTipi><Kur>1</Kur><SanalPos>0</SanalPos>"
            + "<NetPrim>100</NetPrim><BrutPrim>" + brut + "</BrutPrim><Komisyon>10</Komisyon><NetPrimTL>100</NetPrimTL><BrutPrimTL>" + brut + "</BrutPrimTL><KomisyonTL>10</KomisyonTL>"
            + ettiren + "</Table>";

        // xmlOku maps the records of the XML text (TRY read as TL); checked against
        // the pool's list, a record without its policyholder is counted as faulty.
        [Fact]
        public void xmlOku_maps_the_records_and_counts_a_faulty_one()
        {
            using (var havuz = new Havuz())
            {
                string cikti = havuz.Baslat("tNeova", "xmlOku", "kontrol=6600999/0", "--", "<NewDataSet>" + Kayit("6600101", "<sigortaEttiren><ad>AYŞE</ad><soyad>KAYA</soyad><tc>12345678901</tc></sigortaEttiren>", "118") + Kayit("6600102", "", "50") + "</NewDataSet>");

                Assert.Contains("6600101 zeyil 0 yenileme 0 | AYŞE KAYA | 2026-12-02 - 2027-12-02 | tanzim 2026-12-02 | brüt 118 TL | NEOVA 310", cikti);
                Assert.DoesNotContain("6600102", cikti);
                Assert.Contains("IsHatali: 1", cikti);

                // a record with a positive gross is active, whatever its product name
                var neova = new tNeova();
                neova.xmlOku("<NewDataSet>" + Kayit("6600101", "<sigortaEttiren><ad>AYŞE</ad><soyad>KAYA</soyad></sigortaEttiren>", "118") + "</NewDataSet>");
                Assert.True(neova.mus.Single().isAktif);
            }
        }
    }
}
