using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TransferLibrary.Tests
{
    // The company stand-in, started once for the test run on a free loopback port.
    public static class Portal
    {
        private static SirketPortali.Portal portal;
        // The requests it answered ("GET https://host/path -> 200").
        public static readonly List<string> Istekler = new List<string>();

        public static string Proxy
        {
            get
            {
                if (portal == null)
                {
                    portal = new SirketPortali.Portal(0, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "veri.xml"));
                    portal.Yaz = s => { lock (Istekler) Istekler.Add(s); };
                }
                return "127.0.0.1:" + portal.Port;
            }
        }
    }
}
