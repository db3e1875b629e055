using System.Xml.Serialization;

namespace SydaVan.SwiftBase.Winforms.BaseUI
{
    /// <summary>
    /// This class is provided as a location to store licensing-related details. It does NOT 
    /// do any validation for you.
    /// </summary>
    public class LicenseDetails
    {

        /// <summary>
        /// These defaults stay in place until the caller assigns other values.
        /// </summary>
        private string _userCompany = "UNLICENSED";
        private string _license = "NONCOMMERCIAL";

        /// <summary>
        /// The name of the company the license went to.
        /// </summary>
        public string UserCompany
        {
            get { return _userCompany; }
            set { _userCompany = value; }
        }

        /// <summary>
        /// The license code being used by this installation.
        /// </summary>
        public string License
        {
            get { return _license; }
            set { _license = value; }
        }

        /// <summary>
        /// The file name is not read; this always returns an instance holding the default company
        /// and licence values.
        /// </summary>
        public static LicenseDetails FromXmlFile(string licenceFile)
        {
            return new LicenseDetails();
        }
    }
}
