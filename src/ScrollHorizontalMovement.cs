/*
 * Sizes a scroller item's widget for the ad banner and turns a release on the item into either a
 * snap to that item or a game start. Start records the widget's original height so ChangeSize can
 * shrink it while ads show and restore it otherwise. Update calls ChangeSize once after ads turn
 * off. On release, an item that is not the current screen becomes current through
 * ScrollHorizontalSnap, while a held release on the current item that is not part of a drag starts
 * the game.
 */
using UnityEngine;

public class ScrollHorizontalMovement : MonoBehaviour
{
    [SerializeField]
    private ImageBehavior imageBehavior;
    private UIDragScrollView _dragScrollView;
    private UIWidget _widget;
    private bool isSizeChangeAfterPurchase = false;
    private readonly float _minTime = 0.2f;
    private int _height;
    private float _timePress;
    private ScrollHorizontalSnap _scrollHorizontalSnap;

    private void Start()
    {
        _dragScrollView = GetComponent<UIDragScrollView>();
        _dragScrollView.scrollView = transform.parent.parent.GetComponent<UIScrollView>();
        _scrollHorizontalSnap = transform.parent.parent.GetComponent<ScrollHorizontalSnap>();
        _widget = GetComponent<UIWidget>();
        _height = _widget.height;
        ChangeSize();
    }

    public void ChangeSize()
    {
        if (RectTransformChanger.Instance.IsAds)
        {
            // The shrink is taken from the current height, so 400 with bottomPositionWithAds 0.1
            // gives 400 - 40 = 360.
            _widget.height = (int)(_widget.height - (_widget.height * RectTransformChanger.Instance.bottomPositionWithAds));
        }
        else
        {
            _widget.height = _height;
        }
    }

    void Update()
    {
        if (!isSizeChangeAfterPurchase)
        {
            if (!RectTransformChanger.Instance.IsAds) // ads off 
            {
                ChangeSize();
                isSizeChangeAfterPurchase = true;
            }
        }
    }

    /// <summary>
    /// NGUI calls this with true on press and false on release, so the press time is stored and the
    /// click is judged on release.
    /// </summary>
    private void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            _timePress = Time.time;
            return;
        }
        if (imageBehavior.ImageId != _scrollHorizontalSnap.CurrentScreen)
        {
            _scrollHorizontalSnap.GetCurrentCenter();
            _scrollHorizontalSnap.UpdateScrollerTextures(imageBehavior.ImageId);
        }
        else
        {
            // Only a press held longer than _minTime (0.2 s) that is not part of a drag counts as
            // a tap that starts the game.
            if ((Time.time - _timePress) > _minTime && !_dragScrollView.scrollView.isDragging)
            {
                UIManager.Instance.StartGameInClickPicture(); 
            }
        }
    }
}
