// STAND-IN of Ankara Sigorta's SOAP transfer service (tAnkara's TransferlerSoapClient): a WCF service on 127.0.0.1
// (basicHttpBinding) whose PoliceTransferi answers the policies issued between the two dates, for the account of
// the stand-in's data, and refuses another account with a fault.
using System;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;
using TransferLibrary.ServiceAnkara;

namespace SirketPortali.Sirketler
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class AnkaraServisi : TransferlerSoap
    {
        private readonly Veri veri;

        public AnkaraServisi(Veri veri)
        {
            this.veri = veri;
        }

        public static ServiceHost Ac(Veri veri, int port)
        {
            var host = new ServiceHost(new AnkaraServisi(veri), new Uri("http://127.0.0.1:" + port + "/Transferler"));
            host.AddServiceEndpoint(typeof(TransferlerSoap), new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, "");
            host.Open();
            return host;
        }

        public PoliceTransferiSonucu PoliceTransferi(string kullanici, string sifre, DateTime baslangic, DateTime bitis)
        {
            if (!veri.Hesap("Ankara", kullanici, sifre))
                throw new FaultException("Kullanıcı adı veya şifre hatalı");
            return new PoliceTransferiSonucu
            {
                Policeler = veri.Policeler("Ankara", baslangic, bitis).Select(p => new Police
                {
                    PoliceNo = p.A("PoliceNo"), ZeyilNo = p.A("ZeyilNo"), TecditNo = p.A("YenilemeNo"), UrunKodu = p.A("UrunKodu"), AcentaNo = p.A("Acente"),
                    TanzimTarihi = Veri.Tarih(p, "Tanzim"), GirisTarihi = Veri.Tarih(p, "Tanzim"), BaslangicTarihi = Veri.Tarih(p, "Baslangic"), BitisTarihi = Veri.Tarih(p, "Bitis"),
                    DovizTipi = "TL", Kur = 1, NetPrim = Veri.Tutar(p, "NetPrim"), NetPrimTL = Veri.Tutar(p, "NetPrim"), BrutPrim = Veri.Tutar(p, "BrutPrim"),
                    BrutPrimTL = Veri.Tutar(p, "BrutPrim"), Komisyon = Veri.Tutar(p, "Komisyon"), KomisyonTL = Veri.Tutar(p, "Komisyon"),
                    SigortaliAdi = p.A("SigortaliAdi"), SigortaliSoyadi = p.A("SigortaliSoyadi"), SigortaliTcKimlikNo = p.A("SigortaliTC"), SigortaEttirenAdi = p.A("SEAdi"),
                    SigortaEttirenSoyadi = p.A("SESoyadi"), SigortaEttirenTcKimlikNo = p.A("SETC"), Plaka = p.A("Plaka"), SanalPos = "00", KayitTipi = 1, Kullanici = kullanici,
                    Taksitler = p.Elements("Taksit").Select(t => new Taksit { Tarih = Veri.Tarih(t, "Tarih"), Tutar = Veri.Tutar(t, "Tutar") }).ToList()
                }).ToList()
            };
        }
    }
}
