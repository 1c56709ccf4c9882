using System.Text;

namespace CALRIBEX.TELRARA.Serialization.vCard
{
    /// <summary>
    /// A contact card, sent as a .vcf attachment named after FullName.
    /// </summary>
    public class VCard
    {
        public string FullName { get; set; }

        /// <summary>
        /// The card as vCard 3.0 text in UTF-8.
        /// </summary>
        public byte[] GetBytes()
        {
            string name = Escape(FullName);

            StringBuilder card = new StringBuilder();
            card.Append("BEGIN:VCARD\r\n");
            card.Append("VERSION:3.0\r\n");
            card.Append("N:").Append(name).Append(";;;;\r\n");
            card.Append("FN:").Append(name).Append("\r\n");
            card.Append("END:VCARD\r\n");

            return Encoding.UTF8.GetBytes(card.ToString());
        }

        private static string Escape(string value)
        {
            if (value == null)
                return string.Empty;

            return value.Replace("\\", "\\\\").Replace(",", "\\,").Replace(";", "\\;").Replace("\r\n", "\\n").Replace("\n", "\\n");
        }
    }
}
