/*
 * Keeps a scrolling banner carousel in step with whichever banner is centred. Awake caches the
 * scroll view, the child grid and its centring component, then subscribes to their momentum and
 * centring events and to the static BannerBehaviour.LoadStop event. OnDestroy removes the same
 * handlers; without that, the static event would keep calling into a destroyed object. Whenever a
 * banner is centred or loading stops, enableBanner enables the button only on the centred banner.
 */
using System;
using UnityEngine;

public class BannersSetManager : MonoBehaviour
{
    private UIScrollView _scroll;
    private UIGrid _grid;
    private UICenterOnChild _centerScroll;

    public bool IsCalled = false;

    void Awake()
    {
        _scroll = GetComponent<UIScrollView>();
        _grid = GetComponentInChildren<UIGrid>();
        _centerScroll = _grid.GetComponent<UICenterOnChild>();

        _scroll.onMomentumMove += onMomentumMove;
        _centerScroll.onCenter += callbackOnCenterBanner;

        BannerBehaviour.LoadStop += enableBanner;
    }


    void onMomentumMove()
    {
        // Nothing in this class resets the flag, so once a momentum move has happened it stays
        // true.
        IsCalled = true;
    }

    private int _gridChild;

    public void UpdateGrid()
    {
        if (_grid == null)
           _grid = GetComponentInChildren<UIGrid>();

        // Reorders the wrap-content children first, so that Reposition lays them out in the sorted
        // order.
        _grid.GetComponent<UIWrapContent>().SortBasedOnScrollMovement();
        _grid.Reposition();
    }

    public void UpdateGridAndResetScroll()
    {
        UpdateGrid();

        // Runs after the grid update so that the scroll position is reset against the new layout.
        _scroll.ResetPosition();
    }

    public void Next(Transform nextObject)
    {
        _centerScroll.Recenter();
        _centerScroll.CenterOn(nextObject);
    }

    public bool IsCurrentBanner(GameObject currentBanner)
    {
        return object.Equals(currentBanner, _centerScroll.centeredObject);
    }

    void enableBanner()
    {
        foreach (Transform child in _grid.GetChildList())
        {
            BannerBehaviour banner = child.GetComponent<BannerBehaviour>();

            // At most one child matches the centred object. When nothing is centred,
            // centeredObject is null and every banner's button is disabled.
            banner.SetEnableButton(object.Equals(_centerScroll.centeredObject, child.gameObject));
        }
    }

    void callbackOnCenterBanner(GameObject centerObj)
    {
        enableBanner();
    }

    void OnDestroy()
    {
        _scroll.onMomentumMove -= onMomentumMove;
        _centerScroll.onCenter -= callbackOnCenterBanner;

        BannerBehaviour.LoadStop -= enableBanner;

        StopAllCoroutines();
    }
}
