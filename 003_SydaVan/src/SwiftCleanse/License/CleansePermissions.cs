/*
 * Holds the feature values read from a licence, such as company, client IDs and secrets, partner
 * and the superuser and licensed flags, and works out expiry figures from Expires against the
 * local clock. The expiry members allow a seven-day grace period after Expires. A new instance has
 * Expires at DateTime.MinValue, so it reads as expired.
 */
using System;

namespace SydaVan.SwiftCleanse.License
{
    public class CleansePermissions
    {
        private DateTime _expires;
        private string _productKey;
        private bool _notGenuineOrRevoked;
        private bool _licensed;
        private string _company;
        private string _productionClientId;
        private string _productionSecret;
        private string _uatClientId;
        private string _uatSecret;
        private string _devClientId;
        private string _devSecret;
        private bool _superUser;
        private bool _cmd;
        private Partner _partner;

        public DateTime Expires
        {
            get => _expires;
            set => _expires = value;
        }

        /// <summary>
        /// Fractional days that include the time of day, negative once Expires has passed; for
        /// example, 10 days and 12 hours ahead gives 10.5.
        /// </summary>
        public double DaysLeft
        {
            get => (Expires - DateTime.Now).TotalDays;
        }

        public string ProductKey
        {
            get => _productKey;
            set => _productKey = value;
        }

        public bool NotGenuineOrRevoked
        {
            get => _notGenuineOrRevoked;
            set => _notGenuineOrRevoked = value;
        }

        public bool Licensed
        {
            get => _licensed;
            set => _licensed = value;
        }

        public int GracePeriod
        {
            get
            {
                const int gracePeriod = 7;
                // Whole calendar days until Expires plus 7, with the time of day ignored. For
                // example, Expires 3 days ago gives 7 - 3 = 4, and the value turns negative once
                // the grace period is over.
                return (int)((Expires.AddDays(gracePeriod).Date - DateTime.Now.Date).TotalDays);
            }
        }

        public bool LicenceExpired
        {
            get
            {
                const int gracePeriod = 7;
                DateTime dateToday = DateTime.Now.Date;
                DateTime expiriesWithGracePeriod = Expires.AddDays(gracePeriod);

                // True only when today is strictly after the Expires date plus 7; for Expires on
                // day D, day D+7 is still false and D+8 is true.
                if (dateToday > expiriesWithGracePeriod.Date)
                {
                    return true;
                }

                return false;
            }
        }

        public string Company
        {
            get => _company;
            set => _company = value;
        }

        public string ProductionClientID
        {
            get => _productionClientId;
            set => _productionClientId = value;
        }

        public string ProductionSecret
        {
            get => _productionSecret;
            set => _productionSecret = value;
        }

        public string UatClientID
        {
            get => _uatClientId;
            set => _uatClientId = value;
        }

        public string UatSecret
        {
            get => _uatSecret;
            set => _uatSecret = value;
        }

        public string DevClientID
        {
            get => _devClientId;
            set => _devClientId = value;
        }

        public string DevSecret
        {
            get => _devSecret;
            set => _devSecret = value;
        }

        public bool SuperUser
        {
            get => _superUser;
            set => _superUser = value;
        }

        public bool Cmd
        {
            get => _cmd;
            set => _cmd = value;
        }

        /// <summary>
        /// Built from a feature string by ToPartner, which maps empty or unrecognised values to
        /// TheSydaVan.
        /// </summary>
        public Partner Partner
        {
            get => _partner;
            set => _partner = value;
        }
    }
}
