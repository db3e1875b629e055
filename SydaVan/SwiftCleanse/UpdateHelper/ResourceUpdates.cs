/*
 * Defines update enums. DownloadAction counts up from zero to DownloadActionAllDone. Every
 * ResourceUpdateResult below zero is a failure or running state, and UpdateOK is zero.
 */
using System.Windows.Forms;
using SevenZip;

namespace SydaVan.SwiftCleanse.UpdateHelper
{
    #region Enums for Updates
    public enum DownloadAction
    {
        DownloadActionDownload = 0,
        DownloadActionMove,
        DownloadActionUnzip,
        DownloadActionAllDone
    }

    public enum ResourceUpdateResult
    {
        Running = -10,
        HTTPerror = -9,
        FTPerror = -8,
        SwitchError = -7,
        SystemSettingsError = -6,
        SystemSettingsNotFound = -5,
        InvalidLicence = -4,
        LoggingError = -3,
        AlreadyRunning = -2,
        Failed = -1,
        UpdateOK = 0,
        /// <summary>
        /// No member has the value 1, because NoUpdates is set to 2.
        /// </summary>
        NoUpdates = 2,
        UpdateAvailable = 3
    }

    #endregion
}
