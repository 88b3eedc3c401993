/*
 * Settings panel for music and sound: it loads the stored audio state into the music player,
 * mirrors it on a loop toggle and two volume sliders, and writes changes back. Handlers are
 * registered first, then the controls are filled in, and initialized is set last.
 */
using UnityEngine;
using System.Collections;

public class GameSettings : MonoBehaviour {

    public UIStretch Stretch;
    private bool initialized = false;

    public UIToggle StateButtonLoop;
    public UISlider SliderMusic;
    public UISlider SliderSound;

   

	// Use this for initialization
    void Awake()
    {
        Stretch.uiCamera = UnityEngine.Camera.main;
    }
    
    // Use this for initialization
	IEnumerator Start () {
        // Waits one frame, which gives MusicPlayer.Source and SoundsSource time to be ready before
        // they are read.
        yield return new WaitForEndOfFrame();

        StateButtonLoop.onChange.Add(new EventDelegate(ChangeStateLoop));
        SliderMusic.onChange.Add(new EventDelegate(OnMusicChange));
        SliderSound.onChange.Add(new EventDelegate(OnSoundChange));

        GetState();
        // Setting the control values fires their onChange handlers, but initialized is still false
        // here, so those handlers ignore these writes.
        StateButtonLoop.value = MusicPlayer.Source.loop;
        SliderMusic.value = MusicPlayer.MusicVolume;
        SliderSound.value = MusicPlayer.SoundVolume;
        initialized = true;
	}

    public void Close()
    {
        Destroy(gameObject);
    }

    public void ChangeStateLoop()
    {
        if (initialized)
        {
            MusicPlayer.Instance.Loop();
            SaveState();
        }
       
    }
    public void SetPrevSong()
    {
        MusicPlayer.Instance.Prev();
        SaveState();
    }
    public void SetNextSong()
    {
        MusicPlayer.Instance.Next();
        SaveState();
    }

    /// <summary>
    /// Applies the stored mute, volume, loop and song settings to the two audio sources.
    /// </summary>
    void GetState()
    {
        MusicPlayer.Source.mute = !MusicPlayer.isMusicEnabled;
        MusicPlayer.Source.volume = MusicPlayer.MusicVolume;
        MusicPlayer.SoundsSource.mute = !MusicPlayer.isSoundEnabled;
        MusicPlayer.SoundsSource.volume = MusicPlayer.SoundVolume;
        MusicPlayer.Source.loop = SettingsManager.GetBoolean(SettingsManager.isMusicLoop);
        MusicPlayer.CurrentSong = SettingsManager.GetInt(SettingsManager.CurrentSong);

    }

    /// <summary>
    /// Reads mute and volume back from the sources into MusicPlayer, and persists the loop flag and
    /// current song through SettingsManager.
    /// </summary>
    void SaveState()
    {
        MusicPlayer.isMusicEnabled = !MusicPlayer.Source.mute;
        MusicPlayer.isSoundEnabled = !MusicPlayer.SoundsSource.mute;
        MusicPlayer.MusicVolume = MusicPlayer.Source.volume;
        MusicPlayer.SoundVolume = MusicPlayer.SoundsSource.volume;
        SettingsManager.SetBoolean(SettingsManager.isMusicLoop, MusicPlayer.Source.loop);
        SettingsManager.SetInt(SettingsManager.CurrentSong, MusicPlayer.CurrentSong);
    }


    void OnSoundChange()
    {
        if (initialized)
        {
            MusicPlayer.SoundVolume = SliderSound.value;
            // A volume of exactly 0 switches sound off, and any other value, such as 0.3, switches
            // it on. The slider doesn't call SaveState.
            if (SliderSound.value == 0f)
            {
                MusicPlayer.isSoundEnabled = false;
            }
            else
            {
                MusicPlayer.isSoundEnabled = true;
            }

        }
    }

    void OnMusicChange()
    {
        if (initialized)
        {
            MusicPlayer.MusicVolume = SliderMusic.value;
            // Same rule as for sound: 0 turns music off and any other value turns it on.
            if (SliderMusic.value == 0f)
            {
                MusicPlayer.isMusicEnabled = false;
            }
            else
            {
                MusicPlayer.isMusicEnabled = true;
            }

        }
    }
}
