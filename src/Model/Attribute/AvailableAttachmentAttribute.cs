using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Attribute that tells the framework a media field has to be added to Entities that inherit it.
    /// This should simply be implemented to inform the framework about available medias, the actual on-screen behaviour of this media, is implemented in the app package.
    /// IE., do not create a AvailableImage Attribute for a media control that maximizes the image in the window or something.
    /// Implementing this attribute ensures that the Types that implement it get a new "Attachment" property that contains ALL media of type "Attachment". The framework will decide what's the amount of media fields needed, and how many media each field has.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Interface, AllowMultiple = true)]
    public class AvailableAttachmentAttribute : AvailableMediaAttribute
    {
        /// <summary>
        /// Always MediaType.Attachment; unlike the video attribute, the caller chooses how many
        /// attachments the group may hold.
        /// </summary>
        public AvailableAttachmentAttribute(int index, string name, int maxCount)
            : base(index, MediaType.Attachment, name, maxCount)
        { }

        /// <summary>
        /// One group at index 0 without a maximum count (0, as on DefaultStorableObject).
        /// </summary>
        public AvailableAttachmentAttribute(AuthorizationLevel permissions, string name)
            : this(0, name, 0)
        {
            Permissions = permissions;
        }

        public AuthorizationLevel Permissions { get; private set; }
    }
}
