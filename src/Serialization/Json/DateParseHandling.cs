using System;

namespace CALRIBEX.TELRARA.Serialization.Json
{
    /// <summary>
    /// Specifies how date formatted strings, e.g. <c>"\/Date(1198908717056)\/"</c> and <c>"2012-03-21T05:40Z"</c>, are parsed when reading JSON.
    /// </summary>
    public enum DateParseHandling
    {
        /// <summary>
        /// Date formatted strings are not parsed when reading JSON.
        /// </summary>
        None = 0,

        /// <summary>
        /// Date formatted strings are parsed to <see cref="DateTime"/>.
        /// </summary>
        DateTime = 1,

        /// <summary>
        /// Date formatted strings are parsed to <see cref="DateTimeOffset"/>.
        /// </summary>
        DateTimeOffset = 2
    }
}
