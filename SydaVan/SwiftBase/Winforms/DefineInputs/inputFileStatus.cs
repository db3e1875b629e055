/*
 * Input file states from NotAnalysed, explicitly zero, through to FullyDefined.
 */
namespace SydaVan.SwiftBase.Winforms.DefineInputs
{
    public enum inputFileStatus
    {
        NotAnalysed = 0,
        AnalysisInProgress,
        AnalysedOk,
        AnalysedFailed,
        FullyDefined
    }
}
