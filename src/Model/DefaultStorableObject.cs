using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Model {
    /// <summary>
    /// Base entity object with default attachment and image properties.
    /// </summary>
    [AvailableImage( 0, "Default", 1, DestinationWidth = 600, DestinationHeight = 400, IsDefaultImage = true )]
    [AvailableAttachment( 1, "Default", 0 )]
    public abstract class DefaultStorableObject : StorableObject, IAttachmentStore {
        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultStorableObject" /> class.
        /// </summary>
        protected DefaultStorableObject() { }
    }
}
