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
    /// Summary description for EmptyFileException.
    /// </summary>
    [Serializable]
    public class EmptyFileException : Exception
    {
        #region Constructors

        /// <summary>
        /// Needed for Serialization and Remoting
        /// </summary>
        protected EmptyFileException(SerializationInfo info, StreamingContext context)
			: base(info, context)
        {
        }

        /// <summary>
        /// Keeps the underlying failure available as InnerException.
        /// </summary>
        public EmptyFileException(string message, Exception innerException)
			: base(message, innerException)
        {
        }

        /// <summary>
        /// Use this when there is no underlying exception to wrap.
        /// </summary>
        public EmptyFileException(string message) : base(message)
        {
        }
		#endregion
	}
}
