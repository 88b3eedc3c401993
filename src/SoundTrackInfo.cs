/*
 * Describes one player track and whether its file is ready.
 */
using UnityEngine;


public class SoundTrackInfo
{
    public int id;
    public string Filename;
    public string LocalStoragePath;
    public long TrackLength;
    public bool isTrackDefault;

    public SoundTrackInfo()
    {
        id = 0;
        Filename = string.Empty;
        LocalStoragePath = string.Empty;
    }

    public bool isTrackLoaded
    {
        get
        {
            // Downloaded tracks count as loaded only when their local file size equals
            // TrackLength; the bundled default always does.
            return !isTrackDefault ? TrackLength == FileUtils.GetLocalFileSize(LocalStoragePath) : true;
        }
    }
}
