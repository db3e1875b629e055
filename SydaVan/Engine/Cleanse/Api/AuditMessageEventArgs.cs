using System;

namespace SydaVan.Engine.Cleanse.Api
{
	/// <summary>
	/// One audit message of a run, as passed to AuditMessageReceived listeners.
	/// </summary>
	public class AuditMessageEventArgs : EventArgs
	{
		public AuditMessageEventArgs(string message)
		{
			Message = message;
		}

		public string Message { get; }
	}
}
