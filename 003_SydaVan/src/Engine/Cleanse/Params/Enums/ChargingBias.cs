/*
 * Six charging bias choices, numbered implicitly from zero in the order shown, so Client is the
 * default.
 */
namespace SydaVan.Engine.Cleanse.Params.Enums
{
    public enum ChargingBias
    {
        Client,
        Bureau,
        Compromise,
        Supplier,
        Specific,
        Factory
    }
}
