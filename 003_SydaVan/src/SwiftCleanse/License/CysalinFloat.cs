/*
 * Wraps a TurboFloat client for floating licences. The constructor swallows exceptions, so the
 * client can remain null. Permissions are built on first read by taking a lease and reading named
 * feature values, then cached; a failure is reported and yields null. GetLease converts the
 * library's exceptions into application exceptions, and DropLease returns the lease and releases
 * the float locks.
 */
using System;
using SydaVan.Engine.Cleanse.Params;
using wyDay.TF;

namespace SydaVan.SwiftCleanse.License
{
    public class CysalinFloat
    {
        private TurboFloat _turboFloat;

        public CysalinFloat(string limeLmVersionGuid, string datPath)
        {
            // re: this wraps wyDay.TurboFloat and forwards stuff.
            try
            {
                // If construction or subscription throws, the exception is discarded and
                // _turboFloat may stay null.
                _turboFloat = new TurboFloat(limeLmVersionGuid, datPath);
                // The handler is empty, so lease status callbacks are received and ignored.
                _turboFloat.LeaseCallback += LimeLM_StatusUpdate;
            }
            catch (Exception)
            {
            }
        }

        private CleansePermissions _permissions;

        public CleansePermissions Permissions
        {
            // A null result is stored as null, so the next read calls GetPermissions again.
            get { return _permissions ?? (_permissions = GetPermissions()); }
            set { _permissions = value; }
        }

        public TurboFloat TurboFloat => _turboFloat;

        private CleansePermissions GetPermissions()
        {
            CleansePermissions permissions = new CleansePermissions();
            try
            {
                // Lease errors thrown here are caught below and turn the whole result into null.
                GetLease();
                permissions.ProductKey = "";
                permissions.Company = _turboFloat.GetFeatureValue("Company", "");
                // A missing Expires feature gives "", which DateTime.Parse rejects, so the catch
                // returns null.
                permissions.Expires = DateTime.Parse(_turboFloat.GetFeatureValue("Expires", ""));
                permissions.Licensed = IsFeatureLicensed("Licensed");
                permissions.SuperUser = IsFeatureLicensed("SuperUser");
                permissions.ProductionClientID = _turboFloat.GetFeatureValue("ProductionClientID", "");
                permissions.ProductionSecret = _turboFloat.GetFeatureValue("ProductionSecret", "");
                permissions.UatClientID = _turboFloat.GetFeatureValue("UatClientID", "");
                permissions.UatSecret = _turboFloat.GetFeatureValue("UatSecret", "");
                permissions.DevClientID = _turboFloat.GetFeatureValue("DevClientID", "");
                permissions.DevSecret = _turboFloat.GetFeatureValue("DevSecret", "");
                permissions.Partner = _turboFloat.GetFeatureValue("Partner", "").ToPartner();
            }
            catch (Exception ex)
            {
                ex.ReportException();
                // Every failure while reading features gives null rather than partly filled
                // permissions.
                return null;
            }

            return permissions;
        }

        public void DropLease()
        {
            // No-op when there is no client or no lease held.
            if (_turboFloat == null || !_turboFloat.HaveLease) return;
            _turboFloat.DropLease();
            CysalinLicense.ReleaseFloatLocks();
        }

        private void LimeLM_StatusUpdate(object sender, StatusArgs e)
        {
        }

        public LicenseStatus GetLease()
        {
            // Success shows as a return without an exception; every returning path gives
            // LicenseStatus.Undefined.
            LicenseStatus status = LicenseStatus.Undefined;

            try
            {
                if (!_turboFloat.HaveLease)
                {
                    _turboFloat.GetLease();
                }
            }
            catch (ServerException ex)
            {
                // Server errors are caught before the general TurboFloatException handler.
                throw new CleanseException(CleanseErrorType.LicenseAccessError + @" " + ex.ReportException());
            }
            catch (TurboFloatException ex)
            {
                // The specific subtypes are checked first: internet failure, wrong product on the
                // server, and no free leases; any other TurboFloatException becomes a generic
                // licence access error.
                if (ex is InternetException)
                {
                    throw SwiftCleanseCmdException.LicenceServerConnectionException(ex.ReportException());
                }
                if (ex is WrongServerProductException)
                {
                    throw new CleanseException(CleanseErrorType.LicenseAccessError + @" " + Resources.LimeProductConnectionError);
                }
                if (ex is NoFreeLeasesException)
                {
                    throw SwiftCleanseCmdException.LicenceInUseException();
                }
                throw new CleanseException(CleanseErrorType.LicenseAccessError + @" " + ex.ReportException());
            }

            return status;
        }

        public bool IsFeatureLicensed(string feature)
        {
            // Matches bool.TrueString ("True") exactly and is case-sensitive; a missing feature
            // defaults to "False".
            return _turboFloat.GetFeatureValue(feature, bool.FalseString) == bool.TrueString;
        }
    }
}
