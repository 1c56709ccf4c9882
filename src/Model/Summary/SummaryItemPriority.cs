/*
 * Priority of a summary item; High is 0, so it is the default.
 */
namespace CALRIBEX.TELRARA.Model.Summary
{
   public enum SummaryItemPriority
    {        
        High,        
        Medium
    }
}
