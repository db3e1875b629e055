/*
 * Defines the body sent for one chunk of a job: the job's id and the people to match, each with a
 * customer reference of at most 50 characters, an optional title and names, and nine free address
 * lines.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SydaVan.IWebSuppressClient.Models
{
    /// <summary>
    /// Required on People rejects only null under validation, so an empty list still passes.
    /// </summary>
    public class ChunkRequest
    {
        /// <summary>
        /// Job Id
        /// </summary>
        [Required]
        public Guid JobId { get; set; }

        /// <summary>
        /// Collection of people to be processed within this chunk
        /// </summary>
        [Required]
        public List<ChunkRequestPerson> People { get; set; }

    }

    public class ChunkRequestPerson
    {
        /// <summary>
        /// User Reference for the person
        /// </summary>
        [Required]
        [MaxLength(50)]
        public string CustomerUrn { get; set; }

        /// <summary>
        /// Name and address fields carry no validation, so any of them may be null or empty.
        /// </summary>
        public string Title { get; set; }

        public string Forename1 { get; set; }

        public string Forename2 { get; set; }

        public string Surname { get; set; }

        public string Address1 { get; set; }

        public string Address2 { get; set; }

        public string Address3 { get; set; }

        public string Address4 { get; set; }

        public string Address5 { get; set; }

        public string Address6 { get; set; }

        public string Address7 { get; set; }

        public string Address8 { get; set; }

        public string Address9 { get; set; }
    }
}
