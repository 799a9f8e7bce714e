/*
 * Holds a flat set of coverage and quote options as a mutable data object. Each private field is
 * read and written only through a matching public property, with no validation, conversion or
 * computed value in between. A caller creates an instance with the empty constructor and sets
 * whichever properties it needs. Anything left unset keeps its C# default.
 */
namespace BeltaVik
{   
    public partial class sTeminat
    {
        /// <summary>
        /// Unset fields keep the language defaults: int fields start at 0, bool fields at false and
        /// string fields at null. Readers must therefore treat a null string or a zero identifier
        /// as a value that has not been supplied.
        /// </summary>
        private int temId;
        /// <summary>
        /// Backs the lowercase varsayilan property. The field and property names differ only by the
        /// 2 suffix, and isHesapla2 below follows the same pattern.
        /// </summary>
        private bool varsayilan2;
        private bool isHesapla2;
        private string urunKodu;
        private string assistans;
        private string servis;
        private string maneviTazminat;
        private string odemeTipi;
        private string odemePlani;
        /// <summary>
        /// Backs the LiabilityLimit property rather than a property with its own name, so a search
        /// for imm will not find where that property reads or writes it.
        /// </summary>
        private string imm;
        private string ferdiKaza;
        private string depremSel;
        private int perID;
        private string sirketKodu;
        private string cam;
        private string yedekParca;
        private string hKoruma;
        private string yeniDeger;
        private string kilitSistemi;
        private string yurtDisi;
        private string meslek;
        private int paketSecimi;
        private string sigara;
        private string sel;
        private string teror;
        private string dolu;
        private string kemirgen;
        private string yakit;
        private string miniOnarim;
        private string kiymetKazanma;
        private string hukuksalKoruma;
        private string ozelIndirim;
        private string anahtarKaybi;
        private string ozelEsya;
        private string anahtarCalinma;
        private string digerTem;
        private int paketID;
        private int bransNo;
        private bool sorgula;

        /// <summary>
        /// These decimal amounts start at 0 and accept any value, including negatives, because the
        /// setters store what they receive unchanged.
        /// </summary>
        private decimal vefat;
        private decimal tedavi;
        private decimal sigortaBedeli;

        /// <summary>
        /// Nothing in this class assigns this field, so it stays at its default until a caller sets
        /// kaskotem.
        /// </summary>
        private Teminat.KaskoTeminat kaskoCoverage;

        /// <summary>
        /// Performs no initialisation, so every field of a new instance holds its default. Callers
        /// that need other values must set the properties afterwards.
        /// </summary>
        public sTeminat()
        { 
            
        }

        /// <summary>
        /// Each property passes straight through to its field: the getter returns it and the setter
        /// overwrites it. The last write wins, and nothing checks ranges, nulls or consistency
        /// between related properties such as PaketID and PaketSecimi.
        /// </summary>
        public int TemID { get => temId; set => temId = value; }
        public bool varsayilan { get => varsayilan2; set => varsayilan2 = value; }
        public bool isHesapla { get => isHesapla2; set => isHesapla2 = value; }
        public string UrunKodu { get => urunKodu; set => urunKodu = value; }
        public string Assistans { get => assistans; set => assistans = value; }
        public string Servis { get => servis; set => servis = value; }
        public string ManeviTazminat { get => maneviTazminat; set => maneviTazminat = value; }
        public string OdemeTipi { get => odemeTipi; set => odemeTipi = value; }
        public string OdemePlani { get => odemePlani; set => odemePlani = value; }
        public string LiabilityLimit { get => imm; set => imm = value; }
        public string FerdiKaza { get => ferdiKaza; set => ferdiKaza = value; }
        public string DepremSel { get => depremSel; set => depremSel = value; }
        public int PerID { get => perID; set => perID = value; }
        public string SirketKodu { get => sirketKodu; set => sirketKodu = value; }
        public string Cam { get => cam; set => cam = value; }
        public string YedekParca { get => yedekParca; set => yedekParca = value; }
        public string HKoruma { get => hKoruma; set => hKoruma = value; }
        public string YeniDeger { get => yeniDeger; set => yeniDeger = value; }
        public string KilitSistemi { get => kilitSistemi; set => kilitSistemi = value; }
        public string YurtDisi { get => yurtDisi; set => yurtDisi = value; }
        public string Meslek { get => meslek; set => meslek = value; }
        public int PaketSecimi { get => paketSecimi; set => paketSecimi = value; }
        public string Sigara { get => sigara; set => sigara = value; }
        public string Sel { get => sel; set => sel = value; }
        public string Teror { get => teror; set => teror = value; }
        public string Dolu { get => dolu; set => dolu = value; }
        public string Kemirgen { get => kemirgen; set => kemirgen = value; }
        public string Yakit { get => yakit; set => yakit = value; }
        public string MiniOnarim { get => miniOnarim; set => miniOnarim = value; }
        public string KiymetKazanma { get => kiymetKazanma; set => kiymetKazanma = value; }
        public string HukuksalKoruma { get => hukuksalKoruma; set => hukuksalKoruma = value; }
        public string OzelIndirim { get => ozelIndirim; set => ozelIndirim = value; }
        public string AnahtarKaybi { get => anahtarKaybi; set => anahtarKaybi = value; }
        public string OzelEsya { get => ozelEsya; set => ozelEsya = value; }
        public string AnahtarCalinma { get => anahtarCalinma; set => anahtarCalinma = value; }
        public string DigerTem { get => digerTem; set => digerTem = value; }
        public int PaketID { get => paketID; set => paketID = value; }
        public int BransNo { get => bransNo; set => bransNo = value; }
        public bool Sorgula { get => sorgula; set => sorgula = value; }

        public decimal Vefat { get => vefat; set => vefat = value; }
        public decimal Tedavi { get => tedavi; set => tedavi = value; }
        public decimal SigortaBedeli { get => sigortaBedeli; set => sigortaBedeli = value; }

        /// <summary>
        /// Exposes kaskoCoverage under the lowercase name kaskotem. It is the only member typed as
        /// Teminat.KaskoTeminat, and it returns whatever a caller last assigned.
        /// </summary>
        public Teminat.KaskoTeminat kaskotem { get => kaskoCoverage; set => kaskoCoverage = value; }
    }
}
