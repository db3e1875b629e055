using System;
using System.Runtime.Serialization;

namespace SydaVan.SwiftBase.InputFileAnalysis.Exceptions
{
	/// <summary>
	/// Summary description for AnalysisCancelledException.
	/// </summary>
	[Serializable]
	public class AnalysisCancelledException : Exception
	{
		#region Constructors

		
		/// <summary>
		/// Initializes a new instance of the exception class.
		/// </summary>
		/// <param name="message">Message</param>
		public AnalysisCancelledException( string message ) : base( message )
		{
		}


		/// <summary>
		/// Initializes a new instance of the exception class.
		/// </summary>
		/// <param name="message">Message</param>
		/// <param name="innerException">Inner exception</param>
		public AnalysisCancelledException( string message, Exception innerException ) : base( message, innerException )
		{
		}


		/// <summary>
		/// Needed for serialization
		/// </summary>
		protected AnalysisCancelledException( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
		}

		#endregion
	}
}
