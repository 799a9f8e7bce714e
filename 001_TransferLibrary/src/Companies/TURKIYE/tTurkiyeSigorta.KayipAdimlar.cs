using System;

namespace TransferLibrary
{
    // tTurkiye's readers that transfer() calls and no file of the tree holds, nor shows what they send or read: each
    // one stops the job with its name (the README's jobs table lists them).
    public partial class tTurkiye
    {
        static NotSupportedException Kayip(string adim) => new NotSupportedException("tTurkiye." + adim + ": no file of the tree holds this step");

        // The web service's policy list into TumPoliceListesi.
        void policeListesiAl() => throw Kayip("policeListesiAl");
        // The XML file (pusula) into TumPoliceListesi.
        void xmlOkuPusula(string xml) => throw Kayip("xmlOkuPusula");
    }
}
