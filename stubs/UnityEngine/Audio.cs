// Stands in for Unity's AudioClip and AudioSource: playing lasts the clip's length (loop keeps playing).
namespace UnityEngine;

public class AudioClip : Object
{
    public float length { get; internal set; }

    public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
    {
        return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    }
}

public class AudioSource : Behaviour
{
    private bool playing;
    private float startedAt, pausedAt = -1f;

    public AudioClip clip { get; set; }
    public bool mute { get; set; }
    public bool loop { get; set; }
    public float volume { get; set; } = 1f;

    public bool isPlaying
    {
        get { return playing && pausedAt < 0f && clip != null && (loop || Time.time - startedAt < clip.length); }
    }

    public float time
    {
        get
        {
            if (clip == null || !playing) return 0f;
            float t = (pausedAt >= 0f ? pausedAt : Time.time) - startedAt;
            return loop && clip.length > 0f ? t % clip.length : Mathf.Min(t, clip.length);
        }
        set { startedAt = (pausedAt >= 0f ? pausedAt : Time.time) - value; }
    }

    public void Play() { playing = true; pausedAt = -1f; startedAt = Time.time; }
    public void Stop() { playing = false; pausedAt = -1f; }
    public void Pause() { if (isPlaying) pausedAt = Time.time; }
    public void PlayOneShot(AudioClip clip) { }
    public void PlayOneShot(AudioClip clip, float volumeScale) { }
}
