using System.Linq;

namespace System
{
    public static class StringExtensions
    {
        /// <summary>
        /// "Information" gives "information", "ReadOnly" "readOnly", "PATH_NOT_FOUND" "pathNotFound",
        /// "OK" "ok": words in capitals or joined by underscores become one camel-cased word.
        /// </summary>
        public static string ToCamelCase(this string value)
        {
            if (String.IsNullOrEmpty(value)) return value;

            if (value.Contains("_") || value.ToUpperInvariant() == value)
            {
                value = String.Concat(value.Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(i => Char.ToUpperInvariant(i[0]) + i.Substring(1).ToLowerInvariant()));
            }

            return Char.ToLowerInvariant(value[0]) + value.Substring(1);
        }
    }
}
