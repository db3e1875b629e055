/*
 * Declares a callback delegate that passes a sender and a LicenceType, plus enums for license
 * band, license status and partner. LicenseStatus mixes failure states with success states such as
 * Activated, Success and LeaseObtained.
 */
using SydaVan.Engine.Cleanse.Params;

namespace SydaVan.SwiftCleanse.License
{
    public delegate void LicenceTypeCallback(object sender, LicenceType licenceType);

    public enum LicenseBand
    {
        Gold,
        Silver,
        Bronze,
        Platinum,
        Custom
    }

    public enum LicenseStatus
    {
        Activated,
        Expired,
        Revoked,
        NotGenuine,
        MaxActivationsUsed,
        NotActivated,
        NoFreeLeases,
        WrongProduct,
        ServerError,
        Success,
        LeaseObtained,
        Undefined,
        Unlicensed
    }

    public enum Partner
    {
        Millenium,
        TorraRio,
        TheSydaVan
    }
}
