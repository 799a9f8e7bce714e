// REPLACEMENT of the MailSystem.NET (ActiveUp.Net.Mail) POP3 client that tAnadolu calls. Not that library: only the
// members tAnadolu uses, handing the work on to MailKit's Pop3Client. Messages count from 1, as ActiveUp counts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeKit;

namespace ActiveUp.Net.Mail
{
    public class Pop3Exception : Exception
    {
        public Pop3Exception(string message, Exception inner) : base(message, inner)
        {
        }
    }

    public class Pop3Client
    {
        private readonly MailKit.Net.Pop3.Pop3Client istemci = new MailKit.Net.Pop3.Pop3Client();

        public bool IsConnected => istemci.IsConnected;
        public int MessageCount => istemci.Count;

        // host or host:port; POP3 over TLS (995) or plain POP3 (110).
        public void ConnectSsl(string host, string user, string password) => Baglan(host, 995, true, user, password);

        public void Connect(string host, string user, string password) => Baglan(host, 110, false, user, password);

        private void Baglan(string host, int port, bool ssl, string user, string password)
        {
            string[] parca = host.Split(':');
            try
            {
                istemci.Connect(parca[0], parca.Length > 1 ? int.Parse(parca[1]) : port, ssl);
                istemci.Authenticate(user, password);
            }
            catch (Exception e) when (!(e is Pop3Exception))
            {
                throw new Pop3Exception(e.Message, e);
            }
        }

        public Message RetrieveMessageObject(int index) => new Message(istemci.GetMessage(index - 1));

        public void DeleteMessage(int index) => istemci.DeleteMessage(index - 1);

        public void Disconnect() => istemci.Disconnect(true);
    }

    public class MessageCollection : List<Message>
    {
    }

    public class Address
    {
        public string Email { get; set; }
    }

    public class MimePart
    {
        public byte[] BinaryContent { get; set; }
    }

    public class Message
    {
        public Address From { get; }
        public List<MimePart> Attachments { get; }

        internal Message(MimeMessage ileti)
        {
            From = new Address { Email = ileti.From.Mailboxes.Select(m => m.Address).FirstOrDefault() };
            Attachments = ileti.Attachments.OfType<MimeKit.MimePart>().Select(ek =>
            {
                var bellek = new MemoryStream();
                ek.Content.DecodeTo(bellek);
                return new MimePart { BinaryContent = bellek.ToArray() };
            }).ToList();
        }
    }
}
