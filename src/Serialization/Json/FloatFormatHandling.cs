namespace CALRIBEX.TELRARA.Serialization.Json
{
    /// <summary>
    /// Specifies float format handling options when writing special floating point numbers, e.g. <see cref="F:Double.NaN"/>,
    /// <see cref="F:Double.PositiveInfinity"/> and <see cref="F:Double.NegativeInfinity"/> with <see cref="JsonWriter"/>.
    /// </summary>
    public enum FloatFormatHandling
    {
        /// <summary>
        /// Write special floating point numbers as strings.
        /// If the writer is unable to write a value then an exception will be thrown.
        /// </summary>
        String = 0,

        /// <summary>
        /// Write special floating point numbers as symbols.
        /// If the writer is unable to write a value then an exception will be thrown.
        /// </summary>
        Symbol = 1,

        /// <summary>
        /// Write special floating point numbers as the property's default value.
        /// If the property has no default value then serializing the value will write null.
        /// When reading the value is the default value then the special floating point numbers symbol 
        /// or string will be returned.
        /// </summary>
        DefaultValue = 2
    }
}
