/*
 * Stores a company's name, web, phone and fax values and an address list for display in an
 * expandable property grid. Address starts as an empty list rather than null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace SydaVan.Engine.Cleanse.Params
{
	[Serializable]
	[Browsable(true)]
	[TypeConverter(typeof(Company))]
	public class Company : ExpandableObjectConverter
	{
		#region Fields

		private string _companyName;
		private string _www;
		private string _tel;
		private string _fax;
		private List<string> _address = new List<string>();

		#endregion Fields

		#region Properties

		public string CompanyName { get => _companyName; set => _companyName = value; }

		public string Www { get => _www; set => _www = value; }

		public string Tel { get => _tel; set => _tel = value; }

		public string Fax { get => _fax; set => _fax = value; }

		public List<string> Address { get => _address; set => _address = value; }

		#endregion Properties
	}
}
