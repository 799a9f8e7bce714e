/*
 * Carries one record's values as a serializable data contract. Every public member is a property
 * over a matching private field, with plain get and set and no validation, defaults or logic that
 * links one member to another. Values come in through the setters or through
 * DataContractSerializer during deserialization, and go out through the getters or serialization.
 * Because no member depends on another, properties can be set in any order. Two members are int,
 * one is DateTime, one is bool, and all the rest are string.
 */
using System.Runtime.Serialization;

namespace BeltaVik
{
    /// <summary>
    /// Marking the class makes serialization opt-in: only members carrying DataMemberAttribute are
    /// written or read. No Name or Namespace is given, so the contract name is the class name
    /// DaskBilgileri and the namespace is derived from the CLR namespace BeltaVik. Renaming either
    /// one changes the contract that other parties must match.
    /// </summary>
    [DataContractAttribute]
    public class DaskBilgileri
    {
        /// <summary>
        /// Each field here is read and written only by its own property. The setters store whatever
        /// they are given, so null, empty or malformed text is kept as is, and any checking must
        /// happen before the value is assigned.
        /// </summary>
        private int acenteID;
        /// <summary>
        /// A bare DataMemberAttribute means the element name is the property name, IsRequired is
        /// false and EmitDefaultValue is true. A member that was never set is still written with
        /// its default (0 here, nil for a null string), and a missing element on input leaves the
        /// default in place instead of failing. No Order is given, so members are serialized in
        /// ordinal order of their names and the deserializer expects that order. Elements that
        /// arrive out of that order can be treated as unknown and lost, because the class does not
        /// implement IExtensibleDataObject.
        /// </summary>
        [DataMemberAttribute()]
        public int AcenteID
        {
            get { return acenteID; }
            set { acenteID = value; }
        }

        /// <summary>
        /// AcenteID and PerID are the only int members. Because an int cannot be null, a record
        /// where the element was absent and one where it was sent as 0 look the same after
        /// deserialization.
        /// </summary>
        private int perID;
        [DataMemberAttribute()]
        public int PerID
        {
            get { return perID; }
            set { perID = value; }
        }

        /// <summary>
        /// Ordinal ordering puts DASKPoliceNumara before DaireKullanimSekli and DaskStatu, because
        /// uppercase A (0x41) sorts before lowercase a (0x61). A sender that orders elements
        /// alphabetically while ignoring case will not match this order.
        /// </summary>
        private string daskPoliceNumara;
        [DataMemberAttribute()]
        public string DASKPoliceNumara
        {
            get { return daskPoliceNumara; }
            set { daskPoliceNumara = value; }
        }

        /// <summary>
        /// Like most members this is a string, so the class neither parses nor normalises the text.
        /// The only DateTime member is EBitisTarihi further down, and nothing here converts between
        /// the two forms.
        /// </summary>
        private string policeBasTarihi;
        [DataMemberAttribute()]
        public string PoliceBasTarihi
        {
            get { return policeBasTarihi; }
            set { policeBasTarihi = value; }
        }

        private string policeBitTarihi;
        [DataMemberAttribute()]
        public string PoliceBitTarihi
        {
            get { return policeBitTarihi; }
            set { policeBitTarihi = value; }
        }

        private string adresDurum;
        [DataMemberAttribute()]
        public string AdresDurum
        {
            get { return adresDurum; }
            set { adresDurum = value; }
        }

        /// <summary>
        /// As a string this keeps text exactly as sent: a value "06" stays "06", where an int
        /// member would store 6 and lose the leading zero.
        /// </summary>
        private string ilKod;
        [DataMemberAttribute()]
        public string IlKod
        {
            get { return ilKod; }
            set { ilKod = value; }
        }

        private string ilce;
        [DataMemberAttribute()]
        public string Ilce
        {
            get { return ilce; }
            set { ilce = value; }
        }

        private string belde;
        [DataMemberAttribute()]
        public string Belde
        {
            get { return belde; }
            set { belde = value; }
        }

        private string ilAciklama;
        [DataMemberAttribute()]
        public string IlAciklama
        {
            get { return ilAciklama; }
            set { ilAciklama = value; }
        }

        private string ilceAciklama;
        [DataMemberAttribute()]
        public string IlceAciklama
        {
            get { return ilceAciklama; }
            set { ilceAciklama = value; }
        }

        private string semt;
        [DataMemberAttribute()]
        public string Semt
        {
            get { return semt; }
            set { semt = value; }
        }

        private string mahalle;
        [DataMemberAttribute()]
        public string Mahalle
        {
            get { return mahalle; }
            set { mahalle = value; }
        }

        private string cadde;
        [DataMemberAttribute()]
        public string Cadde
        {
            get { return cadde; }
            set { cadde = value; }
        }

        private string sokak;
        [DataMemberAttribute()]
        public string Sokak
        {
            get { return sokak; }
            set { sokak = value; }
        }

        private string siteApartmanAd;
        [DataMemberAttribute()]
        public string SiteApartmanAd
        {
            get { return siteApartmanAd; }
            set { siteApartmanAd = value; }
        }

        private string mahalleKod;
        [DataMemberAttribute()]
        public string MahalleKod
        {
            get { return mahalleKod; }
            set { mahalleKod = value; }
        }

        private string binaNo;
        [DataMemberAttribute()]
        public string BinaNo
        {
            get { return binaNo; }
            set { binaNo = value; }
        }

        private string kat;
        [DataMemberAttribute()]
        public string Kat
        {
            get { return kat; }
            set { kat = value; }
        }

        private string daire;
        [DataMemberAttribute()]
        public string Daire
        {
            get { return daire; }
            set { daire = value; }
        }

        private string postaKod;
        [DataMemberAttribute()]
        public string PostaKod
        {
            get { return postaKod; }
            set { postaKod = value; }
        }

        /// <summary>
        /// The backing field is uavtKodu, but that capitalisation does not matter on the wire,
        /// where only the property name UAVTKodu is used.
        /// </summary>
        private string uavtKodu;
        [DataMemberAttribute()]
        public string UAVTKodu
        {
            get { return uavtKodu; }
            set { uavtKodu = value; }
        }

        /// <summary>
        /// The Risk-prefixed members (RiskMahalle through RiskDaire) are stored separately from
        /// Mahalle, SiteApartmanAd, BinaNo and Daire. Setting one set never updates the other, so
        /// callers that need them to agree must set both.
        /// </summary>
        private string riskMahalle;
        [DataMemberAttribute()]
        public string RiskMahalle
        {
            get { return riskMahalle; }
            set { riskMahalle = value; }
        }

        private string riskCSBM;
        [DataMemberAttribute()]
        public string RiskCSBM
        {
            get { return riskCSBM; }
            set { riskCSBM = value; }
        }

        private string riskSiteApartmanAd;
        [DataMemberAttribute()]
        public string RiskSiteApartmanAd
        {
            get { return riskSiteApartmanAd; }
            set { riskSiteApartmanAd = value; }
        }

        private string riskBinaNo;
        [DataMemberAttribute()]
        public string RiskBinaNo
        {
            get { return riskBinaNo; }
            set { riskBinaNo = value; }
        }

        private string riskDaire;
        [DataMemberAttribute()]
        public string RiskDaire
        {
            get { return riskDaire; }
            set { riskDaire = value; }
        }

        private string evrakTarihSayi;
        [DataMemberAttribute()]
        public string EvrakTarihSayi
        {
            get { return evrakTarihSayi; }
            set { evrakTarihSayi = value; }
        }

        private string tapuBagimsizBolum;
        [DataMemberAttribute()]
        public string TapuBagimsizBolum
        {
            get { return tapuBagimsizBolum; }
            set { tapuBagimsizBolum = value; }
        }

        /// <summary>
        /// The Sg-prefixed members and the SE-prefixed members below form two parallel sets of
        /// thirteen with matching suffixes. The class never copies one set into the other.
        /// </summary>
        private string sgMusteriNumarasi;
        [DataMemberAttribute()]
        public string SgMusteriNumarasi
        {
            get { return sgMusteriNumarasi; }
            set { sgMusteriNumarasi = value; }
        }

        private string sgTipi;
        [DataMemberAttribute()]
        public string SgTipi
        {
            get { return sgTipi; }
            set { sgTipi = value; }
        }

        private string sgUyruk;
        [DataMemberAttribute()]
        public string SgUyruk
        {
            get { return sgUyruk; }
            set { sgUyruk = value; }
        }

        private string sgAd;
        [DataMemberAttribute()]
        public string SgAd
        {
            get { return sgAd; }
            set { sgAd = value; }
        }

        private string sgSoyad;
        [DataMemberAttribute()]
        public string SgSoyad
        {
            get { return sgSoyad; }
            set { sgSoyad = value; }
        }

        private string sgUnvan;
        [DataMemberAttribute()]
        public string SgUnvan
        {
            get { return sgUnvan; }
            set { sgUnvan = value; }
        }

        private string sgTCKimlikNo;
        [DataMemberAttribute()]
        public string SgTCKimlikNo
        {
            get { return sgTCKimlikNo; }
            set { sgTCKimlikNo = value; }
        }

        private string sgYabanciKimlikNo;
        [DataMemberAttribute()]
        public string SgYabanciKimlikNo
        {
            get { return sgYabanciKimlikNo; }
            set { sgYabanciKimlikNo = value; }
        }

        private string sgPasaportNo;
        [DataMemberAttribute()]
        public string SgPasaportNo
        {
            get { return sgPasaportNo; }
            set { sgPasaportNo = value; }
        }

        private string sgVergiNo;
        [DataMemberAttribute()]
        public string SgVergiNo
        {
            get { return sgVergiNo; }
            set { sgVergiNo = value; }
        }

        private string sgVergiDairesi;
        [DataMemberAttribute()]
        public string SgVergiDairesi
        {
            get { return sgVergiDairesi; }
            set { sgVergiDairesi = value; }
        }

        private string sgCepTelefonu;
        [DataMemberAttribute()]
        public string SgCepTelefonu
        {
            get { return sgCepTelefonu; }
            set { sgCepTelefonu = value; }
        }

        private string sgEPosta;
        [DataMemberAttribute()]
        public string SgEPosta
        {
            get { return sgEPosta; }
            set { sgEPosta = value; }
        }

        /// <summary>
        /// Ordinal ordering places every SE-prefixed member before Sayfa, Semt, the Sg-prefixed
        /// members and SigortaEttirenSifati, because uppercase E sorts before any lowercase letter.
        /// A sender must follow that order for these elements to be read.
        /// </summary>
        private string seMusteriNumarasi;
        [DataMemberAttribute()]
        public string SEMusteriNumarasi
        {
            get { return seMusteriNumarasi; }
            set { seMusteriNumarasi = value; }
        }

        private string seTipi;
        [DataMemberAttribute()]
        public string SETipi
        {
            get { return seTipi; }
            set { seTipi = value; }
        }

        private string seUyruk;
        [DataMemberAttribute()]
        public string SEUyruk
        {
            get { return seUyruk; }
            set { seUyruk = value; }
        }

        private string seAd;
        [DataMemberAttribute()]
        public string SEAd
        {
            get { return seAd; }
            set { seAd = value; }
        }

        private string seSoyad;
        [DataMemberAttribute()]
        public string SESoyad
        {
            get { return seSoyad; }
            set { seSoyad = value; }
        }

        private string seUnvan;
        [DataMemberAttribute()]
        public string SEUnvan
        {
            get { return seUnvan; }
            set { seUnvan = value; }
        }

        private string seTCKimlikNo;
        [DataMemberAttribute()]
        public string SETCKimlikNo
        {
            get { return seTCKimlikNo; }
            set { seTCKimlikNo = value; }
        }

        private string seYabanciKimlikNo;
        [DataMemberAttribute()]
        public string SEYabanciKimlikNo
        {
            get { return seYabanciKimlikNo; }
            set { seYabanciKimlikNo = value; }
        }

        private string sePasaportNo;
        [DataMemberAttribute()]
        public string SEPasaportNo
        {
            get { return sePasaportNo; }
            set { sePasaportNo = value; }
        }

        private string seVergiNo;
        [DataMemberAttribute()]
        public string SEVergiNo
        {
            get { return seVergiNo; }
            set { seVergiNo = value; }
        }

        private string seVergiDairesi;
        [DataMemberAttribute()]
        public string SEVergiDairesi
        {
            get { return seVergiDairesi; }
            set { seVergiDairesi = value; }
        }

        private string seCepTelefonu;
        [DataMemberAttribute()]
        public string SECepTelefonu
        {
            get { return seCepTelefonu; }
            set { seCepTelefonu = value; }
        }

        private string seEPosta;
        [DataMemberAttribute()]
        public string SEEPosta
        {
            get { return seEPosta; }
            set { seEPosta = value; }
        }

        private string sigortaEttirenSifati;
        [DataMemberAttribute()]
        public string SigortaEttirenSifati
        {
            get { return sigortaEttirenSifati; }
            set { sigortaEttirenSifati = value; }
        }

        private string rehinAlacak;
        [DataMemberAttribute()]
        public string RehinAlacak
        {
            get { return rehinAlacak; }
            set { rehinAlacak = value; }
        }

        private string kurum;
        [DataMemberAttribute()]
        public string Kurum
        {
            get { return kurum; }
            set { kurum = value; }
        }

        /// <summary>
        /// KurumID and SubeID are strings, while AcenteID and PerID are ints. These two accept any
        /// text, and a value like "007" keeps its leading zeros; moving values between the int and
        /// string ID members needs an explicit conversion.
        /// </summary>
        private string kurumID;
        [DataMemberAttribute()]
        public string KurumID
        {
            get { return kurumID; }
            set { kurumID = value; }
        }

        private string kurumAciklama;
        [DataMemberAttribute()]
        public string KurumAciklama
        {
            get { return kurumAciklama; }
            set { kurumAciklama = value; }
        }

        private string subeID;
        [DataMemberAttribute()]
        public string SubeID
        {
            get { return subeID; }
            set { subeID = value; }
        }

        private string subeAciklama;
        [DataMemberAttribute()]
        public string SubeAciklama
        {
            get { return subeAciklama; }
            set { subeAciklama = value; }
        }

        private string dovizKodu;
        [DataMemberAttribute()]
        public string DovizKodu
        {
            get { return dovizKodu; }
            set { dovizKodu = value; }
        }

        /// <summary>
        /// The EskiPolice-prefixed members are independent of DASKPoliceNumara and the other
        /// current members, and nothing here copies or compares them.
        /// </summary>
        private string eskiPoliceSirketKod;
        [DataMemberAttribute()]
        public string EskiPoliceSirketKod
        {
            get { return eskiPoliceSirketKod; }
            set { eskiPoliceSirketKod = value; }
        }

        private string eskiPoliceSirket;
        [DataMemberAttribute()]
        public string EskiPoliceSirket
        {
            get { return eskiPoliceSirket; }
            set { eskiPoliceSirket = value; }
        }

        private string eskiPoliceAcenteKod;
        [DataMemberAttribute()]
        public string EskiPoliceAcenteKod
        {
            get { return eskiPoliceAcenteKod; }
            set { eskiPoliceAcenteKod = value; }
        }

        private string eskiPoliceNo;
        [DataMemberAttribute()]
        public string EskiPoliceNo
        {
            get { return eskiPoliceNo; }
            set { eskiPoliceNo = value; }
        }

        private string eskiPoliceYenilemeNo;
        [DataMemberAttribute()]
        public string EskiPoliceYenilemeNo
        {
            get { return eskiPoliceYenilemeNo; }
            set { eskiPoliceYenilemeNo = value; }
        }

        /// <summary>
        /// EBitisTarihi is the only DateTime member. As a value type it is never null, so an unset
        /// or absent value reads as DateTime.MinValue. Its serialized text also depends on its
        /// Kind: a Utc value ends in Z and an Unspecified one carries no offset.
        /// </summary>
        private System.DateTime eBitisTarihi;
        [DataMemberAttribute()]
        public System.DateTime EBitisTarihi
        {
            get { return eBitisTarihi; }
            set { eBitisTarihi = value; }
        }

        /// <summary>
        /// Adres is a single free string next to the split members such as Mahalle, Cadde, Sokak
        /// and BinaNo. No member builds it from them or keeps them in step.
        /// </summary>
        private string adres;
        [DataMemberAttribute()]
        public string Adres
        {
            get { return adres; }
            set { adres = value; }
        }

        private string daireYuzOlcumu;
        [DataMemberAttribute()]
        public string DaireYuzOlcumu
        {
            get { return daireYuzOlcumu; }
            set { daireYuzOlcumu = value; }
        }

        private string binaYapiTarzi;
        [DataMemberAttribute()]
        public string BinaYapiTarzi
        {
            get { return binaYapiTarzi; }
            set { binaYapiTarzi = value; }
        }

        private string binaInsaatYili;
        [DataMemberAttribute()]
        public string BinaInsaatYili
        {
            get { return binaInsaatYili; }
            set { binaInsaatYili = value; }
        }

        /// <summary>
        /// ToplamKatSayisi, BulunduguKat and Kat are separate strings, and the class performs no
        /// comparison or consistency check among them.
        /// </summary>
        private string toplamKatSayisi;
        [DataMemberAttribute()]
        public string ToplamKatSayisi
        {
            get { return toplamKatSayisi; }
            set { toplamKatSayisi = value; }
        }

        private string bulunduguKat;
        [DataMemberAttribute()]
        public string BulunduguKat
        {
            get { return bulunduguKat; }
            set { bulunduguKat = value; }
        }

        private string daireKullanimSekli;
        [DataMemberAttribute()]
        public string DaireKullanimSekli
        {
            get { return daireKullanimSekli; }
            set { daireKullanimSekli = value; }
        }

        private string binaHasar;
        [DataMemberAttribute()]
        public string BinaHasar
        {
            get { return binaHasar; }
            set { binaHasar = value; }
        }

        private string ada;
        [DataMemberAttribute()]
        public string Ada
        {
            get { return ada; }
            set { ada = value; }
        }

        private string pafta;
        [DataMemberAttribute()]
        public string Pafta
        {
            get { return pafta; }
            set { pafta = value; }
        }

        private string parsel;
        [DataMemberAttribute()]
        public string Parsel
        {
            get { return parsel; }
            set { parsel = value; }
        }

        private string sayfa;
        [DataMemberAttribute()]
        public string Sayfa
        {
            get { return sayfa; }
            set { sayfa = value; }
        }

        private string daskTecditNumarasi;
        [DataMemberAttribute()]
        public string DaskTecditNumarasi
        {
            get { return daskTecditNumarasi; }
            set { daskTecditNumarasi = value; }
        }

        private string daskZeyilNumarasi;
        [DataMemberAttribute()]
        public string DaskZeyilNumarasi
        {
            get { return daskZeyilNumarasi; }
            set { daskZeyilNumarasi = value; }
        }

        private string zeyilTuru;
        [DataMemberAttribute()]
        public string ZeyilTuru
        {
            get { return zeyilTuru; }
            set { zeyilTuru = value; }
        }

        private string daskSeriNumarasi;
        [DataMemberAttribute()]
        public string DaskSeriNumarasi
        {
            get { return daskSeriNumarasi; }
            set { daskSeriNumarasi = value; }
        }

        private string daskStatu;
        [DataMemberAttribute()]
        public string DaskStatu
        {
            get { return daskStatu; }
            set { daskStatu = value; }
        }

        /// <summary>
        /// IhtiyariPolice is a string, not a bool like DaskYenileme, so any text is accepted.
        /// IhtiyariPoliceSirket and IhtiyariPoliceNo are kept whatever it holds.
        /// </summary>
        private string ihtiyariPolice;
        [DataMemberAttribute()]
        public string IhtiyariPolice
        {
            get { return ihtiyariPolice; }
            set { ihtiyariPolice = value; }
        }

        private string ihtiyariPoliceSirket;
        [DataMemberAttribute()]
        public string IhtiyariPoliceSirket
        {
            get { return ihtiyariPoliceSirket; }
            set { ihtiyariPoliceSirket = value; }
        }

        private string ihtiyariPoliceNo;
        [DataMemberAttribute()]
        public string IhtiyariPoliceNo
        {
            get { return ihtiyariPoliceNo; }
            set { ihtiyariPoliceNo = value; }
        }

        /// <summary>
        /// Any numeric use of SigortaBedeli or Prim needs parsing outside this class, and the
        /// culture matters. For example, decimal.Parse("1.250") gives 1250 under a culture that
        /// uses a dot to group thousands, and 1.25 under one that uses it as the decimal point.
        /// </summary>
        private string sigortaBedeli;
        [DataMemberAttribute()]
        public string SigortaBedeli
        {
            get { return sigortaBedeli; }
            set { sigortaBedeli = value; }
        }

        private string prim;
        [DataMemberAttribute()]
        public string Prim
        {
            get { return prim; }
            set { prim = value; }
        }

        /// <summary>
        /// DaskYenileme is the only bool and defaults to false. Because EmitDefaultValue is left
        /// true, false is still written, so a receiver cannot tell an explicit false from one that
        /// was never set.
        /// </summary>
        private bool daskYenileme;
        [DataMemberAttribute()]
        public bool DaskYenileme
        {
            get { return daskYenileme; }
            set { daskYenileme = value; }
        }
    }
}
