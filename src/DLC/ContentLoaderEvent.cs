namespace DLC
{
    /// <summary>
    /// Sent with the "ArchiveProcessed" message once a pack's archive is unpacked or has failed.
    /// </summary>
    public class ContentLoaderEvent
    {
        public string Alias { get; private set; }
        public PictureSetStatus Status { get; private set; }

        public ContentLoaderEvent(string alias, PictureSetStatus status)
        {
            Alias = alias;
            Status = status;
        }
    }
}
