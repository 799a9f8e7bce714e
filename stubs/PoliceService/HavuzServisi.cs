// STAND-IN of the agency's policy pool server (PoliceService). Not the real server: a WCF ServiceHost on
// 127.0.0.1 (basicHttpBinding) with the operations that the pool proxy calls. It keeps what it receives,
// prints one line per call, and answers with the received list, each item marked saved, or, when the pool
// already holds it, marked as already there.
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using TransferLibrary.ServicePolice;

namespace PoliceService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class HavuzServisi : IPoliceService
    {
        public readonly List<PoliceSurrogate> Policeler = new List<PoliceSurrogate>();
        public readonly List<PoliceLogSurregate> Loglar = new List<PoliceLogSurregate>();
        public readonly List<HasarSurregate> Hasarlar = new List<HasarSurregate>();
        public readonly List<TahsilatHavuzuSurregate> Tahsilatlar = new List<TahsilatHavuzuSurregate>();
        public Action<string> Yaz = Console.WriteLine;

        public static ServiceHost Ac(HavuzServisi servis, string adres)
        {
            // Mono's configuration is not safe to read first from two threads, as parallel calls would.
            System.Configuration.ConfigurationManager.GetSection("system.runtime.serialization/dataContractSerializer");
            var host = new ServiceHost(servis, new Uri(adres));
            host.AddServiceEndpoint(typeof(IPoliceService), new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, "");
            host.Open();
            return host;
        }

        public List<PoliceSurrogate> HavuzEkleSP(string kullanici, string sifre, List<PoliceSurrogate> policeler)
        {
            policeler = policeler ?? new List<PoliceSurrogate>();
            lock (Policeler)
            {
                foreach (PoliceSurrogate p in policeler)
                {
                    bool yeni = !Policeler.Any(h => h.SirketKodu == p.SirketKodu && h.PoliceNo == p.PoliceNo && h.ZeyilNo == p.ZeyilNo && h.YenilemeNo == p.YenilemeNo);
                    if (yeni)
                        Policeler.Add(p);
                    Isaretle(p, yeni);
                }
            }
            Yaz("HavuzEkleSP " + kullanici + ": " + policeler.Count + " policies: " + string.Join(", ", policeler.Select(p =>
                p.SirketKodu + " " + p.PoliceNo + "/" + p.ZeyilNo + "/" + p.YenilemeNo + " " + p.SigortaliAdi + " " + p.SigortaliSoyadi + " " + p.BrutPrim + (p.Kaydedildi ? " saved" : " already in pool"))));
            return policeler;
        }

        // The callers read "saved" under several names; each gets the value its class tests.
        private static void Isaretle(PoliceSurrogate p, bool kaydedildi)
        {
            p.Kaydedildi = kaydedildi;
            p.Acente = kaydedildi;
            p.isPolice = kaydedildi;
            p.isKayitDurumu = kaydedildi;
            p.isKayitliDegil = kaydedildi;
            p.isNew = kaydedildi;
            p.isSPolice = kaydedildi;
            p.isTamamlandi = !kaydedildi;
            p.HavuzGeldi = !kaydedildi;
            p.LogDurum = kaydedildi ? 0 : 2;
            p.Hata = kaydedildi ? string.Empty : "Poliçe havuzda kayıtlı";
            p.Result = kaydedildi ? 1 : 2;
        }

        public void PoliceLogEkle(string kullanici, string sifre, PoliceLogSurregate log)
        {
            lock (Loglar)
                Loglar.Add(log);
            Yaz("PoliceLogEkle " + kullanici + ": [" + log.TabloAdi + "/" + log.FormAdi + "] " + log.LogAciklama + (string.IsNullOrEmpty(log.LogTanim) ? "" : " | " + log.LogTanim));
        }

        public List<HasarSurregate> HasarEkle(string kullanici, string sifre, List<HasarSurregate> hasarlar)
        {
            hasarlar = hasarlar ?? new List<HasarSurregate>();
            lock (Hasarlar)
                Hasarlar.AddRange(hasarlar);
            Yaz("HasarEkle " + kullanici + ": " + hasarlar.Count + " claims: " + string.Join(", ", hasarlar.Select(h => h.SirketKodu + " " + h.DosyaNo + " " + h.PoliceNo + " " + h.MuallakTutar + "/" + h.OdenenTutar)));
            return hasarlar;
        }

        public List<TahsilatHavuzuSurregate> TahsilatHavuzuKaydet(string kullanici, string sifre, List<TahsilatHavuzuSurregate> tahsilatlar, bool tahsilatEsitle)
        {
            tahsilatlar = tahsilatlar ?? new List<TahsilatHavuzuSurregate>();
            lock (Tahsilatlar)
                Tahsilatlar.AddRange(tahsilatlar);
            Yaz("TahsilatHavuzuKaydet " + kullanici + " (esitle=" + tahsilatEsitle + "): " + tahsilatlar.Count + " collections: " + string.Join(", ", tahsilatlar.Select(t => t.SirketKodu + " " + t.PoliceNo + "/" + t.ZeyilNo + " " + t.Tutar)));
            return tahsilatlar;
        }
    }

    public static class Program
    {
        // PoliceService [address]   (default http://127.0.0.1:8733/PoliceService); stops on Enter or when killed.
        public static void Main(string[] args)
        {
            string adres = args.Length > 0 ? args[0] : "http://127.0.0.1:8733/PoliceService";
            ServiceHost host = HavuzServisi.Ac(new HavuzServisi(), adres);
            Console.WriteLine("pool stand-in listening on " + adres);
            if (Console.In.ReadLine() == null)
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            host.Close();
        }
    }
}
