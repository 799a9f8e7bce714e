using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using TransferLibrary.ServicePolice;

namespace TransferLibrary.Baslat
{
    // The start: Baslat <class> <job> [field=value ...] [-- arg ...]
    // Creates the transfer class, sets its public fields as the agency program does, calls the job, prints what it
    // returned, and waits for the pool calls that the job started.
    public static class Program
    {
        public static int Main(string[] args)
        {
            return Calistir(args, Console.Out);
        }

        public static int Calistir(string[] args, TextWriter cikti)
        {
            if (args.Length < 2)
            {
                cikti.WriteLine("Baslat <class> <job> [field=value ...] [-- arg ...]");
                return 2;
            }
            // The agency program runs on Turkish Windows; the classes parse numbers and dates that way.
            CultureInfo tr = new CultureInfo("tr-TR");
            CultureInfo.DefaultThreadCurrentCulture = tr;
            Thread.CurrentThread.CurrentCulture = tr;

            // Mono's configuration is not safe to read first from two threads: the pool calls run in parallel.
            System.Configuration.ConfigurationManager.GetSection("system.runtime.serialization/dataContractSerializer");

            Type tip = typeof(Durum).Assembly.GetType("TransferLibrary." + args[0]);
            if (tip == null)
            {
                cikti.WriteLine("no transfer class " + args[0]);
                return 2;
            }
            object sinif;
            try
            {
                sinif = Activator.CreateInstance(tip);
            }
            catch (TargetInvocationException e)
            {
                cikti.WriteLine("cannot create " + tip.Name + ": " + e.InnerException.GetType().FullName + ": " + e.InnerException.Message);
                return 1;
            }
            int ayrac = Array.IndexOf(args, "--");
            string[] alanlar = args.Skip(2).Take((ayrac < 0 ? args.Length : ayrac) - 2).ToArray();
            string[] degerler = ayrac < 0 ? new string[0] : args.Skip(ayrac + 1).ToArray();
            foreach (string alan in alanlar)
            {
                int esit = alan.IndexOf('=');
                string ad = alan.Substring(0, esit), deger = alan.Substring(esit + 1);
                FieldInfo f = tip.GetField(ad, BindingFlags.Public | BindingFlags.Instance);
                if (f == null)
                    cikti.WriteLine("(" + tip.Name + " has no field " + ad + ": skipped)");
                else
                    f.SetValue(sinif, Cevir(deger, f.FieldType));
            }

            // The jobs, in turn on the one object (GirisYap,girisDevam,Transfer: a login, its second factor, the
            // transfer); each takes its arguments from those after "--", the last one the rest: the job with as many
            // parameters as arguments, else one whose missing arguments have defaults.
            var oncekiMetinler = tip.GetFields().Where(f => f.FieldType == typeof(string) || f.FieldType == typeof(int)).ToDictionary(f => f.Name, f => Convert.ToString(f.GetValue(sinif)));
            string[] isler = args[1].Split(',');
            object sonuc = null;
            int rc = 0;
            for (int j = 0; j < isler.Length && rc == 0; j++)
            {
                bool son = j == isler.Length - 1;
                MethodInfo is_ = tip.GetMethods().Where(m => m.Name == isler[j])
                    .OrderBy(m => m.GetParameters().Length != degerler.Length)
                    .FirstOrDefault(m => son ? m.GetParameters().Length >= degerler.Length && m.GetParameters().Skip(degerler.Length).All(p => p.IsOptional) : m.GetParameters().Length <= degerler.Length);
                if (is_ == null)
                {
                    cikti.WriteLine("no job " + isler[j] + " with " + degerler.Length + " arguments in " + tip.Name);
                    return 2;
                }
                object[] parametreler = is_.GetParameters().Select((p, i) => i < degerler.Length ? Cevir(degerler[i], p.ParameterType) : p.DefaultValue).ToArray();
                degerler = degerler.Skip(parametreler.Length).ToArray();
                try
                {
                    sonuc = is_.Invoke(sinif, parametreler);
                    Yazdir(sonuc, is_.ReturnType, cikti);
                }
                catch (TargetInvocationException e)
                {
                    cikti.WriteLine("job failed: " + e.InnerException.GetType().FullName + ": " + e.InnerException.Message);
                    rc = 1;
                }
            }
            // A job that returns no list (or failed) leaves what it read in the class's public lists of policies and
            // of their documents.
            if (!(sonuc is IEnumerable) || sonuc is string)
                foreach (FieldInfo liste in tip.GetFields().Where(f => typeof(IEnumerable).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(string)))
                    if (liste.GetValue(sinif) is IEnumerable ogeler && ogeler.Cast<object>().Any(o => o is PoliceSurrogate || o is PoliceEklerSurregate))
                    {
                        cikti.WriteLine(liste.Name + ":");
                        Yazdir(ogeler, liste.FieldType, cikti);
                    }
            // ... and the text and count fields it filled (a customer's name, the records read, a session's keys ...).
            foreach (FieldInfo metin in tip.GetFields().Where(f => oncekiMetinler.ContainsKey(f.Name) && f.Name != "log" && Convert.ToString(f.GetValue(sinif)) != oncekiMetinler[f.Name]))
                cikti.WriteLine(metin.Name + ": " + metin.GetValue(sinif));
            FieldInfo log = tip.GetField("log");
            if (log != null)
                cikti.WriteLine("log: " + log.GetValue(sinif));
            if (!PoliceServiceClient.TumCagrilariBekle(TimeSpan.FromSeconds(120)))
                cikti.WriteLine("pool calls still running after 120 s");
            return rc;
        }

        private static object Cevir(string deger, Type tip)
        {
            if (tip == typeof(string))
                return deger;
            if (tip == typeof(TimeSpan))
                return TimeSpan.Parse(deger, CultureInfo.InvariantCulture);
            if (tip == typeof(EndpointAddress))
                return new EndpointAddress(deger);
            if (tip.IsEnum)
                return Enum.Parse(tip, deger);
            // A list of policies (the caller's policies, or its pool check list): PoliceNo/ZeyilNo/YenilemeNo,...
            if (tip.IsGenericType && tip.GetGenericTypeDefinition() == typeof(List<>) && tip.GetGenericArguments()[0].GetProperty("PoliceNo") != null)
            {
                var liste = (IList)Activator.CreateInstance(tip);
                foreach (string kayit in deger.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    object oge = Activator.CreateInstance(tip.GetGenericArguments()[0]);
                    string[] no = kayit.Split('/');
                    string[] adlar = { "PoliceNo", "ZeyilNo", "YenilemeNo" };
                    for (int i = 0; i < no.Length && i < adlar.Length; i++)
                        oge.GetType().GetProperty(adlar[i]).SetValue(oge, no[i]);
                    liste.Add(oge);
                }
                return liste;
            }
            // A settings object (the company's account, the mail box ...): Name=value;Name=value
            if (tip.IsClass && tip.GetConstructor(Type.EmptyTypes) != null)
            {
                object nesne = Activator.CreateInstance(tip);
                foreach (string cift in deger.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    PropertyInfo ozellik = tip.GetProperty(cift.Substring(0, cift.IndexOf('=')));
                    ozellik.SetValue(nesne, Cevir(cift.Substring(cift.IndexOf('=') + 1), ozellik.PropertyType));
                }
                return nesne;
            }
            return Convert.ChangeType(deger, tip, CultureInfo.CurrentCulture);
        }

        private static void Yazdir(object sonuc, Type tip, TextWriter cikti)
        {
            if (tip == typeof(void))
                cikti.WriteLine("(done)");
            else if (sonuc is IEnumerable liste && !(sonuc is string))
            {
                int n = 0;
                foreach (object o in liste)
                {
                    cikti.WriteLine(Satir(o));
                    n++;
                }
                cikti.WriteLine(n + " returned");
            }
            else
                cikti.WriteLine(sonuc == null ? "(null)" : sonuc.ToString());
        }

        private static string Satir(object o)
        {
            if (o is PoliceSurrogate p)
                return string.Format(CultureInfo.InvariantCulture, "{0} zeyil {1} yenileme {2} | {3} {4} | {5:yyyy-MM-dd} - {6:yyyy-MM-dd} | tanzim {7:yyyy-MM-dd} | brüt {8} {9} | {10} {11}",
                    p.PoliceNo, p.ZeyilNo, p.YenilemeNo, p.SigortaliAdi, p.SigortaliSoyadi, p.BaslangicTarihi, p.BitisTarihi, p.TanzimTarihi, p.BrutPrim, p.DovizTipi, p.SirketKodu, p.UrunKodu)
                    + (string.IsNullOrEmpty(p.tescilKod + p.tescilNo) ? "" : " | tescil " + p.tescilKod + " " + p.tescilNo)
                    + (string.IsNullOrEmpty(p.Dokuman) ? "" : " | " + p.Dokuman);
            if (o is PoliceEklerSurregate ek)
                return ek.PoliceNo + " zeyil " + ek.ZeyilNo + " | " + ek.DosyaAdi + " | " + (ek.Dosya == null ? 0 : ek.Dosya.Length) + " bytes";
            if (o == null || o is string || o.GetType().IsPrimitive)
                return o == null ? "(null)" : o.ToString();
            return string.Join(" ", o.GetType().GetProperties().Select(pr => new { pr.Name, Deger = pr.GetValue(o) })
                .Where(x => x.Deger != null && !(x.Deger is DateTime d && d == default(DateTime)) && !(x.Deger is IEnumerable && !(x.Deger is string)))
                .Select(x => x.Name + "=" + Convert.ToString(x.Deger, CultureInfo.InvariantCulture)));
        }
    }
}
