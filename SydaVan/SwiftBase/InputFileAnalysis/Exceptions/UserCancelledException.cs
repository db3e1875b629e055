using System;
using System.IO;
using System.Runtime.Serialization;


namespace SydaVan.SwiftBase.InputFileAnalysis.Exceptions
{
    /// <summary>
    /// Raised when the user cancels an analysis from its status event. It is an IOException, so
    /// the analyser wrappers report it as they report a failed read.
    /// </summary>
    [Serializable]
    public class UserCancelledException : IOException
    {
        #region Constructors

        /// <summary>
        /// Needed for Serialization and Remoting
        /// </summary>
        protected UserCancelledException(SerializationInfo info, StreamingContext context)
			: base(info, context)
        {
        }

        public UserCancelledException(string message) : base(message)
        {
        }
		#endregion
	}
}
