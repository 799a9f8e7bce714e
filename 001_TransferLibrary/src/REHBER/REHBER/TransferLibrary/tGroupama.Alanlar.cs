using System.Collections.Generic;
using System.ServiceModel;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    // tGroupama's field block, and kew(), which hands the policies read (ked) to the pool as the other classes
    // do at the end of a file import.
    public partial class tGroupama
    {
        public int IsOkunan, IsTransfer, IsKayitli, IsHatali, SirketSifre;
        public string Dosya = string.Empty, log = string.Empty, perKullanici = string.Empty, perSifre = string.Empty;
        public EndpointAddress epPolice;
        public tbar.BarDurum barDurum = new tbar.BarDurum();
        public List<HavuzKontrol> kontrol = new List<HavuzKontrol>();
        public bool isKosullu, SanalPos, isDisAcente;
        public List<PoliceSurrogate> ked = new List<PoliceSurrogate>();

        void kew()
        {
            if (ked.Count > 0)
                new PoliceServiceClient("BasicHttpBinding_IPoliceService", epPolice).HavuzEkleSPAsync(perKullanici, perSifre, ked);
        }
    }
}
