/*
 * Ten int-backed sub-dataset values numbered 0 to 9 as listed; any saved numbers would point at
 * different members if entries were reordered.
 */
namespace SydaVan.Engine.Cleanse.Params.Enums
{
    public enum MortascreenSubDataset : int
    {
        ThirdPartyLowConfidence = 0,
        ThirdPartyMidConfidence,
        ThirdPartyMidToHighConfidence,
        ThirdPartyHighConfidence,
        DeceasePreferenceServiceNoDeathCertificate,
        MultipleConfirmation,
        DeceasePreferenceServiceIncludingDeathCertificate,
        InsuranceData,
        FuneralData,
        ProbateRecords
    }
}
