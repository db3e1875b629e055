/*
 * Maps a partner name read from a license feature to a Partner value; an empty name or any name
 * other than the two listed falls back to Partner.TheSydaVan.
 */
using SydaVan.SwiftCleanse.License;
using SydaVan.Engine.Cleanse.Params;
using SydaVan.BasicApi;

internal static class PartnerResolver
{
    internal static Partner GetPartner(string partner)
    {
        if (partner.IsEmpty()) return Partner.TheSydaVan;
        // Only the exact lower-case strings below match the normalized value.
        var value = partner.ToNormalizedString();
        switch (value)
        {
            case "wellelix":
                return Partner.Wellelix;
            case "torrario":
                return Partner.TorraRio;
            default:
                return Partner.TheSydaVan;
        }
    }
}
