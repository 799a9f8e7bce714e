using System.Linq;
using Xunit;

namespace TransferLibrary.Tests
{
    // The web-service transfers of tMobilAsistance, tGri and tAveon on the company stand-in.
    public class SirketServisleriTests
    {
        [Fact]
        public void tMobilAsistance_TransferAl_posts_the_range_and_maps_the_rows()
        {
            using (var havuz = new Havuz())
            {
                string cikti = havuz.Baslat("tMobilAsistance", "TransferAl", "kullaniciAdi=mbkullanici", "sifre=mb123", "acenteKodu=MB01",
                    "baslangicTarihi=01.12.2026", "bitisTarihi=10.12.2026");

                Assert.Contains("MB-5001 zeyil 0 yenileme 0 | ZEYNEP NUR ÇELİK | 2026-12-01 - 2027-12-01", cikti);
                Assert.Contains("MB-5002 zeyil 0 yenileme 0 | HASAN ÖZ", cikti);
                Assert.Contains("MB-5003 zeyil 0 yenileme 0 | ACMETEKS ", cikti);
                Assert.DoesNotContain("MB-4999", cikti);
                var p = havuz.Servis.Policeler.Single(x => x.PoliceNo == "MB-5001");
                Assert.Equal("ZEYNEP NUR", p.SigortaEttirenAdi);
                Assert.Equal("ÇELİK", p.SigortaEttirenSoyadi);
                Assert.Equal(45.50m, p.Komisyon);
                Assert.False(havuz.Servis.Policeler.Single(x => x.PoliceNo == "MB-5002").isAktif);
            }
        }

        [Fact]
        public void tGri_griTransfer_lists_the_range_and_reads_each_record()
        {
            using (var havuz = new Havuz())
            {
                string cikti = havuz.Baslat("tGri", "griTransfer", "kullaniciAdi=kckullanici", "sifre=kc+123", "acentekodu=KC7",
                    "t1=01.12.2026", "t2=10.12.2026", "isProxy=true", "proxy=" + havuz.Proxy);

                Assert.Contains("7100001 zeyil 0 yenileme 0 | ELİF ŞAHİN | 2026-12-04 - 2027-12-04 | tanzim 2026-12-03 | brüt 2200 YTL", cikti);
                Assert.Contains("7100002 zeyil 1 yenileme 0 | BURAK ARSLAN", cikti);
                Assert.DoesNotContain("7099999", cikti);
                var p = havuz.Servis.Policeler.Single(x => x.PoliceNo == "7100001");
                Assert.Equal(new[] { 1000m, 1200m }, p.Taksit.Select(t => t.Tutar));
                Assert.Equal("34ABC123", p.Plaka);
                Assert.Contains(havuz.Servis.Loglar, l => l.LogAciklama == "2 KAYIT OKUNDU\n2 HAVUZA YAZILDI");
            }
        }

        [Fact]
        public void tAveon_TransferAl_walks_the_date_window_and_maps_cancellations()
        {
            using (var havuz = new Havuz())
            {
                // A range with a part day, read three days at a time up to its last day.
                string cikti = havuz.Baslat("tAveon", "TransferAl", "kullaniciAdi=alzkullanici", "sifre=alz&123", "acentekodu=A900",
                    "t1=01.12.2026", "Fark=9.12:00:00", "Limit=3", "proxy=" + havuz.Proxy);

                Assert.Contains("8800001 zeyil 0 yenileme 2 | SELİN AYDIN | 2026-12-02 - 2027-12-02 | tanzim 2026-12-02 | brüt 4200 TL", cikti);
                Assert.Contains("8800002 zeyil 3 yenileme 0 | OĞUZ TUNA", cikti);
                Assert.Contains("8800003 zeyil 0 yenileme 0 | İNCİ TAŞ", cikti);
                Assert.DoesNotContain("8799999", cikti);
                var iptal = havuz.Servis.Policeler.Single(x => x.PoliceNo == "8800002");
                Assert.False(iptal.isAktif);
                Assert.Equal(-525m, iptal.BrutPrim);
                Assert.Equal(-525m, iptal.Taksit.Single().Tutar);
                Assert.Equal("9876543210", iptal.SigortaEttirenTCVergi);
                Assert.True(havuz.Servis.Policeler.Single(x => x.PoliceNo == "8800001").SanalPos);
            }
        }

        [Fact]
        public void tGri_and_tAveon_read_the_XML_export_in_file_mode()
        {
            using (var havuz = new Havuz())
            {
                string gri = havuz.Baslat("tGri", "griTransfer", "Klasor=" + Havuz.Dosya("gri.xml", GriXml));
                string aveon = havuz.Baslat("tAveon", "TransferAl", "isProxy=false", "Klasor=" + Havuz.Dosya("aveon.xml", AveonXml));

                Assert.Contains("7200001 zeyil 0 yenileme 0 | ECE YAZ | 2026-12-02 - 2027-12-02 | tanzim 2026-12-02 | brüt 105 YTL", gri);
                Assert.Contains("7200003 zeyil 2 yenileme 0 | ECE YAZ | 2026-12-04 - 2027-12-02 | tanzim 2026-12-04 | brüt -42 YTL", gri);
                Assert.Contains("8900001 zeyil 0 yenileme 1 | KEMAL ER | 2026-12-03 - 2027-12-03 | tanzim 2026-12-03 | brüt 1050 TL", aveon);
                Assert.Contains("8900002 zeyil 1 yenileme 0 | KEMAL ER", aveon);
                Assert.Equal(4, havuz.Servis.Policeler.Count);
                Assert.Equal(-42m, havuz.Servis.Policeler.Single(x => x.PoliceNo == "7200003").Taksit.Single().Tutar);
                Assert.Equal(new[] { 95m, 10m }, havuz.Servis.Policeler.Single(x => x.PoliceNo == "7200001").Taksit.Select(t => t.Tutar));
                Assert.Equal(new[] { 110m, 100m }, havuz.Servis.Policeler.Single(x => x.PoliceNo == "8900002").Taksit.Select(t => t.Tutar));
            }
        }

        private const string GriXml = @"<Liste>
  <polices><Police><PoliceNo>7200001</PoliceNo><ZeyilNo>0</ZeyilNo><ZeyilKodu></ZeyilKodu><YenilemeNo>0</YenilemeNo><AcenteKodu>KC7</AcenteKodu><UrunKodu>K10</UrunKodu>
    <TanzimTarihi>02.12.2026</TanzimTarihi><BaslangicTarihi>02.12.2026</BaslangicTarihi><BitisTarihi>02.12.2027</BitisTarihi><IptalTarihi></IptalTarihi>
    <SigortaEttirenAdi>ECE</SigortaEttirenAdi><SigortaEttirenSoyadi>YAZ</SigortaEttirenSoyadi><SigortaEttirenTCKimlikNo>12121212121</SigortaEttirenTCKimlikNo><SigortaEttirenVergiNo></SigortaEttirenVergiNo>
    <SigortaliTCKimlikNo>12121212121</SigortaliTCKimlikNo><SigortaliVergiNo></SigortaliVergiNo><SigortaliAd>ECE</SigortaliAd><SigortaliSoyad>YAZ</SigortaliSoyad>
    <NetPrim>100,00</NetPrim><BrutPrim>105,00</BrutPrim><Komisyon>10,00</Komisyon><KurTL>1</KurTL><DovizTipi>0</DovizTipi></Police>
    <TaksitPrimi><Taksit><Tarih>02.12.2026</Tarih><Tutar>105,00</Tutar></Taksit><Taksit><Tarih>02.01.2027</Tarih><Tutar>10,00</Tutar></Taksit></TaksitPrimi></polices>
  <polices><Police><PoliceNo>7200003</PoliceNo><ZeyilNo>2</ZeyilNo><ZeyilKodu>KS024</ZeyilKodu><YenilemeNo>0</YenilemeNo><AcenteKodu>KC7</AcenteKodu><UrunKodu>K10</UrunKodu>
    <TanzimTarihi>04.12.2026</TanzimTarihi><BaslangicTarihi>04.12.2026</BaslangicTarihi><BitisTarihi>02.12.2027</BitisTarihi><IptalTarihi>04.12.2026</IptalTarihi>
    <SigortaEttirenAdi>ECE</SigortaEttirenAdi><SigortaEttirenSoyadi>YAZ</SigortaEttirenSoyadi><SigortaEttirenTCKimlikNo>12121212121</SigortaEttirenTCKimlikNo>
    <SigortaliTCKimlikNo>12121212121</SigortaliTCKimlikNo><SigortaliAd>ECE</SigortaliAd><SigortaliSoyad>YAZ</SigortaliSoyad>
    <NetPrim>40,00</NetPrim><BrutPrim>42,00</BrutPrim><Komisyon>4,00</Komisyon><DovizTipi>0</DovizTipi></Police>
    <TaksitPrimi><Taksit><Tarih>04.12.2026</Tarih><Tutar>42,00</Tutar></Taksit></TaksitPrimi></polices>
</Liste>
";

        private const string AveonXml = @"<Liste>
  <v1><SIGORTALI><PL>8900001</PL><ZNL>0</ZNL><ZYTP></ZYTP><YNL>1</YNL><KAYNAK_ACENTE>A900</KAYNAK_ACENTE><UR_KD>310</UR_KD><TNZ_TRH>03.12.2026</TNZ_TRH><BS_TRH>03.12.2026</BS_TRH><BTS_TRH>03.12.2027</BTS_TRH>
    <SEADI>KEMAL</SEADI><SESOYADI>ER</SESOYADI><SEKMLK_NO>13131313131</SEKMLK_NO><SLKMLK_NO>13131313131</SLKMLK_NO><SLADI>KEMAL</SLADI><SLSOYADI>ER</SLSOYADI>
    <NET_PRM>1.000,00</NET_PRM><GRS_PRM>1.050,00</GRS_PRM><KMYN_TTR>100,00</KMYN_TTR><Exchangerate>1</Exchangerate><SLHSPLBTND_DVZTP>45</SLHSPLBTND_DVZTP></SIGORTALI>
    <DKRESULTLIST><Taksit><VadeTarihi>03.12.2026</VadeTarihi><VadeTeferruatBorcTutari>1.050,00</VadeTeferruatBorcTutari></Taksit></DKRESULTLIST></v1>
  <v1><SIGORTALI><PL>8900002</PL><ZNL>1</ZNL><ZYTP>32</ZYTP><YNL>0</YNL><KAYNAK_ACENTE>A900</KAYNAK_ACENTE><UR_KD>310</UR_KD><TNZ_TRH>05.12.2026</TNZ_TRH><BS_TRH>05.12.2026</BS_TRH><BTS_TRH>03.12.2027</BTS_TRH>
    <SEADI>KEMAL</SEADI><SESOYADI>ER</SESOYADI><SEKMLK_NO>13131313131</SEKMLK_NO><SLKMLK_NO>13131313131</SLKMLK_NO><SLADI>KEMAL</SLADI><SLSOYADI>ER</SLSOYADI>
    <NET_PRM>-200,00</NET_PRM><GRS_PRM>-210,00</GRS_PRM><KMYN_TTR>-20,00</KMYN_TTR><SLHSPLBTND_DVZTP>45</SLHSPLBTND_DVZTP></SIGORTALI>
    <TAKSITLER><TAKSIT><VD_TRH>05.12.2026</VD_TRH><BRT_PRM>110,00</BRT_PRM></TAKSIT><TAKSIT><VD_TRH>05.01.2027</VD_TRH><BRT_PRM>100,00</BRT_PRM></TAKSIT></TAKSITLER></v1>
</Liste>
";

        [Fact]
        public void A_wrong_password_takes_each_class_own_error_path()
        {
            using (var havuz = new Havuz())
            {
                string gri = havuz.Baslat("tGri", "griTransfer", "kullaniciAdi=kckullanici", "sifre=yanlis", "acentekodu=KC7",
                    "t1=01.12.2026", "t2=10.12.2026", "isProxy=true", "proxy=" + havuz.Proxy);
                string mobil = havuz.Baslat("tMobilAsistance", "TransferAl", "kullaniciAdi=mbkullanici", "sifre=yanlis", "acenteKodu=MB01",
                    "baslangicTarihi=01.12.2026", "bitisTarihi=10.12.2026");

                Assert.Contains("0 returned", gri);
                Assert.Contains(havuz.Servis.Loglar, l => l.LogAciklama == "Hata oluştu." && l.LogTanim == "3");
                Assert.Contains("0 returned", mobil);
                Assert.Empty(havuz.Servis.Policeler);
            }
        }
    }
}
