/*
 * Holds one vehicle's data as a mutable object with no behaviour of its own. Every public property
 * reads and writes its own private backing field directly. Nothing is validated, converted or
 * derived, and setting one property never changes another. Callers fill the object property by
 * property and read the values back in any order. Any rule tying fields together, or checking
 * their format, has to live in the code that uses this class.
 */
namespace BeltaVik
{
    using System;

    /// <summary>
    /// No locking is done, so one instance shared across threads needs outside synchronization. No
    /// equality or hashing is overridden, so two instances with the same values still compare
    /// unequal.
    /// </summary>
    public class Arac
    {
        #region Private Member Variables

        /// <summary>
        /// Both flags start false. Setting either flag does not clear or check any other field; for
        /// example, PlakamYok = true leaves Plaka as it was.
        /// </summary>
        private bool plakamYok;
        private bool policemYok;
        /// <summary>
        /// PlakaIlKodu and Plaka are stored apart and never joined here. A caller that needs the
        /// combined value must build it.
        /// </summary>
        private string plakaIlKodu;
        private string plaka;
        /// <summary>
        /// Decimal fields start at 0m, so an amount that was never set cannot be told apart from a
        /// real zero. AracBedeli and AksesuarBedeli are never summed or compared in this class.
        /// </summary>
        private decimal aracBedeli;
        private string tescilBelge;
        private string tescilKod;
        private string tescilNo;
        private string kullanimTarzi;
        private string kullanimTarziAdi;
        private string kullanimSekli;
        private string markaKodu;
        private string tipKodu;
        private string aracKodu;
        /// <summary>
        /// These values are kept as plain strings, so nothing here parses them, checks their range
        /// or rejects an empty string.
        /// </summary>
        private string modelYili;
        private string marka;
        private string markaTip;
        private string motorNo;
        private string sasiNo;
        private string kisiSayisi;
        /// <summary>
        /// DateTime fields start as default(DateTime), which equals DateTime.MinValue, until they
        /// are set. Any Kind passed in is kept as given, with no time-zone conversion, and the two
        /// dates are not checked against each other.
        /// </summary>
        private System.DateTime tescilTarihi;
        private System.DateTime trafikCikisTarihi;
        private string silindirHacmi;
        private decimal aksesuarBedeli;
        private string ruhsatSahibi;
        private string motorGucu;
        private string renk;
        private string imalatDurumu;
        private string yakitTipi;
        /// <summary>
        /// Both references stay null until assigned, so a caller reading Tramer or EGM must handle
        /// null.
        /// </summary>
        private Tramer tramer;
        private EGM egm;

        #endregion

        #region Constructors

        /// <summary>
        /// The constructor sets nothing, so every field starts at its type's default value.
        /// </summary>
        public Arac()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Each property below is a direct pass-through to its field. A setter accepts any value,
        /// including null or empty strings.
        /// </summary>
        public bool PlakamYok
        {
            get { return this.plakamYok; }
            set { this.plakamYok = value; }
        }

        public bool PolicemYok
        {
            get { return this.policemYok; }
            set { this.policemYok = value; }
        }

        public string PlakaIlKodu
        {
            get { return this.plakaIlKodu; }
            set { this.plakaIlKodu = value; }
        }

        public string Plaka
        {
            get { return this.plaka; }
            set { this.plaka = value; }
        }

        public decimal AracBedeli
        {
            get { return this.aracBedeli; }
            set { this.aracBedeli = value; }
        }

        public string TescilBelge
        {
            get { return this.tescilBelge; }
            set { this.tescilBelge = value; }
        }

        public string TescilKod
        {
            get { return this.tescilKod; }
            set { this.tescilKod = value; }
        }

        public string TescilNo
        {
            get { return this.tescilNo; }
            set { this.tescilNo = value; }
        }

        public string KullanimTarzi
        {
            get { return this.kullanimTarzi; }
            set { this.kullanimTarzi = value; }
        }

        public string KullanimTarziAdi
        {
            get { return this.kullanimTarziAdi; }
            set { this.kullanimTarziAdi = value; }
        }

        public string KullanimSekli
        {
            get { return this.kullanimSekli; }
            set { this.kullanimSekli = value; }
        }

        public string MarkaKodu
        {
            get { return this.markaKodu; }
            set { this.markaKodu = value; }
        }

        public string TipKodu
        {
            get { return this.tipKodu; }
            set { this.tipKodu = value; }
        }

        public string AracKodu
        {
            get { return this.aracKodu; }
            set { this.aracKodu = value; }
        }

        public string ModelYili
        {
            get { return this.modelYili; }
            set { this.modelYili = value; }
        }

        public string Marka
        {
            get { return this.marka; }
            set { this.marka = value; }
        }

        public string MarkaTip
        {
            get { return this.markaTip; }
            set { this.markaTip = value; }
        }

        public string MotorNo
        {
            get { return this.motorNo; }
            set { this.motorNo = value; }
        }

        public string SasiNo
        {
            get { return this.sasiNo; }
            set { this.sasiNo = value; }
        }

        public string KisiSayisi
        {
            get { return this.kisiSayisi; }
            set { this.kisiSayisi = value; }
        }

        public System.DateTime TescilTarihi
        {
            get { return this.tescilTarihi; }
            set { this.tescilTarihi = value; }
        }

        public System.DateTime TrafikCikisTarihi
        {
            get { return this.trafikCikisTarihi; }
            set { this.trafikCikisTarihi = value; }
        }

        public string SilindirHacmi
        {
            get { return this.silindirHacmi; }
            set { this.silindirHacmi = value; }
        }

        public decimal AksesuarBedeli
        {
            get { return this.aksesuarBedeli; }
            set { this.aksesuarBedeli = value; }
        }

        public string RuhsatSahibi
        {
            get { return this.ruhsatSahibi; }
            set { this.ruhsatSahibi = value; }
        }

        public string MotorGucu
        {
            get { return this.motorGucu; }
            set { this.motorGucu = value; }
        }

        public string Renk
        {
            get { return this.renk; }
            set { this.renk = value; }
        }

        public string ImalatDurumu
        {
            get { return this.imalatDurumu; }
            set { this.imalatDurumu = value; }
        }

        public string YakitTipi
        {
            get { return this.yakitTipi; }
            set { this.yakitTipi = value; }
        }

        /// <summary>
        /// The property has the same name as its type, which C# allows. Assigning null here is
        /// accepted and simply stored.
        /// </summary>
        public Tramer Tramer
        {
            get { return this.tramer; }
            set { this.tramer = value; }
        }

        /// <summary>
        /// Like Tramer, this property shares its type's name and stores whatever reference it is
        /// given, including null.
        /// </summary>
        public EGM EGM
        {
            get { return this.egm; }
            set { this.egm = value; }
        }

        #endregion
    }
}
