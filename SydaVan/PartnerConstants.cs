/// <summary>
/// The partner product ids a licence can carry, as the names of the Partner values they stand for.
/// </summary>
internal static class PartnerConstants
{
    internal const string WellelixConstant = "Wellelix";
    internal const string TorraRioConstant = "TorraRio";
}
