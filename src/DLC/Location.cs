using System;
using UnityEngine;

namespace DLC
{
    /// <summary>
    /// Local: the folder of the local content copy, packs and covers. Server: the content server,
    /// a folder path or URL; set by the host, or read from the CONTENT_SERVER environment variable.
    /// </summary>
    public static class Location
    {
        public const string SERVER_SETTING = "CONTENT_SERVER";

        private static string _server;

        public static string Local
        {
            get { return FileUtils.CombinePath(Application.persistentDataPath, "DLC"); }
        }

        public static string Server
        {
            get { return _server ?? Environment.GetEnvironmentVariable(SERVER_SETTING) ?? string.Empty; }
            set { _server = value; }
        }
    }
}
