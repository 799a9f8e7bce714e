namespace TransferLibrary
{
    // The column of each field in a claims report (1-based), found from its header row; SatirNo is that row.
    public class HasarBaslik
    {
        public int SatirNo { get; set; }
        public int DosyaNo { get; set; }
        public int Brans { get; set; }
        public int SigortaliAdi { get; set; }
        public int MagdurAdi { get; set; }
        public int PoliceNo { get; set; }
        public int IhbarTarihi { get; set; }
        public int HasarTarihi { get; set; }
        public int Durum { get; set; }
        public int HasarNedeni { get; set; }
        public int EksperAdi { get; set; }
        public int OdenenTutar { get; set; }
        public int TamirhaneAdi { get; set; }
        public int OdemeTarihi { get; set; }
    }
}
