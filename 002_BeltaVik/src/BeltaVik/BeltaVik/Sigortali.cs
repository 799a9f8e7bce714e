/*
 * Holds one Sigortali record as a set of mutable values with no behaviour of its own. Each public
 * property reads or writes exactly one private field with no validation, conversion or side
 * effect, so a value read back is always the value last assigned. The empty constructor leaves
 * each field at its C# default: strings start null, the int fields 0, the decimals 0m, Secim false
 * and DogumTarihi DateTime.MinValue. SorguBilgileri holds an instance through its Sigortali
 * property, so edits made through either reference reach the same object.
 */
namespace BeltaVik
{
    public class Sigortali
    {
        /// <summary>
        /// Starts false and changes only when a caller assigns Secim; nothing in the class toggles
        /// it.
        /// </summary>
        private bool secim;
        private int id;
        /// <summary>
        /// Kept as a string, so leading zeros and non-digit characters survive exactly as given,
        /// which an int field would not allow. No length or format check is made.
        /// </summary>
        private string kimlikNo;
        /// <summary>
        /// An int code with no range check. Because 0 is both the default and an assignable value,
        /// a record never given a KimlikTipi cannot be told apart from one set to 0.
        /// </summary>
        private int kimlikTipi;
        private string adUnvan;
        private string adi;
        private string soyadi;
        private string adres;
        private string il;
        private string ilce;
        /// <summary>
        /// IlKodu and IlceKodu sit beside Il and Ilce but are set independently, so nothing here
        /// keeps a name and its code in step. A caller that changes one must change the other.
        /// </summary>
        private string ilKodu;
        private string ilceKodu;
        private string cep;
        private string ePosta;
        private string cinsiyet;
        private string meslegi;
        private string yakinligi;
        /// <summary>
        /// Boy and Kilo are strings, so the setters keep any text, including empty or null, without
        /// parsing it as a number.
        /// </summary>
        private string boy;
        private string kilo;
        /// <summary>
        /// Defaults to DateTime.MinValue. The setter stores the value unchanged, including its Kind
        /// and time of day.
        /// </summary>
        private System.DateTime dogumTarihi;
        /// <summary>
        /// NetPrim, BrutPrim and Komisyon are three independent decimals. None is derived from the
        /// others or checked against them, and an amount that was never set reads as 0m, the same
        /// as a real zero.
        /// </summary>
        private decimal netPrim;
        private decimal brutPrim;
        private decimal komisyon;
        /// <summary>
        /// A plain int that defaults to 0; the setter enforces no set of allowed values.
        /// </summary>
        private int durum;
        /// <summary>
        /// Does nothing, so a new instance has Id 0 and a null KimlikNo until a caller assigns
        /// them.
        /// </summary>
        public Sigortali()
        {
        }
        public bool Secim
        {
            get
            {
                return this.secim;
            }
            set
            {
                this.secim = value;
            }
        }

        public int Id
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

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

        public string AdUnvan
        {
            get
            {
                return this.adUnvan;
            }
            set
            {
                this.adUnvan = value;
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

        public string Yakinligi
        {
            get
            {
                return this.yakinligi;
            }
            set
            {
                this.yakinligi = value;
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

        public int Durum
        {
            get
            {
                return this.durum;
            }
            set
            {
                this.durum = value;
            }
        }
    }
}
