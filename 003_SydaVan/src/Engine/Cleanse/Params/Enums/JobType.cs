/*
 * Job type choice between Flag and Suppress; Flag is zero, so it is the default.
 */
namespace SydaVan.Engine.Cleanse.Params.Enums
{
    public enum JobType
    {
        Flag,
        Suppress
    }
}
