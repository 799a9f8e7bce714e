using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace TransferLibrary
{
    // tAna's record getters and groups. tAna is tPrive's line-for-line twin with the anonymous projections of the
    // replies replaced by obfuscated getters; each getter below reads what tPrive's projection reads for the same
    // field (the field named at the end of the line), with tPrive's element names; the file's and the list's getters
    // that read the same field as a web getter hand on to it.
    public static class tAnaKayitlari
    {
        public static IEnumerable<XElement> eca(this XElement p) => p.Descendants(Transfer.nwu(0x9bdd322));

        public static IEnumerable<i<IEnumerable<ck<string, string, string, string, string, string>>>> ecb(this XElement p) =>
            from grup in p.Descendants(Transfer.nwu(0x9bdddaf))
            select new i<IEnumerable<ck<string, string, string, string, string, string>>>(
                from taks in grup.Descendants(Transfer.nwu(0x9bdd80c))
                select new ck<string, string, string, string, string, string>((string)taks.Element(Transfer.nwu(0x9bdd8b0)), (string)taks.Element(Transfer.nwu(0x9bdd68e)),
                    (string)taks.Element(Transfer.nwu(0x9bdd61b)), (string)taks.Element(Transfer.nwu(0x9bdd64c)), (string)taks.Element(Transfer.nwu(0x9bdd602)),
                    (string)taks.Element(Transfer.nwu(0x9bdd9c2))));

        public static IEnumerable<an<IEnumerable<eq<string, string>>>> ecc(this XElement p) =>
            from grup in p.Descendants(Transfer.nwu(0x9bdddaf))
            select new an<IEnumerable<eq<string, string>>>(
                from z in grup.Descendants(Transfer.nwu(0x9bdd284))
                select new eq<string, string>((string)z.Element(Transfer.nwu(0x9bdd9d5)), (string)z.Element(Transfer.nwu(0x9bdd99c))));

        // The web reply's record (tPrive TransferAl's Kayitlar).
        public static string cwn(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdd11d)).Elements(Transfer.nwu(0x9bdd061)).FirstOrDefault(); // PoliceNo
        public static string cwo(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdd11d)).Elements(Transfer.nwu(0x9bdc9fc)).FirstOrDefault(); // ZeyilNo
        public static string cwp(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdd11d)).Elements("zeyilKodu").FirstOrDefault(); // ZeyilKodu
        public static string cwq(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdd11d)).Elements(Transfer.nwu(0x9bdc7dc)).FirstOrDefault(); // ZeyilAdi
        public static string cwr(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdd11d)).Elements(Transfer.nwu(0x9bdc9c4)).FirstOrDefault(); // YenilemeNo
        public static string cws(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdd11d)).Elements(Transfer.nwu(0x9bdcc11)).FirstOrDefault(); // AcenteNo
        public static string cwt(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdd11d)).Elements(Transfer.nwu(0x9bdca54)).FirstOrDefault(); // UrunKodu
        public static string cwu(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdd11d)).Elements(Transfer.nwu(0x9bdcaa1)).FirstOrDefault(); // TanzimTarihi
        public static string cwv(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdd11d)).Elements(Transfer.nwu(0x9bdca93)).FirstOrDefault(); // BaslangicTarihi
        public static string cww(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdd11d)).Elements(Transfer.nwu(0x9bdca9e)).FirstOrDefault(); // BitisTarihi
        public static string cwx(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcd4d)).Elements(Transfer.nwu(0x9bdcbdf)).FirstOrDefault(); // Plaka
        public static string cwy(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdd11d)).Elements(Transfer.nwu(0x9bdcc9a)).FirstOrDefault(); // SatisAktif
        public static string cwz(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdd11d)).Elements("oncekiPoliceNo").FirstOrDefault(); // OncekiPoliceNo
        public static string cxa(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdd11d)).Elements("oncekiYenilemeNo").FirstOrDefault(); // OncekiYenilemeNo
        public static string cxb(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdd11d)).Elements("oncekiTakibeGirenYenilemeNo").FirstOrDefault(); // OncekiTakibeGirenYenilemeNo
        public static string cxc(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdd11d)).Elements("oncekiAcenteKodu").FirstOrDefault(); // OncekiAcenteKodu
        public static string cxd(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdd11d)).Elements("oncekiTakibeGirenAcenteKodu").FirstOrDefault(); // OncekiTakibeGirenAcenteKodu
        public static string cxe(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdd11d)).Elements("oncekiSirketKodu").FirstOrDefault(); // OncekiSirketKodu
        public static string cxf(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcdc7)).Elements(Transfer.nwu(0x9bdcdb5)).FirstOrDefault(); // SigortaEttirenAdi
        public static string cxg(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcdc7)).Elements(Transfer.nwu(0x9bdcb92)).FirstOrDefault(); // SigortaEttirenSoyadi
        public static string cxi(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcdc7)).Elements(Transfer.nwu(0x9bdc8b1)).FirstOrDefault(); // SigortaEttirenTcKimlikNo
        public static string cxj(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcdc7)).Elements("vergiNo").FirstOrDefault(); // SigortaEttirenVergiNo
        public static string cxl(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcdc7)).Elements(Transfer.nwu(0x9bdccc9)).FirstOrDefault(); // SigortaEttirenIlceAdi
        public static string cxm(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcdc7)).Elements(Transfer.nwu(0x9bdccd5)).FirstOrDefault(); // SigortaEttirenIlAdi
        public static string cxo(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcdc7)).Elements(Transfer.nwu(0x9bdcd78)).FirstOrDefault(); // SigortaEttirenIlceKodu
        public static string cxp(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcdc7)).Elements(Transfer.nwu(0x9bdd021)).FirstOrDefault(); // SigortaEttirenIlKodu
        public static string cxq(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcdc7)).Elements("pasaportNo").FirstOrDefault(); // SigortaEttirenPasaportNo
        public static string cxr(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcd2e)).Elements(Transfer.nwu(0x9bdcca5)).FirstOrDefault(); // SigortaliTcKimlikNo
        public static string cxs(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcd2e)).Elements("vergiNo").FirstOrDefault(); // SigortaliVergiNo
        public static string cxt(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcd2e)).Elements(Transfer.nwu(0x9bdcd09)).FirstOrDefault(); // SigortaliAdi
        public static string cxu(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcd2e)).Elements(Transfer.nwu(0x9bdce3b)).FirstOrDefault(); // SigortaliSoyadi
        public static string cxw(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcd2e)).Elements(Transfer.nwu(0x9bdcfa2)).FirstOrDefault(); // SigortaliDogumTarihi
        public static string cxx(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcd2e)).Elements(Transfer.nwu(0x9bdcf65)).FirstOrDefault(); // SigortaliEPosta
        public static string cxy(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcd2e)).Elements(Transfer.nwu(0x9bdcfc1)).FirstOrDefault(); // SigortaliIlceAdi
        public static string cxz(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcd2e)).Elements(Transfer.nwu(0x9bdcfec)).FirstOrDefault(); // SigortaliIlAdi
        public static string cyd(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcd2e)).Elements("pasaportNo").FirstOrDefault(); // SigortaliPasaportNo
        public static string cye(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdd5d7)).Elements(Transfer.nwu(0x9bdd9ac)).FirstOrDefault(); // NetPrim
        public static string cyf(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdd5d7)).Elements(Transfer.nwu(0x9bdd8d9)).FirstOrDefault(); // BrutPrim
        public static string cyg(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdd5d7)).Elements(Transfer.nwu(0x9bdd8fc)).FirstOrDefault(); // Komisyon
        public static string cyh(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdd284)).Elements(Transfer.nwu(0x9bdd064)).FirstOrDefault(); // EkPrim
        public static float cyi(this XElement k) => (float?)k.Descendants(Transfer.nwu(0x9bdd261)).Elements(Transfer.nwu(0x9bdccfc)).FirstOrDefault() ?? 0f; // ParaKuru
        public static string cyk(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdd261)).Elements(Transfer.nwu(0x9bdd0eb)).FirstOrDefault(); // ParaBirimi
        public static string cyn(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcd4d)).Elements(Transfer.nwu(0x9bdc8ee)).FirstOrDefault(); // AracMarkasi
        public static string cyo(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcd4d)).Elements(Transfer.nwu(0x9bdc94c)).FirstOrDefault(); // AracKodu
        public static string cyp(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcd4d)).Elements(Transfer.nwu(0x9bdc952)).FirstOrDefault(); // AracModelYili
        public static string cyq(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcd4d)).Elements(Transfer.nwu(0x9bdc927)).FirstOrDefault(); // AracMarkaTipi
        public static string cyr(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcd4d)).Elements(Transfer.nwu(0x9bdc8bc)).FirstOrDefault(); // AracSasiNo
        public static string cys(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcd4d)).Elements("motorNo").FirstOrDefault(); // AracMotorNo
        public static string cyt(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcd4d)).Elements("kullanimTarzi").FirstOrDefault(); // AracKullanimTarzi
        public static string cyu(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcd4d)).Elements("tescilKod").FirstOrDefault(); // TescilKod
        public static string cyv(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcd4d)).Elements("tescilNo").FirstOrDefault(); // TescilNo
        public static string cyw(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdca02)).Elements(Transfer.nwu(0x9bdc8e0)).FirstOrDefault(); // DaskPoliceNo
        public static string cyy(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdca02)).Elements(Transfer.nwu(0x9bdca91)).FirstOrDefault(); // DaskKatSayisi
        public static string cyz(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdca02)).Elements(Transfer.nwu(0x9bdc8fb)).FirstOrDefault(); // DaskKullanimSekli
        public static string cza(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdca02)).Elements(Transfer.nwu(0x9bdc9b5)).FirstOrDefault(); // DaskBrutAlan
        public static string czb(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdca02)).Elements(Transfer.nwu(0x9bdcb0d)).FirstOrDefault(); // DaskYapi
        public static string czc(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdca02)).Elements(Transfer.nwu(0x9bdc919)).FirstOrDefault(); // DaskPaftaNo
        public static string czd(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdca02)).Elements(Transfer.nwu(0x9bdca71)).FirstOrDefault(); // DaskParselNo
        public static string cze(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdca02)).Elements(Transfer.nwu(0x9bdca80)).FirstOrDefault(); // DaskSayfaNo
        public static string czf(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdca02)).Elements(Transfer.nwu(0x9bdca8e)).FirstOrDefault(); // DaskAdaNo
        public static string czg(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdca02)).Elements(Transfer.nwu(0x9bdcac8)).FirstOrDefault(); // DaskSigortaEttirenAdresKodu
        public static string czh(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdc89d)).Elements(Transfer.nwu(0x9bdcead)).FirstOrDefault(); // AcikAdres
        public static string czi(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdc89d)).Elements(Transfer.nwu(0x9bdcaf0)).FirstOrDefault(); // AdresBinaAdi
        public static string czj(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdc89d)).Elements(Transfer.nwu(0x9bdcb94)).FirstOrDefault(); // AdresKapiNo
        public static string czk(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdc89d)).Elements(Transfer.nwu(0x9bdcd68)).FirstOrDefault(); // AdresSokakAdi
        public static string czl(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdc89d)).Elements(Transfer.nwu(0x9bdcda2)).FirstOrDefault(); // AdresIlceAdi
        public static string czm(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdc89d)).Elements(Transfer.nwu(0x9bdce9a)).FirstOrDefault(); // AdresIlAdi
        public static string czn(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdc89d)).Elements("ilceKodu").FirstOrDefault(); // AdresIlceKodu
        public static string czo(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdc89d)).Elements("ilKodu").FirstOrDefault(); // AdresIlKodu
        public static string czp(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdc89d)).Elements(Transfer.nwu(0x9bdc98d)).FirstOrDefault(); // AdresBinaNo
        public static string czq(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdc89d)).Elements(Transfer.nwu(0x9bdcb8f)).FirstOrDefault(); // AdresKapiAdi
        // The file's record (tPrive xmlOku's Kayitlar).
        public static string bgv(this XElement k) => k.cwn(); // PoliceNo
        public static string bgw(this XElement k) => k.cwo(); // ZeyilNo
        public static string bgx(this XElement k) => k.cwp(); // ZeyilKodu
        public static string bgz(this XElement k) => k.cwr(); // YenilemeNo
        public static string bha(this XElement k) => k.cws(); // AcenteNo
        public static string bhb(this XElement k) => k.cwt(); // UrunKodu
        public static string bhc(this XElement k) => k.cwu(); // TanzimTarihi
        public static string bhd(this XElement k) => k.cwv(); // BaslangicTarihi
        public static string bhe(this XElement k) => k.cww(); // BitisTarihi
        public static string bhf(this XElement k) => k.cwx(); // Plaka
        public static string bhg(this XElement k) => k.cwy(); // SatisAktif
        public static string bhh(this XElement k) => k.cwz(); // OncekiPoliceNo
        public static string bhi(this XElement k) => k.cxa(); // OncekiYenilemeNo
        public static string bhj(this XElement k) => k.cxc(); // OncekiAcenteKodu
        public static string bhk(this XElement k) => k.cxe(); // OncekiSirketKodu
        public static string bhl(this XElement k) => k.cxf(); // SigortaEttirenAdi
        public static string bhm(this XElement k) => k.cxg(); // SigortaEttirenSoyadi
        public static string bho(this XElement k) => k.cxi(); // SigortaEttirenTcKimlikNo
        public static string bhp(this XElement k) => k.cxj(); // SigortaEttirenVergiNo
        public static string bhr(this XElement k) => k.cxl(); // SigortaEttirenIlceAdi
        public static string bhs(this XElement k) => k.cxm(); // SigortaEttirenIlAdi
        public static string bhu(this XElement k) => k.cxo(); // SigortaEttirenIlceKodu
        public static string bhv(this XElement k) => k.cxp(); // SigortaEttirenIlKodu
        public static string bhw(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdcd2e)).Elements("kimlikNo").FirstOrDefault(); // SigortaliKimlikNo
        public static string bhx(this XElement k) => k.cxr(); // SigortaliTcKimlikNo
        public static string bhy(this XElement k) => k.cxs(); // SigortaliVergiNo
        public static string bhz(this XElement k) => k.cxt(); // SigortaliAdi
        public static string bia(this XElement k) => k.cxu(); // SigortaliSoyadi
        public static string bic(this XElement k) => k.cxw(); // SigortaliDogumTarihi
        public static string bid(this XElement k) => k.cxx(); // SigortaliEPosta
        public static string bie(this XElement k) => k.cxy(); // SigortaliIlceAdi
        public static string bif(this XElement k) => k.cxz(); // SigortaliIlAdi
        public static string bij(this XElement k) => (string)k.Descendants(Transfer.nwu(0x9bdd11d)).Elements("sigortaStopaj").FirstOrDefault(); // SigortaStopaj
        public static string bik(this XElement k) => k.cye(); // NetPrim
        public static string bil(this XElement k) => k.cyf(); // BrutPrim
        public static string bim(this XElement k) => k.cyg(); // Komisyon
        public static string bin(this XElement k) => k.cyh(); // EkPrim
        public static float bio(this XElement k) => k.cyi(); // ParaKuru
        public static string biq(this XElement k) => k.cyk(); // ParaBirimi
        public static string bit(this XElement k) => k.cyn(); // AracMarkasi
        public static string biu(this XElement k) => k.cyo(); // AracKodu
        public static string biv(this XElement k) => k.cyp(); // AracModelYili
        public static string biw(this XElement k) => k.cyq(); // AracMarkaTipi
        public static string bix(this XElement k) => k.cyr(); // AracSasiNo
        public static string biy(this XElement k) => k.cys(); // AracMotorNo
        public static string biz(this XElement k) => k.cyw(); // DaskPoliceNo
        public static string bjb(this XElement k) => k.cyy(); // DaskKatSayisi
        public static string bjc(this XElement k) => k.cyz(); // DaskKullanimSekli
        public static string bjd(this XElement k) => k.cza(); // DaskBrutAlan
        public static string bje(this XElement k) => k.czb(); // DaskYapi
        public static string bjf(this XElement k) => k.czc(); // DaskPaftaNo
        public static string bjg(this XElement k) => k.czd(); // DaskParselNo
        public static string bjh(this XElement k) => k.cze(); // DaskSayfaNo
        public static string bji(this XElement k) => k.czf(); // DaskAdaNo
        public static string bjj(this XElement k) => k.czg(); // DaskSigortaEttirenAdresKodu
        public static string bjk(this XElement k) => k.czh(); // AcikAdres
        public static string bjl(this XElement k) => k.czi(); // AdresBinaAdi
        public static string bjm(this XElement k) => k.czj(); // AdresKapiNo
        public static string bjn(this XElement k) => k.czk(); // AdresSokakAdi
        public static string bjo(this XElement k) => k.czl(); // AdresIlceAdi
        public static string bjp(this XElement k) => k.czm(); // AdresIlAdi
        public static string bjq(this XElement k) => k.czn(); // AdresIlceKodu
        public static string bjr(this XElement k) => k.czo(); // AdresIlKodu
        public static string bjs(this XElement k) => k.czp(); // AdresBinaNo
        public static string bjt(this XElement k) => k.czq(); // AdresKapiAdi
        // The policy list's item (tPrive TransferAl's liste).
        public static string bjy(this XElement k) => k.cwn(); // PoliceNo
        public static string bjz(this XElement k) => k.cwo(); // ZeyilNo
        public static string bka(this XElement k) => k.cwr(); // YenilemeNo
        public static string bkb(this XElement k) => k.cwt(); // UrunKodu
    }

    // A group of instalments (TaksitGruplari[].Taksitler).
    public class i<T>
    {
        private readonly T taksitler;
        public i(T taksitler) { this.taksitler = taksitler; }
        public T ri() => taksitler;
    }

    // An instalment: date, amount, card number, card holder, card expiry, virtual-POS flag.
    public class ck<T1, T2, T3, T4, T5, T6>
    {
        private readonly T1 tarih; private readonly T2 tutar; private readonly T3 kkNo; private readonly T4 kkAdSoyad; private readonly T5 kkSkt; private readonly T6 sanalPos;
        public ck(T1 tarih, T2 tutar, T3 kkNo, T4 kkAdSoyad, T5 kkSkt, T6 sanalPos)
        {
            this.tarih = tarih; this.tutar = tutar; this.kkNo = kkNo; this.kkAdSoyad = kkAdSoyad; this.kkSkt = kkSkt; this.sanalPos = sanalPos;
        }
        public T1 bvt() => tarih;
        public T2 bvu() => tutar;
        public T3 bvv() => kkNo;
        public T4 bvw() => kkAdSoyad;
        public T5 bvx() => kkSkt;
        public T6 bvy() => sanalPos;
    }

    // A payment plan (OdemeGruplari[].Gruplar).
    public class an<T>
    {
        private readonly T gruplar;
        public an(T gruplar) { this.gruplar = gruplar; }
        public T amj() => gruplar;
    }

    // A payment plan row: date, amount.
    public class eq<T1, T2>
    {
        private readonly T1 yilTaksit; private readonly T2 ayTaksit;
        public eq(T1 yilTaksit, T2 ayTaksit) { this.yilTaksit = yilTaksit; this.ayTaksit = ayTaksit; }
        public T1 dld() => yilTaksit;
        public T2 dle() => ayTaksit;
    }
}
