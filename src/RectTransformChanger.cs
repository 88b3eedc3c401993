/*
 * Moves a widget's bottom anchor based on the no-ads purchase, the active scene and the device
 * type. Awake stores the single instance and applies the position; the static СhangePosition
 * applies it again later through that instance, if one exists.
 */
using UnityEngine;
using System.Collections;
using SmartLocalization;
using UnityEngine.SceneManagement;

public class RectTransformChanger : MonoBehaviour
{
    private static RectTransformChanger _instance;

    [HideInInspector]
    public float bottomPositionWithAds;
    private UIWidget _widget;
    
    [HideInInspector] public bool IsAds;

    public static RectTransformChanger Instance
    {
        get{ return _instance; }
    }

    void Awake()
    {
        _instance = this;
        _widget = gameObject.GetComponent<UIWidget> ();
        changePosition ();
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.21f);
    }

    public static void СhangePosition()
    {
        if (_instance != null)
        {
            _instance.changePosition();
        }
    }
    
    /// <summary>
    /// With ads the bottom sits at bottomPositionWithAds; once no-ads is bought it sits at 0.14,
    /// or 0 in scene 1.
    /// </summary>
    public void changePosition()
    {
        // bottomPositionWithAds changes only in scene 2 and otherwise keeps its current value.
        // Example: a smartphone in scene 2 without no-ads gets 0.3604167.
        var isNoAdsPurchased = AdsManager.isNoAdsPurchased;
        ChangeBottomPositionWithADS();
        IsAds = !isNoAdsPurchased;
        changeOffsetMin(isNoAdsPurchased ?
            (SceneManager.GetActiveScene().buildIndex != 1 ? 0.14f : 0) : bottomPositionWithAds);
    }

    void ChangeBottomPositionWithADS()
    {
        if (ScreenSizeHelper.isSmartphone())
        {
            var scene = SceneManager.GetActiveScene();
            if (scene.buildIndex == 2)
            {
                bottomPositionWithAds = 0.3604167f;
            }
        }
        else
        {
            if (SceneManager.GetActiveScene().buildIndex == 2)
            {
                bottomPositionWithAds = 0.32f;
            }
        }
    }

    private void changeOffsetMin(float position)
    {
        if (_widget != null)
        {
            // Sets a relative bottom anchor with no pixel offset, then recomputes the anchors
            // right away.
            _widget.bottomAnchor.Set(position, 0f);
            _widget.ResetAndUpdateAnchors();
        }
    }
}
