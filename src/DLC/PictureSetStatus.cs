/*
 * Lifecycle states a picture set can be in, from unpaid to available.
 */
namespace DLC
{
    public enum PictureSetStatus
    {
        NOT_PAID,
        NOT_DOWNLOADED,
        DOWNLOADING,
        NOT_UNPACKED,
        AVAILABLE
    }
}
