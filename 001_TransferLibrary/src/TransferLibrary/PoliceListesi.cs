using System.Xml.Serialization;

namespace TransferLibrary
{
    // The reply of tRay's policy web service (PoliceleriSorgula), read with XmlSerializer; only the members read.
    [XmlRoot("Envelope", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
    public class PoliceListesi
    {
        public PoliceListesiBody Body { get; set; }
    }

    public class PoliceListesiBody
    {
        [XmlElement(Namespace = "")]
        public PoliceListeResponse PoliceListeResponse { get; set; }
    }

    public class PoliceListeResponse
    {
        public PoliceListeResult PoliceListeResult { get; set; }
    }

    public class PoliceListeResult
    {
        public bool Basarilimi { get; set; }
    }
}
