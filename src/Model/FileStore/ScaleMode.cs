namespace CALRIBEX.TELRARA.Model.FileStore
{
    /// <summary>
    /// How an image is brought to another size (sent as its number in the "resizemode" parameter).
    /// </summary>
    public enum ScaleMode
    {
        /// <summary>
        /// Fills the size and cuts off what sticks out, keeping the ratio.
        /// </summary>
        Crop,
        /// <summary>
        /// Fits inside the size, keeping the ratio; the result may be smaller on one side.
        /// </summary>
        Fit,
        /// <summary>
        /// Takes the size exactly, not keeping the ratio.
        /// </summary>
        Stretch
    }
}
