namespace SydaVan.SwiftBase.InputFileAnalysis.File.Xsv
{
    /// <summary>
    /// Messages of the delimited-file analysis, as format strings.
    /// </summary>
    public static class ErrorMessages
    {
        /// <summary>
        /// {0} is the number of fields found.
        /// </summary>
        public const string DelimitedAnalysisTooManyFields = "The file has {0} fields, more than a delimited file can have.";

        /// <summary>
        /// {0} is the zero-based field index, {1} its longest value and {2} the limit.
        /// </summary>
        public const string FieldLengthExceededDbfLimit = "Field {0} holds values of {1} characters, longer than the limit of {2}.";
    }
}
