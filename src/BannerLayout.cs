using UnityEngine;
using DLC;

/// <summary>
/// Fills a banners section with a banner per store banner not yet bought and starts their
/// rotation. A banners section without banners is hidden, as a pack section without packs is.
/// </summary>
public class BannerLayout
{
    private GameObject _bannerPrefab;

    public BannerLayout(GameObject bannerPrefab)
    {
        _bannerPrefab = bannerPrefab;
    }

    public void CreateBanners(SectionBehaviour section, StoreSection storeSection)
    {
        if (storeSection.ContentType != StoreSectionContentType.BANNERS_SET)
        {
            return;
        }

        foreach (StoreBanner banner in storeSection.Banners.FindAll(item => !DLC.Purchases.GoodOldPuzzlesStore.isItemPurchased(item.ItemID)))
        {
            GameObject bannerObject = NGUITools.AddChild(section.itemsList.gameObject, _bannerPrefab);
            bannerObject.GetComponent<BannerBehaviour>().SetBannerProperties(banner);
            section.bannersList.Add(bannerObject);
        }

        if (section.bannersList.Count > 0)
        {
            section.StartChangeBanners();
        }
        else
        {
            section.gameObject.SetActive(false);
        }
    }
}
