/*
 * Holds an application user's name and a Company record. The class names itself as its own
 * expandable type converter, so a property grid can expand it, and Company starts as an empty
 * instance.
 */
using System;
using System.ComponentModel;

namespace SydaVan.Engine.Cleanse.Params
{

	[Serializable]
	[Browsable(true)]
	[Description("Expand to change the user settings for the application.")]
	[TypeConverter(typeof(AppUser))]
	public class AppUser : ExpandableObjectConverter
	{
		private string _name;
		private Company _company = new Company();
		public string Name { get => _name; set => _name = value; }
		public Company Company { get => _company; set => _company = value; }
	}
}
