/*
 * Two private lookups turn fixed lowercase text keys into integer positions, and a nested class
 * holds a pair of string properties.
 */
using System.Web;
using Microsoft.Office.Interop.Excel;
using HtmlAgilityPack;
using Newtonsoft.Json;
using BeltaVik;
using System.Runtime.Remoting.Contexts;
using System.Security.Cryptography;
using Renci.SshNet.Sftp;
using System.IO.Compression;
using TransferLibrary.ServicePolice;
using System.ServiceModel;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace TransferLibrary
{
    public partial class tNeova
    {
        /// <summary>
        /// Matching is exact and case-sensitive; an unlisted key leaves index at -1, so a caller
        /// must check for -1 before using the result as a position.
        /// </summary>
        int sbu(string key)
        {
            int index = -1;
            switch (key)
			{
			case "req":
				index = 0;
				break;
			case "font":
				index = 1;
				break;
			case "end":
				index = 2;
				break;
			case "body":
				index = 3;
				break;
			case "header":
				index = 4;
				break;
			// Like "header" above, this key yields 4, so both keys reach the same position.
			case "main":
				index = 4;
				break;
			case "start":
				index = 5;
				break;
			case "system":
				index = 6;
				break;
			case "intimaterequest":
				index = 7;
				break;
			case "remoterequest":
				index = 8;
				break;
			case "requestmisc":
				index = 9;
				break;
			case "formparameters":
				index = 10;
				break;
			case "parameter":
				index = 11;
				break;
			case "bodyadditionalinformation":
				index = 12;
				break;
			case "informationdetail":
				index = 13;
				break;
			case "reviseinformations":
				index = 14;
				break;
			// After 14 the next value is 16, so no key yields 15.
			case "ii":
				index = 16;
				break;
			}
			return index;
		}
		/// <summary>
		/// Unknown keys return 0, which no listed key produces, so 0 means not found; for example
		/// "Name" returns 0 because matching is case-sensitive.
		/// </summary>
		int mvo(string key)
		{
			int index = 0;
			switch (key)
			{
			case "name":
				index = 1;
				break;
			case "surname":
				index = 2;
				break;
			case "email":
				index = 3;
				break;
			case "yetki":
				index = 4;
				break;
			case "pass":
				index = 5;
				break;
			case "ip":
				index = 6;
				break;
			case "sid":
				index = 7;
				break;
			case "hash":
				index = 8;
				break;
			case "tms":
				index = 9;
				break;
			case "requestid":
				index = 10;
				break;
			case "dgs":
				index = 11;
				break;
			case "roles":
				index = 12;
				break;
			}
			return index;
		}

		/// <summary>
		/// Both properties are settable, unvalidated, and start as null.
		/// </summary>
		public class kuki
		{
			public string isim { get; set; }
			public string deger { get; set; }
        }
    }
}
