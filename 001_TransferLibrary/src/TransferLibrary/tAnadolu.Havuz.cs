using System;
using System.Collections.Generic;
using System.Linq;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    // HavuzaEkle(): the policies read (havuz) to the pool; LogEkle(aciklama, tanim): a log row. The class calls them
    // after reading, as tMagdeburger calls SendToPool() / WriteLog(...), whose twin lines they are.
    public partial class tAnadolu
    {
        private void HavuzaEkle()
        {
            LogEkle(IsOkunan.ToString() + dz.ctf(-1751887191) + IsTransfer.ToString() + dz.ctf(-1751887218), string.Empty);
            PoliceServiceClient client = new PoliceServiceClient(dz.ctf(-1751816097), epPolice);
            client.HavuzEkleSPCompleted += (sender, e) =>
            {
                try
                {
                    List<PoliceSurrogate> sonuc = e.Result;
                    IsKaydedilen += sonuc.Count(p => p.Result == 1);
                }
                catch (Exception ex)
                {
                    LogEkle(ex.Message, dz.ctf(-1751787449));
                }
            };
            client.HavuzEkleSPAsync(perKullanici, perSifre, havuz);
        }

        private void LogEkle(string aciklama, string tanim)
        {
            PoliceLogSurregate log = new PoliceLogSurregate();
            log.TabloAdi = dz.ctf(-1751784218);
            log.FormAdi = SirketAdi;
            log.IslemTarihi = DateTime.Now;
            log.LogIslemTipiNo = PoliceLogIslemTipi.Transfer;
            log.LogAciklama = aciklama;
            log.LogTanim = tanim;
            log.PerID = PerID;
            new PoliceServiceClient(dz.ctf(-1751816097), epPolice).PoliceLogEkleAsync(perKullanici, perSifre, log);
        }
    }
}
