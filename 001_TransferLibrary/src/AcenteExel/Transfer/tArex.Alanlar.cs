using System.Collections.Generic;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    // tArex's field block: excelOku fills transferListesi from the workbook for the caller.
    public partial class tArex
    {
        public int IsOkunan, IsTransfer, IsKayitli, IsHatali, SirketSifre;
        public string acentekodu = string.Empty;
        public tbar.BarDurum barDurum = new tbar.BarDurum();
        public List<HavuzKontrol> kontrol = new List<HavuzKontrol>();
        public bool isKosullu, SanalPos, isDisAcente;
        public List<PoliceSurrogate> transferListesi = new List<PoliceSurrogate>();
        Microsoft.Office.Interop.Excel.Application excelApp = new Microsoft.Office.Interop.Excel.Application();
        List<tAcnTurk.Police> policeler = new List<tAcnTurk.Police>();
    }
}
