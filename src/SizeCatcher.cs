/*
 * Resizes the Target widget to the bounds of Victim's widgets and fits Collider to the result, in
 * edit mode as well as play mode. Setting Redraw asks for a resize, and Start sets it so the first
 * Update always does one. That Update resizes, runs the redraw-finished callbacks and makes
 * InterceptorParentWidget opaque. The next Update measures the collider size once more through
 * _innerSize.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class SizeCatcher : MonoBehaviour
{ 
    public Transform Victim;
    public UIWidget Target;

    public BoxCollider Collider;
    [SerializeField]
    public bool Redraw;
    private bool _innerSize = false;
    public UIWidget InterceptorParentWidget;

    private List<EventDelegate> Events = new List<EventDelegate>();

    void Start () 
    { 
        Redraw = true;
    }
  
    void Update () 
    {
        if (Redraw)
        {
            UpdateSize();
            EventDelegate.Execute(Events);

            if (InterceptorParentWidget != null)
            {
                InterceptorParentWidget.alpha = 1;
            }
        }

        if (_innerSize)
        {
            UpdateCollider();
        }
    }

    /// <summary>
    /// Clearing first means only the latest callback is kept.
    /// </summary>
    public void SetOnRedrawFinished(EventDelegate onRedrawFinished)
    {
        Events.Clear();
        EventDelegate.Add(Events, onRedrawFinished);
    }

    private  void UpdateSize()
    {
        var widgetBounds = NGUIMath.CalculateRelativeWidgetBounds(Victim);

        // The cast binds before the multiply, so extents of 10.6 give 10*2 = 20, not 21.
        var width = (int) widgetBounds.extents.x*2;
        var height = (int) widgetBounds.extents.y*2;

        Target.SetDimensions(width, height);
        Collider.size = NGUIMath.CalculateRelativeWidgetBounds(Target.transform).extents*2;
        Redraw = false;

        _innerSize = true;
    }

    private void UpdateCollider()
    {
        Collider.size = NGUIMath.CalculateRelativeWidgetBounds(Target.transform).extents * 2;
        _innerSize = false;
    }
}
