/*
 * A WebClient that applies its Timeout property to every request it builds. The value is read as
 * each request is created, so changing Timeout affects only later requests.
 */
using System;
using System.Net;

namespace SydaVan.SwiftCleanse.UpdateHelper
{
    public class ExtendedWebClient : WebClient
    {
        private int timeout;
        public int Timeout
        {
            get
            {
                return timeout;
            }
            set
            {
                timeout = value;
            }
        }

        public ExtendedWebClient(Uri address)
        {
            // WebRequest.Timeout is in milliseconds, so 600000 gives ten minutes per request.
            Timeout = 600000;
            BaseAddress = address.ToString();
        }

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest webRequest = base.GetWebRequest(address);
            webRequest.Timeout = Timeout;
            return webRequest;
        }
    }
}
