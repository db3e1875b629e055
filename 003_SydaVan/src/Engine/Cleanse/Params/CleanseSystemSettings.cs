/*
 * Holds application-wide settings (exit and cleanup behaviour, service, directories, activation,
 * updates, continuous improvement, user, proxy and parallelism) and saves them to and loads them
 * from XML. Several properties have defaults, so a new instance or an XML file lacking those
 * elements starts from them. The hidden Browsable(false) system properties are still serialised,
 * because XmlSerializer ignores grid attributes.
 */
using SydaVan.IWebSuppressClient;
using SydaVan.Engine.Cleanse.Params.Enums;
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

namespace SydaVan.Engine.Cleanse.Params
{
	[Serializable]
	[Browsable(true)]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class CleanseSystemSettings
	{
		#region Members

		private bool _activatedOnline;
		private bool _activatedOffline;
		private LicenceType _lmLicenceType;

		/// <summary>
		/// Instance counterpart of FromXmlFile; it creates or overwrites the target file.
		/// </summary>
		public void ToXmlFile(string filePath)
		{
			XmlSerializer ser = new XmlSerializer(typeof(CleanseSystemSettings));
			TextWriter writer = new StreamWriter(filePath);
			ser.Serialize(writer, this);
			writer.Close();
		}

		/// <summary>
		/// FileMode.Open throws if the file is missing. Initializer defaults survive for any
		/// element absent from the XML.
		/// </summary>
		public static CleanseSystemSettings FromXmlFile(string filename)
		{
			XmlSerializer deserializer = new XmlSerializer(typeof(CleanseSystemSettings));
			FileStream input = new FileStream(filename, FileMode.Open, FileAccess.Read);
			CleanseSystemSettings settings = (CleanseSystemSettings)deserializer.Deserialize(input);
			input.Close();
			return settings;
		}
		#endregion Members

		#region Properties
		/// <summary>
		/// ConfirmExit and DeleteInterimFiles default to true, while CleanseRunConfirmation
		/// defaults to false.
		/// </summary>
		public bool ConfirmExit { get; set; } = true;

		public bool DeleteInterimFiles { get; set; } = true;

		public bool CleanseRunConfirmation { get; set; }

		public int StatusInterval { get; set; } = 1;

		/// <summary>
		/// Service has no initializer, so it stays null unless it is assigned or read from XML.
		/// </summary>
		public ServiceEndPoint Service { get; set; }

		public Directories Directories { get; set; } = new Directories();

		/// <summary>
		/// Browsable(false) hides the property from a property grid but does not stop it from being
		/// serialised.
		/// </summary>
		[Browsable(false)]
		[Category("System")]
		public bool ActivatedOnline { get => _activatedOnline; set => _activatedOnline = value; }

		[Browsable(false)]
		[Category("System")]
		public bool ActivatedOffline { get => _activatedOffline; set => _activatedOffline = value; }

		public Update Update { get; set; }

		public UpdateType UpdateType { get; set; }

		[Browsable(false)]
		[Category("System")]
		public LicenceType LmLicenceType
		{
			get => _lmLicenceType;

			set => _lmLicenceType = value;
		}

		public CleanseContinuousImprovement ContinuousImprovementProgram { get; set; } =
			new CleanseContinuousImprovement();

		/// <summary>
		/// FirstLaunch is a public field, not a property: XmlSerializer still persists it, but a
		/// property grid does not list it.
		/// </summary>
		public bool FirstLaunch = true;
		public bool RenameOutputOnCancel { get; set; } = false;
		public bool RenameOutputOnError { get; set; } = false;
		public ResourceUpdateSource ResourceUpdates { get; set; }
		public bool HideCompletedUpdates { get; set; }
		public string ResourceUpdatePath { get; set; }
		/// <summary>
		/// Parallel starts at 10.
		/// </summary>
		public int Parallel { get; set; } = 10;
		[DisplayName("Check For Resource Updates")]
		public bool CheckForResourceUpdates { get; set; }
		/// <summary>
		/// User and Proxy start as empty instances, so callers can read their members without a
		/// null check until null is assigned.
		/// </summary>
		public AppUser User { get; set; } = new AppUser();

		public ProxySettings Proxy {get;set;}=new ProxySettings();
		#endregion Properties
	}
}
