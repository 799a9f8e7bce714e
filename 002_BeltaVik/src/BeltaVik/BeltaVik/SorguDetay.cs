/*
 * Holds one SorguDetay as mutable fields behind plain get/set properties with no validation or
 * side effects; SorguBilgileri keeps an instance in its Detay property. The constructor sets
 * nothing, so strings start null, Id and TeminatPaket start at 0, the two bools start false and
 * the Teminat list starts null.
 */
namespace BeltaVik
{
    public class SorguDetay
    {
        /// <summary>
        /// Stays false until a caller sets TeklifKaydet.
        /// </summary>
        private bool teklifKaydet;
        private string urunKodu;
        private string urunAdi;
        private string aciklama;
        private string ozelAlan;
        /// <summary>
        /// A bool kept apart from PoliceNo and ZeyilNo; setting it neither requires nor fills
        /// either string.
        /// </summary>
        private bool referansPolice;
        /// <summary>
        /// UygulanmisBasamak and UygulanacakBasamak are independent strings; no relation between
        /// the two is computed or checked here.
        /// </summary>
        private string uygulanmisBasamak;
        private string uygulanacakBasamak;
        private string policeNo;
        private string zeyilNo;
        /// <summary>
        /// Id and TeminatPaket are ints that default to 0, and the setters accept any int.
        /// </summary>
        private int id;
        private int teminatPaket;
        /// <summary>
        /// Null until assigned, so a List&lt;PrimTeminat&gt; must be set before any PrimTeminat
        /// items are added.
        /// </summary>
        private System.Collections.Generic.List<PrimTeminat> teminat;
        public SorguDetay()
        {
        }
        public bool TeklifKaydet
        {
            get
            {
                return this.teklifKaydet;
            }
            set
            {
                this.teklifKaydet = value;
            }
        }

        public string UrunKodu
        {
            get
            {
                return this.urunKodu;
            }
            set
            {
                this.urunKodu = value;
            }
        }

        public string UrunAdi
        {
            get
            {
                return this.urunAdi;
            }
            set
            {
                this.urunAdi = value;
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

        public string OzelAlan
        {
            get
            {
                return this.ozelAlan;
            }
            set
            {
                this.ozelAlan = value;
            }
        }

        public bool ReferansPolice
        {
            get
            {
                return this.referansPolice;
            }
            set
            {
                this.referansPolice = value;
            }
        }

        public string UygulanmisBasamak
        {
            get
            {
                return this.uygulanmisBasamak;
            }
            set
            {
                this.uygulanmisBasamak = value;
            }
        }

        public string UygulanacakBasamak
        {
            get
            {
                return this.uygulanacakBasamak;
            }
            set
            {
                this.uygulanacakBasamak = value;
            }
        }

        public string PoliceNo
        {
            get
            {
                return this.policeNo;
            }
            set
            {
                this.policeNo = value;
            }
        }

        public string ZeyilNo
        {
            get
            {
                return this.zeyilNo;
            }
            set
            {
                this.zeyilNo = value;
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

        public int TeminatPaket
        {
            get
            {
                return this.teminatPaket;
            }
            set
            {
                this.teminatPaket = value;
            }
        }

        /// <summary>
        /// The getter hands out the stored list itself, so changes made through it are seen by
        /// every holder of this SorguDetay.
        /// </summary>
        public System.Collections.Generic.List<PrimTeminat> Teminat
        {
            get
            {
                return this.teminat;
            }
            set
            {
                this.teminat = value;
            }
        }
    }
}
