/*
 * Marker exception with no members of its own. Its three constructors pass a message, an inner
 * exception or serialization data straight to Exception, so callers can catch it by its type
 * alone.
 */
using System;
using System.Runtime.Serialization;


namespace SydaVan.SwiftBase.InputFileAnalysis.Exceptions
{
    /// <summary>
    /// Summary description for TooManyFieldsException.
    /// </summary>
    [Serializable]
    public class TooManyFieldsException : Exception
    {
        #region Constructors

        /// <summary>
        /// Needed for Serialization and Remoting
        /// </summary>
        protected TooManyFieldsException(SerializationInfo info, StreamingContext context)
			: base(info, context)
        {
        }

        /// <summary>
        /// Keeps the underlying failure available as InnerException.
        /// </summary>
        public TooManyFieldsException(string message, Exception innerException)
			: base(message, innerException)
        {
        }

        /// <summary>
        /// Use this when there is no underlying exception to wrap.
        /// </summary>
        public TooManyFieldsException(string message) : base(message)
        {
        }
		#endregion
	}
}
