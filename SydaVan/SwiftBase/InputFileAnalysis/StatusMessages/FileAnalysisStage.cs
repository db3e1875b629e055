/*
 * Four stages of input file analysis, numbered 0 to 3 as listed.
 */
namespace SydaVan.SwiftBase.InputFileAnalysis.StatusMessages
{
    public enum FileAnalysisStage
    {
        GetRecordCount,
        DeterminingDelimiter,
        FieldLengthAnalysis,
        AnalyseFormat
    }
}
