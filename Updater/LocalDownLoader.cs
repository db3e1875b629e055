/*
 * Performs the same install steps from a local file instead of a URL. On a BackgroundWorker thread
 * it copies LocalDownLoaderArgs.SourceFile to DestTempFile, then extracts it with
 * SevenZipExtractor or moves it into DestFinalDir. Each stage is published through the Action
 * property and a ReportProgress call carrying a resource string. OnDoWork catches any exception
 * from the copy, extraction or move, reports it as an unexpected error and returns it as e.Result;
 * on success e.Result is left unset.
 */
using System;
using System.ComponentModel;
using SydaVan.Engine.Cleanse.Params;
using SydaVan.SwiftCleanse.Updates.Properties;
using SevenZip;
using SydaVan.SwiftCleanse.UpdateHelper;
using System.IO;

namespace SydaVan.SwiftCleanse.Updates
{
    public class LocalDownLoader : BackgroundWorker
    {
        // Membervariables
        private Guid _Id;
        public Guid Id
        {
            get { return _Id; }
            set { _Id = value; }
        }
        private LocalDownLoaderArgs _DownloadArgs;

        public LocalDownLoaderArgs DownloadArgs
        {
            get { return _DownloadArgs; }
            set { _DownloadArgs = value; }
        }

        private UpdateHelper.DownloadAction _Action;
        public UpdateHelper.DownloadAction Action
        {
            get { return _Action; }
            set { _Action = value; }
        }

        private decimal _Percent;

        /// <summary>
        /// _Cancelled has only a setter, and its only effect is to suppress the report in
        /// SetProgress.
        /// </summary>
        private volatile bool _Cancelled;
        public decimal Percent
        {
            get { return _Percent; }
            private set { _Percent = value; }
        }
        public bool Cancelled
        {
            set { _Cancelled = value; }
        }

        private long _TotalBytesDownloaded;
        public long TotalBytesDownloaded
        {
            get { return _TotalBytesDownloaded; }
            set { _TotalBytesDownloaded = value; }
        }


        /// <summary>
        /// ReportProgress throws unless WorkerReportsProgress is true, and CancelAsync needs
        /// WorkerSupportsCancellation, so both are enabled before the worker can run.
        /// </summary>
        public LocalDownLoader(Guid id)
            : base()
        {
            //実装するので　WorkerReportsProgress と WorkerSupportsCancellation を　trueに設定する。
            this.WorkerReportsProgress = true;
            this.WorkerSupportsCancellation = true;
            this.Id = id;
        }

        private static readonly string STR_Preparing_Cleanse_Resources = Resources.Preparing_Cleanse_Resources;
        private static readonly string STR_Extracting_Cleanse_Resources = Resources.Extracting_Cleanse_Resources;
        private static readonly string STR_Installing_Cleanse_Resources = Resources.Installing_Cleanse_Resources;
        private static readonly string STR_Installation_completed = Resources.Installation_completed;
        private static readonly string STR_Unexpected_error = Resources.Unexpected_error;


        /// <summary>
        /// Computes the same percentage twice: Percent as a decimal, and maxVal as a double.
        /// Writing 100.0 first makes the long division floating point, so 1240 of 5000 gives 24.8
        /// and reports 25 instead of truncating. Math.Round rounds midpoints to even. A totalBytes
        /// of zero is rejected before any division.
        /// </summary>
        private void SetProgress(long totalBytes)
        {
            if (totalBytes == 0)
            {
                throw new ArgumentException("Total bytes is 0");
            }
            var doubleBytesDownloaded = (decimal)TotalBytesDownloaded;
            var DoubleTotalbytes = (decimal)totalBytes;

            double maxVal =  100.0 * TotalBytesDownloaded/ totalBytes;
            Percent = (doubleBytesDownloaded / DoubleTotalbytes) * 100;
            int maxVal2 = (int)Math.Round(maxVal);
            if (this._Cancelled == false)
            {
                this.ReportProgress(maxVal2, STR_Preparing_Cleanse_Resources);
            }
        }
        /// <summary>
        /// Action is set before the arguments are read, so anyone reading it sees the download
        /// stage from the first report onward.
        /// </summary>
        protected override void OnDoWork(DoWorkEventArgs e)
        {
            //ダウロード売りアクションを取得
            Action = UpdateHelper.DownloadAction.DownloadActionDownload;

            //ダウロード情報を取得
            DownloadArgs = (LocalDownLoaderArgs)e.Argument;
            //進捗状況を設定
            this.ReportProgress(0, STR_Preparing_Cleanse_Resources);
            try
            {
                //ローカルのファイルを一時ファイルにコピー
                File.Copy(DownloadArgs.SourceFile, DownloadArgs.DestTempFile, true);
                // The File.Copy above overwrites an existing temp file. The extension test is
                // case-insensitive through ToLower: .exe and .7z go to Unzip, and anything else
                // goes to CopyFile, which deletes any existing target before moving because
                // File.Move does not overwrite.
                if (System.IO.Path.GetExtension(DownloadArgs.DestTempFile).ToLower() == ".exe" || System.IO.Path.GetExtension(DownloadArgs.DestTempFile).ToLower() == ".7z")
                    Unzip();
                else
                    CopyFile();
                Action = UpdateHelper.DownloadAction.DownloadActionAllDone;
                this.ReportProgress(0, STR_Installation_completed);
            }
            catch (Exception ex)
            {
                this.ReportProgress(0, STR_Unexpected_error);
                e.Result = ex;
            }
        }

        //ローカルのファイルをコピー
        private void CopyFile()
        {

            //アクションをコピーに設定
            Action = UpdateHelper.DownloadAction.DownloadActionMove;
            //進捗状況を設定
            this.ReportProgress(0, STR_Installing_Cleanse_Resources);

            //target fileを設定
            string W_destFile = System.IO.Path.Combine(DownloadArgs.DestFinalDir, System.IO.Path.GetFileName(DownloadArgs.DestTempFile));            //ターゲットファイルを削除します。
            //ターゲットファイルが存在するばあい
            if (System.IO.File.Exists(W_destFile)) System.IO.File.Delete(W_destFile);
            //ファイルをコピー
            System.IO.File.Move(DownloadArgs.DestTempFile, W_destFile);
        }
        //解凍
        private void Unzip()
        {
            //アクションを解凍アクションに設定
            Action = UpdateHelper.DownloadAction.DownloadActionUnzip;
            //進捗状況を解凍に設定
            this.ReportProgress(0, STR_Extracting_Cleanse_Resources);
            //解凍
            SevenZipExtractor extractor = new SevenZipExtractor(DownloadArgs.DestTempFile);
            // The extractor is disposed in finally, so the archive is released even when
            // extraction fails. The temp file is removed only after a successful extraction,
            // because an exception skips the delete and goes to OnDoWork's catch.
            try
            {
                //解凍する内容
                extractor.ExtractArchive(DownloadArgs.DestFinalDir);
            }
            finally
            {
                if (extractor != null) extractor.Dispose();
            }
            //解凍終了　
            //インストールファイル削除
            File.Delete(DownloadArgs.DestTempFile);
        }
    }

	/// <summary>
	/// Describes a local install job: the source file to copy, the temp path it is copied to, and
	/// the folder that finally receives it. Neither downloader reads Size.
	/// </summary>
	public class LocalDownLoaderArgs
	{
		public LocalDownLoaderArgs(String sourceFile, String destTemp, String destFinalDir, int size)
		{
			this.SourceFile = sourceFile;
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
        private String _SourceFile;
        public String SourceFile
        {
            get { return _SourceFile; }
            set { _SourceFile = value; }
        }
        private String _DestTempFile;
        public String DestTempFile
        {
            get { return _DestTempFile; }
            set { _DestTempFile = value; }
        }
        private Int32 _Size;
        public Int32 Size
        {
            get { return _Size; }
            set { _Size = value; }
        }
    }
}
