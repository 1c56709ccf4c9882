namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Attribute that tells the framework a media field has to be added to Entities that inherit it.
    /// This should simply be implemented to inform the framework about available medias, the actual on-screen behaviour of this media, is implemented in the app package.
    /// IE., do not create a AvailableImage Attribute for a media control that maximizes the image in the window or something.
    /// Implementing this attribute ensures that the Types that implement it get a new "Video" property that contains ALL media of type "Video". The framework will decide what's the amount of media fields needed, and how many media each field has.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    public class AvailableVideoAttribute : AvailableMediaAttribute
    {

        /// <summary>
        /// Create a new instance of AvailableVideoAttribute
        /// </summary>
        /// <param name="index"></param>
        /// <param name="name"></param>
        /// <param name="storageProperty">If in the app used for viewing Youtube videos, the Property with this name should contain the Youtube URL.</param>
        public AvailableVideoAttribute(int index, string name, string storageProperty)
            : base(index, MediaType.Video, name, 1)
        {
            // MaxCount is fixed at 1 by the base call, so a video group holds a single item;
            // StorageProperty names the property that holds the video URL, and it is not checked
            // to exist.
            this.StorageProperty = storageProperty;
        }

        /// <summary>
        /// Property that will store the url to Youtube. This is only used in  the viewing app for this application.
        /// </summary>
        public string StorageProperty { get; protected set; }

    }
}
