using System;

namespace DLC
{
    /// <summary>
    /// One download of MonoDownloader, from a URL or path to a local file. taskFinishedSucsess is
    /// raised once when it ends, successful or not (see IsSuccesfull); a stopped task raises nothing.
    /// </summary>
    public class DownloaderTask
    {
        public event Action<DownloaderTask> taskFinishedSucsess;

        public string From { get; private set; }
        public string To { get; private set; }
        public float Progress { get; internal set; }
        public bool IsSuccesfull { get; private set; }
        public bool IsDone { get; private set; }

        public DownloaderTask(string from, string to)
        {
            From = from;
            To = to;
        }

        public void DestroyEvent()
        {
            taskFinishedSucsess = null;
        }

        internal void Stop()
        {
            IsDone = true;
            DestroyEvent();
        }

        internal void Finish(bool isSuccesfull)
        {
            IsDone = true;
            IsSuccesfull = isSuccesfull;
            Progress = 1f;
            Action<DownloaderTask> handlers = taskFinishedSucsess;
            DestroyEvent();
            if (handlers != null)
            {
                handlers(this);
            }
        }
    }
}
