/*
 * Pans and pinch-zooms the puzzle board by moving and resizing the game and overlay cameras
 * together. Dragging the draggable object moves the game camera opposite to the drag, scaled by
 * the current zoom. Update reads two-finger pinches only when the mode, play state and no-ads
 * purchase allow, and sets the orthographic size within 0.5 to 1. Every position change goes
 * through SetPos, which clamps the view so the game region stays inside the main camera's view.
 * Completing a game resets all three cameras to size 1.
 */
using DLC;
using UnityEngine;

class GameFieldScaler : MonoBehaviour
{
    private const float OrthoZoomSpeedAndroid = 0.006f;
    private const float OrthoZoomSpeedIOS = 0.003f;
    private const float DragSpeedDefault = 1.0f;
    private const float DragSpeedIPhone = 1.5f;
    public GameObject draggable;
    private Camera mainCamera, gameCamera, overlayCamera;
    private Transform _mainCameraTransform, _gameCameraTransform, _overlayCameraTransform;
    /// <summary>
    /// The pinch target: each frame it is eased toward the pointer, and Update moves the camera
    /// there while zooming in.
    /// </summary>
    private Vector3 mousePosOnScale = Vector3.zero;
    /// <summary>
    /// True while two fingers are down; it blocks dragging.
    /// </summary>
    private bool isScaled;


    private static float OrthoZoomSpeed
    {
        get { return OrthoZoomSpeedAndroid; }
    }

    private static float DragSpeed
    {
        get
        {
            return DragSpeedDefault;
        }
    }

    private void Start()
    {
        mainCamera = ServiceLocator.sharedInstance.MainCamera;
        gameCamera = ServiceLocator.sharedInstance.GameCamera;
        overlayCamera = ServiceLocator.sharedInstance.OverlayCamera;
        _mainCameraTransform = mainCamera.transform;
        _gameCameraTransform = gameCamera.transform;
        _overlayCameraTransform = overlayCamera.transform;
        UIEventListener.Get(draggable).onDrag = OnDrag;
    }

    void OnEnable()
    {
        Assets.Scripts.Shared.Statistics.Statistics.OnGameComplete += resetScale;
    }

    void OnDisable()
    {
        Assets.Scripts.Shared.Statistics.Statistics.OnGameComplete -= resetScale;
    }

    void resetScale(object o)
    {
        mainCamera.orthographicSize = 1f;
        gameCamera.orthographicSize = 1f;
        overlayCamera.orthographicSize = 1f;
    }

    private void OnDrag(GameObject sender, Vector2 vector)
    {
        // The drag is negated so the board follows the finger. It is multiplied by the size, so at
        // size 0.5 the camera moves half as far per pixel.
        if (Input.touchCount > 1 || isScaled) return;
        SetPos(_gameCameraTransform.localPosition += new Vector3(-vector.x, -vector.y, 0)
                                  * gameCamera.orthographicSize * DragSpeed);
    }

    private Vector3 mousePos
    {
        get
        {
            // Gives the pointer in world coordinates, divided by the main camera's lossy y scale.
            return (mainCamera.ScreenToWorldPoint(Input.mousePosition))/_mainCameraTransform.lossyScale.y;
        }
    }

    /// <summary>
    /// prevScale holds last frame's size, so a drop to newScale means the view is zooming in.
    /// </summary>
    float prevScale, newScale;
    private bool isCanChangeScale {
        get { return GameState.Mode >= 7 && Puzzle.Instance.IsGamePlaying && AdsManager.isNoAdsPurchased; }
    }

    private void Update()
    {
        if (!isCanChangeScale) return;

        updateScale();

        // Above the smallest size, and only while shrinking, the view moves smoothly toward the
        // pointer; otherwise the current position is clamped again.
        if (gameCamera.orthographicSize > 0.5f && prevScale > newScale)
            SetPos(mousePosOnScale);
        else
            SetPos(_gameCameraTransform.localPosition);

        prevScale = newScale;
    }

    private void updateScale()
    {
        if (Input.touchCount == 2)
        {
            isScaled = true;
            // The lerp factor is the frame time; at 60 fps that is about 0.0167, so the target
            // moves roughly 1.7% of the way to the pointer each frame.
            mousePosOnScale = Vector3.Lerp(_gameCameraTransform.localPosition, mousePos, Time.deltaTime);

            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
            // Example: finger distance goes from 300 to 200, a difference of 100; 100 × 0.006 adds
            // 0.6 to the size, so a size of 0.7 becomes 1.3 and is clamped to 1. Spreading the
            // fingers gives a negative difference and zooms in.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
            newScale = gameCamera.orthographicSize + deltaMagnitudeDiff * OrthoZoomSpeed;
            newScale = Mathf.Max(newScale, 0.5f);
            newScale = Mathf.Min(newScale, 1.0f);
            
            // The main camera is not resized; its size is the bound used by Reposition.
            gameCamera.orthographicSize = newScale;
            overlayCamera.orthographicSize = newScale;
        }
        // With fewer than two touches the pinch ends and dragging is allowed again.
        if (Input.touchCount < 2)
        {
            isScaled = false;
        }
    }

    /// <summary>
    /// Vector3 arguments lose z when they become a Vector2, so both cameras are placed at z 0.
    /// </summary>
    private void SetPos(Vector2 newPos)
    {
        var pos = newPos;
        Reposition(ref pos);     
        _gameCameraTransform.localPosition = pos;
        _overlayCameraTransform.localPosition = pos;
    }

    private void Reposition(ref Vector2 pos)
    {
        // Sizes in world units: width is pixel width × activeHeight / pixel height, height is
        // activeHeight, and both are multiplied by the orthographic size.
        Vector2 worldCameraSize = new Vector2(
                                      mainCamera.pixelRect.width * ServiceLocator.Root.activeHeight / mainCamera.pixelRect.height,
                                      ServiceLocator.Root.activeHeight)*
                                      mainCamera.orthographicSize;
       
        Vector2 worldRegionSize = new Vector2(
                                      gameCamera.pixelRect.width * ServiceLocator.Root.activeHeight / gameCamera.pixelRect.height,
                                      ServiceLocator.Root.activeHeight)*
                                      gameCamera.orthographicSize;

        Vector3 bottomLeft = -worldCameraSize * 0.5f;
        Vector3 topRight = worldCameraSize*0.5f;
        // If the region fills the view on an axis it is centred on it; otherwise its half-size is
        // kept inside the view. Example: view width 2, region width 1 keeps pos.x within -0.5 to
        // 0.5.
        if (worldRegionSize.x >= worldCameraSize.x)
        {
            pos.x = 0;
        }
        else
        {
            pos.x = Mathf.Min(pos.x, topRight.x - worldRegionSize.x * 0.5f);
            pos.x = Mathf.Max(pos.x, bottomLeft.x + worldRegionSize.x * 0.5f);
        }
        if (worldRegionSize.y >= worldCameraSize.y)
        {
            pos.y = 0;
        }
        else
        {
            pos.y = Mathf.Min(pos.y, topRight.y - worldRegionSize.y * 0.5f);
            pos.y = Mathf.Max(pos.y, bottomLeft.y + worldRegionSize.y * 0.5f);
        }
    }
}
