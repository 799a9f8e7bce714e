using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Net;
using TransferLibrary.ServicePolice;
using BeltaVik;
using Newtonsoft.Json;
using System.Web;
using System.Globalization;
using System.Xml.Linq;
using System.Data;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

namespace TransferLibrary
{
    public partial class tAnkara
    {
        /// <summary>
        /// Returns the raw response body, so callers still get the full text even when some records
        /// fail to convert. A reply without an OpenPageResponse element makes IndexOf return -1,
        /// and Substring then throws before any record is read.
        /// </summary>
        private string rub()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

            PoliceSurrogate pol;
            TaksitlerSurregate tkz;

            // The four blocks below zero-pad month and day to two digits, so month 3 becomes "03"
            // and day 12 stays "12". The service then receives yyyy-MM-dd text for StartDate and
            // EndDate.
            string ay;
            if (bastarih.Month >= 10)
            {
                ay = bastarih.Month.ToString();
            }
            else
            {
                ay = "0" + bastarih.Month.ToString();
            }

            string gun;
            if (bastarih.Day >= 10)
            {
                gun = bastarih.Day.ToString();
            }
            else
            {
                gun = "0" + bastarih.Day.ToString();
            }

            string ay1;
            if (bittarih.Month >= 10)
            {
                ay1 = bittarih.Month.ToString();
            }
            else
            {
                ay1 = "0" + bittarih.Month.ToString();
            }

            string gun1;
            if (bittarih.Day >= 10)
            {
                gun1 = bittarih.Day.ToString();
            }
            else
            {
                gun1 = "0" + bittarih.Day.ToString();
            }

            // The XML is sent as the value of a single form field named data. Only the password is
            // URL-encoded, so a password containing & or + still reaches the server intact.
            string str = "data=<OpenPageRequest><UserCode>" + kullanici +
                "</UserCode><UserPass>" + HttpUtility.UrlEncode(sifre) +
                "</UserPass><StartDate>" + bastarih.Date.Year.ToString() + "-" +
                ay + "-" + gun + "" +
                "</StartDate><EndDate>" + bittarih.Year.ToString() + "-" +
                ay1 + "-" + gun1 + "</EndDate></OpenPageRequest>";

            byte[] bytes = Encoding.UTF8.GetBytes(str);

            HttpWebRequest req = (HttpWebRequest)WebRequest.Create("https://onlineislemler.ankarasigorta.com.tr/ws/TrafficEporet.aspx");


            // The proxy is built from ip, and its second argument makes local addresses bypass it.
            // Credentials are attached only when the shared proxy-password flag is set.
            if (isProxy | Degiskenler.isProxySifreKullan)
            {
                WebProxy proxy = new WebProxy(ip, true);
                //authenticate only if credentials are provided
                if (Degiskenler.isProxySifreKullan)
                {
                    proxy.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }

                //add proxy details to http request
                req.Proxy = proxy;
            }

            req.Method = "POST";
            // ContentLength must equal the UTF-8 byte count written below, not the string length,
            // because Turkish characters take more than one byte.
            req.ContentLength = bytes.Length;
            req.ContentType = "application/x-www-form-urlencoded";
            req.Headers.Add("cache-control", "no-cache");
            req.Headers.Add("Pragma", "no-cache");
            req.Host = "onlineislemler.ankarasigorta.com.tr";
            req.Headers.Add("Origin", "https://onlineislemler.ankarasigorta.com.tr");

            using (Stream os = req.GetRequestStream())
            {
                os.Write(bytes, 0, bytes.Length);
            }

            WebResponse resp = req.GetResponse();

            var sr = new StreamReader(resp.GetResponseStream(), Encoding.GetEncoding("UTF-8"));
            string respBody = sr.ReadToEnd();

            int value = respBody.IndexOf("<OpenPageResponse>");

            // The length adds 19, the length of "</OpenPageResponse>", so the closing tag is kept
            // and XDocument.Parse gets a complete element. Any text around the element in the
            // reply is dropped.
            string content = respBody.Substring(value, respBody.IndexOf("</OpenPageResponse>") + 19 - value);

            // The query is lazy. The Element(...).Value reads run only when the offers are
            // enumerated in the loops below. A missing child element then throws
            // NullReferenceException there instead of here.
            var items = from arac in XDocument.Parse(content).Descendants("Arac")
                        select new
                        {
                            // Each Arac element can hold several Teklif offers. Every field except
                            // Kur is kept as text and converted later.
                            aracBilgileri = from _arac in arac.Descendants("Teklif")
                                            select new
                                            {
                                                KayitTarihi = _arac.Element("KayitTarihi").Value,
                                                BaslangicTarihi = _arac.Element("BaslangicTarihi").Value,
                                                BitisTarihi = _arac.Element("BitisTarihi").Value,
                                                UrunKodu = _arac.Element("UrunKodu").Value,
                                                PoliceNo = _arac.Element("PoliceNo").Value,
                                                ZeyilNo = _arac.Element("ZeyilNo").Value,
                                                YenilemeNo = _arac.Element("YenilemeNo").Value,
                                                ZeyilTuru = _arac.Element("ZeyilTuru").Value,
                                                AcenteNo = _arac.Element("AcenteNo").Value,
                                                DovizTipi = _arac.Element("DovizTipi").Value,
                                                Kur = (float)toDouble(_arac.Element("Kur").Value),
                                                NetPrim = _arac.Element("NetPrim").Value,
                                                NetPrimTL = _arac.Element("NetPrimTL").Value,
                                                BrutPrim = _arac.Element("BrutPrim").Value,
                                                BrutPrimTL = _arac.Element("BrutPrimTL").Value,
                                                Komisyon = _arac.Element("Komisyon").Value,
                                                KomisyonTL = _arac.Element("KomisyonTL").Value,
                                                Vergi = _arac.Element("Vergi").Value,
                                                VergiTL = _arac.Element("VergiTL").Value,
                                                YSV = _arac.Element("YSV").Value,
                                                YSVTL = _arac.Element("YSVTL").Value,
                                                TRAFONFON = _arac.Element("TRAFONFON").Value,
                                                TRAFONFONTL = _arac.Element("TRAFONFONTL").Value,
                                                GHTL = _arac.Element("GHTL").Value,
                                                GHTLTL = _arac.Element("GHTLTL").Value,
                                                SigortaliAdi = _arac.Element("SigortaliAdi").Value,
                                                SigortaliSoyadi = _arac.Element("SigortaliSoyadi").Value,
                                                TCKimlikNo = _arac.Element("TCKimlikNo").Value,
                                                SigortaliVergiNo = _arac.Element("SigortaliVergiNo").Value,
                                                Plaka = _arac.Element("Plaka").Value,
                                                TescilSeriKod = _arac.Element("TescilSeriKod").Value,
                                                TescilSeriNo = _arac.Element("TescilSeriNo").Value,
                                                SanalPOSGcr = _arac.Element("SanalPOSGcr").Value,
                                                MarkaAdi = _arac.Element("MarkaAdi").Value,
                                                MarkaTipi = _arac.Element("MarkaTipi").Value,
                                                AracKodu = _arac.Element("AracKodu").Value,
                                                ModelYili = _arac.Element("ModelYili").Value,
                                                TrafikTescilTarihi = _arac.Element("TrafikTescilTarihi").Value,
                                                SigortaliIl = _arac.Element("SigortaliIl").Value,
                                                MusteriDogumTarihi = _arac.Element("MusteriDogumTarihi").Value,
                                                SigortaliEPosta = _arac.Element("SigortaliEPosta").Value,
                                                SigortaliAdres = _arac.Element("SigortaliAdres").Value,
                                                EttirenAdi = _arac.Element("EttirenAdi").Value,
                                                EttirenSoyadi = _arac.Element("EttirenSoyadi").Value,
                                                EttirenTCNo = _arac.Element("EttirenTCNo").Value,
                                                EttirenVergiNo = _arac.Element("EttirenVergiNo").Value,
                                                MotorNo = _arac.Element("MotorNo").Value,
                                                SasiNo = _arac.Element("SasiNo").Value,
                                                OdemeBrk = _arac.Element("OdemeBrk").Value,
                                                KullaniciAdi = _arac.Element("KullaniciAdi").Value
                                            },
                            Taksitler = from taksit in arac.Descendants("Taksitler")
                                        select new
                                        {
                                            TaksitBilgi = from tks in taksit.Descendants("Taksit")
                                                          select new
                                                          {
                                                              Tarih = tks.Element("Tarih").Value,
                                                              Tutar = tks.Element("Tutar").Value
                                                          }
                                        }
                        };

            // Count() enumerates only the Arac elements, so IsOkunan grows by the number of
            // vehicles, not offers. The foreach below walks the vehicles again.
            IsOkunan += items.Count();
            barDurum.Durum++;

            foreach (var t in items)
            {
                // This outer try also catches errors raised while the inner foreach builds an
                // offer, such as a missing element. In that case the remaining offers of that
                // vehicle are skipped and the vehicle counts once in IsHatali.
                try
                {
                    foreach (var _Arac in t.aracBilgileri)
                    {
                        try
                        {
                            // An empty ZeyilNo is stored as "0", and the same rule is applied here
                            // so the lookup matches records saved earlier.
                            string zeyilNo = _Arac.ZeyilNo.ToString() == string.Empty ? "0" : _Arac.ZeyilNo.ToString();
                            // A record counts as already stored when kontrol has one with the same
                            // policy number, issue date, endorsement number and company code "21".
                            // Convert.ToDateTime parses KayitTarihi with the current culture and
                            // throws on bad text, which the inner catch counts as IsHatali.
                            bool var = kontrol.Where(kz => kz.PoliceNo == _Arac.PoliceNo && kz.TanzimTarihi == Convert.ToDateTime(_Arac.KayitTarihi) && kz.ZeyilNo == zeyilNo && kz.SirketKodu == "21").Count() > 0;


                            // With isKosullu false only records not yet in kontrol are
                            // transferred. With isKosullu true only records already in kontrol are
                            // transferred. Anything else is counted as IsKayitli.
                            if ((!var && !isKosullu) | (var && isKosullu))
                            {

                                pol = new PoliceSurrogate();

                                pol.TanzimTarihi = Convert.ToDateTime(_Arac.KayitTarihi);
                                pol.BaslangicTarihi = Convert.ToDateTime(_Arac.BaslangicTarihi);
                                pol.BitisTarihi = Convert.ToDateTime(_Arac.BitisTarihi);
                                pol.UrunKodu = _Arac.UrunKodu;
                                pol.PoliceNo = _Arac.PoliceNo;
                                pol.ZeyilNo = _Arac.ZeyilNo.ToString() == string.Empty ? "0" : _Arac.ZeyilNo.ToString();
                                pol.YenilemeNo = _Arac.YenilemeNo;
                                pol.SirketAdi = "ANKARA SİGORTA A.Ş.";
                                pol.SirketKodu = "21";
                                pol.AcenteNo = _Arac.AcenteNo;

                                // The service's "TL" is normalised to "TRL". Other currency codes
                                // pass through unchanged.
                                pol.DovizTipi = _Arac.DovizTipi == "TL" ? "TRL" : _Arac.DovizTipi;

                                // For product "1060505" in a foreign currency, the policy is
                                // rewritten as TRL with Kur 1, and the TL-denominated amounts
                                // replace the foreign ones.
                                if (pol.DovizTipi != "TRL" & pol.UrunKodu == "1060505")
                                {
                                    pol.DovizTipi = "TRL";
                                    pol.Kur = 1;
                                    pol.NetPrim = (decimal)toDouble(_Arac.NetPrimTL);
                                    pol.BrutPrim = (decimal)toDouble(_Arac.BrutPrimTL);
                                    pol.Komisyon = (decimal)toDouble(_Arac.KomisyonTL);

                                    pol.GiderVergisi = (decimal)toDouble(_Arac.VergiTL);
                                    pol.YSV = (decimal)toDouble(_Arac.YSVTL);
                                    pol.TrafikGelistirmeFonu = (decimal)toDouble(_Arac.TRAFONFONTL);
                                    pol.GuvenceHesapPayi = (decimal)toDouble(_Arac.GHTLTL);
                                }
                                else
                                {
                                    pol.Kur = _Arac.Kur;
                                    pol.NetPrim = (decimal)toDouble(_Arac.NetPrim);
                                    pol.BrutPrim = (decimal)toDouble(_Arac.BrutPrim);
                                    pol.Komisyon = (decimal)toDouble(_Arac.Komisyon);

                                    pol.GiderVergisi = (decimal)toDouble(_Arac.Vergi);
                                    pol.YSV = (decimal)toDouble(_Arac.YSV);
                                    pol.TrafikGelistirmeFonu = (decimal)toDouble(_Arac.TRAFONFON);
                                    pol.GuvenceHesapPayi = (decimal)toDouble(_Arac.GHTL);
                                }

                                // The TL columns are filled from the TL fields in both branches
                                // above, so they match the main amounts whenever the currency is
                                // forced to TRL.
                                pol.NetPrimTL = (decimal)toDouble(_Arac.NetPrimTL);
                                pol.GiderVergisiTL = (decimal)toDouble(_Arac.VergiTL);
                                pol.YSVTL = (decimal)toDouble(_Arac.YSVTL);
                                pol.TrafikGelistirmeFonuTL = (decimal)toDouble(_Arac.TRAFONFONTL);
                                pol.GuvenceHesapPayiTL = (decimal)toDouble(_Arac.GHTLTL);
                                pol.BrutPrimTL = (decimal)toDouble(_Arac.BrutPrimTL);
                                pol.KomisyonTL = (decimal)toDouble(_Arac.KomisyonTL);
                                pol.DKomisyon = 0;

                                pol.SigortaliAdi = _Arac.SigortaliAdi;
                                pol.SigortaliSoyadi = _Arac.SigortaliSoyadi;
                                // The insured's TC number is used when present; otherwise the tax
                                // number is used. isTC records which one was chosen.
                                pol.TCVergiNo = _Arac.TCKimlikNo == string.Empty ? pol.TCVergiNo = _Arac.SigortaliVergiNo : _Arac.TCKimlikNo;
                                pol.isTC = _Arac.TCKimlikNo != string.Empty ? true : false;
                                // An 11-character identifier gives kimlik type 0, and any other
                                // length gives 1.
                                pol.SKimlikTipi = pol.TCVergiNo.Length == 11 ? 0 : 1;

                                // Dashes are removed first, then the province prefix is padded to
                                // two digits. For example, "6-ABC-12" becomes "6ABC12", its first
                                // two characters "6A" hold one digit, so the plate becomes
                                // "06ABC12". A one-character plate makes Substring throw, and the
                                // empty catch keeps the plate as it was.
                                pol.Plaka = _Arac.Plaka.Replace("-", string.Empty);
                                if (pol.Plaka != string.Empty)
                                {
                                    try
                                    {
                                        string sayi = string.Empty;
                                        string kod = pol.Plaka.Substring(0, 2);
                                        foreach (char c in kod)
                                        {
                                            if (char.IsDigit(c))
                                            {
                                                sayi += c.ToString();
                                            }
                                        }

                                        if (sayi.Length == 1)
                                        {
                                            pol.Plaka = "0" + pol.Plaka;
                                        }
                                        else if (sayi.Length == 3)
                                        {
                                            pol.Plaka = pol.Plaka.Substring(1);
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }

                                pol.SirketID = SirketSifre;
                                pol.tescilKod = _Arac.TescilSeriKod;
                                pol.tescilNo = _Arac.TescilSeriNo;
                                // Virtual-POS is set either when the record reports "01" or when
                                // the class-level SanalPos flag is on. TahsilatSekli mirrors it as
                                // 1 or 0.
                                pol.SanalPos = _Arac.SanalPOSGcr == "01" | SanalPos;
                                pol.TahsilatSekli = pol.SanalPos ? 1 : 0;

                                pol.AracMarkasi = _Arac.MarkaAdi.Trim();
                                pol.AracMarkaTipi = _Arac.MarkaTipi.Trim();


                                pol.AracKodu = _Arac.AracKodu;
                                pol.AracModelYili = _Arac.ModelYili.ToString();
                                pol.TrafikTescilTarihi = _Arac.TrafikTescilTarihi.ToString();
                                pol.SigortaliIlAdi = _Arac.SigortaliIl;
                                pol.SigortaliDogumTarihi = _Arac.MusteriDogumTarihi.ToString();
                                pol.SigortaliEPosta = _Arac.SigortaliEPosta;
                                pol.AracMotorNo = _Arac.MotorNo;
                                pol.AracSasiNo = _Arac.SasiNo;
                                pol.KayitTarihi = DateTime.Now;
                                pol.SigortaliAdres = _Arac.SigortaliAdres;
                                pol.SigortaEttirenAdi = _Arac.EttirenAdi;
                                pol.SigortaEttirenSoyadi = _Arac.EttirenSoyadi;
                                pol.SigortaEttirenTCVergi = _Arac.EttirenTCNo != string.Empty ? _Arac.EttirenTCNo : _Arac.EttirenVergiNo;
                                pol.SigortaEttirenisTC = _Arac.EttirenTCNo != string.Empty ? true : false;
                                // The policyholder side follows the same rule as the insured: TC
                                // number first, tax number otherwise, and 11 characters means type
                                // 0.
                                pol.SEKimlikTipi = pol.SigortaEttirenTCVergi.Length == 11 ? 0 : 1;
                                pol.SirketKullanici = _Arac.KullaniciAdi;
                                pol.Ay = pol.TanzimTarihi.Month;
                                pol.Yil = pol.TanzimTarihi.Year;

                                try
                                {
                                    // The endorsement type is mapped through ZeyilTipi for company
                                    // "21". A null first entry gives code "2". Any exception
                                    // leaves ZeyilKodu at its default.
                                    string[] zeyilBul = ZeyilTipi.Zeyil(_Arac.ZeyilTuru, "21");

                                    pol.ZeyilKodu = zeyilBul[0] == null ? "2" : zeyilBul[0].ToString();
                                }
                                catch { }

                                try
                                {
                                    // A branch whose name matches pol.Brans supplies both name and
                                    // number. When no branch matches, BransNo falls back to 19 and
                                    // Brans is left unchanged.
                                    Branslar.Brans brans = Branslar.branslar.Find(br => br.BransAdi == pol.Brans);

                                    if (brans != null)
                                    {
                                        pol.Brans = brans.BransAdi;
                                        pol.BransNo = brans.BransNo;
                                    }
                                    else
                                    {
                                        pol.BransNo = 19;
                                    }
                                }
                                catch
                                {
                                }

                                // The policy is marked active only when OdemeBrk is exactly "T".
                                pol.isAktif = _Arac.OdemeBrk.ToString() == "T";

                                pol.isPolice = false;
                                pol.Taksit = new List<TaksitlerSurregate>();
                                // Installment numbers start at 1 and run on across all Taksitler
                                // groups of the vehicle, so two groups of three give numbers 1
                                // through 6.
                                int taksitNo = 1;
                                foreach (var taksits in t.Taksitler)
                                {
                                    foreach (var tks in taksits.TaksitBilgi)
                                    {
                                        tkz = new TaksitlerSurregate();
                                        tkz.TaksitNo = taksitNo;
                                        tkz.Tarih = Convert.ToDateTime(tks.Tarih);
                                        tkz.Tutar = (decimal)toDouble(tks.Tutar);

                                        // For refunds the installments take the sign of the
                                        // premium. With BrutPrim -300 and an installment of 100,
                                        // the stored Tutar becomes -100. Amounts that are already
                                        // negative stay as they are.
                                        if (pol.BrutPrim < 0 & tkz.Tutar > 0)
                                        {
                                            tkz.Tutar = tkz.Tutar * -1;
                                        }

                                        // Installments start unpaid and are flagged as coming from
                                        // the company, not from a policy entry.
                                        tkz.OdenenTutar = 0;
                                        tkz.AlinanTutar = 0;
                                        tkz.SanalPos = pol.SanalPos;
                                        tkz.isPolice = false;
                                        tkz.isSirket = true;

                                        pol.Taksit.Add(tkz);

                                        taksitNo++;
                                    }
                                }

                                // The insured's title is the first and last name joined by a dash,
                                // for example "AHMET-YILMAZ".
                                pol.SigortaliUnvan = pol.SigortaliAdi + "-" + pol.SigortaliSoyadi;
                                pol.DisAcente = isDisAcente;
                                pol.isPolice = false;
                                // Only policies that reach this point are handed on through
                                // aktarilanlar. Skipped and failed records leave no entry there.
                                aktarilanlar.Add(pol);



                                IsTransfer++;
                                barDurum.Durum++;

                            }
                            else
                            {
                                // Records filtered out by the isKosullu rule land here and are not
                                // added to aktarilanlar.
                                IsKayitli++;                            
                            }

                            barDurum.Durum++;
                        }
                        catch
                        {
                            // Any failure while converting one offer, such as an unparsable date,
                            // counts that offer as failed and moves on to the next one.
                            IsHatali++;
                            barDurum.Durum++;                        
                        }
                    }
                }
                catch
                {
                    IsHatali++;
                    barDurum.Durum++;
                }
            }

            return respBody;
        }

        /// <summary>
        /// Parses with en-GB rules, where "." is the decimal point and "," groups thousands, so
        /// "1,234.50" gives 1234.5. Surrounding spaces, a currency symbol and a leading or trailing
        /// sign are accepted.
        /// </summary>
        private double toDouble(string c)
        {
            double d;
            NumberStyles style;
            System.Globalization.CultureInfo curCulture;
            style = NumberStyles.AllowCurrencySymbol | NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign | NumberStyles.AllowLeadingWhite | NumberStyles.AllowThousands | NumberStyles.AllowTrailingSign | NumberStyles.AllowTrailingWhite;
            curCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-GB");
            // The TryParse result is ignored. Null, empty or unparsable text leaves d at 0, so
            // such amounts are stored as zero instead of raising an error.
            double.TryParse(c, style, curCulture, out d);
            return d;
        }
    }
}
