/*
 * Holds a dataset's description, code, sub-category, priority and match level. Constructors set
 * either the first two values or four of them, and SubCategory is set only through its property.
 */
using SydaVan.Engine.Cleanse.Params.Enums;

namespace SydaVan.Engine.Cleanse.Params
{
	public class ClickDataset
	{
		private string description;
		private string code;
		private byte subCategory;
		private int priority;
		private MatchLevel level;

		public ClickDataset()
		{ }

		/// <summary>
		/// Priority stays 0 and Level keeps MatchLevel's default value, which matters because
		/// ApplicationParams sorts by Priority.
		/// </summary>
		public ClickDataset(string description, string code)
		{
			Description = description;
			Code = code;
		}
		public ClickDataset(string description, string code, int priority, MatchLevel level)
		{
			Description = description;
			Code = code;
			Priority = priority;
			Level = level;
		}

		public string Description { get => description; set => description = value; }
		public string Code { get => code; set => code = value; }
		public byte SubCategory { get => subCategory; set => subCategory = value; }
		public int Priority { get => priority; set => priority = value; }
		public MatchLevel Level { get => level; set => level = value; }

	}
}
