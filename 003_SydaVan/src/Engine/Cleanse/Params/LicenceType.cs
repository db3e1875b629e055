/*
 * Licence kind, either Activate (0, the default) or Float (1).
 */
namespace SydaVan.Engine.Cleanse.Params
{
    public enum LicenceType
    {
        Activate,
        Float
    }
}
