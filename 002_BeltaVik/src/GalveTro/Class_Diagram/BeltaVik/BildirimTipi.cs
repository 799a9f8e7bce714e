/*
 * Declares HataKodu, six named codes numbered from HataYok at zero.
 */
namespace BeltaVik
{
    public enum HataKodu
    {
        HataYok,
        GirisSayfasi,
        KullaniciSifre,
        KayitYok,
        KimlikNo,
        Zorunlu
    }
}
