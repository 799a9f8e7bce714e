using System;
using System.Collections.Generic;
using System.ServiceModel;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    // tAcnTurk's field block and the policy-detail types that PoliceIsle reads and no file holds.
    public partial class tAcnTurk
    {
        public int IsOkunan, IsTransfer, IsKaydedilen, IsKayitli, IsHatali, PerID, SirketSifre;
        public string perKullanici = string.Empty, perSifre = string.Empty, SirketAdi = string.Empty, kullaniciAdi = string.Empty,
            sifre = string.Empty, proxy = string.Empty, acentekodu = string.Empty, log = string.Empty;
        public EndpointAddress epPolice;
        public tbar.BarDurum barDurum = new tbar.BarDurum();
        public DateTime t1, t2;
        public List<HavuzKontrol> kontrol = new List<HavuzKontrol>();
        public bool isProxy, isKosullu, SanalPos, isDisAcente;

        // fvt: the policies read, handed to the pool; fvv: Excel; fvw: the rows read.
        public List<PoliceSurrogate> fvt = new List<PoliceSurrogate>();
        Microsoft.Office.Interop.Excel.Application fvv = new Microsoft.Office.Interop.Excel.Application();
        List<Police> fvw = new List<Police>();

        [Serializable]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://tempuri.org/")]
        public class PoliceDetayResponsePoliceDetayResultPoliceDetayTaraf
        {
            public string TARAF_TIPI { get; set; }
            public string MUSTERI_AD { get; set; }
            public string ADRES { get; set; }
            public ulong TCK_NO { get; set; }
            public ulong VKN_NO { get; set; }
            public string OZEL_TUZEL { get; set; }
        }

        [Serializable]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://tempuri.org/")]
        public class PoliceDetayResponsePoliceDetayResultPoliceDetaySoru
        {
            public string SORU_AD { get; set; }
            public string DEGER_KOD { get; set; }
        }

        [Serializable]
        [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://tempuri.org/")]
        public class PoliceDetayResponsePoliceDetayResultPoliceDetayOdemePlan
        {
            public DateTime TAKSIT_TARIH { get; set; }
            public decimal TUTAR { get; set; }
            public decimal TUTAR_TL { get; set; }
        }

        public partial class PoliceDetayResponsePoliceDetayResultGENEL_BILGILER
        {
            public string EKBELGE_NO { get => eKBELGE_NOField; set => eKBELGE_NOField = value; }
            public DateTime BASLAMA_TARIH { get => bASLAMA_TARIHField; set => bASLAMA_TARIHField = value; }
            public DateTime BITIS_TARIH { get => bITIS_TARIHField; set => bITIS_TARIHField = value; }
            public DateTime TANZIM_TARIH { get => tANZIM_TARIHField; set => tANZIM_TARIHField = value; }
            public string PARA_BIRIM_KOD { get => pARA_BIRIM_KODField; set => pARA_BIRIM_KODField = value; }
            public string KUR { get => kURField; set => kURField = value; }
            public decimal BRUT_PRIM { get => bRUT_PRIMField; set => bRUT_PRIMField = value; }
            public decimal BRUT_PRIM_TL { get => bRUT_PRIM_TLField; set => bRUT_PRIM_TLField = value; }
            public decimal NET_PRIM { get => nET_PRIMField; set => nET_PRIMField = value; }
            public decimal NET_PRIM_TL { get => nET_PRIM_TLField; set => nET_PRIM_TLField = value; }
            public decimal KOMISYON { get => kOMISYONField; set => kOMISYONField = value; }
            public decimal KOMISYON_TL { get => kOMISYON_TLField; set => kOMISYON_TLField = value; }
        }
    }
}
