using System.Linq;
using Xunit;

namespace TransferLibrary.Tests
{
    public class tDemirHayatTests
    {
        internal const string Xml = @"<Liste>
  <Root><POLICE_NO>9000123</POLICE_NO><DUZENLEME_GORDU>02.12.2026</DUZENLEME_GORDU><BASLAMA_TARIHI>03.12.2026</BASLAMA_TARIHI><BITIS_TARIHI>03.12.2027</BITIS_TARIHI>
    <URUN_KODU>HY01</URUN_KODU><EKNO>0</EKNO><ENO>1</ENO><NET_PRIM>1000.50</NET_PRIM><BRUT_PRIM>1050.75</BRUT_PRIM><KOMISYON>100.10</KOMISYON><GIDER_VERGISI>50.25</GIDER_VERGISI>
    <SIGORTALILAR><SIGORTALI><ADI>AYŞE YILMAZ</ADI><ADRESI>Atatürk Cad. 5</ADRESI><IL>İSTANBUL</IL><ILCE>KADIKÖY</ILCE><TC_KIMLIK_NO>12345678901</TC_KIMLIK_NO></SIGORTALI></SIGORTALILAR>
    <SETTEN_ADI>AYŞE YILMAZ</SETTEN_ADI><SETTEN_T_C_KIMLIK_NO>12345678901</SETTEN_T_C_KIMLIK_NO><SETTEN_VERGI_NO></SETTEN_VERGI_NO></Root>
  <Root><POLICE_NO>9000124</POLICE_NO><DUZENLEME_GORDU>05.12.2026</DUZENLEME_GORDU><BASLAMA_TARIHI>05.12.2026</BASLAMA_TARIHI><BITIS_TARIHI>05.12.2027</BITIS_TARIHI>
    <URUN_KODU>HY02</URUN_KODU><EKNO>1</EKNO><ENO>0</ENO><NET_PRIM>-200</NET_PRIM><BRUT_PRIM>-210.40</BRUT_PRIM><KOMISYON>-20</KOMISYON><GIDER_VERGISI>-10.40</GIDER_VERGISI>
    <SIGORTALILAR><SIGORTALI><ADI>MEHMET KAYA</ADI><ADRESI>Cumhuriyet Sk. 7</ADRESI><IL>ANKARA</IL><ILCE>ÇANKAYA</ILCE><TC_KIMLIK_NO>1234567890</TC_KIMLIK_NO></SIGORTALI></SIGORTALILAR>
    <SETTEN_ADI>KAYA LTD</SETTEN_ADI><SETTEN_T_C_KIMLIK_NO></SETTEN_T_C_KIMLIK_NO><SETTEN_VERGI_NO>1234567890</SETTEN_VERGI_NO></Root>
  <Root><POLICE_NO>9000125</POLICE_NO><DUZENLEME_GORDU>tarih yok</DUZENLEME_GORDU></Root>
</Liste>";

        [Fact]
        public void Transfer_asks_both_channels_of_the_service_for_the_date_range()
        {
            using (var havuz = new Havuz())
            {
                string cikti = havuz.Baslat("tDemirHayat", "Transfer", "kullaniciAdi=dhkullanici", "sifre=dh123", "baslangicTarihi=01.12.2026", "bitisTarihi=10.12.2026");

                Assert.Contains("9000123 zeyil 0 yenileme 1 | AYŞE YILMAZ | 2026-12-03 - 2027-12-03", cikti);
                Assert.Contains("9000124 zeyil 1 yenileme 0 | MEHMET KAYA", cikti);
                Assert.DoesNotContain("9000099", cikti);
                Assert.Equal(new[] { "9000123", "9000124" }, havuz.Servis.Policeler.Select(p => p.PoliceNo).OrderBy(n => n));
            }
        }

        [Fact]
        public void Transfer_reads_the_file_when_the_service_gives_nothing_and_hands_it_to_the_pool()
        {
            using (var havuz = new Havuz())
            {
                string cikti = havuz.Baslat("tDemirHayat", "Transfer", "Dosya=" + Havuz.Dosya("dh.xml", Xml));

                Assert.Contains("9000123 zeyil 0 yenileme 1 | AYŞE YILMAZ | 2026-12-03 - 2027-12-03 | tanzim 2026-12-02 | brüt 1050.75 TL", cikti);
                Assert.Contains("9000124 zeyil 1 yenileme 0 | MEHMET KAYA", cikti);
                Assert.Contains("2 returned", cikti);

                var p = havuz.Servis.Policeler.OrderBy(x => x.PoliceNo).ToList();
                Assert.Equal(new[] { "9000123", "9000124" }, p.Select(x => x.PoliceNo));
                Assert.Equal("ZYT", p[0].ZeyilKodu);
                Assert.Equal("IPT", p[1].ZeyilKodu);
                Assert.Equal(19, p[1].BransNo);
                Assert.Equal(0, p[0].SKimlikTipi);
                Assert.Equal(1, p[1].SKimlikTipi);
                Assert.False(p[1].SigortaEttirenisTC);
                Assert.Equal("1234567890", p[1].SigortaEttirenTCVergi);
                Assert.Equal(1050.75m, p[0].Taksit.Single().Tutar);
                Assert.Equal(100.10m, p[0].KomisyonTL);
                Assert.Contains(havuz.Servis.Loglar, l => l.LogAciklama == "3 adet kayıt okundu, 2 adedi kaydedildi.");
                Assert.Contains(havuz.Servis.Loglar, l => l.LogAciklama == "Hata oluştu." && l.LogTanim == "The remote server returned an error: (401) Unauthorized.");
            }
        }
    }
}
