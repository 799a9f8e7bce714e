/*
 * Holds one Sirket's settings as mutable fields: identifying codes, several string values such as
 * Kullanici, Sifre, WSKullanici, WSSifre and ApiCode, some bool flags, int selectors and a Kuki
 * object. Each property reads or writes a single field with no validation. SorguBilgileri, which
 * holds an instance in its Sirket property, therefore sees exactly what was last assigned. The
 * constructor sets nothing, so strings start null, ints 0, flags false and Kuki null.
 */
namespace BeltaVik
{
    public class Sirket
    {
        private string sirketKodu;
        /// <summary>
        /// Unlike SirketKodu, which is a string, SirketSifre is an int and so defaults to 0 rather
        /// than null.
        /// </summary>
        private int sirketSifre;
        private string sirketAdi;
        private string kullanici;
        private string sifre;
        private string acenteKodu;
        private string iP;
        /// <summary>
        /// The Field suffix is needed because the public property is already named isProxy, and C#
        /// does not allow a field and a property with the same name in one class. isWebServisField
        /// and isCaptchaField follow the same pattern.
        /// </summary>
        private bool isProxyField;
        private string wsKullanici;
        private string wsSifre;
        private bool isWebServisField;
        private string apiCode;
        private string link;
        private string smsTelefonNo;
        /// <summary>
        /// DogrulamaTipi, SunucuSecimi and EkranSecimi are ints that default to 0 and accept any
        /// value; no list of valid choices is enforced here.
        /// </summary>
        private int dogrulamaTipi;
        private int sunucuSecimi;
        private int ekranSecimi;
        private bool isCaptchaField;
        /// <summary>
        /// Stored independently of isCaptcha. Setting the flag does not clear or fill this string,
        /// and setting the string does not change the flag.
        /// </summary>
        private string captcha;
        /// <summary>
        /// The setter stores the reference it is given, so a Kuki shared between Sirket objects is
        /// the same object for all of them. It is null until set, so callers must check it before
        /// using its members.
        /// </summary>
        private Kuki kuki;
        /// <summary>
        /// Does nothing, so every setting has to be assigned before the object is handed on.
        /// </summary>
        public Sirket()
        {
        }
        public string SirketKodu
        {
            get
            {
                return this.sirketKodu;
            }
            set
            {
                this.sirketKodu = value;
            }
        }

        public int SirketSifre
        {
            get
            {
                return this.sirketSifre;
            }
            set
            {
                this.sirketSifre = value;
            }
        }

        public string SirketAdi
        {
            get
            {
                return this.sirketAdi;
            }
            set
            {
                this.sirketAdi = value;
            }
        }

        public string Kullanici
        {
            get
            {
                return this.kullanici;
            }
            set
            {
                this.kullanici = value;
            }
        }

        public string Sifre
        {
            get
            {
                return this.sifre;
            }
            set
            {
                this.sifre = value;
            }
        }

        public string AcenteKodu
        {
            get
            {
                return this.acenteKodu;
            }
            set
            {
                this.acenteKodu = value;
            }
        }

        public string IP
        {
            get
            {
                return this.iP;
            }
            set
            {
                this.iP = value;
            }
        }

        /// <summary>
        /// The lower-case name is part of the public surface, so renaming it to match the other
        /// properties would change every caller that uses it.
        /// </summary>
        public bool isProxy
        {
            get
            {
                return this.isProxyField;
            }
            set
            {
                this.isProxyField = value;
            }
        }

        public string WSKullanici
        {
            get
            {
                return this.wsKullanici;
            }
            set
            {
                this.wsKullanici = value;
            }
        }

        public string WSSifre
        {
            get
            {
                return this.wsSifre;
            }
            set
            {
                this.wsSifre = value;
            }
        }

        public bool isWebServis
        {
            get
            {
                return this.isWebServisField;
            }
            set
            {
                this.isWebServisField = value;
            }
        }

        public string ApiCode
        {
            get
            {
                return this.apiCode;
            }
            set
            {
                this.apiCode = value;
            }
        }

        public string Link
        {
            get
            {
                return this.link;
            }
            set
            {
                this.link = value;
            }
        }

        public string SmsTelefonNo
        {
            get
            {
                return this.smsTelefonNo;
            }
            set
            {
                this.smsTelefonNo = value;
            }
        }

        public int DogrulamaTipi
        {
            get
            {
                return this.dogrulamaTipi;
            }
            set
            {
                this.dogrulamaTipi = value;
            }
        }

        public int SunucuSecimi
        {
            get
            {
                return this.sunucuSecimi;
            }
            set
            {
                this.sunucuSecimi = value;
            }
        }

        public int EkranSecimi
        {
            get
            {
                return this.ekranSecimi;
            }
            set
            {
                this.ekranSecimi = value;
            }
        }

        public bool isCaptcha
        {
            get
            {
                return this.isCaptchaField;
            }
            set
            {
                this.isCaptchaField = value;
            }
        }

        public string Captcha
        {
            get
            {
                return this.captcha;
            }
            set
            {
                this.captcha = value;
            }
        }

        /// <summary>
        /// The property shares its name with its type Kuki, which C# permits.
        /// </summary>
        public Kuki Kuki
        {
            get
            {
                return this.kuki;
            }
            set
            {
                this.kuki = value;
            }
        }
    }
}
