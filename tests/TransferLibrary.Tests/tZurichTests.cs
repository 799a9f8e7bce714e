using System;
using System.IO;
using System.Linq;
using Xunit;

namespace TransferLibrary.Tests
{
    // tZurich against Debian's OpenSSH server, started on 127.0.0.1:22 by stubs/Sftp/baslat.sh (needs root).
    public class tZurichTests
    {
        private const string Ev = "/home/zurich";

        [Fact]
        public void transfer_reads_the_days_files_and_deletes_the_old_ones()
        {
            Havuz.Sunucu("Sftp/baslat.sh");
            foreach (string eski in Directory.GetFiles(Ev))
                File.Delete(eski);
            File.WriteAllText(Ev + "/ZURICH_BUGUN.xml", Xml);
            File.WriteAllText(Ev + "/ZURICH_ESKI.xml", Xml);
            File.SetLastWriteTime(Ev + "/ZURICH_ESKI.xml", DateTime.Now.AddDays(-2));
            File.WriteAllText(Ev + "/BASKA.txt", "x");
            using (var havuz = new Havuz())
            {
                string cikti = havuz.Baslat("tZurich", "transfer", "ftpUserName=zurich", "ftpPassword=zurich123");

                Assert.Contains("Z-100 zeyil 0 yenileme 1 | ŞULE GÜNEŞ | 2026-12-02 - 2027-12-02 | tanzim 2026-12-02 | brüt 1050.00 TL | Zurich TRF", cikti);
                Assert.Contains("Z-101 zeyil 1 yenileme 0 | CEM SU | 2026-12-05 - 2027-12-02 | tanzim 2026-12-05 | brüt -210.00 TL", cikti);
                Assert.Contains("2 returned", cikti);
                Assert.Equal(new[] { "BASKA.txt", "ZURICH_BUGUN.xml" }, Directory.GetFiles(Ev).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
                Assert.False(havuz.Servis.Policeler.Single(x => x.PoliceNo == "Z-101").isAktif);
                Assert.Equal("35SG35", havuz.Servis.Policeler.Single(x => x.PoliceNo == "Z-100").Plaka);
            }
        }

        private const string Xml = @"<Uploads>
  <Upload><UploadInformation UploadDate=""2026-12-02"" Seq=""0"" KartNo="""" RecordType=""ZeyilUpload"" RenewalSeq=""1"" PoliceNo=""Z-100"" TaliNo=""ZA1"" UrunNo=""TRF"" TrafficDate=""2026-12-02"" TrafficEndDate=""2027-12-02""
      AracKodu=""123"" Amount=""1000.00"" AmountToll=""50.00"" AmountGuaranteeFee=""0"" Comission=""100.00"" AmountPartial=""0"" AmountYSV=""0"" AmountTGF=""0"" />
    <Etten EttenAdi=""ŞULE"" EttenSoyadi=""GÜNEŞ"" TCVergiNo=""61616161616"" NKAdresTipi=""MK-01""><Etten_Adres Adres=""Kordon 1"" SehirAdi=""İZMİR"" IlceAdi=""KONAK"" /></Etten>
    <Ettiren EttirenAdi=""ŞULE"" EttirenSoyadi=""GÜNEŞ"" TCVergiNo=""61616161616"" NKAdresTipi=""MK-01""><Ettiren_Adres Adres=""Kordon 1"" SehirAdi=""İZMİR"" IlceAdi=""KONAK"" /></Ettiren>
    <Installments><TaksitDetay NKTutar=""1050.00"" NKTarih=""2026-12-02"" /></Installments>
    <Teklif><PLAKA PLAKA=""35SG35"" /><MDLYIL>2020</MDLYIL><Cins_Doviz DVZTIP=""TL"" KUR=""1"" /></Teklif></Upload>
  <Upload><UploadInformation UploadDate=""2026-12-05"" Seq=""1"" KartNo="""" RecordType=""IptalUpload"" RenewalSeq=""0"" PoliceNo=""Z-101"" TaliNo=""ZA1"" UrunNo=""TRF"" TrafficDate=""2026-12-05"" TrafficEndDate=""2027-12-02""
      Amount=""200.00"" AmountToll=""10.00"" AmountGuaranteeFee=""0"" Comission=""20.00"" AmountPartial=""0"" AmountYSV=""0"" AmountTGF=""0"" />
    <Etten EttenAdi=""CEM"" EttenSoyadi=""SU"" TCVergiNo=""62626262626"" NKAdresTipi=""MK-01""><Etten_Adres Adres=""Yol 2"" SehirAdi=""MANİSA"" IlceAdi=""MERKEZ"" /></Etten>
    <Ettiren EttirenAdi=""CEM"" EttirenSoyadi=""SU"" TCVergiNo=""62626262626"" NKAdresTipi=""MK-01""><Ettiren_Adres Adres=""Yol 2"" SehirAdi=""MANİSA"" IlceAdi=""MERKEZ"" /></Ettiren>
    <Installments><TaksitDetay NKTutar=""210.00"" NKTarih=""2026-12-05"" /></Installments>
    <Teklif><Cins_Doviz DVZTIP=""TL"" KUR=""1"" /></Teklif></Upload>
</Uploads>
";
    }
}
