/*
 * Fetches records for a date range from a remote HTTP endpoint as XML, turns each one not already
 * known into a PoliceSurrogate with a single installment, and sends the batch to a WCF pool
 * service. A caller sets the public credential, range, endpoint and KontrolList fields, then calls
 * TransferAl. TransferAl builds the request body, posts it, parses the reply, skips record numbers
 * already in KontrolList and, if any records remain, calls HavuzaGonder. The save runs
 * asynchronously, so IsKaydedilen and the log entry from HavuzEkleTamamlandi arrive only after
 * TransferAl has returned. The counters and barDurum.Durum are shared progress state and are never
 * reset here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ServiceModel;
using TransferLibrary.ServicePolice;
using tbar;
using System.Xml.Linq;
using System.Net;
using System.IO;

namespace TransferLibrary
{
    public class tMobilAsistance
    {
        #region degiskenler
        public bool dur;
        public bool SanalPos;
        public int IsOkunan;
        public int IsTransfer;
        public bool isProxy;
        public int Limit;
        public TimeSpan Fark;
        public bool isKosullu;
        public int IsKaydedilen;
        /// <summary>
        /// Address passed to every PoliceServiceClient created here, both for the pool save and for
        /// each log entry.
        /// </summary>
        public EndpointAddress epPolice;
        public BarDurum barDurum = new BarDurum();
        public List<PoliceSurrogate> police = new List<PoliceSurrogate>();
        /// <summary>
        /// Records to skip: a response row whose KAYIT_NO equals any PoliceNo in this list is
        /// counted in IsKayitli and is not transferred.
        /// </summary>
        public List<HavuzKontrol> KontrolList = new List<HavuzKontrol>();
        /// <summary>
        /// Collects the converted records. It is not cleared, so a second TransferAl on the same
        /// instance returns and resends the earlier records as well.
        /// </summary>
        List<PoliceSurrogate> yeniPoliceler = new List<PoliceSurrogate>();
        public string log = string.Empty;
        public string kullaniciAdi = string.Empty, sifre = string.Empty, proxy = string.Empty, perKullanici = string.Empty, perSifre = string.Empty, SirketAdi = string.Empty, dosyaYolu = string.Empty, WSKullanici = string.Empty, WSSifre = string.Empty, acenteKodu = string.Empty;
        public int PerID = 0, SirketSifre = 0;

        public int IsKayitli;
        public int IsHatali;
        public bool isDisAcente;
        /// <summary>
        /// Range sent as ilkTarih and sonTarih after TarihCevir reformats both dates.
        /// </summary>
        public DateTime baslangicTarihi, bitisTarihi;
        #endregion

        #region baslat

        public tMobilAsistance()
        {
        }

        #endregion

        #region transfer Al

        public List<PoliceSurrogate> TransferAl()
        {
            var data = string.Empty;
            // Dates go through ToShortDateString and then TarihCevir. The request therefore
            // depends on the current culture writing dates with '.' separators in day.month.year
            // order.
            data = "<istek>" +
                  "<kullaniciAdi>" + kullaniciAdi + "</kullaniciAdi>" +
                  "<parola>" + sifre + "</parola>" +
                  "<acenteKodu>" + acenteKodu + "</acenteKodu>" +
                  "<sirketTuru>0</sirketTuru>" +
                  "<sifre>" + WSSifre + "</sifre>" +
                  "<ilkTarih>" + TarihCevir(baslangicTarihi.ToShortDateString(), '.') + "</ilkTarih>" +
                  "<sonTarih>" + TarihCevir(bitisTarihi.ToShortDateString(), '.') + "</sonTarih>" +
                  "</istek>";

            byte[] buffer = Encoding.UTF8.GetBytes(data);

            // The request and response steps sit outside the try block, so network or HTTP errors
            // propagate to the caller instead of being logged.
            HttpWebRequest trans = (HttpWebRequest)HttpWebRequest.Create("https://ws.payten.com.tr/pasinfo1");
            trans.Method = "POST";
            trans.ContentLength = buffer.Length;
            trans.Host = "ws.payten.com.tr";
            trans.ProtocolVersion = HttpVersion.Version10;
            trans.ContentType = "application/x-www-form-urlencoded";
            trans.Headers.Add("Proxy-Authorization", string.Empty);
            Stream dataTransferStream = trans.GetRequestStream();
            dataTransferStream.Write(buffer, 0, buffer.Length);
            dataTransferStream.Close();
            HttpWebResponse response;
            response = (HttpWebResponse)trans.GetResponse();

            Stream es = response.GetResponseStream();

            StreamReader sr = new StreamReader(es);
            string dosyaTemp = sr.ReadToEnd();


            List<XElement> list;
            try
            {
                // Takes the Table children of the first KurumKayit element. If no such element
                // exists, FirstOrDefault yields null, and the resulting exception is caught below
                // and logged.
                list = XDocument.Parse(dosyaTemp).Descendants().Where(o => o.Name.ToString().Equals("KurumKayit")).FirstOrDefault().Descendants("Table").ToList();
                IsOkunan = list.Count();

                foreach (var i in list)
                {
                    var trans1 = i;
                    PoliceSurrogate ps = new PoliceSurrogate();

                    if (!(KontrolList.Where(o => o.PoliceNo.Equals(trans1.Element("KAYIT_NO").Value.ToString())).Count() > 0))
                    {
                        // DateTime.Parse and decimal.Parse use the current culture. A failure in
                        // any row jumps to the catch, which skips the remaining rows, while rows
                        // already built are still sent.
                        ps.TanzimTarihi = DateTime.Parse(trans1.Element("KAYIT_TARIHI").Value.ToString());
                        ps.BaslangicTarihi = DateTime.Parse(trans1.Element("START_DATE").Value.ToString());

                        ps.BitisTarihi = DateTime.Parse(trans1.Element("END_DATE").Value.ToString());
                        ps.UrunKodu = "8011";
                        ps.PoliceNo = trans1.Element("KAYIT_NO").Value.ToString();

                        ps.ZeyilNo = "0";
                        ps.YenilemeNo = "0";
                        ps.SirketAdi = "MOBİL ASİSTANS";
                        ps.SirketKodu = "MBA";
                        ps.AcenteNo = acenteKodu;
                        ps.NetPrim = decimal.Parse(trans1.Element("NET_PREMIUM").Value.ToString());
                        ps.BrutPrim = decimal.Parse(trans1.Element("PREMIUM").Value.ToString());
                        ps.Komisyon = decimal.Parse(trans1.Element("KOM_WITHOUT_OPER").Value.ToString());
                        ps.DKomisyon = decimal.Zero;
                        ps.SirketID = SirketSifre;
                        ps.YSV = decimal.Zero;
                        ps.TrafikGelistirmeFonu = decimal.Zero;
                        ps.GuvenceHesapPayi = decimal.Zero;
                        ps.DovizTipi = "TL";
                        var isimsoyisim = trans1.Element("MUSTERI_ADI").Value.ToString();
                        // Splits at the last space: for "X Y Z", bosluk is 3, so the surname is
                        // "Z" (the leading space is trimmed) and the first name is "X Y". A name
                        // with no space becomes the first name, with an empty surname.
                        var bosluk = isimsoyisim.LastIndexOf(' ');
                        ps.SigortaliSoyadi = bosluk < 0 ? string.Empty : (isimsoyisim.Substring(bosluk, isimsoyisim.Length - bosluk)).Trim();
                        ps.SigortaliAdi = bosluk < 0 ? isimsoyisim : isimsoyisim.Substring(0, bosluk);
                        ps.TCVergiNo = trans1.Element("TC_NO").Value.ToString();
                        // An 11-character number is flagged as a personal ID; any other length is
                        // treated as a tax number.
                        ps.isTC = ps.TCVergiNo.Length == 11 ? true : false;
                        ps.SigortaEttirenAdi = ps.SigortaliAdi;
                        ps.SigortaEttirenSoyadi = ps.SigortaliSoyadi;
                        ps.SigortaEttirenTCVergi = ps.TCVergiNo;
                        ps.SigortaEttirenisTC = ps.TCVergiNo.Length == 11 ? true : false;
                        ps.Kur = 1;
                        ps.Ay = ps.TanzimTarihi.Month;
                        ps.Yil = ps.TanzimTarihi.Year;
                        ps.NetPrimTL = ps.NetPrim;
                        ps.BrutPrimTL = ps.BrutPrim;
                        ps.GiderVergisi = decimal.Parse(trans1.Element("GW_WITHOUT_OPER").Value.ToString());
                        ps.YSV = decimal.Zero;
                        ps.TrafikGelistirmeFonu = decimal.Zero;
                        ps.GuvenceHesapPayi = decimal.Zero;
                        ps.KomisyonTL = ps.Komisyon;
                        ps.GiderVergisiTL = ps.GiderVergisi;
                        ps.YSVTL = decimal.Zero;
                        ps.TrafikGelistirmeFonuTL = decimal.Zero;
                        ps.GuvenceHesapPayiTL = decimal.Zero;
                        ps.BransNo = 19;
                        // Each record gets exactly one installment, covering the full gross
                        // premium and dated at the policy start.
                        ps.Taksit = new List<TaksitlerSurregate>();

                        TaksitlerSurregate ts = new TaksitlerSurregate();
                        ts.TaksitNo = 1;
                        ts.Tarih = ps.BaslangicTarihi;
                        ts.Tutar = ps.BrutPrim;
                        ts.OdenenTutar = decimal.Zero;
                        ts.AlinanTutar = decimal.Zero;
                        ts.SanalPos = SanalPos;
                        ts.isPolice = false;
                        ts.isSirket = true;
                        ps.Taksit.Add(ts);
                        ps.SanalPos = SanalPos;
                        // The collection mode follows the SanalPos field: 1 when it is set,
                        // otherwise 0.
                        ps.TahsilatSekli = ps.SanalPos ? 1 : 0;
                        ps.KayitTarihi = ps.TanzimTarihi;
                        // A negative gross premium marks the record inactive.
                        ps.isAktif = ps.BrutPrim < 0 ? false : true;
                        ps.isPolice = false;
                        ps.SigortaliUnvan = ps.SigortaliAdi + " " + ps.SigortaliSoyadi;
                        ps.DisAcente = isDisAcente;
                        yeniPoliceler.Add(ps);
                        IsTransfer++;
                        // New rows advance the progress value here and again after the branch, so
                        // each new row counts two steps and each known row counts one.
                        barDurum.Durum++;
                    }
                    else
                    {
                        IsKayitli++;
                    }
                    barDurum.Durum++;
                }
            }
            catch (Exception ex)
            {
                LogEkle(ex.Message, "TRANSFER HATASI");
            }
            log = Durum.Log(10);
            barDurum.Durum += 1;
            // Only a non-empty batch is sent. The returned list reflects what was parsed, not what
            // the service saved.
            if (yeniPoliceler.Count > 0)
            {
                HavuzaGonder();
            }
            return yeniPoliceler;
        }

        /// <summary>
        /// Logs the read and new counts, then starts the asynchronous pool save for the whole
        /// yeniPoliceler list.
        /// </summary>
        private void HavuzaGonder()
        {
            LogEkle(IsOkunan.ToString() + " kayit okundu - " + IsTransfer.ToString() + " yeni kayit bulundu", "");
            PoliceServiceClient epol = new PoliceServiceClient("MasterService", epPolice);
            // The handler is attached before the call starts, so it is in place when the
            // completion event is raised.
            epol.HavuzEkleSPCompleted += new EventHandler<HavuzEkleSPCompletedEventArgs>(HavuzEkleTamamlandi);
            epol.HavuzEkleSPAsync(perKullanici, perSifre, yeniPoliceler);
        }

        /// <summary>
        /// Handles the pool service reply, which lists the submitted records with Kaydedildi and
        /// Hatali flags.
        /// </summary>
        void HavuzEkleTamamlandi(object sender, HavuzEkleSPCompletedEventArgs e)
        {
            try
            {
                // Reading Result rethrows the error of a failed asynchronous call, which the catch
                // below logs.
                List<PoliceSurrogate> sonuc = e.Result;
                if (sonuc.Count() > 0)
                {
                    // If any record was saved, only the saved count is added and logged. Error
                    // counts are logged only when nothing was saved, and a reply with neither flag
                    // set logs nothing.
                    if (sonuc.Where(o => o.Kaydedildi == true).Count() > 0)
                    {
                        IsKaydedilen += sonuc.Where(o => o.Kaydedildi == true).Count();
                        barDurum.Durum++;
                        LogEkle(IsOkunan.ToString() + " kayit okundu - " + IsKaydedilen.ToString() + " kayit kaydedildi", "");
                    }
                    else if (sonuc.Where(o => o.Hatali == true).Count() > 0)
                    {
                        LogEkle(IsKaydedilen.ToString() + " kayit okundu - " + sonuc.Where(o => o.Hatali == true).Count().ToString() + " kayit kaydedilemedi", "KAYIT KAYDEDİLEMEDİ");
                    }
                }
            }
            catch (Exception ex)
            {
                LogEkle(ex.Message, "KAYIT KAYDEDİLEMEDİ");
            }
        }

        /// <summary>
        /// Sends one log entry through a new client without waiting for it. LogEkle is used for
        /// transfer errors, progress counts and save results alike.
        /// </summary>
        void LogEkle(string aciklama, string tanim)
        {
            PoliceLogSurregate logKaydi = new PoliceLogSurregate();
            logKaydi.TabloAdi = "TransferResult";
            logKaydi.FormAdi = SirketAdi;
            logKaydi.IslemTarihi = DateTime.Now;
            logKaydi.LogIslemTipiNo = PoliceLogIslemTipi.Transfer;
            logKaydi.LogAciklama = aciklama;
            logKaydi.LogTanim = tanim;
            logKaydi.PerID = PerID;
            PoliceServiceClient client = new PoliceServiceClient("MasterService", epPolice);
            client.PoliceLogEkleAsync(perKullanici, perSifre, logKaydi);
        }

        /// <summary>
        /// Reorders a day.month.year string into year-month-day and pads day and month to two
        /// digits. For example, "5.3.2024" splits into "5", "3" and "2024" and returns
        /// "2024-03-05". Input with fewer than three separated parts makes the index access throw.
        /// </summary>
        private string TarihCevir(string tarih, char ayirac)
        {
            string[] parcalar = new string[3];
            parcalar = tarih.Split(ayirac);
            if (parcalar[1].Length == 1)
            {
                parcalar[1] = "0" + parcalar[1];
            }
            if (parcalar[0].Length == 1)
            {
                parcalar[0] = "0" + parcalar[0];
            }
            return parcalar[2] + "-" + parcalar[1] + "-" + parcalar[0];
        }
        #endregion
    }
}
