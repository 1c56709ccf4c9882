using System;
using CALRIBEX.TELRARA.Model.Accounting.Banking.Export.ClieOp;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    public class ClieOpTests
    {
        [Fact]
        public void DirectDebitFileWritesFixedWidthRecordsInOrderWithTotals()
        {
            var file = new File("SNDR1");
            var batch = new Batch(123456789, new DateTime(2026, 12, 14), "Calribex bv");
            file.AddBatch(batch);
            // A 7-digit (giro) account keeps the name, so the post is a 1002 with a 0110 name record.
            var post = new Post(12.34m, 1234567, "J. Jänsen", "REF1");
            post.AddDescription("Factuur 2026-1");
            batch.AddPost(post);

            // The file header holds today's date, and the batch number uses the day digits of it,
            // so the expected lines are built at run time.
            var today = DateTime.Today.ToString("ddMMyy");
            // Each record is 50 characters: a five-character code and variant, then 45 of data
            // padded with spaces. Text is upper-cased with ä turned into A.
            var expected = new[]
            {
                "0001A" + today + "CLIEOP03" + "SNDR1" + today.Substring(0, 2) + "01" + "1" + new string(' ', 21),
                "0010B" + "10" + "0123456789" + "0001" + "EUR" + new string(' ', 26),
                "0030B" + "1" + "141226" + "CALRIBEX BV".PadRight(35) + "P" + "  ",
                "0100A" + "1002" + "000000001234" + "0001234567" + "0123456789" + new string(' ', 9),
                "0110B" + "J. JANSEN".PadRight(35) + new string(' ', 10),
                "0150A" + "REF1".PadRight(16) + new string(' ', 29),
                "0160A" + "FACTUUR 2026-1".PadRight(32) + new string(' ', 13),
                "9990A" + "000000000000001234" + "0124691356" + "0000001" + new string(' ', 10),
                "9999A" + new string(' ', 45),
            };
            // The totals record holds the amount in cents (12.34 gives 1234) and the sum of
            // account numbers, 123456789 + 1234567 = 124691356. Every record, the last too, ends
            // with CRLF.
            Assert.Equal(string.Join("\r\n", expected) + "\r\n", file.ToString());
        }

        [Fact]
        public void NineDigitAccountFailingTheElevenTestIsRefused()
        {
            // This nine-digit account is checked in the constructor, which throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => new Post(1m, 123456788, "X", "R"));
        }
    }
}
