using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SydaVan.IWebSuppressClient.Models
{
    /// <summary>
    /// Chunk result response
    /// </summary>
    public class ChunkDownloadResponse : ChunkResponse
    {
        /// <summary>
        /// Collections showing matches for each person
        /// </summary>
        public List<ChunkDownloadPersonMatchesResponse> PersonMatches { get; set; }
    }

    /// <summary>
    /// Chunk Download Person Reponse
    /// </summary>
    public class ChunkDownloadPersonMatchesResponse
    {
        /// <summary>
        /// User Ref of person originally provided in 
        /// </summary>
        [Required]
        [MaxLength(50)]
        public string CustomerUrn { get; set; }

        /// <summary>
        /// Datasets (aka flags) that the person is present in
        /// </summary>
        public List<ChunkDownloadDataSetsResponse> Datasets { get; set; }

    }

    /// <summary>
    /// Chunk Download Dataset Response
    /// </summary>
    public class ChunkDownloadDataSetsResponse
    {
        /// <summary>
        /// Dataset identifier of at most 4 characters, matching the length allowed in
        /// DataSetRequestResponse.
        /// </summary>
        [Required]
        [MaxLength(4)]
        public string DatasetId { get; set; }

        /// <summary>
        /// Match Level
        /// </summary>
        [Required]
        [RegularExpression("(?i)IndividualLoose|IndividualPragmatic|IndividualModerate|IndividualStrict|IndividualUltraStrict|Surname")]
        public string MatchLevel { get; set; }

        /// <summary>
        /// Each attribute pairs a key with parallel Format and Value lists, so a value is read
        /// using the format at the same position.
        /// </summary>
        public List<ChunkDownloadKeyValueResponse> Attributes { get; set; }

    }

}
