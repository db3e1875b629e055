/*
 * Holds a user company name, which defaults to "Untitled", and a licence string, which defaults to
 * empty.
 */
namespace SydaVan.SwiftBase.Winforms.BaseUI
{
    public class LicenseDetails
    {
        private string _userCompany = "Untitled";
        private string _license = "";

        public string UserCompany
        {
            get { return _userCompany; }
            set { _userCompany = value; }
        }
        public string License
        {
            get { return _license; }
            set { _license = value; }
        }

        /// <summary>
        /// LicenseDetails Constructor
        /// </summary>
        public LicenseDetails()
        {
        }

        /// <summary>
        /// The file name is never read; the method returns a new instance with those defaults.
        /// </summary>
        public static LicenseDetails FromXmlFile(string licenceFile)
        {
            return new LicenseDetails();
        }
    }

}
