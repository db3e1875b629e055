/*
 * Progress callback taking only OutputProgressEventArgs, with no sender argument.
 */
namespace SydaVan.Engine.Cleanse.Api.ApiMessages
{
    public delegate void OutputProgressHandler(OutputProgressEventArgs args);
}
