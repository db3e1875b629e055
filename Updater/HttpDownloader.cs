/*
 * Downloads one file over HTTP on a BackgroundWorker thread, then either extracts it with
 * SevenZipExtractor or moves it into a final folder. Each stage is reported through
 * ReportProgress, with a resource string as the user state. OnDoWork reads a HttpDownLoaderArgs
 * from the RunWorkerAsync argument, starts an asynchronous ExtendedWebClient download and polls
 * two volatile flags that the client's completion callback sets. Progress callbacks update
 * TotalBytesDownloaded and Percent. The Action property records the current stage (download, then
 * unzip or move, then all done) for callers that read it while the worker runs.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.IO;
using System.Net;
using SydaVan.Engine.Cleanse.Params;
using SydaVan.SwiftCleanse.Updates.Properties;
using SydaVan.SwiftCleanse.UpdateHelper;
using SevenZip;

namespace SydaVan.SwiftCleanse.Updates
{
    public class HttpDownLoader : System.ComponentModel.BackgroundWorker
    {

		/// <summary>
		/// Carries the job passed to RunWorkerAsync: where to download from, the temporary file to
		/// write, and the folder that receives the extracted or moved result. Nothing in this class
		/// reads Size.
		/// </summary>
		public class HttpDownLoaderArgs
		{
			public HttpDownLoaderArgs(Uri source, string destTemp, string destFinalDir, int size)
			{
				this.SourceUri = source;
				this.DestTempFile = destTemp;
				this.Size = size;
				this.DestFinalDir = destFinalDir;
			}

            private string _DestFinalDir;
            public string DestFinalDir
            {
                get { return _DestFinalDir; }
                set { _DestFinalDir = value; }
            }
            private Uri _SourceUri;
            public Uri SourceUri
            {
                get { return _SourceUri; }
                set { _SourceUri = value; }
            }
            private string _DestTempFile;
            public string DestTempFile
            {
                get { return _DestTempFile; }
                set { _DestTempFile = value; }
            }
            private int _Size;
            public int Size
            {
                get { return _Size; }
                set { _Size = value; }
            }
		}

        // Membervariables
        private Guid _Id;
        public Guid Id
        {
            get { return _Id; }
            set { _Id = value; }
        }

        private HttpDownLoaderArgs _HttpArgs;

        public HttpDownLoaderArgs HttpArgs
        {
            get { return _HttpArgs; }
            set { _HttpArgs = value; }
        }

        private UpdateHelper.DownloadAction _Action;
        public UpdateHelper.DownloadAction Action
        {
            get { return _Action; }
            set { _Action = value; }
        }

        private ProxySettings _ProxySettings;
        public ProxySettings ProxySettings
        {
            get { return _ProxySettings; }
            set { _ProxySettings = value; }
        }

        private Uri myUri;
        private string myDestinationFile;
        /// <summary>
        /// _Cancelled only stops SetProgress from reporting; the download loop stops on the
        /// BackgroundWorker's CancellationPending instead.
        /// </summary>
        private volatile bool _Cancelled;
        private decimal _Percent;
        private int _ReadWriteTimeout;
        private long _TotalBytesDownloaded;
        /// <summary>
        /// _Completed and _DownloadError are written by the web client's completion callback and
        /// read by the polling loop in OnDoWork, so they are volatile to make each write visible
        /// across threads.
        /// </summary>
        private volatile bool _Completed;
        private volatile Exception _DownloadError;

        public bool Cancelled
        {
            get { return _Cancelled; }
            set { _Cancelled = value; }
        }
        public decimal Percent
        {
            get { return _Percent; }
            private set { _Percent = value; }
        }
        public long TotalBytesDownloaded
        {
            get { return _TotalBytesDownloaded; }
            set { _TotalBytesDownloaded = value; }
        }

        /// <summary>
        /// ReportProgress and CancelAsync need progress and cancellation support, so both are
        /// enabled here. OnDoWork replaces the uri and destinationFile given here with values from
        /// the HttpDownLoaderArgs. timeOut is kept and applied to every web client that OnDoWork
        /// creates.
        /// </summary>
        public HttpDownLoader(int timeOut, Guid id, string uri, string destinationFile)
        {
            //作成したのは　WorkerReportsProgress と WorkerSupportsCancellation プロパティと共に真に設定します。
            this.WorkerReportsProgress = true;
            this.WorkerSupportsCancellation = true;

            myUri = new Uri(uri);
            myDestinationFile = destinationFile;
            this.Id = id;
            _ReadWriteTimeout = timeOut;
        }

        /// <summary>
        /// Turns the bytes received so far into Percent and a rounded integer for ReportProgress.
        /// For 1240 of 5000 bytes, Percent is 24.8 and the reported value is 25. decimal.Round
        /// rounds midpoints to even, so 12.5 reports 12. A totalBytes of zero makes the decimal
        /// division throw.
        /// </summary>
        private void SetProgress(long totalBytes)
        {
            var doubleBytesDownloaded = (decimal)TotalBytesDownloaded;
            var DoubleTotalbytes = (decimal)totalBytes;

            Percent = (doubleBytesDownloaded / DoubleTotalbytes) * 100;
            var maxVal = (int)decimal.Round(Percent);
            if (this.Cancelled == false)
            {
                this.ReportProgress(maxVal, STR_Downloading_Latest_Cleanse_Online_Installer);
            }
        }

        private static readonly string STR_Downloading_Latest_Cleanse_Online_Installer = Resources.Downloading_Latest_Cleanse_Online_Installer;
        private static readonly string STR_Installing_Latest_Cleanse_Online_Installer = Resources.Installing_Latest_Cleanse_Online_Installer;
        private static readonly string STR_Unpacking_Latest_Cleanse_Online_Installer = Resources.Unpacking_Latest_Cleanse_Online_Installer;
        private static readonly string STR_Installation_completed = Resources.Installation_completed;
        private static readonly string STR_Unexpected_error = Resources.Unexpected_error;
        private static readonly string STR_Settings_Is_Overwritten = Resources.Settings_Is_Overwritten;

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // Clears the completion state so that a worker run again does not see the previous
            // download as finished or failed.
            this._Completed = false;
            this._DownloadError = null;
            this.HttpArgs = (HttpDownLoaderArgs)e.Argument;
            this.myUri = HttpArgs.SourceUri;
            this.myDestinationFile = HttpArgs.DestTempFile;
            this.Action = UpdateHelper.DownloadAction.DownloadActionDownload;
            this.ReportProgress(0, STR_Downloading_Latest_Cleanse_Online_Installer);

            try
            {
                try
                {
                    ExtendedWebClient exClient;
                    // Both branches build the same client with the same timeout; the only
                    // difference is the proxy assignment when ProxySettings was given.
                    if (ProxySettings != null)
                    {
                        exClient = new ExtendedWebClient(myUri);
                        exClient.Timeout = _ReadWriteTimeout;
                        exClient.Proxy = ProxySettings.HttpClientWebProxy();
                    }
                    else
                    {
                        exClient = new ExtendedWebClient(myUri);
                        exClient.Timeout = _ReadWriteTimeout;
                    }
                    exClient.DownloadFileCompleted += InternalDownloadFileCompleted;
                    exClient.DownloadProgressChanged += HandleProgressChanged;
                    exClient.DownloadFileAsync(myUri,
                                                               myDestinationFile);

                    // Blocks the worker thread until InternalDownloadFileCompleted fires, checking
                    // for cancellation every 100 ms. On cancel the client is told to stop and the
                    // method returns at once with e.Cancel set. It does not wait for the
                    // completion callback and leaves the partial temp file in place.
                    while (!this._Completed)
                    {
                        if (this.CancellationPending)
                        {
                            e.Cancel = true;
                            exClient.CancelAsync();
                            return;
                        }
                        Thread.Sleep(100);
                    }
                    // A failure reported by the completion callback ends the work here with the
                    // exception as the result, skipping extraction and the all-done report.
                    if (this._DownloadError != null)
                    {
                        this.ReportProgress(0, STR_Unexpected_error);
                        e.Result = this._DownloadError;
                        return;
                    }
                    ReportProgress(100, STR_Installing_Latest_Cleanse_Online_Installer);
                    e.Result = true;
                }
                catch (Exception ex)
                {
                    this.ReportProgress(0, STR_Unexpected_error);
                    e.Result = ex;
                }
                // After a successful download, the temp file's extension picks the next step. .exe
                // or .7z, compared in lower case so .7Z also counts, goes to Unzip; anything else
                // is moved by CopyFile. Exceptions from either step land in the outer catch.
                if ((bool)e.Result)
                {
                    if (Path.GetExtension(HttpArgs.DestTempFile).ToLower() == ".exe" || Path.GetExtension(HttpArgs.DestTempFile).ToLower() == ".7z") Unzip(); else CopyFile();
                }
                Action = UpdateHelper.DownloadAction.DownloadActionAllDone;
                this.ReportProgress(0, STR_Installation_completed);
            }
            catch (Exception ex)
            {
                this.ReportProgress(0, STR_Unexpected_error);
                e.Result = ex;
            }
        }
        //ダウロードが終わった場合、ファイルを移動します。
        private void CopyFile()
        {
            Action = UpdateHelper.DownloadAction.DownloadActionMove;
            this.ReportProgress(0, STR_Settings_Is_Overwritten);
            // The final path keeps the temp file's name inside DestFinalDir. An existing file
            // there is deleted first because File.Move does not overwrite.
            string W_destFile = System.IO.Path.Combine(HttpArgs.DestFinalDir, System.IO.Path.GetFileName(HttpArgs.DestTempFile));
            //ファイルがある場合、ファイルを削除します。
            if (System.IO.File.Exists(W_destFile)) System.IO.File.Delete(W_destFile);
            //ダウンロードしたファイルを移動
            System.IO.File.Move(HttpArgs.DestTempFile, W_destFile);
        }

        /// <summary>
        /// Extracts the downloaded archive into DestFinalDir. The extractor is disposed in finally
        /// even when extraction throws. The temp file is deleted only after a successful
        /// extraction, since an exception skips the delete and propagates to OnDoWork.
        /// </summary>
        private void Unzip()
        {
            //アクションを解凍アクションに設定
            Action = UpdateHelper.DownloadAction.DownloadActionUnzip;
            //進捗状況を解凍に設定
            this.ReportProgress(0, STR_Unpacking_Latest_Cleanse_Online_Installer);
            //解凍　exe解凍

            SevenZipExtractor extractor = new SevenZipExtractor(HttpArgs.DestTempFile);
            try
            {

                //解凍する行
                extractor.ExtractArchive(HttpArgs.DestFinalDir);
            }
            finally
            {
                if (extractor != null) extractor.Dispose();
            }
            //解凍終了　
            //インストールファイル削除
            File.Delete(HttpArgs.DestTempFile);
        }

        /// <summary>
        /// Passes progress on only when the received byte count is a multiple of 10 or equals the
        /// total, which thins out reports. For example, 1234 bytes is skipped, 1240 is reported,
        /// and the final count is always reported.
        /// </summary>
        private void HandleProgressChanged(Object sender, DownloadProgressChangedEventArgs e)
        {
            if ((e.BytesReceived % 10 != 0) && (e.BytesReceived != e.TotalBytesToReceive))
            {
                return;
            }
            TotalBytesDownloaded = e.BytesReceived;
            SetProgress(e.TotalBytesToReceive);
        }
        /// <summary>
        /// Records the outcome before raising the completion flag, so the polling loop never sees
        /// _Completed true while the error is still unset.
        /// </summary>
        private void InternalDownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            _DownloadError = e.Error;
            _Completed = true;
        }
    }

}
