// STAND-IN of Excel automation (Microsoft.Office.Interop.Excel). Not Excel and not its interop assembly: only the
// members that the transfer classes call, reading the workbook's sheets for real through ExcelDataReader (.xls and
// .xlsx, from a file or a web address). It is not a COM object, so Marshal.FinalReleaseComObject refuses it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ExcelDataReader;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();

        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password, object WriteResPassword,
            object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable, object Notify, object Converter,
            object AddToMru, object Local, object CorruptLoad)
        {
            var sayfalar = new List<Worksheet>();
            // Excel opens a workbook at a web address too.
            if (Filename.StartsWith("http://") || Filename.StartsWith("https://"))
            {
                string yerel = Path.Combine(Path.GetTempPath(), Path.GetFileName(new Uri(Filename).LocalPath));
                using (var istemci = new System.Net.WebClient())
                    istemci.DownloadFile(Filename, yerel);
                Filename = yerel;
            }
            using (FileStream akis = File.OpenRead(Filename))
            using (IExcelDataReader okuyucu = ExcelReaderFactory.CreateReader(akis))
            {
                do
                {
                    var satirlar = new List<object[]>();
                    while (okuyucu.Read())
                    {
                        var satir = new object[okuyucu.FieldCount];
                        for (int c = 0; c < satir.Length; c++)
                            satir[c] = okuyucu.GetValue(c);
                        satirlar.Add(satir);
                    }
                    sayfalar.Add(new Worksheet(satirlar));
                } while (okuyucu.NextResult());
            }
            return new Workbook(sayfalar);
        }
    }

    public interface _Workbook
    {
        void Close(object SaveChanges, object Filename, object RouteWorkbook);
    }

    public class Workbook : _Workbook
    {
        public Sheets Sheets { get; }

        internal Workbook(List<Worksheet> sayfalar)
        {
            Sheets = new Sheets(sayfalar);
        }

        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
        }
    }

    public class Sheets
    {
        private readonly List<Worksheet> sayfalar;

        internal Sheets(List<Worksheet> sayfalar)
        {
            this.sayfalar = sayfalar;
        }

        // 1-based, as Excel counts.
        public dynamic this[object Index] => sayfalar[Convert.ToInt32(Index) - 1];
    }

    public interface _Worksheet
    {
        Range UsedRange { get; }
    }

    public class Worksheet : _Worksheet
    {
        public Range UsedRange { get; }

        internal Worksheet(List<object[]> satirlar)
        {
            UsedRange = new Range(satirlar, 1, 1, satirlar.Count, satirlar.Count == 0 ? 0 : satirlar.Max(s => s.Length));
        }
    }

    // A block of cells; Cells[row, column] counts from the block's first cell, from 1.
    public class Range
    {
        private readonly List<object[]> satirlar;
        private readonly int satir, sutun, satirSayisi, sutunSayisi;

        internal Range(List<object[]> satirlar, int satir, int sutun, int satirSayisi, int sutunSayisi)
        {
            this.satirlar = satirlar;
            this.satir = satir;
            this.sutun = sutun;
            this.satirSayisi = satirSayisi;
            this.sutunSayisi = sutunSayisi;
        }

        public int Count => satirSayisi * sutunSayisi;
        public Range Rows => new Range(satirlar, satir, sutun, satirSayisi, 1);
        public Range Columns => new Range(satirlar, satir, sutun, 1, sutunSayisi);
        public Range Cells => this;

        public dynamic this[object RowIndex, object ColumnIndex] =>
            new Range(satirlar, satir + Convert.ToInt32(RowIndex) - 1, sutun + Convert.ToInt32(ColumnIndex) - 1, 1, 1);

        // The first cell's value: text, a number (double), a date (DateTime) or null when empty.
        public dynamic Value
        {
            get
            {
                object[] s = satir - 1 < satirlar.Count ? satirlar[satir - 1] : null;
                return s != null && sutun - 1 < s.Length ? s[sutun - 1] : null;
            }
        }

        // As Value, but a date comes as its serial number.
        public dynamic Value2 => Value is DateTime tarih ? tarih.ToOADate() : Value;

        public string Text => Value is double sayi ? sayi.ToString(CultureInfo.CurrentCulture) : Convert.ToString(Value, CultureInfo.CurrentCulture) ?? string.Empty;
    }
}
