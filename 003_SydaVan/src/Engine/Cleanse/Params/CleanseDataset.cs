/*
 * Specialises ClickDataset for cleanse parameters. It adds constructors that pass through to the
 * base class, and a Duplicate that CleanseDatasets.CloneDatasets uses to copy items.
 */
using SydaVan.Engine.Cleanse.Params.Enums;

namespace SydaVan.Engine.Cleanse.Params
{
	public class CleanseDataset : ClickDataset
	{
		#region Constructors

		public CleanseDataset() : base()
		{
		}

		public CleanseDataset(string description, string code) : base(description, code)
		{
		}

		public CleanseDataset(string description, string code, int priority, MatchLevel level) : base(description, code, priority, level)
		{
		}

		#endregion Constructors

		#region Operator overloads

		/// <summary>
		/// SubCategory is not a constructor argument, so it is set in the initializer; without it
		/// the copy would reset SubCategory to 0.
		/// </summary>
		internal CleanseDataset Duplicate() => new CleanseDataset(Description, Code, Priority, Level) { SubCategory = SubCategory };

		#endregion Operator overloads
	}
}
