/*
 * Describes one cleanse job as its input files, application parameters and output settings. It
 * moves the job between memory, an XML file and a service JobRequest. ToXmlFile and FromXmlFile
 * use XmlSerializer over the whole object, and Validate can be called first to reject a file whose
 * root is not this type.
 */
using SydaVan.BasicApi;
using SydaVan.BasicApiClientWithProxies;
using SydaVan.IWebSuppressClient;
using SydaVan.IWebSuppressClient.Models;
using SydaVan.SwiftBase.DataDefinitions.Output;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace SydaVan.Engine.Cleanse.Params
{
	[Serializable()]
	[TypeConverter(typeof(UserOptionsCleanse))]
	[Description("Expand to change the Default Options settings for the application.")]
	[Browsable(true)]
	public class UserOptionsCleanse : ExpandableObjectConverter
	{
		/// <summary>
		/// The initialisers keep all three parts non-null for a new object. XmlSerializer builds
		/// through the parameterless constructor, so any part absent from a file keeps these
		/// defaults.
		/// </summary>
		public List<InputDataFileCleanse> Inputs
		{
			get; set;
		} = new List<InputDataFileCleanse>();

		[TypeConverter(typeof(ApplicationParams))]
		[Description("Expand to change the Default User Options settings for the application.")]
		[Browsable(true)]
		public ApplicationParams Params
		{
			get; set;
		} = new ApplicationParams();

		public Output Output
		{
			get; set;
		} = new Output ();

		public JobRequest AsJobRequest ()
		{
			// Builds one request entry per selected dataset, in SelectedDatasets order, with the
			// match level given as its enum text.
			List<DataSetRequestResponse> datasetRequests = Params
				.SelectedDatasets ()
				.Select (
					cleanseDataset => new DataSetRequestResponse
					{
						DataSetId = cleanseDataset.Code,
						MatchLevel = cleanseDataset.Level.ToString (),
					})
				.ToList ();

			return new JobRequest
			{
				ClientName = Output.Project.Client,
				JobRef = Output.Project.Id,
				JobType = Params.JobType.ToString (),
				DataSets = datasetRequests
			};
		}

		public static void ToXmlFile (UserOptionsCleanse theDefinition, string filePath)
		{
			XmlSerializer xs = new XmlSerializer (typeof (UserOptionsCleanse));

			// CreateText overwrites any existing file at filePath.
			using (TextWriter xmltw = File.CreateText (filePath))
			{
				xs.Serialize (xmltw, theDefinition);
				xmltw.Close ();
			}
		}

		/// <summary>
		/// Throws when the file is not a job file: not XML, or XML with another root element.
		/// </summary>
		public static void Validate (string filename)
		{
			XmlSerializer xs = new XmlSerializer (typeof (UserOptionsCleanse));

			using (XmlReader reader = XmlReader.Create (filename))
			{
				// Only the root element is checked, so errors further into the file surface later,
				// from FromXmlFile.
				if (!xs.CanDeserialize (reader))
				{
					throw new InvalidDataException (filename + " is not a job file");
				}
			}
		}

		public static UserOptionsCleanse FromXmlFile (string filename)
		{
			XmlSerializer xs = new XmlSerializer (typeof (UserOptionsCleanse));

			using (FileStream strm = File.Open (filename, FileMode.Open, FileAccess.Read))
			{
				UserOptionsCleanse temp = (UserOptionsCleanse)xs.Deserialize (strm);
				strm.Close ();

				return temp;
			}
		}

	}
}
