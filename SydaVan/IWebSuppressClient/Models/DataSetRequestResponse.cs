/*
 * Names a data set and its match level for job requests and responses.
 */
using System.ComponentModel.DataAnnotations;

namespace SydaVan.IWebSuppressClient.Models
{
    /// <summary>
    /// Both rules let null pass; a non-null level must be exactly one listed word, in any case.
    /// </summary>
    public class DataSetRequestResponse
    {
        /// <summary>
        /// DataSet Id
        /// </summary>
        [StringLength(4)]
        public string DataSetId { get; set; }

        /// <summary>
        /// Match Level
        /// </summary>
        [RegularExpression("(?i)IndividualLoose|IndividualPragmatic|IndividualModerate|IndividualStrict|IndividualUltraStrict|Surname")]
        public string MatchLevel { get; set; }
    }
}
