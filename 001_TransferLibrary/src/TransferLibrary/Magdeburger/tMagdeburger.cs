/*
 * Runs one policy transfer against a remote web portal, or reads from a local file when one is
 * set, and reports the outcome to a remote police service. When Dosya is empty, Transfer issues a
 * fixed chain of HTTP requests: three login steps, a home page and two pages, a session-opening
 * sequence and a run of further steps. The result of lyq is then handed to excelOku. Cookies
 * collected from the first response are kept in the shared cookies list and replayed into a new
 * CookieContainer on every later request. sessionKey, cut out of the OpenSession response, is
 * spliced into the next three URLs, so the calls must run in the order Transfer makes them.
 * Progress goes out through log, barDurum.Durum and WriteLog, and transferPolicies is returned
 * and, when non-empty, sent asynchronously to a pool whose completion handler updates
 * IsKaydedilen.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using BeltaVik;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
	public partial class tMagdeburger
	{
		/// <summary>
		/// Progress counter; Transfer, login2 and OnSendToPoolCompleted each increment Durum as
		/// stages pass.
		/// </summary>
		public tbar.BarDurum barDurum = new tbar.BarDurum();

		public bool SanalPos;

		private string tempText1 = "";

		private string tempText2 = "";

		public List<HavuzKontrol> kontrol = new List<HavuzKontrol>();

		public string log = "";

		public string kullaniciAdi = "";

		public string sifre = "";

		public string proxy = "";

		public string link = "";

		public string link2 = "";

		public string baslangicTarihi = "";

		public string bitisTarihi = "";

		public string Dosya = "";

		private string tempText3 = "";

		public string Folder = "";

		/// <summary>
		/// Set to true by login1 when its request fails and by login2 when the login response
		/// contains its marker string.
		/// </summary>
		public bool dur;

		/// <summary>
		/// Replaced only when OpenSession finds its marker in the response; otherwise this initial
		/// value is what OpenSessionStep1 to OpenSessionStep3 put into their URLs.
		/// </summary>
		private string sessionKey = dz.ctf(-1751817790);

		public string perKullanici = "";

		public string perSifre = "";

		public bool isProxy = false;

		public int SirketSifre = 1;

		public string SirketAdi = "";

		public string acenKodu = "";

		public bool isFolder = false;

		/// <summary>
		/// Shared cookie jar for every request. ParseCookies adds at most 8 distinct names, but
		/// login3 appends its own entry directly, outside that cap and name check.
		/// </summary>
		private List<CookieBilgisi> cookies = new List<CookieBilgisi>();

		private string loginStamp = "";

		private string tempText4 = "";

		/// <summary>
		/// Returned by Transfer and passed to the pool service only when it holds at least one
		/// entry.
		/// </summary>
		private List<PoliceSurrogate> transferPolicies = new List<PoliceSurrogate>();

		public List<PoliceSurrogate> police = new List<PoliceSurrogate>();

		public List<PoliceEklerSurregate> ekler = new List<PoliceEklerSurregate>();

		public bool isDisAcente;

		public int IsOkunan;

		public int IsTransfer;

		/// <summary>
		/// Window size in days for splitting the date range. Transfer overwrites it with the
		/// shorter length of the last window, so the original value is lost after a split run.
		/// </summary>
		public int Limit;

		/// <summary>
		/// Span of the requested date range; when Days exceeds Limit, Transfer walks the range in
		/// Limit-day windows.
		/// </summary>
		public TimeSpan Fark;

		public int IsKaydedilen;

		public EndpointAddress epPolice;

		public int PerID;

		public int IsKayitli;

		public int IsHatali;

		public bool isKosullu;

		private PoliceSurrogate currentPolicy = new PoliceSurrogate();

		/// <summary>
		/// Splits the header on commas and skips any part that starts with the excluded string. For
		/// each remaining part, the name runs up to the first marker and the value lies strictly
		/// between that marker and the second: with valueStart 4 and valueEnd 10, Value is
		/// Substring(5, 5). An empty part or a missing marker throws, and the empty catch stops
		/// parsing there, keeping the cookies already stored.
		/// </summary>
		private void ParseCookies(string cookieHeader, string domain)
		{
			try
			{
				foreach (string part in cookieHeader.Split(','))
				{
					if (part.Substring(0, 1) != dz.ctf(-1751816141))
					{
						CookieBilgisi cookie = new CookieBilgisi();
						int valueStart = part.IndexOf(dz.ctf(-1751783641));
						cookie.Name = part.Substring(0, valueStart);
						int valueEnd = part.IndexOf(dz.ctf(-1751783617));
						cookie.Value = part.Substring(valueStart + 1, valueEnd - valueStart - 1);
						// A name that is already stored has its value, path and domain
						// overwritten, even with an empty value. New names are added only if the
						// value is non-empty and fewer than 8 cookies are held.
						CookieBilgisi existing = cookies.Where((CookieBilgisi p) => p.Name == cookie.Name).FirstOrDefault();
						if (existing != null)
						{
							existing.Path = dz.ctf(-1751805671);
							existing.Value = cookie.Value;
							existing.Domain = domain;
						}
						else if (cookie.Value != "" && cookies.Count < 8)
						{
							cookie.Path = dz.ctf(-1751805671);
							cookie.Domain = domain;
							cookie.Expires = DateTime.Now.AddYears(1);
							cookies.Add(cookie);
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Entry point. It returns transferPolicies as soon as the pool call has been started, so
		/// IsKaydedilen may still change after it returns.
		/// </summary>
		public List<PoliceSurrogate> Transfer()
		{
			log = Durum.Log(0);
			barDurum.Durum++;
			WriteLog(dz.ctf(-1751888187));
			try
			{
				// An empty Dosya means fetch from the portal. Otherwise the file is passed
				// straight to excelOku and no login or web request is made.
				if (Dosya == "")
				{
					// login1 catches its own exceptions, so a failed first request does not stop
					// the chain; the other steps throw into the catch below.
					login1();
					login2();
					login3();
					LoadHomePage();
					LoadPage1();
					LoadPage2();
					// Example with Fark.Days 25 and Limit 10: i=0 covers days 0 to 9 and i=10
					// covers days 10 to 19. At i=20, 25 < 30 sets Limit to 5, so the last window
					// covers days 20 to 24.
					if ((double)Fark.Days > Limit)
					{
						// The start date is parsed once, before the loop rewrites baslangicTarihi,
						// so each window is offset from the original start.
						DateTime dateTime = DateTime.Parse(baslangicTarihi);
						for (int i = 0; (double)i < Fark.TotalDays; i += Limit)
						{
							if (Fark.Days < i + Limit)
							{
								Limit = Fark.Days - i;
							}
							// Windows are inclusive, so the end date is start plus Limit minus one
							// day. Both dates round-trip through ToShortDateString and
							// DateTime.Parse, which use the current culture.
							this.baslangicTarihi = dateTime.AddDays(i).ToShortDateString();
							this.bitisTarihi = DateTime.Parse(baslangicTarihi).AddDays(Limit - 1).ToShortDateString();
							// The whole session sequence runs again for every window, so each
							// window gets its own sessionKey and Referer chain.
							OpenSession();
							OpenSessionStep1();
							OpenSessionStep2();
							OpenSessionStep3();
							lxx();
							lxy();
							lya();
							lyb();
							lyd();
							lye();
							lyf();
							lyg();
							lyh();
							lyi();
							lyj();
							lyk();
							lyl();
							lym();
							lyn();
							lyo();
							lyp();
							// rzy is called repeatedly until it returns false; only then is lyq's
							// result read.
							while (rzy())
							{
							}
							excelOku(lyq());
						}
					}
					else
					{
						OpenSession();
						OpenSessionStep1();
						OpenSessionStep2();
						OpenSessionStep3();
						lxx();
						lxy();
						lya();
						lyb();
						lyd();
						lye();
						lyf();
						lyg();
						lyh();
						lyi();
						lyj();
						lyk();
						lyl();
						lym();
						lyn();
						lyo();
						lyp();
						while (rzy())
						{
						}
						excelOku(lyq());
					}
				}
				else
				{
					excelOku(Dosya);
				}
				log = Durum.Log(10);
				barDurum.Durum++;
				// Nothing is sent when no policy was collected. In that case, if any rows were
				// counted in IsOkunan, only a log entry with that count is written.
				if (transferPolicies.Count > 0)
				{
					SendToPool();
				}
				else if (IsOkunan > 0)
				{
					WriteLog(IsOkunan.ToString() + dz.ctf(-1751877463));
				}
			}
			catch
			{
				// Any exception that reaches here ends the run with status 5 and an error log;
				// Transfer still returns whatever transferPolicies holds.
				log = Durum.Log(5);
				barDurum.Durum++;
				WriteLog(log, dz.ctf(-1751787449));
			}
			return transferPolicies;
		}

		/// <summary>
		/// Starts the pool upload asynchronously and returns at once; OnSendToPoolCompleted handles
		/// the outcome later.
		/// </summary>
		private void SendToPool()
		{
			WriteLog(IsOkunan.ToString() + dz.ctf(-1751887191) + IsTransfer.ToString() + dz.ctf(-1751887218));
			PoliceServiceClient policeServiceClient = new PoliceServiceClient(dz.ctf(-1751816097), epPolice);
			policeServiceClient.HavuzEkleSPCompleted += new EventHandler<HavuzEkleSPCompletedEventArgs>(OnSendToPoolCompleted);
			policeServiceClient.HavuzEkleSPAsync(perKullanici, perSifre, transferPolicies);
		}

		/// <summary>
		/// Reading e.Result throws when the call failed, and that exception is logged by the catch.
		/// Entries with Result 1 are added to IsKaydedilen. Entries with Result 2 are reported only
		/// when no entry has Result 1. Other codes are ignored.
		/// </summary>
		private void OnSendToPoolCompleted(object sender, HavuzEkleSPCompletedEventArgs e)
		{
			try
			{
				List<PoliceSurrogate> result = e.Result;
				if (result.Count() > 0)
				{
					if (result.Where((PoliceSurrogate p) => p.Result == 1).Count() > 0)
					{
						IsKaydedilen += result.Where((PoliceSurrogate p) => p.Result == 1).Count();
						barDurum.Durum++;
						WriteLog(IsOkunan.ToString() + dz.ctf(-1751887191) + IsKaydedilen.ToString() + dz.ctf(-1751887139));
					}
					else if (result.Where((PoliceSurrogate p) => p.Result == 2).Count() > 0)
					{
						WriteLog(IsKaydedilen.ToString() + dz.ctf(-1751887191) + result.Where((PoliceSurrogate p) => p.Result == 2).Count().ToString() + dz.ctf(-1751887354), dz.ctf(-1751787449));
					}
				}
			}
			catch (Exception ex)
			{
				WriteLog(ex.Message, dz.ctf(-1751787449));
			}
		}

		/// <summary>
		/// Creates a new service client for each message and starts the log call without a
		/// completion handler, so a failed log call is not reported here.
		/// </summary>
		private void WriteLog(string message, string description = "")
		{
			PoliceLogSurregate policeLogSurregate = new PoliceLogSurregate();
			policeLogSurregate.TabloAdi = dz.ctf(-1751784218);
			policeLogSurregate.FormAdi = SirketAdi;
			policeLogSurregate.IslemTarihi = DateTime.Now;
			policeLogSurregate.LogIslemTipiNo = PoliceLogIslemTipi.Transfer;
			policeLogSurregate.LogAciklama = message;
			policeLogSurregate.LogTanim = description;
			policeLogSurregate.PerID = PerID;
			PoliceServiceClient policeServiceClient = new PoliceServiceClient(dz.ctf(-1751816097), epPolice);
			policeServiceClient.PoliceLogEkleAsync(perKullanici, perSifre, policeLogSurregate);
		}

		/// <summary>
		/// First request of the login chain; its response headers are the only place ParseCookies
		/// is called.
		/// </summary>
		public void login1()
		{
			log = dz.ctf(-1751873704);
			// ServicePointManager is process-wide, so this forces TLS 1.2 for every later request
			// in the process, not just this one.
			ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752090068));
			// A proxy is used when either flag is set, but credentials are attached only under the
			// global password flag. The same block repeats in every request method.
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				WebProxy webProxy = new WebProxy(proxy, BypassOnLocal: true);
				if (Degiskenler.isProxySifreKullan)
				{
					webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}
				httpWebRequest.Proxy = webProxy;
			}
			// Redirects are not followed, so the Set-Cookie headers of this first response stay
			// readable instead of being replaced by the redirect target's.
			httpWebRequest.AllowAutoRedirect = false;
			httpWebRequest.Method = dz.ctf(-1751902043);
			httpWebRequest.Accept = dz.ctf(-1751876674);
			httpWebRequest.UserAgent = dz.ctf(-1751902202);
			httpWebRequest.Host = dz.ctf(-1752090007);
			httpWebRequest.Headers.Add(dz.ctf(-1751901766));
			try
			{
				WebResponse response = httpWebRequest.GetResponse();
				// The headers are flattened to text so the regex can pull out the cookie header
				// line; Substring(12) then drops a fixed-length prefix from the match.
				string text = response.Headers.ToString() + Environment.NewLine + Environment.NewLine;
				string value = new Regex(dz.ctf(-1751901553), RegexOptions.IgnoreCase).Match(text).Value;
				// With no regex match Value is empty and Substring(12) throws; the catch records
				// the message in log and sets dur.
				string cookieHeader = value.Substring(12);
				ParseCookies(cookieHeader, httpWebRequest.Host);
				new StreamReader(response.GetResponseStream()).ReadToEnd();
			}
			catch (Exception ex)
			{
				log = dz.ctf(-1751877082) + ex.Message;
				dur = true;
			}
		}

		public void login2()
		{
			log = dz.ctf(-1751769881);
			// Builds a form body with the URL-encoded user name and password. ContentLength is set
			// from the UTF-8 byte count, which must match what is written to the request stream.
			string text = dz.ctf(-1752097165) + HttpUtility.UrlEncode(kullaniciAdi) + dz.ctf(-1752096834) + HttpUtility.UrlEncode(sifre) + dz.ctf(-1752096888);
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752090068));
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				WebProxy webProxy = new WebProxy(proxy, BypassOnLocal: true);
				if (Degiskenler.isProxySifreKullan)
				{
					webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}
				httpWebRequest.Proxy = webProxy;
			}
			// Every stored cookie is attached under one fixed URI, whatever Domain value
			// ParseCookies recorded.
			CookieContainer cookieContainer = new CookieContainer();
			foreach (CookieBilgisi item in cookies)
			{
				cookieContainer.Add(new Uri(dz.ctf(-1752090039)), new Cookie(item.Name, item.Value));
			}
			httpWebRequest.AllowAutoRedirect = false;
			httpWebRequest.Method = dz.ctf(-1751901272);
			httpWebRequest.ContentLength = bytes.Length;
			httpWebRequest.CookieContainer = cookieContainer;
			httpWebRequest.Referer = dz.ctf(-1752090068);
			httpWebRequest.Accept = dz.ctf(-1751889600);
			httpWebRequest.ContentType = dz.ctf(-1751667349);
			httpWebRequest.UserAgent = dz.ctf(-1751902202);
			httpWebRequest.Host = dz.ctf(-1752090007);
			httpWebRequest.Headers.Add(dz.ctf(-1751901870));
			Stream requestStream = httpWebRequest.GetRequestStream();
			requestStream.Write(bytes, 0, bytes.Length);
			requestStream.Close();
			// GetResponse sits outside the try, so network errors here propagate to Transfer's
			// catch.
			string text2 = new StreamReader(httpWebRequest.GetResponse().GetResponseStream(), Encoding.GetEncoding(dz.ctf(-1751901793))).ReadToEnd();
			try
			{
				// Finding the marker sets dur and status 1 and increments Durum twice, here and
				// after the branch; otherwise status 2 with a single increment.
				if (text2.IndexOf(dz.ctf(-1752096948)) > -1)
				{
					dur = true;
					log = Durum.Log(1);
					barDurum.Durum++;
				}
				else
				{
					log = Durum.Log(2);
				}
				barDurum.Durum++;
			}
			catch
			{
			}
		}

		public void login3()
		{
			log = dz.ctf(-1751772833);
			// Adds a fixed cookie before the request, without the duplicate check or cap that
			// ParseCookies applies.
			cookies.Add(new CookieBilgisi
			{
				Name = dz.ctf(-1752100633),
				Value = dz.ctf(-1751816192)
			});
			DateTime now = DateTime.Now;
			int year = now.Year;
			int month = now.Month;
			int day = now.Day;
			// Days 1 to 9 get a fixed prefix; from 10 on, the day number is used as is.
			string text = (now.Day < 10) ? (dz.ctf(-1751815979) + now.Day) : now.Day.ToString();
			string text2 = now.ToLongTimeString();
			// The stamp joins two invariant-culture renderings of today's date, the day, the
			// current-culture long time and the year, separated by one fixed string and
			// URL-encoded for the query string.
			string strA = new DateTime(year, month, day).ToString(dz.ctf(-1751665020), CultureInfo.InvariantCulture);
			string str = new DateTime(year, month, day).ToString(dz.ctf(-1751664998), CultureInfo.InvariantCulture);
			loginStamp = HttpUtility.UrlEncode(str + dz.ctf(-1751816141) + strA + dz.ctf(-1751816141) + text + dz.ctf(-1751816141) + text2 + dz.ctf(-1751816141) + year);
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752089666) + loginStamp);
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				WebProxy webProxy = new WebProxy(proxy, BypassOnLocal: true);
				if (Degiskenler.isProxySifreKullan)
				{
					webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}
				httpWebRequest.Proxy = webProxy;
			}
			CookieContainer cookieContainer = new CookieContainer();
			foreach (CookieBilgisi item in cookies)
			{
				cookieContainer.Add(new Uri(dz.ctf(-1752090039)), new Cookie(item.Name, item.Value));
			}
			httpWebRequest.CookieContainer = cookieContainer;
			httpWebRequest.AllowAutoRedirect = false;
			httpWebRequest.Method = dz.ctf(-1751902043);
			httpWebRequest.Accept = dz.ctf(-1751876674);
			httpWebRequest.Referer = dz.ctf(-1752090068);
			httpWebRequest.UserAgent = dz.ctf(-1751902202);
			httpWebRequest.Host = dz.ctf(-1752090007);
			httpWebRequest.Headers.Add(dz.ctf(-1751901766));
			httpWebRequest.Headers.Add(dz.ctf(-1751869837));
			// The body is read and discarded, and this response's cookies are not parsed, so the
			// cookie list stays as login1 and login3 left it.
			WebResponse response = httpWebRequest.GetResponse();
			new StreamReader(response.GetResponseStream()).ReadToEnd();
		}

		/// <summary>
		/// Redirects are followed here, unlike in the login steps; the body is discarded.
		/// </summary>
		private void LoadHomePage()
		{
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752089640));
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				WebProxy webProxy = new WebProxy(proxy, BypassOnLocal: true);
				if (Degiskenler.isProxySifreKullan)
				{
					webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}
				httpWebRequest.Proxy = webProxy;
			}
			CookieContainer cookieContainer = new CookieContainer();
			foreach (CookieBilgisi item in cookies)
			{
				cookieContainer.Add(new Uri(dz.ctf(-1752090039)), new Cookie(item.Name, item.Value));
			}
			httpWebRequest.CookieContainer = cookieContainer;
			httpWebRequest.Method = dz.ctf(-1751902043);
			httpWebRequest.Accept = dz.ctf(-1751889600);
			httpWebRequest.Referer = dz.ctf(-1752089792);
			httpWebRequest.UserAgent = dz.ctf(-1751902202);
			httpWebRequest.Host = dz.ctf(-1752090007);
			WebResponse response = httpWebRequest.GetResponse();
			new StreamReader(response.GetResponseStream()).ReadToEnd();
		}

		/// <summary>
		/// Returns the page body, but Transfer ignores it; only the request itself matters to the
		/// chain.
		/// </summary>
		private string LoadPage1()
		{
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752089461));
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				WebProxy webProxy = new WebProxy(proxy, BypassOnLocal: true);
				if (Degiskenler.isProxySifreKullan)
				{
					webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}
				httpWebRequest.Proxy = webProxy;
			}
			CookieContainer cookieContainer = new CookieContainer();
			foreach (CookieBilgisi item in cookies)
			{
				cookieContainer.Add(new Uri(dz.ctf(-1752090039)), new Cookie(item.Name, item.Value));
			}
			httpWebRequest.CookieContainer = cookieContainer;
			httpWebRequest.Method = dz.ctf(-1751902043);
			httpWebRequest.Accept = dz.ctf(-1751889600);
			httpWebRequest.Referer = dz.ctf(-1752089792);
			httpWebRequest.UserAgent = dz.ctf(-1751902202);
			httpWebRequest.Host = dz.ctf(-1752090007);
			WebResponse response = httpWebRequest.GetResponse();
			return new StreamReader(response.GetResponseStream()).ReadToEnd();
		}

		/// <summary>
		/// Same request shape as LoadPage1 against a different URL; the returned body is likewise
		/// unused by Transfer.
		/// </summary>
		private string LoadPage2()
		{
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752089549));
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				WebProxy webProxy = new WebProxy(proxy, BypassOnLocal: true);
				if (Degiskenler.isProxySifreKullan)
				{
					webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}
				httpWebRequest.Proxy = webProxy;
			}
			CookieContainer cookieContainer = new CookieContainer();
			foreach (CookieBilgisi item in cookies)
			{
				cookieContainer.Add(new Uri(dz.ctf(-1752090039)), new Cookie(item.Name, item.Value));
			}
			httpWebRequest.CookieContainer = cookieContainer;
			httpWebRequest.Method = dz.ctf(-1751902043);
			httpWebRequest.Accept = dz.ctf(-1751889600);
			httpWebRequest.Referer = dz.ctf(-1752089792);
			httpWebRequest.UserAgent = dz.ctf(-1751902202);
			httpWebRequest.Host = dz.ctf(-1752090007);
			WebResponse response = httpWebRequest.GetResponse();
			return new StreamReader(response.GetResponseStream()).ReadToEnd();
		}

		/// <summary>
		/// Rebuilds the same date/time stamp as login3 into link2 and then extracts sessionKey from
		/// the response.
		/// </summary>
		private string OpenSession()
		{
			DateTime now = DateTime.Now;
			int year = now.Year;
			int month = now.Month;
			int day = now.Day;
			string text = (now.Day < 10) ? (dz.ctf(-1751815979) + now.Day) : now.Day.ToString();
			string text2 = now.ToLongTimeString();
			string strA = new DateTime(year, month, day).ToString(dz.ctf(-1751665020), CultureInfo.InvariantCulture);
			string str = new DateTime(year, month, day).ToString(dz.ctf(-1751664998), CultureInfo.InvariantCulture);
			link2 = HttpUtility.UrlEncode(str + dz.ctf(-1751816141) + strA + dz.ctf(-1751816141) + text + dz.ctf(-1751816141) + text2 + dz.ctf(-1751816141) + year);
			string url = dz.ctf(-1752089157) + link2;
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				WebProxy webProxy = new WebProxy(proxy, BypassOnLocal: true);
				if (Degiskenler.isProxySifreKullan)
				{
					webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}
				httpWebRequest.Proxy = webProxy;
			}
			CookieContainer cookieContainer = new CookieContainer();
			foreach (CookieBilgisi item in cookies)
			{
				cookieContainer.Add(new Uri(dz.ctf(-1752090039)), new Cookie(item.Name, item.Value));
			}
			httpWebRequest.CookieContainer = cookieContainer;
			httpWebRequest.Method = dz.ctf(-1751902043);
			httpWebRequest.Accept = dz.ctf(-1751901845);
			httpWebRequest.UserAgent = dz.ctf(-1751902202);
			httpWebRequest.Host = dz.ctf(-1752090007);
			httpWebRequest.Headers.Add(dz.ctf(-1751901870));
			WebResponse response = httpWebRequest.GetResponse();
			string text3 = new StreamReader(response.GetResponseStream()).ReadToEnd();
			// The marker must sit past index 1 to count. The key starts 13 characters after the
			// marker's start and ends at the next end marker: a marker at 200 and an end marker at
			// 245 give a 32-character key. A missing end marker throws out of Substring.
			if (text3.IndexOf(dz.ctf(-1751667481)) > 1)
			{
				int num = text3.IndexOf(dz.ctf(-1751667481)) + 13;
				int num2 = text3.IndexOf(dz.ctf(-1751862591), num);
				sessionKey = text3.Substring(num, num2 - num);
			}
			// Stored so OpenSessionStep1 can send it as its Referer.
			link = url;
			return text3;
		}

		/// <summary>
		/// Recomputes link2 as OpenSession does, but the request URL is built from sessionKey, not
		/// from link2.
		/// </summary>
		private string OpenSessionStep1()
		{
			DateTime now = DateTime.Now;
			int year = now.Year;
			int month = now.Month;
			int day = now.Day;
			string text = (now.Day < 10) ? (dz.ctf(-1751815979) + now.Day) : now.Day.ToString();
			string text2 = now.ToLongTimeString();
			string strA = new DateTime(year, month, day).ToString(dz.ctf(-1751665020), CultureInfo.InvariantCulture);
			string str = new DateTime(year, month, day).ToString(dz.ctf(-1751664998), CultureInfo.InvariantCulture);
			link2 = HttpUtility.UrlEncode(str + dz.ctf(-1751816141) + strA + dz.ctf(-1751816141) + text + dz.ctf(-1751816141) + text2 + dz.ctf(-1751816141) + year);
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752089224) + sessionKey + dz.ctf(-1751667602));
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				WebProxy webProxy = new WebProxy(proxy, BypassOnLocal: true);
				if (Degiskenler.isProxySifreKullan)
				{
					webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}
				httpWebRequest.Proxy = webProxy;
			}
			CookieContainer cookieContainer = new CookieContainer();
			foreach (CookieBilgisi item in cookies)
			{
				cookieContainer.Add(new Uri(dz.ctf(-1752090039)), new Cookie(item.Name, item.Value));
			}
			httpWebRequest.CookieContainer = cookieContainer;
			httpWebRequest.Method = dz.ctf(-1751902043);
			httpWebRequest.Referer = link;
			httpWebRequest.Accept = dz.ctf(-1751901845);
			httpWebRequest.UserAgent = dz.ctf(-1751902202);
			httpWebRequest.Host = dz.ctf(-1752090007);
			httpWebRequest.Headers.Add(dz.ctf(-1751901870));
			httpWebRequest.Headers.Add(dz.ctf(-1751869837));
			WebResponse response = httpWebRequest.GetResponse();
			return new StreamReader(response.GetResponseStream()).ReadToEnd();
		}

		/// <summary>
		/// Its Referer is the exact URL OpenSessionStep1 requested, so the two must use the same
		/// sessionKey.
		/// </summary>
		private string OpenSessionStep2()
		{
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752088935) + sessionKey + dz.ctf(-1752099652));
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				WebProxy webProxy = new WebProxy(proxy, BypassOnLocal: true);
				if (Degiskenler.isProxySifreKullan)
				{
					webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}
				httpWebRequest.Proxy = webProxy;
			}
			CookieContainer cookieContainer = new CookieContainer();
			foreach (CookieBilgisi item in cookies)
			{
				cookieContainer.Add(new Uri(dz.ctf(-1752090039)), new Cookie(item.Name, item.Value));
			}
			httpWebRequest.CookieContainer = cookieContainer;
			httpWebRequest.Method = dz.ctf(-1751902043);
			httpWebRequest.Referer = dz.ctf(-1752089224) + sessionKey + dz.ctf(-1751667602);
			httpWebRequest.Accept = dz.ctf(-1751901845);
			httpWebRequest.UserAgent = dz.ctf(-1751902202);
			httpWebRequest.Host = dz.ctf(-1752090007);
			httpWebRequest.Headers.Add(dz.ctf(-1751869837));
			httpWebRequest.Headers.Add(dz.ctf(-1751901870));
			WebResponse response = httpWebRequest.GetResponse();
			return new StreamReader(response.GetResponseStream()).ReadToEnd();
		}

		/// <summary>
		/// Last step of the session sequence; its Referer repeats OpenSessionStep2's URL, keeping
		/// the same Referer chain.
		/// </summary>
		private string OpenSessionStep3()
		{
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(dz.ctf(-1752089052) + sessionKey);
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				WebProxy webProxy = new WebProxy(proxy, BypassOnLocal: true);
				if (Degiskenler.isProxySifreKullan)
				{
					webProxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}
				httpWebRequest.Proxy = webProxy;
			}
			CookieContainer cookieContainer = new CookieContainer();
			foreach (CookieBilgisi item in cookies)
			{
				cookieContainer.Add(new Uri(dz.ctf(-1752090039)), new Cookie(item.Name, item.Value));
			}
			httpWebRequest.CookieContainer = cookieContainer;
			httpWebRequest.Method = dz.ctf(-1751902043);
			httpWebRequest.Referer = dz.ctf(-1752088935) + sessionKey + dz.ctf(-1752099652);
			httpWebRequest.Accept = dz.ctf(-1751901845);
			httpWebRequest.UserAgent = dz.ctf(-1751902202);
			httpWebRequest.Host = dz.ctf(-1752090007);
			httpWebRequest.Headers.Add(dz.ctf(-1751869837));
			WebResponse response = httpWebRequest.GetResponse();
			return new StreamReader(response.GetResponseStream()).ReadToEnd();
		}
	}
}
