namespace CALRIBEX.TELRARA.Model.Attribute
{
    /// <summary>
    /// What happens to an item that is removed from a list.
    /// </summary>
    public enum RemoveFromListMethod
    {
        /// <summary>
        /// The item is only detached from the list.
        /// </summary>
        Detach,
        /// <summary>
        /// The item is deleted.
        /// </summary>
        Delete
    }
}
