/*
 * Collects policy records in one of two ways and returns the list held in okunanPoliceler. When
 * isWebServis is set, Transfer queries a service one day at a time across the date range.
 * Otherwise it either reads a given Excel file or drives a fixed chain of requests against the
 * portal session that ends in an Excel export, which excelOku reads. The request helpers share the
 * session code, the link2 state value, the kukiler cookies and the proxy settings. FooterKontrol
 * stores a value in geciciMetin6 that ExcelIndir reads, so the calls must run in the order
 * Transfer uses.
 */
using System;
using TransferLibrary.ServicePolice;
using Newtonsoft.Json;
using HtmlAgilityPack;
using System.Net;
using System.IO;
using TransferLibrary;
using System.Collections.Generic;
using BeltaVik;
using System.Timers;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace TransferLibrary
{
	public partial class tRay
	{
		/// <summary>
		/// Sends a GET for the session-specific countdown invoice page and returns the response
		/// body as text; Transfer calls it for its side effect and does not use the result.
		/// </summary>
		private string GeriSayimFaturalarAl()
		{
			HttpWebRequest request4 = (HttpWebRequest)WebRequest.Create("https://sbu.saglik.gov.tr/Ana/" + oturumKodu + "/faturaListesiGeriSayimFaturalar.faces?_afrLoop=43120659589538214&_adf.ctrl-state=" + link2);
			// A proxy is used whenever either flag is set, so turning on proxy credentials alone
			// still routes through the address in proxy. Credentials are attached only when the
			// credential flag is set.
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				var pro = new WebProxy(proxy, true);
				if (Degiskenler.isProxySifreKullan)
				{
					pro.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}
				request4.Proxy = pro;
			}
			// Each call builds a new container and copies every cookie from kukiler, all scoped to
			// the portal host. Cookies the server sets in this response stay in the local
			// container and are not written back to kukiler.
			var cookieContainer4 = new CookieContainer();
			foreach (var item in kukiler)
			{
				cookieContainer4.Add(new Uri("https://sbu.saglik.gov.tr"), new Cookie(item.Name, item.Value));
			}
			request4.CookieContainer = cookieContainer4;
			request4.Referer = "https://sbu.saglik.gov.tr/trsaglik/trsaglik/portal/" + oturumKodu + "/faturaListesiGeriSayimFaturalar/faces?_afrLoop=43120659589538214&_adf.ctrl-state=" + link2;
			request4.Method = "GET";
			request4.Accept = "application/json, text/javascript, */*; q=0.01";
			request4.UserAgent = "Mozilla/5.0 (Windows NT 6.3; Trident/7.0; rv:11.0) like Gecko";
			request4.Host = "sbu.saglik.gov.tr";
			request4.Headers.Add("Dnt: 1");
			// GetResponse throws on a non-success status or a network failure; nothing here
			// catches it, so the exception reaches the catch in Transfer and ends the whole run.
			WebResponse response4 = request4.GetResponse();
			string header4 = response4.Headers.ToString();
            string nl = Environment.NewLine;
			string nl2 = Environment.NewLine;
			Stream stream4 = response4.GetResponseStream();
			string html4 = new StreamReader(stream4).ReadToEnd();
			return html4;
		}
		private string GeriSayimFaturalarSayfasiAl()
		{
			// Unlike the other page helpers, this URL has no session code in its path, the Referer
			// is fixed, and no Dnt header is sent.
			HttpWebRequest request3 = (HttpWebRequest)WebRequest.Create("https://sbu.saglik.gov.tr/Ana/faturaListesiGeriSayimFaturalar.faces?_adf.ctrl-state=" + link2);
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				var pro = new WebProxy(proxy, true);
				if (Degiskenler.isProxySifreKullan)
				{
					pro.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}
				request3.Proxy = pro;
			}
			var cookieContainer3 = new CookieContainer();
			foreach (var item in kukiler)
			{
				cookieContainer3.Add(new Uri("https://sbu.saglik.gov.tr"), new Cookie(item.Name, item.Value));
			}
			request3.CookieContainer = cookieContainer3;
			request3.Referer = "https://sbu.saglik.gov.tr/Ana/faturaListesiGeriSayimFaturalar.faces";
			request3.Method = "GET";
			request3.Accept = "application/json, text/javascript, */*; q=0.01";
			request3.UserAgent = "Mozilla/5.0 (Windows NT 6.3; Trident/7.0; rv:11.0) like Gecko";
			request3.Host = "sbu.saglik.gov.tr";
			WebResponse response3 = request3.GetResponse();
			string header3 = response3.Headers.ToString();
            string nl = Environment.NewLine;
			string nl2 = Environment.NewLine;
			Stream stream3 = response3.GetResponseStream();
			string html3 = new StreamReader(stream3).ReadToEnd();
			return html3;
		}
		/// <summary>
		/// Requests the same URL as GeriSayimFaturalarAl but asks for HTML instead of JSON; the
		/// body is returned and Transfer ignores it.
		/// </summary>
		private string GeriSayimFaturalarPencereAl()
		{
			HttpWebRequest request5 = (HttpWebRequest)WebRequest.Create("https://sbu.saglik.gov.tr/Ana/" + oturumKodu + "/faturaListesiGeriSayimFaturalar.faces?_afrLoop=43120659589538214&_adf.ctrl-state=" + link2);
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				var pro = new WebProxy(proxy, true);
				if (Degiskenler.isProxySifreKullan)
				{
					pro.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}
				request5.Proxy = pro;
			}
			var cookieContainer5 = new CookieContainer();
			foreach (var item in kukiler)
			{
				cookieContainer5.Add(new Uri("https://sbu.saglik.gov.tr"), new Cookie(item.Name, item.Value));
			}
			request5.CookieContainer = cookieContainer5;
			request5.Referer = "https://sbu.saglik.gov.tr/trsaglik/trsaglik/portal/" + oturumKodu + "/faturaListesiGeriSayimFaturalar/faces?_afrLoop=43120659589538214&_adf.ctrl-state=" + link2;
			request5.Method = "GET";
			request5.Accept = "text/html, */*; q=0.01";
			request5.UserAgent = "Mozilla/5.0 (Windows NT 6.3; Trident/7.0; rv:11.0) like Gecko";
			request5.Host = "sbu.saglik.gov.tr";
			request5.Headers.Add("Dnt: 1");
			WebResponse response5 = request5.GetResponse();
			string header5 = response5.Headers.ToString();
            string nl = Environment.NewLine;
			string nl2 = Environment.NewLine;
			Stream stream5 = response5.GetResponseStream();
			string html5 = new StreamReader(stream5).ReadToEnd();
			return html5;
		}
		/// <summary>
		/// Checks once whether the export is still being prepared, and Transfer keeps calling it
		/// until it returns false. Every call writes log stage 6 and advances the progress counter
		/// by one, so a long wait moves the bar many steps.
		/// </summary>
		private bool FooterKontrol()
		{
            log = Durum.Log(6);
			barDurum.Durum++;
			HttpWebRequest request6 = (HttpWebRequest)WebRequest.Create("https://sbu.saglik.gov.tr/Ana/" + oturumKodu + "/faturaListesiGeriSayimFaturalar.faces?_afrLoop=43120659589538214&_adf.ctrl-state=" + link2);
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				var pro = new WebProxy(proxy, true);
				if (Degiskenler.isProxySifreKullan)
				{
					pro.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}
				request6.Proxy = pro;
			}
			var cookieContainer6 = new CookieContainer();
			foreach (var item in kukiler)
			{
				cookieContainer6.Add(new Uri("https://sbu.saglik.gov.tr"), new Cookie(item.Name, item.Value));
			}
			request6.CookieContainer = cookieContainer6;
			request6.Referer = "https://sbu.saglik.gov.tr/trsaglik/trsaglik/portal/" + oturumKodu + "/faturaListesiGeriSayimFaturalar/faces?_afrLoop=43120659589538214&_adf.ctrl-state=" + link2;
			request6.Method = "GET";
			request6.Accept = "text/html, */*; q=0.01";
			request6.UserAgent = "Mozilla/5.0 (Windows NT 6.3; Trident/7.0; rv:11.0) like Gecko";
			request6.Host = "sbu.saglik.gov.tr";
			request6.Headers.Add("Dnt: 1");
			WebResponse response6 = request6.GetResponse();
			string header6 = response6.Headers.ToString();
            string nl = Environment.NewLine;
			string nl2 = Environment.NewLine;
			Stream stream6 = response6.GetResponseStream();
			string html6 = new StreamReader(stream6).ReadToEnd();
			// Returns true while the page still contains the footer link for this session; a match
			// at index 0 or 1 counts as absent.
			bool seviye = html6.IndexOf("/trsaglik/trsaglik/portal/" + oturumKodu + "/faturaListesiGeriSayimFaturalarFooter?_afrLoop=") > 1;
			int eba = 0;
			// Extracts the value that ExcelIndir sends as ebano. It starts 13 characters after the
			// match and runs to the next single quote: with the match at 100 and the next quote at
			// 120, characters 113 to 119 are stored. A later poll overwrites it, and a poll
			// without the marker leaves the earlier value in place.
			if (html6.IndexOf("var eba = '") > 0)
			{
				eba = html6.IndexOf("var eba = '") + 13;
				var ebahnc = html6.IndexOf("'", eba);
				geciciMetin6 = html6.Substring(eba, ebahnc - eba);
			}
			return seviye;
		}
		/// <summary>
		/// Downloads the export for the value FooterKontrol stored in geciciMetin6 and saves it to
		/// a fixed file in the temp folder, replacing any earlier copy. Returns that path, or an
		/// empty string if the request or the write throws, because the catch discards the
		/// exception.
		/// </summary>
		private string ExcelIndir()
		{
			string xlsPath = string.Empty;
			HttpWebRequest request7 = (HttpWebRequest)WebRequest.Create("https://sbu.saglik.gov.tr/trsaglik/portal/Ana/AjaxCikisServet?ebano=" + geciciMetin6);
			if (isProxy || Degiskenler.isProxySifreKullan)
			{
				var pro = new WebProxy(proxy, true);
				if (Degiskenler.isProxySifreKullan)
				{
					pro.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
				}
				request7.Proxy = pro;
			}
			var cookieContainer7 = new CookieContainer();
			foreach (var item in kukiler)
			{
				cookieContainer7.Add(new Uri("https://sbu.saglik.gov.tr"), new Cookie(item.Name, item.Value));
			}
			request7.CookieContainer = cookieContainer7;
			request7.Method = "GET";
			request7.Accept = "text/html, */*; q=0.01";
			request7.UserAgent = "Mozilla/5.0 (Windows NT 6.3; Trident/7.0; rv:11.0) like Gecko";
			request7.Host = "sbu.saglik.gov.tr";
			request7.Headers.Add("Dnt: 1");
			try
			{
				WebResponse response7 = request7.GetResponse();
				string header7 = response7.Headers.ToString();
				Stream stream7 = response7.GetResponseStream();
				// Path.Combine gets a single, already concatenated string, so the path is the temp
				// folder followed directly by the file name.
				CopyStreamFile(stream7, @"" + System.IO.Path.Combine(System.IO.Path.GetTempPath() + "faturalistesi_eba.xls"));
				xlsPath = System.IO.Path.Combine(System.IO.Path.GetTempPath() + "faturalistesi_eba.xls");
			}
			catch (Exception)
			{
			}
			return xlsPath;
		}
		/// <summary>
		/// Copies the rest of stream into destPath, creating or truncating the file. Only the file
		/// stream is disposed here; the source stream is left open for the caller.
		/// </summary>
		public void CopyStreamFile(Stream stream,
	string destPath)
		{
			using (var fileStream = new FileStream(
									 destPath, FileMode.Create, FileAccess.Write))
			{
				stream.CopyTo(fileStream);
			}
		}
		/// <summary>
		/// Runs one complete transfer and returns okunanPoliceler. Any exception in either branch
		/// jumps to the catch, which logs an error and returns the records read so far;
		/// HavuzaGonder is skipped in that case.
		/// </summary>
		public List<PoliceSurrogate> Transfer()
		{
            int sayi;
            try
            {
                if (isWebServis)
                {
                    // Each web service run gets a new GUID in geciciMetin3, and the host part of
                    // proxy, the text before the first colon, goes to geciciMetin4. A null proxy
                    // throws here and ends the run through the catch.
                    geciciMetin3 = System.Guid.NewGuid().ToString();
                    string[] ipPort = proxy.Split(':');
                    geciciMetin4 = ipPort[0];
                    // Both dates are parsed with the current culture. The loop queries every day
                    // from the start date through the end date inclusive: a range from the 1st to
                    // the 3rd gives TotalDays 2 and three queries. The loop is skipped when the
                    // dates are equal, which the block below handles, and when the end date is
                    // earlier than the start date.
                    DateTime déjàVu = DateTime.Parse(baslangicTarihi);
                    TimeSpan timeSpan = DateTime.Parse(bitisTarihi) - déjàVu;
                    for (int gunSayac = 0; gunSayac <= timeSpan.TotalDays && timeSpan.TotalDays != 0; gunSayac++)
                    {
                        sayi = déjàVu.Day;
                        string gün = sayi.ToString();
                        sayi = déjàVu.Month;
                        string ay = sayi.ToString();
                        sayi = déjàVu.Year;
                        PoliceleriSorgula(gün, ay, sayi.ToString());
                        // dur is checked after the query for that day, so the day on which it is
                        // set is not processed.
                        if (dur)
                        {
                            break;
                        }
                        if (policeListesi.Body.PoliceListeResponse.PoliceListeResult.Basarilimi == true)
                        {
                            sdu();
                        }
                        déjàVu = déjàVu.AddDays(1);
                    }
                    // A single-day range queries just the start date. This path does not check
                    // dur.
                    if (timeSpan.TotalDays == 0)
                    {
                        sayi = déjàVu.Day;
                        string gün = sayi.ToString();
                        sayi = déjàVu.Month;
                        string ay = sayi.ToString();
                        sayi = déjàVu.Year;
                        PoliceleriSorgula(gün, ay, sayi.ToString());
                        if (policeListesi.Body.PoliceListeResponse.PoliceListeResult.Basarilimi == true)
                        {
                            sdu();
                        }
                    }
                    // Collected records are sent with HavuzaGonder; when none were collected but
                    // IsOkunan is positive, only a count message is logged.
                    if (okunanPoliceler.Count > 0)
                    {
                        HavuzaGonder();
                    }
                    else
                    {
                        if (IsOkunan > 0)
                        {
                            LogEkle(IsOkunan.ToString() + " police başarıyla okundu", string.Empty);
                        }
                    }
                }
                else
                {
                    string xlsPath = string.Empty;
                    // An empty Dosya means the export has to be fetched from the portal; otherwise
                    // the named file is read directly.
                    if (Dosya == string.Empty)
                    {
                        LoginOl();
                        OturumAcikMi();
                        SayfaGetirA();
                        SayfaGetirB();
                        // When the range is longer than Limit days, it is fetched in chunks of
                        // Limit days, each measured from the original start date. For Fark.Days 25
                        // and Limit 10, the chunks are days 0–9, 10–19 and 20–24, and Limit is
                        // reduced to 5 for the last chunk. Limit, baslangicTarihi and bitisTarihi
                        // keep their changed values after Transfer returns.
                        if (Fark.Days > Limit)
                        {
                            DateTime déjàVu = DateTime.Parse(baslangicTarihi);
                            for (int gunSayac = 0; gunSayac < Fark.TotalDays; gunSayac += Limit)
                            {
                                if (Fark.Days < gunSayac + Limit)
                                {
                                    Limit = Fark.Days - gunSayac;
                                }
                                baslangicTarihi = déjàVu.AddDays(gunSayac).ToShortDateString();
                                // The end date is found by formatting the start date as text with
                                // the current culture and parsing it back.
                                bitisTarihi = DateTime.Parse(baslangicTarihi).AddDays(Limit - 1).ToShortDateString();
                                // Every chunk repeats the whole request chain in this fixed order
                                // against the current session before the export is ready to
                                // download.
                                OturumKoduAl();
                                OturumSayfasiGetir();
                                DetaySayfasiGetir();
                                ListeSayfasiGetir();
                                ListeSayfasiYenidenGetir();
                                ListeVerisiGonder();
                                onm();
                                onn();
                                ono();
                                onp();
                                onq();
                                onr();
                                ons();
                                ont();
                                onu();
                                onv();
                                onw();
                                onx();
                                ony();
                                onz();
                                ooa();
                                GeriSayimFaturalarAl();
                                GeriSayimFaturalarSayfasiAl();
                                GeriSayimFaturalarPencereAl();
                                // The body of the for loop is empty; FooterKontrol is called at
                                // least once and is called again immediately, with no delay or
                                // limit, until it returns false.
                                for (bool devam = true; devam; devam = FooterKontrol()) ;
                                // excelOku is called with whatever ExcelIndir returns, including
                                // an empty string after a failed download. Each chunk overwrites
                                // the same temp file.
                                xlsPath = ExcelIndir();
                                excelOku(xlsPath);
                            }
                        }
                        else
                        {
                            OturumKoduAl();
                            OturumSayfasiGetir();
                            DetaySayfasiGetir();
                            ListeSayfasiGetir();
                            ListeSayfasiYenidenGetir();
                            ListeVerisiGonder();
                            onm();
                            onn();
                            ono();
                            onp();
                            onq();
                            onr();
                            ons();
                            ont();
                            onu();
                            onv();
                            onw();
                            onx();
                            ony();
                            onz();
                            ooa();
                            GeriSayimFaturalarAl();
                            GeriSayimFaturalarSayfasiAl();
                            GeriSayimFaturalarPencereAl();
                            for (bool devam = true; devam; devam = FooterKontrol()) ;
                            xlsPath = ExcelIndir();
                            excelOku(xlsPath);
                        }
                    }
                    else
                    {
                        xlsPath = Dosya;
                        excelOku(xlsPath);
                    }
                    // Log stage 10 marks the end of reading, and the progress counter advances by
                    // one.
                    log = Durum.Log(10);
                    sayi = barDurum.Durum;
                    barDurum.Durum = sayi + 1;

                    if (okunanPoliceler.Count > 0)
                    {
                        HavuzaGonder();
                    }
                    else
                    {
                        if (IsOkunan > 0)
                        {
                            LogEkle(IsOkunan.ToString() + " police başarıyla okundu", string.Empty);
                        }
                    }
                }
            }
            catch
            {
                // Log stage 5 is written with the "HATA" tag, and the progress counter advances by
                // one even though the transfer stopped early.
                log = Durum.Log(5);
                sayi = barDurum.Durum;
                barDurum.Durum = sayi + 1;
                LogEkle(log, "HATA");
            }
            // Returns the field itself rather than a copy; it is not cleared here, so its contents
            // depend on what earlier code left in it.
            return okunanPoliceler;
        }
	}
}
