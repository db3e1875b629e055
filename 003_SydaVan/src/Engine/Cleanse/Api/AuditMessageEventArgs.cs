namespace SydaVan.Engine.Cleanse.Api
{
	/// <summary>
	/// An audit message, as raised through AuditMessageReceived.
	/// </summary>
	public class AuditMessageEventArgs : CysalinMessageEventArgs
	{
		public AuditMessageEventArgs(string message) : base(message)
		{
		}
	}
}
