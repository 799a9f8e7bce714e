/*
 * Reads insurance records from a mailbox into the shared pool and reports progress while doing so.
 * EPostaTransfer connects over POP3 with the given settings. For each message from either of two
 * fixed senders, it decodes every attachment to text, hands it to dalvovoTransferXmlOku and then
 * deletes the message. After the session closes, the havuz list decides whether HavuzaEkle runs,
 * and that list is returned. Progress goes through the shared log, barDurum and LogEkle. Cevirici
 * is a separate helper that rewrites text through a fixed chain of replacements.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ActiveUp.Net.Mail;
using Newtonsoft.Json;
using Renci.SshNet;
using Renci.SshNet.Sftp;
using BeltaVik;
using TransferLibrary.ServicePolice;
using tbar;
using HtmlAgilityPack;
using System.ServiceModel;
using System.Xml.XPath;
using System.Net.Sockets;
using System.Web;
using Message = ActiveUp.Net.Mail.Message;
using System.Net.Mail;
using MailPriority = System.Net.Mail.MailPriority;
using System.Security.Cryptography.X509Certificates;

#endregion
namespace TransferLibrary
{
    /// <summary>
    ///     Anadolu Transfer
    /// </summary>
    public partial class tAnadolu
    {
        /// <summary>
        /// Read after the mail session: when havuz is empty but this is above zero, its value is
        /// written to the log instead of calling HavuzaEkle.
        /// </summary>
        public int IsOkunan;
        public int IsTransfer;
        public bool dur = false;
        public bool SanalPos = false, isProxy = false, islogin = false, isFolder = false, isDisAcente = false;
        public int SirketSifre = 0;
        public int Limit;
        public TimeSpan Fark;
        public DateTime t1, t2;
        public bool isReferans = false;
        public int IsKaydedilen;

        /// <summary>
        /// Durum is bumped once per stage: at start, on a POP3 error and at the end, so a clean run
        /// adds 2 and a failed run adds 3.
        /// </summary>
        public BarDurum barDurum = new BarDurum();
        public List<HavuzKontrol> kontrol = new List<HavuzKontrol>();
        /// <summary>
        /// Returned by EPostaTransfer; its Count after the mail session chooses between HavuzaEkle
        /// and the count message.
        /// </summary>
        public List<PoliceSurrogate> havuz = new List<PoliceSurrogate>();
        public List<TahsilatHavuzuSurregate> tahsilat = new List<TahsilatHavuzuSurregate>();
        /// <summary>
        /// Holds only the latest stage text from Durum.Log; each stage overwrites it.
        /// </summary>
        public string log = string.Empty, Klasor = string.Empty;

        public EndpointAddress epPolice = null;
        public int PerID;

        public string kullaniciServisAdi = string.Empty, kullaniciServisSifre = string.Empty;

        public string kullaniciAdi = string.Empty, sifre = string.Empty;
        public string referansNo = string.Empty, acenteKodu = string.Empty;
        public string baslamaTarihi = string.Empty;
        public string bitisTarihi = string.Empty;
        public string proxy = string.Empty;
        private string hpv = string.Empty;
        public string swepCode = string.Empty;
        public string guid = string.Empty;
        private string hpw = string.Empty;
        private string hpx = string.Empty;
        public string Folder = string.Empty;
        public string Dosya = string.Empty;
        public string perKullanici = string.Empty;
        public string perSifre = string.Empty;
        public string SirketAdi = string.Empty;
        private string hpy = string.Empty;
        private string hpz = string.Empty;
        private string hqa = string.Empty;
        private string hqb = string.Empty;
        private string hqc = string.Empty;
        private string hqd = string.Empty;
        private string hqe = string.Empty;
        private string hqf = string.Empty;
        private string hqg = string.Empty;
        private string hqh = string.Empty;
        private string hqi = string.Empty;
        public string EPosta = string.Empty;
        public List<CookieBilgisi> kukiler = new List<CookieBilgisi>();

        public int IsKayitli;
        public int IsHatali;

        public bool isKosullu = false;

        public string resimYolu = string.Empty;

        private string hqj = string.Empty;

        private string hqk;

        public bool TahsilatEsitle;
        public bool isWebServis;

        public tAnadolu()
        {
        }

        /// <summary>
        /// Runs thirteen Replace calls in a fixed order, each on the output of the one before, so
        /// text produced by one pair can be matched again by a later pair; reordering them can
        /// change the result, and a null input throws at the first Replace.
        /// </summary>
        public string Cevirici(string metin)
        {
            metin = metin.Replace(dz.ctf(-1751882323), dz.ctf(-1751882306));
            metin = metin.Replace(dz.ctf(-1751694252), dz.ctf(-1751693911));
            metin = metin.Replace(dz.ctf(-1751693890), dz.ctf(-1751693901));
            metin = metin.Replace(dz.ctf(-1751882367), dz.ctf(-1751882350));
            metin = metin.Replace(dz.ctf(-1751693944), dz.ctf(-1751689398));
            metin = metin.Replace(dz.ctf(-1751693923), dz.ctf(-1751882288));
            metin = metin.Replace(dz.ctf(-1751882313), dz.ctf(-1751882360));
            metin = metin.Replace(dz.ctf(-1751693842), dz.ctf(-1751693853));
            metin = metin.Replace(dz.ctf(-1751693832), dz.ctf(-1751882246));
            metin = metin.Replace(dz.ctf(-1751693875), dz.ctf(-1751693858));
            metin = metin.Replace(dz.ctf(-1751693866), dz.ctf(-1751880264));
            metin = metin.Replace(dz.ctf(-1751694037), dz.ctf(-1751880484));
            metin = metin.Replace(dz.ctf(-1751694018), dz.ctf(-1751882297));
            return metin;
        }

        private string hql = string.Empty;
        private string hqm = string.Empty;


        #region E-Posta Transfer **********************************************

        /// <summary>
        /// E-Posta Transfer
        /// </summary>
        /// <param name="ayar">E-posta bağlantı ayarları</param>
        /// <returns>Havuz</returns>
        public List<PoliceSurrogate> EPostaTransfer(TransferAyarSurregate ayar)
        {
            // Stage 0 is logged before any connection attempt.
            log = Durum.Log(0);
            barDurum.Durum++;

            LogEkle(dz.ctf(-1751888187), string.Empty);
            //Pop3 protocol used retrieving email from mail server

            //Initializing Pop3 client
            Pop3Client pop3 = new Pop3Client();

            try
            {
                // Both branches take host, account and password; the flag only selects an SSL or a
                // plain connection.
                if (ayar.isSSL)
                {
                    // Connect to the pop3 server using SSL
                    pop3.ConnectSsl(ayar.EPostaHost, ayar.EPosta, ayar.EPostaSifre);
                }
                else
                {
                    pop3.Connect(ayar.EPostaHost, ayar.EPosta, ayar.EPostaSifre);
                }


                //using the MessageCollection of Active Up Mail Component to hold the retrieved messages
                MessageCollection msgCollection = new MessageCollection();

                //Check Inbox messages
                for (int i = 1; i <= pop3.MessageCount; i++)
                {
                    // POP3 numbers messages from 1, so the loop runs 1 to MessageCount inclusive
                    // and does nothing for an empty mailbox.
                    Message msg = pop3.RetrieveMessageObject(i);
                    msgCollection.Add(msg);

                    //only messages from the expected senders are transferred, then deleted
                    if ((msg.From.Email == dz.ctf(-1751694029)) || (msg.From.Email == dz.ctf(-1751693978)))
                    {
                        for (int j = 0; j < msg.Attachments.Count; j++)
                        {
                            // Each attachment is turned into text with the platform default
                            // encoding and read on its own, in attachment order.
                            byte[] data = msg.Attachments[j].BinaryContent;
                            var xml = System.Text.Encoding.Default.GetString(data);

                            dalvovoTransferXmlOku(xml);
                        }
                        // Deletion comes only after every attachment was read, so an exception
                        // from the XML reader leaves the message in place; in POP3 a deleted
                        // message keeps its number for the session, so later indexes still match.
                        pop3.DeleteMessage(i);
                    }
                }
            }
            catch (ActiveUp.Net.Mail.Pop3Exception)
            {
                // Only POP3 errors are caught here: the remaining messages are skipped, stage 5 is
                // logged, and the method goes on with whatever havuz already holds.
                log = Durum.Log(5);
                barDurum.Durum++;
                LogEkle(log, dz.ctf(-1751787449));
            }
            finally
            {
                // Runs on every exit path, including a failed connect, and disconnects only when a
                // connection is actually open.
                if (pop3.IsConnected)
                {
                    pop3.Disconnect();
                }
            }

            log = Durum.Log(10);
            barDurum.Durum++;

            // A non-empty pool is passed on to HavuzaEkle; if both the pool and IsOkunan are zero,
            // nothing is logged and the empty list is returned.
            if (havuz.Count > 0)
            {
                HavuzaEkle();
            }
            else if (IsOkunan > 0)
            {
                LogEkle(IsOkunan.ToString() + dz.ctf(-1751877463), string.Empty);
            }
            return havuz;
            
        }
        #endregion

    }
}
