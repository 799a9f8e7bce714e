using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using PoliceService;

namespace TransferLibrary.Tests
{
    // The pool stand-in on a free loopback port, and the start (Baslat.exe under mono) run against it and the
    // company stand-in, which it reaches through http_proxy or through the class's own proxy field.
    public sealed class Havuz : IDisposable
    {
        public readonly HavuzServisi Servis = new HavuzServisi();
        public readonly string Adres;
        public readonly string Proxy = Portal.Proxy;
        private readonly ServiceHost host;

        public Havuz()
        {
            var dinleyici = new TcpListener(IPAddress.Loopback, 0);
            dinleyici.Start();
            int port = ((IPEndPoint)dinleyici.LocalEndpoint).Port;
            dinleyici.Stop();
            Adres = "http://127.0.0.1:" + port + "/PoliceService";
            Servis.Yaz = s => { };
            host = HavuzServisi.Ac(Servis, Adres);
        }

        // Runs `Baslat <args>` with epPolice and perKullanici pointing here; returns what it printed.
        public string Baslat(params string[] args)
        {
            var tam = args.ToList();
            int ayrac = tam.IndexOf("--");
            tam.InsertRange(ayrac < 0 ? tam.Count : ayrac, new[] { "epPolice=" + Adres, "perKullanici=acente" });
            var bilgi = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Baslat.exe") + "\" "
                + string.Join(" ", tam.Select(a => "\"" + a.Replace("\"", "\\\"") + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                StandardOutputEncoding = System.Text.Encoding.UTF8
            };
            bilgi.EnvironmentVariables["http_proxy"] = "http://" + Proxy;
            using (Process p = Process.Start(bilgi))
            {
                string cikti = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return "rc=" + p.ExitCode + "\n" + cikti.Replace("\r", "");
            }
        }

        // Runs a served server's start script under stubs/ (stubs/Pop3/baslat.sh, stubs/Sftp/baslat.sh).
        public static void Sunucu(string betik)
        {
            string yol = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs", betik));
            using (Process p = Process.Start(new ProcessStartInfo("bash", yol) { UseShellExecute = false }))
                p.WaitForExit();
        }

        public static string Dosya(string ad, string icerik)
        {
            string yol = Path.Combine(Path.GetTempPath(), "tl-test-" + Guid.NewGuid().ToString("N") + "-" + ad);
            File.WriteAllText(yol, icerik);
            return yol;
        }

        public void Dispose()
        {
            host.Close();
        }
    }
}
