using System;
using System.IO;
using System.Linq;
using Xunit;

namespace TransferLibrary.Tests
{
    public class tAnadoluTests
    {
        private const string Kutu = "/tmp/tl-pop3/mail/acente@example.com";

        [Fact]
        public void EPostaTransfer_reads_the_box_and_stops_at_the_lost_sender_addresses()
        {
            Havuz.Sunucu("Pop3/baslat.sh");
            foreach (string eski in Directory.GetFiles(Kutu + "/new").Concat(Directory.GetFiles(Kutu + "/cur")))
                File.Delete(eski);
            File.WriteAllText(Kutu + "/new/1.eml", "From: Anadolu <transfer@anadolu.example>\r\nTo: acente@example.com\r\nSubject: Policeler\r\n"
                + "MIME-Version: 1.0\r\nContent-Type: multipart/mixed; boundary=S\r\n\r\n--S\r\nContent-Type: text/plain\r\n\r\nEkte.\r\n--S\r\n"
                + "Content-Type: application/xml\r\nContent-Disposition: attachment; filename=p.xml\r\nContent-Transfer-Encoding: base64\r\n\r\nPHJvb3Q+PC9yb290Pg==\r\n--S--\r\n");
            using (var havuz = new Havuz())
            {
                string cikti = havuz.Baslat("tAnadolu", "EPostaTransfer", "--", "EPostaHost=127.0.0.1:1110;EPosta=acente@example.com;EPostaSifre=pop123;isSSL=false");
                string yanlis = havuz.Baslat("tAnadolu", "EPostaTransfer", "--", "EPostaHost=127.0.0.1:1110;EPosta=acente@example.com;EPostaSifre=yanlis;isSSL=false");

                Assert.Contains("job failed: System.Collections.Generic.KeyNotFoundException: dz.ctf(-1751694029)", cikti);
                Assert.Single(Directory.GetFiles(Kutu + "/new").Concat(Directory.GetFiles(Kutu + "/cur")));
                Assert.Contains("0 returned\nlog: Havuza gönderiliyor.", yanlis);
                Assert.Contains(havuz.Servis.Loglar, l => l.TabloAdi == "Acente Transfer RPA" && l.LogAciklama == "Hata oluştu." && l.LogTanim == "HATA");
            }
        }

        [Fact]
        public void Web_services_stop_at_the_lost_character_table_and_the_collection_reply_is_counted()
        {
            using (var havuz = new Havuz())
            {
                string[] hesap = { "kullaniciAdi=AN", "kullaniciServisAdi=anwsuser", "kullaniciServisSifre=anws123", "acenteKodu=AN10", "t1=01.12.2026", "t2=10.12.2026", "proxy=0:0" };
                string ws = havuz.Baslat(new[] { "tAnadolu", "dalvovoWSTransfer" }.Concat(hesap).ToArray());
                string tahsilat = havuz.Baslat(new[] { "tAnadolu", "dalvovoTahsilatTransfer" }.Concat(hesap).ToArray());
                string xml = havuz.Baslat("tAnadolu", "dalvovoTransferXmlOku", "--",
                    "<r><wsTahsilatTransfer_MT400TksResponse><listeCount>01</listeCount><Basarili>true</Basarili><Basarisiz>0</Basarisiz></wsTahsilatTransfer_MT400TksResponse>"
                    + "<wsTahsilatTransfer_MT400TksResponse><listeCount>00</listeCount><Basarili>false</Basarili><Basarisiz>1</Basarisiz></wsTahsilatTransfer_MT400TksResponse></r>");

                Assert.Contains("job failed: System.Collections.Generic.KeyNotFoundException: dz.ctf(-1751882323)", ws);
                Assert.Contains("<listeCount>02</listeCount>", tahsilat);
                Assert.Contains("IsOkunan: 1", tahsilat);
                Assert.Contains("log: Bağlantı kurulamadı.", tahsilat);
                Assert.Contains("IsOkunan: 2", xml);
                Assert.Contains("POST https://apps1.servis.example/sigortawebservisi/Mt400WebServisi.svc/wsAxal_MT400Tanzimat -> 200", Portal.Istekler);
                Assert.Contains("POST https://apps1.servis.example/Getir.svc/wsTahsilatTransfer_MT400Getir -> 200", Portal.Istekler);
            }
        }
    }
}
