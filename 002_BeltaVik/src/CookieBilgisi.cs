using System;

namespace BeltaVik
{
    // A cookie that a transfer class keeps between its requests (and hands to its caller to carry a session).
    public class CookieBilgisi
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Domain { get; set; }
        public string Path { get; set; }
        public DateTime Expires { get; set; }
    }

    public static class Enums
    {
    }
}
