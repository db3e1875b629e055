using System;

namespace SydaVan.Engine.Cleanse.Api
{
	/// <summary>
	/// A message from a run, handed to the AuditMessageReceived listeners.
	/// </summary>
	public class CysalinMessageEventArgs : EventArgs
	{
		private readonly string _message;

		public CysalinMessageEventArgs(string message)
		{
			_message = message;
		}

		public string Message
		{
			get { return _message; }
		}
	}
}
