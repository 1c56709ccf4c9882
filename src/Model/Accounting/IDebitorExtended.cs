namespace CALRIBEX.TELRARA.Model.Accounting
{
    /// <summary>
    /// A debitor that belongs to an administration, so it can be booked and invoiced.
    /// </summary>
    public interface IDebitorExtended : IDebitor, IAccountingContact
    {
    }
}
