using SydaVan.SwiftCleanse.License;

internal static class PartnerExtensions
{
    /// <summary>
    /// An empty or unrecognised id falls back to TheSydaVan; surrounding whitespace is trimmed
    /// before matching.
    /// </summary>
    internal static Partner ToPartner(this string productId)
    {
        if (string.IsNullOrEmpty(productId)) return Partner.TheSydaVan;

        string normalizedId = productId.Trim();

        switch (normalizedId)
        {
            case PartnerConstants.WellelixConstant:
                return Partner.Wellelix;
            case PartnerConstants.TorraRioConstant:
                return Partner.TorraRio;
            default:
                return Partner.TheSydaVan;
        }
    }
}
