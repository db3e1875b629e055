/*
 * WebClient subclass that applies a configurable timeout to every request it creates, ten minutes
 * by default.
 */
using System; 
using System.Xml.XPath;

using System.Net;
 
namespace SydaVan.SwiftCleanse.UpdateHelper
{
    /// <summary>
    /// Used to set the timeout for a WebClient
    /// </summary>
    public class ExtendedWebClient : WebClient
    {
        int _timeout;
        /// <summary>
        /// Timeout in milliseconds
        /// </summary>
        public int Timeout
        {
            get { return _timeout; }
            set { _timeout = value; }
        }
        public ExtendedWebClient(Uri address)
        {
            // The address parameter is not stored; requests go to whatever URI the caller passes
            // to the WebClient methods.
            Timeout = 600000;
        }
        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            // Set on each request as WebClient creates it, so changing Timeout affects later
            // requests only.
            request.Timeout = Timeout;
            return request;
        }
    }
}
