/*
 * Collects the job options and three groups of datasets (deceased, mover and relocation), and
 * turns them into parameter/value dictionaries for output. SelectedDatasets, SelectedDatasetCodes
 * and OptionsGroup2ToDictionary all merge the three groups in the same fixed order and then sort
 * by Priority. GetDatasetByCode searches the groups in that same order. Clone deep-copies the
 * dataset groups, so editing a cloned set leaves the source untouched.
 */
using SydaVan.Engine.Cleanse.Params.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SydaVan.Engine.Cleanse.Params
{
	[Serializable]
	[Browsable(true)]
	[Category("Parameters")]
	[TypeConverter(typeof(ApplicationParams))]
	public class ApplicationParams : ExpandableObjectConverter
	{
		#region Members

		[DisplayName("Job Type")]
		public JobType JobType { get; set; }

		[DisplayName("Health Check")]
		public bool Healthcheck { get; set; }

		[DisplayName("Hits Only")]
		public bool HitsOnly { get; set; }

		[DisplayName("Deceased Data")]
		public CleanseDatasets DeceasedDatasets { get; set; } = new CleanseDatasets();

		[DisplayName("Mover Data")]
		public CleanseDatasets MoverDatasets { get; set; } = new CleanseDatasets();

		[DisplayName("Relocation Data")]
		public CleanseDatasets RelocationDatasets { get; set; } = new CleanseDatasets();

		#endregion Members

		#region Operator overloaded methods

		/// <summary>
		/// Scalar options are copied by value, while each dataset group goes through CloneDatasets,
		/// which duplicates every CleanseDataset, so the clone shares no list or item with this
		/// instance.
		/// </summary>
		public ApplicationParams Clone() =>
			new ApplicationParams
			{
				JobType = JobType,
				Healthcheck = Healthcheck,
				HitsOnly = HitsOnly,
				DeceasedDatasets = DeceasedDatasets.CloneDatasets(),
				MoverDatasets = MoverDatasets.CloneDatasets(),
				RelocationDatasets = RelocationDatasets.CloneDatasets()
			};

		#endregion Operator overloaded methods

		#region Methods

		/// <summary>
		/// Gives the two column names that match the key/value shape of the dictionaries from
		/// ToDictionaries.
		/// </summary>
		public List<string> DictionaryHeaders()
		{
			var headers = new List<string>();
			headers.Add("parameter");
			headers.Add("value");
			return headers;
		}

		/// <summary>
		/// Builds the job-mode group. HitsOnly overrides JobType entirely; only a CLEANSE job adds
		/// the Healthcheck flag. For example, HitsOnly false, JobType CLEANSE and Healthcheck true
		/// give {"Job Mode": "CLEANSE", "Detailed Report": "True"}.
		/// </summary>
		public Dictionary<string, string> OptionsGroup1ToDictionary()
		{
			if (HitsOnly)
			{
				var tempDictionaryJobMode = new Dictionary<string, string>();
				tempDictionaryJobMode.Add("Job Mode", "Hits Only");
				return tempDictionaryJobMode;
			}
			if (JobType == JobType.CLEANSE)
			{
				var tempDictionaryJobMode = new Dictionary<string, string>();
				tempDictionaryJobMode.Add("Job Mode", JobType.ToString());
				tempDictionaryJobMode.Add("Detailed Report", Healthcheck.ToString());
				return tempDictionaryJobMode;
			}
			else
			{
				var tempDictionaryJobMode = new Dictionary<string, string>();
				tempDictionaryJobMode.Add("Job Mode", JobType.ToString());
				return tempDictionaryJobMode;
			}
		}

		/// <summary>
		/// Keys come from the position in the sorted list, formatted to at least two digits, so
		/// they are unique even when two datasets share a code. The third dataset with code X and
		/// level L gives "Dataset 03" → "X; L", and a hundredth would give "Dataset 100".
		/// </summary>
		public Dictionary<string, string> OptionsGroup2ToDictionary()
		{
			var tempDictionaryData = new Dictionary<string, string>();
			var tempList = SelectedDatasets().ToList();
			for (int i = 0; i < tempList.Count(); i++)
			{
				var dataset = tempList[i];
				tempDictionaryData.Add($"Dataset {i + 1:00}", $"{dataset.Code}; {dataset.Level.ToString()}");
			}
			return tempDictionaryData;
		}

		/// <summary>
		/// The job-mode group always comes first and the dataset group second.
		/// </summary>
		public List<Dictionary<string, string>> ToDictionaries()
		{
			var dictionaries = new List<Dictionary<string, string>>();
			dictionaries.Add(OptionsGroup1ToDictionary());
			dictionaries.Add(OptionsGroup2ToDictionary());
			return dictionaries;
		}

		/// <summary>
		/// OrderBy is stable, so datasets with equal Priority keep the deceased, mover, relocation
		/// order. The sort runs only when the result is enumerated.
		/// </summary>
		public IOrderedEnumerable<CleanseDataset> SelectedDatasets()
		{
			var datasets = new List<CleanseDataset>();
			datasets.AddRange(DeceasedDatasets.Datasets);
			datasets.AddRange(MoverDatasets.Datasets);
			datasets.AddRange(RelocationDatasets.Datasets);
			return datasets.OrderBy(a => a.Priority);
		}

		/// <summary>
		/// Yields the same order as SelectedDatasets, but only the codes, already materialised into
		/// a list.
		/// </summary>
		public List<string> SelectedDatasetCodes()
		{
			var datasets = new List<CleanseDataset>();
			datasets.AddRange(DeceasedDatasets.Datasets);
			datasets.AddRange(MoverDatasets.Datasets);
			datasets.AddRange(RelocationDatasets.Datasets);
			var orderedList = datasets.OrderBy(a => a.Priority);
			var returnList = new List<string>();
			foreach (var item in orderedList)
			{
				returnList.Add(item.Code);
			}
			return returnList;
		}

		/// <summary>
		/// Returns the first match in the deceased, mover, relocation order, so a code present in
		/// several groups resolves to the earliest group. Returns null when no group holds the
		/// code.
		/// </summary>
		public CleanseDataset GetDatasetByCode(string code)
		{
			var d1 = DeceasedDatasets.GetIndividualDatasetByDatasetCode(code);
			if (d1 != null)
			{
				return d1;
			}
			var d2 = MoverDatasets.GetIndividualDatasetByDatasetCode(code);
			if (d2 != null)
			{
				return d2;
			}
			var d3 = RelocationDatasets.GetIndividualDatasetByDatasetCode(code);
			return d3;
		}

		#endregion Methods
	}
}
