using System;
using System.Runtime.Serialization;

namespace CALRIBEX.TELRARA.Model.CRM.Planning.Tasks {
	/// <summary>
	/// Flat WCF data contracts that carry planner data to clients.
	/// </summary>
	[DataContract]
	public class NeededPosition {
		[DataMember]
		public Guid ID { get; set; }

		[DataMember]
		public string Category { get; set; }

		[DataMember]
		public string SubCategory { get; set; }

		[DataMember]
		public int MaxAmount { get; set; }
	}

	[DataContract]
	public class Position {
		[DataMember]
		public Guid ID { get; set; }

		[DataMember]
		public string Category { get; set; }

		[DataMember]
		public DateTime? StartDate { get; set; }

		[DataMember]
		public DateTime? EndDate { get; set; }

		[DataMember]
		public string SubCategory { get; set; }

		[DataMember]
		public string Label { get; set; }

		[DataMember]
		public Guid EntityID { get; set; }

		[DataMember]
		public Guid PositionID { get; set; }
	}
}
