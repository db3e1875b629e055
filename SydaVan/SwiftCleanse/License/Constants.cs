/*
 * Licensing types: a callback that reports a LicenceType with its sender, an int-backed
 * LicenseStatus, and enums for partner and licence band. LicenseStatus starts at Activated = 0, so
 * an unset status reads as Activated.
 */
using SydaVan.Engine.Cleanse.Params;

namespace SydaVan.SwiftCleanse.License
{
    public delegate void LicenceTypeCallback(object sender, LicenceType licenceType);

    public enum LicenseStatus : int
    {
        Activated = 0,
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
        Wellelix,
        TorraRio,
        TheSydaVan
    }

    public enum LicenseBand
    {
        Gold,
        Silver,
        Bronze,
        Platinum,
        Custom
    }
}
