// STAND-IN of the insurance companies' servers: the certificates. At first start it makes its own CA (kept in
// the user's local application data folder); for each host asked with CONNECT it makes a certificate signed by it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using BcSertifika = Org.BouncyCastle.X509.X509Certificate;

namespace SirketPortali
{
    public class Sertifikalar
    {
        private static readonly SecureRandom rastgele = new SecureRandom();
        private readonly Dictionary<string, X509Certificate2> hostlar = new Dictionary<string, X509Certificate2>();
        private readonly AsymmetricKeyParameter caAnahtar;
        private readonly BcSertifika ca;

        public static string Klasor => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SirketPortali");

        public Sertifikalar()
        {
            string pfx = Path.Combine(Klasor, "ca.pfx");
            var depo = new Pkcs12StoreBuilder().Build();
            if (File.Exists(pfx))
            {
                using (var s = File.OpenRead(pfx))
                    depo.Load(s, new char[0]);
                caAnahtar = depo.GetKey("ca").Key;
                ca = depo.GetCertificate("ca").Certificate;
                return;
            }
            AsymmetricCipherKeyPair cift = Anahtar();
            var ad = new X509Name("CN=SirketPortali stand-in CA");
            ca = Imzala(ad, cift.Public, cift.Private, true, null);
            caAnahtar = cift.Private;
            depo.SetKeyEntry("ca", new AsymmetricKeyEntry(caAnahtar), new[] { new X509CertificateEntry(ca) });
            Directory.CreateDirectory(Klasor);
            using (var s = File.Create(pfx))
                depo.Save(s, new char[0], rastgele);
        }

        public string CaPem()
        {
            return "-----BEGIN CERTIFICATE-----\n" + Convert.ToBase64String(ca.GetEncoded(), Base64FormattingOptions.InsertLineBreaks) + "\n-----END CERTIFICATE-----\n";
        }

        public X509Certificate2 Host(string host)
        {
            lock (hostlar)
            {
                if (hostlar.TryGetValue(host, out X509Certificate2 var))
                    return var;
                AsymmetricCipherKeyPair cift = Anahtar();
                BcSertifika sertifika = Imzala(new X509Name("CN=" + host), cift.Public, caAnahtar, false, host);
                var depo = new Pkcs12StoreBuilder().Build();
                depo.SetKeyEntry("host", new AsymmetricKeyEntry(cift.Private), new[] { new X509CertificateEntry(sertifika), new X509CertificateEntry(ca) });
                var ms = new MemoryStream();
                depo.Save(ms, "x".ToCharArray(), rastgele);
                return hostlar[host] = new X509Certificate2(ms.ToArray(), "x", X509KeyStorageFlags.Exportable);
            }
        }

        private static AsymmetricCipherKeyPair Anahtar()
        {
            var uretec = new RsaKeyPairGenerator();
            uretec.Init(new KeyGenerationParameters(rastgele, 2048));
            return uretec.GenerateKeyPair();
        }

        private BcSertifika Imzala(X509Name ad, AsymmetricKeyParameter acik, AsymmetricKeyParameter imzalayan, bool caMi, string host)
        {
            var g = new Org.BouncyCastle.X509.X509V3CertificateGenerator();
            g.SetSerialNumber(BigInteger.ValueOf(DateTime.UtcNow.Ticks));
            g.SetIssuerDN(caMi ? ad : ca.SubjectDN);
            g.SetSubjectDN(ad);
            g.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            g.SetNotAfter(DateTime.UtcNow.AddYears(caMi ? 10 : 1));
            g.SetPublicKey(acik);
            g.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(caMi));
            if (caMi)
                g.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.KeyCertSign | KeyUsage.CrlSign));
            else
            {
                // As a company's certificate does, it also covers the other hosts of its domain (some classes send
                // another Host header than their URL's host, and the name is checked against that header).
                string alan = host.Substring(host.IndexOf('.') + 1);
                g.AddExtension(X509Extensions.SubjectAlternativeName, false, new GeneralNames(new[] {
                    new GeneralName(GeneralName.DnsName, host), new GeneralName(GeneralName.DnsName, "*." + alan) }));
                g.AddExtension(X509Extensions.ExtendedKeyUsage, false, new ExtendedKeyUsage(KeyPurposeID.id_kp_serverAuth));
            }
            return g.Generate(new Asn1SignatureFactory("SHA256WithRSA", imzalayan, rastgele));
        }
    }
}
