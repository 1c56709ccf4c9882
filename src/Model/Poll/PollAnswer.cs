using System;

namespace CALRIBEX.TELRARA.Model.Poll {

	/// <summary>
	/// <b>A class that defines a poll question answer.</b>
	/// </summary>
	[Serializable]
	public class PollAnswer {

		///	<summary>
		///	Protected constructor prevents creation of instances for this class.
		///	</summary>
		protected PollAnswer() { }

		///	<summary>
		///	Initializes a new instance with the given label and value.
		///	</summary>
		///	<param name="label">The label of the answer.</param>
		///	<param name="value">The value of the answer.</param>
		public PollAnswer( String label, Object value ) {
			// Both are stored as given. Value is an Object, so any type fits and value types are
			// boxed. The protected constructor leaves both null.
			Label = label;
			Value = value;
		}

		///	<summary>
		///	Gets or sets the label for this answer.
		///	</summary>
		public String Label {
			get;
			set;
		}

		///	<summary>
		///	Gets or sets the value for this answer.
		///	</summary>
		public Object Value {
			get;
			set;
		}
	}
}
