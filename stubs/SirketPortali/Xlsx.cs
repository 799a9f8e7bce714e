using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text;

namespace SirketPortali
{
    // Writes a one-sheet .xlsx (a company's report, or a test's file): a string cell as inline text, a number as a
    // number, null as an empty cell.
    public static class Xlsx
    {
        public static string Yaz(string ad, params object[][] satirlar)
        {
            string yol = Path.Combine(Path.GetTempPath(), "tl-" + Guid.NewGuid().ToString("N") + "-" + ad);
            var sayfa = new StringBuilder("<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
            for (int r = 0; r < satirlar.Length; r++)
            {
                sayfa.Append("<row r=\"" + (r + 1) + "\">");
                for (int c = 0; c < satirlar[r].Length; c++)
                {
                    object d = satirlar[r][c];
                    string hucre = Sutun(c) + (r + 1);
                    if (d is string s)
                        sayfa.Append("<c r=\"" + hucre + "\" t=\"inlineStr\"><is><t>" + SecurityElement.Escape(s) + "</t></is></c>");
                    else if (d != null)
                        sayfa.Append("<c r=\"" + hucre + "\"><v>" + Convert.ToString(d, CultureInfo.InvariantCulture) + "</v></c>");
                }
                sayfa.Append("</row>");
            }
            sayfa.Append("</sheetData></worksheet>");
            using (var zip = ZipFile.Open(yol, ZipArchiveMode.Create))
            {
                Ekle(zip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
                Ekle(zip, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                Ekle(zip, "xl/workbook.xml", "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets><sheet name=\"Sayfa1\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                Ekle(zip, "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
                Ekle(zip, "xl/worksheets/sheet1.xml", sayfa.ToString());
            }
            return yol;
        }

        private static string Sutun(int c) => c < 26 ? ((char)('A' + c)).ToString() : Sutun(c / 26 - 1) + (char)('A' + c % 26);

        private static void Ekle(ZipArchive zip, string ad, string icerik)
        {
            using (var w = new StreamWriter(zip.CreateEntry(ad).Open(), new UTF8Encoding(false)))
                w.Write(icerik);
        }
    }
}
