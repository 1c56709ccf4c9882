namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Attribute that tells the framework a media field has to be added to Entities that inherit it.
    /// This should simply be implemented to inform the framework about available medias, the actual on-screen behaviour of this media, is implemented in the app package.
    /// IE., do not create a AvailableImage Attribute for a media control that maximizes the image in the window or something.
    /// Implementing this attribute ensures that the Types that implement it get a new "Image" property that contains ALL media of type "Image". The framework will decide what's the amount of media fields needed, and how many media each field has.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Interface, AllowMultiple = true)]
    public class AvailableImageAttribute : AvailableMediaAttribute
    {
        /// <summary>
        /// Images always get MediaType.Image; the resize and ratio settings below are optional
        /// named arguments and stay zero or false when omitted.
        /// </summary>
        public AvailableImageAttribute(int index, string name, int maxCount)
            : base(index, MediaType.Image, name, maxCount)
        { 
        }

        /// <summary>
        /// Not read anywhere in this class; it is set as a named argument on the attribute usage.
        /// </summary>
        public bool IsDefaultImage { get; set; }
        /// <summary>
        /// Indicates if the images ratio should be changed on a add. (this value has to be the same for all image fields and can not be set per field)
        /// </summary>
        public bool ForceRatioOnAdd { get; set; }

        /// <summary>
        /// Size of this image when resized.
        /// </summary>
        public int DestinationHeight { get; set; }

        /// <summary>
        /// Size of this image when resized.
        /// </summary>
        public int DestinationWidth { get; set; }
    }
}
