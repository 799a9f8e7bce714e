/*
 * Declares PoliceBaslik, a mutable record type made only of integer slots. Each slot is a private
 * int field, and each field is read and written through exactly one public property with a plain
 * getter and setter. The setters have no checks, conversions or side effects, and no property
 * reads any other field, so every value is stored and returned exactly as given. A new instance
 * starts with every slot at 0, and callers fill in whichever properties they need in any order.
 */
namespace TransferLibrary
{
    /// <summary>
    /// The class is not sealed but declares no virtual members, so a subclass can add members but
    /// cannot change how any of these properties behave. Being a reference type, every variable
    /// holding the same instance sees the same values, and a write through one is visible through
    /// all. There is no locking, so threads sharing an instance must coordinate their own reads and
    /// writes.
    /// </summary>
    public class PoliceBaslik
    {
        /// <summary>
        /// Backing store: 108 int fields, each owned by exactly one property below and touched
        /// nowhere else in the class. Each accepts the full int range, from -2,147,483,648 to
        /// 2,147,483,647, including negatives and zero.
        /// </summary>
        private int _policeNo;
        private int _zeyilNo;
        private int _zeyilKodu;
        private int _zeyilAdi;
        private int _yenilemeNo;
        private int _saglikNo;
        private int _sigortaliAdi;
        private int _sigortaliSoyadi;
        private int _sigortaliUnvan;
        private int _tcKimlikNo;
        private int _vergiNo;
        private int _brans;
        private int _urunKodu;
        private int _urunAdi;
        private int _tanzimTarihi;
        private int _baslangicTarihi;
        private int _bitisTarihi;
        private int _plaka;
        private int _netPrim;
        private int _brutPrim;
        private int _komisyon;
        private int _netPrimTL;
        private int _brutPrimTL;
        private int _komisyonTL;
        private int _dKomisyon;
        private int _sirketKodu;
        private int _sirketAdi;
        private int _acenteNo;
        private int _bransNo;
        private int _tescilKod;
        private int _tescilNo;
        private int _isTC;
        private int _sanalPos;
        private int _aracMarkasi;
        private int _aracMarkaTipi;
        private int _aracKodu;
        private int _markaKodu;
        private int _tipKodu;
        private int _aracModelYili;
        private int _trafikTescilTarihi;
        private int _sigortaliIlAdi;
        private int _sigortaliDogumTarihi;
        private int _sigortaliEPosta;
        private int _aracMotorNo;
        private int _aracSasiNo;
        private int _giderVergisi;
        private int _ysv;
        private int _trafikGelistirmeFonu;
        private int _guvenceHesapPayi;
        private int _giderVergisiTL;
        private int _ysvTL;
        private int _trafikGelistirmeFonuTL;
        private int _guvenceHesapPayiTL;
        private int _dovizTipi;
        private int _kur;
        private int _sigortaliAdres;
        private int _sigortaEttirenAdi;
        private int _sigortaEttirenSoyadi;
        private int _sigortaEttirenUnvan;
        private int _sigortaEttirenTCKimlikNo;
        private int _sigortaEttirenVergiNo;
        private int _sigortaEttirenEPosta;
        private int _sirketKullanici;
        private int _aracTrafikCikis;
        private int _aracKullanimTarzi;
        private int _sigortaEttirenAdresNo;
        private int _sigortaEttirenAdresi;
        private int _sigortaliIlceAdi;
        private int _sigortaEttirenIlAdi;
        private int _sigortaEttirenIlceAdi;
        private int _sigortaEttirenIlKodu;
        private int _sigortaEttirenIlceKodu;
        private int _tahsilatSekli;
        private int _sigortaEttirenIsTC;
        private int _daskPoliceNo;
        private int _sigortaliIlKodu;
        private int _sigortaliIlceKodu;
        private int _rizikoAdres;
        private int _rizikoIlKodu;
        private int _rizikoIlceKodu;
        private int _rizikoIl;
        private int _rizikoIlce;
        private int _aracYolcuSayisi;
        private int _aciklama;
        private int _hesapKodu;
        private int _acenteAdi;
        private int _acenteHesap;
        private int _temsilci;
        private int _telefon;
        private int _cep;
        private int _grupAdi;
        private int _isAktif;
        private int _yabanciKimlikNo;
        private int _taksitTarihi;
        private int _taksitTutari;
        private int _taksitTutariTL;
        private int _dogumTarihi;
        private int _dainMurtehin;
        private int _oncekiSirketKodu;
        private int _oncekiAcenteKodu;
        private int _oncekiPoliceNo;
        private int _oncekiYenilemeNo;
        private int _tescilBelge;
        private int _cadde;
        private int _sokak;
        private int _bina;
        private int _semt;
        private int _sablon;

        /// <summary>
        /// The empty body leaves every field at the int default of 0. A property that was never
        /// assigned therefore reads 0, exactly like one explicitly set to 0. For example, a fresh
        /// instance returns 0 from PoliceNo, and so does an instance after PoliceNo = 0. The class
        /// itself gives no way to tell the two cases apart.
        /// </summary>
        public PoliceBaslik() { }

        /// <summary>
        /// Each property below follows the same pattern: the getter returns its field unchanged and
        /// the setter overwrites it. A second assignment replaces the first with no record of the
        /// old value, so setting PoliceNo to 5 and then to 7 leaves 7.
        /// </summary>
        public int PoliceNo
        {
            get { return _policeNo; }

            set { _policeNo = value; }
        }

        /// <summary>
        /// ZeyilNo, ZeyilKodu and ZeyilAdi are three separate fields. Assigning one never updates
        /// the others, so keeping them consistent is up to the caller.
        /// </summary>
        public int ZeyilNo
        {
            get { return _zeyilNo; }

            set { _zeyilNo = value; }
        }

        public int ZeyilKodu
        {
            get { return _zeyilKodu; }

            set { _zeyilKodu = value; }
        }

        public int ZeyilAdi
        {
            get { return _zeyilAdi; }

            set { _zeyilAdi = value; }
        }

        /// <summary>
        /// YenilemeNo is independent of OncekiYenilemeNo further down. Setting one leaves the other
        /// at its previous value.
        /// </summary>
        public int YenilemeNo
        {
            get { return _yenilemeNo; }

            set { _yenilemeNo = value; }
        }

        public int SaglikNo
        {
            get { return _saglikNo; }

            set { _saglikNo = value; }
        }

        public int SigortaliAdi
        {
            get { return _sigortaliAdi; }

            set { _sigortaliAdi = value; }
        }

        public int SigortaliSoyadi
        {
            get { return _sigortaliSoyadi; }

            set { _sigortaliSoyadi = value; }
        }

        public int SigortaliUnvan
        {
            get { return _sigortaliUnvan; }

            set { _sigortaliUnvan = value; }
        }

        public int TCKimlikNo
        {
            get { return _tcKimlikNo; }

            set { _tcKimlikNo = value; }
        }

        public int VergiNo
        {
            get { return _vergiNo; }

            set { _vergiNo = value; }
        }

        public int Brans
        {
            get { return _brans; }

            set { _brans = value; }
        }

        public int UrunKodu
        {
            get { return _urunKodu; }

            set { _urunKodu = value; }
        }

        public int UrunAdi
        {
            get { return _urunAdi; }

            set { _urunAdi = value; }
        }

        /// <summary>
        /// TanzimTarihi, BaslangicTarihi and BitisTarihi are plain ints with no ordering rule
        /// between them. Storing a BitisTarihi smaller than BaslangicTarihi is accepted as is.
        /// </summary>
        public int TanzimTarihi
        {
            get { return _tanzimTarihi; }

            set { _tanzimTarihi = value; }
        }

        public int BaslangicTarihi
        {
            get { return _baslangicTarihi; }

            set { _baslangicTarihi = value; }
        }

        public int BitisTarihi
        {
            get { return _bitisTarihi; }

            set { _bitisTarihi = value; }
        }

        public int Plaka
        {
            get { return _plaka; }

            set { _plaka = value; }
        }

        /// <summary>
        /// NetPrim and NetPrimTL, BrutPrim and BrutPrimTL, and Komisyon and KomisyonTL are stored
        /// independently. Nothing here multiplies by Kur or derives one from the other. With
        /// NetPrim = 100 and Kur = 30 on a fresh instance, NetPrimTL still reads 0 until it is
        /// assigned.
        /// </summary>
        public int NetPrim
        {
            get { return _netPrim; }

            set { _netPrim = value; }
        }

        public int BrutPrim
        {
            get { return _brutPrim; }

            set { _brutPrim = value; }
        }

        public int Komisyon
        {
            get { return _komisyon; }

            set { _komisyon = value; }
        }

        public int NetPrimTL
        {
            get { return _netPrimTL; }

            set { _netPrimTL = value; }
        }

        public int BrutPrimTL
        {
            get { return _brutPrimTL; }

            set { _brutPrimTL = value; }
        }

        public int KomisyonTL
        {
            get { return _komisyonTL; }

            set { _komisyonTL = value; }
        }

        /// <summary>
        /// DKomisyon has its own field and is not tied to Komisyon or KomisyonTL.
        /// </summary>
        public int DKomisyon
        {
            get { return _dKomisyon; }

            set { _dKomisyon = value; }
        }

        public int SirketKodu
        {
            get { return _sirketKodu; }

            set { _sirketKodu = value; }
        }

        public int SirketAdi
        {
            get { return _sirketAdi; }

            set { _sirketAdi = value; }
        }

        public int AcenteNo
        {
            get { return _acenteNo; }

            set { _acenteNo = value; }
        }

        public int BransNo
        {
            get { return _bransNo; }

            set { _bransNo = value; }
        }

        /// <summary>
        /// This property and tescilNo start with a lowercase letter. C# names are case-sensitive,
        /// so code must write tescilKod exactly; TescilKod does not exist on this class.
        /// </summary>
        public int tescilKod
        {
            get { return _tescilKod; }

            set { _tescilKod = value; }
        }

        public int tescilNo
        {
            get { return _tescilNo; }

            set { _tescilNo = value; }
        }

        /// <summary>
        /// isTC is lowercase like tescilKod. It is distinct from SigortaEttirenisTC below, and each
        /// keeps its own value.
        /// </summary>
        public int isTC
        {
            get { return _isTC; }

            set { _isTC = value; }
        }

        public int SanalPos
        {
            get { return _sanalPos; }

            set { _sanalPos = value; }
        }

        public int AracMarkasi
        {
            get { return _aracMarkasi; }

            set { _aracMarkasi = value; }
        }

        public int AracMarkaTipi
        {
            get { return _aracMarkaTipi; }

            set { _aracMarkaTipi = value; }
        }

        /// <summary>
        /// AracKodu, MarkaKodu and TipKodu are three separate slots, and AracMarkasi and
        /// AracMarkaTipi are two more. No property combines or checks them against each other.
        /// </summary>
        public int AracKodu
        {
            get { return _aracKodu; }

            set { _aracKodu = value; }
        }

        public int MarkaKodu
        {
            get { return _markaKodu; }

            set { _markaKodu = value; }
        }

        public int TipKodu
        {
            get { return _tipKodu; }

            set { _tipKodu = value; }
        }

        public int AracModelYili
        {
            get { return _aracModelYili; }

            set { _aracModelYili = value; }
        }

        public int TrafikTescilTarihi
        {
            get { return _trafikTescilTarihi; }

            set { _trafikTescilTarihi = value; }
        }

        public int SigortaliIlAdi
        {
            get { return _sigortaliIlAdi; }

            set { _sigortaliIlAdi = value; }
        }

        public int SigortaliDogumTarihi
        {
            get { return _sigortaliDogumTarihi; }

            set { _sigortaliDogumTarihi = value; }
        }

        public int SigortaliEPosta
        {
            get { return _sigortaliEPosta; }

            set { _sigortaliEPosta = value; }
        }

        public int AracMotorNo
        {
            get { return _aracMotorNo; }

            set { _aracMotorNo = value; }
        }

        public int AracSasiNo
        {
            get { return _aracSasiNo; }

            set { _aracSasiNo = value; }
        }

        /// <summary>
        /// GiderVergisi, YSV, TrafikGelistirmeFonu and GuvenceHesapPayi each have a TL counterpart
        /// below that is a separate field. As with the premium pairs, no value is computed from
        /// another. The YSV and YSVTL properties use uppercase names while their fields are _ysv
        /// and _ysvTL.
        /// </summary>
        public int GiderVergisi
        {
            get { return _giderVergisi; }

            set { _giderVergisi = value; }
        }

        public int YSV
        {
            get { return _ysv; }

            set { _ysv = value; }
        }

        public int TrafikGelistirmeFonu
        {
            get { return _trafikGelistirmeFonu; }

            set { _trafikGelistirmeFonu = value; }
        }

        public int GuvenceHesapPayi
        {
            get { return _guvenceHesapPayi; }

            set { _guvenceHesapPayi = value; }
        }

        public int GiderVergisiTL
        {
            get { return _giderVergisiTL; }

            set { _giderVergisiTL = value; }
        }

        public int YSVTL
        {
            get { return _ysvTL; }

            set { _ysvTL = value; }
        }

        public int TrafikGelistirmeFonuTL
        {
            get { return _trafikGelistirmeFonuTL; }

            set { _trafikGelistirmeFonuTL = value; }
        }

        public int GuvenceHesapPayiTL
        {
            get { return _guvenceHesapPayiTL; }

            set { _guvenceHesapPayiTL = value; }
        }

        /// <summary>
        /// DovizTipi and Kur are stored side by side, but neither setter looks at the other.
        /// </summary>
        public int DovizTipi
        {
            get { return _dovizTipi; }

            set { _dovizTipi = value; }
        }

        /// <summary>
        /// Kur is an int, so it holds whole numbers only. Assigning a double needs an explicit
        /// cast, and C# truncates toward zero, so (int)30.75 stores 30 and (int)-1.5 stores -1.
        /// </summary>
        public int Kur
        {
            get { return _kur; }

            set { _kur = value; }
        }

        public int SigortaliAdres
        {
            get { return _sigortaliAdres; }

            set { _sigortaliAdres = value; }
        }

        /// <summary>
        /// The SigortaEttiren group duplicates many Sigortali slots: names, identity numbers,
        /// e-mail, province and district. The two groups share no fields, so copying one party's
        /// values into the other is left to callers.
        /// </summary>
        public int SigortaEttirenAdi
        {
            get { return _sigortaEttirenAdi; }

            set { _sigortaEttirenAdi = value; }
        }

        public int SigortaEttirenSoyadi
        {
            get { return _sigortaEttirenSoyadi; }

            set { _sigortaEttirenSoyadi = value; }
        }

        public int SigortaEttirenUnvan
        {
            get { return _sigortaEttirenUnvan; }

            set { _sigortaEttirenUnvan = value; }
        }

        public int SigortaEttirenTCKimlikNo
        {
            get { return _sigortaEttirenTCKimlikNo; }

            set { _sigortaEttirenTCKimlikNo = value; }
        }

        public int SigortaEttirenVergiNo
        {
            get { return _sigortaEttirenVergiNo; }

            set { _sigortaEttirenVergiNo = value; }
        }

        public int SigortaEttirenEPosta
        {
            get { return _sigortaEttirenEPosta; }

            set { _sigortaEttirenEPosta = value; }
        }

        public int SirketKullanici
        {
            get { return _sirketKullanici; }

            set { _sirketKullanici = value; }
        }

        public int AracTrafikCikis
        {
            get { return _aracTrafikCikis; }

            set { _aracTrafikCikis = value; }
        }

        public int AracKullanimTarzi
        {
            get { return _aracKullanimTarzi; }

            set { _aracKullanimTarzi = value; }
        }

        public int SigortaEttirenAdresNo
        {
            get { return _sigortaEttirenAdresNo; }

            set { _sigortaEttirenAdresNo = value; }
        }

        public int SigortaEttirenAdresi
        {
            get { return _sigortaEttirenAdresi; }

            set { _sigortaEttirenAdresi = value; }
        }

        public int SigortaliIlceAdi
        {
            get { return _sigortaliIlceAdi; }

            set { _sigortaliIlceAdi = value; }
        }

        public int SigortaEttirenIlAdi
        {
            get { return _sigortaEttirenIlAdi; }

            set { _sigortaEttirenIlAdi = value; }
        }

        public int SigortaEttirenIlceAdi
        {
            get { return _sigortaEttirenIlceAdi; }

            set { _sigortaEttirenIlceAdi = value; }
        }

        public int SigortaEttirenIlKodu
        {
            get { return _sigortaEttirenIlKodu; }

            set { _sigortaEttirenIlKodu = value; }
        }

        public int SigortaEttirenIlceKodu
        {
            get { return _sigortaEttirenIlceKodu; }

            set { _sigortaEttirenIlceKodu = value; }
        }

        public int TahsilatSekli
        {
            get { return _tahsilatSekli; }

            set { _tahsilatSekli = value; }
        }

        /// <summary>
        /// The property is spelled SigortaEttirenisTC with a lowercase i, while its field is
        /// _sigortaEttirenIsTC. Callers must use the property spelling exactly.
        /// </summary>
        public int SigortaEttirenisTC
        {
            get { return _sigortaEttirenIsTC; }

            set { _sigortaEttirenIsTC = value; }
        }

        /// <summary>
        /// DaskPoliceNo is unrelated to PoliceNo in this class. Each holds its own int.
        /// </summary>
        public int DaskPoliceNo
        {
            get { return _daskPoliceNo; }

            set { _daskPoliceNo = value; }
        }

        /// <summary>
        /// SigortaliIlKodu and SigortaliIlceKodu sit apart from SigortaliIlAdi and SigortaliIlceAdi
        /// declared earlier. Changing a code does not touch the matching name slot, or the reverse.
        /// </summary>
        public int SigortaliIlKodu
        {
            get { return _sigortaliIlKodu; }

            set { _sigortaliIlKodu = value; }
        }

        public int SigortaliIlceKodu
        {
            get { return _sigortaliIlceKodu; }

            set { _sigortaliIlceKodu = value; }
        }

        /// <summary>
        /// RizikoAdres, RizikoIlKodu, RizikoIlceKodu, RizikoIl and RizikoIlce form another
        /// independent group. They are not linked to the Sigortali or SigortaEttiren slots.
        /// </summary>
        public int RizikoAdres
        {
            get { return _rizikoAdres; }

            set { _rizikoAdres = value; }
        }

        public int RizikoIlKodu
        {
            get { return _rizikoIlKodu; }

            set { _rizikoIlKodu = value; }
        }

        public int RizikoIlceKodu
        {
            get { return _rizikoIlceKodu; }

            set { _rizikoIlceKodu = value; }
        }

        public int RizikoIl
        {
            get { return _rizikoIl; }

            set { _rizikoIl = value; }
        }

        public int RizikoIlce
        {
            get { return _rizikoIlce; }

            set { _rizikoIlce = value; }
        }

        public int AracYolcuSayisi
        {
            get { return _aracYolcuSayisi; }

            set { _aracYolcuSayisi = value; }
        }

        /// <summary>
        /// Aciklama, HesapKodu and the following agency and contact slots are single ints per
        /// instance, with no list or history.
        /// </summary>
        public int Aciklama
        {
            get { return _aciklama; }

            set { _aciklama = value; }
        }

        public int HesapKodu
        {
            get { return _hesapKodu; }

            set { _hesapKodu = value; }
        }

        public int AcenteAdi
        {
            get { return _acenteAdi; }

            set { _acenteAdi = value; }
        }

        public int AcenteHesap
        {
            get { return _acenteHesap; }

            set { _acenteHesap = value; }
        }

        public int Temsilci
        {
            get { return _temsilci; }

            set { _temsilci = value; }
        }

        public int Telefon
        {
            get { return _telefon; }

            set { _telefon = value; }
        }

        public int Cep
        {
            get { return _cep; }

            set { _cep = value; }
        }

        public int GrupAdi
        {
            get { return _grupAdi; }

            set { _grupAdi = value; }
        }

        /// <summary>
        /// isAktif is an int, not a bool, and the setter does not limit it to particular values.
        /// Assigning true or false does not compile, and any int, such as 2 or -1, is stored as
        /// given.
        /// </summary>
        public int isAktif
        {
            get { return _isAktif; }

            set { _isAktif = value; }
        }

        public int YabanciKimlikNo
        {
            get { return _yabanciKimlikNo; }

            set { _yabanciKimlikNo = value; }
        }

        /// <summary>
        /// TaksitTarihi, TaksitTutari and TaksitTutariTL each hold one value, so a single instance
        /// can carry only one set of these three numbers at a time.
        /// </summary>
        public int TaksitTarihi
        {
            get { return _taksitTarihi; }

            set { _taksitTarihi = value; }
        }

        public int TaksitTutari
        {
            get { return _taksitTutari; }

            set { _taksitTutari = value; }
        }

        public int TaksitTutariTL
        {
            get { return _taksitTutariTL; }

            set { _taksitTutariTL = value; }
        }

        /// <summary>
        /// DogumTarihi is separate from SigortaliDogumTarihi. A value written to one is not visible
        /// through the other.
        /// </summary>
        public int DogumTarihi
        {
            get { return _dogumTarihi; }

            set { _dogumTarihi = value; }
        }

        public int DainMurtehin
        {
            get { return _dainMurtehin; }

            set { _dainMurtehin = value; }
        }

        /// <summary>
        /// OncekiSirketKodu, OncekiAcenteKodu, OncekiPoliceNo and OncekiYenilemeNo are independent
        /// of SirketKodu, AcenteNo, PoliceNo and YenilemeNo. None of them is filled in
        /// automatically when those are set.
        /// </summary>
        public int OncekiSirketKodu
        {
            get { return _oncekiSirketKodu; }

            set { _oncekiSirketKodu = value; }
        }

        public int OncekiAcenteKodu
        {
            get { return _oncekiAcenteKodu; }

            set { _oncekiAcenteKodu = value; }
        }

        public int OncekiPoliceNo
        {
            get { return _oncekiPoliceNo; }

            set { _oncekiPoliceNo = value; }
        }

        public int OncekiYenilemeNo
        {
            get { return _oncekiYenilemeNo; }

            set { _oncekiYenilemeNo = value; }
        }

        public int TescilBelge
        {
            get { return _tescilBelge; }

            set { _tescilBelge = value; }
        }

        /// <summary>
        /// Cadde, Sokak, Bina and Semt are four further address slots. They are not combined with
        /// SigortaliAdres, SigortaEttirenAdresi or RizikoAdres.
        /// </summary>
        public int Cadde
        {
            get { return _cadde; }

            set { _cadde = value; }
        }

        public int Sokak
        {
            get { return _sokak; }

            set { _sokak = value; }
        }

        public int Bina
        {
            get { return _bina; }

            set { _bina = value; }
        }

        public int Semt
        {
            get { return _semt; }

            set { _semt = value; }
        }

        /// <summary>
        /// Sablon is the last slot and follows the same plain get/set pattern, reading 0 until
        /// assigned.
        /// </summary>
        public int Sablon
        {
            get { return _sablon; }

            set { _sablon = value; }
        }


    }
}
