/*
 * Sends an HTTP POST built from the plate fields and tcNo, and turns the JSON reply into
 * PoliceSurrogate objects appended to the police collection of tDoga. plakaSorgu fills a body
 * template picked by urunKodu and posts it through an optional proxy, with the session cookies
 * held in kukiler. It reads the whole reply as text, strips several substrings from it and parses
 * the rest as a JObject. Four passes then walk two result groups, each holding a list marked
 * inactive and a list marked active. The method returns the cleaned reply text, so the parsed
 * records reach callers only through police, and TarihCevir reorders the date part of a
 * T-separated timestamp.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using BeltaVik;
using System.Text;
using System.Net;
using System.IO;
using TransferLibrary.ServicePolice;

namespace TransferLibrary
{
    public partial class tDoga
    {
        /// <summary>
        /// Network failures from the request or response are not caught here and reach the caller,
        /// while every parsing failure after the body is read is swallowed, so a bad reply still
        /// returns text but may add nothing to police. Records are appended to police without
        /// clearing it first, so repeated calls keep adding to the same collection.
        /// </summary>
        public string plakaSorgu()
        {
            string veri = string.Empty;
            string brg = string.Empty;
            // sha is the current local date in the culture's short date format, so the body text
            // sent in the else branch depends on the machine's regional settings.
            DateTime dt = DateTime.Now;
            string sha = dt.ToShortDateString();


            // The two branches differ in the body template, the target address stored in brg and
            // the placeholders filled. Both put plaka0 in one slot and plaka1 followed by plaka2
            // in another, and both write tcNo into two separate slots.
            if (urunKodu == dz.ctf(-1751810556))
            {
                veri = dz.ctf(-1751754567);
                brg = dz.ctf(-1751754698);
                veri = veri.Replace(dz.ctf(-1751754668), plaka0);
                veri = veri.Replace(dz.ctf(-1751754336), plaka1 + plaka2);
                veri = veri.Replace(dz.ctf(-1751754318), tcNo);
                veri = veri.Replace(dz.ctf(-1751754367), tcNo);
            }
            else
            {
                // The else branch uses its own placeholder keys for tcNo and also inserts today's
                // short date from sha.
                veri = dz.ctf(-1751754351);
                brg = dz.ctf(-1751754397);
                veri = veri.Replace(dz.ctf(-1751754668), plaka0);
                veri = veri.Replace(dz.ctf(-1751754336), plaka1 + plaka2);
                veri = veri.Replace(dz.ctf(-1751754110), tcNo);
                veri = veri.Replace(dz.ctf(-1751754010), tcNo);
                veri = veri.Replace(dz.ctf(-1751754033), sha);
            }
            // The body is encoded as UTF-8 before ContentLength is set, so the length counts
            // bytes, not characters; a non-ASCII letter in a plate or name takes two bytes and the
            // header still matches what is written.
            byte[] pdf = Encoding.UTF8.GetBytes(veri);
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(brg);
            // A proxy is set up when either flag is on, so enabling only the credential flag still
            // routes through the proxy address held in the proxy field.
            if (isProxy || Degiskenler.isProxySifreKullan)
            {
                // The second argument makes requests to local addresses bypass the proxy.
                WebProxy wp = new WebProxy(proxy, true);
                // Credentials are attached only when the credential flag is set; otherwise the
                // proxy is used without authentication.
                if (Degiskenler.isProxySifreKullan)
                {
                    wp.Credentials = new NetworkCredential(Degiskenler.proxyKullaniciAdi, Degiskenler.proxySifre);
                }
                req.Proxy = wp;
            }
            // A new container is built on each call, and every cookie in kukiler is registered
            // against the same fixed address from dz.ctf. The request can only carry session state
            // that the caller has already placed in kukiler.
            CookieContainer cc1 = new CookieContainer();
            foreach (CookieBilgisi man in kukiler)
            {
                cc1.Add(new Uri(dz.ctf(-1751782066)), new Cookie(man.Name, man.Value));
            }
            // This header choice uses its own comparison value, separate from the one that picked
            // the body template above, so the two choices can differ.
            if (urunKodu == dz.ctf(-1751810534)) req.Headers.Add(dz.ctf(-1751754023));
            else req.Headers.Add(dz.ctf(-1751754227));
            // The headers set here must all be in place before GetRequestStream, because opening
            // the stream starts the request and later header changes throw.
            req.Method = dz.ctf(-1751901272);
            // ContentLength must equal the bytes written below; writing fewer or more makes the
            // request fail with an exception.
            req.ContentLength = pdf.Length;
            req.CookieContainer = cc1;
            // The Referer is a fixed prefix followed by urunLinki, so it changes with the product
            // link held on the instance.
            req.Referer = dz.ctf(-1751767260) + urunLinki;
            req.Accept = dz.ctf(-1751889600);
            req.UserAgent = dz.ctf(-1751658456);
            req.Host = dz.ctf(-1751767558);
            req.Headers.Add(dz.ctf(-1751658412));
            req.ContentType = dz.ctf(-1751767519);
            // The request stream is closed before GetResponse is called, which completes the
            // upload; the response cannot be read while the body is still open.
            Stream stream = req.GetRequestStream();
            stream.Write(pdf, 0, pdf.Length);
            stream.Close();
            string end;
            // The using blocks release the connection and reader even if reading throws, and the
            // whole body is buffered into end before any parsing begins.
            using (WebResponse kt = req.GetResponse())
            using (StreamReader sr = new StreamReader(kt.GetResponseStream()))
            {
                end = sr.ReadToEnd();
            }
            // Everything from here on is inside one catch-all, so end is returned whatever
            // happens, possibly with only some of the removals applied.
            try
            {
                // The five removals run in order on the raw text before parsing; JObject.Parse
                // needs the cleaned result to be a single JSON object.
                end = end.Replace(dz.ctf(-1751754113), string.Empty);
                end = end.Replace(dz.ctf(-1751754123), string.Empty);
                end = end.Replace(dz.ctf(-1751753799), string.Empty);
                end = end.Replace(dz.ctf(-1751753732), string.Empty);
                end = end.Replace(dz.ctf(-1751815792), string.Empty);
                // All four passes below read from this one parsed object, under the same top-level
                // key.
                JObject joa = JObject.Parse(end);
                // Each pass has its own try, so a missing group or list skips only that pass and
                // the others still run.
                try
                {
                    // First pass: the first result group, list of records added with isAktif
                    // false.
                    foreach (JToken jtk in joa[dz.ctf(-1751790645)][dz.ctf(-1751753498)][dz.ctf(-1751753682)])
                    {
                        // Each record has its own try, and police.Add comes last, so a record that
                        // throws partway is dropped whole and never added half-filled.
                        try
                        {
                            PoliceSurrogate ka = new PoliceSurrogate();
                            // isAktif is set once per pass from the list being read, not from any
                            // value inside the record.
                            ka.isAktif = false;
                            JToken dd = jtk[dz.ctf(-1751768547)];
                            if (dd != null)
                            {
                                // The casts give null for missing keys, and string concatenation
                                // treats null as empty, so a missing part leaves only the
                                // separator and the other part.
                                ka.SigortaliUnvan = (string)dd[dz.ctf(-1751768103)] + dz.ctf(-1751816141) + (string)dd[dz.ctf(-1751768219)];
                                // The address and both codes are read only when the nested node
                                // exists; otherwise they keep their defaults.
                                JToken xx = dd[dz.ctf(-1751753672)];
                                if (xx != null)
                                {
                                    ka.SigortaliAdres = (string)xx[dz.ctf(-1751753716)];
                                    ka.SigortaliIlKodu = (string)xx[dz.ctf(-1751793310)];
                                    ka.SigortaliIlceKodu = (string)xx[dz.ctf(-1751793289)];
                                }
                            }
                            JToken ic = jtk[dz.ctf(-1751753700)];
                            if (ic != null)
                            {
                                JToken pno = ic[dz.ctf(-1751753627)];
                                if (pno != null)
                                {
                                    // The first value loses its first character before the second
                                    // is appended: "034" and "ABC123" give "34ABC123". A missing
                                    // first key makes ToString throw on null and the record is
                                    // dropped.
                                    ka.Plaka = pno[dz.ctf(-1751793310)].ToString().Substring(1) + pno[dz.ctf(-1751855696)];
                                }
                                JToken pol = ic[dz.ctf(-1751753607)];
                                if (pol != null)
                                {
                                    // ToString is called on each lookup, so a missing key throws
                                    // and drops the record. The fields read through a string cast
                                    // further down become null instead.
                                    ka.AracMarkasi = pol[dz.ctf(-1751753651)].ToString();
                                    ka.MarkaKodu = pol[dz.ctf(-1751791748)].ToString();
                                }
                                JToken fg = ic[dz.ctf(-1751753636)];
                                if (fg != null)
                                {
                                    ka.AracMarkaTipi = fg[dz.ctf(-1751753651)].ToString();
                                    ka.TipKodu = fg[dz.ctf(-1751791748)].ToString();
                                }
                                // These five vehicle fields are read with ToString too, so every
                                // key must be present once the node holding them exists.
                                ka.AracKullanimTarzi = ic[dz.ctf(-1751753646)].ToString();
                                ka.AracModelYili = ic[dz.ctf(-1751768136)].ToString();
                                ka.AracYolcuSayisi = ic[dz.ctf(-1751768113)].ToString();
                                ka.AracMotorNo = ic[dz.ctf(-1751768184)].ToString();
                                ka.AracSasiNo = ic[dz.ctf(-1751768070)].ToString();
                                // Dates arrive as millisecond counts from 1970-01-01, and three
                                // hours are added as a fixed offset; the DateTime has unspecified
                                // kind.
                                DateTime dtk = new DateTime(1970, 1, 1);
                                string res = (string)ic[dz.ctf(-1751753286)];
                                // The two removals strip the wrapping text around the number so
                                // that Convert.ToInt64 sees only digits. A missing key makes
                                // Replace throw on null, and leftover text throws FormatException;
                                // both drop the record.
                                res = res.Replace(dz.ctf(-1751753335), string.Empty).Replace(dz.ctf(-1751805671), string.Empty);
                                // Worked example: "1600000000000" ms is 2020-09-13 12:26:40, plus
                                // three hours gives 15:26:40. Only the short date string is kept,
                                // formatted by the current culture.
                                ka.TrafikTescilTarihi = dtk.AddHours(3).AddMilliseconds(Convert.ToInt64(res)).ToShortDateString();
                                // The vehicle code joins the make code and the type code; if
                                // either node was missing its part is null and adds nothing.
                                ka.AracKodu = ka.MarkaKodu + ka.TipKodu;
                            }
                            JToken piy = jtk[dz.ctf(-1751753318)];
                            if (piy != null)
                            {
                                // These use string casts, so a missing key sets null instead of
                                // throwing.
                                ka.AcenteNo = (string)piy[dz.ctf(-1751753241)];
                                ka.SirketKodu = (string)piy[dz.ctf(-1751768808)];
                                // The company code must be read first, since the name lookup is
                                // fed from it.
                                ka.SirketAdi = Sirketler.sirketAl(ka.SirketKodu);
                                ka.PoliceNo = (string)piy[dz.ctf(-1751768727)];
                                ka.YenilemeNo = (string)piy[dz.ctf(-1751768712)];
                            }
                            // These three keys are read straight from the record, not from a
                            // nested node.
                            ka.ZeyilNo = (string)jtk[dz.ctf(-1751768345)];
                            ka.ZeyilKodu = (string)jtk[dz.ctf(-1751753225)];
                            ka.UrunKodu = (string)jtk[dz.ctf(-1751753277)];
                            // The issue, start and end dates go through the same steps as the
                            // registration date, but are stored as DateTime values, not as
                            // strings.
                            JToken ek = jtk[dz.ctf(-1751753262)];
                            if (ek != null)
                            {
                                DateTime dto = new DateTime(1970, 1, 1);
                                string sat = (string)ek[dz.ctf(-1751768424)];
                                sat = sat.Replace(dz.ctf(-1751753335), string.Empty).Replace(dz.ctf(-1751805671), string.Empty);
                                // Example: a count of 0 gives 1970-01-01 03:00.
                                ka.TanzimTarihi = dto.AddHours(3).AddMilliseconds(Convert.ToInt64(sat));
                                string set = (string)ek[dz.ctf(-1751753409)];
                                set = set.Replace(dz.ctf(-1751753335), string.Empty).Replace(dz.ctf(-1751805671), string.Empty);
                                ka.BaslangicTarihi = dto.AddHours(3).AddMilliseconds(Convert.ToInt64(set));
                                string sgb = (string)ek[dz.ctf(-1751753463)];
                                sgb = sgb.Replace(dz.ctf(-1751753335), string.Empty).Replace(dz.ctf(-1751805671), string.Empty);
                                ka.BitisTarihi = dto.AddHours(3).AddMilliseconds(Convert.ToInt64(sgb));
                            }
                            // Reached only when every lookup above succeeded or was skipped by a
                            // null check.
                            police.Add(ka);
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }
                // Second pass: the second result group, the same record layout, still marked
                // inactive.
                try
                {
                    // The list key matches the first pass; only the group key differs, so both
                    // groups must share the record layout.
                    foreach (JToken jtk in joa[dz.ctf(-1751790645)][dz.ctf(-1751753449)][dz.ctf(-1751753682)])
                    {
                        try
                        {
                            PoliceSurrogate ka = new PoliceSurrogate();
                            ka.isAktif = false;
                            JToken dd = jtk[dz.ctf(-1751768547)];
                            if (dd != null)
                            {
                                ka.SigortaliUnvan = (string)dd[dz.ctf(-1751768103)] + dz.ctf(-1751816141) + (string)dd[dz.ctf(-1751768219)];
                                JToken xx = dd[dz.ctf(-1751753672)];
                                if (xx != null)
                                {
                                    ka.SigortaliAdres = (string)xx[dz.ctf(-1751753716)];
                                    ka.SigortaliIlKodu = (string)xx[dz.ctf(-1751793310)];
                                    ka.SigortaliIlceKodu = (string)xx[dz.ctf(-1751793289)];
                                }
                            }
                            JToken ic = jtk[dz.ctf(-1751753700)];
                            if (ic != null)
                            {
                                JToken pno = ic[dz.ctf(-1751753627)];
                                if (pno != null)
                                {
                                    ka.Plaka = pno[dz.ctf(-1751793310)].ToString().Substring(1) + pno[dz.ctf(-1751855696)];
                                }
                                JToken pol = ic[dz.ctf(-1751753607)];
                                if (pol != null)
                                {
                                    ka.AracMarkasi = pol[dz.ctf(-1751753651)].ToString();
                                    ka.MarkaKodu = pol[dz.ctf(-1751791748)].ToString();
                                }
                                JToken asg = ic[dz.ctf(-1751753636)];
                                if (asg != null)
                                {
                                    ka.AracMarkaTipi = asg[dz.ctf(-1751753651)].ToString();
                                    ka.TipKodu = asg[dz.ctf(-1751791748)].ToString();
                                }
                                ka.AracKullanimTarzi = ic[dz.ctf(-1751753646)].ToString();
                                ka.AracModelYili = ic[dz.ctf(-1751768136)].ToString();
                                ka.AracYolcuSayisi = ic[dz.ctf(-1751768113)].ToString();
                                ka.AracMotorNo = ic[dz.ctf(-1751768184)].ToString();
                                ka.AracSasiNo = ic[dz.ctf(-1751768070)].ToString();
                                DateTime dtk = new DateTime(1970, 1, 1);
                                string kgf = (string)ic[dz.ctf(-1751753286)];
                                kgf = kgf.Replace(dz.ctf(-1751753335), string.Empty).Replace(dz.ctf(-1751805671), string.Empty);
                                ka.TrafikTescilTarihi = dtk.AddHours(3).AddMilliseconds(Convert.ToInt64(kgf)).ToShortDateString();
                                ka.AracKodu = ka.MarkaKodu + ka.TipKodu;
                            }
                            JToken piy = jtk[dz.ctf(-1751753318)];
                            if (piy != null)
                            {
                                ka.AcenteNo = (string)piy[dz.ctf(-1751753241)];
                                ka.SirketKodu = (string)piy[dz.ctf(-1751768808)];
                                ka.SirketAdi = Sirketler.sirketAl(ka.SirketKodu);
                                ka.PoliceNo = (string)piy[dz.ctf(-1751768727)];
                                ka.YenilemeNo = (string)piy[dz.ctf(-1751768712)];
                            }
                            ka.ZeyilNo = (string)jtk[dz.ctf(-1751768345)];
                            ka.ZeyilKodu = (string)jtk[dz.ctf(-1751753225)];
                            ka.UrunKodu = (string)jtk[dz.ctf(-1751753277)];
                            JToken ek = jtk[dz.ctf(-1751753262)];
                            if (ek != null)
                            {
                                DateTime dto = new DateTime(1970, 1, 1);
                                string sgf = (string)ek[dz.ctf(-1751768424)];
                                sgf = sgf.Replace(dz.ctf(-1751753335), string.Empty).Replace(dz.ctf(-1751805671), string.Empty);
                                ka.TanzimTarihi = dto.AddHours(3).AddMilliseconds(Convert.ToInt64(sgf));

                                string sgg = (string)ek[dz.ctf(-1751753409)];
                                sgg = sgg.Replace(dz.ctf(-1751753335), string.Empty).Replace(dz.ctf(-1751805671), string.Empty);
                                ka.BaslangicTarihi = dto.AddHours(3).AddMilliseconds(Convert.ToInt64(sgg));

                                string sgh = (string)ek[dz.ctf(-1751753463)];
                                sgh = sgh.Replace(dz.ctf(-1751753335), string.Empty).Replace(dz.ctf(-1751805671), string.Empty);
                                ka.BitisTarihi = dto.AddHours(3).AddMilliseconds(Convert.ToInt64(sgh));

                            }
                            // Inactive records from the second group follow those of the first in
                            // police.
                            police.Add(ka);
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }
                // Third pass: the first group again, reading the other list, whose records are
                // marked active.
                try
                {
                    // Active records are appended after all inactive ones, so police holds
                    // inactive entries from both groups first.
                    foreach (JToken jtk in joa[dz.ctf(-1751790645)][dz.ctf(-1751753498)][dz.ctf(-1751753377)])
                    {
                        try
                        {
                            PoliceSurrogate ka = new PoliceSurrogate();
                            // Only this flag differs from the inactive passes; the field mapping
                            // is identical.
                            ka.isAktif = true;
                            JToken dd = jtk[dz.ctf(-1751768547)];
                            if (dd != null)
                            {
                                ka.SigortaliUnvan = (string)dd[dz.ctf(-1751768103)] + dz.ctf(-1751816141) + (string)dd[dz.ctf(-1751768219)];
                                JToken xx = dd[dz.ctf(-1751753672)];
                                if (xx != null)
                                {
                                    ka.SigortaliAdres = (string)xx[dz.ctf(-1751753716)];
                                    ka.SigortaliIlKodu = (string)xx[dz.ctf(-1751793310)];
                                    ka.SigortaliIlceKodu = (string)xx[dz.ctf(-1751793289)];
                                }
                            }
                            JToken ic = jtk[dz.ctf(-1751753700)];
                            if (ic != null)
                            {
                                JToken pno = ic[dz.ctf(-1751753627)];
                                if (pno != null)
                                {
                                    ka.Plaka = pno[dz.ctf(-1751793310)].ToString().Substring(1) + pno[dz.ctf(-1751855696)];
                                }
                                JToken pol = ic[dz.ctf(-1751753607)];
                                if (pol != null)
                                {
                                    ka.AracMarkasi = pol[dz.ctf(-1751753651)].ToString();
                                    ka.MarkaKodu = pol[dz.ctf(-1751791748)].ToString();
                                }
                                JToken pm = ic[dz.ctf(-1751753636)];
                                if (pm != null)
                                {
                                    ka.AracMarkaTipi = pm[dz.ctf(-1751753651)].ToString();
                                    ka.TipKodu = pm[dz.ctf(-1751791748)].ToString();
                                }
                                ka.AracKullanimTarzi = ic[dz.ctf(-1751753646)].ToString();
                                ka.AracModelYili = ic[dz.ctf(-1751768136)].ToString();
                                ka.AracYolcuSayisi = ic[dz.ctf(-1751768113)].ToString();
                                ka.AracMotorNo = ic[dz.ctf(-1751768184)].ToString();
                                ka.AracSasiNo = ic[dz.ctf(-1751768070)].ToString();
                                DateTime dtk = new DateTime(1970, 1, 1);
                                string tgc = (string)ic[dz.ctf(-1751753286)];
                                tgc = tgc.Replace(dz.ctf(-1751753335), string.Empty).Replace(dz.ctf(-1751805671), string.Empty);
                                ka.TrafikTescilTarihi = dtk.AddHours(3).AddMilliseconds(Convert.ToInt64(tgc)).ToShortDateString();
                                ka.AracKodu = ka.MarkaKodu + ka.TipKodu;
                            }
                            JToken piy = jtk[dz.ctf(-1751753318)];
                            if (piy != null)
                            {
                                ka.AcenteNo = (string)piy[dz.ctf(-1751753241)];
                                ka.SirketKodu = (string)piy[dz.ctf(-1751768808)];
                                ka.SirketAdi = Sirketler.sirketAl(ka.SirketKodu);
                                ka.PoliceNo = (string)piy[dz.ctf(-1751768727)];
                                ka.YenilemeNo = (string)piy[dz.ctf(-1751768712)];
                            }
                            ka.ZeyilNo = (string)jtk[dz.ctf(-1751768345)];
                            ka.ZeyilKodu = (string)jtk[dz.ctf(-1751753225)];
                            ka.UrunKodu = (string)jtk[dz.ctf(-1751753277)];
                            JToken ek = jtk[dz.ctf(-1751753262)];
                            if (ek != null)
                            {
                                DateTime dto = new DateTime(1970, 1, 1);
                                string asc = (string)ek[dz.ctf(-1751768424)];
                                asc = asc.Replace(dz.ctf(-1751753335), string.Empty).Replace(dz.ctf(-1751805671), string.Empty);
                                ka.TanzimTarihi = dto.AddHours(3).AddMilliseconds(Convert.ToInt64(asc));

                                string sgb = (string)ek[dz.ctf(-1751753409)];
                                sgb = sgb.Replace(dz.ctf(-1751753335), string.Empty).Replace(dz.ctf(-1751805671), string.Empty);
                                ka.BaslangicTarihi = dto.AddHours(3).AddMilliseconds(Convert.ToInt64(sgb));

                                string sga = (string)ek[dz.ctf(-1751753463)];
                                sga = sga.Replace(dz.ctf(-1751753335), string.Empty).Replace(dz.ctf(-1751805671), string.Empty);
                                ka.BitisTarihi = dto.AddHours(3).AddMilliseconds(Convert.ToInt64(sga));

                            }
                            // Active records of the first group are added before those of the
                            // second.
                            police.Add(ka);
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }
                // Fourth pass: the second group's active list, with the same layout as the three
                // passes above.
                try
                {
                    foreach (JToken jtk in joa[dz.ctf(-1751790645)][dz.ctf(-1751753449)][dz.ctf(-1751753377)])
                    {
                        try
                        {
                            PoliceSurrogate ka = new PoliceSurrogate();
                            // Records from this list are marked active.
                            ka.isAktif = true;
                            JToken dd = jtk[dz.ctf(-1751768547)];
                            if (dd != null)
                            {
                                ka.SigortaliUnvan = (string)dd[dz.ctf(-1751768103)] + dz.ctf(-1751816141) + (string)dd[dz.ctf(-1751768219)];
                                JToken xx = dd[dz.ctf(-1751753672)];
                                if (xx != null)
                                {
                                    ka.SigortaliAdres = (string)xx[dz.ctf(-1751753716)];
                                    ka.SigortaliIlKodu = (string)xx[dz.ctf(-1751793310)];
                                    ka.SigortaliIlceKodu = (string)xx[dz.ctf(-1751793289)];
                                }

                            }
                            JToken ic = jtk[dz.ctf(-1751753700)];
                            if (ic != null)
                            {
                                JToken pno = ic[dz.ctf(-1751753627)];
                                if (pno != null)
                                {
                                    ka.Plaka = pno[dz.ctf(-1751793310)].ToString().Substring(1) + pno[dz.ctf(-1751855696)];
                                }
                                JToken pol = ic[dz.ctf(-1751753607)];
                                if (pol != null)
                                {
                                    ka.AracMarkasi = pol[dz.ctf(-1751753651)].ToString();
                                    ka.MarkaKodu = pol[dz.ctf(-1751791748)].ToString();
                                }
                                JToken dw = ic[dz.ctf(-1751753636)];
                                if (dw != null)
                                {
                                    ka.AracMarkaTipi = dw[dz.ctf(-1751753651)].ToString();
                                    ka.TipKodu = dw[dz.ctf(-1751791748)].ToString();
                                }
                                ka.AracKullanimTarzi = ic[dz.ctf(-1751753646)].ToString();
                                ka.AracModelYili = ic[dz.ctf(-1751768136)].ToString();
                                ka.AracYolcuSayisi = ic[dz.ctf(-1751768113)].ToString();
                                ka.AracMotorNo = ic[dz.ctf(-1751768184)].ToString();
                                ka.AracSasiNo = ic[dz.ctf(-1751768070)].ToString();
                                // The vehicle code is set before the registration date here, but a
                                // failure in the date still drops the whole record, so police ends
                                // up the same.
                                ka.AracKodu = ka.MarkaKodu + ka.TipKodu;
                                DateTime dtk = new DateTime(1970, 1, 1);
                                string bhp = (string)ic[dz.ctf(-1751753286)];
                                bhp = bhp.Replace(dz.ctf(-1751753335), string.Empty).Replace(dz.ctf(-1751805671), string.Empty);
                                // Same epoch-plus-three-hours rule as in the other passes, stored
                                // as a culture-formatted short date.
                                ka.TrafikTescilTarihi = dtk.AddHours(3).AddMilliseconds(Convert.ToInt64(bhp)).ToShortDateString();
                            }
                            JToken piy = jtk[dz.ctf(-1751753318)];
                            if (piy != null)
                            {
                                ka.AcenteNo = (string)piy[dz.ctf(-1751753241)];
                                ka.SirketKodu = (string)piy[dz.ctf(-1751768808)];
                                ka.SirketAdi = Sirketler.sirketAl(ka.SirketKodu);
                                ka.PoliceNo = (string)piy[dz.ctf(-1751768727)];
                                ka.YenilemeNo = (string)piy[dz.ctf(-1751768712)];
                            }
                            ka.ZeyilNo = (string)jtk[dz.ctf(-1751768345)];
                            ka.ZeyilKodu = (string)jtk[dz.ctf(-1751753225)];
                            ka.UrunKodu = (string)jtk[dz.ctf(-1751753277)];
                            JToken ek = jtk[dz.ctf(-1751753262)];
                            if (ek != null)
                            {
                                DateTime dto = new DateTime(1970, 1, 1);
                                string bgp = (string)ek[dz.ctf(-1751768424)];
                                bgp = bgp.Replace(dz.ctf(-1751753335), string.Empty).Replace(dz.ctf(-1751805671), string.Empty);
                                ka.TanzimTarihi = dto.AddHours(3).AddMilliseconds(Convert.ToInt64(bgp));

                                string bhg = (string)ek[dz.ctf(-1751753409)];
                                bhg = bhg.Replace(dz.ctf(-1751753335), string.Empty).Replace(dz.ctf(-1751805671), string.Empty);
                                ka.BaslangicTarihi = dto.AddHours(3).AddMilliseconds(Convert.ToInt64(bhg));

                                string fhg = (string)ek[dz.ctf(-1751753463)];
                                fhg = fhg.Replace(dz.ctf(-1751753335), string.Empty).Replace(dz.ctf(-1751805671), string.Empty);
                                ka.BitisTarihi = dto.AddHours(3).AddMilliseconds(Convert.ToInt64(fhg));

                            }
                            // Last append; after this pass police holds records in the order group
                            // one inactive, group two inactive, group one active, group two
                            // active.
                            police.Add(ka);
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }
            }
            catch
            {
            }
            // The cleaned reply text is returned even when parsing failed, so a non-empty return
            // does not mean records were added.
            return end;
        }
        /// <summary>
        /// Keeps the part before the first 'T', splits it on '-', and joins the pieces in reverse
        /// order with a separator from dz.ctf. For example, "2021-03-15T00:00:00" gives 15, 03 and
        /// 2021 in that order. A date part with fewer than three pieces throws
        /// IndexOutOfRangeException, and null input throws on Split.
        /// </summary>
        string TarihCevir(string ghn)
        {

            string[] aa = ghn.Split('T')[0].Split('-');
            return aa[2] + dz.ctf(-1751815718) + aa[1] + dz.ctf(-1751815718) + aa[0];
        }
    }
}
