using System;
using System.Runtime.Serialization;

namespace SydaVan.SwiftBase.InputFileAnalysis.Exceptions
{
	/// <summary>
	/// Summary description for FlatFixedRecordSizeInvalidException.
	/// </summary>
	[Serializable]
	public class FlatFixedRecordSizeInvalidException : Exception
	{
		#region Constructors
		
		/// <summary>
		/// Needed for Serialization and Remoting
		/// </summary>
		protected FlatFixedRecordSizeInvalidException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// Initializes a new instance of the exception class.
		/// </summary>
		/// <param name="message">Message</param>
		/// <param name="innerException">Inner exception</param>
		public FlatFixedRecordSizeInvalidException(string message, Exception innerException) : base(message, innerException)
		{
		}


		/// <summary>
		/// Initializes a new instance of the exception class.
		/// </summary>
		/// <param name="message">Message</param>
		public FlatFixedRecordSizeInvalidException(string message) : base(message)
		{
		}

		#endregion
	}
}
