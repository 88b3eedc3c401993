/*
 * Whether a store section shows picture sets or banners.
 */
namespace DLC
{
    public enum StoreSectionContentType
    {
        PICTURE_SET,
        BANNERS_SET
    }
}
