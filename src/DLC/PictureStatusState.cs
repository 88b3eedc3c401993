/*
 * States a single picture can be in, from locked to completed.
 */
namespace DLC
{
    public enum PictureStatusState
    {
        UNDEFINED,
        DEFAULT,
        LOCKED,
        STARTED,
        RESTARTED,
        COMPLETED
    }
}
