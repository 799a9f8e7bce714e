/*
 * Gathers the values of one Sorgu into a single mutable object. It holds a SorguTipi and BransNo;
 * the Musteri and Sigortali records; the Arac, Trafik, Kasko, Dask, Konut, Saglik, Seyahat,
 * FerdiKaza, UAVT and OncekiPolice parts; a SorguDetay; two lists; three dates; the Sirket
 * settings; and KullaniciBilgi, Dokuman, TeklifPrim, Hata and a Test flag. Every property is a
 * plain get/set over one field, and the setters store references rather than copies, so an object
 * assigned here stays shared with anyone else who holds it. The constructor creates no nested
 * object or list, so each reference starts null and has to be assigned before its members are
 * used.
 */
namespace BeltaVik
{
    public class SorguBilgileri
    {
        private SorguTipi sorguTipi;
        private BransNo bransNo;
        private Musteri musteri;
        private Sigortali sigortali;
        private KrediKarti krediKarti;
        /// <summary>
        /// SorguDetay carries its own Teminat list of PrimTeminat, separate from the Teminatlar
        /// list of SorguTeminat kept here. Nothing links or synchronises the two.
        /// </summary>
        private SorguDetay detay;
        private Arac arac;
        private Trafik trafik;
        private Kasko kasko;
        private Dask dask;
        private Konut konut;
        private Saglik saglik;
        private Seyahat seyahat;
        private FerdiKaza ferdiKaza;
        private UAVT uavt;
        private OncekiPolice oncekiPolice;
        /// <summary>
        /// Starts null, so callers must assign a list before adding SorguTeminat items, or Add will
        /// throw NullReferenceException.
        /// </summary>
        private System.Collections.Generic.List<SorguTeminat> teminatlar;
        /// <summary>
        /// TeklifTarihi, BaslangicTarihi and BitisTarihi each default to DateTime.MinValue. No
        /// check keeps BaslangicTarihi before BitisTarihi, so any pair is stored as given.
        /// </summary>
        private System.DateTime teklifTarihi;
        private System.DateTime baslangicTarihi;
        private System.DateTime bitisTarihi;
        /// <summary>
        /// Because the Sirket is held by reference, changes made to it through another reference,
        /// for example to its Kuki, are seen here too.
        /// </summary>
        private Sirket sirket;
        private KullaniciBilgi kullaniciBilgi;
        private Dokuman dokuman;
        private TeklifPrim prim;
        /// <summary>
        /// Follows the same rule as Teminatlar: it is null until a caller assigns a
        /// List&lt;SorguKontrol&gt;.
        /// </summary>
        private System.Collections.Generic.List<SorguKontrol> kontrol;
        private Hata hata;
        /// <summary>
        /// Defaults to false; only an explicit assignment to Test sets it.
        /// </summary>
        private bool test;
        /// <summary>
        /// Leaves every field at its default and creates no nested object.
        /// </summary>
        public SorguBilgileri()
        {
        }
        public SorguTipi SorguTipi
        {
            get
            {
                return this.sorguTipi;
            }
            set
            {
                this.sorguTipi = value;
            }
        }

        public BransNo BransNo
        {
            get
            {
                return this.bransNo;
            }
            set
            {
                this.bransNo = value;
            }
        }

        public Musteri Musteri
        {
            get
            {
                return this.musteri;
            }
            set
            {
                this.musteri = value;
            }
        }

        /// <summary>
        /// Assigning a Sigortali here keeps the caller's object, so later edits to that Sigortali
        /// show up through this property too.
        /// </summary>
        public Sigortali Sigortali
        {
            get
            {
                return this.sigortali;
            }
            set
            {
                this.sigortali = value;
            }
        }

        public KrediKarti KrediKarti
        {
            get
            {
                return this.krediKarti;
            }
            set
            {
                this.krediKarti = value;
            }
        }

        public SorguDetay Detay
        {
            get
            {
                return this.detay;
            }
            set
            {
                this.detay = value;
            }
        }

        public Arac Arac
        {
            get
            {
                return this.arac;
            }
            set
            {
                this.arac = value;
            }
        }

        public Trafik Trafik
        {
            get
            {
                return this.trafik;
            }
            set
            {
                this.trafik = value;
            }
        }

        public Kasko Kasko
        {
            get
            {
                return this.kasko;
            }
            set
            {
                this.kasko = value;
            }
        }

        public Dask Dask
        {
            get
            {
                return this.dask;
            }
            set
            {
                this.dask = value;
            }
        }

        public Konut Konut
        {
            get
            {
                return this.konut;
            }
            set
            {
                this.konut = value;
            }
        }

        public Saglik Saglik
        {
            get
            {
                return this.saglik;
            }
            set
            {
                this.saglik = value;
            }
        }

        public Seyahat Seyahat
        {
            get
            {
                return this.seyahat;
            }
            set
            {
                this.seyahat = value;
            }
        }

        public FerdiKaza FerdiKaza
        {
            get
            {
                return this.ferdiKaza;
            }
            set
            {
                this.ferdiKaza = value;
            }
        }

        public UAVT Uavt
        {
            get
            {
                return this.uavt;
            }
            set
            {
                this.uavt = value;
            }
        }

        public OncekiPolice OncekiPolice
        {
            get
            {
                return this.oncekiPolice;
            }
            set
            {
                this.oncekiPolice = value;
            }
        }

        /// <summary>
        /// The getter returns the live list, so items added through it change this object's state
        /// without calling the setter. The setter replaces the whole reference.
        /// </summary>
        public System.Collections.Generic.List<SorguTeminat> Teminatlar
        {
            get
            {
                return this.teminatlar;
            }
            set
            {
                this.teminatlar = value;
            }
        }

        public System.DateTime TeklifTarihi
        {
            get
            {
                return this.teklifTarihi;
            }
            set
            {
                this.teklifTarihi = value;
            }
        }

        public System.DateTime BaslangicTarihi
        {
            get
            {
                return this.baslangicTarihi;
            }
            set
            {
                this.baslangicTarihi = value;
            }
        }

        /// <summary>
        /// Set independently of BaslangicTarihi; an assignment to one never adjusts the other.
        /// </summary>
        public System.DateTime BitisTarihi
        {
            get
            {
                return this.bitisTarihi;
            }
            set
            {
                this.bitisTarihi = value;
            }
        }

        public Sirket Sirket
        {
            get
            {
                return this.sirket;
            }
            set
            {
                this.sirket = value;
            }
        }

        public KullaniciBilgi KullaniciBilgi
        {
            get
            {
                return this.kullaniciBilgi;
            }
            set
            {
                this.kullaniciBilgi = value;
            }
        }

        public Dokuman Dokuman
        {
            get
            {
                return this.dokuman;
            }
            set
            {
                this.dokuman = value;
            }
        }

        public TeklifPrim Prim
        {
            get
            {
                return this.prim;
            }
            set
            {
                this.prim = value;
            }
        }

        public System.Collections.Generic.List<SorguKontrol> Kontrol
        {
            get
            {
                return this.kontrol;
            }
            set
            {
                this.kontrol = value;
            }
        }

        public Hata Hata
        {
            get
            {
                return this.hata;
            }
            set
            {
                this.hata = value;
            }
        }

        public bool Test
        {
            get
            {
                return this.test;
            }
            set
            {
                this.test = value;
            }
        }
    }
}
