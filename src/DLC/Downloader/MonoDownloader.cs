/*
 * Downloads files through WWW coroutines and tracks the running tasks in one list, which also
 * feeds TotalTasks and the averaged OverallProgress. StartDownload reuses a running task with the
 * same source and adds the new callback to it, so a source is fetched once however many callers
 * ask. Each coroutine updates progress every frame and writes the bytes to the target path only
 * for an error-free, non-empty response. It then removes its task and reports the outcome through
 * Finish. A task already done before the response arrives is dropped without writing or finishing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace DLC.Downloader
{
    /// <summary>
    /// Downloads with WWW into files, one coroutine per task; a second request for the same source
    /// joins the running task.
    /// </summary>
    public class MonoDownloader : Assets.Scripts.Shared.MonoSingleton<MonoDownloader>
    {
        private readonly List<DownloaderTask> _tasks = new List<DownloaderTask>();

        public int TotalTasks
        {
            get { return _tasks.Count; }
        }

        public float OverallProgress
        {
            get
            {
                float progress = 0f;
                foreach (DownloaderTask task in _tasks)
                {
                    progress += task.Progress;
                }
                // Averages only the tasks still in the list, since finished ones are removed.
                // Example: tasks at 0.5 and 1.0 give 0.75; with no tasks it is 0.
                return _tasks.Count > 0 ? progress / _tasks.Count : 0f;
            }
        }

        public DownloaderTask StartDownload(string from, string to, Action<DownloaderTask> onComplete)
        {
            DownloaderTask task = GetTask(from);
            if (task != null)
            {
                // The joined task keeps its original target path, and the to argument is not used
                // in this branch.
                task.taskFinishedSucsess += onComplete;
                return task;
            }
            task = new DownloaderTask(from, to);
            task.taskFinishedSucsess += onComplete;
            _tasks.Add(task);
            StartCoroutine(Download(task));
            return task;
        }

        public void StopDownload(DownloaderTask task)
        {
            _tasks.Remove(task);
            task.Stop();
        }

        public bool HasTask(string from)
        {
            return GetTask(from) != null;
        }

        public DownloaderTask GetTask(string from)
        {
            return _tasks.Find(task => task.From == from);
        }

        private IEnumerator Download(DownloaderTask task)
        {
            using (WWW www = new WWW(task.From))
            {
                while (!www.isDone && !task.IsDone)
                {
                    task.Progress = www.progress;
                    yield return null;
                }
                if (task.IsDone)
                {
                    yield break;
                }
                // A response with no error but an empty body counts as a failure, and nothing is
                // written.
                bool isSuccesfull = string.IsNullOrEmpty(www.error) && www.bytes != null && www.bytes.Length > 0;
                if (isSuccesfull)
                {
                    // Creates the target folder first, because WriteAllBytes fails when the folder
                    // is missing.
                    Directory.CreateDirectory(Path.GetDirectoryName(task.To));
                    File.WriteAllBytes(task.To, www.bytes);
                }
                // Removed before Finish, so a callback that requests the same source again gets a
                // fresh task instead of joining this one.
                _tasks.Remove(task);
                task.Finish(isSuccesfull);
            }
        }
    }
}
