namespace SydaVan.Engine.Cleanse.Api
{
	/// <summary>
	/// Whether the user has asked the run to stop, through the CleanseCancelled handler.
	/// </summary>
	public static class AppState
	{
		public static bool IsCancellationRequested
		{
			get { return ProcessMessages.RefreshUserCancelledProcessing(); }
		}
	}
}
