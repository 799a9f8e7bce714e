using System.Linq;
using Xunit;

namespace TransferLibrary.Tests
{
    public class tDogaTests
    {
        private static string Police(string no, string zeyil, string zeyilKodu, string iptal, string tc, string ad, string soyad, string net, string brut) =>
            "<PoliceListesi><PoliceBilgileri><PoliceNumarasi>" + no + "</PoliceNumarasi><YenilemeNo>0</YenilemeNo><TanzimTarihi>02.12.2026</TanzimTarihi>"
            + "<PoliceBaslangicTarihi>02.12.2026</PoliceBaslangicTarihi><PoliceBitisTarihi>02.12.2027</PoliceBitisTarihi><UrunKodu>310</UrunKodu>"
            + "<ZeyilPoliceNo>" + zeyil + "</ZeyilPoliceNo><ZeyilKodu>" + zeyilKodu + "</ZeyilKodu><AcenteNumarasi>D100</AcenteNumarasi><IptalTarihi>" + iptal + "</IptalTarihi>"
            + "<SigortaEttirenAdi>" + ad + "</SigortaEttirenAdi><SigortaEttirenIlAdi>İZMİR</SigortaEttirenIlAdi><SigortaEttirenIlceAdi>BORNOVA</SigortaEttirenIlceAdi>"
            + "<SigortaEttirenSoyadi>" + soyad + "</SigortaEttirenSoyadi><SigortaEttirenTcVerginiz>" + tc + "</SigortaEttirenTcVerginiz><SigortaEttirenVergiNo/>"
            + "<SigortaEttirenIlceKodu>10</SigortaEttirenIlceKodu><SigortaEttirenIlkKodu>35</SigortaEttirenIlkKodu><SigortaliAdi>" + ad + "</SigortaliAdi>"
            + "<SigortaliDogumTarihi>01.01.1990</SigortaliDogumTarihi><SigortaliEposta/><SigortaliIlAdi>İZMİR</SigortaliIlAdi><SigortaliIlceAdi>BORNOVA</SigortaliIlceAdi>"
            + "<SigortaliSoyadi>" + soyad + "</SigortaliSoyadi><TCVergiNo>" + tc + "</TCVergiNo></PoliceBilgileri>"
            + "<PrimBilgileri><NetPrim>" + net + "</NetPrim><BrutPrim>" + brut + "</BrutPrim><KomisyonTutar>10,00</KomisyonTutar><DovizCinsi>0</DovizCinsi><TlKuru>1</TlKuru></PrimBilgileri>"
            + "</PoliceListesi>";

        // dogaTransfer's file mode: xmlOku maps the file's policies (Turkish amounts; a cancelling endorsement turns its
        // amounts negative) and havuzaAktar sends them to the pool.
        [Fact]
        public void dogaTransfer_reads_the_xml_file_and_sends_it_to_the_pool()
        {
            using (var havuz = new Havuz())
            {
                string dosya = Havuz.Dosya("doga.xml", "<Policeler>" + Police("7700101", "0", "000", "", "12345678901", "SELİN", "AKIN", "1.000,50", "1.200,00")
                    + Police("7700102", "2", "030", "05.12.2026", "23456789012", "MERT", "ERDEM", "300,00", "360,00") + "</Policeler>");
                string cikti = havuz.Baslat("tDoga", "dogaTransfer", "Klasor=" + dosya, "isProxy=false", "SirketAdi=DOĞA");

                Assert.Contains("7700101 zeyil 0 yenileme 0 | SELİN AKIN | 2026-12-02 - 2027-12-02 | tanzim 2026-12-02 | brüt 1200 TRL", cikti);
                Assert.Contains("7700102 zeyil 2 yenileme 0 | MERT ERDEM", cikti);
                Assert.Equal(1000.50m, havuz.Servis.Policeler.Single(p => p.PoliceNo == "7700101").NetPrim);
                Assert.Equal(-360m, havuz.Servis.Policeler.Single(p => p.PoliceNo == "7700102").BrutPrim);
                Assert.Contains(havuz.Servis.Loglar, l => l.LogAciklama == "2 Kadarı Okundu 2 Kadarı Havuza Kaydedildi.");
            }
        }
    }
}
