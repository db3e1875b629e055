/*
 * Pairs a file name with an alias. The parameterless constructor leaves both null so callers can
 * set them afterwards.
 */
namespace SydaVan.Engine.Cleanse.Api
{
	public class FileAlias
	{
		public FileAlias()
		{
		}

		public FileAlias(string filename, string alias)
		{
			Filename = filename;
			Alias = alias;
		}

		public string Filename { get; set; }
		public string Alias { get; set; }

	}
}
