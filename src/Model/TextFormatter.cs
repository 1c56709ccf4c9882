using System;
using CALRIBEX.TELRARA.Mapping;

namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Provides helpers to format values as text.
    /// </summary>
    public static class TextFormatter
    {
        private static readonly string[] _sizeSuffixes = 
                   { "bytes", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };

        /// <summary>
        /// Scales by powers of 1024 and prints one decimal, e.g. 1536 gives mag 1, 1536 / 1024 =
        /// 1.5, shown as "1.5 KB".
        /// </summary>
        public static string FormatByteSize(Int64 value)
        {
            // Negative sizes are formatted by their magnitude with a leading minus sign.
            if (value < 0) { return "-" + FormatByteSize(-value); }
            if (value == 0) { return "0.0 bytes"; }

            // Math.Log returns a double, and the cast truncates it, so mag is the largest whole
            // power of 1024 that fits in the value.
            int mag = (int)Math.Log(value, 1024);
            // 1L << (mag * 10) equals 1024^mag, e.g. mag 2 shifts by 20 to give 1048576.
            decimal adjustedSize = (decimal)value / (1L << (mag * 10));

            return string.Format("{0:n1} {1}", adjustedSize, _sizeSuffixes[mag]);
        }
    }
}
