/*
 * Stores the settings of a continuous improvement program: whether it is active, an identifier,
 * and whether to ask. A new instance is inactive and has Ask set to true.
 */
using System;
using System.ComponentModel;

namespace SydaVan.Engine.Cleanse.Params
{
	[Serializable]
	[TypeConverter(typeof(CleanseContinuousImprovement))]
	[Category("Continuous Improvement Program")]
	[Description("Expand to set continuous improvement program on/off.")]
	public class CleanseContinuousImprovement : ExpandableObjectConverter
	{
		private bool _active;

		private Guid _id = Guid.Empty;

		private bool _ask = true;

		#region Properties

		public bool Active { get => _active; set => _active = value; }

		public Guid Id { get => _id; set => _id = value; }

		public bool Ask { get => _ask; set => _ask = value; }

		#endregion Properties
	}
}
