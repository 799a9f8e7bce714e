/*
 * Pairs a Link string with a PoliceNo string through plain get/set properties, with no
 * serialization attributes or checks.
 */
namespace BeltaVik
{
    public class Dokuman
    {
        private string link;

        private string policeNo;

        public string Link
        {
            get { return link; }
            set { link = value; }
        }

        public string PoliceNo
        {
            get { return policeNo; }
            set { policeNo = value; }
        }
    }
}
