using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    // tDoga's members that the six parts call and no file of the tree holds. The log call, the pool handler and the
    // amount parser are written from their counterparts (tAcnTurk's LogEkle and HavuzEkleTamamlandi, tGri's
    // SayiCevir); the fields keep what the parts pass between them. The steps below have no body anywhere and no
    // file shows what they send or read, so each one stops the job with its name (the README's jobs table lists them).
    public partial class tDoga
    {
        private List<PoliceSurrogate> joz = new List<PoliceSurrogate>();
        private string jpe = string.Empty, jpg = string.Empty;
        // The TahsilatHavuzuAgent.aspx form state (B).
        private string jpo = string.Empty, jpp = string.Empty, jpq = string.Empty, jpr = string.Empty, jps = string.Empty, jpt = string.Empty,
            jpu = string.Empty, jpv = string.Empty, jpw = string.Empty, jpx = string.Empty, jpy = string.Empty;

        // The log (its table name is not shown for Doğa: "Police", as the other portal classes write it).
        void LogEkle(string aciklama, string tanim)
        {
            PoliceLogSurregate log = new PoliceLogSurregate();
            log.TabloAdi = "Police";
            log.FormAdi = SirketAdi;
            log.IslemTarihi = DateTime.Now;
            log.LogIslemTipiNo = PoliceLogIslemTipi.Transfer;
            log.LogAciklama = aciklama;
            log.LogTanim = tanim;
            log.PerID = PerID;
            PoliceServiceClient client = new PoliceServiceClient("wsHttpBinding_IService_TumSigorta", epPolice);
            client.PoliceLogEkleAsync(perKullanici, perSifre, log);
        }

        // The pool's answer to havuzaAktar.
        void HavuzEkleTamamlandi(object sender, HavuzEkleSPCompletedEventArgs e)
        {
            try
            {
                List<PoliceSurrogate> list = e.Result;
                if (list.Count(p => p.Kaydedildi) > 0)
                {
                    IsKaydedilen += list.Count(p => p.Kaydedildi);
                    barDurum.Durum++;
                    LogEkle(IsOkunan + " Kadarı Okundu " + IsKaydedilen + " Kadarı Havuza Kaydedildi.", string.Empty);
                }
                else if (list.Count > 0)
                    LogEkle(IsOkunan + " Kadarı Okundu " + list.Count + " Kadarı Havuza Kaydedilemedi.", "HATA");
                islemTamamlandi = true;
            }
            catch (Exception ex)
            {
                LogEkle(ex.Message, "HATA");
            }
        }

        double SayiCevir(string c)
        {
            double value;
            NumberStyles styles = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowCurrencySymbol;
            double.TryParse(c, styles, CultureInfo.CreateSpecificCulture("tr-TR"), out value);
            return value;
        }

        static NotSupportedException Kayip(string adim) => new NotSupportedException("tDoga." + adim + ": no file of the tree holds this step");

        // The web service's policy list and detail (the Doğa address appears nowhere).
        string policeListeAl(string kAdi, string sifre, string acente, string t1, string t2) => throw Kayip("policeListeAl");
        string policeTekListeAl(string kAdi, string sifre, string acente, string sigortaliNo, string yenilemeNo, string zeyilNo, string policeNo) => throw Kayip("policeTekListeAl");
        // transfer().
        void geriyePoliceTransferi() => throw Kayip("geriyePoliceTransferi");
        void geriyePoliceTransferi1() => throw Kayip("geriyePoliceTransferi1");
        bool geriyePoliceTransferiBaslat() => throw Kayip("geriyePoliceTransferiBaslat");
        // MernisSorgu() and PlakaSorgu().
        void klozvenotlar() => throw Kayip("klozvenotlar");
        void kisiselBilgiler() => throw Kayip("kisiselBilgiler");
        void verginoal() => throw Kayip("verginoal");
        void plakaSorguKasko() => throw Kayip("plakaSorguKasko");
        // hasartransfer().
        void hasarRaporSec() => throw Kayip("hasarRaporSec");
        void hasarRaporSec1() => throw Kayip("hasarRaporSec1");
        void hasarRaporSec2() => throw Kayip("hasarRaporSec2");
        void hasarRaporSec3() => throw Kayip("hasarRaporSec3");
        void hasarRaporSec4() => throw Kayip("hasarRaporSec4");
        void hasarListesiAl() => throw Kayip("hasarListesiAl");
        // tahsilattransfer().
        void tahsilatRaporu() => throw Kayip("tahsilatRaporu");
        void tahsilatRaporu1() => throw Kayip("tahsilatRaporu1");
        void tahsilatRaporu2() => throw Kayip("tahsilatRaporu2");
        void tahsilatRaporu3() => throw Kayip("tahsilatRaporu3");
        void tahsilatRaporu4() => throw Kayip("tahsilatRaporu4");
        void tahsilatRaporu5() => throw Kayip("tahsilatRaporu5");
        void tahsilatRaporu6() => throw Kayip("tahsilatRaporu6");
        void tahsilatRaporu7() => throw Kayip("tahsilatRaporu7");
        void tahsilatRaporu8() => throw Kayip("tahsilatRaporu8");
        void tahsilatRaporu9() => throw Kayip("tahsilatRaporu9");
        void tahsilatRaporu10() => throw Kayip("tahsilatRaporu10");
        void tahsilatRaporuAl() => throw Kayip("tahsilatRaporuAl");
        // pdftransfer().
        void jqd() => throw Kayip("jqd");
        void jqe() => throw Kayip("jqe");
        void jqf() => throw Kayip("jqf");
        void jqg() => throw Kayip("jqg");
        void jqh() => throw Kayip("jqh");
        void jqi() => throw Kayip("jqi");
        void jqj() => throw Kayip("jqj");
        // policeKontrol() and PoliceTekTransfer().
        void policeAraMenu() => throw Kayip("policeAraMenu");
        void policeAraMenu1() => throw Kayip("policeAraMenu1");
        void policeAraMenu2(string policeNo, string zeyilNo) => throw Kayip("policeAraMenu2");
        void policeAraMenu3() => throw Kayip("policeAraMenu3");
        // policekontrolEt().
        void policeListesi() => throw Kayip("policeListesi");
        void RaporCagir() => throw Kayip("RaporCagir");
        void ExcelHazirla() => throw Kayip("ExcelHazirla");
        void policeListesiOku() => throw Kayip("policeListesiOku");
    }

    // The company code to company name table of plakaSorgu's policy list; no file holds it.
    public static class Sirketler
    {
        public static string sirketAl(string sirketKodu) => throw new NotSupportedException("Sirketler.sirketAl(" + sirketKodu + "): no file of the tree holds this table");
    }
}
