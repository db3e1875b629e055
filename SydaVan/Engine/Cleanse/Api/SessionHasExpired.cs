namespace SydaVan.Engine.Cleanse.Api
{
	/// <summary>
	/// The session of a run ends when the user asks it to stop, through the CleanseCancelled
	/// handler.
	/// </summary>
	public static class SessionHasExpired
	{
		public static bool Check()
		{
			return ProcessMessages.RefreshUserCancelledProcessing();
		}
	}
}
