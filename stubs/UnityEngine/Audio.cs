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
    private float startedAt;

    public AudioClip clip { get; set; }
    public bool mute { get; set; }
    public bool loop { get; set; }
    public float volume { get; set; } = 1f;

    public bool isPlaying
    {
        get { return playing && clip != null && (loop || Time.time - startedAt < clip.length); }
    }

    public void Play() { playing = true; startedAt = Time.time; }
    public void Stop() { playing = false; }
    /// <summary>
    /// The body is empty here, so nothing plays, whereas Unity plays the clip once through this
    /// source.
    /// </summary>
    public void PlayOneShot(AudioClip clip) { }
}
