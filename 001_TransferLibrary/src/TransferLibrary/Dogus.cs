/*
 * Drives a scripted browser session against an insurer's web portal to pull policy records, or
 * reads them from a file instead. girisYap walks the portal login: it fetches the form token,
 * posts the credentials twice, then requests two follow-up pages. Login3 then finds the second
 * site's host and entry link. transferAl opens that session, moves through the cart and product
 * pages, and runs the query steps over the requested date range in chunks of at most Limit days.
 * Requests share session state only through the kukiler list, which cerezKaydet refreshes from
 * each response's first Set-Cookie header, so the calls must run in that order on one instance.
 * Progress is reported by bumping barDurum.Durum and setting log, and most failures are swallowed
 * rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.ServiceModel;
using ActiveUp.Net.Mail;
using tbar;
using Newtonsoft.Json;
using System.Net.Mail;
using System.Text;
using System.Net;
using System.Web;
using TransferLibrary.ServicePolice;
using System.IO;
using HtmlAgilityPack;

namespace TransferLibrary
{
	public partial class tNippon
	{
		/// <summary>
		/// When true, or when the global Degiskenler.isProxySifreKullan is set, every request is
		/// sent through the address held in proxy.
		/// </summary>
		public bool isProxy;
		public bool indirim;
		/// <summary>
		/// Set to true when the login page cannot be fetched or parsed, or when a login response
		/// contains the wrong-password text. The login methods only set it, so callers must check
		/// it.
		/// </summary>
		public bool dur;

		public bool SanalPos;
		public int SirketSifre;
		public bool isDisAcente;

		public int IsOkunan;
		public int IsTransfer;
		public int Limit;
		/// <summary>
		/// Fark.Days is the length of the requested range; when it exceeds Limit, transferAl splits
		/// the range into chunks of Limit days.
		/// </summary>
		public TimeSpan Fark;
		public int IsKaydedilen;
		/// <summary>
		/// Progress counter shared by all steps; the methods only increment Durum, except girisYap,
		/// which resets it to 0 first.
		/// </summary>
		public tbar.BarDurum barDurum = new BarDurum();
		public EndpointAddress epPolice;
		public int PerID;
		public int IsKayitli;
		public int IsHatali;
		public List<HavuzKontrol> kontrol = new List<HavuzKontrol>();
		/// <summary>
		/// Records gathered by a transfer; transferAl returns this list and passes it to
		/// HavuzaKaydet when it is not empty.
		/// </summary>
		List<PoliceSurrogate> cekilenPoliceler = new List<PoliceSurrogate>();
		public List<PoliceSurrogate> police = new List<PoliceSurrogate>();
		public List<PoliceEklerSurregate> ekler = new List<PoliceEklerSurregate>();
		PoliceSurrogate aktifPolice = new PoliceSurrogate();

		public string Kullanici = String.Empty;
		public string Sifre = String.Empty;
		public string proxy = string.Empty;
		public string log = string.Empty;
		public string nipponlink = String.Empty;
        public string teklifNo = string.Empty;
        public bool isKosullu;
        public string PoliceKomisyon = "0";

		/// <summary>
		/// Hidden form token from the login page, already URL-encoded by girisSayfasiAl, so both
		/// login posts insert it unchanged.
		/// </summary>
		string ufkDegeri = String.Empty;
		string baslangicZamani = String.Empty;
		public string link = String.Empty;
		/// <summary>
		/// Range dates kept as text and read with DateTime.Parse; transferAl overwrites both for
		/// each chunk, so after a chunked run they hold the last chunk's dates.
		/// </summary>
		public string baslangicTarihi = String.Empty;
		public string bitisTarihi = String.Empty;
		public string perKullanici = string.Empty;
		public string perSifre = string.Empty;
		public string Dosya = String.Empty;
		string urunTipi = "KASKO";
		public string SirketAdi = string.Empty;
		public string AcenteNo = string.Empty;
		/// <summary>
		/// transferAl treats this as empty after nbi to mean no results for the range and skips the
		/// remaining steps for it.
		/// </summary>
		string sorguSonucu = String.Empty;
		public string urunKodu = String.Empty;
		public string authCode = String.Empty;

        /// <summary>
        /// The only session state: each request builds a fresh CookieContainer from this list, and
        /// cerezKaydet updates it from responses. sfsOturumAc clears it when moving to the second
        /// host.
        /// </summary>
        public List<BeltaVik.CookieBilgisi> kukiler = new List<BeltaVik.CookieBilgisi>();
        /// <summary>
        /// Host name of the second site, taken from the redirect Location in Login3; used as the
        /// Host header and to build every later URL.
        /// </summary>
        public string sfsYolu = String.Empty;
        string yedekDeger = string.Empty;

		public tNippon()
		{

		}
		/// <summary>
		/// Merges a Set-Cookie value into kukiler. The value is split on commas, and a piece that
		/// starts with a space, such as the tail of an Expires value split at its comma, is
		/// skipped. Each other piece gives a name up to the first '=' and a value between that and
		/// the first ';'. Example: "a=1; path=/,b=2; path=/" yields a=1 and b=2. A known name gets
		/// its value and domain replaced even when the value is empty; a new name is added only
		/// with a non-empty value, path / and a one-year expiry.
		/// </summary>
		void cerezKaydet(string cerezx, string cerezy)
		{
			try
			{
				foreach (string item in cerezx.Split(new char[] { ',' }))
				{
					// An empty piece makes Substring throw, and a piece with no ';' gives bitis -1
					// and a negative length. Either exception ends the loop through the empty
					// catch, so later pieces of the same header are dropped.
					if (item.Substring(0, 1) != " ")
					{
						BeltaVik.CookieBilgisi kukiDurum = new BeltaVik.CookieBilgisi();
						int index = item.IndexOf("=");
						kukiDurum.Name = item.Substring(0, index);
						int bitis = item.IndexOf(";");
						kukiDurum.Value = item.Substring(index + 1, bitis - index - 1);
						BeltaVik.CookieBilgisi mevcut = kukiler.Where(k => k.Name == kukiDurum.Name).FirstOrDefault();
						if (mevcut != null)
						{
							mevcut.Value = kukiDurum.Value;
							mevcut.Domain = cerezy;
						}
						else if (kukiDurum.Value != String.Empty)
						{
							kukiDurum.Domain = cerezy;
							kukiDurum.Path = "/";
							kukiDurum.Expires = DateTime.Now.AddYears(1);
							kukiler.Add(kukiDurum);
						}

					}
				}
			}
			catch
			{

			}
		}

		/// <summary>
		/// Runs a whole transfer and returns the collected records. With Dosya set it only reads
		/// that file. Otherwise it needs link and sfsYolu set beforehand (Login3 sets both) and
		/// cookies from a prior login. Any exception ends the run and logs Durum.Log(5), and the
		/// method still returns whatever was collected.
		/// </summary>
		public List<PoliceSurrogate> transferAl()
		{
			log = Durum.Log(0);
			barDurum.Durum++;
			LogEkle("Home Screen Is Loading", String.Empty);
			try
			{
				if (Dosya != String.Empty)
				{
					excelOku(Dosya);
				}
				else
				{
					sfsOturumAc();
					Login5();
					sepetOlustur();
					sepetSayfasi();
					urunSecimSayfasi();
					kisiselUrunSayfasi();

					// Example: Fark.Days 10 and Limit 4 give j = 0, 4 and 8 with gunSayisi 4, 4
					// and 2, so the chunks cover days 0-3, 4-7 and 8-9 after the start. When
					// Fark.Days equals Limit or is smaller, the single pass below uses the dates
					// as given.
					if (Fark.Days > Limit)
					{
						DateTime baslangic = DateTime.Parse(baslangicTarihi);
						for (int j = 0; j < Fark.Days; j += Limit)
						{
							int gunSayisi = Limit;
							if (Fark.Days < j + Limit)
							{
								gunSayisi = Fark.Days - j;
							}
							baslangicTarihi = baslangic.AddDays(j).ToShortDateString();
							// The end is the start plus gunSayisi minus one, so consecutive chunks
							// do not overlap. The round trip through ToShortDateString and
							// DateTime.Parse depends on the current culture.
							bitisTarihi = DateTime.Parse(baslangicTarihi).AddDays(gunSayisi - 1).ToShortDateString();
							scg();
							sci();
							nbe();
							nbg();
							nbh();
							nbi();
							if (sorguSonucu != String.Empty)
							{
								nbj();
								nbk();
								nbl();
								nbm();
								nbn();
								// scf is called again and again until it returns false; the string
								// scj returns is then passed to excelOku.
								bool devam = true;
								while (devam)
								{
									devam = scf();
								}
								excelOku(scj());
							}
							else
							{
								log = Durum.Log(7);
							}
							// Advances the progress bar once per chunk, whether or not the chunk
							// found results.
							barDurum.Durum++;
						}
					}
					else
					{
						scg();
						sci();
						nbe();
						nbg();
						nbh();
						nbi();
						if (sorguSonucu != String.Empty)
						{
							nbj();
							nbk();
							nbl();
							nbm();
							nbn();
							bool devam = true;
							while (devam)
							{
								devam = scf();
							}
							excelOku(scj());
						}
						else
						{
							log = Durum.Log(7);
						}
						barDurum.Durum++;
					}
				}
				log = Durum.Log(10);
				barDurum.Durum++;
				// Records are saved only when some were collected. Otherwise only the read count
				// IsOkunan is logged, and only when it is above zero.
				if (cekilenPoliceler.Count > 0)
				{
					HavuzaKaydet();
				}
				else if (IsOkunan > 0)
				{
					LogEkle(IsOkunan + " Adet poliçe çekildi", String.Empty);
				}
			}
			catch
			{
				log = Durum.Log(5);
				barDurum.Durum++;
				LogEkle(log, "Bu işlem işlem kaydifer da kaydedilecek");
			}
			return cekilenPoliceler;
		}

		/// <summary>
		/// Performs the portal login steps in order and returns kukiler. The bar is reset to 0 and
		/// bumped after each step; girisGonder and girisOnayla also bump it themselves. Any
		/// exception is swallowed, so the returned list may hold only part of a session, and
		/// callers should check dur and log.
		/// </summary>
		public List<BeltaVik.CookieBilgisi> girisYap()
		{
			try
			{
				barDurum.Durum = 0;
				girisSayfasiAl();
				barDurum.Durum++;
				girisGonder();
				barDurum.Durum++;
				girisOnayla();
				barDurum.Durum++;
				oturumKaydiAl();
				barDurum.Durum++;
				anaSayfaAl();
				barDurum.Durum++;
			}
			catch
			{

			}
			return kukiler;
		}

		/// <summary>
		/// Fetches the login form without sending cookies and stores its hidden ufk token. If the
		/// field is missing, SelectSingleNode returns null and the dereference throws; that case,
		/// like any network error, sets dur and returns whatever body was read.
		/// </summary>
		private string girisSayfasiAl()
		{
			HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://sbm.nipponsompo.com.tr/login");
			// Proxy setup repeated in every request: the proxy bypasses local addresses, and
			// credentials come only from the global Degiskenler settings.
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				WebProxy proxyobject = new WebProxy(proxy, true);
				if (Degiskenler.isProxySifreKullan)
				{
					proxyobject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}
				request.Proxy = proxyobject;
			}
			request.AllowAutoRedirect = false;
			request.Method = "GET";
			request.Accept = "*/*";
			request.UserAgent = "Opera/9.80 (Windows NT 6.2.9200) Presto/2.12.388 Version/12.14";
			request.Host = "sbm.nipponsompo.com.tr";
			request.Headers.Add("Accept-Encoding: gzip,deflate");
			request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
			string read = String.Empty;

			try
			{
				HttpWebResponse response = (HttpWebResponse)request.GetResponse();
				WebHeaderCollection header = response.Headers;
				read = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();

				HtmlAgilityPack.HtmlDocument doc = new HtmlAgilityPack.HtmlDocument();
				doc.LoadHtml(read);
				ufkDegeri = HttpUtility.UrlEncode(doc.DocumentNode.SelectSingleNode("//*[@name='ufk']").GetAttributeValue("value", String.Empty));

				// Two line breaks are appended so the last header line also ends with the line
				// break the pattern needs. Only the first Set-Cookie match is used, and
				// Substring(12) drops the 12-character "Set-Cookie: " prefix.
				String couponfavorite = header.ToString() + Environment.NewLine + Environment.NewLine;
				Regex pattern = new Regex("Set-Cookie: (.*?)" + System.Environment.NewLine, RegexOptions.IgnoreCase);
				Match a = pattern.Match(couponfavorite);
				if (a.Value != String.Empty)
				{
					String extractedcoupon = a.Value.Substring(12);
					cerezKaydet(extractedcoupon, request.Host);
				}
				response.Close();
			}
			catch (Exception)
			{
				dur = true;
				log = Durum.Log(1);
				barDurum.Durum++;
			}
			return read;
		}

		/// <summary>
		/// First credential post: sends the token, the user name and the URL-encoded password as a
		/// form body. ContentLength is the UTF-8 byte count, so non-ASCII characters are measured
		/// correctly. Unlike girisSayfasiAl, this method lets any exception propagate to girisYap.
		/// </summary>
		private string girisGonder()
		{
			string veri = "ufk=" + ufkDegeri + "&UserName=" + Kullanici + "&Password=" + HttpUtility.UrlEncode(Sifre) + "&ddlLanguages=tr-TR";
			byte[] bytes = Encoding.UTF8.GetBytes(veri);
			HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://sbm.nipponsompo.com.tr/login");
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				WebProxy proxyobject = new WebProxy(proxy, true);
				if (Degiskenler.isProxySifreKullan)
				{
					proxyobject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}
				request.Proxy = proxyobject;
			}

			CookieContainer kc = new CookieContainer();
			foreach (BeltaVik.CookieBilgisi cook in kukiler)
			{
				kc.Add(new Uri("https://sbm.nipponsompo.com.tr"), new Cookie(cook.Name, cook.Value));
			}
			request.AllowAutoRedirect = false;
			request.Method = "POST";
			request.CookieContainer = kc;
			request.ContentLength = bytes.Length;
			request.Referer = "https://sbm.nipponsompo.com.tr/login";
			request.Accept = "application/json";
			request.UserAgent = "Opera/9.80 (Windows NT 6.2.9200) Presto/2.12.388 Version/12.14";
			request.Host = "sbm.nipponsompo.com.tr";
			request.ContentType = "application/x-www-form-urlencoded";
			request.Headers.Add("Accept-Encoding: gzip,deflate");
			request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
			request.Headers.Add("Accept-Language: en-US");
			Stream reqStream = request.GetRequestStream();
			reqStream.Write(bytes, 0, bytes.Length);
			reqStream.Close();
			HttpWebResponse response = (HttpWebResponse)request.GetResponse();
			WebHeaderCollection header = response.Headers;
			string read = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
			String couponfavorite = header.ToString() + Environment.NewLine + Environment.NewLine;
			Regex pattern = new Regex("Set-Cookie: (.*?)" + System.Environment.NewLine, RegexOptions.IgnoreCase);
			Match a = pattern.Match(couponfavorite);

			if (a.Value != String.Empty)
			{
				String extractedcoupon = a.Value.Substring(12);
				cerezKaydet(extractedcoupon, request.Host);
			}
			response.Close();
			try
			{
				// A body containing the wrong-password text sets dur and bumps the bar an extra
				// time, so a failed post advances the bar by two and a successful one by one.
				if (read.IndexOf("Şifre hatalı") > -1)
				{
					dur = true;
					log = Durum.Log(3);
					barDurum.Durum++;
				}
				else
				{
					log = Durum.Log(2);
				}
				barDurum.Durum++;
			}
			catch { }
			return read;
		}

		/// <summary>
		/// Second post: repeats the first body and adds CompanyCode from authCode plus an empty
		/// authenticatorResponse. Redirects are followed here, so the headers scanned for cookies
		/// are those of the final response.
		/// </summary>
		private string girisOnayla()
		{
			log = "Nippon Login submit";
			string veri = "ufk=" + ufkDegeri + "&UserName=" + Kullanici + "&Password=" + HttpUtility.UrlEncode(Sifre) + "&ddlLanguages=tr-TR&CompanyCode=" + authCode + "&authenticatorResponse=";
			byte[] bytes = Encoding.UTF8.GetBytes(veri);
			HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://sbm.nipponsompo.com.tr/login");
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				WebProxy proxyobject = new WebProxy(proxy, true);
				if (Degiskenler.isProxySifreKullan)
				{
					proxyobject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}
				request.Proxy = proxyobject;
			}

			CookieContainer cookiecontainer = new CookieContainer();
			foreach (BeltaVik.CookieBilgisi cook in kukiler)
			{
				cookiecontainer.Add(new Uri("https://sbm.nipponsompo.com.tr"), new Cookie(cook.Name, cook.Value));
			}
			request.AllowAutoRedirect = true;
			request.Method = "POST";
			request.CookieContainer = cookiecontainer;
			request.ContentLength = bytes.Length;
			request.ContentType = "application/x-www-form-urlencoded";
			request.Headers.Add("Accept-Language: en-US");
			request.Accept = "application/json";
			request.Referer = "https://sbm.nipponsompo.com.tr/login";
			request.Headers.Add("Accept-Encoding: gzip,deflate");
			request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
			request.UserAgent = "Opera/9.80 (Windows NT 6.2.9200) Presto/2.12.388 Version/12.14";
			request.Host = "sbm.nipponsompo.com.tr";
			request.KeepAlive = true;
			request.Headers.Add("Cache-Control: no-cache");
			Stream reqStream = request.GetRequestStream();
			reqStream.Write(bytes, 0, bytes.Length);
			reqStream.Close();
			HttpWebResponse response = (HttpWebResponse)request.GetResponse();
			WebHeaderCollection header = response.Headers;
			string read = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
			String couponfavorite = header.ToString() + Environment.NewLine + Environment.NewLine;
			Regex pattern = new Regex("Set-Cookie: (.*?)" + System.Environment.NewLine, RegexOptions.IgnoreCase);
			Match a = pattern.Match(couponfavorite);
			if (a.Value != String.Empty)
			{
				String extractedcoupon = a.Value.Substring(12);
				cerezKaydet(extractedcoupon, request.Host);
			}
			try
			{
				if (read.IndexOf("Şifre hatalı") > -1)
				{
					dur = true;
					log = Durum.Log(3);
					barDurum.Durum++;
				}
				else
				{
					log = Durum.Log(2);
				}
				barDurum.Durum++;
			}
			catch { }
			response.Close();
			return read;
		}

		/// <summary>
		/// Plain GET with the current cookies. girisYap ignores the returned body, and no cookies
		/// are read back, so kukiler is unchanged by this call.
		/// </summary>
		private string oturumKaydiAl()
		{
			HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://sbm.nipponsompo.com.tr/user/oturumkaydi");
			request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				WebProxy proxyobject = new WebProxy(proxy, true);
				if (Degiskenler.isProxySifreKullan)
				{
					proxyobject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}
				request.Proxy = proxyobject;
			}

			CookieContainer cookiecontainer = new CookieContainer();
			foreach (BeltaVik.CookieBilgisi cook in kukiler)
			{
				cookiecontainer.Add(new Uri("https://sbm.nipponsompo.com.tr"), new Cookie(cook.Name, cook.Value));
			}

			request.AllowAutoRedirect = false;
			request.Method = "GET";
			request.CookieContainer = cookiecontainer;
			request.Accept = "application/json";
			request.Referer = "https://sbm.nipponsompo.com.tr/login";
			request.UserAgent = "Opera/9.80 (Windows NT 6.2.9200) Presto/2.12.388 Version/12.14";
			request.Host = "sbm.nipponsompo.com.tr";
			request.Headers.Add("Accept-Encoding: gzip,deflate");
			HttpWebResponse response = (HttpWebResponse)request.GetResponse();
			WebHeaderCollection header = response.Headers;
			string read = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
			response.Close();
			return read;
		}

		/// <summary>
		/// Same pattern against the site root, but AllowAutoRedirect keeps its default, so
		/// redirects are followed; kukiler is unchanged.
		/// </summary>
		private string anaSayfaAl()
		{
			HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://sbm.nipponsompo.com.tr");
			request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				WebProxy proxyobject = new WebProxy(proxy, true);
				if (Degiskenler.isProxySifreKullan)
				{
					proxyobject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}
				request.Proxy = proxyobject;
			}

			CookieContainer cookiecontainer = new CookieContainer();
			foreach (BeltaVik.CookieBilgisi cook in kukiler)
			{
				cookiecontainer.Add(new Uri("https://sbm.nipponsompo.com.tr"), new Cookie(cook.Name, cook.Value));
			}

			request.Method = "GET";
			request.CookieContainer = cookiecontainer;
			request.Accept = "application/json";
			request.Referer = "https://sbm.nipponsompo.com.tr/login";
			request.UserAgent = "Opera/9.80 (Windows NT 6.2.9200) Presto/2.12.388 Version/12.14";
			request.Host = "sbm.nipponsompo.com.tr";
			request.Headers.Add("Accept-Encoding: gzip,deflate");
			HttpWebResponse response = (HttpWebResponse)request.GetResponse();
			WebHeaderCollection header = response.Headers;
			string read = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
			response.Close();
			return read;
		}

		/// <summary>
		/// Must run after girisYap and before transferAl. It requests the root with ?server=1
		/// without following redirects, takes the host of the Location header as sfsYolu, and reads
		/// link from the helperAddress value in the body. Returns true only when link is non-empty
		/// and does not contain "ogin".
		/// </summary>
		public bool Login3()
		{
			HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://sbm.nipponsompo.com.tr/?server=1");
			request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				WebProxy proxyobject = new WebProxy(proxy, true);
				if (Degiskenler.isProxySifreKullan)
				{
					proxyobject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}
				request.Proxy = proxyobject;
			}

			CookieContainer cookiecontainer = new CookieContainer();
			foreach (BeltaVik.CookieBilgisi cook in kukiler)
			{
				cookiecontainer.Add(new Uri("https://sbm.nipponsompo.com.tr"), new Cookie(cook.Name, cook.Value));
			}
			request.AllowAutoRedirect = false;
			request.Method = "GET";
			request.CookieContainer = cookiecontainer;
			request.Accept = "*/*";
			request.Referer = "https://sbm.nipponsompo.com.tr";
			request.UserAgent = "Opera/9.80 (Windows NT 6.2.9200) Presto/2.12.388 Version/12.14";
			request.Host = "sbm.nipponsompo.com.tr";
			request.Headers.Add("Accept-Encoding: gzip,deflate");

			HttpWebResponse response = (HttpWebResponse)request.GetResponse();
			WebHeaderCollection header = response.Headers;
			string read = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();

			String couponfavorite = header.ToString() + Environment.NewLine + Environment.NewLine;

			Regex pattern = new Regex("Location: (.*?)" + System.Environment.NewLine, RegexOptions.IgnoreCase);
			Match a = pattern.Match(couponfavorite);
			if (a.Value.Length > 0)
			{
				// Substring(9) removes "Location:" and the carriage return is stripped, then only
				// the host part is kept. With no Location header, sfsYolu keeps its previous
				// value.
				sfsYolu = a.Value.Substring(9).Replace("\r", string.Empty);
				Uri uri = new Uri(sfsYolu);
				sfsYolu = uri.Host;
			}

			// "helperAddress" is 13 characters, and adding 16 also skips the quote, colon and
			// quote after it, so index points at the value's first character. The value ends
			// before "\",\"webEndpoints" and its escape backslashes are removed. A match at
			// position 0 or 1 is not taken, because the test is > 1.
			if (read.IndexOf("helperAddress") > 1)
			{
				int index = read.IndexOf("helperAddress") + 16;
				int to = read.IndexOf("\",\"webEndpoints", index);
				link = read.Substring(index, to - index).Replace("\\", string.Empty);
			}

			response.Close();
			link = link.Replace("\"", string.Empty).Replace("\\", string.Empty);
			// Both operands of & are always evaluated; an empty link gives false even though it
			// holds no "ogin".
			return link.IndexOf("ogin") == -1 & link != string.Empty;
		}

		/// <summary>
		/// Opens the second site by requesting link with no cookies and sfsYolu as Host. It clears
		/// kukiler and refills it from this response, so the portal cookies are gone from here on.
		/// Returns whether the body mentions cartId past index 1; transferAl ignores the result.
		/// </summary>
		private bool sfsOturumAc()
		{
			HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(link);
			request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				WebProxy proxyobject = new WebProxy(proxy, true);
				if (Degiskenler.isProxySifreKullan)
				{
					proxyobject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}
				request.Proxy = proxyobject;
			}

			request.AllowAutoRedirect = false;
			request.Method = "GET";
			request.Accept = "*/*";
			request.Referer = "https://sbm.nipponsompo.com.tr";
			request.UserAgent = "Opera/9.80 (Windows NT 6.2.9200) Presto/2.12.388 Version/12.14";
			request.Host = sfsYolu ?? string.Empty;
			request.Headers.Add("Accept-Encoding: gzip,deflate");

			HttpWebResponse response = (HttpWebResponse)request.GetResponse();
			WebHeaderCollection header = response.Headers;
			string dsa = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
			bool ftrue = true;
			if (dsa.IndexOf("cartId") > 1)
			{
				ftrue = true;
			}
			else
			{
				ftrue = false;
			}

			try
			{
				String cer2 = header.ToString() + Environment.NewLine + Environment.NewLine;
				kukiler.Clear();
				Regex patt2 = new Regex("Set-Cookie: (.*?)" + System.Environment.NewLine, RegexOptions.IgnoreCase);
				Match ss = patt2.Match(cer2);
				if (ss.Value != String.Empty)
				{
					String cer3 = ss.Value.Substring(12);
					cerezKaydet(cer3, request.Host);
				}
			}
			catch
			{

			}
			response.Close();

			return ftrue;
		}

		/// <summary>
		/// Asks the second site to switch to English, sending the cookies from sfsOturumAc; the
		/// response is read and discarded.
		/// </summary>
		public void Login5()
		{
			HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://" + sfsYolu + "/Account/SetLanguage?cultureCode=en");
			request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				WebProxy proxyobject = new WebProxy(proxy, true);
				if (Degiskenler.isProxySifreKullan)
				{
					proxyobject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}
				request.Proxy = proxyobject;
			}

			CookieContainer cookiecontainer = new CookieContainer();
			foreach (BeltaVik.CookieBilgisi cook in kukiler)
			{
				cookiecontainer.Add(new Uri("https://" + sfsYolu + "/"), new Cookie(cook.Name, cook.Value));
			}

			request.AllowAutoRedirect = false;
			request.Method = "GET";
			request.CookieContainer = cookiecontainer;
			request.Referer = link;
			request.Accept = "*/*";
			request.UserAgent = "Opera/9.80 (Windows NT 6.2.9200) Presto/2.12.388 Version/12.14";
			request.Host = sfsYolu ?? string.Empty;
			request.Headers.Add("Accept-Encoding: gzip,deflate");

			HttpWebResponse response = (HttpWebResponse)request.GetResponse();
			WebHeaderCollection header = response.Headers;
			string read = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
			response.Close();
		}

		/// <summary>
		/// Creates a cart by passing a startTime built from the current time: the month
		/// abbreviation and year, the weekday abbreviation, a two-digit day, ToLongTimeString in
		/// the current culture, then the year again, all URL-encoded. Day 7 becomes "07". Returns
		/// true when the body mentions startTime past index 1; transferAl ignores the result.
		/// </summary>
		private bool sepetOlustur()
		{
			int yyy = DateTime.Now.Year;
			int mmm = DateTime.Now.Month;
			int ddd = DateTime.Now.Day;
			string gg = DateTime.Now.Day >= 10 ? DateTime.Now.Day.ToString() : "0" + DateTime.Now.Day.ToString();
			string yy = DateTime.Now.ToLongTimeString();
			string m = new DateTime(yyy, mmm, ddd).ToString("ddd", CultureInfo.InvariantCulture);
			string d = new DateTime(yyy, mmm, ddd).ToString("MMM yyyy", CultureInfo.InvariantCulture);

			baslangicZamani = HttpUtility.UrlEncode(d + " " + m + " " + gg + " " + yy + " " + yyy.ToString());
			HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://" + sfsYolu + "/Cart/NewForLogon?startTime=" + baslangicZamani);
			request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				WebProxy proxyobject = new WebProxy(proxy, true);
				if (Degiskenler.isProxySifreKullan)
				{
					proxyobject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}
				request.Proxy = proxyobject;
			}

			CookieContainer cookiecontainer = new CookieContainer();
			foreach (BeltaVik.CookieBilgisi cook in kukiler)
			{
				cookiecontainer.Add(new Uri("https://" + sfsYolu + "/"), new Cookie(cook.Name, cook.Value));
			}
			request.AllowAutoRedirect = false;
			request.Method = "GET";
			request.CookieContainer = cookiecontainer;
			request.Referer = link;
			request.Accept = "*/*";
			request.UserAgent = "Opera/9.80 (Windows NT 6.2.9200) Presto/2.12.388 Version/12.14";
			request.Host = sfsYolu ?? string.Empty;
			request.Headers.Add("Accept-Encoding: gzip,deflate");

			HttpWebResponse response = (HttpWebResponse)request.GetResponse();
			WebHeaderCollection header = response.Headers;
			// No encoding is given, so StreamReader defaults to UTF-8 and detects a byte-order
			// mark if one is present.
			string gh = new StreamReader(response.GetResponseStream()).ReadToEnd();
			response.Close();
			bool ftrue = false;
			if (gh.IndexOf("startTime") > 1)
			{
				ftrue = true;
			}
			return ftrue;
		}

		/// <summary>
		/// Loads the cart page with the second-site cookies. Unlike the calls before it, no
		/// compression is requested, and the body is discarded.
		/// </summary>
		private void sepetSayfasi()
		{
			HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://" + sfsYolu + "/Cart/Index");
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				WebProxy proxyobject = new WebProxy(proxy, true);
				if (Degiskenler.isProxySifreKullan)
				{
					proxyobject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}
				request.Proxy = proxyobject;
			}

			CookieContainer cookiecontainer = new CookieContainer();
			foreach (BeltaVik.CookieBilgisi cook in kukiler)
			{
				cookiecontainer.Add(new Uri("https://" + sfsYolu + "/"), new Cookie(cook.Name, cook.Value));
			}

			request.AllowAutoRedirect = false;
			request.Method = "GET";
			request.CookieContainer = cookiecontainer;
			request.Referer = "https://" + sfsYolu + "/Product/Selection";
			request.Accept = "text/html, */*;";
			request.UserAgent = "Opera/9.80 (Windows NT 6.2.9200) Presto/2.12.388 Version/12.14";
			request.Host = sfsYolu ?? string.Empty;

			HttpWebResponse response = (HttpWebResponse)request.GetResponse();
			WebHeaderCollection header = response.Headers;
			string read = new StreamReader(response.GetResponseStream(), System.Text.Encoding.GetEncoding("UTF-8")).ReadToEnd();
			response.Close();
		}

		/// <summary>
		/// Loads product selection. With sepetSayfasi and kisiselUrunSayfasi it walks the pages in
		/// the order transferAl calls them, each sending Product/Selection as Referer.
		/// </summary>
		private void urunSecimSayfasi()
		{
			HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://" + sfsYolu + "/Product/Selection");
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				WebProxy proxyobject = new WebProxy(proxy, true);
				if (Degiskenler.isProxySifreKullan)
				{
					proxyobject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}
				request.Proxy = proxyobject;
			}

			CookieContainer cookiecontainer = new CookieContainer();
			foreach (BeltaVik.CookieBilgisi cook in kukiler)
			{
				cookiecontainer.Add(new Uri("https://" + sfsYolu + "/"), new Cookie(cook.Name, cook.Value));
			}

			request.AllowAutoRedirect = false;
			request.Method = "GET";
			request.CookieContainer = cookiecontainer;
			request.Referer = "https://" + sfsYolu + "/Product/Selection";
			request.Accept = "text/html, */*;";
			request.UserAgent = "Opera/9.80 (Windows NT 6.2.9200) Presto/2.12.388 Version/12.14";
			request.Host = sfsYolu ?? string.Empty;

			HttpWebResponse response = (HttpWebResponse)request.GetResponse();
			WebHeaderCollection header = response.Headers;
			string read = new StreamReader(response.GetResponseStream(), System.Text.Encoding.GetEncoding("UTF-8")).ReadToEnd();
			response.Close();
		}

		/// <summary>
		/// Last navigation step before the query calls; the response is discarded and kukiler is
		/// not updated.
		/// </summary>
		private void kisiselUrunSayfasi()
		{
			HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://" + sfsYolu + "/Product/Personal");
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				WebProxy proxyobject = new WebProxy(proxy, true);
				if (Degiskenler.isProxySifreKullan)
				{
					proxyobject.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}
				request.Proxy = proxyobject;
			}

			CookieContainer cookiecontainer = new CookieContainer();
			foreach (BeltaVik.CookieBilgisi cook in kukiler)
			{
				cookiecontainer.Add(new Uri("https://" + sfsYolu + "/"), new Cookie(cook.Name, cook.Value));
			}

			request.AllowAutoRedirect = false;
			request.Method = "GET";
			request.CookieContainer = cookiecontainer;
			request.Referer = "https://" + sfsYolu + "/Product/Selection";
			request.Accept = "text/html, */*;";
			request.UserAgent = "Opera/9.80 (Windows NT 6.2.9200) Presto/2.12.388 Version/12.14";
			request.Host = sfsYolu ?? string.Empty;

			HttpWebResponse response = (HttpWebResponse)request.GetResponse();
			WebHeaderCollection header = response.Headers;
			string read = new StreamReader(response.GetResponseStream(), System.Text.Encoding.GetEncoding("UTF-8")).ReadToEnd();
			response.Close();
		}
	}
}
