/*
 * Loads local textures one at a time in a single coroutine hosted by MonoDownloader. A dictionary
 * keyed by path sits beside the queue, so a second request for a pending path is merged into the
 * first instead of loading twice. Each request leaves the dictionary once it succeeds or finally
 * fails, after which the same path can be requested anew.
 */
using System.Collections;
using System.Collections.Generic;
using DLC.Downloader;
using UnityEngine;

/// <summary>
/// Loads textures one request at a time; requests for a path already queued are merged into it,
/// so one load feeds every widget waiting for that path. A failed load is retried a few times.
/// </summary>
public static class LocalTextureLoader
{
    /// <summary>
    /// With the post-increment check, a request is tried three times: it is requeued after failures
    /// with Retries 0 and 1, and dropped after the third.
    /// </summary>
    private const int MAX_RETRIES = 2;

    private static readonly Queue<LocalTextureRequest> _queue = new Queue<LocalTextureRequest>();
    private static readonly Dictionary<string, LocalTextureRequest> _requests = new Dictionary<string, LocalTextureRequest>();
    private static bool _isLoading;

    /// <summary>
    /// Counts pending paths, including those waiting for a retry.
    /// </summary>
    public static int ActiveRequests
    {
        get { return _requests.Count; }
    }

    public static void RequestTexture(IHaveTexture author, string path, UITexture victim)
    {
        RequestTexture(author, path, victim, false, Color.white);
    }

    public static void RequestTexture(IHaveTexture author, string path, UITexture victim, bool hidden, Color32 color)
    {
        LocalTextureRequest request;
        if (_requests.TryGetValue(path, out request))
        {
            // Only author, victim and hidden are merged; the colour of the first request for this
            // path is kept.
            request.Merge(author, victim, hidden);
            return;
        }
        Enqueue(new LocalTextureRequest(author, path, victim, hidden, color));
    }

    public static Texture GetTextureFromVictims(List<UITexture> victims, UITexture victim)
    {
        // Returns the victim's current texture only if that widget is in the given list, otherwise
        // null.
        return victims.Contains(victim) ? victim.mainTexture : null;
    }

    private static void Enqueue(LocalTextureRequest request)
    {
        _requests[request.Path] = request;
        _queue.Enqueue(request);
        // The flag keeps a second coroutine from starting while one is still draining the queue.
        if (!_isLoading)
        {
            _isLoading = true;
            MonoDownloader.Instance.StartCoroutine(LoadQueue());
        }
    }

    private static IEnumerator LoadQueue()
    {
        while (_queue.Count > 0)
        {
            LocalTextureRequest request = _queue.Dequeue();
            using (WWW www = new WWW(request.PrefixedPath))
            {
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    // Removed before OnCompleted runs, so a request made from within the
                    // completion callback starts a new load instead of merging into this one.
                    _requests.Remove(request.Path);
                    request.OnCompleted(www);
                    request.Dispose();
                }
                else if (request.Retries++ < MAX_RETRIES)
                {
                    // A failed request goes to the back of the queue, so other requests load
                    // before its retry.
                    _queue.Enqueue(request);
                }
                else
                {
                    Debug.Log(request + " failed: " + www.error);
                    _requests.Remove(request.Path);
                    request.Dispose();
                }
            }
        }
        // Cleared only when the queue is empty; the next Enqueue starts a fresh coroutine.
        _isLoading = false;
    }
}
