/*
 * Delegate whose handler must assign the out flag, reporting whether the cleanse is cancelled.
 */
namespace SydaVan.Engine.Cleanse.Api.ApiMessages
{
    public delegate void CleanseCancelledHandler(out bool cancelled);
}
