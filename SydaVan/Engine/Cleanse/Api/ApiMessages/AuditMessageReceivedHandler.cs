/*
 * Event-style delegate passing a sender and the AuditMessageEventArgs for a received audit
 * message.
 */
namespace SydaVan.Engine.Cleanse.Api.ApiMessages
{
    public delegate void AuditMessageReceivedHandler(object sender, AuditMessageEventArgs e);
}
