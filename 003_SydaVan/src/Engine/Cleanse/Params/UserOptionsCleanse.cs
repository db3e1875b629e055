/*
 * Holds a cleanse run's inputs, output settings and application parameters as one object. The
 * object can be saved to and loaded from XML with XmlSerializer. AsJobRequest copies the cleanse
 * parameters into a JobRequest.
 */
using SydaVan.IWebSuppressClient.Models;
using SydaVan.SwiftBase.DataDefinitions;
using SydaVan.SwiftBase.DataDefinitions.Output;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace SydaVan.Engine.Cleanse.Params
{
	[Serializable]
	[TypeConverter(typeof(UserOptionsCleanse))]
	[Description("Expand to change the Default Options settings for the application.")]
	[Browsable(true)]
	public class UserOptionsCleanse : ExpandableObjectConverter
	{
		/// <summary>
		/// The initializers mean a new instance, including the one XmlSerializer constructs before
		/// filling it, never starts with null Inputs, Output or Params.
		/// </summary>
		public List<InputDataFileCleanse> Inputs { get; set; } = new List<InputDataFileCleanse>();

		public Output Output { get; set; } = new Output();

		[TypeConverter(typeof(ApplicationParams))]
		[Description("Expand to change the Default User Options settings for the application.")]
		[Browsable(true)]
		public ApplicationParams Params { get; set; } = new ApplicationParams();

		/// <summary>
		/// Only the output datasets are copied, in their listed order, with each priority turned
		/// into text. The forward datasets are not included in the request.
		/// </summary>
		public JobRequest AsJobRequest()
		{
			JobRequest jobRequest = new JobRequest();
			jobRequest.Input_File_Name = (Params.Cleanse.InputFile);
			jobRequest.Delimiter = (Params.Cleanse.Delimiter);
			jobRequest.Strip_Seq_On_Output = (Params.Cleanse.StripSequenceOnOutput.ToString());
			jobRequest.Data_Sets = (Params.Cleanse.CleanseOutputDatasets.Datasets.Select((CleanseDataset x) => new DataSetRequestResponse
			{
				Data_Set_Code = x.Code,
				Execute_Priority = x.Priority.ToString()
			}).ToList());
			return jobRequest;
		}

		/// <summary>
		/// Save the given options as an XML file.
		/// </summary>
		/// <param name="theDefinition"></param>
		/// <param name="filePath"></param>
		public static void ToXmlFile(UserOptionsCleanse theDefinition, string filePath)
		{
			var serializer = new XmlSerializer(typeof(UserOptionsCleanse));

			// StreamWriter creates the file, or overwrites it if it already exists.
			using (TextWriter writer = new StreamWriter(filePath))
			{
				serializer.Serialize(writer, theDefinition);
                writer.Dispose();
            }
		}

		public static UserOptionsCleanse FromXmlFile(string filename)
		{
			var serializer = new XmlSerializer(typeof(UserOptionsCleanse));

			// FileMode.Open throws when the file is missing. A document that cannot be parsed
			// makes Deserialize throw before the cast.
			using (FileStream reader = new FileStream(filename, FileMode.Open, FileAccess.Read))
			{
				UserOptionsCleanse userOptions = (UserOptionsCleanse)serializer.Deserialize(reader);
                reader.Dispose();
                return userOptions;
			}
		}
	}

}
