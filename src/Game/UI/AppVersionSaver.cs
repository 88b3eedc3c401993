using DLC;
using UnityEngine;

namespace Game.UI
{
    /// <summary>
    /// App settings kept with the local content copy: whether this app version is listed as
    /// obsolete ("obsolete_versions" in content.json).
    /// </summary>
    public static class AppVersionSaver
    {
        public class Settings
        {
            public bool IsCurrentAppVersionObsolete;
        }

        public static Settings AppSettings
        {
            get { return new Settings { IsCurrentAppVersionObsolete = Content.Instance.ObsoleteVersions.Contains(Application.version) }; }
        }
    }
}
