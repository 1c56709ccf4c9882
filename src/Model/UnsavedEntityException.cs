namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// The operation needs an entity that has been saved (has an ID).
    /// </summary>
    public class UnsavedEntityException : ModelException
    {
        public UnsavedEntityException(string message)
            : base(message)
        {
        }
    }
}
