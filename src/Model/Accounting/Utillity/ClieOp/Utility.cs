using System;
using System.Globalization;
using System.Linq;
using System.Text;
using CALRIBEX.TELRARA.Model.Accounting.Banking.Export.ClieOp;
using CALRIBEX.TELRARA.Model.Accounting.Utillity.ClieOp.Resource;

namespace CALRIBEX.TELRARA.Model.Accounting.Utillity.ClieOp
{
    public static class Utility
    {
        #region public methods

        public static String ClieOpASCII(string str)
        {
            var result = new System.Text.StringBuilder();
            // FormD splits accented letters into base letter plus mark, so "é" keeps "e" and the
            // mark is dropped by the allowed-character filter.
            foreach (var c in str.ToUpperInvariant().Normalize(NormalizationForm.FormD).Where(ch => Array.IndexOf(AllowedCharacters, ch) >= 0))
                result.Append(c);
            return result.ToString();
        }

        public static long ClieOpDatum()
        {
            return ClieOpDatum(System.DateTime.Today);
        }

        public static long ClieOpDatum(DateTime date)
        {
            // The date is formatted with the resource pattern and parsed back, so with ddMMyy a
            // leading zero day is lost in the long (ClieOpNum pads it back).
            return long.Parse(String.Format(Ci, Resource.ClieOp.ClieOpDateFormat, date), Ci);
        }

        public static String ClieOpNum(string num, int len)
        {
            // Pads with leading zeros to len digits; num must parse as a long or this throws.
            string result = String.Format(Ci, "{0:" + new string('0', len) + "}", long.Parse(num, Ci));
            // Longer numbers keep only their rightmost len digits, so "1234567" with len 4 becomes
            // "4567".
            return result.Length <= len ? result : result.Substring(result.Length - len, len);
        }

        public static string ClieOpString(string str, int len)
        {
            // Filters first, then pads with spaces or cuts to exactly len characters.
            return ClieOpASCII(str).PadRight(len).Substring(0, len);
        }

        public static bool IsValidAccount(long account)
        {
            // Numbers under nine digits pass without the eleven-test.
            return account.ToString(Ci).Length < 9 || IsValidBankAccount(account) == BankAccountCheckStatus.Valid;
        }

        public static BankAccountCheckStatus IsValidBankAccount(long account)
        {
            string accountstring = account.ToString(Ci);
            // Only exactly nine digits are tested; anything else is reported as not a bank
            // account.
            if (accountstring.Length != 9)
                return BankAccountCheckStatus.NotABankAccount;
            long result = 0;
            for (int i = 0; i < 9; i++)
                result += int.Parse((accountstring.Substring(i, 1)), Ci) * (9 - i);
            if (result%11 != 0)
                return BankAccountCheckStatus.InValid;
            return BankAccountCheckStatus.Valid;
        }

        #endregion

        private static readonly char[] AllowedCharacters = Resource.ClieOp.AllowedCharacters.ToCharArray();
        private static readonly CultureInfo Ci = CultureInfo.InvariantCulture;
    }
}
