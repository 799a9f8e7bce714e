using System.IO;
using System.Linq;
using SirketPortali;
using Xunit;

namespace TransferLibrary.Tests
{
    // The Excel and XML file imports of tArex, tHepiyi, tAcnTurk and tGroupama, read through the Excel stand-in.
    public class ExcelDosyalariTests
    {
        // A row of tArex's / tAcnTurk's report: 45 columns, the ones the readers use filled.
        private static object[] Satir(string urun, string polNo, string yenileme, string zeyil, string durum, string sigortali, string tc,
            string tanzim, string bas, string bit, string net, string brut, string kom)
        {
            var s = new object[45];
            s[5] = urun; s[8] = polNo; s[9] = yenileme; s[11] = zeyil; s[14] = durum; s[18] = sigortali; s[19] = tc;
            s[22] = sigortali; s[23] = tc; s[26] = tanzim; s[27] = tanzim; s[28] = bas; s[29] = bit; s[30] = bas; s[31] = bit;
            s[32] = "TL"; s[33] = "1"; s[39] = net; s[40] = net; s[41] = brut; s[42] = brut; s[43] = kom; s[44] = kom;
            return s;
        }

        // Two policies, an endorsement and a cancellation: every row is read and mapped, but the one the pool check
        // list names and a row without a policy number.
        private static object[][] Satirlar()
        {
            var iptal = Satir("320", "P-3", "0", "1", "İPTAL", "EMRE TAN", "19191919191", "07.12.2026", "08.12.2026", "07.12.2027", "-50,00", "-52,50", "-5,00");
            iptal[28] = "01.01.2026"; // a cancellation's dates stand in columns 31 and 32
            return new[] { new object[45],
                Satir("310", "P-1", "0", "0", "YENİ İŞ", "AHMET CAN YILDIZ", "14141414141", "02.12.2026", "02.12.2026", "02.12.2027", "100,50", "110,25", "10,00"),
                Satir("310", "P-1", "0", "1", "DEĞİŞİKLİK", "AHMET CAN YILDIZ", "14141414141", "05.12.2026", "05.12.2026", "02.12.2027", "-20,00", "-21,00", "-2,00"),
                Satir("320", "P-2", "1", "0", "YENİ İŞ", "ASLI BAL", "18181818181", "03.12.2026", "03.12.2026", "03.12.2027", "300,00", "315,00", "30,00"),
                iptal,
                Satir("310", null, "0", "0", "YENİ İŞ", "ADSIZ KAYIT", "15151515151", "06.12.2026", "06.12.2026", "06.12.2027", "1,00", "1,00", "0,10") };
        }

        [Fact]
        public void tArex_excelOku_reads_every_row_but_the_pools_and_deletes_the_report()
        {
            string dosya = Xlsx.Yaz("arex.xlsx", Satirlar());
            using (var havuz = new Havuz())
            {
                string cikti = havuz.Baslat("tArex", "excelOku", "kontrol=P-2/0", "--", dosya);

                Assert.Contains("transferListesi:\nP-1 zeyil 0 yenileme 0 | AHMET CAN YILDIZ | 2026-12-02 - 2027-12-02 | tanzim 2026-12-02 | brüt 110.25 TL | tAnadolu 310\n"
                    + "P-1 zeyil 1 yenileme 0 | AHMET CAN YILDIZ | 2026-12-05 - 2027-12-02 | tanzim 2026-12-05 | brüt -21.00 TL | tAnadolu 310\n"
                    + "P-3 zeyil 1 yenileme 0 | EMRE TAN | 2026-12-08 - 2027-12-07 | tanzim 2026-12-07 | brüt -52.50 TL", cikti);
                Assert.Contains("3 returned\nIsOkunan: 4\nIsTransfer: 3\nIsKayitli: 1", cikti);
                Assert.False(File.Exists(dosya));
                // Excel's COM object is released last; the stand-in is none, so that step refuses it.
                Assert.Contains("job failed: System.ArgumentException", cikti);
                // a workbook that cannot be opened is counted as faulty
                Assert.Contains("IsHatali: 1", havuz.Baslat("tArex", "excelOku", "--", dosya));
            }
        }

        [Fact]
        public void tAcnTurk_excelOku_hands_every_row_to_the_pool()
        {
            string dosya = Xlsx.Yaz("acn.xlsx", Satirlar());
            using (var havuz = new Havuz())
            {
                string cikti = havuz.Baslat("tAcnTurk", "excelOku", "--", dosya);

                Assert.Contains("P-2 zeyil 0 yenileme 1 | ASLI BAL | 2026-12-03 - 2027-12-03 | tanzim 2026-12-03 | brüt 315.00 TL | 13177 320", cikti);
                Assert.Contains("P-3 zeyil 1 yenileme 0 | EMRE TAN | 2026-12-08 - 2027-12-07 | tanzim 2026-12-07 | brüt -52.50 TL", cikti);
                Assert.Equal(new[] { "P-1/0", "P-1/1", "P-2/0", "P-3/1" }, havuz.Servis.Policeler.Select(p => p.PoliceNo + "/" + p.ZeyilNo));
                Assert.Contains(havuz.Servis.Loglar, l => l.TabloAdi == "13177" && l.LogAciklama == "4) Havuz'a Transfer Edilecek (4)");
                Assert.False(File.Exists(dosya));
            }
        }

        [Fact]
        public void tHepiyi_excelOku_reads_numbers_dates_and_a_company_insured()
        {
            var baslik = new object[36];
            var kisi = new object[36];
            kisi[0] = "H-1"; kisi[1] = "0"; kisi[2] = "0"; kisi[3] = "HP1"; kisi[6] = "04.12.2026"; kisi[7] = "04.12.2027"; kisi[8] = "04.12.2026";
            kisi[9] = "TRAFİK"; kisi[10] = "T1"; kisi[13] = "TL"; kisi[14] = 900.5; kisi[15] = 945.5; kisi[16] = 45; kisi[17] = 0; kisi[18] = 90; kisi[19] = 0;
            kisi[20] = "06HP06"; kisi[21] = "ONUR ÇAM"; kisi[23] = "20202020202";
            var sirket = (object[])kisi.Clone();
            sirket[0] = "H-2"; sirket[21] = "ÇAM LTD"; sirket[22] = "5555555555"; sirket[23] = null;
            string dosya = Xlsx.Yaz("hepiyi.xlsx", baslik, kisi, sirket);
            using (var havuz = new Havuz())
            {
                string cikti = havuz.Baslat("tHepiyi", "excelOku", "--", dosya);

                Assert.Contains("aktarilanPoliceler:\nH-1 zeyil 0 yenileme 0 | ONUR ÇAM | 2026-12-04 - 2027-12-04 | tanzim 2026-12-04 | brüt 945.5 TL | 726 T1", cikti);
                Assert.Contains("H-2 zeyil 0 yenileme 0 | ÇAM LTD", cikti);
                Assert.Contains("2 returned", cikti);
            }
        }

        [Fact]
        public void tGroupama_xmlOku_reads_both_export_schemas()
        {
            using (var havuz = new Havuz())
            {
                string sgl = havuz.Baslat("tGroupama", "xmlOku", "Dosya=" + Havuz.Dosya("sgl.xml", SglXml));
                string pol = havuz.Baslat("tGroupama", "xmlOku", "--", Havuz.Dosya("pol.xml", PolXml), "");

                Assert.Contains("G-1 zeyil 0 yenileme 0 | NAZLI KURT | 2026-12-03 - 2027-12-03 | tanzim 2026-12-02 | brüt 840.42 YT", sgl);
                // DURUM left empty: not active, so the premium turns negative.
                Assert.Contains("G-2 zeyil 1 yenileme 0 | NAZLI KURT | 2026-12-06 - 2027-12-03 | tanzim 2026-12-06 | brüt -105 YT", sgl);
                Assert.Contains("5550 zeyil 0 yenileme 0 | SEDA GÜL | 2026-12-03 - 2027-12-03 | tanzim 2026-12-02 | brüt 525.00 TL", pol);
                Assert.Contains("5550 zeyil 1 yenileme 0 | SEDA GÜL | 2026-12-10 - 2027-12-03 | tanzim 2026-12-10 | brüt -63.00 TL", pol);
                Assert.Equal(2, havuz.Servis.Policeler.Count);
                // a record without its premiums is counted as faulty; the records after it are still read
                Assert.Contains("IsHatali: 1", pol);
            }
        }

        private const string SglXml = @"<Liste>
  <sgl_police><POLICE_NO>G-1</POLICE_NO><ZEYIL_NO>0</ZEYIL_NO><YENILEME_NO>0</YENILEME_NO><ACENTE_KODU>GR5</ACENTE_KODU><URUN_KODU>K1</URUN_KODU><ZEYIL_KODU></ZEYIL_KODU><ZEYIL_ACIKLAMASI></ZEYIL_ACIKLAMASI>
    <TANZIM_TARIHI>2026-12-02T00:00:00</TANZIM_TARIHI><BASLANGIC_TARIHI>2026-12-03T00:00:00</BASLANGIC_TARIHI><BITIS_TARIHI>2027-12-03T00:00:00</BITIS_TARIHI>
    <TL_NETPRIM>800.40</TL_NETPRIM><TL_BRUTPRIM>840.42</TL_BRUTPRIM><TL_KOMISYON>80.04</TL_KOMISYON><TL_GIDER_VERGISI>40.02</TL_GIDER_VERGISI><DURUM>Aktif</DURUM><KUR>1</KUR><DOVIZ_TIPI>TL</DOVIZ_TIPI>
    <sgl_sigorta_ettiren><ADSOYAD>NAZLI</ADSOYAD><SOYAD>KURT</SOYAD><ADRES>Bağdat Cad.</ADRES><IL>İSTANBUL</IL><ILCE>MALTEPE</ILCE><TCKIMLIKNO>16161616161</TCKIMLIKNO><VERGINO></VERGINO></sgl_sigorta_ettiren>
    <sgl_sigorta_eden1><ADSOYAD>NAZLI</ADSOYAD><SOYAD>KURT</SOYAD><ADRES>Bağdat Cad.</ADRES><IL>İSTANBUL</IL><ILCE>MALTEPE</ILCE><TCKIMLIKNO>16161616161</TCKIMLIKNO><VERGINO></VERGINO></sgl_sigorta_eden1>
    <SGL_TAKSIT_LISTE1><SGL_TAKSIT><TL_TAKSIT_TUTAR>840.42</TL_TAKSIT_TUTAR><TARIH3>2026-12-03T00:00:00</TARIH3></SGL_TAKSIT></SGL_TAKSIT_LISTE1>
    <SGL_POLICEPARAMETRE><PARAMETRELER><PARAMETRE_ACIKLAMA>REGISTRATION_NO</PARAMETRE_ACIKLAMA><PARAMETRE_DEGER>34GR55</PARAMETRE_DEGER></PARAMETRELER></SGL_POLICEPARAMETRE></sgl_police>
  <sgl_police><POLICE_NO>G-2</POLICE_NO><ZEYIL_NO>1</ZEYIL_NO><YENILEME_NO>0</YENILEME_NO><ACENTE_KODU>GR5</ACENTE_KODU><URUN_KODU>K1</URUN_KODU><ZEYIL_KODU></ZEYIL_KODU><ZEYIL_ACIKLAMASI></ZEYIL_ACIKLAMASI>
    <TANZIM_TARIHI>2026-12-06T00:00:00</TANZIM_TARIHI><BASLANGIC_TARIHI>2026-12-06T00:00:00</BASLANGIC_TARIHI><BITIS_TARIHI>2027-12-03T00:00:00</BITIS_TARIHI>
    <TL_NETPRIM>100</TL_NETPRIM><TL_BRUTPRIM>105</TL_BRUTPRIM><TL_KOMISYON>10</TL_KOMISYON><TL_GIDER_VERGISI>5</TL_GIDER_VERGISI><DURUM></DURUM><KUR>1</KUR><DOVIZ_TIPI>TL</DOVIZ_TIPI>
    <sgl_sigorta_ettiren><ADSOYAD>NAZLI</ADSOYAD><SOYAD>KURT</SOYAD><TCKIMLIKNO>16161616161</TCKIMLIKNO></sgl_sigorta_ettiren>
    <sgl_sigorta_eden1><ADSOYAD>NAZLI</ADSOYAD><SOYAD>KURT</SOYAD><TCKIMLIKNO>16161616161</TCKIMLIKNO></sgl_sigorta_eden1></sgl_police>
</Liste>
";

        private const string PolXml = @"<Liste>
  <Policeler><PoliceNo>55500030</PoliceNo><ZeyilNumarasi>0</ZeyilNumarasi><Urun><Kod>310</Kod><Aciklama>KASKO</Aciklama></Urun></Policeler>
  <Policeler><PoliceNo>55500010</PoliceNo><ZeyilNumarasi>0</ZeyilNumarasi><Urun><Kod>310</Kod><Aciklama>KASKO</Aciklama></Urun>
    <TanzimTarihi>2122026</TanzimTarihi><BaslangicTarihi>3122026</BaslangicTarihi><BitisTarihi>3122027</BitisTarihi>
    <NetPrimi TLDegeri=""500.00"" DovizKuru=""1"">500.00</NetPrimi><BrutPrim TLDegeri=""525.00"">525.00</BrutPrim><Komisyon TLDegeri=""50.00"" DovizTuru=""TL"">50.00</Komisyon>
    <Sigortali><Adi>SEDA</Adi><Soyadi>GÜL</Soyadi></Sigortali><SigortaEttiren><Adi>SEDA</Adi><Soyadi>GÜL</Soyadi></SigortaEttiren><Plaka>35SG35</Plaka>
    <SigortaliAdresi><Adres><TCVergiNo>17171717171</TCVergiNo><VergiNo></VergiNo><Ilce>KONAK</Ilce><Il>İZMİR</Il></Adres></SigortaliAdresi>
    <SigortaEttirenAdresi><Adres><TCVergiNo>17171717171</TCVergiNo><VergiNo></VergiNo><Ilce>KONAK</Ilce><Il>İZMİR</Il></Adres></SigortaEttirenAdresi>
    <Plans><Plan><Tarih>3122026</Tarih><Tutar>525.00</Tutar></Plan></Plans></Policeler>
  <Policeler><PoliceNo>55500021</PoliceNo><ZeyilNumarasi>1</ZeyilNumarasi><Urun><Kod>310</Kod><Aciklama>KASKO</Aciklama></Urun>
    <TanzimTarihi>10122026</TanzimTarihi><BaslangicTarihi>10122026</BaslangicTarihi><BitisTarihi>3122027</BitisTarihi>
    <NetPrimi TLDegeri=""60.00"" DovizKuru=""1"">60.00</NetPrimi><BrutPrim TLDegeri=""63.00"">63.00</BrutPrim><Komisyon TLDegeri=""6.00"" DovizTuru=""TL"">6.00</Komisyon>
    <Sigortali><Adi>SEDA</Adi><Soyadi>GÜL</Soyadi></Sigortali><SigortaEttiren><Adi>ŞİRKET</Adi><Soyadi>LTD</Soyadi></SigortaEttiren>
    <SigortaliAdresi><Adres><TCVergiNo>17171717171</TCVergiNo><VergiNo></VergiNo><Ilce>KONAK</Ilce><Il>İZMİR</Il></Adres></SigortaliAdresi>
    <SigortaEttirenAdresi><Adres><TCVergiNo></TCVergiNo><VergiNo>4444444444</VergiNo><Ilce>KONAK</Ilce><Il>İZMİR</Il></Adres></SigortaEttirenAdresi>
    <Plans><Plan><Tarih>10122026</Tarih><Tutar>63.00</Tutar></Plan></Plans></Policeler>
</Liste>
";
    }
}
