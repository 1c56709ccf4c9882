/*
 * Adds the accounting model by calling RegisterType once for each entity type in the Initialize
 * override. It registers no sorters, title translations, insert paths or submodules. No step has a
 * condition, so every listed type is registered each time Initialize runs.
 */
using CALRIBEX.TELRARA.Model;

namespace CALRIBEX.TELRARA.Module
{
	/// <summary>
	/// Registers the accounting model: ledger accounts, booking lines, reports, daybooks, invoices
	/// and bank statements.
	/// </summary>
	public class Accounting : Model.Module
	{
		/// <summary>
		/// This module also registers types from the project management, product management and CRM
		/// namespaces, not only accounting ones.
		/// </summary>
		protected override void Initialize()
		{
			RegisterType<CALRIBEX.TELRARA.Model.Accounting.LedgerAccount.LedgerAccount>();
			RegisterType<CALRIBEX.TELRARA.Model.Accounting.LedgerAccount.TussenRekening>();
			// Ledger booking lines come as a credit and debit pair. The daybook booking lines
			// below split the same way for bank and cash, with BankPaymentBookingLine as a third
			// bank type.
			RegisterType<CALRIBEX.TELRARA.Model.Accounting.LedgerAccount.BookingLine.CreditLedgerBookingLine>();
			RegisterType<CALRIBEX.TELRARA.Model.Accounting.LedgerAccount.BookingLine.DebitLedgerBookingLine>();
			RegisterType<CALRIBEX.TELRARA.Model.Accounting.Daybook.BookingLine.DebitBankBookingLine>();
			RegisterType<CALRIBEX.TELRARA.Model.Accounting.Daybook.BookingLine.CreditBankBookingLine>();
			RegisterType<CALRIBEX.TELRARA.Model.Accounting.Daybook.BookingLine.BankPaymentBookingLine>();
			RegisterType<CALRIBEX.TELRARA.Model.Accounting.Daybook.BookingLine.DebitCashBookingLine>();
			RegisterType<CALRIBEX.TELRARA.Model.Accounting.Daybook.BookingLine.CreditCashBookingLine>();
			// Project comes from the project management namespace and is registered here alongside
			// the ledger types.
			RegisterType<CALRIBEX.TELRARA.Model.ProjectManagement.Project>();

			RegisterType<CALRIBEX.TELRARA.Model.Accounting.Reporting.VatReport>();
			RegisterType<CALRIBEX.TELRARA.Model.Accounting.Reporting.BalanceReport>();
			RegisterType<CALRIBEX.TELRARA.Model.Accounting.Reporting.ProfitLossReport>();
			// These two account types are in the LedgerAccount namespace but are registered after
			// the report types, not with LedgerAccount above.
			RegisterType<CALRIBEX.TELRARA.Model.Accounting.LedgerAccount.ProfitLossAccount>();
			RegisterType<CALRIBEX.TELRARA.Model.Accounting.LedgerAccount.BalanceSheetAccount>();
			RegisterType<CALRIBEX.TELRARA.Model.Accounting.PaymentItem>();
			// Product management types are registered directly here. Webshop instead pulls in the
			// whole ProductManagement module with RegisterModule.
			RegisterType<CALRIBEX.TELRARA.Model.ProductManagement.Service>();
			RegisterType<CALRIBEX.TELRARA.Model.ProductManagement.PhysicalProduct>();
			RegisterType<CALRIBEX.TELRARA.Model.ProductManagement.HourlyWage>();
			// The Daybook base is registered with four variants: cash, bank, purchase and sales.
			RegisterType<CALRIBEX.TELRARA.Model.Accounting.Daybook.Daybook>();
			RegisterType<CALRIBEX.TELRARA.Model.Accounting.Daybook.CashDaybook>();
			RegisterType<CALRIBEX.TELRARA.Model.Accounting.Daybook.BankDaybook>();
			RegisterType<CALRIBEX.TELRARA.Model.Accounting.Daybook.PurchaseDaybook>();
			RegisterType<CALRIBEX.TELRARA.Model.Accounting.Daybook.SalesDaybook>();
			RegisterType<CALRIBEX.TELRARA.Model.Accounting.Billing.IncomingInvoice>();
			RegisterType<CALRIBEX.TELRARA.Model.Accounting.Billing.OutgoingInvoice>();
			// InvoiceBookingLine lives in the daybook booking line namespace but is registered
			// next to the invoice types.
			RegisterType<CALRIBEX.TELRARA.Model.Accounting.Daybook.BookingLine.InvoiceBookingLine>();
			RegisterType<CALRIBEX.TELRARA.Model.Accounting.Administration>();

			// BankStatement is the only type from the Banking namespace.
			RegisterType<CALRIBEX.TELRARA.Model.Accounting.Banking.BankStatement>();

			// CRM
			RegisterType<CALRIBEX.TELRARA.Model.CRM.Client>();
		}
	}
}
