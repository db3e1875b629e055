/*
 * Request body that sends a batch of people for one job. Each person is identified by a customer
 * reference and carries name parts and up to nine address lines.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace SydaVan.IWebSuppressClient.Models
{
	public class ChunkRequest
	{
		[Required] public Guid JobId { get; set; }
		[Required] public List<ChunkRequestPerson> People { get; set; }
	}

	public class ChunkRequestPerson
	{
		/// <summary>
		/// Required and capped at 50 characters when the model is validated with data annotations;
		/// every other person field is optional.
		/// </summary>
		[Required]
		[MaxLength(50)]
		public string CustomerUrn { get; set; }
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
