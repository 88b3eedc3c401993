/*
 * Keeps one loading screen across scene loads and shows or hides it by setting its alpha. It also
 * hides the Android navigation UI on wake and whenever the app regains focus.
 */
using UnityEngine;
using Assets.Scripts.Shared;

public class LoadingScreen : MonoBehaviour {

    private static LoadingScreen _instance;
    public static LoadingScreen Instance
    {
        get { return _instance; }
    }

    AnimatedAlpha animatedAlpha;
    UIPanel _panel;

    void Awake()
    {
        // A second copy is destroyed immediately, so the first instance stays the only one.
        if (Instance != null && Instance != this)
        {
            DestroyImmediate(gameObject, true);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            _instance = this;
            animatedAlpha = GetComponent<AnimatedAlpha>();
            _panel = GetComponent<UIPanel>();
            HideAndroidSystemUI.DisableNavUI();
        }
    }

    public void ShowLoadingScreen()
    {
        animatedAlpha.alpha = 1f;
        // The panel refresh makes the new alpha show at once.
        _panel.Refresh();
    }

    public void HideLoadingScreen()
    {
        animatedAlpha.alpha = 0f;
    }
    
    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            HideAndroidSystemUI.DisableNavUI();
        }
    }
}
