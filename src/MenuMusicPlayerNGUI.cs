/*
 * Shows and hides a music player panel through its alpha and keeps the on/off button sprites in
 * step with the panel state and with whether MusicPlayer's source is muted. Releasing a press on
 * this object toggles the panel. A global UICamera.onPress listener, added in Awake and removed in
 * OnDestroy, closes the open panel when an object tagged CloseMusicPlayer is pressed.
 */
using UnityEngine;

public class MenuMusicPlayerNGUI : MonoBehaviour
{
    public UIWidget playerWidjet;
    public GameObject buttonON;
    public GameObject buttonOF;

    public string ButtonSoundOnActive;
    public string ButtonSoundOnDontActive;

    public string ButtonSoundOffActive;
    public string ButtonSoundOffDontActive;

    private UISprite imageOn;
    private UISprite imageOff;

    private bool _activeMenu;

    private void Awake()
    {
        playerWidjet.alpha = 0f;

        imageOn = buttonON.GetComponent<UISprite>();
        imageOff = buttonOF.GetComponent<UISprite>();

        AddCameraListener();
    }

    /// <summary>
    /// The alpha is chosen from the old _activeMenu before it flips, so an open panel hides and a
    /// closed one shows.
    /// </summary>
    public void EnableMusicPlayer()
    {
        if (_activeMenu)
        {
            playerWidjet.alpha = 0f;
        }
        else
        {
            playerWidjet.alpha = 1f;
        }

        _activeMenu = !_activeMenu;

        ReplacePicture();
    }

    private void AddCameraListener()
    {
        UICamera.onPress += OnPresss;
    }

    private void RemoveCameraListener()
    {
        UICamera.onPress -= OnPresss;
    }

    private void OnPresss(GameObject sender, bool isPressed)
    {
        if (_activeMenu && isPressed)
        {
            if (sender.CompareTag("CloseMusicPlayer"))
            {
                CloseWindow();
            }
        }
    }

    /// <summary>
    /// Closes the panel only while the music source is muted; otherwise nothing happens.
    /// </summary>
    public void CloseWindowNotMute()
    {
        if (MusicPlayer.Source.mute)
        {
            CloseWindow();
        }
    }

    /// <summary>
    /// Changes only the sprite of the button for the current mute state and leaves the other as it
    /// was; the active variants are used while the panel is open.
    /// </summary>
    public void ReplacePicture()
    {
        if (!MusicPlayer.Source.mute)
        {
            imageOn.spriteName = _activeMenu ? ButtonSoundOnActive : ButtonSoundOnDontActive;
            imageOn.Update();
        }
        else
        {
            imageOff.spriteName = _activeMenu ? ButtonSoundOffActive : ButtonSoundOffDontActive;
            imageOff.Update();
        }
    }

    public void CloseWindow()
    {
        playerWidjet.alpha = 0f;
        _activeMenu = false;
        ReplacePicture();
    }

    void OnDestroy()
    {
        RemoveCameraListener();
    }

    private void OnMusicPlayerButtonCLick(bool isPressed)
    {
        if (!isPressed)
        {
            EnableMusicPlayer();
        }
    }

    /// <summary>
    /// NGUI press callback for this object; the toggle happens on release, when isPressed is false.
    /// </summary>
    void OnPress(bool isPressed)
    {
        OnMusicPlayerButtonCLick(isPressed);
    }
}
