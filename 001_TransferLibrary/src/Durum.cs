namespace TransferLibrary
{
    // The progress messages that a transfer class puts in its `log` field for the agency program to show.
    public static class Durum
    {
        public static string Log(int n)
        {
            switch (n)
            {
                case 0: return "Transfer başladı.";
                case 1: return "Bağlantı kurulamadı.";
                case 2: return "Giriş yapıldı.";
                case 3: return "Kullanıcı adı veya şifre hatalı.";
                case 4: return "Rapor isteniyor.";
                case 5: return "Hata oluştu.";
                case 6: return "Veriler okunuyor.";
                case 7: return "Rapor bulunamadı.";
                case 9: return "Giriş yapılıyor.";
                case 10: return "Havuza gönderiliyor.";
                default: return string.Empty;
            }
        }

        public static string Log(Transfer_Types.Transfer_Message mesaj) => Log((int)mesaj);
    }

    // The same messages by name (tOrient writes them so).
    public static class Transfer_Types
    {
        public enum Transfer_Message { Giris = 0, Giris_Hata = 1, Hata = 5, Rapor_Bulunamadi = 7, Havuz_Gonderiliyor = 10 }
    }

    // The agency program's proxy credentials, used beside each class's own isProxy / proxy setting.
    public static class Degiskenler
    {
        public static bool isProxySifreKullan;
        public static string proxyKullaniciAdi;
        public static string proxySifre;
    }
}
