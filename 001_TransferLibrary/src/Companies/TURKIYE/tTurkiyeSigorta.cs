/*
 * Logs into a broker web portal through a chain of HTTP requests that share one cookie list,
 * requests a report for a date range, and records transfer progress and results through a WCF
 * policy service. transferxml runs the steps in a fixed order. The login page supplies hidden form
 * values and cookies, the credential post and two further GETs extend the session, and three
 * report pages yield a form token, a page address and fresh hidden values that the final report
 * post needs. Every request rebuilds its cookie container from kukiler, which kukiAl fills from
 * the first Set-Cookie line of each response. transfer chooses how policies are read, then sends
 * the collected list to the pool service and logs each stage.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using HtmlAgilityPack;
using BeltaVik;
using tbar;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
	public partial class tTurkiye
	{
		/// <summary>
		/// Progress counter shared with the caller; each completed stage increments Durum by one.
		/// </summary>
		public BarDurum barDurum = new BarDurum();

		public bool isProxy;

		public bool dur;

		public bool SanalPos;

		public int SirketSifre;

		public int IsOkunan;

		public int IsTransfer;

		public int IsKayitli;

		public int IsHatali;

		public bool isFolder;

		public bool isDisAcente;

		public int Limit;

		public TimeSpan Fark;

		/// <summary>
		/// Count of pool entries reported by the service; it grows inside the HavuzEkleSPCompleted
		/// handler, so it can change after transfer has returned.
		/// </summary>
		public int IsKaydedilen;

		public List<HavuzKontrol> kontrol = new List<HavuzKontrol>();

		/// <summary>
		/// Policies collected for this run; HavuzEkle() sends the whole list in one call, and
		/// transfer returns this same instance.
		/// </summary>
		private readonly List<PoliceSurrogate> TumPoliceListesi = new List<PoliceSurrogate>();

		public List<PoliceSurrogate> police = new List<PoliceSurrogate>();

		public List<PoliceEklerSurregate> ekler = new List<PoliceEklerSurregate>();

		private PoliceSurrogate PoliceDetay = new PoliceSurrogate();

		/// <summary>
		/// Endpoint for every PoliceServiceClient created here; it must be set before transfer or
		/// any log call.
		/// </summary>
		public EndpointAddress epPolice;

		public int PerID;

		public List<HasarSurregate> hasarListesi = new List<HasarSurregate>();

		public bool isKosullu;

		private bool raporHazir;

		public bool isWebServis;

		private HtmlNodeCollection formElemanlari;

		private string cookie = string.Empty;
		/// <summary>
		/// Form token read by TransferSayfaOnTanzim and sent as the dnr query value by
		/// TransferSayfaOnTanzimYeni.
		/// </summary>
		private string sayfaToken = string.Empty;
		private string sayfaIDToken = string.Empty;
		private string dosyaToken = string.Empty;
		public string kullanici = string.Empty;

		public string sifre = string.Empty;

		public string proxy = string.Empty;

		public string log = string.Empty;

		/// <summary>
		/// URL-encoded value of the hidden alan1 input; it is re-read from each login form and
		/// posted back as chk.
		/// </summary>
		private string cip = string.Empty;

		/// <summary>
		/// Inserted into the report post as given, without URL encoding; the same holds for
		/// bitisTarihi.
		/// </summary>
		public string baslangicTarihi = string.Empty;

		public string bitisTarihi = string.Empty;

		/// <summary>
		/// Overwritten from the report page by TransferSayfaOnTanzimYeni2 before the report post,
		/// so a value set by the caller does not reach that post.
		/// </summary>
		public string acenteNo = string.Empty;

		public string Dosya = string.Empty;

		public string bolgeNo = string.Empty;

		public string acenteAdi = string.Empty;

		private string postTanzim = string.Empty;

		/// <summary>
		/// Full address of the report form page, scraped by TransferSayfaOnTanzimYeni; its ?dnr=
		/// part also builds the report URL.
		/// </summary>
		private string pageID = string.Empty;

		private string editForm = string.Empty;

		private string viewForm = string.Empty;

		public string Folder = string.Empty;

		public string perKullanici = string.Empty;

		public string perSifre = string.Empty;

		public string SirketAdi = string.Empty;

		public int EkranSecimi = 1;

		/// <summary>
		/// Initialized with every instance, so an Excel application is started through COM interop
		/// as soon as the object is constructed.
		/// </summary>
		private Microsoft.Office.Interop.Excel.Application objExcel = new Microsoft.Office.Interop.Excel.Application();

		/// <summary>
		/// Cookie list replayed on every request; kukiAl updates entries with known names and adds
		/// new ones only while fewer than eight are held.
		/// </summary>
		public List<CookieBilgisi> kukiler = new List<CookieBilgisi>();

		/// <summary>
		/// URL-encoded value of the hidden LOK input, posted back as alan1.
		/// </summary>
		private string IlkLok = string.Empty;

		public int hatakodu;

		public string Kullanici = string.Empty;

		public string Sifre = string.Empty;

		public string pusula = string.Empty;

		private string drkodu = string.Empty;

		private string Formkod = string.Empty;

		private string qFormKod = string.Empty;

		private string qDeger = string.Empty;

		private string pFormKod = string.Empty;

		private string lokasyon = string.Empty;

		public string RaporNo = string.Empty;

		public string WSKullaniciAdi = string.Empty;

		public string WSSifre = string.Empty;

		public List<degerler> degerInput = new List<degerler>();

		public List<degerler> degerSelect = new List<degerler>();

		public List<degerler> degerTextarea = new List<degerler>();

		public List<degerler> degerTextarea2 = new List<degerler>();

		private string captchaKodu = string.Empty;

		private string servisHost = string.Empty;

		#region TURKIYE COOKIE AL

		/// <summary>
		/// Parses a Set-Cookie value into kukiler by splitting it on commas and skipping fragments
		/// that start with "/". A known name gets its value replaced even when the new value is
		/// empty. A new name is added only with a non-empty value. Any exception, such as an empty
		/// fragment or one with no '=' or ';', ends parsing and keeps what was already stored.
		/// </summary>
		public void kukiAl(string cookie, string domain)
		{
			// Kukileri alırken sorun yaşanması durumunda uygulamayı çökertmeyecek katman oluşturuldu..
			try
			{
				foreach (var item in cookie.Split(','))
				{
					if (item.Substring(0, 1) != "/")
					{
						var kuki = new
						{
							deger = new CookieBilgisi()
						};

						kuki.deger.Name = item.Substring(0, item.IndexOf("="));
						// Name is the text before the first '=', and value is the text between
						// that '=' and the first ';'. For "SID=abc; Path=/" this gives name SID
						// and value abc.
						kuki.deger.Value = item.Substring(item.IndexOf("=") + 1, item.IndexOf(";") - (item.IndexOf("=") + 1));

						var kukidegeri = kukiler.Where(a => a.Name == kuki.deger.Name).FirstOrDefault();

						if (kukidegeri != null)
						{
							// The existing entry takes path "/", the current domain and the new
							// value, and keeps its original expiry.
							kukidegeri.Path = "/";
							kukidegeri.Value = kuki.deger.Value;
							kukidegeri.Domain = domain;
						}
						else if (kuki.deger.Value != string.Empty & kukiler.Count < 8)
						{
							kuki.deger.Path = "/";
							kuki.deger.Domain = domain;
							kuki.deger.Expires = DateTime.Now.AddYears(1);
							kukiler.Add(kuki.deger);
						}
					}
				}
			}
			catch
			{
				return;
			}
		}

		#endregion

		#region Tanzim

		/// <summary>
		/// Logs the read and transfer counts, then submits TumPoliceListesi to the pool service
		/// asynchronously and returns without waiting. When the call completes, entries with
		/// isTamamlandi false are added to IsKaydedilen and logged as saved. Only when there are
		/// none is the count of entries with isTamamlandi true logged under the Hata label. Reading
		/// e.Result after a failed call throws, and the empty catch drops it, so a failed
		/// submission leaves no log entry.
		/// </summary>
		private void HavuzEkle()
		{
			HavuzEkle($"{IsOkunan}...{IsTransfer} adet kaydınız police havuzuna eklenmiştir.", string.Empty);

			PoliceServiceClient db = new PoliceServiceClient("WSHttpBinding_IPoliceService", epPolice);
			db.HavuzEkleSPCompleted += (c, e) =>
			{
				try
				{
					var list = e.Result;
					if (list.Count() > 0)
					{
						if (list.Where(a => a.isTamamlandi == false).Count() > 0)
						{
							IsKaydedilen += list.Where(a => a.isTamamlandi == false).Count();
							barDurum.Durum++;
							HavuzEkle($"{IsOkunan}...{IsKaydedilen} adet kaydınız police havuzuna eklenmiştir.", string.Empty);
						}
						else if (list.Where(a => a.isTamamlandi == true).Count() > 0)
						{
							var say1 = IsKaydedilen.ToString();
							var say2 = "...";
							var say3 = list.Where(a => a.isTamamlandi == true).Count();
							HavuzEkle($"{ say1 }{ say2 }{ say3 }a.", "Hata");
						}
					}
				}
				catch
				{

				}
			};
			db.HavuzEkleSPAsync(perKullanici, perSifre, TumPoliceListesi);
		}

		/// <summary>
		/// Writes one transfer log record for PerID through a new service client. The async call
		/// has no completion handler, so its outcome is not observed here.
		/// </summary>
		private void HavuzEkle(string aciklama, string tanim)
		{
			PoliceLogSurregate log = new PoliceLogSurregate();
			log.TabloAdi = "062";
			log.FormAdi = SirketAdi;
			log.IslemTarihi = DateTime.Now;
			log.LogIslemTipiNo = PoliceLogIslemTipi.Transfer;
			log.LogAciklama = aciklama;
			log.LogTanim = tanim;
			log.PerID = PerID;

			PoliceServiceClient db = new PoliceServiceClient("WSHttpBinding_IPoliceService", epPolice);
			db.PoliceLogEkleAsync(perKullanici, perSifre, log);
		}

		/// <summary>
		/// Opens the login page without following redirects, reads the hidden alan1 and LOK inputs
		/// into cip and IlkLok, and seeds kukiler from the response. It returns true when the page
		/// has no empty title tag, or has one only at its very first character.
		/// </summary>
		private bool IlkSayfa()
		{
			log = "Enter Anasayfa";
			var baglanti = (HttpWebRequest)WebRequest.Create("https://app.turknippon.com.tr/rel-broker-web/login.do");

			// A proxy is used when either flag is set; credentials are attached only when the
			// global flag asks for them.
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				var prx = new WebProxy(proxy, true);

				if (Degiskenler.isProxySifreKullan)
				{
					prx.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}

				baglanti.Proxy = prx;
			}

			baglanti.AllowAutoRedirect = false;
			baglanti.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
			baglanti.Method = WebRequestMethods.Http.Get;
			baglanti.Accept = "text/html, application/xhtml+xml, */*";
			baglanti.UserAgent = "Mozilla/5.0 (Windows NT 10.0; WOW64; Trident/7.0; .NET4.0C; .NET4.0E; .NET CLR 3.5.30729; .NET CLR 2.0.50727; .NET CLR 3.0.30729; rv:11.0) like Gecko";
			baglanti.Host = "app.turknippon.com.tr";
			baglanti.Headers.Add("Accept-Language: tr-TR");
			baglanti.Headers.Add("Accept-Encoding: gzip, deflate");

			var response = baglanti.GetResponse();

			var headers = response.Headers;

			var s = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();

			var htmlDocument = new HtmlAgilityPack.HtmlDocument();
			htmlDocument.LoadHtml(s);

			// If either input is missing, SelectSingleNode returns null and this line throws,
			// which ends the whole chain.
			cip = HttpUtility.UrlEncode(htmlDocument.DocumentNode.SelectSingleNode("//input[@name='alan1']").GetAttributeValue("value", string.Empty));
			IlkLok = HttpUtility.UrlEncode(htmlDocument.DocumentNode.SelectSingleNode("//input[@name='LOK']").GetAttributeValue("value", string.Empty));

			var girildi = s.IndexOf("<title></title>") <= 0;

			// Cookieler Alınıyor

			string cookies = headers.ToString() + Environment.NewLine + Environment.NewLine;
			// Only the first Set-Cookie line is matched, up to its CRLF; kukiAl then splits that
			// line on commas.
			Regex regex = new Regex("Set-Cookie(.*?)(?=\r\n)", RegexOptions.IgnoreCase);
			var ma = regex.Match(cookies);

			if (ma.Value != string.Empty)
			{
				// Skips the 12 characters of "Set-Cookie: ", leaving only the cookie text.
				var cerezler = ma.Value.Substring(12);
				kukiAl(cerezler, baglanti.Host);
			}

			response.Close();

			return girildi;
		}

		/// <summary>
		/// Posts the credentials together with the hidden values from IlkSayfa, replays kukiler,
		/// and merges any cookies set by the response. It must run after IlkSayfa, because cip,
		/// IlkLok and the first cookies come from it. Redirects are followed here, unlike in the
		/// GETs, so the headers read are those of the last response.
		/// </summary>
		private void GirisKariyer()
		{
			log = "Giriş Yapılıyor";

			// The password is URL-encoded; the user name is inserted as given.
			var post = "chk=" + cip + "&alan1=" + IlkLok + "&LOK=EN&TOP=NO&IP=*&FONT=" + kullanici + "&PASS=" + HttpUtility.UrlEncode(sifre);
			var data = Encoding.UTF8.GetBytes(post);

			var loginbaglanti = (HttpWebRequest)WebRequest.Create("https://app.turknippon.com.tr/rel-broker-web/login.do");

			CookieContainer mirascookies = new CookieContainer();
			foreach (var cerez in kukiler)
			{
				// The container is rebuilt from kukiler for each request, so only the values that
				// kukiAl stored travel with the post.
				mirascookies.Add(new Uri("https://app.turknippon.com.tr"), new Cookie(cerez.Name, cerez.Value));
			}
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				var prx = new WebProxy(proxy, true);

				if (Degiskenler.isProxySifreKullan)
				{
					prx.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}

				loginbaglanti.Proxy = prx;
			}
			loginbaglanti.Method = WebRequestMethods.Http.Post;
			loginbaglanti.ContentLength = data.Length;
			loginbaglanti.CookieContainer = mirascookies;
			loginbaglanti.Referer = "https://app.turknippon.com.tr/rel-broker-web/login.do";
			loginbaglanti.Accept = "*/*";
			loginbaglanti.UserAgent = "Mozilla/5.0 (Windows NT 10.0; WOW64; Trident/7.0; .NET4.0C; .NET4.0E; .NET CLR 3.5.30729; .NET CLR 2.0.50727; .NET CLR 3.0.30729; rv:11.0) like Gecko";
			loginbaglanti.ContentType = "application/x-www-form-urlencoded";
			loginbaglanti.Host = "app.turknippon.com.tr";
			loginbaglanti.Headers.Add("Accept-Language: tr-TR");
			loginbaglanti.Headers.Add("Origin: https://app.turknippon.com.tr");
			loginbaglanti.Headers.Add("Cache-Control: no-cache");
			var postStrm = loginbaglanti.GetRequestStream();

			postStrm.Write(data, 0, data.Length);
			postStrm.Close();

			var miraslogin = loginbaglanti.GetResponse();

			var headers = miraslogin.Headers;

			var s = new StreamReader(miraslogin.GetResponseStream()).ReadToEnd();

			// Cookieler Alınıyor
			string cookies = headers.ToString() + Environment.NewLine + Environment.NewLine;
			Regex regex = new Regex("Set-Cookie(.*?)(?=\r\n)", RegexOptions.IgnoreCase);
			var ma = regex.Match(cookies);

			if (ma.Value != string.Empty)
			{
				var cerezler = ma.Value.Substring(12);
				kukiAl(cerezler, loginbaglanti.Host);
			}

			log = Durum.Log(2);
			barDurum.Durum++;
		}

		/// <summary>
		/// Requests the main page with the session cookies, without following redirects, and merges
		/// any new cookies. The return value uses the same empty-title test as IlkSayfa.
		/// </summary>
		private bool LoginKariyer()
		{
			log = "Login Alınıyor";
			var baglanti = (HttpWebRequest)WebRequest.Create("https://app.turknippon.com.tr/rel-broker-web/main.do");
			HttpWebResponse response;

			CookieContainer cookies = new CookieContainer();
			foreach (var cerez in kukiler)
			{
				cookies.Add(new Uri("https://app.turknippon.com.tr"), new Cookie(cerez.Name, cerez.Value));
			}

			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				var prx = new WebProxy(proxy, true);

				if (Degiskenler.isProxySifreKullan)
				{
					prx.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}

				baglanti.Proxy = prx;
			}

			baglanti.AllowAutoRedirect = false;
			baglanti.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
			baglanti.CookieContainer = cookies;
			baglanti.Method = WebRequestMethods.Http.Get;
			baglanti.Accept = "text/html, application/xhtml+xml, */*";
			baglanti.UserAgent = "Mozilla/5.0 (Windows NT 10.0; WOW64; Trident/7.0; .NET4.0C; .NET4.0E; .NET CLR 3.5.30729; .NET CLR 2.0.50727; .NET CLR 3.0.30729; rv:11.0) like Gecko";
			baglanti.Host = "app.turknippon.com.tr";
			baglanti.Headers.Add("Accept-Language: tr-TR");
			baglanti.Headers.Add("Accept-Encoding: gzip, deflate");
			baglanti.Referer = "https://app.turknippon.com.tr/rel-broker-web/login.do";

			response = (HttpWebResponse)baglanti.GetResponse();

			var headers = response.Headers;

			var die = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();

			var girildi = die.IndexOf("<title></title>") <= 0;

			// Cookieler Alınıyor
			string cook = headers.ToString() + Environment.NewLine + Environment.NewLine;
			Regex regex = new Regex("Set-Cookie(.*?)(?=\r\n)", RegexOptions.IgnoreCase);
			var ma = regex.Match(cook);

			if (ma.Value != string.Empty)
			{
				var cerezler = ma.Value.Substring(12);
				kukiAl(cerezler, baglanti.Host);
			}

			response.Close();
			return girildi;
		}

		/// <summary>
		/// Requests the menu endpoint with main.do as the referer to continue the session before
		/// the report pages. It merges cookies and returns by the same title test.
		/// </summary>
		private bool LoginKariyer2()
		{
			log = "Login Alınıyor";
			var baglanti = (HttpWebRequest)WebRequest.Create("https://app.turknippon.com.tr/rel-broker-web/ajax/menu.act");
			HttpWebResponse response;

			CookieContainer cookies = new CookieContainer();
			foreach (var cerez in kukiler)
			{
				cookies.Add(new Uri("https://app.turknippon.com.tr"), new Cookie(cerez.Name, cerez.Value));
			}

			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				var prx = new WebProxy(proxy, true);

				if (Degiskenler.isProxySifreKullan)
				{
					prx.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}

				baglanti.Proxy = prx;
			}

			baglanti.AllowAutoRedirect = false;
			baglanti.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
			baglanti.CookieContainer = cookies;
			baglanti.Method = WebRequestMethods.Http.Get;
			baglanti.Accept = "text/html, application/xhtml+xml, */*";
			baglanti.UserAgent = "Mozilla/5.0 (Windows NT 10.0; WOW64; Trident/7.0; .NET4.0C; .NET4.0E; .NET CLR 3.5.30729; .NET CLR 2.0.50727; .NET CLR 3.0.30729; rv:11.0) like Gecko";
			baglanti.Host = "app.turknippon.com.tr";
			baglanti.Headers.Add("Accept-Language: tr-TR");
			baglanti.Headers.Add("Accept-Encoding: gzip, deflate");
			baglanti.Referer = "https://app.turknippon.com.tr/rel-broker-web/main.do";

			response = (HttpWebResponse)baglanti.GetResponse();

			var headers = response.Headers;

			// The body is used only for the title test and is not kept.
			var girildi = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd().IndexOf("<title></title>") <= 0;

			// Cookieler Alınıyor
			string cook = headers.ToString() + Environment.NewLine + Environment.NewLine;
			Regex regex = new Regex("Set-Cookie(.*?)(?=\r\n)", RegexOptions.IgnoreCase);
			var ma = regex.Match(cook);

			if (ma.Value != string.Empty)
			{
				var cerezler = ma.Value.Substring(12);
				kukiAl(cerezler, baglanti.Host);
			}

			response.Close();
			return girildi;
		}

		/// <summary>
		/// Opens the report form page and stores the form token in sayfaToken. The token is read
		/// from a fixed 39 characters after the start of the token marker up to the next double
		/// quote.
		/// </summary>
		private string TransferSayfaOnTanzim()
		{
			log = "Tanzim Sayfa";

			var baglanti = (HttpWebRequest)WebRequest.Create("https://app.turknippon.com.tr/rel-broker-web/portlet/lbo/manuaine/print.do");
			CookieContainer cookies = new CookieContainer();

			foreach (var cerez in kukiler)
			{
				cookies.Add(new Uri("https://app.turknippon.com.tr/rel-broker-web"), new Cookie(cerez.Name, cerez.Value));
			}

			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				var prx = new WebProxy(proxy, true);

				if (Degiskenler.isProxySifreKullan)
				{
					prx.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}

				baglanti.Proxy = prx;
			}

			baglanti.AllowAutoRedirect = false;
			baglanti.CookieContainer = cookies;
			baglanti.Method = WebRequestMethods.Http.Get;
			baglanti.Referer = "https://app.turknippon.com.tr/rel-broker-web/main.do";
			baglanti.Accept = "text/html, application/xhtml+xml, */*";
			baglanti.UserAgent = "Mozilla/5.0 (Windows NT 10.0; WOW64; Trident/7.0; .NET4.0C; .NET4.0E; .NET CLR 3.5.30729; .NET CLR 2.0.50727; .NET CLR 3.0.30729; rv:11.0) like Gecko";
			baglanti.Host = "app.turknippon.com.tr";
			baglanti.Headers.Add("Accept-Language: tr-TR");

			var response = baglanti.GetResponse();
			var headers = response.Headers;
			var s = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();

			// Sayfa Tokeni Alınıyor
			var sayfa = s.IndexOf("org.apache.struts.taglib.html.TOKEN") + 39;
			sayfaToken = s.Substring(sayfa, s.IndexOf("\"", sayfa) - sayfa);

			response.Close();

			return pageID;
		}

		/// <summary>
		/// Reopens the report form with sayfaToken as dnr and takes pageID from the response.
		/// Starting 15 characters into the token marker, it moves to just past the next double
		/// quote and reads up to the following one. The next step passes pageID to
		/// WebRequest.Create, so it must be an absolute address.
		/// </summary>
		private void TransferSayfaOnTanzimYeni()
		{
			var baglanti = (HttpWebRequest)WebRequest.Create("https://app.turknippon.com.tr/rel-broker-web/portlet/lbo/manuaine/print.do?dnr=" + sayfaToken);
			CookieContainer cookies = new CookieContainer();

			foreach (var cerez in kukiler)
			{
				cookies.Add(new Uri("https://app.turknippon.com.tr/rel-broker-web"), new Cookie(cerez.Name, cerez.Value));
			}

			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				var prx = new WebProxy(proxy, true);

				if (Degiskenler.isProxySifreKullan)
				{
					prx.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}

				baglanti.Proxy = prx;
			}

			baglanti.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
			baglanti.Method = WebRequestMethods.Http.Get;
			baglanti.CookieContainer = cookies;
			baglanti.Accept = "text/html, application/xhtml+xml, image/jxr, */*";
			baglanti.Referer = "https://app.turknippon.com.tr/rel-broker-web/portlet/lbo/manuaine/print.do";
			baglanti.UserAgent = "Mozilla/5.0 (Windows NT 10.0; WOW64; Trident/7.0; .NET4.0C; .NET4.0E; .NET CLR 3.5.30729; .NET CLR 2.0.50727; .NET CLR 3.0.30729; rv:11.0) like Gecko";
			baglanti.Host = "app.turknippon.com.tr";
			baglanti.Headers.Add("Accept-Language: tr-TR");
			baglanti.Headers.Add("Accept-Encoding: gzip, deflate");

			var response = baglanti.GetResponse();

			var headers = response.Headers;
			var s = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();

			response.Close();

			int sayfa = s.IndexOf("org.apache.struts.taglib.html.TOKEN") + 15;
			sayfa = s.IndexOf("\"", sayfa) + 1;
			int sayfa2 = s.IndexOf("\"", sayfa);
			pageID = s.Substring(sayfa, sayfa2 - sayfa);
		}

		/// <summary>
		/// Requests the page at pageID without cookies. It reads acenteNo from the stextGaYey8
		/// input and refreshes cip and IlkLok from the same form, then returns the page HTML.
		/// </summary>
		private string TransferSayfaOnTanzimYeni2()
		{
			log = "PageID Yeni";

			var baglanti = (HttpWebRequest)WebRequest.Create(pageID);
			HtmlAgilityPack.HtmlDocument document;

			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				var prx = new WebProxy(proxy, true);

				if (Degiskenler.isProxySifreKullan)
				{
					prx.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}

				baglanti.Proxy = prx;
			}

			baglanti.AllowAutoRedirect = false;
			baglanti.Method = WebRequestMethods.Http.Get;
			baglanti.Accept = "text/html, application/xhtml+xml, */*";
			baglanti.Referer = "https://app.turknippon.com.tr/rel-broker-web/portlet/lbo/manuaine/print.do";
			baglanti.UserAgent = "Mozilla/5.0 (Windows NT 10.0; WOW64; Trident/7.0; .NET4.0C; .NET4.0E; .NET CLR 3.5.30729; .NET CLR 2.0.50727; .NET CLR 3.0.30729; rv:11.0) like Gecko";
			baglanti.Host = "app.turknippon.com.tr";
			baglanti.Headers.Add("Accept-Language: tr-TR");

			var response = baglanti.GetResponse();

			var headers = response.Headers;
			var s = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
			document = new HtmlAgilityPack.HtmlDocument();
			document.LoadHtml(s);

			acenteNo = document.DocumentNode.SelectSingleNode("//input[@name='stextGaYey8']").GetAttributeValue("value", string.Empty);

			cip = HttpUtility.UrlEncode(document.DocumentNode.SelectSingleNode("//input[@name='alan1']").GetAttributeValue("value", string.Empty));
			IlkLok = HttpUtility.UrlEncode(document.DocumentNode.SelectSingleNode("//input[@name='LOK']").GetAttributeValue("value", string.Empty));

			string cookies2 = headers.ToString() + Environment.NewLine + Environment.NewLine;

			// kukiler is emptied and refilled from this response alone, so the report post carries
			// only these cookies.
			kukiler.Clear();
			Regex regex = new Regex("Set-Cookie(.*?)(?=\r\n)", RegexOptions.IgnoreCase);
			var ma = regex.Match(cookies2);

			if (ma.Value != string.Empty)
			{
				var cerezler = ma.Value.Substring(12);
				kukiAl(cerezler, baglanti.Host);
			}

			response.Close();

			return s;
		}

		/// <summary>
		/// Runs the session chain in order, each step reading fields that the step before it set.
		/// It then posts the agency number, date range and PDF flag to the report endpoint and
		/// returns the response body as text.
		/// </summary>
		public string transferxml()
		{
			log = Durum.Log(4);
			barDurum.Durum++;
			IlkSayfa(); GirisKariyer(); LoginKariyer(); LoginKariyer2(); TransferSayfaOnTanzim(); TransferSayfaOnTanzimYeni(); TransferSayfaOnTanzimYeni2();
			// cip and IlkLok come from the last page read and are already encoded; the dates are
			// inserted as given.
			var post = $"chk={ cip }&alan1={ IlkLok }&LOK=EN&TOP=NO&stextGaYey8={ acenteNo }&stextTnhTH={ baslangicTarihi }&stextTnhBT={ bitisTarihi }&DPDF=PDF";
			var data = Encoding.UTF8.GetBytes(post);
			// For a pageID ending in "print.do?dnr=X1", ziprequestid points at the '?', so
			// pageidguid becomes "dnr=X1", the query of the report URL. If "?dnr=" is absent,
			// IndexOf returns -1 and the whole pageID is taken.
			var ziprequestid = pageID.IndexOf("?dnr=");
			var pageidguid = pageID.Substring(ziprequestid + 1, pageID.Length - ziprequestid - 1);


			var tanzimISTEK = (HttpWebRequest)WebRequest.Create("https://app.turknippon.com.tr/rel-broker-web/portlet/lbo/manuaine/printpdf.do?" + pageidguid);

			CookieContainer cookiesek = new CookieContainer();

			foreach (var cerez in kukiler)
			{
				cookiesek.Add(new Uri("https://app.turknippon.com.tr/rel-broker-web"), new Cookie(cerez.Name, cerez.Value));
			}

			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				var prx = new WebProxy(proxy, true);

				if (Degiskenler.isProxySifreKullan)
				{
					prx.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}

				tanzimISTEK.Proxy = prx;
			}

			tanzimISTEK.CookieContainer = cookiesek;
			tanzimISTEK.Method = WebRequestMethods.Http.Post;
			tanzimISTEK.ContentLength = data.Length;
			tanzimISTEK.Referer = "https://app.turknippon.com.tr/rel-broker-web/portlet/lbo/manuaine/print.do?dnr=" + pageidguid;
			tanzimISTEK.Accept = "text/html, application/xhtml+xml, */*";
			tanzimISTEK.UserAgent = "Mozilla/5.0 (Windows NT 10.0; WOW64; Trident/7.0; .NET4.0C; .NET4.0E; .NET CLR 3.5.30729; .NET CLR 2.0.50727; .NET CLR 3.0.30729; rv:11.0) like Gecko";
			tanzimISTEK.ContentType = "application/x-www-form-urlencoded";
			tanzimISTEK.Host = "app.turknippon.com.tr";
			tanzimISTEK.Headers.Add("Accept-Language: tr-TR");
			tanzimISTEK.Headers.Add("Origin: https://app.turknippon.com.tr");

			var tanzimstrm = tanzimISTEK.GetRequestStream();
			tanzimstrm.Write(data, 0, data.Length);
			tanzimstrm.Close();

			var tanzimresponse = tanzimISTEK.GetResponse();

			var headers = tanzimresponse.Headers;

			var s = new StreamReader(tanzimresponse.GetResponseStream()).ReadToEnd();
			return s;
		}

		/// <summary>
		/// Writes what remains of the stream to destPath, creating the file or overwriting it. The
		/// source stream is left open for the caller to dispose.
		/// </summary>
		public void CopyStreamFile(Stream stream, string destPath)
		{
			using (var dosya = new FileStream(destPath, FileMode.Create, FileAccess.Write))
			{
				stream.CopyTo(dosya);
			}
		}

		/// <summary>
		/// Entry point for a run. It logs the start, reads policies with policeListesiAl when
		/// isWebServis is set and no Dosya is given, and otherwise calls xmlOkuPusula. Any
		/// exception during reading or the start of submission is logged as an error instead of
		/// being rethrown. The list is returned in either case, possibly before the asynchronous
		/// pool submission finishes.
		/// </summary>
		public List<PoliceSurrogate> transfer()
		{
			log = Durum.Log(0);
			barDurum.Durum++;

			HavuzEkle("Transfer Başlamıştır...", string.Empty);

			try
			{
				if (isWebServis && Dosya == string.Empty)
				{
					policeListesiAl();
				}
				else
				{
					xmlOkuPusula(string.Empty);
				}

				log = Durum.Log(10);
				barDurum.Durum++;

				// With an empty list, a message is logged only when IsOkunan is positive,
				// reporting that those records were added to the pool earlier.
				if (TumPoliceListesi.Count > 0)
				{
					HavuzEkle();
				}
				else
				{
					if (IsOkunan > 0)
					{
						HavuzEkle($"{IsOkunan} adet poliçeniz daha önce havuza eklendi.", string.Empty);
					}
				}
			}
			catch
			{
				log = Durum.Log(5);
				barDurum.Durum++;

				HavuzEkle(log, "Hata");
			}

			return TumPoliceListesi;
		}

		#endregion

		/// <summary>
		/// Name, value and HTML of one form element; the degerInput, degerSelect and degerTextarea
		/// lists hold these.
		/// </summary>
		public class degerler
		{
			public string name { get; set; }

			public string value { get; set; }

			public string html { get; set; }
		}

		/// <summary>
		/// Name and value pair for one cookie.
		/// </summary>
		public class kuki
		{
			public string isim { get; set; }

			public string deger { get; set; }
		}
	}
}
