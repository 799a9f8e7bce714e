using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using PoliceService;

namespace TransferLibrary.Tests
{
    // The pool stand-in on a free loopback port, and the start run in this process against it.
    public sealed class Havuz : IDisposable
    {
        public readonly HavuzServisi Servis = new HavuzServisi();
        public readonly string Adres;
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
            var cikti = new StringWriter();
            int ayrac = Array.IndexOf(args, "--");
            var tam = new System.Collections.Generic.List<string>(args);
            tam.InsertRange(ayrac < 0 ? tam.Count : ayrac, new[] { "epPolice=" + Adres, "perKullanici=acente" });
            int rc = TransferLibrary.Baslat.Program.Calistir(tam.ToArray(), cikti);
            return "rc=" + rc + "\n" + cikti;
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
