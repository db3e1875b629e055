/*
 * Keeps the default inputs, output and match levels, plus the other application parameters, and
 * can apply them to a user's options or save them to and load them from XML. Every field starts as
 * a fresh instance, so a freshly built object has no null members.
 */
using SydaVan.SwiftBase.DataDefinitions.Output;
using SydaVan.Engine.Cleanse.Params;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
namespace SydaVan.Engine.Cleanse.Params
{
	public class CleanseDefaultOptions
	{
		#region Fields

		private ApplicationParams prms = new ApplicationParams();

		private List<InputDataFileCleanse> inputs = new List<InputDataFileCleanse>();

		private Output output = new Output();

		private MatchLevelDefaults matchLevels = new MatchLevelDefaults();

		#endregion Fields

		#region Properties

		[DisplayName("Other Parameters")]
		public ApplicationParams Params { get => prms; set => prms = value; }

		[Category("Inputs and Output")]
		public List<InputDataFileCleanse> Inputs { get => inputs; set => inputs = value; }

		public Output Output { get => output; set => output = value; }

		[DisplayName("Match Levels")]
		public MatchLevelDefaults MatchLevels { get => matchLevels; set => matchLevels = value; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Replaces the user's input list with clones of the defaults and replaces Output and
		/// MatchLevels with clones. Params is not copied, and the user keeps no earlier inputs.
		/// </summary>
		public void CopyOptions(UserOptionsCleanse userOptions)
		{
			userOptions.Inputs.Clear();
			foreach (var item in Inputs)
			{
				userOptions.Inputs.Add(item.Clone());
			}
			userOptions.Output = Output.Clone();
			userOptions.MatchLevels = MatchLevels.Clone();
		}

		/// <summary>
		/// Serialises the given options to filePath through StreamWriter, which creates the file or
		/// overwrites an existing one.
		/// </summary>
		public static void ToXmlFile(CleanseDefaultOptions options, string filePath)
		{
			XmlSerializer ser = new XmlSerializer(typeof(CleanseDefaultOptions));
			TextWriter writer = new StreamWriter(filePath);
			ser.Serialize(writer, options);
			writer.Close();
		}

		/// <summary>
		/// FileMode.Open requires the file to exist. XmlSerializer creates the object through the
		/// parameterless constructor, so elements missing from the XML keep their field-initializer
		/// defaults.
		/// </summary>
		public static CleanseDefaultOptions FromXmlFile(string filename)
		{
			XmlSerializer deserializer = new XmlSerializer(typeof(CleanseDefaultOptions));
			FileStream input = new FileStream(filename, FileMode.Open, FileAccess.Read);
			CleanseDefaultOptions options = (CleanseDefaultOptions)deserializer.Deserialize(input);
			input.Close();
			return options;
		}
		#endregion Methods
	}
}
