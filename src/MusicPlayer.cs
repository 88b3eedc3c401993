/*
 * Keeps one persistent background music player and a second audio source for short effects, with
 * volumes, mute and loop flags stored through SettingsManager. Awake sets up the singleton and
 * both sources and restores the saved track index. Start gathers tracks from Content, downloading
 * any whose local file is smaller than expected, then starts playback, falling back to a bundled
 * track. Each track is read from its local path by a coroutine through WWW, and a failed read
 * moves on to the next loaded track in the current direction. Update advances automatically when a
 * clip ends, while Next and Prev step through the list sorted by track id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DLC;
using DLC.Downloader;
using Assets.Scripts.Shared;

/// <summary>
/// This is the PlayerClass
/// </summary>
public class MusicPlayer : MonoBehaviour
{
    /// <summary>
    /// Effect clips assigned in the Inspector; each is played through SoundsSource by its matching
    /// static method.
    /// </summary>
    [SerializeField]
    private AudioClip puzzleCollision;
    [SerializeField]
    private AudioClip puzzleClickedSound;
    [SerializeField]
    private AudioClip CongratulationsSound;
    [SerializeField]
    private AudioClip MagnetSound;
    [SerializeField]
    private AudioClip MagnetBuySound;
    [SerializeField]
    private AudioClip PigTweakSound;
    [SerializeField]
    private AudioClip ClickPatrick;

    /// <summary>
    /// Which way getNextPlayerPosition searches: RIGHT for Next and automatic advance, LEFT for
    /// Prev.
    /// </summary>
    private enum PLAYER_DIRECTION
    {
        LEFT,
        RIGHT
    }

    /// <summary>
    /// Set by the first instance's Awake; the static sound methods check it for null, so they do
    /// nothing until it exists.
    /// </summary>
    public static MusicPlayer Instance;
    /// <summary>
    /// Source plays the music track and SoundsSource the effects; both sit on the same GameObject
    /// and are set up in InitialiZeSource.
    /// </summary>
    public static AudioSource Source, SoundsSource;
    private const string defaultAdultSong = "5-compressed.mp3";

    /// <summary>
    /// Clip currently in Source; it is destroyed before a new one replaces it, so each load leaves
    /// only one clip alive.
    /// </summary>
    private AudioClip track;
    /// <summary>
    /// The running load coroutine, kept so PlayCurrentSong can dispose it when a new load replaces
    /// it.
    /// </summary>
    private System.Collections.IEnumerator _loading;
    private PLAYER_DIRECTION direction = PLAYER_DIRECTION.RIGHT;
    /// <summary>
    /// Index into _adultPlayer, the id-sorted list, not a track id; restored from settings in
    /// InitialiZeSource and saved after a switch and after a clip starts.
    /// </summary>
    private static int _currentAdultSong;
    public static int CurrentSong
    {
        get
        {
            return _currentAdultSong;
        }
        set
        {
            _currentAdultSong = value;
        }
    }

    /// <summary>
    /// Number of content tracks seen by the last LoadMusic, or 1 after falling back to the bundled
    /// track.
    /// </summary>
    private int _countSong;
    /// <summary>
    /// Set when Update triggers Next and cleared only when a load starts playing, so one finished
    /// clip leads to a single Next call across the frames the load takes.
    /// </summary>
    private bool isCalledNext = false; //Такая реализация только для плавного включения следующего трека при первом запуске. 


    [HideInInspector]
    public bool NeedUpdateMusic = false;

    private bool pausedState = false;
    private bool needChangeSong = false;
    /// <summary>
    /// previous or next track changed  - means starts playing source
    /// </summary>

    private bool initialize = false;

    /// <summary>
    /// Playable tracks, sorted by id and unique by file name; CurrentSong indexes it. Created in
    /// Start, so it does not exist before then.
    /// </summary>
    private List<SoundTrackInfo> _adultPlayer;

    /// <summary>
    /// Keeps a single player across scenes: a later copy destroys itself at once, and the first one
    /// persists and builds the audio sources if no earlier instance did.
    /// </summary>
    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
            if (Source == null)
            {
                InitialiZeSource();
            }
        }
    }

    /// <summary>
    /// Order matters: the list must exist before LoadMusic fills it, and LoadMusic adds
    /// already-downloaded tracks synchronously, so PlayDefaultMusic can see them.
    /// </summary>
    void Start()
    {
        ContentLoader.OnFetchCompleted += OnContentFetchCompleted;

        direction = PLAYER_DIRECTION.RIGHT;
        _adultPlayer = new List<SoundTrackInfo>();

        NeedUpdateMusic = false;

        LoadMusic();

        PlayDefaultMusic();
    }

    private void OnDestroy()
    {
        ContentLoader.OnFetchCompleted -= OnContentFetchCompleted;
    }

    /// <summary>
    /// A later successful fetch reruns LoadMusic; tracks already in the list are replaced by file
    /// name rather than added twice.
    /// </summary>
    private void OnContentFetchCompleted(bool isComplete)
    {
        if (isComplete)
        {
            LoadMusic();
        }
    }

    /// <summary>
    /// These static wrappers let any script play an effect; with no instance yet they do nothing.
    /// </summary>
    public static void PlayPuzzleGroupSound()
    {
        if (Instance != null)
        {
            Instance.PlayOneShotSound(Instance.puzzleCollision);
        }
    }

    public static void PlayCongratulationsSound()
    {
        if (Instance != null)
        {
            Instance.PlayOneShotSound(Instance.CongratulationsSound);
        }
    }

    /// <summary>
    /// Skips the click while any effect is still playing on SoundsSource, so rapid placements do
    /// not stack.
    /// </summary>
    public static void PlayPuzzlePutToFieldSound()
    {
        if (Instance != null && !SoundsSource.isPlaying)
        {
            Instance.PlayOneShotSound(Instance.puzzleClickedSound);
        }
    }

    public static void PlayMagnetSound()
    {
        if (Instance != null)
        {
            Instance.PlayOneShotSound(Instance.MagnetSound);
        }
    }

    public static void PlayMagnetBuySound()
    {
        if (Instance != null)
        {
            Instance.PlayOneShotSound(Instance.MagnetBuySound);
        }
    }

    public static void PLayPigTweakSound()
    {
        if (Instance != null)
        {
            Instance.PlayOneShotSound(Instance.PigTweakSound);
        }
    }

    public static void PlayClickPatrickSound()
    {
        if (Instance != null)
        {
            Instance.PlayOneShotSound(Instance.ClickPatrick);
        }
    }

    /// <summary>
    /// PlayOneShot layers the clip over others on the same source; a muted effects source plays
    /// nothing here.
    /// </summary>
    protected void PlayOneShotSound(AudioClip Sound)
    {
        if (!SoundsSource.mute)
        {
            SoundsSource.PlayOneShot(Sound);
        }
    }

    /// <summary>
    /// Plays the saved index when it lies inside the list; otherwise it resets to index 0, adds the
    /// bundled track with id 0 and plays whatever sorts to the front. For example, a saved index 3
    /// with two listed tracks falls back.
    /// </summary>
    private void PlayDefaultMusic()
    {
        if (_adultPlayer.Count > 0 && CurrentSong < _adultPlayer.Count)
        {
            PlayCurrentSong();
        }
        else
        {
            _countSong = 1;
            CurrentSong = 0;
            InitDefaultTracks();
            PlayCurrentSong();
        }
    }

    private void InitDefaultTracks()
    {
        // Marked default so isTrackLoaded and _loadLocal skip the size check against TrackLength,
        // which stays 0 here.
        SoundTrackInfo track0Info = new SoundTrackInfo()
        {
            Filename = defaultAdultSong,
            id = 0,
            isTrackDefault = true
        };
        // The bundled track sits at the root of StreamingAssets, not in the Music folder. A plain
        // path gets the file scheme the loader needs; Android's path already has its own.
        track0Info.LocalStoragePath = System.IO.Path.Combine(Application.streamingAssetsPath, track0Info.Filename);
        if (!track0Info.LocalStoragePath.Contains("://"))
        {
            track0Info.LocalStoragePath = "file://" + track0Info.LocalStoragePath;
        }
        AddTrackToPlayer(track0Info);
    }

    /// <summary>
    /// A clip that stopped on its own, with the app active, music unmuted and not looping, moves to
    /// the next track. initialize stays false until the first Play call, so nothing advances before
    /// music has started.
    /// </summary>
    void Update()
    {
        if (Source.clip != null && !pausedState && !Source.isPlaying && initialize)
        {
            if (!Source.mute && !Source.loop)
            {
                if (isCalledNext == false)
                {
                    isCalledNext = true;
                    Next();
                }
            }
        }
    }

    /// <summary>
    /// Recorded so Update does not treat audio halted by the pause as a finished track.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        pausedState = pauseStatus;
    }

    private void PlayCurrentSong()
    {
        // This stops an earlier load that has not finished, so it cannot replace the clip
        // requested now. A stopped load never leaves its using block, so its loader is disposed here.
        StopAllCoroutines();
        if (_loading != null)
        {
            ((IDisposable)_loading).Dispose();
        }
        // needToPlay is set, so the clip starts as soon as it has been read.
        _loading = _loadLocal(CurrentSong, true);
        StartCoroutine(_loading);
    }

    /// <summary>
    /// Marks the player as started, which enables auto-advance in Update.
    /// </summary>
    public void Play(AudioClip track)
    {
        initialize = true;

        Source.clip = track;
        Source.Play();
    }

    public void Next()
    {
        direction = PLAYER_DIRECTION.RIGHT;
        PlayPreviousOrNextTrack();
    }


    /// <summary>
    /// Switches only when the chosen index is loaded; otherwise nothing starts. The new index is
    /// saved before its load has finished.
    /// </summary>
    private void PlayPreviousOrNextTrack()
    {
        int songIndex = getNextPlayerPosition();

        if (_adultPlayer[songIndex].isTrackLoaded)
        {
            CurrentSong = songIndex;
            PlayCurrentSong();
            SettingsManager.SetInt(SettingsManager.CurrentSong, CurrentSong);
        }
    }

    /// <summary>
    /// Searches circularly from the current index for a loaded track. With four tracks, current 2
    /// and only 0 and 2 loaded, RIGHT checks 3 and then wraps to return 0; LEFT checks 1, then 0,
    /// and returns 0. The wrap loops include the current index, so with no other loaded track the
    /// search returns the current one.
    /// </summary>
    private int getNextPlayerPosition()
    {
        if (_adultPlayer.Count > 1)
        {
            if (direction == PLAYER_DIRECTION.RIGHT)
            {
                for (int i = CurrentSong + 1; i < _adultPlayer.Count; i++)
                {
                    if (_adultPlayer[i].isTrackLoaded)
                        return i;
                }

                for (int i = 0; i <= CurrentSong; i++)
                {
                    if (_adultPlayer[i].isTrackLoaded)
                        return i;
                }

                return CurrentSong;
            }
            else
            {
                for (int i = CurrentSong - 1; i >= 0; i--)
                {
                    if (_adultPlayer[i].isTrackLoaded)
                        return i;
                }

                for (int i = _adultPlayer.Count - 1; i >= CurrentSong; i--)
                {
                    if (_adultPlayer[i].isTrackLoaded)
                        return i;
                }
                return CurrentSong;
            }
        }
        return CurrentSong;        
    }

    public void Prev()
    {
        direction = PLAYER_DIRECTION.LEFT;
        PlayPreviousOrNextTrack();
    }

    /// <summary>
    /// Toggles only the live source; unlike isMusicEnabled it does not store the muted flag.
    /// </summary>
    public void Mute()
    {
        Source.mute = !Source.mute;
        FixDifferentPlayer();
    }

    /// <summary>
    /// The loop flag is persisted; while it is set, Update never advances.
    /// </summary>
    public void Loop()
    {
        Source.loop = !Source.loop;
        SettingsManager.SetBoolean(SettingsManager.isMusicLoop, Source.loop);
    }

    /// <summary>
    /// When music is audible but its volume reads 0, this restores the default volume so unmuting
    /// is heard. MusicVolume reads 0 whenever the stored muted flag is set.
    /// </summary>
    public void FixDifferentPlayer()
    {
        if (!Source.mute && MusicVolume == 0)
        {
            MusicVolume = Constants.DEFAULT_VOLUME_MUSIC;
        }
    }

    /// <summary>
    /// Replacing in place keeps the list position; only a new entry triggers the sort by id.
    /// </summary>
    private void AddTrackToPlayer(SoundTrackInfo trackInfo)
    {
        bool itemExist = _adultPlayer.Exists(item => item.Filename == trackInfo.Filename);
        if (itemExist)
        {
            int index = _adultPlayer.FindIndex(item => item.Filename == trackInfo.Filename);
            _adultPlayer[index] = trackInfo; //update track file information (exp. local storage path)
        }
        else
        {
            _adultPlayer.Add(trackInfo);
            SortPlayerList();
        }
    }

    private void SortPlayerList()
    {
        _adultPlayer.Sort((x, y) => x.id.CompareTo(y.id));
    }

    /// <summary>
    /// Music uses the AudioSource already on the GameObject, and a second one is added so effects
    /// play apart from the track. Called from Awake, so the saved index, volumes and loop flag are
    /// in place before Start.
    /// </summary>
    public void InitialiZeSource()
    {
        Source = GetComponent<AudioSource>();
        SoundsSource = gameObject.AddComponent<AudioSource>();
        CurrentSong = SettingsManager.GetInt(SettingsManager.CurrentSong);
        Source.volume = MusicVolume;
        SoundsSource.volume = SoundVolume;
        Source.loop = SettingsManager.GetBoolean(SettingsManager.isMusicLoop);
    }

    /// <summary>
    /// A missing key counts as enabled; the stored key holds the muted flag, so the setter writes
    /// the inverse.
    /// </summary>
    public static bool isMusicEnabled
    {
        get
        {
            if (!SettingsManager.HasKey(SettingsManager.isMusicMuted))
            {
                return true;
            }

            return !SettingsManager.GetBoolean(SettingsManager.isMusicMuted);
        }
        set
        {
            SettingsManager.SetBoolean(SettingsManager.isMusicMuted, !value);
            Source.mute = !value;
        }
    }

    public static bool isSoundEnabled
    {
        get
        {
            if (!SettingsManager.HasKey(SettingsManager.isSoundMuted))
            {
                return true;
            }

            return !SettingsManager.GetBoolean(SettingsManager.isSoundMuted);
        }
        set
        {
            SettingsManager.SetBoolean(SettingsManager.isSoundMuted, !value);
            SoundsSource.mute = !value;
        }
    }

    /// <summary>
    /// The first read stores the default volume. When the stored muted flag is set, the stored
    /// volume is overwritten with 0 and 0 is returned, so the earlier level is lost.
    /// </summary>
    public static float MusicVolume
    {
        get
        {
            if (!SettingsManager.HasKey(SettingsManager.volumeMusic))
            {
                SettingsManager.SetFloat(SettingsManager.volumeMusic, Constants.DEFAULT_VOLUME_MUSIC);
            }
            if(SettingsManager.GetBoolean(SettingsManager.isMusicMuted))
            {
                SettingsManager.SetFloat(SettingsManager.volumeMusic, 0.0f);
                return SettingsManager.GetFloat(SettingsManager.volumeMusic);
            }
            return SettingsManager.GetFloat(SettingsManager.volumeMusic);
        }
        set
        {
            SettingsManager.SetFloat(SettingsManager.volumeMusic, value);
            Source.volume = value;
        }
    }

    /// <summary>
    /// The first read stores the default effects volume; the sound mute flag does not change this
    /// value.
    /// </summary>
    public static float SoundVolume
    {
        get
        {
            if (!SettingsManager.HasKey(SettingsManager.volumeSound))
            {
                SettingsManager.SetFloat(SettingsManager.volumeSound, Constants.DEFAULT_VOLUME_SOUND);
            }

            return SettingsManager.GetFloat(SettingsManager.volumeSound);
        }
        set
        {
            SettingsManager.SetFloat(SettingsManager.volumeSound, value);
            SoundsSource.volume = value;
        }
    }

    #region Load Music

    /// <summary>
    /// Content keys are parsed as integers, which become track ids; _load either queues each track
    /// for download or adds it at once.
    /// </summary>
    public void LoadMusic()
    {
        _countSong = Content.Tracks.Count;

        if (_countSong > 0)
        {
            NeedUpdateMusic = false;

            foreach (var item in Content.Tracks)
            {
                _load(int.Parse(item.Key));
            }

        }
        else
        {
            NeedUpdateMusic = true;
        }
    }

    /// <summary>
    /// A non-default track must also have read as many bytes as its file size reports, so a short
    /// file is skipped. Any failure, including an exception while building the clip, moves on in
    /// the current direction through PlayPreviousOrNextTrack.
    /// </summary>
    private System.Collections.IEnumerator _loadLocal(int index, bool needToPlay)
    {
        if (_adultPlayer[index] != null)
        {
            SoundTrackInfo _trackInfo = _adultPlayer[index];

            using (WWW www = new WWW(_trackInfo.LocalStoragePath))
            {
                // Yielding the WWW makes Unity wait until it finishes; the loop then checks isDone
                // again.
                while (!www.isDone)
                {
                    yield return www;
                }

                if (string.IsNullOrEmpty(www.error) && www.bytesDownloaded > 0)
                {
                    if (_trackInfo.isTrackDefault || www.bytesDownloaded == FileUtils.GetLocalFileSize(_trackInfo.LocalStoragePath))
                    {
                        // The old clip is stopped before it is destroyed, since Source still
                        // refers to it.
                        if (Source.isPlaying)
                        {
                            Source.Stop();
                        }

                        try
                        {
                            if (track != null)
                            {
                                DestroyImmediate(track);
                            }

                            // The arguments ask for a 2D clip that is streamed rather than decoded
                            // all at once.
                            track = www.GetAudioClip(false, true);

                            if (needToPlay)
                            {
                                Play(track);
                                // Clearing this rearms Update's auto-advance for the new clip.
                                isCalledNext = false;
                                SaveCurrentSong();
                            }
                        }
                        catch (Exception e)
                        {
                            Debug.Log("private IEnumerator _loadLocal (int index, bool needToPlay) " + index + " " + needToPlay + " " + e);
                            //Устанавливаем след. трек
                            PlayPreviousOrNextTrack();
                        }
                    }
                    else
                    {
                        //Устанавливаем след. трек
                        PlayPreviousOrNextTrack();
                    }
                }
                else
                {
                    //Устанавливаем след. трек
                    PlayPreviousOrNextTrack();
                }
            }
        }
    }

    private void SaveCurrentSong()
    {
        SettingsManager.SetInt(SettingsManager.CurrentSong, CurrentSong);
    }


    /// <summary>
    /// Compares the local file size with the expected TrackLength. For example, 3,000 bytes on disk
    /// against 5,000 starts a download into the Music folder, while 5,000 or more adds the track
    /// right away. OnDownloadCompleted handles the download result.
    /// </summary>
    private void _load(int index)
    {
        if (Content.Tracks.ContainsKey(index.ToString()))
        {
            Soundtrack track = Content.Tracks[index.ToString()];
            string srcPath = URLManager.GetPathSound(track.TrackUrl, track.FileName);
            string filePath = getTrackPath(track.FileName);
            long localFileSize = FileUtils.GetLocalFileSize(filePath);

            if (localFileSize < track.TrackLength)
            {
                MonoDownloader.Instance.StartDownload(srcPath, filePath, OnDownloadCompleted);
            }
            else
            {
                _AddTrackToList(track, index);
            }
        }
    }

    /// <summary>
    /// Content tracks live in a Music folder under persistentDataPath and are addressed by file
    /// URL, like the bundled one.
    /// </summary>
    private void _AddTrackToList(Soundtrack track, int index)
    {
        SoundTrackInfo _sInfo = new SoundTrackInfo();
        string filePath = getTrackPath(track.FileName);
        _sInfo.id = index;//Для прямой индексации. Чтобы знать по какому index-у достать какой трек, так как словарь
        _sInfo.TrackLength = track.TrackLength;
        _sInfo.LocalStoragePath = "file://" + filePath;
        _sInfo.Filename = track.FileName;
        AddTrackToPlayer(_sInfo);
    }

    private string getTrackPath(string trackName)
    {
        string dirPath = System.IO.Path.Combine(Application.persistentDataPath, "Music");
        return System.IO.Path.Combine(dirPath, trackName);
    }

    /// <summary>
    /// Adds a finished download to the list, where Next and Prev can reach it, but does not start
    /// it. Failed tasks are ignored.
    /// </summary>
    private void OnDownloadCompleted(DownloaderTask task)
    {
        if (task.IsSuccesfull)
        {
            int _index = -1;
            Soundtrack _track = new Soundtrack();
            foreach (var item in Content.Tracks)
            {
                // The track whose local path is the destination is taken.
                if (task.To == getTrackPath(item.Value.FileName))
                {
                    _index = int.Parse(item.Key);
                    _track = item.Value;
                    break;
                }
            }
            _AddTrackToList(_track, _index);
        }
    }
    #endregion
}
