/*
 * Starts the updater: it stops early if another instance is found, loads the system settings XML
 * from a directory resolved through an ini file, and then opens the update form in one of three
 * modes chosen from the command-line flags. The auto-update flag wins over the silent-check flag,
 * and with neither flag the interactive form runs. A missing or unreadable settings file ends the
 * process with exit code -1, and a prior instance ends it with -2.
 */
#region Using Directives

using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SydaVan.Engine.Cleanse.Params;
using SydaVan.SwiftCleanse.Ini;
using SydaVan.SwiftCleanse.License;
using SydaVan.SwiftCleanse.UpdateHelper;
using SydaVan.SwiftCleanse.Updates;
using Updates = SydaVan.SwiftCleanse.Updates;

#endregion

internal static partial class Program
{
    #region "Membervariables"

    /// <summary>
    /// Set only when the auto-update flag is present; otherwise it stays null.
    /// </summary>
    private static String _LogDirPath;
    private static CleanseLimeLmLicense _License;

	private static bool gobal_flag_forcedUpdating = false;

    #endregion

    /// <summary>
    /// Get the Settings directory path.
    /// Target: CleanseOnline folder only.
    /// </summary>
    /// <returns>Settings dir path.</returns>
    private static string GetCleanseSettingDirPath()
    {
        string l_ProgramDir = AppDomain.CurrentDomain.BaseDirectory;

        // The ini value is the parent folder, and the program directory's own folder name is
        // appended below, so an ini value D:\Settings with program folder Cleanse gives
        // D:\Settings\Cleanse.
        string l_SettingFile = (l_ProgramDir != null)
                                ? Ini.ReadValue(System.IO.Path.Combine(l_ProgramDir, Updates.Properties.Settings.Default.SuppressSettings_ini),// サプレス設定: (SuppressSettings.ini）
                                                    Updates.Properties.Settings.Default.SETTINGS,
                                                    Updates.Properties.Settings.Default.Settings_Dir)//設定先　
                                : @"C:\Program Files\CleanseOnline\dps_updates";//設定先　
        string l_SettingPath = (l_ProgramDir != null)
                                ? new DirectoryInfo(l_ProgramDir).Name
                                : @"C:\Program Files\CleanseOnline\dps_updates";//設定先　

        // When the base directory is null, both parts are the same rooted literal, and
        // Path.Combine returns the second rooted path, so the result is just that literal.
        return System.IO.Path.Combine(l_SettingFile, l_SettingPath);
    }
    private static CleanseSystemSettings GetCleanseSettingFile(string file)
    {
        // Returns null rather than throwing, so Main decides whether to exit.
        if (!File.Exists(file))
        {
            Console.WriteLine(String.Concat(file, " : File does not exist"));
            return null;
        }
        try
        {
            return CleanseSystemSettings.FromXmlFile(file);
        }
        catch (Exception e)
        {
            Console.WriteLine(String.Format("Error reading system settings {0}: {1}", file, e));
            return null;
        }
    }

	static void CheckAlreadyRunning(string[] args)
	{
		// A non-null result means another instance was found.
		if (UpdateCommandParser.PriorProcess() != null)
		{
			// With no arguments or the show-message flag, the user sees an error before the exit;
			// with the auto-update flag the exit is silent; any other arguments let this instance
			// continue.
			if (args.Length == 0 || args.Contains(UpdateCommandParser.ShowMessageIfAlreadyRunning))
			{
				MessageBox.Show("Cleanse is already running.", "Cleanse", MessageBoxButtons.OK, MessageBoxIcon.Error);
				Environment.Exit(-2);
				return;
			}
			if (args.Contains(UpdateCommandParser.AUTOUPDATE))
            {
				Environment.Exit(-2);
			}
		}
	}

	private static string GetDPSSettingDirPath()
    {
        return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Updates.Properties.Settings.Default.DPS_Dir);
    }

	[STAThread]
	static void Main(string[] args)
	{
		// Runs before any settings are read, so a second instance never loads them.
		CheckAlreadyRunning(args);

		gobal_flag_forcedUpdating = args.Contains(UpdateCommandParser.AUTOUPDATE);
		bool l_SilentCheck = args.Contains(UpdateCommandParser.SILENTCHECK);
		if (gobal_flag_forcedUpdating)
		{
			_LogDirPath = UpdateCommandParser.LogDirectoryFromArgs(args);
			// Falls back to the settings directory when the arguments give no log directory.
			if (string.IsNullOrEmpty(_LogDirPath))
			{
				_LogDirPath = GetCleanseSettingDirPath();
			}
		}

        string l_Settingdir = GetCleanseSettingDirPath();
        CleanseSystemSettings l_Settings = GetCleanseSettingFile(System.IO.Path.Combine(l_Settingdir, Updates.Properties.Settings.Default.SuppressSystemSettings_xml));
        if (l_Settings == null)
        {
            Environment.Exit(-1);
        }
        ApplySystemSettings(l_Settings);
        if (gobal_flag_forcedUpdating)
        {
            // SetCompatibleTextRenderingDefault must run before the first window is created, so
            // both calls precede Application.Run in every branch.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new fmUpdates(l_Settingdir, _LogDirPath, l_Settings));
            return;
        }
        if (l_SilentCheck)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new fmUpdates(true, l_Settingdir, l_Settings));
            return;
        }
		Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        Application.Run(new fmUpdates(l_Settingdir, l_Settings));
    }
}
