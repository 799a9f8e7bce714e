// Ankara Sigorta's transfer service client proxy ("ServiceAnkara"): the SOAP contract TransferlerSoap with its one
// operation PoliceTransferi, its data contracts, and TransferlerSoapClient, which takes its endpoint from the
// host's configuration. Only the members that tAnkara uses stand here.
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace TransferLibrary.ServiceAnkara
{
    [DataContract(Namespace = "http://tempuri.org/")]
    public class Taksit
    {
        [DataMember] public DateTime Tarih { get; set; }
        [DataMember] public decimal Tutar { get; set; }
    }

    [DataContract(Namespace = "http://tempuri.org/")]
    public class Police
    {
        [DataMember] public string AcentaNo { get; set; }
        [DataMember] public string AracKodu { get; set; }
        [DataMember] public string AracMarkaTipi { get; set; }
        [DataMember] public string AracMarkasi { get; set; }
        [DataMember] public string AracModelYili { get; set; }
        [DataMember] public DateTime BaslangicTarihi { get; set; }
        [DataMember] public DateTime BitisTarihi { get; set; }
        [DataMember] public decimal BrutPrim { get; set; }
        [DataMember] public decimal BrutPrimTL { get; set; }
        [DataMember] public string DovizTipi { get; set; }
        [DataMember] public decimal GiderVergisi { get; set; }
        [DataMember] public decimal GiderVergisiTL { get; set; }
        [DataMember] public DateTime GirisTarihi { get; set; }
        [DataMember] public decimal GuvenceHesapPayi { get; set; }
        [DataMember] public decimal GuvenceHesapPayiTL { get; set; }
        [DataMember] public int KayitTipi { get; set; }
        [DataMember] public decimal Komisyon { get; set; }
        [DataMember] public decimal KomisyonTL { get; set; }
        [DataMember] public string Kullanici { get; set; }
        [DataMember] public decimal Kur { get; set; }
        [DataMember] public string MotorNo { get; set; }
        [DataMember] public decimal NetPrim { get; set; }
        [DataMember] public decimal NetPrimTL { get; set; }
        [DataMember] public string Plaka { get; set; }
        [DataMember] public string PoliceNo { get; set; }
        [DataMember] public string SanalPos { get; set; }
        [DataMember] public string SasiNo { get; set; }
        [DataMember] public string SigortaEttirenAdi { get; set; }
        [DataMember] public string SigortaEttirenSoyadi { get; set; }
        [DataMember] public string SigortaEttirenTcKimlikNo { get; set; }
        [DataMember] public string SigortaEttirenVergiNo { get; set; }
        [DataMember] public string SigortaliAdi { get; set; }
        [DataMember] public string SigortaliAdres { get; set; }
        [DataMember] public DateTime SigortaliDogumTarihi { get; set; }
        [DataMember] public string SigortaliEposta { get; set; }
        [DataMember] public string SigortaliIlAdi { get; set; }
        [DataMember] public string SigortaliSoyadi { get; set; }
        [DataMember] public string SigortaliTcKimlikNo { get; set; }
        [DataMember] public string SigortaliVergiNo { get; set; }
        [DataMember] public List<Taksit> Taksitler { get; set; }
        [DataMember] public DateTime TanzimTarihi { get; set; }
        [DataMember] public string TecditNo { get; set; }
        [DataMember] public string TescilSeriKod { get; set; }
        [DataMember] public string TescilSeriNo { get; set; }
        [DataMember] public decimal TrafikGelistirmeFonu { get; set; }
        [DataMember] public decimal TrafikGelistirmeFonuTL { get; set; }
        [DataMember] public DateTime TrafikTescilTarihi { get; set; }
        [DataMember] public string UrunKodu { get; set; }
        [DataMember] public decimal YSV { get; set; }
        [DataMember] public decimal YSVTL { get; set; }
        [DataMember] public string ZeyilNo { get; set; }
        [DataMember] public string ZeyilTipi { get; set; }
    }

    [DataContract(Namespace = "http://tempuri.org/")]
    public class PoliceTransferiSonucu
    {
        [DataMember] public List<Police> Policeler { get; set; }
    }

    [ServiceContract(Namespace = "http://tempuri.org/", ConfigurationName = "ServiceAnkara.TransferlerSoap")]
    public interface TransferlerSoap
    {
        [OperationContract]
        PoliceTransferiSonucu PoliceTransferi(string kullanici, string sifre, DateTime baslangic, DateTime bitis);
    }

    public class TransferlerSoapClient : ClientBase<TransferlerSoap>, TransferlerSoap
    {
        public TransferlerSoapClient()
        {
        }

        public PoliceTransferiSonucu PoliceTransferi(string kullanici, string sifre, DateTime baslangic, DateTime bitis)
        {
            return Channel.PoliceTransferi(kullanici, sifre, baslangic, bitis);
        }
    }
}
