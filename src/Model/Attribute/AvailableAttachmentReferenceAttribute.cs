using System;
using CALRIBEX.TELRARA.Security;
namespace CALRIBEX.TELRARA.Model.Attribute {
	/// <summary>
	///   Attribute to tell the Framwork that this field needs to reference an attachment. Instead of creating a new Media item, the ID
	/// in the Media service for that image will be added to this property.
	/// </summary>
	[AttributeUsage(System.AttributeTargets.Property, AllowMultiple = true)]
	public class AvailableAttachmentReferenceAttribute : AvailableMediaAttribute {

        /// <summary>
        /// Constructor for a AvailableAttachmentReferenceAttribute
        /// </summary>
        /// <param name="index"></param>
        /// <param name="mediaGroupName">The name of the media group in the media service where the image is stored.</param>
		public AvailableAttachmentReferenceAttribute(int index, string mediaGroupName)
            : base(index, MediaType.Attachment, mediaGroupName, -1)
        {
		}

        public AvailableAttachmentReferenceAttribute(AuthorizationLevel permissions, string mediaGroupName)
            : this(0, mediaGroupName)
        {
            Permissions = permissions;
        }

        public AuthorizationLevel Permissions { get; private set; }
	}
}
