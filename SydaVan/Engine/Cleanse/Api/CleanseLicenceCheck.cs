/*
 * Decides whether the licence lets the engine run and returns the outcome as a CleanseExitCode.
 * IsLicensed stores the settings and audit logger, then LicenceCheck builds one
 * CleanseLimeLmLicense from the settings and the dat file. It tries the lease branch first, then
 * the floating branch, then the settings checks. When cmd is true, a successful result also needs
 * the Cmd permission. Each failure is reported through AuditMessage, which raises
 * AuditMessageReceived and writes to the audit logger. IsLicensed must run before DropLease
 * because CreateLicense reads the settings it stores.
 */
using System;
using SydaVan.SwiftCleanse.License;
using SydaVan.Engine.Cleanse.Params;
using SydaVan.Engine.Cleanse.Api.ApiMessages;
using NLog;
using NLog.Fluent;

namespace SydaVan.Engine.Cleanse.Api
{
	public class CleanseLicenceCheck
	{
		private CleanseLimeLmLicense _cleanselicense;
		public event AuditMessageReceivedHandler AuditMessageReceived;
		private CleanseSystemSettings _sSettings;
		private CleansePermissions permissions;
		private string _datfile;
		private Logger _Audit;

		public CleanseLicenceCheck(string datFile)
		{
			_datfile = datFile;
		}

		public CleanseLimeLmLicense CleanseLicence
		{
			get { return _cleanselicense; }
		}

		public CleanseExitCode IsLicensed(Logger audit, CleanseSystemSettings systemSettings, bool cmd)
		{
			_sSettings = systemSettings;
			_Audit = audit;
			CleanseExitCode exitcode = LicenceCheck();
			if (exitcode == CleanseExitCode.Success && cmd)
			{
				// This runs only after a successful check, so a failed check keeps its own exit
				// code and is never replaced by AutomationNotLicensed.
				if (!permissions.Cmd)
					exitcode = CleanseExitCode.AutomationNotLicensed;
			}
			return exitcode;
		}

		public void DropLease()
		{
			CreateLicense(_datfile);
			if (_cleanselicense == null) return;
			_cleanselicense.DropLease();
		}

		private CleanseExitCode LicenceCheck()
		{
			try
			{
				CreateLicense(_datfile);
				// When TurboFloat already holds a lease, the code fetches the lease again and
				// reads permissions from it. A failure inside this branch returns NoLease instead
				// of reaching the outer handler.
				if (_cleanselicense.TurboFloat.HasLease())
				{
					// Cleanse WEB is running full licence?
					try
					{
						_cleanselicense.GetLease(_datfile);
						permissions = _cleanselicense.Permissions;
						if (permissions.LicenceExpired)
						{
							AuditMessage("LicenceExpired");
							return CleanseExitCode.LicenseExpired;
						}
					}
					catch (Exception ex)
					{
						AuditMessage("NoLease: " + ex.Message);
						return CleanseExitCode.NoLease;
					}
				}
				else if (_cleanselicense.IsFloating)
				{
					// Cleanse CMD is licenced?
					permissions = _cleanselicense.Permissions;
					if (permissions.LicenceExpired)
					{
						AuditMessage("LicenceExpired");
						return CleanseExitCode.LicenseExpired;
					}
					else if (_cleanselicense.Permissions == null)
					{
						AuditMessage("Unlicensed");
						return CleanseExitCode.Unlicensed;
					}
					else if (!_cleanselicense.IsGenuine)
					{
						AuditMessage("Licence invalid!");
						return CleanseExitCode.LicenseNotGenuine;
					}
				}
				else if (permissions.LicenceExpired)
				{
					AuditMessage("LicenceExpired");
					return CleanseExitCode.LicenseExpired;
				}
				else if (_sSettings.LmLicenceType == LicenceType.None)
				{
					AuditMessage("Un-Licensed OLP version");
					return CleanseExitCode.Unlicensed;
				}

				return CleanseExitCode.Success;
			}
			catch (Exception ex)
			{
				// Any other exception, such as one thrown while building the licence, ends as
				// Unlicensed.
				AuditMessage("Unlicensed: " + ex.Message);
				return CleanseExitCode.Unlicensed;
			}

		}

		private void AuditMessage(string message)
		{
			// The delegate is copied to a local first, so a handler removed between the null check
			// and the call cannot cause a null invocation. The sender passed is null.
			var handler = AuditMessageReceived;
			if (handler != null)
				handler(null, new AuditMessageEventArgs(message));
			_Audit.Debug(message ?? "");
		}

		private void CreateLicense(string licenceKey)
		{
			// The licence is built only once and later calls reuse it, so settings changed after
			// the first call have no effect on it.
			if (_cleanselicense == null)
			{
				bool licenceIsFloat = _sSettings.LmLicenceType == LicenceType.Float;
				_cleanselicense = new CleanseLimeLmLicense(licenceIsFloat, _sSettings.ActivatedOffline, _sSettings.Proxy, licenceKey);
			}
		}
	}
}
