/*
 * Describes one data field: its name, length, description, attribute source, the dataset codes
 * tied to it, and whether it is forced onto output. Each value sits in a backing field behind a
 * plain get/set property.
 */
namespace SydaVan.Engine.Cleanse.Params
{
	public class SystemField
	{
		string _fieldName;

		int _length;

		string _description;

		string _attributeSource;

		string[] _dataSets;

		bool _forceOnOutput;

		/// <summary>
		/// Leaves every field at its default: null strings and array, zero length, false flag.
		/// </summary>
		public SystemField()
		{
		}

		/// <summary>
		/// Optional arguments default to an empty source, a null DataSets array and false, so an
		/// entry built from only name, length and description has no datasets.
		/// </summary>
		public SystemField(string name, int length, string description, string source = "", string[] dataSets = null, bool forceOnOutput = false)
		{
			this._fieldName = name;
			this._length = length;
			this._description = description;
			this._attributeSource = source;
			this._dataSets = dataSets;
			this._forceOnOutput = forceOnOutput;
		}

		public string FieldName
		{
			get
			{
				return _fieldName;
			}
			set
			{
				_fieldName = value;
			}
		}

		public int Length
		{
			get
			{
				return _length;
			}
			set
			{
				_length = value;
			}
		}

		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				_description = value;
			}
		}

		public string AttributeSource
		{
			get
			{
				return _attributeSource;
			}
			set
			{
				_attributeSource = value;
			}
		}

		/// <summary>
		/// The getter returns the stored array itself, so changing its elements changes this field.
		/// </summary>
		public string[] DataSets
		{
			get
			{
				return _dataSets;
			}
			set
			{
				_dataSets = value;
			}
		}

		public bool ForceOnOutput
		{
			get
			{
				return _forceOnOutput;
			}
			set
			{
				_forceOnOutput = value;
			}
		}
	}
}
