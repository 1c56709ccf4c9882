using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CALRIBEX.TELRARA.Model.Accounting
{
    /// <summary>
    /// This is the only type in the file marked Serializable; the others carry only the data
    /// contract attributes.
    /// </summary>
    [DataContract, System.Serializable]
    public class DebitorBookingData
    {
        [DataMember]
        public virtual string TotalDebit { get; set; }

        [DataMember]
        public virtual string BarGraphUrl { get; set; }

        [DataMember]
        public virtual string PieGraphUrl { get; set; }

        [DataMember]
        public virtual List<LedgerData> BookingData { get; set; }
    }

    [DataContract]
    public class LedgerData
    {
        [DataMember]
        public virtual string Code { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        /// <summary>
        /// Formatted with the current culture's currency format; the setter is empty so
        /// deserialization does not fail, and any incoming value is ignored.
        /// </summary>
        [DataMember]
        public virtual string TotalDebit { get { return string.Format("{0:C}", DebitCount); } protected set { } }

        /// <summary>
        /// Not a DataMember: only the formatted TotalDebit is sent over the wire.
        /// </summary>
        public virtual decimal DebitCount { get; set; }

        [DataMember]
        public virtual List<BookingData> Bookings { get; set; }
    }

    [DataContract]
    public class BookingData
    {
        [DataMember]
        public virtual string Amount { get; set; }

        [DataMember]
        public virtual string BookingNumber { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        [DataMember]
        public virtual string BookingDate { get; set; }
    }
}
