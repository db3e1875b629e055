/*
 * Holds the application-wide system settings and saves or loads them as a single XML file. These
 * cover confirmations, update and resource options, directories, proxy, user details and
 * activation state. Each grouped setting is a nested object that the property grid can expand.
 * Defaults come from field and property initialisers, and because XmlSerializer builds the object
 * with the parameterless constructor before reading, any setting absent from a loaded file keeps
 * its default.
 */
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using System;

using SydaVan.IWebSuppressClient;
using SydaVan.Engine.Cleanse.Params.Enums;

namespace SydaVan.Engine.Cleanse.Params
{
    [Serializable]
    [Browsable(true)]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CleanseSystemSettings
    {
        /// <summary>
        /// Activation flags start false and change only through the properties below.
        /// </summary>
        private bool _activatedOnline = false;
        private bool _activatedOffline = false;

        private LicenceType _lmLicenceType;

        public bool CleanseRunConfirmation { get; set; }

        public bool ConfirmExit { get; set; } = true;

        public bool DeleteInterimFiles { get; set; } = true;

        public ServiceEndPoint Service { get; set; }

        public int StatusInterval { get; set; } = 1;

        public Update Update { get; set; }

        public UpdateType UpdateType { get; set; }

        public Directories Directories { get; set; } = new Directories( );

        /// <summary>
        /// Nested groups are created up front, so they are not null in a new instance.
        /// </summary>
        public CleanseContinuousImprovement ContinuousImprovementProgram { get; set; } = new CleanseContinuousImprovement( );

        public int Parallel { get; set; } = 10;

        public bool RenameOutputOnCancel { get; set; }

        public bool RenameOutputOnError { get; set; }

        public ResourceUpdateSource ResourceUpdates { get; set; }

        public bool HideCompletedUpdates { get; set; }

        /// <summary>
        /// A public field rather than a property, which XmlSerializer still writes and reads; it
        /// starts true.
        /// </summary>
        public bool FirstLaunch = true;

        public AppUser User { get; set; } = new AppUser( );

        public ProxySettings Proxy { get; set; } = new ProxySettings( );

        public string ResourceUpdatePath { get; set; }

        public RestoreQueue RestoreQueue { get; set; } = new RestoreQueue( );

        /// <summary>
        /// Hidden from the property grid by Browsable(false), but still public, so XmlSerializer
        /// saves and restores it.
        /// </summary>
        [Browsable(false), Category("System")]
        public bool ActivatedOnline
        {
            get { return _activatedOnline; }
            set { _activatedOnline = value; }
        }

        [Browsable(false), Category("System")]
        public bool ActivatedOffline
        {
            get { return _activatedOffline; }
            set { _activatedOffline = value; }
        }

        [Browsable(false), Category("System")]
        public LicenceType LmLicenceType
        {
            get { return _lmLicenceType; }
            set { _lmLicenceType = value; }
        }

        [DisplayName("Check For Resource Updates")]
        public bool CheckForResourceUpdates { get; set; }


        /// <summary>
        /// Serializes the object to XML
        /// </summary>
        /// <param name="filePath">The full filename to create</param>
        public void ToXmlFile(string filePath)
        {
            XmlSerializer xmler = new XmlSerializer(typeof(CleanseSystemSettings));
            // Creates or overwrites the file at filePath with this instance's settings.
            TextWriter file = new StreamWriter(filePath);
            xmler.Serialize(file, this);
            file.Close();
        }

        /// <summary>
        /// Creates an instance from an XML file
        /// </summary>
        /// <param name="filename">The file to read from</param>
        /// <returns>The deserialized instance</returns>
        public static CleanseSystemSettings FromXmlFile(string filename)
        {
            XmlSerializer xmler = new XmlSerializer(typeof(CleanseSystemSettings));
            
            // The using block disposes the stream even when deserialisation throws, and the file
            // must already exist.
            using (FileStream file = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                CleanseSystemSettings result = (CleanseSystemSettings)xmler.Deserialize(file);
                file.Close();
                return result;
            }
        }
    }
}
