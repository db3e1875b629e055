namespace SydaVan.Engine.Cleanse.Api
{
	/// <summary>
	/// The number of records counted for one input or output file, or for one kind of match.
	/// FilePath is null where the count belongs to no file.
	/// </summary>
	public class FileCount
	{
		public FileCount()
		{
		}

		public FileCount(string description, int records, string filePath)
		{
			Description = description;
			Records = records;
			FilePath = filePath;
		}

		public string Description { get; set; }
		public int Records { get; set; }
		public string FilePath { get; set; }
	}
}
