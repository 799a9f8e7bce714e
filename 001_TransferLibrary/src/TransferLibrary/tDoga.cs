/*
 * Logs in to a remote web site with kullaniciAdi and sifre over HttpWebRequest, then runs one job
 * on that session: policy transfer, identity or tax-number lookup, plate lookup, claims list,
 * collections report, PDF retrieval or policy checks. Every public job starts with the same chain:
 * loginOl, internalDegerAl, internalDegerAl1 and linkAl. This chain fills the shared fields
 * kukiler (cookies) and oturumKodu (session code), and later steps such as linkAl1 and linkAl2
 * read them. Claims and collection records are collected into the hasar and tahsilat lists and
 * sent to a PoliceServiceClient at epPolice in batches of 100. Any step can set dur to stop the
 * remaining steps of MernisSorgu and PlakaSorgu, and barDurum.Durum is incremented as steps finish
 * so a caller can show progress.
 */
using HtmlAgilityPack;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;
using System.Web;
using BeltaVik;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    public partial class tDoga
    {
        /// <summary>
        /// Endpoint passed to every PoliceServiceClient created by hasarGonder and tahsilatGonder.
        /// </summary>
        public EndpointAddress epPolice;

        public int IsDogaOkunan;

        /// <summary>
        /// Stop flag. birinciKuki sets it when a request fails, loginOl sets it when the login
        /// reply contains the failure text, and linkAl2 sets it when no page key is found.
        /// MernisSorgu and PlakaSorgu check it before each step; nothing here sets it back to
        /// false.
        /// </summary>
        public bool dur;

        public bool SanalPos;

        public int IsOkunan;

        public int IsTransfer;

        public int IsKaydedilen;

        public int IsKayitli;

        public int IsHatali;

        public int SirketSifre;

        public int PerID;

        public bool isFolder;

        public bool isDelete;

        public DateTime t1;

        public DateTime t2;

        /// <summary>
        /// Reset to false at the start of each public job.
        /// </summary>
        private bool islemTamamlandi;

        public bool isMailAlindi;

        public bool isSSL;

        public bool isDisAcente;

        public int Limit;

        public TimeSpan Fark;

        /// <summary>
        /// Passed unchanged as the last argument of every TahsilatHavuzuKaydetAsync call.
        /// </summary>
        public bool TahsilatEsitle;

        public bool isKosullu;

        /// <summary>
        /// Set to 1 by linkAl2 when the page key cannot be found.
        /// </summary>
        public int hatakodu;

        public JObject KisiselBilgilerJson;

        public JToken KisiselBilgilerJToken;

        public JToken KisiselBilgilerJToken1;

        /// <summary>
        /// Progress counter; the public jobs add one to Durum after most steps, including in their
        /// catch blocks.
        /// </summary>
        public tbar.BarDurum barDurum = new tbar.BarDurum();

        private System.Timers.Timer zamanlayici = new System.Timers.Timer();

        /// <summary>
        /// Returned by policekontrolEt.
        /// </summary>
        private List<PoliceSurrogate> kontrolPoliceleri = new List<PoliceSurrogate>();

        public List<HavuzKontrol> kontrol = new List<HavuzKontrol>();

        /// <summary>
        /// Policies whose numbers pdftransfer visits one by one.
        /// </summary>
        public List<PoliceSurrogate> police = new List<PoliceSurrogate>();

        public List<PoliceEklerSurregate> ekler = new List<PoliceEklerSurregate>();

        /// <summary>
        /// Claim records; hasartransfer returns this list and, when it is not empty, hasarGonder
        /// uploads it.
        /// </summary>
        public List<HasarSurregate> hasar = new List<HasarSurregate>();

        /// <summary>
        /// Collection records; tahsilattransfer returns this list and, when it is not empty,
        /// tahsilatGonder uploads it.
        /// </summary>
        public List<TahsilatHavuzuSurregate> tahsilat = new List<TahsilatHavuzuSurregate>();

        /// <summary>
        /// Policy being worked on. policeKontrol points it at each element of the caller's list,
        /// and PoliceTekTransfer writes PoliceNo and ZeyilNo into whatever object it currently
        /// references.
        /// </summary>
        private PoliceSurrogate aktifPolice = new PoliceSurrogate();

        public string log = string.Empty;

        private string deger1 = string.Empty;

        public string Folder = string.Empty;

        public string Klasor = string.Empty;

        public string kullaniciAdi = string.Empty;

        public string sifre = string.Empty;

        public string perKullanici = string.Empty;

        public string perSifre = string.Empty;

        public string acentekodu = string.Empty;

        public string SirketAdi = string.Empty;

        /// <summary>
        /// Defaults to true, so every request goes through the proxy address in proxy unless a
        /// caller clears this. Degiskenler.isProxySifreKullan also turns the proxy on and adds
        /// credentials.
        /// </summary>
        public bool isProxy = true;

        public string proxy = string.Empty;

        public string EPosta = string.Empty;

        public string GelenEposta = string.Empty;

        public string EPostaSifre = string.Empty;

        public string EPostaHost = string.Empty;

        public bool isPOP = true;

        /// <summary>
        /// Page key cut out of the linkAl2 response.
        /// </summary>
        private string sayfaAnahtari = string.Empty;

        private string deger2 = string.Empty;

        /// <summary>
        /// Product link cut out of the linkAl1 response and appended to the linkAl2 request URL; it
        /// keeps its old value when linkAl1 finds no match.
        /// </summary>
        private string urunLinki = string.Empty;

        private string deger3 = string.Empty;

        private string deger4 = string.Empty;

        private string deger5 = string.Empty;

        public string tcNo = string.Empty;

        public string sAdi = string.Empty;

        public string sSoyadi = string.Empty;

        public string sDogumTar = string.Empty;

        public string sDogumYeri = string.Empty;

        public string cinsiyet = string.Empty;

        public string sBabaAdi = string.Empty;

        public string medenihali = string.Empty;

        public string PasaportNo = string.Empty;

        public string Uyruk = string.Empty;

        public string sMahalle = string.Empty;

        public string sCadde = string.Empty;

        public string sSokak = string.Empty;

        public string sApartman = string.Empty;

        public string ilAdi = string.Empty;

        public string ilKodu = string.Empty;

        public string ilceAdi = string.Empty;

        public string ilceKodu = string.Empty;

        public string ilceKodu1 = string.Empty;

        public string AcikAdres = string.Empty;

        public string UavtIlKodu = string.Empty;

        public string UavtIlceKodu = string.Empty;

        public string UavtKoyKodu = string.Empty;

        public string UavtMahalleKodu = string.Empty;

        public string UavtCsbmKodu = string.Empty;

        public string UavtBinaKodu = string.Empty;

        public string UavtDaireKodu = string.Empty;

        public string UavtMusteriAdresKodu = string.Empty;

        public string sAnaAdi = string.Empty;

        public string sMedeniHali = string.Empty;

        public string Cadde = string.Empty;

        public string Mahalle = string.Empty;

        public string Sokak = string.Empty;

        public string Apartman_Adi = string.Empty;

        public string Kapi_No = string.Empty;

        public string Daire_No = string.Empty;

        public string Semt = string.Empty;

        public string SbmIlAdi = string.Empty;

        public string SbmIlceAdi = string.Empty;

        public string SbmIlKodu = string.Empty;

        public string SbmIlceKodu = string.Empty;

        public string gercektuzel = string.Empty;

        /// <summary>
        /// Product code. It is appended to the linkAl1 URL, and its value selects the parsing
        /// branch in linkAl1, the Referer in linkAl2 and the lookup that PlakaSorgu runs.
        /// </summary>
        public string urunKodu = string.Empty;

        public string plaka0 = string.Empty;

        public string plaka1 = string.Empty;

        public string plaka2 = string.Empty;

        /// <summary>
        /// Error text set by linkAl2 when the page key is missing.
        /// </summary>
        public string hatalog = string.Empty;

        private bool ilkIstek = true;

        private string deger6 = string.Empty;

        private string deger7 = string.Empty;

        /// <summary>
        /// Cookies captured by birinciKuki. Each request copies them into a new CookieContainer, so
        /// each call to birinciKuki replaces the set that later requests send.
        /// </summary>
        public List<CookieBilgisi> kukiler = new List<CookieBilgisi>();

        /// <summary>
        /// Session code cut out of the login reply; internalDegerAl appends it to its URL,
        /// internalDegerAl1 posts it, and internalDegerAl1 and linkAl use it in the Referer.
        /// </summary>
        private string oturumKodu = string.Empty;

        private string deger8 = string.Empty;

        private string deger9 = string.Empty;

        private string deger10 = string.Empty;

        private string deger11 = string.Empty;

        private string deger12 = string.Empty;

        private string deger13 = string.Empty;

        private string deger14 = string.Empty;

        private string deger15 = string.Empty;

        private string deger16 = string.Empty;

        /// <summary>
        /// Number of the policy pdftransfer is currently on, set before jqf runs for that policy.
        /// </summary>
        private string pdfPoliceNo = string.Empty;

        private string deger17 = string.Empty;

        private string deger18 = string.Empty;

        public tDoga()
        {
        }

        /// <summary>
        /// Runs the login chain and then the three transfer steps. The result is whatever
        /// geriyePoliceTransferiBaslat returns. An exception from any step, including a failed
        /// login, skips the rest and returns false after logging.
        /// </summary>
        public bool transfer()
        {
            bool flag = false;
            try
            {
                log = Durum.Log(0);
                barDurum.Durum++;
                // The first progress entry is logged before any network call.
                LogEkle(dz.ctf(-1751888187), string.Empty);
                // Whether a transfer step reads this flag is not visible here; it is only reset
                // before the session starts.
                islemTamamlandi = false;
                loginOl();
                barDurum.Durum++;
                internalDegerAl();
                internalDegerAl1();
                linkAl();
                barDurum.Durum++;
                geriyePoliceTransferi();
                barDurum.Durum++;
                geriyePoliceTransferi1();
                barDurum.Durum++;
                flag = geriyePoliceTransferiBaslat();
                barDurum.Durum++;
            }
            catch
            {
                log = Durum.Log(5);
                barDurum.Durum++;
                LogEkle(log, dz.ctf(-1751787449));
            }
            return flag;
        }

        /// <summary>
        /// Looks up a person or company on the session and returns true only when sAdi ends up
        /// non-empty. Each step runs only while dur is false, so a failed cookie request or a
        /// rejected login skips everything after it. There is no try block, so an exception thrown
        /// by a request goes straight to the caller.
        /// </summary>
        public bool MernisSorgu()
        {
            if (!dur)
            {
                loginOl();
            }
            if (!dur)
            {
                internalDegerAl();
            }
            if (!dur)
            {
                internalDegerAl1();
            }
            if (!dur)
            {
                linkAl();
            }
            if (!dur)
            {
                klozvenotlar();
                barDurum.Durum++;
                // gercektuzel selects the lookup: if it equals the fixed value, personal details
                // are fetched with kisiselBilgiler; any other value, including empty, uses
                // verginoal.
                if (gercektuzel == dz.ctf(-1751772965))
                {
                    kisiselBilgiler();
                    barDurum.Durum++;
                }
                else
                {
                    verginoal();
                    barDurum.Durum++;
                }
            }
            // Success is judged only by sAdi, so a value left from an earlier run on the same
            // instance also counts.
            return sAdi != string.Empty;
        }

        /// <summary>
        /// Runs the login chain, then linkAl1 and linkAl2 to reach the product page, then the
        /// identity lookup and a plate lookup. flag becomes false only when an exception escapes. A
        /// step skipped because dur is set still leaves the result true.
        /// </summary>
        public bool PlakaSorgu()
        {
            bool flag = true;
            try
            {
                islemTamamlandi = false;
                if (!dur)
                {
                    loginOl();
                }
                barDurum.Durum++;
                if (!dur)
                {
                    internalDegerAl();
                }
                if (!dur)
                {
                    internalDegerAl1();
                }
                if (!dur)
                {
                    linkAl();
                }
                if (!dur)
                {
                    linkAl1();
                }
                if (!dur)
                {
                    linkAl2();
                }
                if (!dur)
                {
                    klozvenotlar();
                    // Same person-or-company choice as in MernisSorgu; these two calls are not
                    // guarded by dur.
                    if (gercektuzel == dz.ctf(-1751772965))
                    {
                        kisiselBilgiler();
                    }
                    else
                    {
                        verginoal();
                    }
                    // When urunKodu equals the fixed product value, plakaSorgu runs; for any other
                    // value, plakaSorguKasko runs.
                    if (urunKodu == dz.ctf(-1751810556))
                    {
                        if (!dur)
                        {
                            plakaSorgu();
                        }
                    }
                    else if (!dur)
                    {
                        plakaSorguKasko();
                    }
                }
            }
            catch (Exception)
            {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Runs the login chain and the report-selection steps, then uploads whatever
        /// hasarListesiAl left in hasar. Exceptions are swallowed, so the caller always gets the
        /// hasar list back, possibly partly filled or empty.
        /// </summary>
        public List<HasarSurregate> hasartransfer()
        {
            try
            {
                islemTamamlandi = false;
                loginOl();
                barDurum.Durum++;
                internalDegerAl();
                internalDegerAl1();
                linkAl();
                barDurum.Durum++;
                hasarListesi();
                barDurum.Durum++;
                hasarListesi1();
                barDurum.Durum++;
                hasarRaporSec();
                barDurum.Durum++;
                hasarRaporSec1();
                barDurum.Durum++;
                hasarRaporSec2();
                barDurum.Durum++;
                hasarRaporSec3();
                barDurum.Durum++;
                hasarRaporSec4();
                barDurum.Durum++;
                hasarListesiAl();
                barDurum.Durum++;
                if (hasar.Count > 0)
                {
                    hasarGonder();
                }
                else if (IsOkunan > 0)
                {
                    LogEkle(IsOkunan.ToString() + dz.ctf(-1751875816), string.Empty);
                }
            }
            catch
            {
            }
            return hasar;
        }

        /// <summary>
        /// Splits hasar into slices of 100 and sends each slice with its own asynchronous
        /// HasarEkleAsync call. The method returns without waiting for any reply. num1 is the
        /// number of slices, rounded up; for 250 records num is 2, and 200 &lt; 250 makes num1 3.
        /// The loop runs i from 0 to num1 inclusive, so it sends Skip(0), Skip(100), Skip(200) and
        /// Skip(300), which are 100, 100, 50 and 0 records. For exactly 200 records num1 stays 2,
        /// and three calls are sent, the last one empty.
        /// </summary>
        private void hasarGonder()
        {
            LogEkle(IsOkunan.ToString() + dz.ctf(-1751879491) + IsTransfer.ToString() + dz.ctf(-1751879547), string.Empty);
            int num = hasar.Count / 100;
            int num1;
            if (num * 100 >= hasar.Count<HasarSurregate>())
            {
                num1 = num;
            }
            else
            {
                num1 = num + 1;
                num = num1;
            }
            int num2 = num1;
            for (int i = 0; i <= num2; i++)
            {
                // Half a second pause between starting each batch request.
                Thread.Sleep(500);
                PoliceServiceClient policeServiceClient = new PoliceServiceClient(dz.ctf(-1751816097), epPolice);
                // The handler is attached before the async call starts so its completion reaches
                // hasarEkleTamamlandi.
                policeServiceClient.HasarEkleCompleted += new EventHandler<HasarEkleCompletedEventArgs>(hasarEkleTamamlandi);
                policeServiceClient.HasarEkleAsync(perKullanici, perSifre, hasar.Skip<HasarSurregate>(100 * i).Take<HasarSurregate>(100).ToList<HasarSurregate>());
            }
        }

        /// <summary>
        /// Completion handler for each claims batch. Reading e.Result rethrows any error from the
        /// service call, and the catch writes that error's message to the log.
        /// </summary>
        private void hasarEkleTamamlandi(object obj, HasarEkleCompletedEventArgs e)
        {
            try
            {
                _ = e.Result;
            }
            catch (Exception ex)
            {
                LogEkle(ex.Message, dz.ctf(-1751787449));
            }
        }

        /// <summary>
        /// Runs the login chain, opens the reports and walks the steps of the collections report in
        /// a fixed order, then uploads whatever tahsilatRaporuAl left in tahsilat. Exceptions are
        /// swallowed, and the tahsilat list is returned in every case.
        /// </summary>
        public List<TahsilatHavuzuSurregate> tahsilattransfer()
        {
            try
            {
                islemTamamlandi = false;
                loginOl();
                barDurum.Durum++;
                internalDegerAl();
                internalDegerAl1();
                linkAl();
                barDurum.Durum++;
                tumRaporlar();
                barDurum.Durum++;
                tahsilatRaporu();
                barDurum.Durum++;
                tahsilatRaporu1();
                barDurum.Durum++;
                tahsilatRaporu2();
                barDurum.Durum++;
                tahsilatRaporu3();
                barDurum.Durum++;
                tahsilatRaporu4();
                barDurum.Durum++;
                tahsilatRaporu5();
                barDurum.Durum++;
                tahsilatRaporu6();
                barDurum.Durum++;
                tahsilatRaporu7();
                barDurum.Durum++;
                tahsilatRaporu8();
                barDurum.Durum++;
                tahsilatRaporu9();
                barDurum.Durum++;
                tahsilatRaporu10();
                barDurum.Durum++;
                tahsilatRaporuAl();
                barDurum.Durum++;
                if (tahsilat.Count > 0)
                {
                    tahsilatGonder();
                }
                else if (IsOkunan > 0)
                {
                    LogEkle(IsOkunan.ToString() + dz.ctf(-1751851509), string.Empty);
                }
            }
            catch
            {
            }
            return tahsilat;
        }

        /// <summary>
        /// Same batching as hasarGonder: slices of 100, one new client per slice, i running from 0
        /// to the rounded-up slice count inclusive. Each call also passes TahsilatEsitle. Unlike
        /// hasarGonder, there is no pause between calls.
        /// </summary>
        private void tahsilatGonder()
        {
            LogEkle(IsOkunan.ToString() + dz.ctf(-1751851098) + IsTransfer.ToString() + dz.ctf(-1751851123), string.Empty);
            int num = tahsilat.Count / 100;
            int num1;
            if (num * 100 >= tahsilat.Count<TahsilatHavuzuSurregate>())
            {
                num1 = num;
            }
            else
            {
                num1 = num + 1;
                num = num1;
            }
            int num2 = num1;
            for (int i = 0; i <= num2; i++)
            {
                PoliceServiceClient policeServiceClient = new PoliceServiceClient(dz.ctf(-1751816097), epPolice);
                policeServiceClient.TahsilatHavuzuKaydetCompleted += new EventHandler<TahsilatHavuzuKaydetCompletedEventArgs>(tahsilatKaydetTamamlandi);
                policeServiceClient.TahsilatHavuzuKaydetAsync(perKullanici, perSifre, tahsilat.Skip<TahsilatHavuzuSurregate>(100 * i).Take<TahsilatHavuzuSurregate>(100).ToList<TahsilatHavuzuSurregate>(), TahsilatEsitle);
            }
        }

        /// <summary>
        /// Runs when each collection batch completes. Its body is empty, so the result of each
        /// batch is not read and nothing is logged.
        /// </summary>
        private void tahsilatKaydetTamamlandi(object obj, TahsilatHavuzuKaydetCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Logs in, then runs the jqd to jqj steps once for each policy in the police field.
        /// pdfPoliceNo is set between jqe and jqf, so from jqf onward the steps see the current
        /// policy number. flag is not assigned in the shown code, and an exception ends the loop
        /// and is turned into a log status.
        /// </summary>
        public bool pdftransfer()
        {
            bool flag = false;
            try
            {
                islemTamamlandi = false;
                loginOl();
                barDurum.Durum++;
                internalDegerAl();
                internalDegerAl1();
                linkAl();
                barDurum.Durum++;
                foreach (PoliceSurrogate policeSurrogate in police)
                {
                    jqd();
                    jqe();
                    pdfPoliceNo = policeSurrogate.PoliceNo;
                    jqf();
                    jqg();
                    jqh();
                    jqi();
                    jqj();
                }
            }
            catch (Exception)
            {
                log = Durum.Log(5);
                barDurum.Durum++;
            }
            return flag;
        }

        /// <summary>
        /// The parameter police hides the field of the same name, so this walks the caller's list
        /// rather than the police field. For each policy it opens the search menu again and
        /// searches by its number with a fixed second argument. Because aktifPolice refers to the
        /// list element itself, any change made through aktifPolice shows in the list that is
        /// returned. Exceptions end the loop early, and the list is still returned.
        /// </summary>
        public List<PoliceSurrogate> policeKontrol(List<PoliceSurrogate> police)
        {
            try
            {
                islemTamamlandi = false;
                loginOl();
                barDurum.Durum++;
                internalDegerAl();
                internalDegerAl1();
                linkAl();
                barDurum.Durum++;
                foreach (PoliceSurrogate policeSurrogate in police)
                {
                    policeAraMenu();
                    barDurum.Durum++;
                    policeAraMenu1();
                    barDurum.Durum++;
                    // Set before policeAraMenu2 so that code working on the search result has the
                    // current policy in aktifPolice.
                    aktifPolice = policeSurrogate;
                    policeAraMenu2(policeSurrogate.PoliceNo, dz.ctf(-1751815979));
                    barDurum.Durum++;
                }
            }
            catch (Exception)
            {
            }
            return police;
        }

        /// <summary>
        /// Runs the login chain, then the policy list, report, Excel and read steps in that order.
        /// The return value is the private kontrolPoliceleri list; on an exception it is returned
        /// as it stands and the log status is set.
        /// </summary>
        public List<PoliceSurrogate> policekontrolEt()
        {
            try
            {
                islemTamamlandi = false;
                loginOl();
                barDurum.Durum++;
                internalDegerAl();
                internalDegerAl1();
                linkAl();
                barDurum.Durum++;
                policeListesi();
                barDurum.Durum++;
                RaporCagir();
                barDurum.Durum++;
                ExcelHazirla();
                barDurum.Durum++;
                policeListesiOku();
                barDurum.Durum++;
            }
            catch
            {
                log = Durum.Log(5);
                barDurum.Durum++;
            }
            return kontrolPoliceleri;
        }

        /// <summary>
        /// Fetches one policy by number and endorsement number through the search menus and returns
        /// the result of policeGoruntuleme. Any exception makes it return a new, empty
        /// PoliceSurrogate.
        /// </summary>
        public PoliceSurrogate PoliceTekTransfer(string PoliceNo, string ZeyilNo)
        {
            PoliceSurrogate policeSurrogate = new PoliceSurrogate();
            try
            {
                islemTamamlandi = false;
                loginOl();
                barDurum.Durum++;
                internalDegerAl();
                internalDegerAl1();
                linkAl();
                barDurum.Durum++;
                // These two writes change the object aktifPolice already references rather than a
                // new one. After a policeKontrol call, that object is the last policy of the list
                // passed there.
                aktifPolice.PoliceNo = PoliceNo;
                aktifPolice.ZeyilNo = ZeyilNo;
                policeAraMenu();
                barDurum.Durum++;
                policeAraMenu1();
                barDurum.Durum++;
                policeAraMenu2(PoliceNo, ZeyilNo);
                policeAraMenu3();
                barDurum.Durum++;
                policeAraMenu4();
                barDurum.Durum++;
                policeAraMenu5();
                barDurum.Durum++;
                policeSurrogate = policeGoruntuleme();
                barDurum.Durum++;
            }
            catch
            {
            }
            return policeSurrogate;
        }

        /// <summary>
        /// Clears kukiler and rebuilds it from the response headers of a plain download of link.
        /// Every regex match in the header text is handed to degerAl. Any failure, such as a
        /// network error, is caught, stored in log and sets dur, leaving kukiler empty.
        /// </summary>
        public void birinciKuki(string link)
        {
            kukiler.Clear();
            WebClient webClient = new WebClient();
            // Same proxy rule as every request in this class: the proxy is used if isProxy is set
            // or if proxy credentials are enabled, and the credentials are attached only in the
            // second case.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                webClient.Proxy = webProxy;
            }
            try
            {
                webClient.DownloadData(link);
                WebHeaderCollection responseHeaders = webClient.ResponseHeaders;
                // ToString of the header collection gives all headers as text, so the regex runs
                // over every header line at once.
                MatchCollection matchCollections = (new Regex(dz.ctf(-1751767904), RegexOptions.IgnoreCase)).Matches(responseHeaders.ToString());
                if (matchCollections.Count > 0)
                {
                    foreach (Match match in matchCollections)
                    {
                        degerAl(match.Value);
                    }
                }
            }
            catch (Exception exception)
            {
                log = exception.Message;
                dur = true;
            }
        }

        /// <summary>
        /// Builds one cookie from a header match. It skips the first 12 characters of metin and
        /// copies characters into Name until the separator. Value is then everything after the
        /// separator except the last character of metin. For a 30-character match with the
        /// separator at index 17, Value is the 11 characters from index 18 to 28. If no separator
        /// is found, Value is never assigned, and a match of 12 characters or fewer gives a cookie
        /// with no name. The cookie is added either way.
        /// </summary>
        public void degerAl(string metin)
        {
            CookieBilgisi cookieBilgisi = new CookieBilgisi();
            for (int i = 12; i < metin.Length; i++)
            {
                if (metin.Substring(i, 1) != dz.ctf(-1751783641))
                {
                    cookieBilgisi.Name = string.Concat(cookieBilgisi.Name, metin.Substring(i, 1));
                }
                else
                {
                    cookieBilgisi.Value = metin.Substring(i + 1, metin.Length - i - 2);
                    break;
                }
            }
            kukiler.Add(cookieBilgisi);
        }

        /// <summary>
        /// Logs in and sets oturumKodu. It switches the process-wide ServicePointManager to TLS
        /// 1.0, 1.1 and 1.2, which affects every later request in the process. The form body is a
        /// template with the user name and password put into it. It refreshes kukiler with
        /// birinciKuki, posts the body and reads the reply. Network and HTTP errors are not caught
        /// here and reach the caller.
        /// </summary>
        public string loginOl()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
            string str = dz.ctf(-1751767927);
            str = str.Replace(dz.ctf(-1751768024), kullaniciAdi);
            str = str.Replace(dz.ctf(-1751768010), sifre);
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            // The request is created before birinciKuki runs, but its CookieContainer is filled
            // afterwards from the refreshed kukiler, so the new cookies are sent.
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(dz.ctf(-1751768056));
            birinciKuki(dz.ctf(-1751782066));
            CookieContainer cookieContainers = new CookieContainer();
            foreach (CookieBilgisi kuki in kukiler)
            {
                cookieContainers.Add(new Uri(dz.ctf(-1751782066)), new System.Net.Cookie(kuki.Name, kuki.Value));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = webProxy;
            }
            httpWebRequest.Headers.Add(dz.ctf(-1751767993));
            httpWebRequest.Method = dz.ctf(-1751901272);
            httpWebRequest.ContentLength = bytes.Length;
            httpWebRequest.CookieContainer = cookieContainers;
            httpWebRequest.Referer = dz.ctf(-1751782066);
            httpWebRequest.Accept = dz.ctf(-1751876674);
            httpWebRequest.UserAgent = dz.ctf(-1751767639);
            httpWebRequest.ContentType = dz.ctf(-1751901249);
            httpWebRequest.Host = dz.ctf(-1751767558);
            // ContentLength is already set to the byte count, so exactly these bytes must be
            // written before GetResponse.
            Stream requestStream = httpWebRequest.GetRequestStream();
            requestStream.Write(bytes, 0, bytes.Length);
            requestStream.Close();
            WebResponse response = httpWebRequest.GetResponse();
            string str1 = (new StreamReader(response.GetResponseStream())).ReadToEnd();
            try
            {
                // A failure marker found at index 2 or later means the login was rejected: log and
                // dur are set and the reply is returned without reading a session code. A marker
                // at index 0 or 1 is not counted.
                if (str1.IndexOf(dz.ctf(-1751767585)) > 1)
                {
                    log = dz.ctf(-1751875872);
                    dur = true;
                    return str1;
                }
            }
            catch
            {
            }
            // The session code starts 21 characters after the start marker and ends one character
            // before the end marker, which is searched from that start. With the start marker at
            // 100 and the end marker at 140, the code is taken from 121 to 138 (18 characters). If
            // the end marker is missing, num is -2, and Substring throws
            // ArgumentOutOfRangeException, which reaches the caller.
            int length = str1.IndexOf(dz.ctf(-1751767780)) + 21;
            int num = str1.IndexOf(dz.ctf(-1751793878), length) - 1;
            oturumKodu = str1.Substring(length, num - length);
            return str1;
        }

        /// <summary>
        /// Requests the page addressed by oturumKodu with the current cookies, without following
        /// redirects, and decodes the body with a fixed encoding. Every caller here discards the
        /// returned body, so the request itself, made between loginOl and internalDegerAl1, is the
        /// step the chain needs.
        /// </summary>
        public string internalDegerAl()
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(string.Concat(dz.ctf(-1751767712), oturumKodu));
            CookieContainer cookieContainers = new CookieContainer();
            foreach (CookieBilgisi kuki in kukiler)
            {
                cookieContainers.Add(new Uri(dz.ctf(-1751782066)), new System.Net.Cookie(kuki.Name, kuki.Value));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = webProxy;
            }
            httpWebRequest.AllowAutoRedirect = false;
            httpWebRequest.Method = dz.ctf(-1751902043);
            httpWebRequest.CookieContainer = cookieContainers;
            httpWebRequest.Referer = dz.ctf(-1751782066);
            httpWebRequest.Accept = dz.ctf(-1751901845);
            httpWebRequest.UserAgent = dz.ctf(-1751877300);
            httpWebRequest.Host = dz.ctf(-1751767558);
            httpWebRequest.Headers.Add(dz.ctf(-1751901766));
            WebResponse response = httpWebRequest.GetResponse();
            return (new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(dz.ctf(-1751901793)))).ReadToEnd();
        }

        /// <summary>
        /// Posts a form carrying oturumKodu. It first calls birinciKuki again, which clears kukiler
        /// and fetches a new cookie set. That new set is what this request and every later request
        /// send. The Referer is the page internalDegerAl requested.
        /// </summary>
        public string internalDegerAl1()
        {
            string str = string.Concat(dz.ctf(-1751767385), oturumKodu, dz.ctf(-1751869619));
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(dz.ctf(-1751767371));
            birinciKuki(dz.ctf(-1751782066));
            CookieContainer cookieContainers = new CookieContainer();
            foreach (CookieBilgisi kuki in kukiler)
            {
                cookieContainers.Add(new Uri(dz.ctf(-1751782066)), new System.Net.Cookie(kuki.Name, kuki.Value));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = webProxy;
            }
            httpWebRequest.Headers.Add(dz.ctf(-1751767329));
            httpWebRequest.Method = dz.ctf(-1751901272);
            httpWebRequest.ContentLength = bytes.Length;
            httpWebRequest.CookieContainer = cookieContainers;
            httpWebRequest.Referer = string.Concat(dz.ctf(-1751767712), oturumKodu);
            httpWebRequest.Accept = dz.ctf(-1751889600);
            httpWebRequest.UserAgent = dz.ctf(-1751767639);
            httpWebRequest.ContentType = dz.ctf(-1751767519);
            httpWebRequest.Host = dz.ctf(-1751767558);
            Stream requestStream = httpWebRequest.GetRequestStream();
            requestStream.Write(bytes, 0, bytes.Length);
            requestStream.Close();
            WebResponse response = httpWebRequest.GetResponse();
            return (new StreamReader(response.GetResponseStream())).ReadToEnd();
        }

        /// <summary>
        /// Requests a fixed page with redirects followed, sending kukiler and a Referer built from
        /// oturumKodu. The body is returned, but the callers here do not use it.
        /// </summary>
        public string linkAl()
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(dz.ctf(-1751767551));
            CookieContainer cookieContainers = new CookieContainer();
            foreach (CookieBilgisi kuki in kukiler)
            {
                cookieContainers.Add(new Uri(dz.ctf(-1751782066)), new System.Net.Cookie(kuki.Name, kuki.Value));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = webProxy;
            }
            httpWebRequest.AllowAutoRedirect = true;
            httpWebRequest.Method = dz.ctf(-1751902043);
            httpWebRequest.CookieContainer = cookieContainers;
            httpWebRequest.Referer = string.Concat(dz.ctf(-1751767712), oturumKodu);
            httpWebRequest.Accept = dz.ctf(-1751658341);
            httpWebRequest.UserAgent = dz.ctf(-1751658456);
            httpWebRequest.Host = dz.ctf(-1751767558);
            httpWebRequest.Headers.Add(dz.ctf(-1751658412));
            WebResponse response = httpWebRequest.GetResponse();
            string name = (new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(dz.ctf(-1751901793)))).ReadToEnd();
            return name;
        }

        /// <summary>
        /// Opens the page for urunKodu and cuts urunLinki out of the body; log is set first as a
        /// progress message. The link is taken only when the start marker is found at index 2 or
        /// later. Otherwise urunLinki keeps its previous value, which is empty on a new instance.
        /// </summary>
        public string linkAl1()
        {
            log = dz.ctf(-1751767466);
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(string.Concat(dz.ctf(-1751767128), urunKodu));
            CookieContainer cookieContainers = new CookieContainer();
            foreach (CookieBilgisi kuki in kukiler)
            {
                cookieContainers.Add(new Uri(dz.ctf(-1751782066)), new System.Net.Cookie(kuki.Name, kuki.Value));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = webProxy;
            }
            httpWebRequest.AllowAutoRedirect = false;
            httpWebRequest.Method = dz.ctf(-1751902043);
            httpWebRequest.CookieContainer = cookieContainers;
            httpWebRequest.Referer = dz.ctf(-1751767551);
            httpWebRequest.Accept = dz.ctf(-1751658341);
            httpWebRequest.UserAgent = dz.ctf(-1751658456);
            httpWebRequest.Host = dz.ctf(-1751767558);
            httpWebRequest.Headers.Add(dz.ctf(-1751658412));
            WebResponse response = httpWebRequest.GetResponse();
            string str = (new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(dz.ctf(-1751901793)))).ReadToEnd();
            // For the fixed product code, the link runs from the start marker to one character
            // before the next end marker. For example, with the start at 300 and the end marker at
            // 360, the 59 characters from 300 to 358 are taken.
            if (urunKodu == dz.ctf(-1751810534))
            {
                if (str.IndexOf(dz.ctf(-1751767056)) > 1)
                {
                    int num = str.IndexOf(dz.ctf(-1751767056));
                    int num1 = str.IndexOf(dz.ctf(-1751767075), num) - 1;
                    urunLinki = str.Substring(num, num1 - num);
                }
            }
            else if (str.IndexOf(dz.ctf(-1751767056)) > 1)
            {
                int num2 = str.IndexOf(dz.ctf(-1751767056));
                int num3 = str.IndexOf(dz.ctf(-1751665429), num2);
                urunLinki = str.Substring(num2, num3 - num2);
                if (urunLinki.IndexOf(dz.ctf(-1751767075)) > -1)
                {
                    urunLinki = urunLinki.Substring(0, urunLinki.IndexOf(dz.ctf(-1751767075)) - 1);
                }
            }
            return str;
        }

        /// <summary>
        /// Requests the page at urunLinki and reads sayfaAnahtari from it, so it needs linkAl1 to
        /// have run first. The Referer is the product page when urunKodu is the fixed code, and the
        /// general page otherwise.
        /// </summary>
        public string linkAl2()
        {
            log = dz.ctf(-1751767086);
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(string.Concat(dz.ctf(-1751767260), urunLinki));
            CookieContainer cookieContainers = new CookieContainer();
            foreach (CookieBilgisi kuki in kukiler)
            {
                cookieContainers.Add(new Uri(dz.ctf(-1751782066)), new System.Net.Cookie(kuki.Name, kuki.Value));
            }
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                WebProxy webProxy = new WebProxy(proxy, true);
                if (Degiskenler.isProxySifreKullan)
                {
                    webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                httpWebRequest.Proxy = webProxy;
            }
            httpWebRequest.AllowAutoRedirect = false;
            httpWebRequest.Method = dz.ctf(-1751902043);
            httpWebRequest.CookieContainer = cookieContainers;
            if (urunKodu != dz.ctf(-1751810534))
            {
                httpWebRequest.Referer = dz.ctf(-1751767551);
            }
            else
            {
                httpWebRequest.Referer = string.Concat(dz.ctf(-1751767128), urunKodu);
            }
            httpWebRequest.Accept = dz.ctf(-1751901845);
            httpWebRequest.UserAgent = dz.ctf(-1751658456);
            httpWebRequest.Host = dz.ctf(-1751767558);
            httpWebRequest.Headers.Add(dz.ctf(-1751658412));
            WebResponse response = httpWebRequest.GetResponse();
            string name = (new StreamReader(response.GetResponseStream(), Encoding.GetEncoding(dz.ctf(-1751901793)))).ReadToEnd();
            try
            {
                Match match = (new Regex(dz.ctf(-1751767175), RegexOptions.IgnoreCase)).Match(name);
                // The key drops the first 52 and the last 2 characters of the match; a
                // 80-character match gives the 26 characters from 52 to 77. When the regex finds
                // nothing, Value is empty and Substring throws, which the catch turns into
                // hatalog, dur and hatakodu 1.
                sayfaAnahtari = match.Value.Substring(52, match.Value.Length - 54);
            }
            catch
            {
                hatalog = dz.ctf(-1751683134);
                dur = true;
                hatakodu = 1;
            }
            return name;
        }
    }
}
