namespace CALRIBEX.TELRARA.Serialization.Json
{
    /// <summary>
    /// Specifies float parse handling options when reading JSON using <see cref="JsonReader"/>.
    /// </summary>
    public enum FloatParseHandling
    {
        /// <summary>
        /// Floats will be parsed to <see cref="Double"/>.
        /// </summary>
        Double = 0,

        /// <summary>
        /// Floats will be parsed to <see cref="Decimal"/>.
        /// </summary>
        Decimal = 1
    }
}
