/*
 * Binds the music toggles and buttons to the global MusicPlayer and stores the results through
 * SettingsManager. Start loads the saved mute, loop, volume and song settings into the player,
 * then sets the toggles to match. Only after that does it set initialized, so any change callbacks
 * fired by those assignments neither toggle the player nor save state. Every later change calls
 * MusicPlayer and saves all three settings; a mute change also refreshes the indicator object.
 */
using UnityEngine;

public class MusicButtonBehaviourNGUI : MonoBehaviour
{
    public MenuMusicPlayerNGUI menuMusic;
    private bool initialized = false;
    public GameObject ButtonPlayer;
    public UIToggle StateButtonMute;
    public UIToggle StateButtonLoop;

    private void Awake()
    {
        // Shows the indicator from the saved mute setting before Start has applied that setting to
        // the player.
        _replacePictureSound();
    }

    // Use this for initialization
    private void Start()
    {
        StateButtonLoop.onChange.Add(new EventDelegate(ChangeStateLoop));
        StateButtonMute.onChange.Add(new EventDelegate(ChangeStateMute));
        StateButtonMute.onChange.Add(new EventDelegate(menuMusic.CloseWindowNotMute));
        
        GetState();
        
        // The toggles show the inverse of the player flags: a checked mute toggle means sound is
        // playing, and a checked loop toggle means looping is off.
        StateButtonMute.value = !MusicPlayer.Source.mute;
        StateButtonLoop.value = !MusicPlayer.Source.loop;
        
        initialized = true;
    }

    public void StateChanged()
    {
        if (!initialized)
        {
            return;
        }

    }

    public void ChangeStateMute()
    {
        if (initialized)
        {
            // SaveState reads the player state after Mute, so the stored value reflects the effect
            // of the call, and the indicator then reads that stored value.
            MusicPlayer.Instance.Mute();
            SaveState();
            _replacePictureSound();
        }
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
        // Saves after switching so that the new CurrentSong index is kept for the next start.
        MusicPlayer.Instance.Prev();
        
        SaveState();
    }

    public void SetNextSong()
    {
        MusicPlayer.Instance.Next();
        
        SaveState();
    }
    
    private void GetState()
    {
        // Only reads settings into the player; nothing is written back here.
        MusicPlayer.Source.mute = SettingsManager.GetBoolean(SettingsManager.isMusicMuted);
        MusicPlayer.Instance.FixDifferentPlayer();
        MusicPlayer.Source.volume = MusicPlayer.MusicVolume;
        MusicPlayer.SoundsSource.volume = MusicPlayer.SoundVolume;
        MusicPlayer.Source.loop = SettingsManager.GetBoolean(SettingsManager.isMusicLoop);
        MusicPlayer.CurrentSong = SettingsManager.GetInt(SettingsManager.CurrentSong);
    }
	
    private void SaveState()
    {
        SettingsManager.SetBoolean(SettingsManager.isMusicMuted, MusicPlayer.Source.mute);
        SettingsManager.SetBoolean(SettingsManager.isMusicLoop, MusicPlayer.Source.loop);
        SettingsManager.SetInt(SettingsManager.CurrentSong, MusicPlayer.CurrentSong);
    }

    private void _replacePictureSound()
    {
        // The indicator is active exactly when the saved mute setting is true. Because it reads
        // the setting and not the player, it must run after SaveState to show a new change.
        if(SettingsManager.GetBoolean(SettingsManager.isMusicMuted))
        {
            ButtonPlayer.SetActive(true);
        }
        else
        {
            ButtonPlayer.SetActive(false);
        }
    }
}
