using System;
using System.Linq;
using CALRIBEX.TELRARA.Model;
using CALRIBEX.TELRARA.Model.Accounting.Daybook;
using CALRIBEX.TELRARA.Model.Accounting.Daybook.BookingLine;
using CALRIBEX.TELRARA.Model.Accounting.LedgerAccount;
using Xunit;

namespace CALRIBEX.TELRARA.Tests
{
    /// <summary>
    /// Being in the EntityStore collection keeps these tests from running in parallel with other
    /// store tests.
    /// </summary>
    [Collection("EntityStore")]
    public class AccountingTests : IDisposable
    {
        /// <summary>
        /// The process ID in the name keeps test runs in different processes from sharing a
        /// database.
        /// </summary>
        private static readonly string Database = "telrara_accounting_" + System.Diagnostics.Process.GetCurrentProcess().Id;

        /// <summary>
        /// xUnit creates an instance per test, so each test starts its own store and drops it in
        /// Dispose.
        /// </summary>
        public AccountingTests()
        {
            SiteStore.Start(Database);
        }

        public void Dispose()
        {
            SiteStore.Drop(Database);
        }

        [Fact]
        public void ABankBookingAgainstALedgerAccountIsStoredAsItsOwnLineType()
        {
            var ledger = new BalanceSheetAccount { Name = "Kas", Code = "1000" };
            var bankLedger = new BalanceSheetAccount { Name = "Bank", Code = "1100" };
            var daybook = new BankDaybook { Name = "Bank", Code = "BNK", LedgerAccount = bankLedger };
            EntityHelper.Save(ledger);
            EntityHelper.Save(bankLedger);
            EntityHelper.Save(daybook);
            // Flush writes the saves, then Rollback follows so the booking below works on entities
            // loaded back from the store.
            EntityStore.Flush();
            EntityStore.Rollback();

            EntityStore.Load<BankDaybook>(daybook.ID).WriteDebit(EntityStore.Load<BalanceSheetAccount>(ledger.ID), "Deposit", 10m);
            EntityStore.Flush();
            EntityStore.Rollback();

            var line = EntityStore.Query<BankPaymentBookingLine>().Single();
            Assert.Equal(10m, line.Amount);
            Assert.Equal("Deposit", line.Description);
            Assert.Equal(daybook.ID, line.Daybook.ID);
            // A 10 booking shows as debit 10 on the bank daybook's ledger and credit 10 on the
            // counter account.
            Assert.Equal(10m, EntityStore.Load<BalanceSheetAccount>(bankLedger.ID).Debit);
            Assert.Equal(10m, EntityStore.Load<BalanceSheetAccount>(ledger.ID).Credit);
        }
    }
}
