namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// Abstract Attribute that tells the framework a media field has to be added to Entities that inherit it.
    /// This should simply be implemented to inform the framework about available medias, the actual on-screen behaviour of this media, is implemented in the app package.
    /// IE., do not create a AvailableImage Attribute for a media control that maximizes the image in the window or something.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    public abstract class AvailableMediaAttribute : System.Attribute
    {
        /// <summary>
        /// First MediaId, this media field is stored in
        /// </summary>
        public int Index { get; protected set; }

        /// <summary>
        /// Name of the media group
        /// </summary>
        public string Name { get; protected set; }

        /// <summary>
        /// Type of media that is stored here
        /// </summary>
        public MediaType Type { get; protected set; }

        /// <summary>
        /// Max count of media in this media group
        /// </summary>
        public int MaxCount { get; protected set; }

        /// <summary>
        /// Constructor should be called from inheriting constructors.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="type"></param>
        /// <param name="name"></param>
        public AvailableMediaAttribute(int index, MediaType type, string name, int maxCount)
        {
            // Stores the values as given; index, name and maxCount are not checked here, so a
            // negative maxCount or a null name passes through unchanged.
            Index = index;
            Name = name;
            Type = type;
            // Subclasses fix Type themselves and pass only index, name and count, so one class
            // always maps to one MediaType.
            MaxCount = maxCount;
        }
    }
}
