/*
 * Licence modes, numbered by order: Activate is 0, Float is 1 and None is 2.
 */
namespace SydaVan.Engine.Cleanse.Params {
    public enum LicenceType {
        Activate,
        Float,
        None
    }
}
