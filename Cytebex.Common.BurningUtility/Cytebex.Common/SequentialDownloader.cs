/*
 * Downloads queued tasks from a URL to a file one at a time on a single background thread, and
 * reports each status and progress change through OnDownloadStateChange. AddDownload appends to
 * the shared tasks list and starts a worker only when none is running. Run takes the head of the
 * list under the same lock, downloads it, removes it and then raises the event. When the list is
 * empty, the worker field is cleared under that lock, so a task added later starts a new thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using Cytebex.Utils.Log;

namespace Cytebex.Common
{
    /// <summary>
    /// Downloads the added tasks one after another on a background thread. A task stays in Tasks
    /// until it has finished or failed, so Tasks.Count is 0 in the handler of the last one.
    /// </summary>
    public class SequentialDownloader
    {
        private const int BufferSize = 8192;

        private readonly List<SequentialDownloadTask> tasks = new List<SequentialDownloadTask>();
        private readonly SynchronizationContext context;
        /// <summary>
        /// Null while no worker runs; it is only set or cleared inside lock(tasks), which keeps it
        /// to one worker at a time.
        /// </summary>
        private Thread worker;

        public event SequentialDownloadTaskHandler OnDownloadStateChange;

        public SequentialDownloader()
        {
            // Events go back to the creating (UI) thread, one at a time, while the worker waits.
            context = SynchronizationContext.Current;
        }

        public List<SequentialDownloadTask> Tasks
        {
            get { return tasks; }
        }

        /// <summary>
        /// Queues the task and starts the worker if it is not running.
        /// </summary>
        public void AddDownload(SequentialDownloadTask task)
        {
            task.Status = SequentialDownloadTaskStatus.WAITING;
            lock (tasks)
            {
                tasks.Add(task);
                if (worker != null)
                {
                    return;
                }
                worker = new Thread(Run);
                worker.IsBackground = true;
                worker.Start();
            }
        }

        private void Run()
        {
            while (true)
            {
                SequentialDownloadTask task;
                lock (tasks)
                {
                    // This check and the clearing of worker share the lock with AddDownload, so a
                    // task added concurrently is either picked up by this loop or starts a new
                    // thread.
                    if (tasks.Count == 0)
                    {
                        worker = null;
                        return;
                    }
                    task = tasks[0];
                }

                try
                {
                    Download(task);
                    task.Status = SequentialDownloadTaskStatus.FINISHED;
                }
                catch (Exception ex)
                {
                    // Any exception from the request, the stream or the file fails only this task;
                    // the loop goes on with the next one.
                    Logger.LogException(ex);
                    task.Status = SequentialDownloadTaskStatus.FAILED;
                }

                lock (tasks)
                {
                    tasks.Remove(task);
                }
                // Raised after removal, so handlers see the list without this task.
                Raise(task);
            }
        }

        private void Download(SequentialDownloadTask task)
        {
            var request = WebRequest.Create(task.URL);
            // FileMode.Create truncates an existing file at Location.
            using (var response = request.GetResponse())
            using (var input = response.GetResponseStream())
            using (var output = new FileStream(task.Location, FileMode.Create, FileAccess.Write))
            {
                task.TotalSize = response.ContentLength;
                task.Percentage = 0;
                task.Status = SequentialDownloadTaskStatus.DOWNLOADING;
                Raise(task);

                var buffer = new byte[BufferSize];
                long received = 0;
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    output.Write(buffer, 0, read);
                    received += read;
                    // Without a reported size the task stays at 0 until it finishes.
                    int percentage = task.TotalSize > 0 ? (int)(received * 100 / task.TotalSize) : 0;
                    // Raised only on change: with TotalSize 20000, reads of 8192 bytes give 40,
                    // 81, then 100. The 100 cap guards against more bytes arriving than the server
                    // reported.
                    if (percentage != task.Percentage && percentage <= 100)
                    {
                        task.Percentage = percentage;
                        Raise(task);
                    }
                }
            }
        }

        private void Raise(SequentialDownloadTask task)
        {
            var handler = OnDownloadStateChange;
            if (handler == null)
            {
                return;
            }
            if (context != null)
            {
                // Send blocks the worker until the handler returns, so a slow handler slows the
                // download.
                context.Send(state => handler(task), null);
            }
            else
            {
                handler(task);
            }
        }
    }
}
