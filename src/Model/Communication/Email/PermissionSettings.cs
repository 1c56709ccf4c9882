using System;
using CALRIBEX.TELRARA.Model.Attribute;

namespace CALRIBEX.TELRARA.Model.Communication.Email
{
	/// <summary>
	/// Class PermissionSettings
	/// </summary>
	public class PermissionSettings
	{
		/// <summary>
		/// Gets or sets a value indicating whether [members authorized].
		/// </summary>
		/// <value><c>true</c> if [members authorized]; otherwise, <c>false</c>.</value>
		[PersistedState]
		public virtual Boolean MembersAuthorized { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [require authorized senders].
		/// </summary>
		/// <value><c>true</c> if [require authorized senders]; otherwise, <c>false</c>.</value>
		[PersistedState]
		public virtual Boolean RequireAuthorizedSenders { get; set; }		
	}
}
