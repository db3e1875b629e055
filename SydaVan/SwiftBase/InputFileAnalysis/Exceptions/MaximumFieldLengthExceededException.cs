using System;
using System.Runtime.Serialization;


namespace SydaVan.SwiftBase.InputFileAnalysis.Exceptions
{
	/// <summary>
	/// Summary description for MaximumFieldLengthExceededException.
	/// </summary>
	[Serializable]
	public class MaximumFieldLengthExceededException : Exception
	{
		#region Constructors

		
		/// <summary>
		/// Needed for Serialization and Remoting
		/// </summary>
		protected MaximumFieldLengthExceededException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		
		/// <summary>
		/// Initializes a new instance of the exception class.
		/// </summary>
		/// <param name="message">Message</param>
		/// <param name="innerException">Inner exception</param>
		public MaximumFieldLengthExceededException(string message, Exception innerException) : base(message, innerException)
		{
		}


		/// <summary>
		/// Initializes a new instance of the exception class.
		/// </summary>
		/// <param name="message">Message</param>
		public MaximumFieldLengthExceededException(string message) : base(message)
		{
		}

		#endregion
	}
}
