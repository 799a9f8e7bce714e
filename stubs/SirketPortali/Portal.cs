// STAND-IN of the insurance companies' servers. Not the companies' servers: one program on 127.0.0.1 acting as an
// HTTP proxy. Plain requests come by absolute URL; CONNECT is answered with TLS under a certificate for the asked
// host, signed by the stand-in's own CA. Each request goes by host to the handler of that company (Sirketler/),
// which answers from the stand-in's policy data (veri.xml).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;

namespace SirketPortali
{
    public interface ISirket
    {
        string[] Hostlar { get; }
        Yanit Cevapla(Istek istek, Veri veri);
    }

    public class Istek
    {
        public string Yontem, Host, Yol, Sorgu = string.Empty;
        public bool Https;
        public Dictionary<string, string> Basliklar = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] Govde = new byte[0];

        public string Metin => Encoding.UTF8.GetString(Govde);
        public string Baslik(string ad) => Basliklar.TryGetValue(ad, out string d) ? d : null;

        // The value of the cookie the client sent under this name (the session's id), or null.
        public string Cerez(string ad) =>
            (Baslik("Cookie") ?? "").Split(';').Select(c => c.Trim().Split(new[] { '=' }, 2)).Where(c => c[0] == ad && c.Length == 2).Select(c => c[1]).FirstOrDefault();

        // The urlencoded form of the body, or of the query for a GET.
        public Dictionary<string, string> Form => FormOku(Yontem == "GET" ? Sorgu : Metin);

        public static Dictionary<string, string> FormOku(string metin)
        {
            var form = new Dictionary<string, string>();
            foreach (string parca in metin.Split('&'))
            {
                int esit = parca.IndexOf('=');
                if (esit > 0)
                    form[HttpUtility.UrlDecode(parca.Substring(0, esit))] = HttpUtility.UrlDecode(parca.Substring(esit + 1));
            }
            return form;
        }

        public string Alan(string ad) => Form.TryGetValue(ad, out string d) ? d : null;
    }

    public class Yanit
    {
        public int Durum = 200;
        public List<KeyValuePair<string, string>> Basliklar = new List<KeyValuePair<string, string>>();
        public byte[] Govde = new byte[0];

        public static Yanit Metin(string metin, string tip = "text/html; charset=utf-8", int durum = 200, Encoding kodlama = null)
        {
            var y = new Yanit { Durum = durum, Govde = (kodlama ?? Encoding.UTF8).GetBytes(metin) };
            y.Basliklar.Add(new KeyValuePair<string, string>("Content-Type", tip));
            return y;
        }

        public static Yanit Xml(XElement xml) => Metin(new XDeclaration("1.0", "utf-8", null) + "\r\n" + xml, "text/xml; charset=utf-8");
        public static Yanit Reddet(string neden) => Metin(neden, "text/plain; charset=utf-8", 401);
        public static Yanit bulunamadi => Metin("not found", "text/plain", 404);
    }

    // The stand-in's policy data: one <Sirket> per company with its account and its <Police> records.
    public class Veri
    {
        public readonly XElement Kok;

        public Veri(string dosya)
        {
            Kok = XElement.Load(dosya);
        }

        public XElement Sirket(string ad) => Kok.Elements("Sirket").First(s => (string)s.Attribute("Ad") == ad);

        // The records issued between the two dates (both included), as the companies filter by issue date.
        public IEnumerable<XElement> Policeler(string sirket, DateTime bas, DateTime bit) =>
            Sirket(sirket).Elements("Police").Where(p => Tarih(p, "Tanzim") >= bas.Date && Tarih(p, "Tanzim") <= bit.Date);

        public static DateTime Tarih(XElement p, string ad) => DateTime.ParseExact((string)p.Attribute(ad), "yyyy-MM-dd", CultureInfo.InvariantCulture);
        public static decimal Tutar(XElement p, string ad) => decimal.Parse((string)p.Attribute(ad) ?? "0", CultureInfo.InvariantCulture);
        public static string Tr(decimal d) => d.ToString("0.00", new CultureInfo("tr-TR"));
        public static DateTime TrTarih(string s) => DateTime.Parse(s, new CultureInfo("tr-TR"));

        public bool Hesap(string sirket, string kullanici, string sifre)
        {
            XElement s = Sirket(sirket);
            return (string)s.Attribute("Kullanici") == kullanici && (string)s.Attribute("Sifre") == sifre;
        }
    }

    public static class VeriUzanti
    {
        public static string A(this XElement p, string ad) => (string)p.Attribute(ad) ?? string.Empty;
    }

    public class Portal
    {
        private readonly TcpListener dinleyici;
        private readonly Sertifikalar sertifikalar = new Sertifikalar();
        private readonly Veri veri;
        private readonly List<ISirket> sirketler;
        public Action<string> Yaz = Console.WriteLine;
        public int Port => ((IPEndPoint)dinleyici.LocalEndpoint).Port;

        public Portal(int port, string veriDosyasi, int ankaraPort = 8734)
        {
            veri = new Veri(veriDosyasi);
            // Ankara Sigorta's SOAP service is reached at its own address (the host's configuration points there).
            Sirketler.AnkaraServisi.Ac(veri, ankaraPort);
            sirketler = typeof(Portal).Assembly.GetTypes().Where(t => typeof(ISirket).IsAssignableFrom(t) && !t.IsInterface)
                .Select(t => (ISirket)Activator.CreateInstance(t)).ToList();
            dinleyici = new TcpListener(IPAddress.Loopback, port);
            dinleyici.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient baglanti;
                    try { baglanti = dinleyici.AcceptTcpClient(); }
                    catch { return; }
                    ThreadPool.QueueUserWorkItem(_ => Karsila(baglanti));
                }
            }) { IsBackground = true }.Start();
        }

        public void Durdur() => dinleyici.Stop();

        private void Karsila(TcpClient baglanti)
        {
            using (baglanti)
            {
                try
                {
                    Stream akis = baglanti.GetStream();
                    Istek istek = Oku(akis);
                    if (istek == null)
                        return;
                    if (istek.Yontem == "CONNECT")
                    {
                        string host = istek.Yol.Split(':')[0];
                        byte[] tamam = Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n");
                        akis.Write(tamam, 0, tamam.Length);
                        var tls = new SslStream(akis, false);
                        tls.AuthenticateAsServer(sertifikalar.Host(host), false, SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, false);
                        akis = tls;
                        istek = Oku(akis);
                        if (istek == null)
                            return;
                        istek.Host = host;
                        istek.Https = true;
                    }
                    Yanit yanit = Cevapla(istek);
                    Yaz(istek.Yontem + " " + (istek.Https ? "https://" : "http://") + istek.Host + istek.Yol + " -> " + yanit.Durum);
                    Gonder(akis, yanit);
                    akis.Flush();
                    akis.Close();
                }
                catch (Exception e)
                {
                    Yaz("stand-in error: " + e.Message);
                }
            }
        }

        private Yanit Cevapla(Istek istek)
        {
            ISirket sirket = sirketler.FirstOrDefault(s => s.Hostlar.Contains(istek.Host, StringComparer.OrdinalIgnoreCase));
            if (sirket == null)
                return Yanit.Metin("no company at " + istek.Host, "text/plain", 502);
            return sirket.Cevapla(istek, veri);
        }

        private static Istek Oku(Stream akis)
        {
            string satir = Satir(akis);
            if (string.IsNullOrEmpty(satir))
                return null;
            string[] parca = satir.Split(' ');
            var istek = new Istek { Yontem = parca[0] };
            string hedef = parca[1];
            while (!string.IsNullOrEmpty(satir = Satir(akis)))
            {
                int iki = satir.IndexOf(':');
                istek.Basliklar[satir.Substring(0, iki).Trim()] = satir.Substring(iki + 1).Trim();
            }
            if (hedef.StartsWith("http://") || hedef.StartsWith("https://"))
            {
                var uri = new Uri(hedef);
                istek.Host = uri.Host;
                hedef = uri.PathAndQuery;
            }
            int soru = hedef.IndexOf('?');
            istek.Yol = soru < 0 ? hedef : hedef.Substring(0, soru);
            istek.Sorgu = soru < 0 ? string.Empty : hedef.Substring(soru + 1);
            if (istek.Baslik("Content-Length") != null)
                istek.Govde = Bayt(akis, int.Parse(istek.Baslik("Content-Length")));
            else if ((istek.Baslik("Transfer-Encoding") ?? "").Contains("chunked"))
            {
                var govde = new MemoryStream();
                int boy;
                while ((boy = Convert.ToInt32(Satir(akis).Split(';')[0], 16)) > 0)
                {
                    byte[] b = Bayt(akis, boy);
                    govde.Write(b, 0, b.Length);
                    Satir(akis);
                }
                Satir(akis);
                istek.Govde = govde.ToArray();
            }
            return istek;
        }

        private static void Gonder(Stream akis, Yanit yanit)
        {
            var sb = new StringBuilder("HTTP/1.1 " + yanit.Durum + " " + ((HttpStatusCode)yanit.Durum) + "\r\n");
            foreach (var b in yanit.Basliklar)
                sb.Append(b.Key + ": " + b.Value + "\r\n");
            sb.Append("Content-Length: " + yanit.Govde.Length + "\r\nConnection: close\r\n\r\n");
            byte[] bas = Encoding.UTF8.GetBytes(sb.ToString());
            akis.Write(bas, 0, bas.Length);
            akis.Write(yanit.Govde, 0, yanit.Govde.Length);
        }

        private static string Satir(Stream akis)
        {
            var b = new List<byte>();
            int c;
            while ((c = akis.ReadByte()) >= 0 && c != '\n')
                b.Add((byte)c);
            if (c < 0 && b.Count == 0)
                return null;
            return Encoding.UTF8.GetString(b.ToArray()).TrimEnd('\r');
        }

        private static byte[] Bayt(Stream akis, int boy)
        {
            byte[] b = new byte[boy];
            int okunan = 0, n;
            while (okunan < boy && (n = akis.Read(b, okunan, boy - okunan)) > 0)
                okunan += n;
            return b;
        }
    }

    public static class Program
    {
        // SirketPortali [port]               listens as a proxy on 127.0.0.1 (default port 8888), and serves
        //                                    Ankara Sigorta's SOAP service on http://127.0.0.1:8734/Transferler
        // SirketPortali --ca-yaz <file.crt>  makes the CA if it is missing, writes its certificate and exits
        public static void Main(string[] args)
        {
            if (args.Length == 2 && args[0] == "--ca-yaz")
            {
                File.WriteAllText(args[1], new Sertifikalar().CaPem());
                return;
            }
            // Mono's configuration is not safe to read first from two threads, as parallel calls would.
            System.Configuration.ConfigurationManager.GetSection("system.runtime.serialization/dataContractSerializer");
            var portal = new Portal(args.Length > 0 ? int.Parse(args[0]) : 8888, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "veri.xml"));
            Console.WriteLine("company stand-in listening on 127.0.0.1:" + portal.Port + " (CA in " + Sertifikalar.Klasor + ")");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
