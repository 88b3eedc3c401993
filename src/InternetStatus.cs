using System.IO;
using DLC;

/// <summary>
/// Whether the content server can be reached: an existing folder for a local server, any
/// configured http(s) address otherwise.
/// </summary>
public static class InternetStatus
{
    public static bool IsInternetAvailable
    {
        get { return isInternetConnectionPossibleExists(); }
    }

    public static bool isInternetConnectionPossibleExists()
    {
        string server = Location.Server;
        if (server.StartsWith("http://") || server.StartsWith("https://"))
        {
            return true;
        }
        if (server.StartsWith("file://"))
        {
            server = server.Substring("file://".Length);
        }
        return server.Length > 0 && Directory.Exists(server);
    }
}
