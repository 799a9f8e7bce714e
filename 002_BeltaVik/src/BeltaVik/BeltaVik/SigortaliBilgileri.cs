/*
 * Holds a longer record than Sigortali, again as plain fields behind get/set properties that store
 * exactly what they are given. Many names repeat those of Sigortali, such as Adi, Soyadi,
 * KimlikNo, KimlikTipi, Il, Ilce, IlKodu, IlceKodu, Cep, EPosta, Boy, Kilo, Meslegi, DogumTarihi,
 * NetPrim, BrutPrim and Komisyon. The class offers no conversion in either direction, so moving
 * data between the two means copying each property by hand. The constructor sets nothing, so all
 * strings begin null, the ints 0, the decimals 0m and DogumTarihi DateTime.MinValue.
 */
namespace BeltaVik
{
    public class SigortaliBilgileri
    {
        /// <summary>
        /// The identifier is named SigortaliID here but Id in Sigortali, so code that copies
        /// between the two classes has to map one onto the other.
        /// </summary>
        private int sigortaliID;
        private string adi;
        private string soyadi;
        /// <summary>
        /// Unvani is a separate field beside Adi and Soyadi, whereas Sigortali keeps a single
        /// AdUnvan. Copying between them therefore needs a rule for which value goes where.
        /// </summary>
        private string unvani;
        private System.DateTime dogumTarihi;
        /// <summary>
        /// Telefon1, Telefon2 and Cep are independent strings. Any of them may be null, and none is
        /// preferred over or filled from another.
        /// </summary>
        private string telefon1;
        private string telefon2;
        private string cep;
        private string ePosta;
        private string adres;
        private string il;
        private string ilce;
        private string cinsiyet;
        /// <summary>
        /// Free text with no list of allowed values; whatever string is assigned is stored.
        /// </summary>
        private string medeni;
        /// <summary>
        /// Boy and Kilo are strings, so non-numeric or empty text is accepted without parsing.
        /// </summary>
        private string boy;
        private string kilo;
        /// <summary>
        /// KimlikNo and PasaportNo are both kept, and the class does not choose between them by
        /// KimlikTipi, so both can be set at once or both left null.
        /// </summary>
        private string kimlikNo;
        private string ilKodu;
        private string ilceKodu;
        /// <summary>
        /// KimlikTipi and AcenteID are ints that default to 0, and the setters accept any int,
        /// including negative ones.
        /// </summary>
        private int kimlikTipi;
        private int acenteID;
        private string meslegi;
        private string dogumYeri;
        private string aciklama;
        /// <summary>
        /// UlkeKodu and UlkeAdi are stored separately and are not kept in step; setting one leaves
        /// the other as it was.
        /// </summary>
        private string ulkeKodu;
        private string anneAdi;
        private string babaAdi;
        /// <summary>
        /// AdresKodu and the Uavt code fields are held as strings beside the free-text Adres, Il
        /// and Ilce. Nothing checks that the code fields and the text fields agree with each other.
        /// </summary>
        private string adresKodu;
        private string uavtKoyKodu;
        private string uavtMahalleKodu;
        private string uavtCsbmKodu;
        private string uavtBinaKodu;
        private string uavtDaireKodu;
        /// <summary>
        /// Kept as a string, so a value with leading zeros is stored unchanged.
        /// </summary>
        private string postaKodu;
        private string vergiDairesi;
        private string ulkeAdi;
        private string pasaportNo;
        /// <summary>
        /// NetPrim, BrutPrim and Komisyon are independent decimals. Nothing computes one from the
        /// others, and 0m can mean either unset or a real zero.
        /// </summary>
        private decimal netPrim;
        private decimal brutPrim;
        private decimal komisyon;
        /// <summary>
        /// An empty constructor; every value has to be assigned afterwards, property by property.
        /// </summary>
        public SigortaliBilgileri()
        {
        }
        public int SigortaliID
        {
            get
            {
                return this.sigortaliID;
            }
            set
            {
                this.sigortaliID = value;
            }
        }

        public string Adi
        {
            get
            {
                return this.adi;
            }
            set
            {
                this.adi = value;
            }
        }

        public string Soyadi
        {
            get
            {
                return this.soyadi;
            }
            set
            {
                this.soyadi = value;
            }
        }

        public string Unvani
        {
            get
            {
                return this.unvani;
            }
            set
            {
                this.unvani = value;
            }
        }

        /// <summary>
        /// Returns DateTime.MinValue until set, so a caller testing for a missing date has to
        /// compare against that value.
        /// </summary>
        public System.DateTime DogumTarihi
        {
            get
            {
                return this.dogumTarihi;
            }
            set
            {
                this.dogumTarihi = value;
            }
        }

        public string Telefon1
        {
            get
            {
                return this.telefon1;
            }
            set
            {
                this.telefon1 = value;
            }
        }

        public string Telefon2
        {
            get
            {
                return this.telefon2;
            }
            set
            {
                this.telefon2 = value;
            }
        }

        public string Cep
        {
            get
            {
                return this.cep;
            }
            set
            {
                this.cep = value;
            }
        }

        public string EPosta
        {
            get
            {
                return this.ePosta;
            }
            set
            {
                this.ePosta = value;
            }
        }

        public string Adres
        {
            get
            {
                return this.adres;
            }
            set
            {
                this.adres = value;
            }
        }

        public string Il
        {
            get
            {
                return this.il;
            }
            set
            {
                this.il = value;
            }
        }

        public string Ilce
        {
            get
            {
                return this.ilce;
            }
            set
            {
                this.ilce = value;
            }
        }

        public string Cinsiyet
        {
            get
            {
                return this.cinsiyet;
            }
            set
            {
                this.cinsiyet = value;
            }
        }

        public string Medeni
        {
            get
            {
                return this.medeni;
            }
            set
            {
                this.medeni = value;
            }
        }

        public string Boy
        {
            get
            {
                return this.boy;
            }
            set
            {
                this.boy = value;
            }
        }

        public string Kilo
        {
            get
            {
                return this.kilo;
            }
            set
            {
                this.kilo = value;
            }
        }

        /// <summary>
        /// Stores the string as given, with no trimming, length check or digit check.
        /// </summary>
        public string KimlikNo
        {
            get
            {
                return this.kimlikNo;
            }
            set
            {
                this.kimlikNo = value;
            }
        }

        public string IlKodu
        {
            get
            {
                return this.ilKodu;
            }
            set
            {
                this.ilKodu = value;
            }
        }

        public string IlceKodu
        {
            get
            {
                return this.ilceKodu;
            }
            set
            {
                this.ilceKodu = value;
            }
        }

        public int KimlikTipi
        {
            get
            {
                return this.kimlikTipi;
            }
            set
            {
                this.kimlikTipi = value;
            }
        }

        /// <summary>
        /// An AcenteID of 0 is also what a record reads if it never had one assigned.
        /// </summary>
        public int AcenteID
        {
            get
            {
                return this.acenteID;
            }
            set
            {
                this.acenteID = value;
            }
        }

        public string Meslegi
        {
            get
            {
                return this.meslegi;
            }
            set
            {
                this.meslegi = value;
            }
        }

        public string DogumYeri
        {
            get
            {
                return this.dogumYeri;
            }
            set
            {
                this.dogumYeri = value;
            }
        }

        public string Aciklama
        {
            get
            {
                return this.aciklama;
            }
            set
            {
                this.aciklama = value;
            }
        }

        public string UlkeKodu
        {
            get
            {
                return this.ulkeKodu;
            }
            set
            {
                this.ulkeKodu = value;
            }
        }

        public string AnneAdi
        {
            get
            {
                return this.anneAdi;
            }
            set
            {
                this.anneAdi = value;
            }
        }

        public string BabaAdi
        {
            get
            {
                return this.babaAdi;
            }
            set
            {
                this.babaAdi = value;
            }
        }

        public string AdresKodu
        {
            get
            {
                return this.adresKodu;
            }
            set
            {
                this.adresKodu = value;
            }
        }

        public string UavtKoyKodu
        {
            get
            {
                return this.uavtKoyKodu;
            }
            set
            {
                this.uavtKoyKodu = value;
            }
        }

        public string UavtMahalleKodu
        {
            get
            {
                return this.uavtMahalleKodu;
            }
            set
            {
                this.uavtMahalleKodu = value;
            }
        }

        public string UavtCsbmKodu
        {
            get
            {
                return this.uavtCsbmKodu;
            }
            set
            {
                this.uavtCsbmKodu = value;
            }
        }

        public string UavtBinaKodu
        {
            get
            {
                return this.uavtBinaKodu;
            }
            set
            {
                this.uavtBinaKodu = value;
            }
        }

        public string UavtDaireKodu
        {
            get
            {
                return this.uavtDaireKodu;
            }
            set
            {
                this.uavtDaireKodu = value;
            }
        }

        public string PostaKodu
        {
            get
            {
                return this.postaKodu;
            }
            set
            {
                this.postaKodu = value;
            }
        }

        public string VergiDairesi
        {
            get
            {
                return this.vergiDairesi;
            }
            set
            {
                this.vergiDairesi = value;
            }
        }

        public string UlkeAdi
        {
            get
            {
                return this.ulkeAdi;
            }
            set
            {
                this.ulkeAdi = value;
            }
        }

        /// <summary>
        /// Independent of KimlikNo; assigning one never clears or changes the other.
        /// </summary>
        public string PasaportNo
        {
            get
            {
                return this.pasaportNo;
            }
            set
            {
                this.pasaportNo = value;
            }
        }

        public decimal NetPrim
        {
            get
            {
                return this.netPrim;
            }
            set
            {
                this.netPrim = value;
            }
        }

        public decimal BrutPrim
        {
            get
            {
                return this.brutPrim;
            }
            set
            {
                this.brutPrim = value;
            }
        }

        /// <summary>
        /// Like NetPrim and BrutPrim, this amount is stored as the exact decimal given, with no
        /// rounding by the setter.
        /// </summary>
        public decimal Komisyon
        {
            get
            {
                return this.komisyon;
            }
            set
            {
                this.komisyon = value;
            }
        }
    }
}
