/*
 * Two stages named for sending and receiving chunks, numbered 0 and 1.
 */
namespace SydaVan.Engine.Cleanse.Api.ApiMessages
{
    public enum SuppressStage
    {
        SendingChunks,
        ReceivingChunks
    }
}
