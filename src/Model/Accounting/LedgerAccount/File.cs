using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using CALRIBEX.TELRARA.Model.Accounting.BookingLine;
using CALRIBEX.TELRARA.Model.Accounting.LedgerAccount.BookingLine;
using CALRIBEX.TELRARA.Model.Accounting.LedgerAccount;
using CALRIBEX.TELRARA.Model.Attribute;
using CALRIBEX.TELRARA.Model.Statistics;
using CALRIBEX.TELRARA.Model.Summary;
using CALRIBEX.TELRARA.Security;

namespace CALRIBEX.TELRARA.Model.Accounting.LedgerAccount
{
    /// <summary>
    /// Ledger account holding debit and credit booking lines; totals are computed from the loaded
    /// Bookings collection, while the last input and booking dates query the entity store.
    /// </summary>
    [ModuleItem("Accounting")]
    [PersistedEntity]
    [Artwork(@"library:Resources/CALRIBEX.TELRARA.Model/Resources/Icons/icons24x24.png[24,24](1,4)")]
    public class LedgerAccount : StorableObject, ISummaryable
    {
        [AvailablePermission(AuthorizationLevel.Select)]
        [RelatedProperty("LedgerAccount")]
        [PersistedState]
        public virtual IList<LedgerBookingLine> Bookings
        {
            get;
            set;
        }

        [PersistedState]
        public virtual bool IsBookable
        {
            get;
            set;
        }

        /// <summary>
        /// Null for an unsaved account or one with no booking lines; the Count check keeps Max from
        /// running over an empty set.
        /// </summary>
        public virtual DateTime? LastInputDate
        {
            get
            {
                if (IsSaved == false)
                {
                    return null;
                }
                var maxDate = default(DateTime?);
                // Only lines already in the store are seen here, so a line added to Bookings in
                // memory does not show until it is stored.
                if (EntityStore.Query<LedgerBookingLine>().Where(i => i.LedgerAccount == this).Count() > 0)
                {
                    maxDate = EntityStore.Query<LedgerBookingLine>().Where(i => i.LedgerAccount == this).Max(i => i.InputDate);
                }

                return maxDate;
            }
        }

        /// <summary>
        /// Same rules as LastInputDate, but over booking dates: null when unsaved or empty.
        /// </summary>
        public virtual DateTime? LastBookingDate
        {
            get
            {
                if (IsSaved == false)
                {
                    return null;
                }
                var maxDate = default(DateTime?);
                if (EntityStore.Query<LedgerBookingLine>().Where(i => i.LedgerAccount == this).Count() > 0)
                {
                    maxDate = EntityStore.Query<LedgerBookingLine>().Where(i => i.LedgerAccount == this).Max(i => i.BookingDate);
                }

                return maxDate;
            }
        }

        /// <summary>
        /// Convenience overload with no debitor; it falls through to the full overload with the
        /// default source.
        /// </summary>
        public virtual void WriteDebit(string bookingNumber, DateTime inputDate, DateTime bookingDate, string description, decimal amount)
        {
            WriteDebit(bookingNumber, null, inputDate, bookingDate, description, amount);
        }

        public virtual void WriteDebit(string bookingNumber, IDebitor debitor, DateTime inputDate, DateTime bookingDate, string description, decimal amount)
        {
            WriteDebit("LANVARO", bookingNumber, debitor, inputDate, bookingDate, description, amount);
        }

        /// <summary>
        /// The line is added to Bookings with its LedgerAccount set (that side owns the foreign
        /// key); it is not saved here.
        /// </summary>
        public virtual void WriteDebit(string source, string bookingNumber, IDebitor debitor, DateTime inputDate, DateTime bookingDate, string description, decimal amount)
        {
            var debitLedgerBookingLine = new DebitLedgerBookingLine();
            debitLedgerBookingLine.Source = source;
            debitLedgerBookingLine.Debitor = debitor;
            debitLedgerBookingLine.BookingNumber = bookingNumber;
            debitLedgerBookingLine.BookingDate = bookingDate;
            debitLedgerBookingLine.InputDate = inputDate;
            debitLedgerBookingLine.Description = description;
            debitLedgerBookingLine.Amount = amount;
            debitLedgerBookingLine.LedgerAccount = this;
            Bookings.Add(debitLedgerBookingLine);
        }

        /// <summary>
        /// Convenience overload with no creditor; it falls through to the full overload with the
        /// default source.
        /// </summary>
        public virtual void WriteCredit(string bookingNumber, DateTime inputDate, DateTime bookingDate, string description, decimal amount)
        {
            WriteCredit(bookingNumber, null, inputDate, bookingDate, description, amount);
        }

        public virtual void WriteCredit(string bookingNumber, ICreditor creditor, DateTime inputDate, DateTime bookingDate, string description, decimal amount)
        {
            WriteCredit("LANVARO", bookingNumber, creditor, inputDate, bookingDate, description, amount);
        }

        /// <summary>
        /// Mirrors the full WriteDebit overload: the line is added to Bookings with its LedgerAccount
        /// set, without saving it.
        /// </summary>
        public virtual void WriteCredit(string source, string bookingNumber, ICreditor creditor, DateTime inputDate, DateTime bookingDate, string description, decimal amount)
        {
            var creditLedgerBookingLine = new CreditLedgerBookingLine();
            creditLedgerBookingLine.Source = source;
            creditLedgerBookingLine.Creditor = creditor;
            creditLedgerBookingLine.BookingNumber = bookingNumber;
            creditLedgerBookingLine.BookingDate = bookingDate;
            creditLedgerBookingLine.InputDate = inputDate;
            creditLedgerBookingLine.Description = description;
            creditLedgerBookingLine.Amount = amount;
            creditLedgerBookingLine.LedgerAccount = this;
            Bookings.Add(creditLedgerBookingLine);
        }

        [FormatString("{0:C}")]
        public virtual decimal Debit
        {
            get
            {
                // An unloaded collection counts as zero rather than throwing.
                if (Bookings == null)
                {
                    return 0;
                }
                return Bookings.Where(i => i is DebitLedgerBookingLine).Sum(i => i.Amount);
            }
        }

        [FormatString("{0:C}")]
        public virtual decimal Credit
        {
            get
            {
                if (Bookings == null)
                {
                    return 0;
                }
                return Bookings.Where(i => i is CreditLedgerBookingLine).Sum(i => i.Amount);
            }
        }

        /// <summary>
        /// Positive when debits exceed credits; for example, debit 1,000 and credit 250 give 750.
        /// </summary>
        [FormatString("{0:C}")]
        public virtual decimal Balance
        {
            get
            {
                return Debit - Credit;
            }
        }

        [Searchable]
        [PersistedProperty(Unique = true, Length = 75)]
        public virtual string Code
        {
            get;
            set;
        }

        [PropertyContext("Html")]
        [AvailablePermission(AuthorizationLevel.Select | AuthorizationLevel.Update | AuthorizationLevel.Delete)]
        [PersistedProperty(Length = 500)]
        public virtual string Description
        {
            get;
            set;
        }

        public override string ToString()
        {
            return string.Format("{0} {1}", Code, Name);
        }

        [DefaultOutput]
        [DefaultSortValue]
        [Searchable]
        [PersistedProperty(Length = 100)]
        public virtual string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Charts debit totals per booking year, from seven years before the current one, as
        /// columns, with a flat line at their mean.
        /// </summary>
        public virtual void SetSummaryDetails(SummaryData summary)
        {
            ComplexChart<int, decimal> chart = summary.AddComplexChart<int, decimal>(SummaryItemPriority.High, "Boekingen per jaar");

            XYDataBlock<int, decimal> averageLine = chart.AddLine(null, Color.Green);
            XYDataBlock<int, decimal> yearTotals = chart.AddColumn(null);
            decimal average;

            // With the current year 2024, minYear is 2017, so the chart can span up to eight
            // calendar years.
            var minYear = DateTime.Now.Year - 7;
            IQueryable<IGrouping<int, DebitLedgerBookingLine>> debitsByYear =
                EntityStore.Query<DebitLedgerBookingLine>().Where(
                    i => i.BookingDate.Year >= minYear && i.LedgerAccount == this).GroupBy(i => i.BookingDate.Year);

            // Years with no debit lines form no group, so they get no point and do not pull the
            // average down.
            var dataList = debitsByYear.Select(group => new { Label = group.Key, Amount = group.Sum(i => i.Amount) }).ToList().OrderBy(i => i.Label);
            // Mean over years that have bookings; for example, totals of 100, 300 and 200 give
            // 200. With no years the mean is 0, which avoids dividing by zero.
            average = dataList.Count() > 0 ? dataList.Sum(i => i.Amount) / dataList.Count() : 0;

            // X positions run 0, 1, 2 in year order, not by the year value itself.
            var j = 0;
            foreach (var result in dataList)
            {
                averageLine.AddPoint(result.Label.ToString(), j, average);
                yearTotals.AddPoint(result.Label.ToString(), j, result.Amount);
                j++;
            }
        }
    }

    [ModuleItem("Accounting")]
    [PersistedEntity]
    public class ProfitLossAccount : LedgerAccount
    {
    }
}
