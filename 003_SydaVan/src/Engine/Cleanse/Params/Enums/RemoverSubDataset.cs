/*
 * Two int-backed options; UseBothConfidenceScores is 0 and so the default, and the other is 1.
 */
namespace SydaVan.Engine.Cleanse.Params.Enums
{
    public enum RemoverSubDataset : int
    {
        UseBothConfidenceScores = 0,
        UseJustTransactionalPLUSConfidenceScores
    }
}
