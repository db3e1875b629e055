/*
 * Resource update source, with Live and Local pinned explicitly to 0 and 1.
 */
namespace SydaVan.Engine.Cleanse.Params.Enums
{
    public enum ResourceUpdateSource : int
    {
        Live = 0,
        Local = 1
    }
}
