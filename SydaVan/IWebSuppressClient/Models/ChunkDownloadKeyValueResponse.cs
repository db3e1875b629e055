using System;
using System.Collections.Generic;

namespace SydaVan.IWebSuppressClient.Models
{
    /// <summary>
    /// Chunk Download Key Value Response
    /// </summary>
    public class ChunkDownloadKeyValueResponse
    {

        /// <summary>
        /// Attribute Key
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// List of Formats for Value
        /// </summary>
        public List<string> Format { get; set; }

        /// <summary>
        /// List of Values associated with Format eg format = YYYY-MM-DD, Value = 2016-03-12T00:00:01.0000000+00:00
        /// </summary>
        public List<string> Value { get; set; }

    }
}
