namespace CALRIBEX.TELRARA.Model.Accounting
{
    /// <summary>
    /// A creditor that belongs to an administration, so it can be booked.
    /// </summary>
    public interface ICreditorExtended : ICreditor, IAccountingContact
    {
    }
}
