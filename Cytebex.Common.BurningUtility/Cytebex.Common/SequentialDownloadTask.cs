namespace Cytebex.Common
{
    public enum SequentialDownloadTaskStatus
    {
        WAITING,
        DOWNLOADING,
        FINISHED,
        FAILED
    }

    /// <summary>
    /// Raised on the thread that created the downloader whenever a task's status or progress
    /// changes.
    /// </summary>
    public delegate void SequentialDownloadTaskHandler(SequentialDownloadTask task);

    /// <summary>
    /// One file to download: the URL it comes from and the file it is written to.
    /// </summary>
    public class SequentialDownloadTask
    {
        public string URL { get; set; }

        public string Location { get; set; }

        public SequentialDownloadTaskStatus Status { get; set; }

        /// <summary>
        /// 0 to 100.
        /// </summary>
        public int Percentage { get; set; }

        /// <summary>
        /// The size the server reported, or -1 when it sent none.
        /// </summary>
        public long TotalSize { get; set; }
    }
}
