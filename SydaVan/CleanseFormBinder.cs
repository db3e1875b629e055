/*
 * Keeps the check boxes and combo boxes of a group panel in step with a CleanseDatasets
 * collection, in both directions, matching each control's Name to a dataset Code. SyncCheckBoxes
 * pushes the collection onto the check boxes, and ApplyDatasetSelections reads the check boxes and
 * combo boxes back into the collection. Both skip unchecking or reading the three excluded names.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using SydaVan.Engine.Cleanse.Params;
using SydaVan.Engine.Cleanse.Params.Enums;

internal static class CleanseFormBinder
{
	//Dataset units of measure
	internal static string ExcludedNameA = "Active Lives";
	internal static string ExcludedNameB = "Contacts";
	internal static string ExcludedNameC = "HHs - Individual";

	/// <summary>
	/// Returns the first check box whose Name equals the code, or null if none matches.
	/// </summary>
	private static CheckBoxX GetDatasetCheckboxFromGroupPanel(GroupPanel groupPanel, string datasetName)
	{
		
		foreach (Control control in groupPanel.Controls)
		{
			if(!(control is CheckBoxX)) continue;
			CheckBoxX cb = (CheckBoxX)control;
			if (cb.Name.Equals(datasetName))
			{
				return cb;
			}
		}
		return null;
	}

	private static CleanseDataset getDatasetByName(CleanseDatasets datasets, string name)
	{
		foreach (CleanseDataset dataset in datasets.Datasets)
		{
			if (dataset.Code.Equals(name))
			{
				return dataset;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Throws as soon as a dataset has no matching check box, so boxes checked before the throw
	/// stay checked.
	/// </summary>
	internal static void SyncCheckBoxes(GroupPanel groupPanel, CleanseDatasets datasets)
	{
		List<CheckBoxX> checkedCheckboxes = new List<CheckBoxX>();
		foreach (CleanseDataset dataset in datasets.Datasets)
		{
			CheckBoxX datasetCheckboxFromGroupPanel = GetDatasetCheckboxFromGroupPanel(groupPanel, dataset.Code);
			if (datasetCheckboxFromGroupPanel == null)
			{
				throw new System.Exception("Cannot find dataset: " + dataset.Code);
			}
			datasetCheckboxFromGroupPanel.Checked = true;
			checkedCheckboxes.Add(datasetCheckboxFromGroupPanel);
		}
		//Uncheck remainders. We don't have to do this for active lives, contacts, HHs. Becuase setting them
		//to false will disable all datasets in the group panel, so only uncheck the remainders.

		foreach (Control control in groupPanel.Controls)
		{
			if (!(control is CheckBoxX)) continue;
			CheckBoxX checkBoxx = (CheckBoxX)control;
			if (!checkBoxx.Name.Equals(ExcludedNameC) && !checkBoxx.Name.Equals(ExcludedNameA) && !checkBoxx.Name.Equals(ExcludedNameB))
			{
				// Boxes checked in the first loop keep their state. Only other boxes that are
				// currently checked get cleared.
				if(checkedCheckboxes.Find((cb) => cb == checkBoxx) != null) continue;
				if(checkBoxx.Checked == false) continue;
				checkBoxx.Checked = false;
			}
		}
	}

	/// <summary>
	/// The combo box for a dataset shares its Name with the dataset's check box. If no such combo
	/// box exists, the result is IndividualLoose.
	/// </summary>
	private static MatchLevel getSelectedMatchLevel(System.Windows.Forms.Control.ControlCollection controls, string phrase)
	{
		foreach (Control control in controls)
		{
			ComboBoxEx cbox = control as ComboBoxEx;
			if(cbox == null) continue;
			if (cbox.Name.Equals(phrase))
			{
				return EnumHelper.GetValueFromDescription<MatchLevel>(cbox.Text);
			}
		}

		return MatchLevel.IndividualLoose;
	}

	/// <summary>
	/// A checked box with no dataset adds one, a checked box with a dataset updates its level, and
	/// an unchecked box with a dataset removes it.
	/// </summary>
	internal static void ApplyDatasetSelections(GroupPanel groupPanel, CleanseDatasets datasets, List<string> dataTypes, List<SydaVan.IWebSuppressClient.Models.DatasetResponse> datasetsOptions)
	{
		foreach (Control control in groupPanel.Controls)
		{
			CheckBoxX cbox = control as CheckBoxX;
			if(cbox == null) continue;
			if (cbox.Name.Equals(ExcludedNameA) || cbox.Name.Equals(ExcludedNameB) ||
			    cbox.Name.Equals(ExcludedNameC)) continue;
			string key = cbox.Name;
			if (getDatasetByName(datasets, key) == null)
			{
				if (!cbox.Checked) continue;
				// A code missing from dataTypes gives IndexOf -1, which comes back as -1 after the
				// uint and int casts.
				uint datatype = (uint)dataTypes.IndexOf(key);
				MatchLevel level = getSelectedMatchLevel(groupPanel.Controls, key);
				datasets.Datasets.Add(new CleanseDataset(cbox.Text, key, (int)datatype, level));
				continue;
			}
			else
			{
				if (cbox.Checked)
				{
					MatchLevel level = getSelectedMatchLevel(groupPanel.Controls, key);
					foreach (CleanseDataset dataset in datasets.Datasets)
					{
						if(!dataset.Code.Equals(key)) continue;
						if (dataset.Level != level)
						{
							dataset.Level = level;
							break;
						}
					}
				}
				else
				{
					foreach (CleanseDataset dataset in datasets.Datasets)
					{
						if (dataset.Code.Equals(key))
						{
							// Breaking right after the removal stops the loop from continuing over
							// the changed collection.
							datasets.Datasets.Remove(dataset);
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Unlike SyncCheckBoxes, this also clears the three excluded boxes.
	/// </summary>
	public static void UncheckAll(GroupPanel groupPanel)
	{
		foreach (Control control in groupPanel.Controls)
		{
			CheckBoxX cbox = control as CheckBoxX;
			if(cbox == null) continue;
			if(!cbox.Checked) continue;
			cbox.Checked = false;
		}
	}

	private static void SetSelectedIndex(ComboBoxEx comboBoxEx, string phrase)
	{
		int indexOf = comboBoxEx.Items.IndexOf(phrase);
		// A phrase not in Items falls back to the first entry.
		comboBoxEx.SelectedIndex = indexOf != -1 ? indexOf : 0;
	}

	public static void ApplyMatchLevel(GroupPanel groupPanel, MatchLevel level)
	{
		foreach (Control control in groupPanel.Controls)
		{

			ComboBoxEx cbox = control as ComboBoxEx;
			if(cbox == null) continue;
			// Every combo box in the panel gets the same level.
			string phrase = level.GetDescription();

			SetSelectedIndex(cbox, phrase);
		}
	}
}
