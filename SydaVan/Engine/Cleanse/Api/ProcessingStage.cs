/*
 * Pairs a suppress stage with the datasets taking part in a pass. Both values are settable after
 * construction.
 */
using SydaVan.Engine.Cleanse.Api;
using SydaVan.SwiftBase.DataDefinitions.Output;

namespace SydaVan.Engine.Cleanse.Api
{
	public class ProcessingStage
	{
		private ApiMessages.SuppressStage _stage;
		private DatasetsInPass _pass;
		public ApiMessages.SuppressStage Stage
		{
			get { return _stage; }
			set { _stage = value; }
		}
		public DatasetsInPass Pass
		{
			get { return _pass; }
			set { _pass = value; }
		}

		public ProcessingStage(ApiMessages.SuppressStage stage, DatasetsInPass pass)
		{
			Stage = stage;
			Pass = pass;
		}

		/// <summary>
		/// Leaves Stage and Pass at their default values until they are assigned.
		/// </summary>
		public ProcessingStage()
		{
		}
	}
}
