using System;
using System.Globalization;
using CALRIBEX.TELRARA.Model.Accounting.Utillity.ClieOp;

namespace CALRIBEX.TELRARA.Model.Accounting.Banking.Export.ClieOp
{
    // CALRIBEX.TELRARA.Utility (KeyGenerator) would otherwise capture the name.
    using Utility = CALRIBEX.TELRARA.Model.Accounting.Utillity.ClieOp.Utility;

    /// <summary>
    /// One fixed-width field of a record. Type9 holds a long and is written as zero-padded digits;
    /// TypeX holds a string and is written in the allowed (upper case) characters, padded with spaces.
    /// </summary>
    internal class Field
    {
        private static readonly CultureInfo Ci = CultureInfo.InvariantCulture;
        private readonly FieldType _type;
        private readonly int _length;

        internal Field(FieldType type, int length)
        {
            _type = type;
            _length = length;
        }

        internal Field(FieldType type, int length, object init) : this(type, length)
        {
            Value = type == FieldType.Type9 ? (object)Convert.ToInt64(init, Ci) : Convert.ToString(init, Ci);
        }

        internal object Value { get; set; }

        public override string ToString()
        {
            return _type == FieldType.Type9
                ? Utility.ClieOpNum(Convert.ToString(Value ?? 0L, Ci), _length)
                : Utility.ClieOpString(Convert.ToString(Value, Ci).ToUpperInvariant(), _length);
        }

        public static string operator +(Field left, Field right)
        {
            return left.ToString() + right.ToString();
        }
    }
}
