namespace BeltaVik
{
    // Model types that Sirket, SorguBilgileri, SorguDetay and Arac hold; no file reads a member of them.
    public class Kuki { }
    public class Hata { }
    public class Musteri { }
    public class KrediKarti { }
    public class Trafik { }
    public class Kasko { }
    public class Dask { }
    public class Konut { }
    public class Saglik { }
    public class Seyahat { }
    public class FerdiKaza { }
    public class UAVT { }
    public class OncekiPolice { }
    public class SorguTeminat { }
    public class KullaniciBilgi { }
    public class TeklifPrim { }
    public class SorguKontrol { }
    public class PrimTeminat { }
    public class Tramer { }
    public class EGM { }
}
