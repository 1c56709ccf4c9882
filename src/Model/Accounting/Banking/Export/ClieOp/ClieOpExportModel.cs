/*
 * Enums for a bank export: the kind of transaction file built and the result of an account check.
 */
namespace CALRIBEX.TELRARA.Model.Accounting.Banking.Export.ClieOp
{
    public enum TransactionFileType
    {        
        DirectDebit,BusinessPayments
    }
    
    public enum BankAccountCheckStatus
    {        
        Valid,InValid,NotABankAccount
    }
}
