/*
 * Reads policy rows from the first sheet of an Excel workbook, turns each accepted row into a
 * PoliceSurrogate and passes the collected batch to HavuzaAktar. The work is done in two passes
 * over the rows. The first pass only records policy and endorsement numbers in fvw and sets
 * IsOkunan. The second pass filters each row against kontrol and fvt, maps fixed column positions
 * to surrogate fields and updates the IsTransfer, IsKayitli and IsHatali counters and
 * barDurum.Durum. The Excel application held in fvv is quit and released after the file has been
 * handled, whether it succeeded or failed.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Web;
using TransferLibrary.ServicePolice;
using BeltaVik;

namespace TransferLibrary
{
    public partial class tAcnTurk
    {
        public void excelOku(string dosyaYolu)
        {


            // The FileInfo is used only to pass an absolute path to Workbooks.Open, which may not
            // resolve a relative path the same way this process does.
            System.IO.FileInfo fi = new System.IO.FileInfo(dosyaYolu);
            try
            {
                //Excel Üzerinden Workbook objesi oluştururalım.



                //Belirtmiş olduğumuz dosya konumundaki dosyayı açalım.
                Microsoft.Office.Interop.Excel.Workbook workBook = fvv.Workbooks.Open(fi.FullName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);


                //Excel Sayfa objesi oluşturduk.
                Microsoft.Office.Interop.Excel._Worksheet workSheet = workBook.Sheets[1];
                // Cells on UsedRange are indexed from its top-left corner, so the fixed column
                // numbers used below (9, 12, 15 and so on) match sheet columns only when the used
                // area starts at column A.
                Microsoft.Office.Interop.Excel.Range range = workSheet.UsedRange;


                //Excel'deki satır ve sütun sayıları alınarak değişkene atanmakta.
                int rows = range.Rows.Count;
                int cols = range.Columns.Count;

                // Both passes start at row 2, so the first row of the used range is never read as
                // data.
                for (int i = 2; i <= rows; i++)
                {

                    try
                    {
                        // If column 9 is empty, Value2 is null and ToString throws. The empty
                        // catch then skips that row, so fvw only gains rows that have a policy
                        // number and a non-null column 12.
                        if (range.Cells[i, 9].Value2.ToString() != "")
                        {
                            fvw.Add(new Police { PolceNo = range.Cells[i, 9].Value2.ToString(),
                                ZeyilNo = range.Cells[i, 12].Value2.ToString()
                            });
                        }
                    }
                    catch { }
                }
                // IsOkunan counts everything held in fvw after the first pass. It does not count
                // only rows that pass the filters below.
                IsOkunan = fvw.Count();
                barDurum.Durum += 1;
                // In the second pass each row ends in exactly one counter: IsTransfer, IsKayitli,
                // IsHatali, or none when the row is already in fvt.
                for (int i = 2; i <= rows; i++)
                {
                    try
                    {
                        // A row is "havuzda" when kontrol has an entry with the same policy number
                        // whose endorsement number either matches column 12 or is null. A null
                        // entry therefore matches every endorsement of that policy.
                        bool havuzda = kontrol.Where(l => l.PoliceNo == range.Cells[i, 9].Value2.ToString() && (l.ZeyilNo == range.Cells[i, 12].Value2.ToString() || l.ZeyilNo == null)).Count() > 0;
                        // A row is processed only when its presence in kontrol equals isKosullu.
                        // For example, with isKosullu false, only rows absent from kontrol go on;
                        // with isKosullu true, only rows present in kontrol do. All other rows are
                        // counted in IsKayitli.
                        if ((havuzda == false && isKosullu == false) || (havuzda == true && isKosullu == true))
                        {
                            // The same policy and endorsement test is run against fvt, so a row
                            // repeated in the sheet, or already collected, is added only once.
                            if (fvt.Where(l => l.PoliceNo == range.Cells[i, 9].Value2.ToString() && (l.ZeyilNo == range.Cells[i, 12].Value2.ToString() || l.ZeyilNo == null)).Count() == 0)
                            {
                                PoliceSurrogate pol = new PoliceSurrogate();

                                // When column 15 is empty, none of the three dates is set, and Ay
                                // and Yil below come from whatever TanzimTarihi the new surrogate
                                // already holds.
                                if (range.Cells[i, 15].Value2 != null)
                                {
                                    // Cancelled rows take their start, end and issue dates from
                                    // columns 31, 32 and 28 instead of 29, 30 and 27.
                                    // DateTime.Parse throws on an unparsable value, which sends
                                    // the row to IsHatali.
                                    if (range.Cells[i, 15].Value2 != "İPTAL")
                                    {
                                        pol.BaslangicTarihi = DateTime.Parse(range.Cells[i, 29].Value2.ToString());
                                        pol.BitisTarihi = DateTime.Parse(range.Cells[i, 30].Value2.ToString());
                                        pol.TanzimTarihi = DateTime.Parse(range.Cells[i, 27].Value2.ToString());
                                    }
                                    else
                                    {
                                        pol.BaslangicTarihi = DateTime.Parse(range.Cells[i, 31].Value2.ToString());
                                        pol.BitisTarihi = DateTime.Parse(range.Cells[i, 32].Value2.ToString());
                                        pol.TanzimTarihi = DateTime.Parse(range.Cells[i, 28].Value2.ToString());
                                    }
                                }

                                if (range.Cells[i, 6].Value2 != null)
                                {
                                    pol.UrunKodu = range.Cells[i, 6].Value2.ToString();
                                }
                                if (range.Cells[i, 9].Value2 != null)
                                {
                                    pol.PoliceNo = range.Cells[i, 9].Value2.ToString();

                                }
                                if (range.Cells[i, 12].Value2 != null)
                                {
                                    pol.ZeyilNo = range.Cells[i, 12].Value2.ToString();
                                }
                                if (range.Cells[i, 10].Value2 != null)
                                {
                                    pol.YenilemeNo = range.Cells[i, 10].Value2.ToString();
                                }
                                // Company name and code are fixed for every row of this import;
                                // agency number, company id and virtual POS come from the instance
                                // fields.
                                pol.SirketAdi = "IpK";
                                pol.SirketKodu = "13177";
                                pol.AcenteNo = acentekodu;
                                pol.SirketID = SirketSifre;
                                // Month and year of the issue date are stored separately, for
                                // example an issue date in March 2023 gives Ay 3 and Yil 2023.
                                pol.Ay = pol.TanzimTarihi.Month;
                                pol.Yil = pol.TanzimTarihi.Year;
                                if (range.Cells[i, 40].Value2 != null)
                                    pol.NetPrim = decimal.Parse(range.Cells[i, 40].Value2.ToString());
                                if (range.Cells[i, 42].Value2 != null)
                                    pol.BrutPrim = decimal.Parse(range.Cells[i, 42].Value2.ToString());
                                if (range.Cells[i, 44].Value2 != null)
                                    pol.Komisyon = decimal.Parse(range.Cells[i, 44].Value2.ToString());
                                if (range.Cells[i, 33].Value2 != null)
                                {
                                    pol.DovizTipi = range.Cells[i, 33].Value2.ToString();


                                    // The "$" symbol read from column 33 is stored as "USA"; any
                                    // other currency text is kept as it appears.
                                    if(pol.DovizTipi == "$")
                                    {
                                        pol.DovizTipi = "USA";
                                    }
                                }

                                // NetPrimTL and BrutPrimTL each have their own null check even
                                // though both statements share one line, so a missing column 41
                                // does not skip column 43.
                                if (range.Cells[i, 41].Value2 != null)
                                    pol.NetPrimTL = decimal.Parse(range.Cells[i, 41].Value2.ToString()); if (range.Cells[i, 43].Value2 != null)
                                    pol.BrutPrimTL = decimal.Parse(range.Cells[i, 43].Value2.ToString());
                                if (range.Cells[i, 45].Value2 != null)
                                    pol.KomisyonTL = decimal.Parse(range.Cells[i, 45].Value2.ToString());
                                
                                pol.DKomisyon = 0;
                                string kur = string.Empty;

                                // The exchange rate is parsed after replacing '.' with ',', so
                                // "5.25" becomes "5,25" and parses as 5.25 under a culture with a
                                // comma decimal separator. An empty cell leaves kur empty, the
                                // parse fails, and Kur falls back to 1.
                                try
                                {
                                    if (range.Cells[i, 34].Value2 != null)
                                        kur = range.Cells[i, 34].Value2.ToString();

                                    pol.Kur = float.Parse(kur.Replace('.', ','));
                                }
                                catch { pol.Kur = 1; }

                                pol.SanalPos = SanalPos;

                                // A filled column 20 marks an identity-numbered insured. An
                                // 11-character number gives SKimlikTipi 0 and any other length
                                // gives 1.
                                if (range.Cells[i, 20].Value2 != null)
                                {
                                    pol.isTC = true;
                                    pol.TCVergiNo = range.Cells[i, 20].Value2.ToString();
                                    pol.SKimlikTipi = pol.TCVergiNo.Length == 11 ? 0 : 1;

                                    string[] Adi = range.Cells[i, 19].Value2.ToString().Split(' ');
                                    // Names are split on spaces. "Ali Veli Yılmaz" gives first
                                    // name "Ali Veli" and surname "Yılmaz". Four words give the
                                    // first word as the first name and the last two as the
                                    // surname. Any other count takes the first two words, and a
                                    // single word throws and is counted in IsHatali.
                                    if (Adi.Count() == 3)
                                    {
                                        pol.SigortaliAdi = Adi[0] + " " + Adi[1];
                                        pol.SigortaliSoyadi = Adi[2];
                                    }
                                    else if (Adi.Count() == 4)
                                    {
                                        pol.SigortaliAdi = Adi[0];
                                        pol.SigortaliSoyadi = Adi[2] + " " + Adi[3];
                                    }
                                    else
                                    {
                                        pol.SigortaliAdi = Adi[0];
                                        pol.SigortaliSoyadi = Adi[1];
                                    }
                                }
                                else
                                {
                                    // Without column 20, the tax number comes from column 21 and
                                    // the whole column 19 text becomes SigortaliAdi with an empty
                                    // surname. A null column 21 throws and the row counts as
                                    // IsHatali.
                                    pol.isTC = false;
                                    pol.TCVergiNo = range.Cells[i, 21].Value2.ToString();
                                    pol.SigortaliAdi = range.Cells[i, 19].Value2.ToString();
                                    pol.SigortaliSoyadi = "";
                                }

                                // The policyholder columns (23 to 25) follow the same pattern as
                                // the insured. Only the three-word case is special-cased here;
                                // every other word count uses the first two words.
                                if (range.Cells[i, 24].Value2 != null)
                                {
                                    pol.SigortaEttirenisTC = true;
                                    pol.SigortaEttirenTCVergi = range.Cells[i, 24].Value2.ToString();
                                    pol.SEKimlikTipi = pol.SigortaEttirenTCVergi.Length == 11 ? 0 : 1;
                                   

                                    string[] Adi = range.Cells[i, 23].Value2.ToString().Split(' ');
                                    if (Adi.Count() == 3)
                                    {
                                        pol.SigortaEttirenAdi = Adi[0] + " " + Adi[1];
                                        pol.SigortaEttirenSoyadi = Adi[2];
                                    }
                                    else
                                    {
                                        pol.SigortaEttirenAdi = Adi[0];
                                        pol.SigortaEttirenSoyadi = Adi[1];
                                    }
                                }
                                else
                                {
                                    pol.SigortaEttirenisTC = false;
                                    pol.SigortaEttirenTCVergi = range.Cells[i, 25].Value2.ToString();
                                    pol.SigortaEttirenAdi = range.Cells[i, 23].Value2.ToString();
                                    pol.SigortaEttirenSoyadi = "";
                                }
                                // Each policy gets one installment, numbered 1, dated on the issue
                                // date, for the full gross premium, with nothing yet paid or
                                // collected.
                                pol.Taksit = new List<TaksitlerSurregate>();
                                TaksitlerSurregate taksit = new TaksitlerSurregate
                                {
                                    TaksitNo = 1,
                                    Tarih = pol.TanzimTarihi,
                                    Tutar = pol.BrutPrim,
                                    OdenenTutar = 0,
                                    AlinanTutar = 0,
                                    SanalPos = pol.SanalPos,
                                    isPolice = false,
                                    isSirket = true
                                };
                                pol.Taksit.Add(taksit);

                                try
                                {
                                    // The branch name is matched case-insensitively against
                                    // Branslar.branslar. When no match is found, BransNo is 19,
                                    // and when the lookup throws, for example on a null Brans,
                                    // both fields keep their values.
                                    Branslar.Brans brans = Branslar.branslar.Find(l => l.BransAdi.ToLower() == pol.Brans.ToLower());
                                    if (brans != null)
                                    {
                                        pol.Brans = brans.BransAdi;
                                        pol.BransNo = brans.BransNo;
                                    }
                                    else
                                        pol.BransNo = 19;
                                }
                                catch { }
                                // Active status starts as "gross premium not negative", so a
                                // refund row with a negative premium is inactive unless the
                                // endorsement lookup below overrides it.
                                pol.isAktif = pol.BrutPrim >= 0;
                                try
                                {
                                    // An empty endorsement code becomes "." and is not looked up.
                                    // For any other non-null code, ZeyilTipi.Zeyil returns the
                                    // normalised code ("YENI" when slot 0 is null) and, in slot 1,
                                    // an optional active flag parsed from its text.
                                    if (pol.ZeyilKodu == string.Empty)
                                    {
                                        pol.ZeyilKodu = ".";
                                    }
                                    if (pol.ZeyilKodu != ".")
                                    {
                                        if (pol.ZeyilKodu != null)
                                        {
                                            object[] ZeyilData = ZeyilTipi.Zeyil(pol.ZeyilKodu, pol.SirketKodu);

                                            pol.ZeyilKodu = ZeyilData[0] == null ? "YENI" : ZeyilData[0].ToString();
                                            if (ZeyilData[1] != null)
                                            {
                                                pol.isAktif = bool.Parse(ZeyilData[1].ToString());
                                            }

                                        }
                                    }
                                }
                                catch { }
                                pol.isPolice = false;
                                pol.SigortaliUnvan = pol.SigortaliAdi + " " + pol.SigortaliSoyadi;
                                pol.DisAcente = isDisAcente;
                                fvt.Add(pol);
                                IsTransfer++;
                                // A transferred row advances barDurum.Durum here and again after
                                // this block, so it adds 2 to the progress value while kayıtlı and
                                // failed rows add 1.
                                barDurum.Durum += 1;
                            }
                        }
                        else
                        {
                            IsKayitli++;
                        }
                        barDurum.Durum += 1;
                    }
                    catch (Exception Ex)
                    {
                        // Any exception while mapping a row is counted here and the loop moves on
                        // to the next row, so one bad row does not stop the import.
                        IsHatali++;
                        barDurum.Durum += 1;
                    }
                }
                // HavuzaAktar is called only when at least one surrogate was collected.
                if (fvt.Count > 0)
                    HavuzaAktar();
                //workBook kapat.
                ((Microsoft.Office.Interop.Excel._Workbook)workBook).Close(Type.Missing, Type.Missing, Type.Missing);
                // The source file is deleted only after the workbook is closed and the whole read
                // succeeded. If an exception reaches the outer catch, the file is left in place
                // and only the message is logged.
                System.IO.File.Delete(dosyaYolu);
            }
            catch (Exception ex)
            {
                LogEkle(ex.Message, string.Empty);
            }
            //Excel uygulamasından çıkıyoruz.
            fvv.Quit();

            // Quit and FinalReleaseComObject run outside the try, so they also run after a logged
            // failure.
            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(fvv);
        }
    }
}
