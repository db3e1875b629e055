using System;
using System.Xml.XPath;
using wyDay.TF;

namespace SydaVan.SwiftCleanse.License
{
    /// <summary>
    /// Wraps a TurboFloat client for floating licenses. The constructor creates the client and
    /// subscribes to lease changes. Permissions lazily requests a lease and copies license features
    /// into a CleansePermissions. DropLease releases the lease and cleans up the library. GetLease
    /// turns TurboFloat exceptions into exceptions with messages for the caller.
    /// </summary>
    public class CysalinFloat
    {

        TurboFloat _turboFloat;
        CleansePermissions _permissions;
        public CysalinFloat( string limeLmVersionGuid, string datPath)
        {
            // Exceptions while creating the client are swallowed, so _turboFloat stays null if
            // construction fails; DropLease returns early in that case.
            try
            {
                _turboFloat = new TurboFloat(limeLmVersionGuid, datPath);
                _turboFloat.LeaseChange += _turboFloat_LeaseChange;
            }
            catch(Exception ex)
            { }
        }
        public CleansePermissions Permissions
        {
            get
            {
                // Only a non-null result is cached. A failed read returns null and is tried again
                // on the next access.
                if (_permissions != null) return _permissions;

                _permissions = getPermissions();

                return _permissions;
            }
            set
            {
                _permissions = value;
            }
        }
        public TurboFloat TurboFloat
        {
            get { return _turboFloat; }
        }
        /// <summary>
        /// Requests a lease first, because feature values come from the leased license. Any
        /// failure, including the exceptions GetLease throws, goes to ErrorHandler and yields null
        /// instead of a partly filled object.
        /// </summary>
        CleansePermissions getPermissions()
        {
            CleansePermissions permissions = new CleansePermissions();

            try
            {
                GetLease();
                permissions.ProductKey = "";
                permissions.Company = _turboFloat.GetFeatureValue("company", "Missing company");
                permissions.Expires = DateTimeConverter.ConvertFromXmlDateTime(_turboFloat.GetFeatureValue("expires", ""));
                // Boolean features count only when their value is exactly yes.
                permissions.Cmd =      IsFeatureLicensed("cmd");
                permissions.SuperUser = IsFeatureLicensed("super_user");
                permissions.ProductionClientID = _turboFloat.GetFeatureValue("production_clientid", "");
                permissions.ProductionSecret = _turboFloat.GetFeatureValue("production_secret", "");
                permissions.UatClientID = _turboFloat.GetFeatureValue("uat_clientid", "");
                permissions.UatSecret = _turboFloat.GetFeatureValue("uat_secret", "");
                permissions.DevClientID = _turboFloat.GetFeatureValue("dev_clientid", "");
                permissions.DevSecret = _turboFloat.GetFeatureValue("dev_secret", "");

                permissions.Partner = PartnerResolver.GetPartner(_turboFloat.GetFeatureValue("Partner", ""));

            }
            catch (Exception ex)
            {
                ErrorHandler.ProcessError(ex);
                return null;
            }
            return permissions;

        }
        public void DropLease()
        {
            if (_turboFloat == null) return;
            if (!_turboFloat.HasLease()) return;


            _turboFloat.DropLease();
            // Runs after every successful drop.
            TurboFloat.Cleanup();
        }
        void _turboFloat_LeaseChange(object sender, StatusArgs e)
        {
        }
        /// <summary>
        /// Returns Undefined on every path that does not throw, so callers must detect failure
        /// through exceptions, not the return value.
        /// </summary>
        public LicenseStatus GetLease()
        {
            LicenseStatus licenseStatus = LicenseStatus.Undefined;
            try
            {
                if (!_turboFloat.HasLease())
                    _turboFloat.RequestLease();
               
            }

            catch (ServerException e)
            {
                throw new Exception("Unable to communicate with the LimeLM server." + ErrorHandler.ProcessError(e));
                
            }
            catch (TurboFloatException e)
            {
                if (e is InternetException)
                    throw new InternetException(ErrorHandler.ProcessError(e));
                else if (e is WrongServerProductException)
                    throw new Exception("The name or version number of the trial or license doesn't match the configuration file.");
                else if (e is NoFreeLeasesException)
                {
                    // A new NoFreeLeasesException is thrown without the original details, so
                    // callers can still catch it by type.
                    throw new NoFreeLeasesException();
                }

                else
                    throw new Exception("There was an error in retrieving a license." + ErrorHandler.ProcessError(e));
            }
            return licenseStatus;

        }
        public bool IsFeatureLicensed(string feature)
        {
            // A missing feature yields the default no and so reads as not licensed.
            return _turboFloat.GetFeatureValue(feature, "no") == "yes" ? true : false;
        }


    }
}
