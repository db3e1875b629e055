/*
 * Holds the fixed English texts of the cleanse panel as one constant and parameterless methods, so
 * every caller gets the same wording. Some texts end in a colon or in ': ' so the caller can
 * append a path or an error, and one text is a format pattern.
 */
namespace SydaVan.SwiftBase.Engine
{
    /// <summary>
    /// Texts of the cleanse panel: its summary tree, its dialogs and its status messages.
    /// </summary>
    public static class Strings
    {
        public const string DedupeLabel = "Cleanse";

        /// <summary>
        /// True for both null and the empty string, so a blank value counts as missing.
        /// </summary>
        public static bool Isnull(string value)
        {
            return string.IsNullOrEmpty(value);
        }

        public static string AlternateLabel() => "Records sent";

        public static string DedupeSummaryNodeColumn1() => "Input";

        public static string DedupeSummaryNodeColumn2() => "Records";

        public static string DedupingTitle() => "Cleansing";

        public static string DialogCancelCleanseMessage() => "Cancel the cleanse that is running?";

        /// <summary>
        /// Ends in ': ' so the caller appends the missing path, e.g. 'The file was not found:
        /// C:\in.csv'.
        /// </summary>
        public static string DialogFileMissingMessage() => "The file was not found: ";

        public static string DialogFileWriterInvalid() => "The output file could not be written: ";

        public static string DialogMessageAnalysisIssue() => "The analysis file could not be opened.";

        /// <summary>
        /// A string.Format pattern: {0} takes where the job was being saved and {1} the reason, so
        /// both arguments must be supplied or Format throws.
        /// </summary>
        public static string DialogMessageSaveSetupError() => "The job could not be saved to {0}: {1}";

        public static string M_SummaryCount() => "Count";

        public static string M_SummaryError() => "Errors";

        public static string M_SummaryMessage() => "Message";

        public static string MessageCloudBatchDone() => "The cleanse has finished.";

        public static string MessageCloudBatchFailure() => "The cleanse has failed:";

        public static string MessagePrefixReportNotSelected() => "No report was selected for this job.";

        public static string MessageProgram() => "A cleanse is already running.";

        public static string MessageStopProcess() => "The cleanse is stopping.";

        public static string NormalLabel() => "Input records";

        public static string SummaryCountColumn() => "Count";

        public static string SummaryItemColumn() => "Item";
    }
}
