using System;
using System.IO;
using SydaVan.Engine.Cleanse.Params;

/// <summary>
/// The system settings that the console program loads at its start.
/// </summary>
internal static class AppSettings
{
    public static CleanseSystemSettings Settings { get; private set; }

    /// <summary>
    /// A missing or unreadable file leaves Settings null; the run reads the file again and ends
    /// with its own exit code for either.
    /// </summary>
    public static void Load(string settingsFile)
    {
        Settings = null;
        if (!File.Exists(settingsFile))
        {
            return;
        }
        try
        {
            Settings = CleanseSystemSettings.FromXmlFile(settingsFile);
        }
        catch (InvalidOperationException)
        {
        }
    }
}
