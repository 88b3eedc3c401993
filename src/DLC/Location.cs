using UnityEngine;

namespace DLC
{
    /// <summary>
    /// Local: the folder of the local content copy, packs and covers. Server: the content server,
    /// a folder path or URL, set by the host.
    /// </summary>
    public static class Location
    {
        private static string _server;

        public static string Local
        {
            get { return FileUtils.CombinePath(Application.persistentDataPath, "DLC"); }
        }

        public static string Server
        {
            get { return _server ?? string.Empty; }
            set { _server = value; }
        }
    }
}
