using System;

namespace SydaVan.Engine.Cleanse.Api
{
    /// <summary>
    /// Holds the service's reply for one chunk: its Uri, the Urn of the chunk's first record and
    /// the chunk's record count.
    /// </summary>
    public class PostResult
    {
        public PostResult()
        {
            
        }

        /// <summary>
        /// startUrn is the sort key PostChunks uses to return results in chunk order.
        /// </summary>
        public PostResult(Uri uri, int startUrn, int count)
        {
            Uri = uri;
            StartUrn = startUrn;
            Count = count;
        }

        private Uri _uri;
        private int _startUrn;
        private int _count;
        private string _md5;

        public Uri Uri
        {
            get { return _uri; }
            set { _uri = value; }
        }

        public int StartUrn
        {
            get { return _startUrn; }
            set { _startUrn = value; }
        }

        public int Count
        {
            get { return _count; }
            set { _count = value; }
        }

        /// <summary>
        /// The MD5 checksum of the chunk as it was posted, to check the chunk read again for its
        /// results.
        /// </summary>
        public string Md5
        {
            get { return _md5; }
            set { _md5 = value; }
        }
    }
}
