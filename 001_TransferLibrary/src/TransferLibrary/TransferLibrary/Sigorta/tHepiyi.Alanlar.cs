using System.Collections.Generic;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    // tHepiyi's field block: excelOku fills aktarilanPoliceler from the workbook for the caller.
    public partial class tHepiyi
    {
        public int IsOkunan, IsTransfer, IsKayitli, IsHatali, SirketSifre;
        public tbar.BarDurum barDurum = new tbar.BarDurum();
        public List<HavuzKontrol> kontrol = new List<HavuzKontrol>();
        public bool isKosullu, SanalPos, isDisAcente;
        public List<PoliceSurrogate> aktarilanPoliceler = new List<PoliceSurrogate>();
        Microsoft.Office.Interop.Excel.Application excel = new Microsoft.Office.Interop.Excel.Application();
        List<tAcnTurk.Police> okunanPoliceler = new List<tAcnTurk.Police>();
    }
}
