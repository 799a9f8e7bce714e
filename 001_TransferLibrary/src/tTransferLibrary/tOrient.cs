/*
 * Requests a report of unclosed policy accounts from a remote portal, turns each returned row into
 * a PoliceSurrogate and adds it to the havuz collection. The request reuses instance state that
 * must already be filled in before the call: the session cookies in kukiler, the proxy settings,
 * the report and region identifiers, the date range and the page view-state fields. Each row is
 * first checked against the kontrol list, and isKosullu decides whether rows that are already
 * known or rows that are new get imported. The counters IsOkunan, IsTransfer, IsKayitli and
 * IsHatali, together with barDurum.Durum, record progress as the rows are handled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Text;
using System.Web;
using Newtonsoft.Json.Linq;
using BeltaVik;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
  public partial class tOrient
  {
    /// <summary>
    /// dovizIsim and dovizDeger go verbatim into the symbol_degerler and exch_deger tags. The
    /// return value is the raw response text wrapped as a string token, not the parsed rows.
    /// Network, HTTP and JSON errors are not caught here and reach the caller.
    /// </summary>
    public JToken customReport2(string dovizIsim, string dovizDeger)
    {
      string plakaRakamlari = string.Empty;
      log = Durum.Log(6);
      // Advances the progress bar once for starting the request, before anything is sent.
      this.barDurum.Durum++;
      string str1 = "071: *Ticari:* Acentedeki Hesabı Kapatılmayan Poliçelerin Raporu";
      string str2 = string.Empty + Environment.NewLine + Environment.NewLine + "	&#9658; *Sayın Çözüm Ortaklarımız,*" + Environment.NewLine + "	&#9658; *Asistan üzerinden yansıyan poliçelerinizsiz:*" + Environment.NewLine;
      // When the long agency name contains "AHAV", the greeting and the report title switch to the
      // intermediary-institution wording; otherwise the partner wording set just above stays.
      if (acenteUzunAdi.IndexOf("AHAV") > -1)
      {
        str2 = string.Empty + Environment.NewLine + Environment.NewLine + "	&#9658; *Sayın Aracı Kurum Hesabımız,*" + Environment.NewLine + "	&#9658; *Asistan üzerinden yansıyan poliçelerinizsiz:*" + Environment.NewLine;
        str1 = "072: *Ticari:* Aracı Kurum Hesabı Kapatılmayan Poliçelerin Raporu";
      }
      // Each form field is sent as a tag, and most filters are left empty. partner_code takes the
      // first four characters of acenteUzunAdi, so a name shorter than four characters throws
      // ArgumentOutOfRangeException here, before any request is made. The view-state values are
      // URL-decoded before they are embedded.
      string s = "<cokluzeyil>evet</cokluzeyil> \r\n<otokrediliveya>evet</otokrediliveya>" + Environment.NewLine + Environment.NewLine + "  <tip_input>" + Environment.NewLine + "<value>" + raporAdi + "</value>" + Environment.NewLine + "</tip_input>" + Environment.NewLine + Environment.NewLine + "<rapor>" + raporAdi + "</rapor>" + Environment.NewLine + "<rapor_id>" + raporId + "</rapor_id>" + Environment.NewLine + "<bolge_id>" + this.bolge[0] + "</bolge_id>" + Environment.NewLine + "<bolge_input>" + this.bolgeAdi + "</bolge_input>" + Environment.NewLine + "  <sube_ac_ad></sube_ac_ad>" + Environment.NewLine + "  <sube_kodu></sube_kodu>" + Environment.NewLine + "  <sube_adi></sube_adi>" + Environment.NewLine + "  <urun_isim></urun_isim>" + Environment.NewLine + "  <brans_kodu></brans_kodu>" + Environment.NewLine + "  <meslek></meslek>" + Environment.NewLine + "  <mesleki_faaliyet_ad></mesleki_faaliyet_ad>" + Environment.NewLine + "  <mf_query_text></mf_query_text>" + Environment.NewLine + "  <mesleki_faaliyet_kodu></mesleki_faaliyet_kodu>" + Environment.NewLine + "  <tanzim_kisi></tanzim_kisi>" + Environment.NewLine + "  <tanzim_kisi_input></tanzim_kisi_input>" + Environment.NewLine + "  <eksper></eksper>" + Environment.NewLine + "  <eksper_adi></eksper_adi>" + Environment.NewLine + "  <desen_ekspert></desen_ekspert>" + Environment.NewLine + "  <violation></violation>" + Environment.NewLine + "  <violation_type></violation_type>" + Environment.NewLine + "  <desen_kodlari></desen_kodlari>" + Environment.NewLine + "  <desen_desc>" + str1 + "</desen_desc>" + Environment.NewLine + str2 + "  <violation_desc></violation_desc>" + Environment.NewLine + "  <violation_severity></violation_severity>" + Environment.NewLine + "  <desen_severity></desen_severity>" + Environment.NewLine + "  <partner_code>" + acenteUzunAdi.Substring(0, 4) + "</partner_code>" + Environment.NewLine + "  <partner_name>" + HttpUtility.UrlEncode(acenteUzunAdi) + "</partner_name>" + Environment.NewLine + "  <policy_status></policy_status>" + Environment.NewLine + "  <policy_status_input></policy_status_input>" + Environment.NewLine + "  <arac_markasi></arac_markasi>" + Environment.NewLine + "  <arac_markasi_adi></arac_markasi_adi>" + Environment.NewLine + "  <user_info></user_info>" + Environment.NewLine + "  <user_explanation></user_explanation>" + Environment.NewLine + "  <inceleme_durumu></inceleme_durumu>" + Environment.NewLine + "  <inceleme_durumu_input></inceleme_durumu_input>" + Environment.NewLine + "  <baslangic_tarihi>" + baslangicTarihi + "</baslangic_tarihi>" + Environment.NewLine + "  <bitis_tarihi>" + bitisTarihi + "</bitis_tarihi>" + Environment.NewLine + "  <cols></cols>" + Environment.NewLine + "  <cols_tipler></cols_tipler>" + Environment.NewLine + "  <cols_degerler></cols_degerler>" + Environment.NewLine + "  <symbol_degerler>" + Environment.NewLine + dovizIsim + Environment.NewLine + "</symbol_degerler>" + Environment.NewLine + "  <exch_deger>" + Environment.NewLine + dovizDeger + Environment.NewLine + "</exch_deger>" + Environment.NewLine + "  <gun_ve_rapor_ismi></gun_ve_rapor_ismi>" + Environment.NewLine + "  <from_date></from_date>" + Environment.NewLine + "  <to_date></to_date>" + Environment.NewLine + "  <search_filter></search_filter>" + Environment.NewLine + "  <start></start>" + Environment.NewLine + "  <end></end>" + Environment.NewLine + Environment.NewLine + "<__VIEWSTATE>" + HttpUtility.UrlDecode(__VIEWSTATE + Environment.NewLine) + "</__VIEWSTATE>" + Environment.NewLine + "<__GENERATOR>" + HttpUtility.UrlDecode(__GENERATOR) + "</__GENERATOR>" + Environment.NewLine + "<__EVENTVALIDATION>" + HttpUtility.UrlDecode(__EVENTVALIDATION) + "</__EVENTVALIDATION>" + Environment.NewLine + Environment.NewLine + "<__VIEWSTATEGENERATOR></__VIEWSTATEGENERATOR>" + Environment.NewLine + "<__SCROLLPOSITIONX></__SCROLLPOSITIONX>" + Environment.NewLine + "<__SCROLLPOSITIONY></__SCROLLPOSITIONY>" + Environment.NewLine + Environment.NewLine + "<__EVENTTARGET></__EVENTTARGET>" + Environment.NewLine + "<__EVENTARGUMENT></__EVENTARGUMENT>";
      byte[] bytes = Encoding.UTF8.GetBytes(s);
      HttpWebRequest httpWebRequest = (HttpWebRequest) WebRequest.Create("http://partneragw.orientsigorta.com.tr/asistan_guncel/rapordata/asistan_report.aspx");
      CookieContainer cookieContainer = new CookieContainer();
      // Each stored cookie is registered for the portal host so that the request carries the
      // session obtained earlier.
      foreach (CookieBilgisi kukiler1 in kukiler)
        cookieContainer.Add(new Uri("http://partneragw.orientsigorta.com.tr"), new Cookie(kukiler1.Name, kukiler1.Value));
      // A proxy is used when isProxy or the global password flag is set, but credentials are
      // attached only in the second case.
      if (isProxy || Degiskenler.isProxySifreKullan)
      {
        WebProxy webProxy = new WebProxy(proxy, true);
        if (Degiskenler.isProxySifreKullan)
          webProxy.Credentials = (ICredentials) new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
        httpWebRequest.Proxy = (IWebProxy) webProxy;
      }
      httpWebRequest.Method = "POST";
      // ContentLength is the UTF-8 byte count, not the character count, because Turkish letters in
      // the titles take two bytes each.
      httpWebRequest.ContentLength = (long) bytes.Length;
      httpWebRequest.CookieContainer = cookieContainer;
      httpWebRequest.Referer = "http://partneragw.orientsigorta.com.tr/asistan_guncel/rapordata/asistan_report.aspx";
      httpWebRequest.Accept = "application/json, text/javascript, */*; q=0.01";
      httpWebRequest.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/45.0.2454.99 Safari/537.36";
      httpWebRequest.ContentType = "application/json; charset=utf-8";
      httpWebRequest.Host = "partneragw.orientsigorta.com.tr";
      httpWebRequest.Headers.Add("X-Requested-With", "XMLHttpRequest");
      httpWebRequest.Headers.Add("Cache-Control", "no-cache");
      Stream requestStream = httpWebRequest.GetRequestStream();
      requestStream.Write(bytes, 0, bytes.Length);
      requestStream.Close();
      WebResponse response = httpWebRequest.GetResponse();
      WebHeaderCollection headers = response.Headers;
      // Every occurrence of the words "true" and "false" is removed from the whole response text
      // before it is parsed.
      string json = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd().Replace("false", string.Empty).Replace("true", string.Empty);
      // Rows are read from MyObject.MyDataSet.dtResult. If dtResult is absent, the token is null,
      // the loop is skipped and the text is still returned.
      JToken sonuclar = JObject.Parse(json)["MyObject"]["MyDataSet"]["dtResult"];
      response.Close();
      if (sonuclar != null)
      {
        // IsOkunan counts every returned row, including rows that are later skipped or that fail.
        this.IsOkunan += sonuclar.Count<JToken>();
        tbar.BarDurum barDurum = this.barDurum;
        int num1 = barDurum.Durum;
        barDurum.Durum = num1 + 1;
        foreach (JToken nn in sonuclar)
        {
          try
          {
            // A row counts as already known when any kontrol entry's LPoliceNo equals the row's
            // DusukPoliceNo.
            bool kayitli = kontrol.Count<HavuzKontrol>((Func<HavuzKontrol, bool>) (no => string.Equals(no.LPoliceNo, nn["DusukPoliceNo"].ToString()))) > 0;
            // A row is imported only when kayitli equals isKosullu: with isKosullu false only
            // unknown rows are taken, and with it true only known rows are taken. Other rows only
            // increment IsKayitli.
            if (!kayitli & !isKosullu | kayitli & isKosullu)
            {
              // Cleared for each row so that digits from the previous plate do not add up.
              plakaRakamlari = string.Empty;
              PoliceSurrogate nvb = new PoliceSurrogate();
              // Dates are parsed with the current culture; a value that cannot be parsed throws
              // into the outer catch, and the row is counted in IsHatali.
              nvb.TanzimTarihi = DateTime.Parse(nn["PoliceTarihi"].ToString());
              nvb.BaslangicTarihi = DateTime.Parse(nn["TaksitBaslTarihi"].ToString());
              nvb.BitisTarihi = DateTime.Parse(nn["TaksitBitTarihi"].ToString());
              nvb.UrunKodu = nn["IsUrunAdi"].ToString();
              nvb.PoliceNo = nn["PoliceNumarasi"].ToString();
              nvb.ZeyilNo = nn["ZeyilNumarasi"].ToString();
              nvb.YenilemeNo = nn["YenilemeNumarasi"].ToString();
              nvb.AcenteNo = nn["AcenteKodu"].ToString();
              nvb.Plaka = nn["PlakasiPasaportNumarasi"].ToString();
              nvb.SirketAdi = "ORIENT SİGORTA";
              nvb.SirketKodu = "21";
              // The month and year buckets come from the issue date, not from the start date.
              nvb.Ay = nvb.TanzimTarihi.Month;
              nvb.Yil = nvb.TanzimTarihi.Year;
              if (nvb.Plaka != string.Empty)
              {
                try
                {
                  char ch;
                  // Only the first two characters of the plate are examined, so at most two digits
                  // are collected; a plate shorter than two characters throws and the empty catch
                  // leaves it unchanged.
                  for (int startIndex = 0; startIndex < nvb.Plaka.Substring(0, 2).Length; ++startIndex)
                  {
                    ch = nvb.Plaka.Substring(0, 2)[startIndex];
                    if (char.IsDigit(ch))
                      plakaRakamlari += ch.ToString();
                  }
                  // A single leading digit is padded, so for example "6ABC12" becomes "06ABC12";
                  // "34ABC12" has two digits and stays as it is.
                  if (plakaRakamlari.Length == 1)
                  {
                    PoliceSurrogate police = nvb;
                    string plaka = police.Plaka;
                    police.Plaka = "0" + plaka;
                  }
                  else if (plakaRakamlari.Length == 3)
                    nvb.Plaka = nvb.Plaka.Substring(1);
                }
                catch
                {
                }
              }
              // Amounts swap '.' for ',' and are converted with the current culture, so "123.45"
              // reads as 123.45 only where the comma is the decimal separator. A NetPrimX equal to
              // the literal "Net Prim" leaves NetPrim at its default.
              if (nn["NetPrimX"].ToString() != "Net Prim")
                nvb.NetPrim = Convert.ToDecimal(nn["NetPrimX"].ToString().Replace('.', ','));
              if (nn["BrutPrim"].ToString() != string.Empty)
                nvb.BrutPrim = Convert.ToDecimal(nn["BrutPrim"].ToString().Replace('.', ','));
              if (nn["Komisyon"].ToString() != string.Empty)
                nvb.Komisyon = Convert.ToDecimal(nn["Komisyon"].ToString().Replace('.', ','));
              nvb.DovizTipi = nn["ParaBrimi"].ToString();
              if (nn["Kur"].ToString() != string.Empty)
                nvb.Kur = float.Parse(nn["Kur"].ToString());
              // A foreign-currency rate above 10 is treated as scaled by 10000, so for example
              // 28500 becomes 2.85; TL rates are never rescaled.
              if ((double) nvb.Kur > 10.0 && nvb.DovizTipi != "TL")
                nvb.Kur = nvb.Kur / 10000f;
              if (nn["GiderVergisiNetPrim"].ToString() != string.Empty)
                nvb.GiderVergisi = Convert.ToDecimal(nn["GiderVergisiNetPrim"].ToString().Replace('.', ','));
              if (nn["GuvenceHesapPayi"].ToString() != string.Empty)
                nvb.GuvenceHesapPayi = Convert.ToDecimal(nn["GuvenceHesapPayi"].ToString().Replace('.', ','));
              if (nn["TsnHidranPayiCariYil"].ToString() != string.Empty)
                nvb.YSV = Convert.ToDecimal(nn["TsnHidranPayiCariYil"].ToString().Replace('.', ','));
              if (nn["TrafikGelistirmeFonu"].ToString() != string.Empty)
                nvb.TrafikGelistirmeFonu = Convert.ToDecimal(nn["TrafikGelistirmeFonu"].ToString().Replace('.', ','));
              try
              {
                // A zero or missing rate becomes 1 so that the conversions below do not zero out
                // every amount.
                if (nvb.Kur == 0f)
                  nvb.Kur = 1f;
                if (nvb.DovizTipi == "TL")
                {
                  // For TL the TL fields are copies of the original amounts; for other currencies
                  // each amount is multiplied by Kur in float and rounded to two decimals, so a
                  // NetPrim of 100 at 2.85 gives 285.00. Any failure here is swallowed and leaves
                  // the TL fields at their defaults.
                  nvb.NetPrimTL = nvb.NetPrim;
                  nvb.BrutPrimTL = nvb.BrutPrim;
                  nvb.KomisyonTL = nvb.Komisyon;
                  nvb.GiderVergisiTL = nvb.GiderVergisi;
                  nvb.YSVTL = nvb.YSV;
                  nvb.TrafikGelistirmeFonuTL = nvb.TrafikGelistirmeFonu;
                  nvb.GuvenceHesapPayiTL = nvb.GuvenceHesapPayi;
                }
                else
                {
                  nvb.NetPrimTL = Math.Round(Convert.ToDecimal((float) nvb.NetPrim * nvb.Kur), 2);
                  nvb.BrutPrimTL = Math.Round(Convert.ToDecimal((float) nvb.BrutPrim * nvb.Kur), 2);
                  nvb.KomisyonTL = Math.Round(Convert.ToDecimal((float) nvb.Komisyon * nvb.Kur), 2);
                  nvb.GiderVergisiTL = Math.Round(Convert.ToDecimal((float) nvb.GiderVergisi * nvb.Kur), 2);
                  nvb.YSVTL = Math.Round(Convert.ToDecimal((float) nvb.YSV * nvb.Kur), 2);
                  nvb.TrafikGelistirmeFonuTL = Math.Round(Convert.ToDecimal((float) nvb.TrafikGelistirmeFonu * nvb.Kur), 2);
                  nvb.GuvenceHesapPayiTL = Math.Round(Convert.ToDecimal((float) nvb.GuvenceHesapPayi * nvb.Kur), 2);
                }
              }
              catch
              {
              }
              nvb.DKomisyon = Decimal.Zero;
              nvb.SirketID = this.SirketSifre;
              // When the instance-wide SanalPos flag is set, every row is marked as a virtual-POS
              // payment; otherwise the row's PosDurum must equal "evet".
              if (!this.SanalPos)
                nvb.SanalPos = nn["PosDurum"].ToString() == "evet";
              else
                nvb.SanalPos = true;
              nvb.AracSasiNo = nn["SasiNumarasi"].ToString();
              nvb.AracMotorNo = nn["MotorNumarasi"].ToString();
              nvb.AracMarkasi = nn["Marka"].ToString();
              nvb.AracKodu = nn["MarkaKodu"].ToString();
              nvb.AracMarkaTipi = nn["Tipi"].ToString();
              nvb.AracModelYili = nn["Yil"].ToString();
              nvb.SigortaliAdres = nn["Adresi"].ToString();
              nvb.SigortaliEPosta = nn["EPostaAdresi"].ToString();
              nvb.SigortaliDogumTarihi = nn["DogumTarihi"].ToString();
              // With an identity number present, the insured's full name is split at its last
              // space, so "A B C" gives SigortaliAdi "A B" and SigortaliSoyadi "C". A name without
              // a space makes Substring throw, and the row is counted as failed.
              if (nn["MusteriTCKimlikNumarasi"].ToString().Trim() != string.Empty)
              {
                nvb.isTC = true;
                nvb.TCVergiNo = nn["MusteriTCKimlikNumarasi"].ToString();
                // SKimlikTipi is 0 for an 11-character number and 1 for any other length,
                // whichever field the number came from.
                nvb.SKimlikTipi = !(nvb.TCVergiNo.Length == 11) ? 1 : 0;
                string str3 = nn["SigortaliAdi"].ToString().Trim();
                nvb.SigortaliSoyadi = str3.Substring(str3.LastIndexOf(' '), str3.Length - str3.LastIndexOf(' ')).Trim();
                nvb.SigortaliAdi = str3.Substring(0, str3.LastIndexOf(' '));
              }
              else
              {
                nvb.isTC = false;
                nvb.TCVergiNo = nn["MusteriVergiNumarasi"].ToString();
                nvb.SKimlikTipi = !(nvb.TCVergiNo.Length == 11) ? 1 : 0;
                nvb.SigortaliAdi = nn["SigortaliAdi"].ToString();
                nvb.SigortaliSoyadi = string.Empty;
              }
              // The policyholder fields are copied from the insured; the report supplies no
              // separate policyholder.
              nvb.SigortaEttirenAdi = nvb.SigortaliAdi;
              nvb.SigortaEttirenSoyadi = nvb.SigortaliSoyadi;
              nvb.SigortaEttirenAdresi = nvb.SigortaliAdres;
              nvb.SigortaEttirenisTC = nvb.isTC;
              nvb.SigortaEttirenTCVergi = nvb.TCVergiNo;
              nvb.SEKimlikTipi = nvb.SigortaEttirenTCVergi.Length != 11 ? 1 : 0;
              nvb.Taksit = new List<TaksitlerSurregate>();
              // Each policy gets exactly one installment, numbered 1, dated at the start date and
              // equal to the gross premium, with nothing recorded as paid.
              TaksitlerSurregate taksitlerSurregate = new TaksitlerSurregate();
              taksitlerSurregate.TaksitNo = 1;
              taksitlerSurregate.Tarih = Convert.ToDateTime(nvb.BaslangicTarihi);
              taksitlerSurregate.Tutar = nvb.BrutPrim;
              taksitlerSurregate.OdenenTutar = Decimal.Zero;
              taksitlerSurregate.AlinanTutar = Decimal.Zero;
              taksitlerSurregate.SanalPos = nvb.SanalPos;
              taksitlerSurregate.isPolice = false;
              taksitlerSurregate.isSirket = true;
              nvb.Taksit.Add(taksitlerSurregate);
              // A positive premium is marked "+" and a negative one "-"; a zero premium leaves
              // ZeyilKodu as it was.
              if (nvb.BrutPrim > Decimal.Zero)
                nvb.ZeyilKodu = "+";
              if (nvb.BrutPrim < Decimal.Zero)
                nvb.ZeyilKodu = "-";
              try
              {
                // The branch is looked up by TaliUrunKodu; if it is not found, BransNo falls back
                // to 19 and Brans stays unset.
                Branslar.Brans brans = Branslar.branslar.Find((Predicate<Branslar.Brans>) (brai => string.Equals(brai.BransKodu, nn["TaliUrunKodu"].ToString())));
                if (brans != null)
                {
                  nvb.Brans = brans.BransAdi;
                  nvb.BransNo = brans.BransNo;
                }
                else
                  nvb.BransNo = 19;
              }
              catch
              {
              }
              // The plate is kept only for KASKO and TRAFİK branches and is cleared for every
              // other branch, including an unset one.
              nvb.Plaka = nvb.Brans == "KASKO" || nvb.Brans == "TRAFİK" ? nvb.Plaka : string.Empty;
              nvb.isAktif = (Decimal) nvb.BrutPrim >= Decimal.Zero;
              try
              {
                // ZeyilTipi.Zeyil maps the sign code for company code "21". A null first element
                // becomes "-", and a non-null second element overrides the isAktif value derived
                // from the premium sign.
                string[] strArray = ZeyilTipi.Zeyil(nvb.ZeyilKodu, "21");
                nvb.ZeyilKodu = strArray[0] == null ? "-" : strArray[0].ToString();
                if (strArray[1] != null)
                  nvb.isAktif = bool.Parse(strArray[1].ToString());
              }
              catch
              {
              }
              nvb.isPolice = false;
              nvb.SigortaliUnvan = nvb.SigortaliAdi + " " + nvb.SigortaliSoyadi;
              // Only rows that reach this point count toward IsTransfer.
              this.havuz.Add(nvb);
              ++this.IsTransfer;
              tbar.BarDurum barDurum1 = this.barDurum;
              int num3 = barDurum1.Durum;
              barDurum1.Durum = num3 + 1;
            }
            else
              ++this.IsKayitli;
            // Every row that does not throw advances the bar here, so an imported row advances it
            // twice in total.
            tbar.BarDurum barDurum2 = this.barDurum;
            int num4 = barDurum2.Durum;
            barDurum2.Durum = num4 + 1;
          }
          catch
          {
            // Any exception while the row is mapped counts the row in IsHatali, and the loop moves
            // on to the next row.
            ++this.IsHatali;
            tbar.BarDurum barDurum3 = this.barDurum;
            int num5 = barDurum3.Durum;
            barDurum3.Durum = num5 + 1;
          }
        }
      }
      // The string converts implicitly to a JValue that holds the text with "true" and "false"
      // already removed.
      return (JToken) json;
    }
  }
}
