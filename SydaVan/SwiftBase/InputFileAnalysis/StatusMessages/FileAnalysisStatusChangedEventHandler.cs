/*
 * Status callback whose ref flag lets the handler write back a cancellation request.
 */
namespace SydaVan.SwiftBase.InputFileAnalysis.StatusMessages
{
    public delegate void FileAnalysisStatusChangedEventHandler(object sender
        , FileAnalysisStatusChangedEventArgs e, ref bool cancelledFromClientCode);
}
