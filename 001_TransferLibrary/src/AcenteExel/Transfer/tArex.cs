/*
 * Reads the first worksheet of an Excel workbook through COM interop and turns its rows into
 * PoliceSurrogate records that are added to transferListesi. A first pass collects policy and
 * endorsement numbers into policeler and sets IsOkunan. A second pass filters each row against
 * kontrol according to isKosullu and skips rows already in transferListesi. It then maps the row's
 * columns into dates, premiums, currency, party names and one installment. IsTransfer, IsKayitli
 * and IsHatali count the outcomes, and barDurum.Durum tracks progress. After the main try block,
 * the Excel application is quit and its COM object released, so each call needs a fresh excelApp.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using TransferLibrary.ServicePolice;
using BeltaVik;
using Police = TransferLibrary.tAcnTurk.Police;

namespace TransferLibrary
{
	public partial class tArex
	{
		public void excelOku(string dosyaYolu)
		{
			FileInfo file = new FileInfo(dosyaYolu);
			try
			{
				Workbook workbook = this.excelApp.Workbooks.Open(file.FullName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
				_Worksheet worksheet = (_Worksheet)workbook.Sheets[1];
				Range ilkSayfa = worksheet.UsedRange;
				int kayitSayisi = ilkSayfa.Rows.Count;
				int sutunSayisi = ilkSayfa.Columns.Count;
				// Rows start at 2, so the first used row is treated as a header; Cells indices are
				// relative to the top-left of UsedRange.
				for (int i = 2; i <= kayitSayisi; i++)
				{
					try
					{
						// A null cell in column 9 throws on Trim, and the empty catch silently
						// skips that row, so only rows with a policy number reach policeler.
						if (ilkSayfa.Cells[i, 9].Value.Trim() != string.Empty)
						{
							Police police = new Police();
							police.PolceNo = (string)ilkSayfa.Cells[i, 9].Value.Trim();
							police.ZeyilNo = (string)ilkSayfa.Cells[i, 12].Value.Trim();
							this.policeler.Add(police);
						}
					}
					catch
					{
					}
				}
				this.IsOkunan = this.policeler.Count<Police>();
				this.barDurum.Durum += 1;
				for (int i = 2; i <= kayitSayisi; i++)
				{
					try
					{
						// A kontrol entry matches on the same policy number and either the same
						// endorsement number or a null ZeyilNo, so a null endorsement in kontrol
						// covers every endorsement of that policy.
						bool isTransferGuncel = this.kontrol.Where(f => f.PoliceNo == ilkSayfa.Cells[i, 9].Value.Trim() && (f.ZeyilNo == ilkSayfa.Cells[i, 12].Value.Trim() || f.ZeyilNo == null)).Count<HavuzKontrol>() > 0;
						// The flag is true when the match result equals isKosullu: with isKosullu
						// false, only rows absent from kontrol are transferred; with it true, only
						// rows present in kontrol are transferred.
						bool flag = (!isTransferGuncel && !this.isKosullu) || (isTransferGuncel && this.isKosullu);
						if (flag)
						{
							// The same matching rule prevents adding a row twice; a duplicate is
							// neither transferred nor counted as registered.
							if (this.transferListesi.Where(f => f.PoliceNo == ilkSayfa.Cells[i, 9].Value.Trim() && (f.ZeyilNo == ilkSayfa.Cells[i, 12].Value.Trim() || f.ZeyilNo == null)).Count<PoliceSurrogate>() == 0)
							{
								PoliceSurrogate PS = new PoliceSurrogate();
								// A cancelled row ("İPTAL" in column 15) takes its dates from
								// columns 31, 32 and 28 instead of 29, 30 and 27; if column 15 is
								// empty, the dates keep their default values.
								if (ilkSayfa.Cells[i, 15].Value != null)
								{
									if (ilkSayfa.Cells[i, 15].Value != "İPTAL")
									{
										PS.BaslangicTarihi = DateTime.Parse(ilkSayfa.Cells[i, 29].Value.Trim());
										PS.BitisTarihi = DateTime.Parse(ilkSayfa.Cells[i, 30].Value.Trim());
										PS.TanzimTarihi = DateTime.Parse(ilkSayfa.Cells[i, 27].Value.Trim());
									}
									else
									{
										PS.BaslangicTarihi = DateTime.Parse(ilkSayfa.Cells[i, 31].Value.Trim());
										PS.BitisTarihi = DateTime.Parse(ilkSayfa.Cells[i, 32].Value.Trim());
										PS.TanzimTarihi = DateTime.Parse(ilkSayfa.Cells[i, 28].Value.Trim());
									}
								}
								if (ilkSayfa.Cells[i, 6].Value != null)
								{
									PS.UrunKodu = (string)ilkSayfa.Cells[i, 6].Value.Trim();
								}
								if (ilkSayfa.Cells[i, 9].Value != null)
								{
									PS.PoliceNo = (string)ilkSayfa.Cells[i, 9].Value.Trim();
								}
								if (ilkSayfa.Cells[i, 12].Value != null)
								{
									PS.ZeyilNo = (string)ilkSayfa.Cells[i, 12].Value.Trim();
								}
								if (ilkSayfa.Cells[i, 10].Value != null)
								{
									PS.YenilemeNo = (string)ilkSayfa.Cells[i, 10].Value.Trim();
								}
								// Any endorsement other than "000", including a null one, takes
								// its issue date from column 28; if parsing fails, the earlier
								// value stays.
								if (PS.ZeyilNo != "000")
								{
									try
									{
										PS.TanzimTarihi = DateTime.Parse(ilkSayfa.Cells[i, 28].Value.Trim());
									}
									catch
									{
									}
								}
								PS.SirketAdi = "Anadolu Sigorta";
								PS.SirketKodu = "tAnadolu";
								PS.AcenteNo = this.acentekodu;
								PS.SirketID = this.SirketSifre;
								// Month and year come from the final issue date, so a row with no
								// parsed date gets month 1, year 1.
								PS.Ay = PS.TanzimTarihi.Month;
								PS.Yil = PS.TanzimTarihi.Year;
								if (ilkSayfa.Cells[i, 40].Value != null)
								{
									PS.NetPrim = decimal.Parse(ilkSayfa.Cells[i, 40].Value.Trim());
								}
								if (ilkSayfa.Cells[i, 42].Value != null)
								{
									PS.BrutPrim = decimal.Parse(ilkSayfa.Cells[i, 42].Value.Trim());
								}
								if (ilkSayfa.Cells[i, 44].Value != null)
								{
									PS.Komisyon = decimal.Parse(ilkSayfa.Cells[i, 44].Value.Trim());
								}
								if (ilkSayfa.Cells[i, 33].Value != null)
								{
									PS.DovizTipi = (string)ilkSayfa.Cells[i, 33].Value.Trim();
									if (PS.DovizTipi == "DOVIZ_ESKI")
									{
										PS.DovizTipi = "DOVIZ_YENI";
									}
								}
								if (ilkSayfa.Cells[i, 41].Value != null)
								{
									PS.NetPrimTL = decimal.Parse(ilkSayfa.Cells[i, 41].Value.Trim());
								}
								if (ilkSayfa.Cells[i, 43].Value != null)
								{
									PS.BrutPrimTL = decimal.Parse(ilkSayfa.Cells[i, 43].Value.Trim());
								}
								if (ilkSayfa.Cells[i, 45].Value != null)
								{
									PS.KomisyonTL = decimal.Parse(ilkSayfa.Cells[i, 45].Value.Trim());
								}
								PS.DKomisyon = 0m;
								string kurMetni = string.Empty;
								try
								{
									if (ilkSayfa.Cells[i, 34].Value != null)
									{
										kurMetni = (string)ilkSayfa.Cells[i, 34].Value.Trim();
									}
									// Float.Parse uses the current culture, and replacing the dot
									// with a comma means "32.5" is read as "32,5". Empty text or
									// any failure sets the rate to 1.
									PS.Kur = float.Parse(kurMetni.Replace('.', ','));
								}
								catch
								{
									PS.Kur = 1f;
								}
								PS.SanalPos = this.SanalPos;
								if (ilkSayfa.Cells[i, 20].Value != null)
								{
									PS.isTC = true;
									PS.TCVergiNo = (string)ilkSayfa.Cells[i, 20].Value.Trim();
									// An 11-digit number is identity type 0; any other length,
									// such as a 10-digit tax number, is type 1.
									PS.SKimlikTipi = ((PS.TCVergiNo.Length == 11) ? 0 : 1);
									// Three words give a two-word first name; four words split two
									// and two. Otherwise the first two words are used and any
									// others are dropped, and a one-word name throws, which counts
									// the row as faulty.
									string[] liste = ilkSayfa.Cells[i, 19].Value.Trim().Split(' ');
									if (liste.Count<string>() == 3)
									{
										PS.SigortaliAdi = liste[0] + " " + liste[1];
										PS.SigortaliSoyadi = liste[2];
									}
									else if (liste.Count<string>() == 4)
									{
										PS.SigortaliAdi = liste[0] + " " + liste[1];
										PS.SigortaliSoyadi = liste[2] + " " + liste[3];
									}
									else
									{
										PS.SigortaliAdi = liste[0];
										PS.SigortaliSoyadi = liste[1];
									}
								}
								else
								{
									PS.isTC = false;
									PS.TCVergiNo = (string)ilkSayfa.Cells[i, 21].Value.Trim();
									PS.SigortaliAdi = (string)ilkSayfa.Cells[i, 19].Value.Trim();
									PS.SigortaliSoyadi = string.Empty;
								}
								if (ilkSayfa.Cells[i, 24].Value != null)
								{
									PS.SigortaEttirenisTC = true;
									PS.SigortaEttirenTCVergi = (string)ilkSayfa.Cells[i, 24].Value.Trim();
									PS.SEKimlikTipi = ((PS.SigortaEttirenTCVergi.Length == 11) ? 0 : 1);
									// Here only three words get special handling, so a four-word
									// name becomes first word plus second word.
									string[] set = ilkSayfa.Cells[i, 23].Value.Trim().Split(' ');
									if (set.Count<string>() == 3)
									{
										PS.SigortaEttirenAdi = set[0] + " " + set[1];
										PS.SigortaEttirenSoyadi = set[2];
									}
									else
									{
										PS.SigortaEttirenAdi = set[0];
										PS.SigortaEttirenSoyadi = set[1];
									}
								}
								else
								{
									PS.SigortaEttirenisTC = false;
									PS.SigortaEttirenTCVergi = (string)ilkSayfa.Cells[i, 25].Value.Trim();
									PS.SigortaEttirenAdi = (string)ilkSayfa.Cells[i, 23].Value.Trim();
									PS.SigortaEttirenSoyadi = string.Empty;
								}
								// The whole gross premium becomes a single installment dated on
								// the issue date.
								PS.Taksit = new List<TaksitlerSurregate>();
								TaksitlerSurregate item = new TaksitlerSurregate
								{
									TaksitNo = 1,
									Tarih = PS.TanzimTarihi,
									Tutar = PS.BrutPrim,
									OdenenTutar = 0m,
									AlinanTutar = 0m,
									SanalPos = PS.SanalPos,
									isPolice = false,
									isSirket = true
								};
								PS.Taksit.Add(item);
								try
								{
									// The branch is looked up by the product code in column 6; an
									// unknown code sets BransNo to 19 and leaves Brans unset.
									Branslar.Brans brans = Branslar.branslar.Find(f => f.BransKodu == (string)ilkSayfa.Cells[i, 6].Value.Trim());
									if (brans != null)
									{
										PS.Brans = brans.BransAdi;
										PS.BransNo = brans.BransNo;
									}
									else
									{
										PS.BransNo = 19;
									}
								}
								catch
								{
								}
								// Activity starts from the sign of the gross premium and may be
								// overridden by the endorsement lookup below.
								PS.isAktif = (PS.BrutPrim >= 0m);
								try
								{
									// ZeyilKodu is not assigned from the sheet in this method. An
									// empty code becomes "000"; any other non-null code is
									// translated by ZeyilTipi.Zeyil. The first result replaces the
									// code (null gives "000"), and a non-null second result is
									// parsed as the active flag.
									if (PS.ZeyilKodu == string.Empty)
									{
										PS.ZeyilKodu = "000";
									}
									if (PS.ZeyilKodu != "000" && PS.ZeyilKodu != null)
									{
										string[] zeyilBilgisi = ZeyilTipi.Zeyil(PS.ZeyilKodu, "tAnadolu");
										PS.ZeyilKodu = ((zeyilBilgisi[0] == null) ? "000" : zeyilBilgisi[0].ToString());
										if (zeyilBilgisi[1] != null)
										{
											PS.isAktif = bool.Parse(zeyilBilgisi[1].ToString());
										}
									}
								}
								catch
								{
								}
								PS.isPolice = false;
								PS.SigortaliUnvan = PS.SigortaliAdi + " " + PS.SigortaliSoyadi;
								PS.DisAcente = this.isDisAcente;
								this.transferListesi.Add(PS);
								this.IsTransfer++;
								// A transferred row advances Durum here and again below, so it
								// adds two, while other rows add one.
								this.barDurum.Durum += 1;
							}
						}
						else
						{
							this.IsKayitli++;
						}
						this.barDurum.Durum += 1;
					}
					catch (Exception)
					{
						// Any exception while mapping a row, such as a bad number or date or a
						// null cell, counts that row as faulty and moves on to the next.
						this.IsHatali++;
						this.barDurum.Durum += 1;
					}
				}
				workbook.Close(Type.Missing, Type.Missing, Type.Missing);
				// The source file is deleted only when reading and closing the workbook finish
				// without reaching the outer catch.
				File.Delete(dosyaYolu);
			}
			catch
			{
				// A failure to open or read the workbook counts as a single error, and the file is
				// kept.
				this.IsHatali++;
			}
			this.excelApp.Quit();
			// Releasing every reference to the COM object lets the Excel process exit instead of
			// staying in memory.
			Marshal.FinalReleaseComObject(this.excelApp);
		}
	}
}
