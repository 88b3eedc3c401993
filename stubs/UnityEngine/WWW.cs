// Stands in for UnityEngine.WWW: files from disk, http(s) through HttpClient; textures sized from the image header.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine;

/// <summary>
/// Reads local URLs from disk at once and http(s) ones through a shared HttpClient; unlike Unity,
/// progress jumps from 0 to 1 with nothing between.
/// </summary>
public class WWW : CustomYieldInstruction, IDisposable
{
    private static readonly HttpClient http = new HttpClient();
    private readonly Task<byte[]> task;
    private readonly int frame = Time.frameCount;
    private byte[] data;
    private string err;

    public string url { get; private set; }

    public WWW(string url)
    {
        this.url = url;
        if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
        {
            task = http.GetByteArrayAsync(url);
            return;
        }
        try { data = File.ReadAllBytes(url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? "/" + Uri.UnescapeDataString(url.Substring(7)).TrimStart('/') : url); }
        catch (Exception e) { err = e.Message; data = new byte[0]; }
    }

    public bool isDone => Time.frameCount > frame && (task == null || task.IsCompleted);
    public override bool keepWaiting => !isDone;
    public float progress => isDone ? 1f : 0f;

    private void Finish()
    {
        if (data != null || task == null || !task.IsCompleted) return;
        if (task.Status == TaskStatus.RanToCompletion) data = task.Result;
        else { err = task.Exception != null ? task.Exception.GetBaseException().Message : "cancelled"; data = new byte[0]; }
    }

    public string error { get { Finish(); return err; } }
    public byte[] bytes { get { Finish(); return data ?? new byte[0]; } }
    public int bytesDownloaded => bytes.Length;
    public string text => Encoding.UTF8.GetString(bytes);

    public Texture2D texture
    {
        get
        {
            var t = new Texture2D(8, 8) { name = Path.GetFileNameWithoutExtension(url) };
            t.LoadImage(bytes);
            return t;
        }
    }

    public Texture2D textureNonReadable => texture;

    /// <summary>
    /// Both flags are ignored and no audio is decoded, only a length read from a WAV header, unlike
    /// Unity.
    /// </summary>
    public AudioClip GetAudioClip(bool threeD, bool stream)
    {
        return new AudioClip { name = Path.GetFileNameWithoutExtension(url), length = WavLength(bytes) };
    }

    private static float WavLength(byte[] b)
    {
        if (b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || Encoding.ASCII.GetString(b, 8, 4) != "WAVE") return 0f;
        int byteRate = 0;
        for (int p = 12; p + 8 <= b.Length;)
        {
            string id = Encoding.ASCII.GetString(b, p, 4);
            int size = BitConverter.ToInt32(b, p + 4);
            if (id == "fmt " && p + 20 <= b.Length) byteRate = BitConverter.ToInt32(b, p + 16);
            else if (id == "data") return byteRate > 0 ? (float)size / byteRate : 0f;
            if (size < 0) break;
            p += 8 + size + (size & 1);
        }
        return 0f;
    }

    public void Dispose() { }
}
