namespace CALRIBEX.TELRARA.Model
{
    /// <summary>
    /// Kind of media in a media group.
    /// </summary>
    public enum MediaType
    {
        Image,
        Attachment,
        Video
    }
}
