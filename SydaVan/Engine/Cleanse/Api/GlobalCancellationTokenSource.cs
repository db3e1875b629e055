using System.Threading;

namespace SydaVan.Engine.Cleanse.Api
{
	/// <summary>
	/// The run's cancellation as a token: cancelled once the user has asked the run to stop,
	/// through the CleanseCancelled handler.
	/// </summary>
	public static class GlobalCancellationTokenSource
	{
		public static CancellationToken Ct
		{
			get { return new CancellationToken(ProcessMessages.RefreshUserCancelledProcessing()); }
		}
	}
}
