/*
 * Tracks which child of a scroll view's grid is centered, stored as a 1-based CurrentScreen,
 * reports changes to UIManager and refreshes item textures around that screen. Update polls the
 * UICenterOnChild for the centered child and watches momentum, so textures refresh once a drag
 * comes to rest; the scroll view's stopped-moving event refreshes them as well. A TexturesManager
 * over the first child is created the first time it is needed and disposed on destroy.
 * JumpToScreen waits half a second and then recenters at once on a grid child or, for the
 * image-of-the-day case, on the item whose ImageFileIndex matches.
 */
using UnityEngine;
using System.Collections;

public class ScrollHorizontalSnap : MonoBehaviour
{
    public bool isPositionEnded = true;
    public float SnapSpeed = 10f;
    public int Screens = 1;
    public GameObject PositionListener;
    public float InertiaCutoffMagnitude = 600f;
    public int CurrentScreen = 1;
    public int StartingScreen = 1;
    [SerializeField]
    private UIGrid packagesGrid;
    private bool _lerp;
    private UIScrollView scrollView;
    private bool _reported;
    private TexturesManager texturesManager;
    private UICenterOnChild centerScroll;

    void Awake()
    {
        centerScroll = GetComponentInChildren<UICenterOnChild>();
        scrollView = GetComponent<UIScrollView>();
    }

    public void UpdateSnapinfo(int size)
    {
        Screens = size;
        UIManager.Instance.OnScrollerPositionChanged(Screens);
        // Screens has just been set to size, so this reports and jumps to the last screen.
        JumpToScreen(Screens);
    }
   
    void Start()
    {
        if (PuzzleDifficultySlider.isInitilize)
        {
            PositionChanged();
        }
        scrollView.onStoppedMoving += onScrollStoppedMoving;

        if (this.CurrentScreen > 1)
        {
           
            JumpToScreen(this.CurrentScreen);
        }
    }

    void Update()
    {
        LoadTexturesOnStopScrolling();
        GetCurrentCenter();
    }

    void OnDestroy()
    {
        StopAllCoroutines();
        if (texturesManager != null)
        {
            texturesManager.Dispose();
        }
        texturesManager = null;
    }

    public void ChangeCurrentScreen(int screen)
    {
        this.CurrentScreen = screen;
    }

    private void LoadTexturesOnStopScrolling()
    {
        try
        {
            // _lerp records that a drag with momentum happened; textures reload only on the first
            // frame where momentum is zero and dragging has stopped, so they update once per flick
            // rather than every frame.
            if (scrollView.currentMomentum.magnitude > 0 && scrollView.isDragging)
            {
                _lerp = true;
            }
            if (_lerp)
            {
                if (scrollView.currentMomentum.magnitude == 0 && !scrollView.isDragging)
                {
                    _lerp = false;
                    UpdateScrollerTextures(CurrentScreen);
                }
            }
        }
        catch
        {
        }
    }

    public void GetCurrentCenter()
    {
        // Sibling index is 0-based and CurrentScreen is 1-based, so a child at index 2 gives
        // screen 3; the change is reported only when the two differ.
        if (centerScroll.centeredObject != null && (centerScroll.centeredObject.transform.GetSiblingIndex() + 1) != CurrentScreen)
        {
            CurrentScreen = centerScroll.centeredObject.transform.GetSiblingIndex() + 1;
            PositionChanged();
        }
    }

    public void PositionChanged()
    {
        if (PositionListener != null)
        {
            // UIManager hears about the position only when a PositionListener is set, as
            // ShowcasePageBehaviour.SetListener does.
            UIManager.Instance.OnScrollerPositionChanged(CurrentScreen);
        }
        _reported = true;
    }

    private void onScrollStoppedMoving()
    {
        // Passing 0 makes UpdateScrollerTextures fall back to CurrentScreen.
        UpdateScrollerTextures(0);
    }

    public void UpdateScrollerTextures(int screen)
    {
        if (texturesManager == null)
        {
            texturesManager = new TexturesManager(gameObject.transform.GetChild(0).gameObject);
        }
        if (screen == 0)
        {
            screen = CurrentScreen;
        }
        texturesManager.UpdateTextures(screen);
    }

    public void UpdateTextureManager()
    {
        if (texturesManager == null)
        {
            texturesManager = new TexturesManager(gameObject.transform.GetChild(0).gameObject);
        }
        texturesManager.UpdateList();
    }

    public void JumpToScreen(int screen, bool needPlayShowCaseAnimation = false)
    {
        StartCoroutine(_showLastPicture(screen, needPlayShowCaseAnimation));
    }

    IEnumerator _showLastPicture(int screen, bool needPlayShowCaseAnimation = false)
    {
        yield return new WaitForSeconds(0.5f);
        RecenterScroll(screen, needPlayShowCaseAnimation);
    }

    private void RecenterScroll(int screen, bool isImageOfDayPackageActive)
    {
        // In the image-of-the-day case, screen - 1 is matched against ImageFileIndex, and a match
        // replaces screen with that item's ImageId. Otherwise screen - 1 indexes the grid's
        // children, so screen 4 picks child 3.
        var item = isImageOfDayPackageActive ? GetLastItemInImageOfTheDayPackage(screen - 1) : null;
        screen = isImageOfDayPackageActive && item != null ? item.ImageId : screen;
            
        var springStrength = centerScroll.springStrength;
        Transform centerItem = null;
        try
        {
            // A missing child or item leaves centerItem null, so only Recenter runs.
            centerItem = isImageOfDayPackageActive ? item.transform : transform.GetChild(0).GetChild(screen - 1);
        }
        catch { }

        // A spring strength of 10000 makes the move to the target effectively instant; the saved
        // strength is put back afterwards so later snapping keeps its configured speed.
        centerScroll.springStrength = 10000f;

        centerScroll.Recenter();

        if (centerItem != null)
        {
            centerScroll.CenterOn(centerItem);   
        }

        centerScroll.springStrength = springStrength;

        CurrentScreen = screen;

        PositionChanged();
        UIManager.Instance.PlayShowCaceAnimation(isImageOfDayPackageActive);

        UpdateScrollerTextures(screen);
    }

    private ImageBehavior GetLastItemInImageOfTheDayPackage(int index)
    {
        var lst = GetComponentsInChildren<ImageBehavior>();
        if (lst != null)
        {
            foreach (var item in lst)
            {
                if (index == item.ImageFileIndex)
                {
                    return item;
                }
            }
        }
        return null;
    }
}
