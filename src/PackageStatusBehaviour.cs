/*
 * Shows a package's status icons by alpha: the purchase icon for unpaid sets, the download icon
 * for sets not yet downloaded, not unpacked or still downloading, and neither icon for available
 * sets; any other status leaves the icons unchanged.
 */
using UnityEngine;

public class PackageStatusBehaviour : MonoBehaviour
{
    [SerializeField]
    private UIWidget downloadableIcon;
    [SerializeField]
    private UIWidget purchasableIcon;
    [SerializeField]
    private UILabel costText;
    public DLC.PictureSetStatus packageStatus;

    public void SetStatus(DLC.PictureSet set)
    {
        packageStatus = set.Status;

        switch (set.Status)
        {
            case DLC.PictureSetStatus.NOT_PAID:// set is Paid but not purchased yet
                downloadableIcon.alpha = 0;
                purchasableIcon.alpha = 1;
                break;
            case DLC.PictureSetStatus.NOT_DOWNLOADED:
                downloadableIcon.alpha = 1;
                purchasableIcon.alpha = 0;
                break;
            case DLC.PictureSetStatus.NOT_UNPACKED:
            case DLC.PictureSetStatus.DOWNLOADING:
                downloadableIcon.alpha = 1;
                purchasableIcon.alpha = 0;
                break;
            case DLC.PictureSetStatus.AVAILABLE:
                downloadableIcon.alpha = 0;
                purchasableIcon.alpha = 0;
                break;
            default:
                break;
        }
        // Applied after the switch, so a purchasable set shows the purchase icon whatever its
        // status; an AVAILABLE set with CouldBePurchased true and SuppressStatusPaid false ends
        // with the download icon hidden and the purchase icon shown.
        if (set.CouldBePurchased && !set.SuppressStatusPaid)
        {
            downloadableIcon.alpha = 0;
            purchasableIcon.alpha = 1;
        }
    }

    public void SetCost(string costString)
    {
        costText.text = costString;
    }
}
