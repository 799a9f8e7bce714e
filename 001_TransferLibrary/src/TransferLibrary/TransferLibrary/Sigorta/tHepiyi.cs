/*
 * Reads an insurer's policy export from the first sheet of an Excel workbook and turns each data
 * row into a PoliceSurrogate added to aktarilanPoliceler. A first pass records policy and
 * endorsement numbers in okunanPoliceler and sets IsOkunan, and a second pass filters each row
 * against kontrol (with isKosullu choosing inclusion or exclusion), skips rows already
 * transferred, then maps columns to fields. Shared counters (IsTransfer, IsKayitli, IsHatali,
 * barDurum.Durum) report progress and outcome. The Excel application held in the excel field is
 * quit and released at the end, even when opening or reading fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;
using TransferLibrary.ServicePolice;
using BeltaVik;
using Police = TransferLibrary.tAcnTurk.Police;

namespace TransferLibrary
{
   public partial class tHepiyi
    {

       /// <summary>
       /// Errors never leave this method: row failures are counted in IsHatali, and a failure
       /// outside the rows ends reading silently before the cleanup at the end.
       /// </summary>
       public void excelOku(string dosyaYolu)
       {
           // FileInfo turns the given path into the absolute FullName that Workbooks.Open receives
           // below.
           System.IO.FileInfo fi = new System.IO.FileInfo(dosyaYolu);
           
           

           try
           {
               Microsoft.Office.Interop.Excel.Range range;

              


               // Every optional parameter of Workbooks.Open is Type.Missing, so Excel's defaults
               // apply (no password, default update and read-only behaviour).
               Microsoft.Office.Interop.Excel.Workbook excelWorkbook = excel.Workbooks.Open(fi.FullName, Type.Missing,
      Type.Missing, Type.Missing, Type.Missing, Type.Missing,
       Type.Missing, Type.Missing, Type.Missing, Type.Missing,
      Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);

               Microsoft.Office.Interop.Excel._Worksheet excelWorksheet = excelWorkbook.Sheets[1];
               // Cells on a Range are indexed relative to the range's top-left cell, so column 1
               // below is the first used column, not necessarily column A.
               range = excelWorksheet.UsedRange;

              
               int rowCount = range.Rows.Count;
               int colCount = range.Columns.Count;
           
           

               // Row 1 of the used range is treated as a header and skipped. This pass only fills
               // okunanPoliceler with policy and endorsement numbers.
               for ( int i = 2; i <= rowCount ; i++)
               {

                   try
                   {

                       // An empty column 1 or column 3 makes Value null, so ToString throws and
                       // the empty catch drops the row without counting it.
                       if (range.Cells[i, 1].Value.ToString() != string.Empty)
                       {
                           Police police = new Police();

                           police.PolceNo = range.Cells[i, 1].Value.ToString();
                           police.ZeyilNo = range.Cells[i, 3].Value.ToString();

                           okunanPoliceler.Add(police);


                       }

                   }
                   catch
                   {
                      }

               }
               // IsOkunan is the list's total count, so it also includes any entries
               // okunanPoliceler held before this call.
               IsOkunan = okunanPoliceler.Count();
               // One progress step marks the end of the first pass; the second pass adds at least
               // one step per row.
               barDurum.Durum++;

               for ( int i = 2; i <= rowCount; i++)
               {

                   try
                   {

                      // A kontrol entry matches on policy number (column 1) and on either the same
                      // endorsement number (column 3) or a null ZeyilNo, which matches every
                      // endorsement of that policy.
                      Boolean index= kontrol.Where(p => p.PoliceNo == Convert.ToString(range.Cells[i, 1].Value) && (p.ZeyilNo == Convert.ToString(range.Cells[i, 3].Value) || p.ZeyilNo == null)).ToList().Count>0;
                    
                        // isKosullu flips the role of kontrol: when false a matching row is
                        // skipped, and when true only matching rows go on. For example, with
                        // isKosullu true and no match, the row goes to the else branch and adds to
                        // IsKayitli.
                        if (( !index && !isKosullu) ||( index && isKosullu))
                       {
                           // The same match rule against aktarilanPoliceler stops a
                           // policy/endorsement pair from being transferred twice. A repeat is
                           // skipped without touching any counter except the progress step at the
                           // end of the row.
                           var count = aktarilanPoliceler.Where(p => p.PoliceNo == Convert.ToString(range.Cells[i, 1].Value) && (p.ZeyilNo == Convert.ToString(range.Cells[i, 3].Value) || p.ZeyilNo == null)).ToList().Count;

                           
                           



                            if (count == 0)
                        {


                        PoliceSurrogate sgg = new PoliceSurrogate();


                        

                        // The date goes to a dd/MM/yyyy string, is cut to 10 characters and is
                        // parsed again with Convert.ToDateTime, which drops the time of day. The
                        // reparse uses the current culture, so it only gives the same day where
                        // that culture reads day first.
                        sgg.BaslangicTarihi = Convert.ToDateTime((Convert.ToString((Convert.ToDateTime(range.Cells[i, 7].Value)).ToString("dd/MM/yyyy")).Substring(0, 10)));

                        sgg.BitisTarihi = Convert.ToDateTime((Convert.ToString((Convert.ToDateTime(range.Cells[i, 8].Value)).ToString("dd/MM/yyyy")).Substring(0, 10)));
                        sgg.TanzimTarihi = Convert.ToDateTime((Convert.ToString((Convert.ToDateTime(range.Cells[i, 9].Value)).ToString("dd/MM/yyyy")).Substring(0, 10)));
                        if (range.Cells[i, 11].Value != null)
                        {
                            sgg.UrunKodu = Convert.ToString((range.Cells[i, 11].Value));
                        }



                        // Company name and code are fixed strings for every row of this importer;
                        // SirketID comes from the SirketSifre member of the class.
                        sgg.SirketAdi = "Hepiyi Sigorta";
                        sgg.SirketKodu = "726";
                        sgg.SirketID = SirketSifre;

                        if (range.Cells[i, 1].Value != null)
                        {
                            sgg.PoliceNo = Convert.ToString((range.Cells[i, 1].Value));

                        }
                        if (range.Cells[i, 4].Value != null)
                        {
                            sgg.AcenteNo = Convert.ToString((range.Cells[i, 4].Value));

                        }
                        if (range.Cells[i, 3].Value != null)
                        {


                            sgg.ZeyilNo = Convert.ToString(range.Cells[i, 3].Value);
                        }

                        if (range.Cells[i, 2].Value != null)
                        {
                            sgg.YenilemeNo = Convert.ToString(range.Cells[i, 2].Value);
                        }

                        if (range.Cells[i, 10].Text.ToString() != null)
                        {
                            sgg.UrunAdi = range.Cells[i, 10].Text.ToString();
                        }

                        // Month and year for reporting come from the issue date (column 9), not
                        // from the start date.
                        sgg.Ay = sgg.TanzimTarihi.Month;
                        sgg.Yil = sgg.TanzimTarihi.Year;


                        if (range.Cells[i, 15].Value != null)
                        {
                            sgg.NetPrim = Convert.ToDecimal(range.Cells[i, 15].Value);
                        }

                        if (range.Cells[i, 16].Value != null)
                        {
                            sgg.BrutPrim = Convert.ToDecimal(range.Cells[i, 16].Value);
                        }

                        if (range.Cells[i, 19].Value != null)
                        {
                            sgg.Komisyon = Convert.ToDecimal(range.Cells[i, 19].Value);
                        }

                        if (range.Cells[i, 17].Value != null)
                        {
                            sgg.GiderVergisi = Convert.ToDecimal(range.Cells[i, 17].Value);
                        }

                        if (range.Cells[i, 18].Value != null)
                        {

                            sgg.GuvenceHesapPayi = Convert.ToDecimal(range.Cells[i, 18].Value);
                        }

                        if (range.Cells[i, 20].Value != null)
                        {

                            sgg.TrafikGelistirmeFonu = Convert.ToDecimal(range.Cells[i, 20].Value);
                        }

                        if (range.Cells[i, 19].Value != null)
                        {
                            sgg.Komisyon = Convert.ToDecimal(range.Cells[i, 19].Value);
                        }

                        if (range.Cells[i, 14].Value != null)
                        {

                            sgg.DovizTipi = Convert.ToString(range.Cells[i, 14].Value);
                        }
                        // The TL amount fields are only filled when column 14 holds exactly "TL";
                        // for any other currency they keep their default values while Kur is still
                        // set to 1.
                        if (sgg.DovizTipi == "TL")
                        {
                            sgg.NetPrimTL = sgg.NetPrim;
                            sgg.BrutPrimTL = sgg.BrutPrim;
                            sgg.KomisyonTL = sgg.Komisyon;
                            sgg.GiderVergisiTL = sgg.GiderVergisi;
                            sgg.GuvenceHesapPayiTL = sgg.GuvenceHesapPayi;
                            sgg.TrafikGelistirmeFonuTL = sgg.TrafikGelistirmeFonu;

                        }
                        sgg.DKomisyon = 0;
                        sgg.Kur = 1;

                            sgg.SanalPos = SanalPos;
                            // A value in column 24 marks a person with an identity number, and the
                            // full name in column 22 is split on single spaces. Otherwise column
                            // 23 is used as the number and the whole column 22 text becomes the
                            // name with an empty surname.
                            if (range.Cells[i, 24].Value != null)
                        {
                                sgg.isTC = true;

                                sgg.TCVergiNo = Convert.ToString(range.Cells[i, 24].Value);
                                // An 11-character number gives kimlik type 0; any other length
                                // gives 1.
                                sgg.SKimlikTipi = sgg.TCVergiNo.Length == 11 ? 0 : 1;

                                string[] h = range.Cells[i, 22].Value.ToString().Split(' ');


                                // The split treats the last one or two words as the surname. For
                                // example "A B C" gives name "A B" and surname "C", and "A B C D"
                                // gives "A B" and "C D". A single word makes h[1] throw, and the
                                // row is then counted in IsHatali.
                                if (h.Count() == 3)
                                {
                                    sgg.SigortaliAdi = h[0] + " " + h[1];
                                    sgg.SigortaliSoyadi = h[2];
                                }
                                else if (h.Count() == 4)
                                {
                                    sgg.SigortaliAdi = h[0] + " " + h[1];
                                    sgg.SigortaliSoyadi = h[2] + " " + h[3];
                                }
                                else
                                {
                                    sgg.SigortaliAdi = h[0];
                                    sgg.SigortaliSoyadi = h[1];
                                }

                            }
                            else
                            {
                                sgg.isTC = false;
                                if (range.Cells[i, 23].Value != null)
                                {
                                    sgg.TCVergiNo = Convert.ToString(range.Cells[i, 23].Value);
                                }
                                else
                                {
                                    sgg.TCVergiNo = string.Empty;
                                }
                                sgg.SigortaliAdi = range.Cells[i, 22].Value.ToString();
                                sgg.SigortaliSoyadi = string.Empty;
                             
                            }

                                // The policyholder (SigortaEttiren) fields are copied from the
                                // insured, because the sheet is read as having one party per row.
                                // In the non-TC branch the surname is left empty and SEKimlikTipi
                                // is not set.
                                if (sgg.isTC)
                                {
                                    sgg.SigortaEttirenisTC = true;
                                    sgg.SigortaEttirenTCVergi = sgg.TCVergiNo;
                                    sgg.SEKimlikTipi = sgg.SKimlikTipi;
                                    sgg.SigortaEttirenAdi = sgg.SigortaliAdi;
                                    sgg.SigortaEttirenSoyadi = sgg.SigortaliSoyadi;
                                }
                                else
                                {
                                    sgg.SigortaEttirenisTC = false;
                                    
                                  
                                    sgg.SigortaEttirenTCVergi = sgg.TCVergiNo;
                                    sgg.SigortaEttirenAdi = sgg.SigortaliAdi;
                                    sgg.SigortaEttirenSoyadi = string.Empty;
                                }

                        if (range.Cells[i, 26].Value != null)
                        {
                            sgg.AracKodu = Convert.ToString((range.Cells[i, 26].Value));
                        }

                        if (range.Cells[i, 27].Value != null)
                        {
                            sgg.AracMarkasi = Convert.ToString((range.Cells[i, 27].Value));
                        }

                        if (range.Cells[i, 28].Value != null)
                        {
                            sgg.AracModelYili = Convert.ToString((range.Cells[i, 28].Value));
                        }

                        if (range.Cells[i, 29].Value != null)
                        {
                            sgg.AracMarkaTipi = Convert.ToString(range.Cells[i, 29].Value);
                        }

                        if (range.Cells[i, 30].Value != null)
                        {
                            sgg.AracMotorNo = Convert.ToString(range.Cells[i, 30].Value);
                        }

                        if (range.Cells[i, 31].Value != null)
                        {
                            sgg.AracSasiNo = Convert.ToString(range.Cells[i, 31].Value);
                        }

                        if (range.Cells[i, 33].Value != null)
                        {
                            sgg.tescilNo = Convert.ToString((range.Cells[i, 33].Value));
                        }

                        if (range.Cells[i, 36].Value != null)
                        {
                            sgg.Meslegi = Convert.ToString(range.Cells[i, 36].Value);
                        }

                        // The plate is read from column 21, spaces are removed, and a leading
                        // single digit province code gets a zero in front. For example "6 ABC 123"
                        // becomes "6ABC123"; only "6" of its first two characters is a digit, so
                        // the result is "06ABC123".
                        if (range.Cells[i, 21].Value != null)
                        {
                            sgg.Plaka = Convert.ToString((range.Cells[i, 21].Value));
                            string PPP = string.Empty;
                            try
                            {
                                sgg.Plaka = sgg.Plaka.Replace(" ", string.Empty);
                                // A plate shorter than two characters makes Substring throw, and
                                // the empty catch then keeps the space-stripped plate as it is.
                                string ch = sgg.Plaka.Substring(0, 2);


                                for (int j = 0; j <= ch.Length - 1; j++)
                                {
                                    char fi1 = ch[j];



                                    if (char.IsDigit(fi1))
                                    {
                                        PPP += fi1.ToString();
                                    }


                                }


                                if (PPP.Length == 1)
                                {
                                    sgg.Plaka = '0' + sgg.Plaka;
                                }
                                else
                                {
                                    if (PPP.Length == 3)
                                    {
                                        sgg.Plaka = sgg.Plaka.Substring(1);
                                    }
                                }
                            }
                            catch { }
                        }

                        // Each policy gets one company installment numbered 1 for the whole gross
                        // premium, due on the issue date and with nothing paid or collected yet.
                        sgg.Taksit = new List<TaksitlerSurregate>();
                        TaksitlerSurregate taksitlerSurregate = new TaksitlerSurregate();
                        taksitlerSurregate.TaksitNo = 1;
                        taksitlerSurregate.Tarih = sgg.TanzimTarihi;
                        taksitlerSurregate.Tutar = sgg.BrutPrim;
                        taksitlerSurregate.OdenenTutar = 0;
                        taksitlerSurregate.AlinanTutar = 0;
                        taksitlerSurregate.SanalPos = sgg.SanalPos;
                        taksitlerSurregate.isPolice = false;
                        taksitlerSurregate.isSirket = true;


                        sgg.Taksit.Add(taksitlerSurregate);
                        try
                        {
                            // The branch is found through the product code from column 11; when
                            // nothing matches, only BransNo is set to 19 and Brans stays unset.
                            Branslar.Brans brans = Branslar.branslar.Find(s => s.Sigorta == sgg.UrunKodu);
                            if (brans != null)
                            {
                                sgg.Brans = brans.BransAdi;
                                sgg.BransNo = brans.BransNo;
                            }
                            else
                            {

                                sgg.BransNo = 19;
                            }
                        }
                        catch { }
                        // A negative gross premium marks the record inactive. A mapped endorsement
                        // type below can override this.
                        sgg.isAktif = sgg.BrutPrim >= 0;

                        try
                        {
                            // An empty ZeyilKodu is normalised to "0", which is then treated as
                            // needing no lookup.
                            if (sgg.ZeyilKodu == string.Empty)
                            {
                                sgg.ZeyilKodu = "0";
                            }

                            if (sgg.ZeyilKodu != "0" && sgg.ZeyilKodu != null)
                            {
                                // ZeyilTipi.Zeyil returns a pair for this code and company "726":
                                // element 0 replaces the code ("--" when null), and element 1,
                                // when present, is parsed as a bool for isAktif. Any failure here
                                // is ignored, and the row keeps the values it already has.
                                object[] o = ZeyilTipi.Zeyil(sgg.ZeyilKodu, "726");

                                sgg.ZeyilKodu = o[0] == null ? "--" : Convert.ToString(o[0]);

                                if (o[1] != null)
                                {
                                    sgg.isAktif = bool.Parse(Convert.ToString(o[1]));
                                }
                            }
                        }
                        catch
                        {

                        }

                        sgg.isPolice = false;
                        // The display title joins name and surname with a space, so rows with an
                        // empty surname end with a trailing space.
                        sgg.SigortaliUnvan = sgg.SigortaliAdi+" "+ sgg.SigortaliSoyadi;
                        sgg.DisAcente = isDisAcente;
                        aktarilanPoliceler.Add(sgg);
                        // Transferred rows advance the progress counter twice: once here and once
                        // more at the end of the row.
                        IsTransfer++;

                        barDurum.Durum++;
                        }

                        }

                       else
                        {
                            // IsKayitli counts rows the kontrol/isKosullu filter turned away, not
                            // rows found already in aktarilanPoliceler.
                            IsKayitli++;
                        }
                        barDurum.Durum++;
                       

                   }
                   catch (Exception)
                   {
                       // Any exception while mapping a row counts it once as faulty and advances
                       // the progress, then reading goes on with the next row.
                       IsHatali++;
                        barDurum.Durum++;
                    }
                 
               }
               // The workbook is closed without saving only when reading reaches this point; an
               // earlier exception skips the close.
               excelWorkbook.Close(Type.Missing, Type.Missing, Type.Missing);

           }
           catch
           {

           }

            // Quit and FinalReleaseComObject run on every path, so the COM instance in excel is
            // gone after this call and a later call needs a new one assigned.
            excel.Quit();            
           
           Marshal.FinalReleaseComObject(excel);
       }
    }
}
