/*
 * Kinds of picture set, including the daily image and user collections.
 */
namespace DLC
{
    public enum PictureSetType
    {
        REGULAR,
        IMAGE_OF_THE_DAY,
        MY_IMAGES,
        STARTED,
        COMPLETED
    }
}
