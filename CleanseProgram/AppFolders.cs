using NLog;
using NLog.Targets;
using SydaVan.Engine.Cleanse.Api;

/// <summary>
/// The folders and the settings file that the console program reports at its start. The data
/// folder and the settings file are the ones the run reads its system settings from.
/// </summary>
internal static class AppFolders
{
    public static string GetDataFolder()
    {
        return CleanseApi.IniRedirection;
    }

    public static string GetSettingsFile()
    {
        return CleanseApi.SettingsFileName;
    }

    /// <summary>
    /// The folder of the log file that the program's NLog configuration gives the target a job
    /// redirects to its own log; null when the configuration has no such target.
    /// </summary>
    public static string GetLogFolder()
    {
        FileTarget target = LogManager.Configuration?.FindTargetByName(ResourceStrings.Get(21614)) as FileTarget;
        if (target == null)
        {
            return null;
        }
        return System.IO.Path.GetDirectoryName(target.FileName.Render(LogEventInfo.CreateNullEvent()));
    }
}
