// The pool service's client proxy ("ServicePolice", the agency's PoliceService): its data contracts, its service
// contract, and PoliceServiceClient with the event-based async operations that the transfer classes call.
// Collections are List<T>. Only the members that the classes use stand here.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading;

namespace TransferLibrary.ServicePolice
{
    [DataContract(Name = "PoliceSurrogate", Namespace = "http://schemas.datacontract.org/2004/07/PoliceService")]
    public partial class PoliceSurrogate
    {
        [DataMember] public bool Acente { get; set; }
        [DataMember] public string AcenteNo { get; set; }
        [DataMember] public string Ada { get; set; }
        [DataMember] public string AracKodu { get; set; }
        [DataMember] public string AracKullanimTarzi { get; set; }
        [DataMember] public string AracMarkasi { get; set; }
        [DataMember] public string AracMarkaTipi { get; set; }
        [DataMember] public string AracModelYili { get; set; }
        [DataMember] public string AracMotorNo { get; set; }
        [DataMember] public string AracSasiNo { get; set; }
        [DataMember] public string AracTrafikCikis { get; set; }
        [DataMember] public string AracYolcuSayisi { get; set; }
        [DataMember] public int Ay { get; set; }
        [DataMember] public DateTime BaslangicTarihi { get; set; }
        [DataMember] public DateTime BitisTarihi { get; set; }
        [DataMember] public string Brans { get; set; }
        [DataMember] public string BransAdi { get; set; }
        [DataMember] public int BransNo { get; set; }
        [DataMember] public decimal BrutPrim { get; set; }
        [DataMember] public decimal BrutPrimTL { get; set; }
        [DataMember] public string DaskPoliceNo { get; set; }
        [DataMember] public bool DisAcente { get; set; }
        [DataMember] public decimal DKomisyon { get; set; }
        [DataMember] public string Dokuman { get; set; }
        [DataMember] public string DovizTipi { get; set; }
        [DataMember] public decimal GiderVergisi { get; set; }
        [DataMember] public decimal GiderVergisiTL { get; set; }
        [DataMember] public bool GuncelPDFVar { get; set; }
        [DataMember] public decimal GuvenceHesapPayi { get; set; }
        [DataMember] public decimal GuvenceHesapPayiTL { get; set; }
        [DataMember] public string Hata { get; set; }
        [DataMember] public bool Hatali { get; set; }
        [DataMember] public string HataMesaj { get; set; }
        [DataMember] public bool HavuzGeldi { get; set; }
        [DataMember] public string InsaaYili { get; set; }
        [DataMember] public bool isAktif { get; set; }
        [DataMember] public bool isKayitDurumu { get; set; }
        [DataMember] public bool isKayitliDegil { get; set; }
        [DataMember] public bool isNew { get; set; }
        [DataMember] public bool isPolice { get; set; }
        [DataMember] public bool isSirket { get; set; }
        [DataMember] public bool isSPolice { get; set; }
        [DataMember] public bool isTamamlandi { get; set; }
        [DataMember] public bool isTC { get; set; }
        [DataMember] public int IstenisId { get; set; }
        [DataMember] public bool Kaydedildi { get; set; }
        [DataMember] public DateTime KayitTarihi { get; set; }
        [DataMember] public int KayitTipi { get; set; }
        [DataMember] public string KKullanimSekli { get; set; }
        [DataMember] public decimal Komisyon { get; set; }
        [DataMember] public decimal KomisyonTL { get; set; }
        [DataMember] public float Kur { get; set; }
        [DataMember] public int LogDurum { get; set; }
        [DataMember] public string MarkaKodu { get; set; }
        [DataMember] public string Meslegi { get; set; }
        [DataMember] public int MusID { get; set; }
        [DataMember] public decimal NetPrim { get; set; }
        [DataMember] public decimal NetPrimTL { get; set; }
        [DataMember] public int Onay { get; set; }
        [DataMember] public string OncekiAcenteKodu { get; set; }
        [DataMember] public string OncekiPoliceNo { get; set; }
        [DataMember] public string OncekiSirketKodu { get; set; }
        [DataMember] public string OncekiYenilemeNo { get; set; }
        [DataMember] public string Pafta { get; set; }
        [DataMember] public string Parsel { get; set; }
        [DataMember] public string PasaportNo { get; set; }
        [DataMember] public int PdfTransfer { get; set; }
        [DataMember] public string Plaka { get; set; }
        [DataMember] public string PoliceNo { get; set; }
        [DataMember] public string PoliceReferans { get; set; }
        [DataMember] public int PolId { get; set; }
        [DataMember] public string PolNo { get; set; }
        [DataMember] public string RencPoliceNo { get; set; }
        [DataMember] public int Result { get; set; }
        [DataMember] public string RizikoAdres { get; set; }
        [DataMember] public string RizikoIl { get; set; }
        [DataMember] public string RizikoIlce { get; set; }
        [DataMember] public string RizikoIlceKodu { get; set; }
        [DataMember] public string RizikoIlKodu { get; set; }
        [DataMember] public bool SanalPos { get; set; }
        [DataMember] public string SayfaNo { get; set; }
        [DataMember] public int SEKimlikTipi { get; set; }
        [DataMember] public string SigortaEttirenAdi { get; set; }
        [DataMember] public string SigortaEttirenAdresi { get; set; }
        [DataMember] public string SigortaEttirenAdresNo { get; set; }
        [DataMember] public string SigortaEttirenIlAdi { get; set; }
        [DataMember] public string SigortaEttirenIlceAdi { get; set; }
        [DataMember] public string SigortaEttirenIlceKodu { get; set; }
        [DataMember] public string SigortaEttirenIlKodu { get; set; }
        [DataMember] public bool SigortaEttirenisTC { get; set; }
        [DataMember] public string SigortaEttirenSoyadi { get; set; }
        [DataMember] public string SigortaEttirenTCVergi { get; set; }
        [DataMember] public string SigortaEttirenTelefon { get; set; }
        [DataMember] public string SigortaEttirenUnvan { get; set; }
        [DataMember] public string SigortaliAdi { get; set; }
        [DataMember] public string SigortaliAdres { get; set; }
        [DataMember] public string SigortaliDogumTarihi { get; set; }
        [DataMember] public string SigortaliEPosta { get; set; }
        [DataMember] public string SigortaliIlAdi { get; set; }
        [DataMember] public string SigortaliIlceAdi { get; set; }
        [DataMember] public string SigortaliIlceKodu { get; set; }
        [DataMember] public string SigortaliIlKodu { get; set; }
        [DataMember] public List<PoliceSigortaliSurregate> Sigortalilar { get; set; }
        [DataMember] public string SigortaliSoyadi { get; set; }
        [DataMember] public string SigortaliTelefon { get; set; }
        [DataMember] public string SigortaliUnvan { get; set; }
        [DataMember] public string SirketAdi { get; set; }
        [DataMember] public int SirketID { get; set; }
        [DataMember] public string SirketKodu { get; set; }
        [DataMember] public string SirketKullanici { get; set; }
        [DataMember] public int SKimlikTipi { get; set; }
        [DataMember] public int TahsilatSekli { get; set; }
        [DataMember] public List<TaksitlerSurregate> Taksit { get; set; }
        [DataMember] public DateTime TanzimTarihi { get; set; }
        [DataMember] public string TCVergiNo { get; set; }
        [DataMember] public string TescilBelge { get; set; }
        [DataMember] public string tescilKod { get; set; }
        [DataMember] public string tescilNo { get; set; }
        [DataMember] public string TipKodu { get; set; }
        [DataMember] public string ToplatKat { get; set; }
        [DataMember] public decimal TrafikGelistirmeFonu { get; set; }
        [DataMember] public decimal TrafikGelistirmeFonuTL { get; set; }
        [DataMember] public string TrafikTescilTarihi { get; set; }
        [DataMember] public string tUrun { get; set; }
        [DataMember] public string UrunAdi { get; set; }
        [DataMember] public string UrunKodu { get; set; }
        [DataMember] public string YapiTarzi { get; set; }
        [DataMember] public string YenilemeNo { get; set; }
        [DataMember] public bool YenilemeTlBilgisi { get; set; }
        [DataMember] public int Yil { get; set; }
        [DataMember] public decimal YSV { get; set; }
        [DataMember] public decimal YSVTL { get; set; }
        [DataMember] public int YuzOlcumu { get; set; }
        [DataMember] public string ZeyilAdi { get; set; }
        [DataMember] public string ZeyilKodu { get; set; }
        [DataMember] public string ZeyilNo { get; set; }
        [DataMember] public string ZeyilStatu { get; set; }
    }

    [DataContract(Name = "TaksitlerSurregate", Namespace = "http://schemas.datacontract.org/2004/07/PoliceService")]
    public partial class TaksitlerSurregate
    {
        [DataMember] public decimal AlinanTutar { get; set; }
        [DataMember] public bool isPolice { get; set; }
        [DataMember] public bool isSirket { get; set; }
        [DataMember] public string KKAdi { get; set; }
        [DataMember] public string KKNo { get; set; }
        [DataMember] public string KKSK { get; set; }
        [DataMember] public decimal OdenenTutar { get; set; }
        [DataMember] public bool SanalPos { get; set; }
        [DataMember] public int TaksitNo { get; set; }
        [DataMember] public DateTime Tarih { get; set; }
        [DataMember] public decimal Tutar { get; set; }
        [DataMember] public decimal TutarTL { get; set; }
    }

    [DataContract(Name = "PoliceSigortaliSurregate", Namespace = "http://schemas.datacontract.org/2004/07/PoliceService")]
    public partial class PoliceSigortaliSurregate
    {
        [DataMember] public string Adi { get; set; }
        [DataMember] public string Adres { get; set; }
        [DataMember] public decimal BrutPrim { get; set; }
        [DataMember] public DateTime DogumTarihi { get; set; }
        [DataMember] public string KimlikNo { get; set; }
        [DataMember] public int KimlikTipi { get; set; }
        [DataMember] public decimal Komisyon { get; set; }
        [DataMember] public decimal NetPrim { get; set; }
        [DataMember] public string Soyadi { get; set; }
        [DataMember] public string Unvani { get; set; }
    }

    [DataContract(Name = "PoliceLogSurregate", Namespace = "http://schemas.datacontract.org/2004/07/PoliceService")]
    public partial class PoliceLogSurregate
    {
        [DataMember] public string FormAdi { get; set; }
        [DataMember] public DateTime IslemTarihi { get; set; }
        [DataMember] public string LogAciklama { get; set; }
        [DataMember] public PoliceLogIslemTipi LogIslemTipiNo { get; set; }
        [DataMember] public string LogTanim { get; set; }
        [DataMember] public int PerID { get; set; }
        [DataMember] public string TabloAdi { get; set; }
    }

    [DataContract(Name = "PoliceEklerSurregate", Namespace = "http://schemas.datacontract.org/2004/07/PoliceService")]
    public partial class PoliceEklerSurregate
    {
        [DataMember] public string Aciklama { get; set; }
        [DataMember] public byte[] Dosya { get; set; }
        [DataMember] public string DosyaAdi { get; set; }
        [DataMember] public string DosyaUzanti { get; set; }
        [DataMember] public int MusID { get; set; }
        [DataMember] public int PoliceID { get; set; }
        [DataMember] public string PoliceNo { get; set; }
        [DataMember] public string SirketKodu { get; set; }
        [DataMember] public string TescilKod { get; set; }
        [DataMember] public string TescilNo { get; set; }
        [DataMember] public string YenilemeNo { get; set; }
        [DataMember] public string ZeyilNo { get; set; }
    }

    [DataContract(Name = "HasarSurregate", Namespace = "http://schemas.datacontract.org/2004/07/PoliceService")]
    public partial class HasarSurregate
    {
        [DataMember] public string Brans { get; set; }
        [DataMember] public int BransNo { get; set; }
        [DataMember] public string DosyaNo { get; set; }
        [DataMember] public int Durum { get; set; }
        [DataMember] public string DurumAdi { get; set; }
        [DataMember] public string EksperAdi { get; set; }
        [DataMember] public int HasarNedeni { get; set; }
        [DataMember] public DateTime HasarTarihi { get; set; }
        [DataMember] public DateTime IhbarTarihi { get; set; }
        [DataMember] public string MagdurAdi { get; set; }
        [DataMember] public string MagdurPlaka { get; set; }
        [DataMember] public decimal MuallakTutar { get; set; }
        [DataMember] public DateTime OdemeTarihi { get; set; }
        [DataMember] public decimal OdenenTutar { get; set; }
        [DataMember] public string PoliceNo { get; set; }
        [DataMember] public string SigortaliAdi { get; set; }
        [DataMember] public string SirketAdi { get; set; }
        [DataMember] public int SirketID { get; set; }
        [DataMember] public string SirketKodu { get; set; }
        [DataMember] public string TamirhaneAdi { get; set; }
    }

    [DataContract(Name = "TahsilatHavuzuSurregate", Namespace = "http://schemas.datacontract.org/2004/07/PoliceService")]
    public partial class TahsilatHavuzuSurregate
    {
        [DataMember] public int AcenteID { get; set; }
        [DataMember] public string AcenteNo { get; set; }
        [DataMember] public int BransNo { get; set; }
        [DataMember] public decimal BrutPrim { get; set; }
        [DataMember] public int CariID { get; set; }
        [DataMember] public bool isAktif { get; set; }
        [DataMember] public string IslemNo { get; set; }
        [DataMember] public DateTime IslemTarihi { get; set; }
        [DataMember] public int IslemTipi { get; set; }
        [DataMember] public string KartGV { get; set; }
        [DataMember] public string KartNo { get; set; }
        [DataMember] public string KartSahibi { get; set; }
        [DataMember] public string KartSK { get; set; }
        [DataMember] public int MusID { get; set; }
        [DataMember] public int PerID { get; set; }
        [DataMember] public int PoliceID { get; set; }
        [DataMember] public string PoliceNo { get; set; }
        [DataMember] public bool SanalPos { get; set; }
        [DataMember] public string SirketAdi { get; set; }
        [DataMember] public int SirketID { get; set; }
        [DataMember] public string SirketKodu { get; set; }
        [DataMember] public DateTime TanzimTarihi { get; set; }
        [DataMember] public decimal Tutar { get; set; }
        [DataMember] public string UrunKodu { get; set; }
        [DataMember] public DateTime VadeTarihi { get; set; }
        [DataMember] public string YenilemeNo { get; set; }
        [DataMember] public string ZeyilNo { get; set; }
    }

    [DataContract(Name = "PoliceSirketlerSurragate", Namespace = "http://schemas.datacontract.org/2004/07/PoliceService")]
    public partial class PoliceSirketlerSurragate
    {
        [DataMember] public string Kullanici { get; set; }
        [DataMember] public string Sifre { get; set; }
    }

    [DataContract(Name = "TransferAyarSurregate", Namespace = "http://schemas.datacontract.org/2004/07/PoliceService")]
    public partial class TransferAyarSurregate
    {
        [DataMember] public string EPosta { get; set; }
        [DataMember] public string EPostaHost { get; set; }
        [DataMember] public string EPostaSifre { get; set; }
        [DataMember] public bool isSSL { get; set; }
    }

    [DataContract(Name = "HavuzKontrol", Namespace = "http://schemas.datacontract.org/2004/07/PoliceService")]
    public partial class HavuzKontrol
    {
        [DataMember] public int Ay { get; set; }
        [DataMember] public string DovizTipi { get; set; }
        [DataMember] public bool Iptal { get; set; }
        [DataMember] public bool isAktif { get; set; }
        [DataMember] public string KaynakKod { get; set; }
        [DataMember] public string KaynakZeyliNo { get; set; }
        [DataMember] public string LPoliceNo { get; set; }
        [DataMember] public string Police { get; set; }
        [DataMember] public string PoliceDet { get; set; }
        [DataMember] public string PoliceNo { get; set; }
        [DataMember] public string policeNo { get; set; }
        [DataMember] public int sGrNo { get; set; }
        [DataMember] public string SirketAdi { get; set; }
        [DataMember] public int SirketID { get; set; }
        [DataMember] public string SirketKodu { get; set; }
        [DataMember] public DateTime TanzimTarihi { get; set; }
        [DataMember] public DateTime Tarih { get; set; }
        [DataMember] public string TCVergiNo { get; set; }
        [DataMember] public string UrunKodu { get; set; }
        [DataMember] public string YenilemeNo { get; set; }
        [DataMember] public string yenilemeNo { get; set; }
        [DataMember] public string ZeyilNo { get; set; }
        [DataMember] public string zeyilNo { get; set; }
        [DataMember] public string ZeylNo { get; set; }
    }
    [DataContract(Name = "PoliceLogIslemTipi", Namespace = "http://schemas.datacontract.org/2004/07/PoliceService")]
    public enum PoliceLogIslemTipi
    {
        [EnumMember] Transfer
    }

    [DataContract(Name = "KimlikTipi", Namespace = "http://schemas.datacontract.org/2004/07/PoliceService")]
    public enum KimlikTipi
    {
        [EnumMember] TcKimlik = 0,
        [EnumMember] VergiNo = 1,
        [EnumMember] YabanciKimlik = 2,
        TC = TcKimlik
    }

    [ServiceContract(Namespace = "http://tempuri.org/", ConfigurationName = "ServicePolice.IPoliceService")]
    public interface IPoliceService
    {
        [OperationContract]
        List<PoliceSurrogate> HavuzEkleSP(string kullanici, string sifre, List<PoliceSurrogate> policeler);

        [OperationContract]
        void PoliceLogEkle(string kullanici, string sifre, PoliceLogSurregate log);

        [OperationContract]
        List<HasarSurregate> HasarEkle(string kullanici, string sifre, List<HasarSurregate> hasarlar);

        [OperationContract]
        List<TahsilatHavuzuSurregate> TahsilatHavuzuKaydet(string kullanici, string sifre, List<TahsilatHavuzuSurregate> tahsilatlar, bool tahsilatEsitle);
    }

    public class HavuzEkleSPCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public HavuzEkleSPCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public List<PoliceSurrogate> Result
        {
            get { RaiseExceptionIfNecessary(); return (List<PoliceSurrogate>)results[0]; }
        }
    }

    public class HasarEkleCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public HasarEkleCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public List<HasarSurregate> Result
        {
            get { RaiseExceptionIfNecessary(); return (List<HasarSurregate>)results[0]; }
        }
    }

    public class TahsilatHavuzuKaydetCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        public TahsilatHavuzuKaydetCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public List<TahsilatHavuzuSurregate> Result
        {
            get { RaiseExceptionIfNecessary(); return (List<TahsilatHavuzuSurregate>)results[0]; }
        }
    }

    public partial class PoliceServiceClient : ClientBase<IPoliceService>, IPoliceService
    {
        private static readonly object kilit = new object();
        private static int bekleyen;

        public PoliceServiceClient(string endpointConfigurationName, EndpointAddress remoteAddress) : base(endpointConfigurationName, remoteAddress)
        {
        }

        public event EventHandler<HavuzEkleSPCompletedEventArgs> HavuzEkleSPCompleted;
        public event EventHandler<AsyncCompletedEventArgs> PoliceLogEkleCompleted;
        public event EventHandler<HasarEkleCompletedEventArgs> HasarEkleCompleted;
        public event EventHandler<TahsilatHavuzuKaydetCompletedEventArgs> TahsilatHavuzuKaydetCompleted;

        public List<PoliceSurrogate> HavuzEkleSP(string kullanici, string sifre, List<PoliceSurrogate> policeler)
        {
            return Channel.HavuzEkleSP(kullanici, sifre, policeler);
        }

        public void PoliceLogEkle(string kullanici, string sifre, PoliceLogSurregate log)
        {
            Channel.PoliceLogEkle(kullanici, sifre, log);
        }

        public List<HasarSurregate> HasarEkle(string kullanici, string sifre, List<HasarSurregate> hasarlar)
        {
            return Channel.HasarEkle(kullanici, sifre, hasarlar);
        }

        public List<TahsilatHavuzuSurregate> TahsilatHavuzuKaydet(string kullanici, string sifre, List<TahsilatHavuzuSurregate> tahsilatlar, bool tahsilatEsitle)
        {
            return Channel.TahsilatHavuzuKaydet(kullanici, sifre, tahsilatlar, tahsilatEsitle);
        }

        public void HavuzEkleSPAsync(string kullanici, string sifre, List<PoliceSurrogate> policeler)
        {
            Calistir(() => HavuzEkleSP(kullanici, sifre, policeler),
                (sonuc, hata) => HavuzEkleSPCompleted?.Invoke(this, new HavuzEkleSPCompletedEventArgs(new[] { sonuc }, hata, false, null)));
        }

        public void PoliceLogEkleAsync(string kullanici, string sifre, PoliceLogSurregate log)
        {
            Calistir(() => { PoliceLogEkle(kullanici, sifre, log); return null; },
                (sonuc, hata) => PoliceLogEkleCompleted?.Invoke(this, new AsyncCompletedEventArgs(hata, false, null)));
        }

        public void HasarEkleAsync(string kullanici, string sifre, List<HasarSurregate> hasarlar)
        {
            Calistir(() => HasarEkle(kullanici, sifre, hasarlar),
                (sonuc, hata) => HasarEkleCompleted?.Invoke(this, new HasarEkleCompletedEventArgs(new[] { sonuc }, hata, false, null)));
        }

        public void TahsilatHavuzuKaydetAsync(string kullanici, string sifre, List<TahsilatHavuzuSurregate> tahsilatlar, bool tahsilatEsitle)
        {
            Calistir(() => TahsilatHavuzuKaydet(kullanici, sifre, tahsilatlar, tahsilatEsitle),
                (sonuc, hata) => TahsilatHavuzuKaydetCompleted?.Invoke(this, new TahsilatHavuzuKaydetCompletedEventArgs(new[] { sonuc }, hata, false, null)));
        }

        // Runs the call on the thread pool and raises its Completed event there, as a proxy without a
        // synchronization context does; a call that its Completed handler starts is counted before this one ends.
        private void Calistir(Func<object> islem, Action<object, Exception> bitti)
        {
            lock (kilit)
                bekleyen++;
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    object sonuc = null;
                    Exception hata = null;
                    try { sonuc = islem(); }
                    catch (Exception e) { hata = e; }
                    bitti(sonuc, hata);
                }
                finally
                {
                    lock (kilit)
                    {
                        bekleyen--;
                        Monitor.PulseAll(kilit);
                    }
                }
            });
        }

        // Waits until every call started through any client has ended; false when the time ran out first.
        public static bool TumCagrilariBekle(TimeSpan sure)
        {
            DateTime son = DateTime.Now + sure;
            lock (kilit)
            {
                while (bekleyen > 0)
                {
                    TimeSpan kalan = son - DateTime.Now;
                    if (kalan <= TimeSpan.Zero || !Monitor.Wait(kilit, kalan))
                        return bekleyen == 0;
                }
                return true;
            }
        }
    }
}
