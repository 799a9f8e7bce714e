using System.Xml.Linq;

namespace TransferLibrary
{
    public static class XElementUzanti
    {
        // An element's text, or "" where the element is missing.
        public static string j(this XElement e)
        {
            return e == null ? string.Empty : e.Value;
        }
    }
}
