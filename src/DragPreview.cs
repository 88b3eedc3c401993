/*
 * Lets the user drag a window with the mouse. On release it pulls the window back if the Interect
 * rectangle has fully left the Parent rectangle. Mouse down stores the offset from pointer to
 * window, so the grab point stays under the pointer while dragging.
 */
using UnityEngine;

public class DragPreview : MonoBehaviour {
    public RectTransform WindowDrag;
    public Vector3 Offset;
    public RectTransform Parent;
    public RectTransform Interect;

    private bool _isVisible = true;
    void Awake() {
		
    }
    void OnMouseDown()
    {
        Offset = WindowDrag.transform.position - getPointerPosition();
    }
    void OnMouseDrag()
    {
        _dragTo(getPointerPosition());
    }
    void OnMouseUp()
    {
        ReturnOnScreen();
    }
    public void ReturnOnScreen()
    {
        float x = WindowDrag.transform.position.x;
        float y = WindowDrag.transform.position.y;
        Vector3[] InterectCorners = new Vector3[4];
        Vector3[] ParentCorners = new Vector3[4];
        Interect.GetWorldCorners(InterectCorners);
        Parent.GetWorldCorners(ParentCorners);
        // World corners run bottom-left, top-left, top-right, bottom-right, so this fires only
        // when Interect lies wholly left of Parent. For example, a right edge at -5 with Parent's
        // left at 0 moves the window 5 right, leaving the edges flush.
        if(InterectCorners[2].x < ParentCorners[0].x)
        {
            _isVisible = false;
            x += ParentCorners[0].x - InterectCorners[2].x;
        }
        if (InterectCorners[3].y > ParentCorners[1].y)
        {
            y -= InterectCorners[3].y - ParentCorners[1].y;
            _isVisible = false;
        }
        if (InterectCorners[1].x > ParentCorners[2].x)
        {
            x -= InterectCorners[1].x - ParentCorners[2].x;
            _isVisible = false;
        }
        if (InterectCorners[1].y < ParentCorners[3].y)
        {
            y += ParentCorners[3].y - InterectCorners[1].y;
            _isVisible = false;
        }
        if (!_isVisible)
        {
            WindowDrag.transform.position = new Vector3(x, y, WindowDrag.transform.position.z);
            _isVisible = true;
        }
    }
    //To detect pointer's position
    Vector3 getPointerPosition()
    {
        // Depth 1 puts the point one unit in front of the main camera.
        return (Camera.main.ScreenToWorldPoint(
            new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1)));
    }

    void _dragTo(Vector3 pointMouse)
    {
        WindowDrag.transform.position = pointMouse + Offset;
    }
}
