namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Marks an entity that can hold attachments.
    /// </summary>
    public interface IAttachmentStore
    {
    }
}
