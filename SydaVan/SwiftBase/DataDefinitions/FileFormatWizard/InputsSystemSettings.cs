/*
 * Holds application defaults for reading input files: starting directories for data and for
 * definitions, the program used to view files, the field-linking names and a MapMethod choice that
 * starts as Manual. Each value has a built-in default, so a new object can be used without setup,
 * and Clone gives a shallow copy.
 */
using System;
using System.ComponentModel;

namespace SydaVan.SwiftBase.DataDefinitions.FileFormatWizard
{
    [Serializable, Browsable(true), TypeConverter(typeof(InputsSystemSettings))]
    public class InputsSystemSettings : ExpandableObjectConverter
    {
        /// <summary>
        /// Both directory defaults point at the root of drive C.
        /// </summary>
        private string _initialInputDataDirectory = "c:\\";

        public string InitialInputDataDirectory
        {
            get { return _initialInputDataDirectory; }
            set { _initialInputDataDirectory = value; }
        }

        private AutoLinkFields _fieldNames = new AutoLinkFields();

        public AutoLinkFields FieldNames
        {
            get { return _fieldNames; }
            set { _fieldNames = value; }
        }

        private string _fileViewerApplication = "notepad.exe";

        public string FileViewerApplication
        {
            get { return _fileViewerApplication; }
            set { _fileViewerApplication = value; }
        }

        private string _fileDefinitionsDirectory = "c:\\";

        public string FileDefinitionsDirectory
        {
            get { return _fileDefinitionsDirectory; }
            set { _fileDefinitionsDirectory = value; }
        }

        private MapMethod _mapMethod = MapMethod.Manual;

        public MapMethod MapMethod
        {
            get { return _mapMethod; }
            set { _mapMethod = value; }
        }

        /// <summary>
        /// A copy whose values can change without changing these; the field names are shared.
        /// </summary>
        public InputsSystemSettings Clone()
        {
            // MemberwiseClone copies each field as it stands, so assigning a new object to
            // FieldNames on the copy detaches it from the original, while edits made through the
            // shared object show in both.
            return (InputsSystemSettings)MemberwiseClone();
        }
    }

}
