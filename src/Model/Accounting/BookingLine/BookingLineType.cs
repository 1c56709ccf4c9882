/*
 * Side of a booking line; Undefined is 0, so it is the value of an unset field.
 */
namespace CALRIBEX.TELRARA.Model.Accounting.BookingLine
{
    public enum BookingLineType
    {
        Undefined,
        Debit,
        Credit
    }
}
