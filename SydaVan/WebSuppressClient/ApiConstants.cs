/*
 * Holds settable static settings for a live and a UAT environment: an API path, a base URI, an
 * identity URI and a scope. Each comes from the string table in a static field initializer. Both
 * environments look up the same entries for the API path and the scope.
 */
using System;

namespace SydaVan.WebSuppressClient
{
    public static class ApiConstants
    {
        private static string liveApiPath = StringTable.LookupString(87176);
        private static string liveBaseUri = StringTable.LookupString(87289);
        /// <summary>
        /// A malformed string here makes the Uri constructor throw during static initialization.
        /// That surfaces as a TypeInitializationException when any member is first accessed.
        /// </summary>
        private static Uri liveIdUri = new Uri(StringTable.LookupString(87059));
        private static string liveScope = StringTable.LookupString(88037);

        private static string uatApiPath = StringTable.LookupString(87176);
        private static string uatBaseUri = StringTable.LookupString(88020);
        private static Uri uatIdUri = new Uri(StringTable.LookupString(87865));
        private static string uatScope = StringTable.LookupString(88037);

        /// <summary>
        /// Setters replace the values for the whole process, affecting every later reader.
        /// </summary>
        public static string LiveApiPath { get => liveApiPath; set => liveApiPath = value; }
        public static string LiveBaseUri { get => liveBaseUri; set => liveBaseUri = value; }
        public static Uri LiveIdUri { get => liveIdUri; set => liveIdUri = value; }
        public static string LiveScope { get => liveScope; set => liveScope = value; }
        public static string UatApiPath { get => uatApiPath; set => uatApiPath = value; }
        public static string UatBaseUri { get => uatBaseUri; set => uatBaseUri = value; }
        public static Uri UatIdUri { get => uatIdUri; set => uatIdUri = value; }
        public static string UatScope { get => uatScope; set => uatScope = value; }
    }
}
