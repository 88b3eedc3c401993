/*
 * Records, for each picture set alias and picture index, the highest mode completed with and
 * without rotation, in progress.xml under persistentDataPath. Load gives an empty state when the
 * file is missing, and SetCompleted updates one entry and rewrites the whole file at once.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

namespace Story
{
    /// <summary>
    /// The highest mode completed per picture, with and without rotation, kept as XML.
    /// </summary>
    public static class GameProgress
    {
        public class PictureProgress
        {
            public string alias;
            public int index;
            /// <summary>
            /// -1 means nothing completed yet, so Max with any mode of 0 or more replaces it.
            /// </summary>
            public int normalProgress = -1;
            public int rotationProgress = -1;
        }

        public class GameProgressState
        {
            public List<PictureProgress> pictures = new List<PictureProgress>();

            private static string FilePath
            {
                get { return Path.Combine(Application.persistentDataPath, "progress.xml"); }
            }

            public static GameProgressState Load()
            {
                if (!File.Exists(FilePath))
                {
                    return new GameProgressState();
                }
                using (var stream = File.OpenRead(FilePath))
                {
                    return (GameProgressState)new XmlSerializer(typeof(GameProgressState)).Deserialize(stream);
                }
            }

            public PictureProgress GetProgress(string alias, int index)
            {
                // A picture with no entry gets a new detached object at -1 that is not added to
                // the list, so reading alone stores nothing.
                return pictures.Find(p => p.alias == alias && p.index == index) ?? new PictureProgress { alias = alias, index = index };
            }

            public int[] CollectProgress(string alias, bool rotation)
            {
                // Values follow list order, which is the order pictures were first completed, not
                // picture index; pictures never completed are absent.
                return pictures.FindAll(p => p.alias == alias).ConvertAll(p => rotation ? p.rotationProgress : p.normalProgress).ToArray();
            }

            /// <summary>
            /// A game with rotation also counts as one without.
            /// </summary>
            public void SetCompleted(string alias, int index, int mode, bool rotation)
            {
                PictureProgress progress = GetProgress(alias, index);
                // Contains compares references, so a freshly made entry is added exactly once.
                if (!pictures.Contains(progress))
                {
                    pictures.Add(progress);
                }
                // Max keeps the best: completing mode 1 after mode 3 leaves 3.
                progress.normalProgress = Mathf.Max(progress.normalProgress, mode);
                if (rotation)
                {
                    progress.rotationProgress = Mathf.Max(progress.rotationProgress, mode);
                }
                using (var stream = File.Create(FilePath))
                {
                    new XmlSerializer(typeof(GameProgressState)).Serialize(stream, this);
                }
            }
        }
    }
}
