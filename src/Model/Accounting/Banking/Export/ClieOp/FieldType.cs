namespace CALRIBEX.TELRARA.Model.Accounting.Banking.Export.ClieOp
{
    /// <summary>
    /// ClieOp picture types: 9 is numeric, X is alphanumeric.
    /// </summary>
    internal enum FieldType
    {
        Type9, TypeX
    }
}
