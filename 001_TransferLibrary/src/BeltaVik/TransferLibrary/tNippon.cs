/*
 * Exposes the nested kuki class's nmu field as a read-write property.
 */
namespace TransferLibrary
{
    public partial class tNippon
    {
        public partial class kuki
        {
            /// <summary>
            /// No checks on assignment, so null goes straight into nmu.
            /// </summary>
            public string deger { get { return nmu; } set { this.nmu = value; } }
        }
    }
}
