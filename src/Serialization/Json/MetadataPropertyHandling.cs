namespace CALRIBEX.TELRARA.Serialization.Json
{
    /// <summary>
    /// Specifies metadata property handling options for the <see cref="JsonTextReader"/>.
    /// </summary>
    public enum MetadataPropertyHandling
    {
        /// <summary>
        /// Read metadata properties located at the start of a JSON object.
        /// </summary>
        Default = 0,

        /// <summary>
        /// Read metadata properties located anywhere in a JSON object. Note that this setting will impact performance.
        /// </summary>
        ReadAhead = 1,

        /// <summary>
        /// Do not try to read metadata properties.
        /// </summary>
        Ignore = 2
    }
}
