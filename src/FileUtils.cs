using System.IO;

public static class FileUtils
{
    /// <summary>
    /// Joins with '/', skipping empty parts: ("file:///srv/", "/packs", "a.jpg") gives
    /// "file:///srv/packs/a.jpg".
    /// </summary>
    public static string CombinePath(params string[] parts)
    {
        string path = string.Empty;
        foreach (string part in parts)
        {
            if (string.IsNullOrEmpty(part))
            {
                continue;
            }
            path = path.Length == 0 ? part.TrimEnd('/') : path + "/" + part.Trim('/');
        }
        return path;
    }

    public static bool IsURL(string path)
    {
        return path != null && path.Contains("://");
    }

    /// <summary>
    /// Size in bytes of a local file (a "file://" prefix is allowed), 0 when it does not exist.
    /// </summary>
    public static long GetLocalFileSize(string path)
    {
        if (path.StartsWith("file://"))
        {
            path = path.Substring("file://".Length);
        }
        return File.Exists(path) ? new FileInfo(path).Length : 0;
    }
}
