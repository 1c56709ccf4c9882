namespace CALRIBEX.TELRARA.Model.Accounting.Banking.Export.ClieOp
{
    /// <summary>
    /// Base of the 50-position ClieOp records; each record joins its Fields in its own ToString.
    /// </summary>
    internal abstract class Record
    {
    }
}
