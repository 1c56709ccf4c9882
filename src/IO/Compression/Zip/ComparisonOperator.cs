using System.ComponentModel;

namespace CALRIBEX.TELRARA.IO.Compression.Zip
{
    /// <summary>
    /// Description holds the operator symbol, so the order of members is not what matters here.
    /// </summary>
    internal enum ComparisonOperator
    {
        [Description(">")]
        GreaterThan,
        [Description(">=")]
        GreaterThanOrEqualTo,
        [Description("<")]
        LesserThan,
        [Description("<=")]
        LesserThanOrEqualTo,
        [Description("=")]
        EqualTo,
        [Description("!=")]
        NotEqualTo,
    }
}
