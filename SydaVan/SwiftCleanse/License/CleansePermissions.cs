/*
 * Holds the values read from a license's features: expiry, product key, company, client IDs and
 * secrets for production, UAT and dev, the cmd and super_user flags, and the partner. CysalinFloat
 * or cysalinLicenseActivate fill it in, and the license dialog reads it. All members are plain
 * get/set fields except DaysLeft, GracePeriod and LicenceExpired, which derive from Expires. The
 * two expiry checks allow seven grace days after Expires.
 */
using System;
using System.Xml.XPath;


using SydaVan.Engine.Cleanse.Params;
namespace SydaVan.SwiftCleanse.License
{   
    public class CleansePermissions
    {

        private DateTime _expires;
        private string _productKey;
        private bool _notGenuineOrRevoked;
        private bool _licensed;
        private string _company;
        private string _productionClientID;
        private string _productionSecret;
        private string _uatClientID;
        private string _uatSecret;
        private string _devClientID;
        private string _devSecret;
        private bool _superUser;
        private bool _cmd;
        private Partner _partner;

        public DateTime Expires
        {
            get { return _expires; }
            set { _expires = value; }
        }
        /// <summary>
        /// Fractional days from now until Expires, in local time. For example, Expires two days ago
        /// gives about -2.0. frmLicenseQueryBox treats a negative value as running on the grace
        /// period.
        /// </summary>
        public double DaysLeft
        {
            get
            {
                TimeSpan timeSpan = Expires - DateTime.Now;
                return timeSpan.TotalDays;
            }
        }
        public string ProductKey
        {
            get { return _productKey; }
            set { _productKey = value; }
        }

        public bool NotGenuineOrRevoked
        {
            get { return _notGenuineOrRevoked; }
            set { _notGenuineOrRevoked = value; }
        }
        public bool Licensed
        {
            get { return _licensed; }
            set { _licensed = value; }
        }

        /// <summary>
        /// Whole days left until Expires plus seven days, compared in UTC. The cast truncates
        /// toward zero. For example, Expires 3 days ago gives 4, and 0.5 days past the grace end
        /// gives 0, not -1.
        /// </summary>
        public int GracePeriod
        {
            get
            {
                var graceDays = 7;

                var licenseValidationDate = Expires.AddDays(graceDays).ToUniversalTime();
                var timeSpan = licenseValidationDate - DateTime.Now.ToUniversalTime();
                return (int)timeSpan.TotalDays;
            }
        }

        /// <summary>
        /// True once more than seven days have passed since Expires. An Expires never set stays at
        /// DateTime.MinValue, so it counts as expired.
        /// </summary>
        public bool LicenceExpired
        {
            get
            {
                var graceDays = 7;
                
                var licenseValidationDate = Expires.AddDays(graceDays).ToUniversalTime();
                if (DateTime.Now.ToUniversalTime() > licenseValidationDate)
                {
                    return true;
                }
                return false;
            }
        }
        public CleansePermissions()
        {

        }

        public string Company
        {
            get { return _company; }
            set { _company = value; }
        }
        public string ProductionClientID
        {
            get { return _productionClientID; }
            set { _productionClientID = value; }
        }
        public string ProductionSecret
        {
            get { return _productionSecret; }
            set { _productionSecret = value; }
        }
        public string UatClientID
        {
            get { return _uatClientID; }
            set { _uatClientID = value; }
        }
        public string UatSecret
        {
            get { return _uatSecret; }
            set { _uatSecret = value; }
        }
        public string DevClientID
        {
            get { return _devClientID; }
            set { _devClientID = value; }
        }
        public string DevSecret
        {
            get { return _devSecret; }
            set { _devSecret = value; }
        }
        public bool SuperUser
        {
            get { return _superUser; }
            set { _superUser = value; }
        }
        public bool Cmd
        {
            get { return _cmd; }
            set { _cmd = value; }
        }
        public Partner Partner
        {
            get { return _partner; }
            set { _partner = value; }
        }
    }
}
