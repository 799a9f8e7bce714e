/*
 * Drives a session against a remote accounting portal: the POST methods send a JSON body to one
 * AJAX endpoint, and the GET methods load a logo image and a submenu page. Every request rebuilds
 * its cookies from kukiler, uses the configured proxy when one is enabled, and passes any AJAXSID
 * match to AddCookieToContainer. PoliceDetaySorgula queries claims between two dates and turns
 * each returned row into a HasarSurregate in hasarListesi. For each row not marked manual it calls
 * HasarDurumuGetir, which reads the pjd value that PoliceDetaySorgula sets just before the call.
 * Tahsilat runs a fixed chain of login, menu and report steps and returns tahsilatListesi.
 */
using HtmlAgilityPack;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
  public partial class tSompoJapan
  {
    /// <summary>
    /// Posts the portal menu request so the server-side session advances, and ignores the response
    /// body.
    /// </summary>
    private void PortalMenu()
    {
      // xsid carries the current attempt counter and xtransaction the session guid, so every call
      // in this class must read attempt before the increment at the end.
      string pdo = "{\"xid\":[\"m_portalMenu\"],\"xsid\":[\"" + this.attempt.ToString() + "\"],\"xtransaction\":[\"" + this.guid + "\"]}";
      byte[] bytes = Encoding.UTF8.GetBytes(pdo);
      HttpWebRequest webRequest = (HttpWebRequest) WebRequest.Create("https://emeklilikmuhasebe.idealsoft.com.tr/sompojapan/smart_arge_ajaxServer.php");
      CookieContainer cookieContainer = new CookieContainer();
      // The container is built fresh from kukiler on every request, so a cookie only reaches the
      // server if it is in kukiler when the request is built.
      foreach (BeltaVik.CookieBilgisi kuki in this.kukiler)
        cookieContainer.Add(new Uri("https://emeklilikmuhasebe.idealsoft.com.tr"), new Cookie(kuki.Name, kuki.Value));
      // The proxy is used when isProxy is set or when proxy credentials are enabled. With
      // credentials enabled, a NetworkCredential is attached even if isProxy is false.
      if (this.isProxy || Degiskenler.isProxySifreKullan)
      {
        WebProxy webProxy = new WebProxy(this.proxy, true);
        if (Degiskenler.isProxySifreKullan)
          webProxy.Credentials = (ICredentials) new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
        webRequest.Proxy = (IWebProxy) webProxy;
      }
      webRequest.Method = "POST";
      webRequest.ContentLength = (long) bytes.Length;
      webRequest.CookieContainer = cookieContainer;
      webRequest.Referer = this.link;
      webRequest.Accept = "text/javascript, text/html, application/xml, text/xml, */*";
      webRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.2; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/29.0.1547.76 Safari/537.36";
      webRequest.ContentType = "application/x-www-form-urlencoded";
      webRequest.Host = "emeklilikmuhasebe.idealsoft.com.tr";
      webRequest.Headers.Add("X-Requested-With", "XMLHttpRequest");
      WebHeaderCollection headers = webRequest.Headers;
      Stream requestStream = webRequest.GetRequestStream();
      requestStream.Write(bytes, 0, bytes.Length);
      requestStream.Close();
      // The body is read only to complete the exchange. Its content is not used.
      new StreamReader(webRequest.GetResponse().GetResponseStream()).ReadToEnd();
      // The text searched is the request's own header collection, captured before sending,
      // followed by two newlines.
      string str = headers.ToString() + Environment.NewLine + Environment.NewLine;
      Match match = new Regex("AJAXSID=(.*)baseURL", RegexOptions.IgnoreCase).Match(str);
      // The greedy (.*) makes the match run from the first AJAXSID= to the last baseURL.
      // Substring(12) then drops the first 12 characters of the match before handing the rest to
      // AddCookieToContainer.
      if (match.Value != string.Empty)
      {
        string lxd = match.Value.Substring(12);
        this.AddCookieToContainer(lxd, webRequest.Host);
      }
      // The checked increment throws OverflowException at int.MaxValue. It is reached only if the
      // request did not throw, so a failed call leaves attempt unchanged.
      this.attempt = checked (this.attempt + 1);
    }

    /// <summary>
    /// Follows the same send, header-scan and increment steps as PortalMenu. Only the xid differs,
    /// plus an extra empty tip field.
    /// </summary>
    private void YeniHasarListesi()
    {
      string pdo = "{\"xid\":[\"m_mSigorta_yeniHasarListesi\"],\"tip\":[\"\"],\"xsid\":[\"" + this.attempt.ToString() + "\"],\"xtransaction\":[\"" + this.guid + "\"]}";
      byte[] bytes = Encoding.UTF8.GetBytes(pdo);
      HttpWebRequest webRequest = (HttpWebRequest) WebRequest.Create("https://emeklilikmuhasebe.idealsoft.com.tr/sompojapan/smart_arge_ajaxServer.php");
      CookieContainer cookieContainer = new CookieContainer();
      foreach (BeltaVik.CookieBilgisi kuki in this.kukiler)
        cookieContainer.Add(new Uri("https://emeklilikmuhasebe.idealsoft.com.tr"), new Cookie(kuki.Name, kuki.Value));
      if (this.isProxy || Degiskenler.isProxySifreKullan)
      {
        WebProxy webProxy = new WebProxy(this.proxy, true);
        if (Degiskenler.isProxySifreKullan)
          webProxy.Credentials = (ICredentials) new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
        webRequest.Proxy = (IWebProxy) webProxy;
      }
      webRequest.Method = "POST";
      webRequest.ContentLength = (long) bytes.Length;
      webRequest.CookieContainer = cookieContainer;
      webRequest.Referer = this.link;
      webRequest.Accept = "text/javascript, text/html, application/xml, text/xml, */*";
      webRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.2; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/29.0.1547.76 Safari/537.36";
      webRequest.ContentType = "application/x-www-form-urlencoded";
      webRequest.Host = "emeklilikmuhasebe.idealsoft.com.tr";
      webRequest.Headers.Add("X-Requested-With", "XMLHttpRequest");
      WebHeaderCollection headers = webRequest.Headers;
      Stream requestStream = webRequest.GetRequestStream();
      requestStream.Write(bytes, 0, bytes.Length);
      requestStream.Close();
      new StreamReader(webRequest.GetResponse().GetResponseStream()).ReadToEnd();
      string str = headers.ToString() + Environment.NewLine + Environment.NewLine;
      Match match = new Regex("AJAXSID=(.*)baseURL", RegexOptions.IgnoreCase).Match(str);
      if (match.Value != string.Empty)
      {
        string lxd = match.Value.Substring(12);
        this.AddCookieToContainer(lxd, webRequest.Host);
      }
      this.attempt = checked (this.attempt + 1);
    }

    /// <summary>
    /// Queries claims between baslangicTarihi and bitisTarihi and appends one HasarSurregate per
    /// returned row to hasarListesi.
    /// </summary>
    private void PoliceDetaySorgula()
    {
      string[] strArray;
      // A 9-character date is taken as having a one-digit day and is padded. For example,
      // "1.03.2014" becomes "01.03.2014" and then ["01","03","2014"]. Any other date must be at
      // least 10 characters long, or Substring throws.
      if (this.baslangicTarihi.Length == 9)
      {
        strArray = this.baslangicTarihi.Insert(0, "0").Substring(0, 10).Split('.');
      }
      else
        strArray = this.baslangicTarihi.Substring(0, 10).Split('.');
      string[] strArray1;
      if (this.bitisTarihi.Length == 9)
      {
        strArray1 = this.bitisTarihi.Insert(0, "0").Substring(0, 10).Split('.');
      }
      else
        strArray1 = this.bitisTarihi.Substring(0, 10).Split('.');
      // Fields 5 and 6 receive the split dates reordered as year-month-day. For example,
      // ["01","03","2014"] becomes "2014-03-01".
      string pdo = "{\"xid\":[\"d21_moduller_mSigorta_yapSorgulama_policeDetaySorgula\"],\"xsid\":[\"" + this.attempt.ToString() + "\"],\"xtransaction\":[\"" + this.guid + "\"],\"parametreler\":[\"{\\\"2\\\":1,\\\"3\\\":\\\"\\\",\\\"4\\\":\\\"\\\",\\\"5\\\":\\\"" + strArray[2] + "-" + strArray[1] + "-" + strArray[0] + "\\\",\\\"6\\\":\\\"" + strArray1[2] + "-" + strArray1[1] + "-" + strArray1[0] + "\\\",\\\"7\\\":\\\"\\\",\\\"8\\\":0,\\\"9\\\":1,\\\"10\\\":\\\"\\\",\\\"11\\\":0,\\\"12\\\":0,\\\"13\\\":0,\\\"14\\\":0,\\\"15\\\":0,\\\"16\\\":0,\\\"17\\\":0,\\\"18\\\":-1,\\\"19\\\":-1,\\\"20\\\":-1,\\\"21\\\":-1}\"],\"controlState\":[\"[[003],[],[]]\"]}";
      byte[] bytes = Encoding.UTF8.GetBytes(pdo);
      HttpWebRequest webRequest = (HttpWebRequest) WebRequest.Create("https://emeklilikmuhasebe.idealsoft.com.tr/sompojapan/smart_arge_ajaxServer.php");
      CookieContainer cookieContainer = new CookieContainer();
      foreach (BeltaVik.CookieBilgisi kuki in this.kukiler)
        cookieContainer.Add(new Uri("https://emeklilikmuhasebe.idealsoft.com.tr"), new Cookie(kuki.Name, kuki.Value));
      if (this.isProxy || Degiskenler.isProxySifreKullan)
      {
        WebProxy webProxy = new WebProxy(this.proxy, true);
        if (Degiskenler.isProxySifreKullan)
          webProxy.Credentials = (ICredentials) new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
        webRequest.Proxy = (IWebProxy) webProxy;
      }
      webRequest.Method = "POST";
      webRequest.ContentLength = (long) bytes.Length;
      webRequest.CookieContainer = cookieContainer;
      webRequest.Referer = this.link;
      webRequest.Accept = "text/javascript, text/html, application/xml, text/xml, */*";
      webRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.2; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/29.0.1547.76 Safari/537.36";
      webRequest.ContentType = "application/x-www-form-urlencoded";
      webRequest.Host = "emeklilikmuhasebe.idealsoft.com.tr";
      webRequest.Headers.Add("X-Requested-With", "XMLHttpRequest");
      Stream requestStream = webRequest.GetRequestStream();
      requestStream.Write(bytes, 0, bytes.Length);
      requestStream.Close();
      checked
      {
        // tmpSonuc is enumerated as a sequence of rows. Newtonsoft returns null for a missing key,
        // so a missing row field makes its ToString call throw, and the whole method aborts with
        // the rows added so far already in hasarListesi.
        using (IEnumerator<JToken> enumerator = ((IEnumerable<JToken>) JObject.Parse(new StreamReader(webRequest.GetResponse().GetResponseStream()).ReadToEnd())[(object) "tmpSonuc"]).GetEnumerator())
        {
          while (enumerator.MoveNext())
          {
            tSompoJapan.pd pdVar = new tSompoJapan.pd();
            pdVar.plm = enumerator.Current;
            HasarSurregate hasarSurregate = new HasarSurregate();
            // pjd is instance state read by HasarDurumuGetir, so it must be assigned before that
            // call for the same row.
            this.pjd = pdVar.plm[(object) "HS.SURGN_ID"].ToString();
            hasarSurregate.DosyaNo = pdVar.plm[(object) "HS.DOSYA_NO"].ToString();
            // When no branch matches, only BransNo is set to 19 and Brans keeps its default value.
            Branslar.Brans brans = Branslar.branslar.Find(new Predicate<Branslar.Brans>(pdVar.pln));
            if (brans != null)
            {
              hasarSurregate.Brans = brans.BransAdi;
              hasarSurregate.BransNo = brans.BransNo;
            }
            else
              hasarSurregate.BransNo = 19;
            hasarSurregate.SigortaliAdi = pdVar.plm[(object) "A.ADI"].ToString();
            hasarSurregate.MagdurAdi = pdVar.plm[(object) "MA.ADI"].ToString();
            hasarSurregate.PoliceNo = pdVar.plm[(object) "PL.POLICE_NO"].ToString();
            // The first 10 characters are split on '-' and rebuilt day first. For example,
            // "2014-03-05 10:00" becomes "05/03/2014". DateTime.Parse uses the current culture,
            // which decides whether that string is read as day/month.
            string[] strArray2 = pdVar.plm[(object) "HS.BILDIRIM_TARIHI"].ToString().Substring(0, 10).Split('-');
            hasarSurregate.IhbarTarihi = DateTime.Parse(strArray2[2] + "/" + strArray2[1] + "/" + strArray2[0]);
            string[] strArray3 = pdVar.plm[(object) "HS.HS_TARIH"].ToString().Substring(0, 10).Split('-');
            hasarSurregate.HasarTarihi = DateTime.Parse(strArray3[2] + "/" + strArray3[1] + "/" + strArray3[0]);
            hasarSurregate.MagdurPlaka = pdVar.plm[(object) "MA.PLAKA"].ToString();
            // Convert.ToDecimal also uses the current culture, so the decimal separator in the
            // server's text must match it.
            hasarSurregate.MuallakTutar = Convert.ToDecimal(pdVar.plm[(object) "MUALLAK"].ToString());
            hasarSurregate.OdenenTutar = Convert.ToDecimal(pdVar.plm[(object) "ODENEN"].ToString());
            hasarSurregate.SirketKodu = "0016";
            hasarSurregate.SirketAdi = "SOMPO JAPAN SİGORTA A.Ş";
            hasarSurregate.SirketID = this.SirketSifre;
            // A status id of "6" is recorded as Durum 10 "MANUEL" without an extra request. Every
            // other row costs one HasarDurumuGetir round trip.
            if (pdVar.plm[(object) "HS.ST_ID"].ToString() == "6")
            {
              hasarSurregate.Durum = 10;
              hasarSurregate.DurumAdi = "MANUEL";
            }
            else
              hasarSurregate = this.HasarDurumuGetir(hasarSurregate);
            this.hasarListesi.Add(hasarSurregate);
          }
        }
      }
      // Each HasarDurumuGetir call also increments attempt, so after N non-manual rows attempt has
      // grown by N+1.
      this.attempt = checked (this.attempt + 1);
    }

    /// <summary>
    /// Fetches the current status of the claim identified by pjd, then writes Durum and DurumAdi
    /// onto the passed object.
    /// </summary>
    private HasarSurregate HasarDurumuGetir(HasarSurregate hasar)
    {
      // Parameter "0" carries pjd, so this method depends on PoliceDetaySorgula having just set it
      // for the row in hand.
      string pdo = "{\"xid\":[\"d21_moduller_mSigorta_yapSorgulama_txtSurAdimiDurum\"],\"xsid\":[\"" + this.attempt.ToString() + "\"],\"xtransaction\":[\"" + this.guid + "\"],\"parametreler\":[\"{\\\"2\\\":\\\"\\\",\\\"1\\\":\\\"\\\",\\\"3\\\":\\\"D\\\",\\\"0\\\":\\\"" + this.pjd + "\\\"}\"]}";
      byte[] bytes = Encoding.UTF8.GetBytes(pdo);
      HttpWebRequest webRequest = (HttpWebRequest) WebRequest.Create("https://emeklilikmuhasebe.idealsoft.com.tr/sompojapan/smart_arge_ajaxServer.php");
      CookieContainer cookieContainer = new CookieContainer();
      foreach (BeltaVik.CookieBilgisi kuki in this.kukiler)
        cookieContainer.Add(new Uri("https://emeklilikmuhasebe.idealsoft.com.tr"), new Cookie(kuki.Name, kuki.Value));
      if (this.isProxy || Degiskenler.isProxySifreKullan)
      {
        WebProxy webProxy = new WebProxy(this.proxy, true);
        if (Degiskenler.isProxySifreKullan)
          webProxy.Credentials = (ICredentials) new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
        webRequest.Proxy = (IWebProxy) webProxy;
      }
      webRequest.Method = "POST";
      webRequest.ContentLength = (long) bytes.Length;
      webRequest.CookieContainer = cookieContainer;
      webRequest.Referer = this.link;
      webRequest.Accept = "text/javascript, text/html, application/xml, text/xml, */*";
      webRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.2; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/29.0.1547.76 Safari/537.36";
      webRequest.ContentType = "application/x-www-form-urlencoded";
      webRequest.Host = "emeklilikmuhasebe.idealsoft.com.tr";
      webRequest.Headers.Add("X-Requested-With", "XMLHttpRequest");
      WebHeaderCollection headers = webRequest.Headers;
      Stream requestStream = webRequest.GetRequestStream();
      requestStream.Write(bytes, 0, bytes.Length);
      requestStream.Close();
      string str = new StreamReader(webRequest.GetResponse().GetResponseStream()).ReadToEnd();
      string pdo1 = headers.ToString() + Environment.NewLine + Environment.NewLine;
      Match match = new Regex("AJAXSID=(.*)baseURL", RegexOptions.IgnoreCase).Match(pdo1);
      if (match.Value != string.Empty)
      {
        string lxd = match.Value.Substring(12);
        this.AddCookieToContainer(lxd, webRequest.Host);
      }
      // Here tmpSonuc is read as a single object holding HS.ST_ID, not as a list of rows.
      JToken jtoken = JObject.Parse(str)[(object) "tmpSonuc"];
      // Status text the DurumKodu switch does not list becomes -1, and that value is passed on to
      // Hasar.DurumListesi.
      hasar.Durum = this.DurumKodu(jtoken[(object) "HS.ST_ID"].ToString());
      hasar.DurumAdi = Hasar.DurumListesi(hasar.Durum);
      this.attempt = checked (this.attempt + 1);
      // Returns the same instance it received, modified in place.
      return hasar;
    }

    /// <summary>
    /// Maps a status text to an integer code by exact, case-sensitive string match. For example,
    /// "Tahakkuk" gives 1, and both "BİLDİRİLDİ" variants give 4. Anything unlisted, including
    /// null, returns -1.
    /// </summary>
    private int DurumKodu(string pmo)
    {
      int num = -1;
      switch (pmo)
      {
        case "Asama1":
          num = 0;
          break;
        case "Tahakkuk":
          num = 1;
          break;
        case "Asama0":
          num = 2;
          break;
        case "BİLDİRİLDİ":
        case "BİLDİRİLDİ (GERİ ÇEKTİRME)":
          num = 4;
          break;
        case "Asama7":
          num = 6;
          break;
        case "Bekliyor":
          num = 8;
          break;
        case "İptal":
          num = 10;
          break;
        case "Dovizde":
          num = 12;
          break;
        case "Protesto":
          num = 13;
          break;
      }
      return num;
    }

    /// <summary>
    /// Maps a long company name to a short label by exact match. Both spellings of the first two
    /// entries are accepted, and unknown names return an empty string.
    /// </summary>
    private string SirketKisaAdi(string pmo)
    {
      string str = string.Empty;
      switch (pmo)
      {
        case "DEMİR SİGORTA":
        case "DEMIR SİGORTA":
          str = "DEMİR SİG.";
          break;
        case "İstSİGORTA":
        case "İst Sigorta A.Ş.":
          str = "İST.SİGORTA";
          break;
        case "NET SİGORTA":
          str = "NET SİG.";
          break;
        case "CIGNA SİGORTA":
          str = "CIGNA SİG.";
          break;
        case "Chartis Sigorta A.Ş":
          str = "CHARTIS SİG.";
          break;
        case "Liberty Sigorta A.Ş.":
          str = "LIBERTY SİG.";
          break;
      }
      return str;
    }

    /// <summary>
    /// Runs the login steps, menu steps and report steps in fixed order, since each step is called
    /// only after the previous one has returned.
    /// </summary>
    public List<TransferLibrary.ServicePolice.TahsilatHavuzuSurregate> Tahsilat()
    {
      try
      {
        this.loginSFS();
        this.loginSFS1();
        this.loginSFS2();
        this.loginSFS3();
        this.LogoGetir();
        this.AltMenuAc();
        this.TahsilatMenu2();
        this.TahsilatMenu3();
        this.TahsilatMenu4();
        this.TahsilatMenu5();
        this.TahsilatRapor();
        this.TahsilatRapor1();
        this.TahsilatRapor2();
        this.TahsilatRapor3();
        // TahsilatRaporGetir is called repeatedly until it returns false. Nothing here limits the
        // number of iterations.
        while (this.TahsilatRaporGetir())
        {
        }
        this.TahsilatRaporGoster();
        this.TahsilatRaporGoster1();
        this.TahsilatRaporKaydet();
      }
      catch
      {
      }
      // Any exception from any step is swallowed, so the caller receives tahsilatListesi in
      // whatever state it reached, possibly empty or partly filled.
      return this.tahsilatListesi;
    }

    /// <summary>
    /// Requests the portal logo image with the session cookies so the server sees the same sequence
    /// a browser would.
    /// </summary>
    private void LogoGetir()
    {
      HttpWebRequest webRequest = (HttpWebRequest) WebRequest.Create("https://emeklilikmuhasebe.idealsoft.com.tr/sompojapan/image/logo2.gif");
      List<BeltaVik.CookieBilgisi> cookieBilgisiList = this.kukiler;
      BeltaVik.CookieBilgisi cookieBilgisi = new BeltaVik.CookieBilgisi();
      cookieBilgisi.Name = "exadebug";
      cookieBilgisi.Value = "false";
      // An exadebug=false entry is appended to kukiler on every call, and AltMenuAc does the same,
      // so repeated calls add repeated entries to the list.
      cookieBilgisiList.Add(cookieBilgisi);
      CookieContainer cookieContainer = new CookieContainer();
      foreach (BeltaVik.CookieBilgisi kuki in this.kukiler)
        cookieContainer.Add(new Uri("http://emeklilikmuhasebe.idealsoft.com.tr/"), new Cookie(kuki.Name, kuki.Value));
      if (this.isProxy || Degiskenler.isProxySifreKullan)
      {
        WebProxy webProxy = new WebProxy(this.proxy, true);
        if (Degiskenler.isProxySifreKullan)
          webProxy.Credentials = (ICredentials) new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
        webRequest.Proxy = (IWebProxy) webProxy;
      }
      webRequest.Referer = "http://emeklilikmuhasebe.idealsoft.com.tr/naturasigorta/login.php";
      webRequest.CookieContainer = cookieContainer;
      webRequest.Method = "GET";
      webRequest.Accept = "image/png,image/*;q=0.8,*/*;q=0.5";
      webRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.2; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/29.0.1547.76 Safari/537.36";
      webRequest.Host = "emeklilikmuhasebe.idealsoft.com.tr";
      webRequest.Headers.Add("X-Requested-With", "XMLHttpRequest");
      webRequest.Headers.Add("Accept-Language", "tr-TR,tr;q=0.8");
      HttpWebResponse response = (HttpWebResponse) webRequest.GetResponse();
      // Unlike the POST methods, the AJAXSID search here runs over the response headers.
      WebHeaderCollection headers = response.Headers;
      string html = new StreamReader(response.GetResponseStream()).ReadToEnd();
      // The body is parsed as HTML but the resulting document is not kept.
      new HtmlDocument().LoadHtml(html);
      string str = headers.ToString() + Environment.NewLine + Environment.NewLine;
      Match match = new Regex("AJAXSID=(.*)baseURL", RegexOptions.IgnoreCase).Match(str);
      if (match.Value != string.Empty)
      {
        string lxd = match.Value.Substring(12);
        this.AddCookieToContainer(lxd, webRequest.Host);
      }
      response.Close();
    }

    /// <summary>
    /// Loads the submenu page over http with the same cookie, proxy, header-scan and exadebug steps
    /// as LogoGetir.
    /// </summary>
    private void AltMenuAc()
    {
      HttpWebRequest webRequest = (HttpWebRequest) WebRequest.Create("http://emeklilikmuhasebe.idealsoft.com.tr/sompojapan/alt_menuac.php");
      List<BeltaVik.CookieBilgisi> cookieBilgisiList = this.kukiler;
      BeltaVik.CookieBilgisi cookieBilgisi = new BeltaVik.CookieBilgisi();
      cookieBilgisi.Name = "exadebug";
      cookieBilgisi.Value = "false";
      cookieBilgisiList.Add(cookieBilgisi);
      CookieContainer cookieContainer = new CookieContainer();
      foreach (BeltaVik.CookieBilgisi kuki in this.kukiler)
        cookieContainer.Add(new Uri("http://emeklilikmuhasebe.idealsoft.com.tr/"), new Cookie(kuki.Name, kuki.Value));
      if (this.isProxy || Degiskenler.isProxySifreKullan)
      {
        WebProxy webProxy = new WebProxy(this.proxy, true);
        if (Degiskenler.isProxySifreKullan)
          webProxy.Credentials = (ICredentials) new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
        webRequest.Proxy = (IWebProxy) webProxy;
      }
      webRequest.Referer = "http://emeklilikmuhasebe.idealsoft.com.tr/naturasigorta/login.php";
      webRequest.CookieContainer = cookieContainer;
      webRequest.Method = "GET";
      webRequest.Accept = "image/png,image/*;q=0.8,*/*;q=0.5";
      webRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.2; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/29.0.1547.76 Safari/537.36";
      webRequest.Host = "emeklilikmuhasebe.idealsoft.com.tr";
      webRequest.Headers.Add("X-Requested-With", "XMLHttpRequest");
      webRequest.Headers.Add("Accept-Language", "tr-TR,tr;q=0.8");
      HttpWebResponse response = (HttpWebResponse) webRequest.GetResponse();
      WebHeaderCollection headers = response.Headers;
      string html = new StreamReader(response.GetResponseStream()).ReadToEnd();
      new HtmlDocument().LoadHtml(html);
      string str = headers.ToString() + Environment.NewLine + Environment.NewLine;
      Match match = new Regex("AJAXSID=(.*)baseURL", RegexOptions.IgnoreCase).Match(str);
      if (match.Value != string.Empty)
      {
        string lxd = match.Value.Substring(12);
        this.AddCookieToContainer(lxd, webRequest.Host);
      }
      response.Close();
    }
  }
}
