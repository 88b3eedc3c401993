/*
 * Checks music playback and music settings through the menu's music player and the in-game
 * settings window, including what survives GameRun.Restart. The player cycles the bundled track
 * and the downloaded ones and stores the current index in PlayerPrefs. Mute, loop and volumes are
 * kept for the next launch.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MusicTests
{
    /// <summary>
    /// Null whenever the source is not playing.
    /// </summary>
    static string Playing { get { return MusicPlayer.Source.isPlaying ? MusicPlayer.Source.clip.name : null; } }

    [Fact]
    public void BundledTrackPlaysAndNextPreviousSkipToDownloadedTracks()
    {
        GameRun.Start();
        Assert.Equal("5-compressed", Playing);
        // Both tracks are downloaded into Music under the persistent data folder at start.
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Music", "track1.wav")));
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Music", "track2.wav")));
        GameRun.Click("Music Button");
        Assert.Contains("Music Player", GameRun.Screen);
        GameRun.Click("Music Player/Next");
        Assert.Equal("track2", Playing);
        // Index 2 for track2 is stored so the choice can be restored.
        Assert.Equal(2, PlayerPrefs.GetInt(SettingsManager.CurrentSong));
        GameRun.Click("Music Player/Next");
        // Next after the last downloaded track wraps round to the bundled one.
        Assert.Equal("5-compressed", Playing);
        GameRun.Click("Music Player/Previous");
        Assert.Equal("track2", Playing);
        // Eleven seconds outlast track2, after which playback moves on to the bundled track.
        FrameLoop.Run(11);
        Assert.Equal("5-compressed", Playing);
    }
}

public class MusicSettingsTests
{
    [Fact]
    public void MuteAndLoopTogglesAreKeptForTheNextLaunch()
    {
        GameRun.Start();
        GameRun.Click("Music Button");
        GameRun.Click("Music Player/Sound");
        Assert.DoesNotContain("Music Player", GameRun.Screen);      // muting closes the player
        GameRun.Click("Music Button");
        GameRun.Click("Music Player/Loop");
        Assert.True(MusicPlayer.Source.mute);
        Assert.True(MusicPlayer.Source.loop);

        GameRun.Restart();
        Assert.True(MusicPlayer.Source.mute);
        Assert.True(MusicPlayer.Source.loop);
        GameRun.Click("Music Button");
        // After the restart, the dump shows both toggles as [ ] while the source is muted and
        // looping.
        Assert.Contains("Sound [ ]", GameRun.Screen);
        Assert.Contains("Loop [ ]", GameRun.Screen);
        GameRun.Click("Music Player/Sound");
        Assert.False(MusicPlayer.Source.mute);
        // Unmuting brings back a volume of 0.3.
        Assert.Equal(0.3f, MusicPlayer.Source.volume);
    }

    [Fact]
    public void VolumesInTheGameSettingsWindowAreKept()
    {
        GameRun.Start();
        GameRun.Click("Download");
        FrameLoop.Run(5);
        GameRun.Click("New Game");
        FrameLoop.Run(5);
        GameRun.Click("GAME_MENU/btnSettings");
        FrameLoop.Run(1);
        // The music slider starts at the same 0.3.
        Assert.Contains("SliderMusic =0.3", GameRun.Screen);
        GameRun.Slide("SettingsView/SliderMusic", 0.5f);
        // A sound slider of 0 mutes the sounds source, and after a restart its volume reads 0.
        GameRun.Slide("SettingsView/SliderSound", 0f);
        Assert.Equal(0.5f, MusicPlayer.Source.volume);
        Assert.True(MusicPlayer.SoundsSource.mute);

        GameRun.Restart();
        Assert.Equal(0.5f, MusicPlayer.Source.volume);
        Assert.Equal(0f, MusicPlayer.SoundsSource.volume);
    }
}
