/*
 * Pulls policy records for a date range from a remote web service, turns each XML record into a
 * PoliceSurrogate, and hands the batch to a policy service to be added to its pool. Transfer
 * drives the flow by calling postData twice with different channel values and passing each
 * response to xmlOku. xmlOku filters records against kontrol, appends built policies to the shared
 * gelen list and updates the counters. Transfer then sends gelen through PoliceHavuzEkle, whose
 * asynchronous completion handler updates IsKaydedilen after Transfer has returned. The caller
 * must set the dates, credentials and epPolice first.
 */
using System.IO.Compression;
using System.IO;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Net;
using System.Text;
using System.Net.Security;
using TransferLibrary.ServicePolice;
using System;

namespace TransferLibrary
{
    public class tDemirHayat
    {
        /// <summary>
        /// Copied into every built policy as its SirketID.
        /// </summary>
        public int SirketSifre = 0;
        /// <summary>
        /// Running total of records seen across both responses, so the two xmlOku calls add to it
        /// rather than replace it.
        /// </summary>
        public int IsOkunan = 0;
        /// <summary>
        /// Count of records turned into policies and added to gelen.
        /// </summary>
        public int IsTransfer = 0;
        public bool SanalPos = false;
        public bool isDisAcente = false;
        public bool dur = false;
        public int Limit = 0;
        public TimeSpan Fark;
        public int IsKaydedilen = 0;
        public EndpointAddress epPolice;
        public int PerID = 0;
        /// <summary>
        /// Count of records skipped by the kontrol filter in xmlOku.
        /// </summary>
        public int IsKayitli = 0;
        /// <summary>
        /// Count of records whose conversion threw and were dropped.
        /// </summary>
        public int IsHatali = 0;
        /// <summary>
        /// Inverts the kontrol filter: false keeps only policy numbers absent from kontrol, true
        /// keeps only those present in it.
        /// </summary>
        public bool isKosullu = false;
        public bool isProxy = false;

        public tbar.BarDurum barDurum = new tbar.BarDurum();
        /// <summary>
        /// Policy numbers used by xmlOku to decide which records are kept, depending on isKosullu.
        /// </summary>
        public List<HavuzKontrol> kontrol = new List<HavuzKontrol>();
        /// <summary>
        /// Accumulates policies from both service responses. Transfer returns it and the pool save
        /// sends it.
        /// </summary>
        List<PoliceSurrogate> gelen = new List<PoliceSurrogate>();

        /// <summary>
        /// File read by xmlOku when it is given an empty string instead of a response body.
        /// </summary>
        public string Dosya = string.Empty;
        public string log = string.Empty;
        public string perKullanici = string.Empty;
        public string perSifre = string.Empty;
        public string SirketAdi = string.Empty;
        public string proxy = string.Empty;
        public string baslangicTarihi = string.Empty;
        public string bitisTarihi = string.Empty;
        public string kullaniciAdi = string.Empty;
        public string sifre = string.Empty;
        public string acenteKodu = string.Empty;

        /// <summary>
        /// Returns gelen as soon as the pool save has been started, so the saved count is not yet
        /// known when it returns. The first response is parsed even when empty, which makes xmlOku
        /// fall back to loading Dosya. The second is parsed only when non-empty, so the file is
        /// never read twice.
        /// </summary>
        public List<PoliceSurrogate> Transfer()
        {
            log = Durum.Log(0);
            barDurum.Durum++;
            PoliceLogEkle("Baglanacak Adres : https://tvmservis2.denizhayat.com.tr/Tvmservis2/Service2.asmx", string.Empty);

            try
            {
                string oku = string.Empty;
                oku = postData(".bkbservicetheone ");
                xmlOku(oku);
                oku = postData("kbservicek");
                if (oku != string.Empty)
                    xmlOku(oku);

                // The pool save runs only when at least one record passed the filter. Otherwise
                // only the read count is logged, and only when something was read.
                if (gelen.Count > 0)
                    PoliceHavuzEkle();
                else
                    if (IsOkunan > 0)
                    PoliceLogEkle(IsOkunan + " adet kayıt okundu.", string.Empty);
            }
            catch (Exception ex)
            {
                log = Durum.Log(5);
                barDurum.Durum++;
                PoliceLogEkle(log, ex.Message);
            }

            return gelen;
        }

        /// <summary>
        /// Sends the whole gelen list in one asynchronous call on a new client, with the completion
        /// routed to the overload below.
        /// </summary>
        private void PoliceHavuzEkle()
        {
            PoliceLogEkle(IsOkunan + " adet kayıt okundu, " + IsTransfer + " adedi tanzim edildi.", string.Empty);

            PoliceServiceClient policeService = new PoliceServiceClient("ws", epPolice);
            policeService.HavuzEkleSPCompleted += PoliceHavuzEkle;
            policeService.HavuzEkleSPAsync(perKullanici, perSifre, gelen);
        }

        /// <summary>
        /// Reading e.Result throws when the service call failed, and the catch logs that. Records
        /// flagged Acente are added to IsKaydedilen. The unowned count is logged only when no
        /// record has that flag.
        /// </summary>
        private void PoliceHavuzEkle(object sender, HavuzEkleSPCompletedEventArgs e)
        {
            try
            {
                List<PoliceSurrogate> kaydedilenler = e.Result;
                if (kaydedilenler.Count() > 0)
                {
                    if (kaydedilenler.Where(a => a.Acente == true).Count() > 0)
                    {
                        IsKaydedilen = IsKaydedilen + kaydedilenler.Where(a => a.Acente == true).Count();
                        barDurum.Durum++;

                        PoliceLogEkle(IsOkunan + " adet kayıt okundu, " + IsKaydedilen + " adedi kaydedildi.", string.Empty);
                    }
                    else if (kaydedilenler.Where(a => a.Acente == false).Count() > 0)
                        PoliceLogEkle(IsKaydedilen + " adet kayıt okundu, " + kaydedilenler.Where(a => a.Acente == false).Count() + " adet sahipsiz tespit edildi.", Durum.Log(5));
                }
            }
            catch (Exception ex)
            {
                PoliceLogEkle(Durum.Log(5), ex.Message);
            }
        }

        /// <summary>
        /// Each log entry is sent on a new client as a fire-and-forget asynchronous call, so a
        /// failed log send is not seen here. The entry is stamped with the local time and the
        /// operator's PerID.
        /// </summary>
        private void PoliceLogEkle(string Aciklama, string Tanim)
        {
            PoliceLogSurregate PoliceLog = new PoliceLogSurregate();
            PoliceLog.TabloAdi = "HDI";
            PoliceLog.FormAdi = SirketAdi;
            PoliceLog.IslemTarihi = DateTime.Now;
            PoliceLog.LogIslemTipiNo = PoliceLogIslemTipi.Transfer;
            PoliceLog.LogAciklama = Aciklama;
            PoliceLog.LogTanim = Tanim;
            PoliceLog.PerID = PerID;

            PoliceServiceClient policeService = new PoliceServiceClient("ws", epPolice);
            policeService.PoliceLogEkleAsync(perKullanici, perSifre, PoliceLog);
        }

        /// <summary>
        /// Posts a form-encoded query for the baslangicTarihi to bitisTarihi range and the given
        /// channel, with the product and serial fields left empty. It returns the raw response
        /// body. A WebException is logged and yields an empty string, which Transfer and xmlOku
        /// treat as "no response".
        /// </summary>
        private string postData(string islemKanal)
        {
            string responseData = string.Empty;
            try
            {
                // These are process-wide settings on ServicePointManager, so they also affect
                // other HTTP requests made by the process.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                ServicePointManager.ServerCertificateValidationCallback = delegate (object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, SslPolicyErrors sslPolicyErrors)
                {
                    return sslPolicyErrors == SslPolicyErrors.None;
                };

                HttpWebRequest webrequest = (HttpWebRequest)WebRequest.Create("https://tvmservis2.denizhayat.com.tr/Tvmservis2/Service2.asmx");

                // The dates are inserted as given without URL encoding, so they must already be in
                // the form the service expects.
                string Request = "TarihAraligiListesi?BaslangicTarihi=" + baslangicTarihi + "&BitisTarihi=" + bitisTarihi + "&IslemKanal=" + islemKanal + "&UrunKodu=&SBTNo=";

                byte[] bytes = Encoding.UTF8.GetBytes(Request);

                webrequest.Method = "POST";
                webrequest.ContentLength = (long)bytes.Length;
                webrequest.UserAgent = "ClickAndGo";
                webrequest.Host = "tvmservis.denizhayat.com.tr";
                webrequest.ContentType = "application/x-www-form-urlencoded";
                webrequest.Accept = "application/xml, text/xml,*/*;";
                // Credentials travel as custom request headers, not in the form body.
                webrequest.Headers.Add("kullanici_adi:" + kullaniciAdi);
                webrequest.Headers.Add("sifre:" + sifre);

                Stream oPostStream = webrequest.GetRequestStream();

                oPostStream.Write(bytes, 0, bytes.Length);
                oPostStream.Close();

                WebResponse response = webrequest.GetResponse();
                WebHeaderCollection header = response.Headers;

                // The body is decoded as UTF-8 regardless of any charset the response declares.
                responseData = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
            }
            catch (WebException ex)
            {
                PoliceLogEkle(Durum.Log(5), ex.Message);
            }

            return responseData;
        }

        /// <summary>
        /// Each Root element in the document is one policy record. A malformed or unreadable
        /// document is logged once, while a bad record only increments IsHatali and the loop
        /// continues.
        /// </summary>
        public void xmlOku(string xml)
        {
            try
            {
                var file = default(XDocument);
                if (xml != string.Empty)
                {
                    file = XDocument.Parse(xml);
                }
                else
                {
                    file = XDocument.Load(Dosya);
                }

                var query2 = from p in file.Descendants("Root")
                             select p;

                // The count includes records that will later be skipped or fail, so IsOkunan
                // equals IsTransfer plus IsKayitli plus IsHatali only when no record fails after
                // being added.
                IsOkunan = IsOkunan + query2.Count();
                barDurum.Durum++;

                foreach (var item in query2)
                {
                    try
                    {
                        PoliceSurrogate police = new PoliceSurrogate();
                        bool var = kontrol.Where(a => a.PoliceNo == item.Element("POLICE_NO").Value).Count() > 0;
                        // With isKosullu false, a number found in kontrol is skipped. With
                        // isKosullu true, only found numbers are kept. Skipped records go to
                        // IsKayitli.
                        if ((var == false && isKosullu == false) || (var == true && isKosullu == true))
                        {
                            // A missing element throws NullReferenceException and an unparsable
                            // date throws FormatException. Either way the record drops to the
                            // catch below.
                            police.TanzimTarihi = DateTime.Parse(item.Element("DUZENLEME_GORDU").Value);
                            police.BaslangicTarihi = DateTime.Parse(item.Element("BASLAMA_TARIHI").Value);
                            police.BitisTarihi = DateTime.Parse(item.Element("BITIS_TARIHI").Value);
                            police.UrunKodu = item.Element("URUN_KODU").Value.ToString();
                            police.PoliceNo = item.Element("POLICE_NO").Value;
                            police.ZeyilNo = item.Element("EKNO").Value.ToString();
                            police.YenilemeNo = item.Element("ENO").Value.ToString();
                            police.SirketAdi = "Hdi Sigorta";
                            police.SirketKodu = "HDI";
                            police.DKomisyon = 0;
                            police.SirketID = SirketSifre;
                            police.Ay = police.TanzimTarihi.Month;
                            police.Yil = police.TanzimTarihi.Year;
                            police.SanalPos = SanalPos;
                            police.AcenteNo = acenteKodu;
                            // Points are swapped for commas before parsing with the current
                            // culture, so "123.45" is parsed as "123,45".
                            police.NetPrim = decimal.Parse(item.Element("NET_PRIM").Value.Replace('.', ','));
                            police.BrutPrim = decimal.Parse(item.Element("BRUT_PRIM").Value.Replace('.', ','));
                            police.Komisyon = decimal.Parse(item.Element("KOMISYON").Value.Replace('.', ','));
                            police.GiderVergisi = decimal.Parse(item.Element("GIDER_VERGISI").Value.Replace('.', ','));
                            police.NetPrimTL = police.NetPrim;
                            police.BrutPrimTL = police.BrutPrim;
                            police.KomisyonTL = police.Komisyon;
                            police.GiderVergisiTL = police.GiderVergisi;

                            // Each insured element overwrites the same fields, so when several are
                            // listed the last one's values remain.
                            foreach (var item2 in item.Element("SIGORTALILAR").Elements("SIGORTALI"))
                            {
                                string adi = item2.Element("ADI").Value.Trim();
                                // The last space splits the surname off. For example, "Ali Veli
                                // Kaya" gives surname "Kaya" and name "Ali Veli", while "Ali" has
                                // no space and gives name "Ali" with an empty surname.
                                int bosluk = adi.LastIndexOf(' ');
                                police.SigortaliSoyadi = bosluk > 0 ? adi.Substring(bosluk + 1) : string.Empty;
                                police.SigortaliAdi = bosluk > 0 ? adi.Substring(0, bosluk).Trim() : adi;
                                police.SigortaliAdres = item2.Element("ADRESI").Value;
                                police.SigortaliIlAdi = item2.Element("IL").Value;
                                police.SigortaliIlceAdi = item2.Element("ILCE").Value;
                                police.TCVergiNo = item2.Element("TC_KIMLIK_NO").Value;
                                // An 11-character number is taken as a personal ID, with identity
                                // type 0. Any other length gets type 1.
                                police.isTC = (police.TCVergiNo.Length == 11);
                                police.SKimlikTipi = (police.TCVergiNo.Length == 11) ? 0 : 1;
                            }

                            police.Kur = 1.0f;
                            police.DovizTipi = "TL";
                            string adlar = item.Element("SETTEN_ADI").Value.Trim();
                            int ayrac = adlar.LastIndexOf(' ');
                            police.SigortaEttirenSoyadi = ayrac > 0 ? adlar.Substring(ayrac + 1) : string.Empty;
                            police.SigortaEttirenAdi = ayrac > 0 ? adlar.Substring(0, ayrac).Trim() : adlar;
                            // The policyholder's personal ID is preferred over the tax number. If
                            // both are empty, the policyholder ID fields stay unset.
                            if (item.Element("SETTEN_T_C_KIMLIK_NO").Value != null && item.Element("SETTEN_T_C_KIMLIK_NO").Value != string.Empty)
                            {
                                police.SigortaEttirenTCVergi = item.Element("SETTEN_T_C_KIMLIK_NO").Value;
                                police.SigortaEttirenisTC = true;
                                police.SEKimlikTipi = (police.SigortaEttirenTCVergi.Length == 11) ? 0 : 1;
                            }
                            else if (item.Element("SETTEN_VERGI_NO").Value != null && item.Element("SETTEN_VERGI_NO").Value != string.Empty)
                            {
                                police.SigortaEttirenTCVergi = item.Element("SETTEN_VERGI_NO").Value;
                                police.SigortaEttirenisTC = false;
                                police.SEKimlikTipi = (police.SigortaEttirenTCVergi.Length == 11) ? 0 : 1;
                            }

                            // These fields are still null only when the record had no insured
                            // elements, in which case the policyholder's name and ID are used for
                            // the insured.
                            if (police.SigortaliAdi == null)
                                police.SigortaliAdi = police.SigortaEttirenAdi;
                            if (police.SigortaliSoyadi == null)
                                police.SigortaliSoyadi = police.SigortaEttirenSoyadi;

                            if (police.SigortaliSoyadi == null)
                                police.SigortaliSoyadi = police.SigortaEttirenSoyadi;

                            if (police.TCVergiNo == null)
                                police.isTC = police.SigortaEttirenisTC;

                            if (police.TCVergiNo == null)
                                police.TCVergiNo = police.SigortaEttirenTCVergi;

                            // A single installment is built for the full gross premium, dated at
                            // the issue date and marked unpaid.
                            police.Taksit = new List<TaksitlerSurregate>();
                            TaksitlerSurregate taksit = new TaksitlerSurregate();
                            taksit.TaksitNo = 1;
                            taksit.Tarih = Convert.ToDateTime(police.TanzimTarihi);
                            taksit.Tutar = police.BrutPrim;
                            taksit.OdenenTutar = 0;
                            taksit.AlinanTutar = 0;
                            taksit.SanalPos = police.SanalPos;
                            taksit.isPolice = false;
                            taksit.isSirket = true;
                            police.Taksit.Add(taksit);

                            try
                            {
                                // A positive gross premium gives "ZYT"; zero or negative gives
                                // "IPT". For example, 150 gives "ZYT" and -150 gives "IPT".
                                police.ZeyilKodu = (police.BrutPrim > 0) ? "ZYT" : "IPT";
                            }
                            catch { }
                            try
                            {
                                // The branch is looked up by company code and product code. When
                                // there is no match, BransNo is set to 19 and Brans is left unset.
                                Branslar.Brans brans = Branslar.branslar.Find(p => p.SirketKodu == "HDI" && p.YapKayKodu == item.Element("URUN_KODU").Value.ToString());
                                if (brans != null)
                                {
                                    police.Brans = brans.BransAdi;
                                    police.BransNo = brans.BransNo;
                                }
                                else
                                    police.BransNo = 19;
                            }
                            catch { }

                            police.isPolice = false;
                            // The full name is built from the parts split earlier, giving "Ali
                            // Veli Kaya" back for the example above.
                            police.SigortaliUnvan = police.SigortaliAdi + " " + police.SigortaliSoyadi;
                            police.DisAcente = isDisAcente;
                            gelen.Add(police);
                            IsTransfer++;
                            barDurum.Durum++;
                        }
                        else
                            IsKayitli++;
                        barDurum.Durum++;
                    }
                    catch
                    {
                        IsHatali++;
                        barDurum.Durum++;
                    }
                }
            }
            catch (Exception ex)
            {
                PoliceLogEkle(Durum.Log(5), ex.Message);
            }
        }
    }
}
