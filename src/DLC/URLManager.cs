namespace DLC
{
    public static class URLManager
    {
        public static string BackgroundsRoot
        {
            get { return FileUtils.CombinePath(Location.Local, "Backgrounds"); }
        }

        /// <summary>
        /// The server address of a path relative to the content root.
        /// </summary>
        public static string AddPrefix(string path)
        {
            return FileUtils.CombinePath(Location.Server, path);
        }

        public static string GetPathSound(string trackUrl, string fileName)
        {
            return FileUtils.CombinePath(Location.Server, trackUrl, fileName);
        }
    }
}
