/*
 * Progress callback taking only ProjectProgressEventArgs; unlike the sender-plus-args pattern, it
 * has no sender.
 */
namespace SydaVan.Engine.Cleanse.Api.ApiMessages
{
    public delegate void ProjectProgressHandler(ProjectProgressEventArgs args);
}
