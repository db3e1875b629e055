/*
 * Outcomes of analysing an input file; AnalysedOK is zero and so the default.
 */
namespace SydaVan.SwiftBase.InputFileAnalysis.File
{
    public enum FileAnalysisResult
    {
        AnalysedOK,
        IOError,
        ErrorInData,
        EmptyDataFile,
        FieldOverMaxLength,
        TooManyFields,
        UnicodeData
    }
}
