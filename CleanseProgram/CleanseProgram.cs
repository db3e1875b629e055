/*
 * Prints whether the data folder, settings file and log folder exist, loads the settings, and
 * moves the current directory to the executable's folder. It then runs the cleanse API on the
 * command-line arguments, blocking until it finishes, and passes the resulting code to
 * Environment.Exit. Progress events are subscribed but ignored, and NLog is shut down in a finally
 * block.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using SydaVan.Engine.Cleanse.Api;

internal class CleanseProgram
{
    private static void Main(string[] args)
    {
        string dataFolder = AppFolders.GetDataFolder();
        string settingsFile = AppFolders.GetSettingsFile();
        string logFolder = AppFolders.GetLogFolder();

        // The existence checks only choose which message is printed; nothing is created here.
        if (Directory.Exists(dataFolder))
        {
            Console.WriteLine(string.Format(ResourceStrings.Get(8678), dataFolder));
        }
        else
        {
            Console.WriteLine(string.Format(ResourceStrings.Get(8336), dataFolder));
        }

        if (File.Exists(settingsFile))
        {
            Console.WriteLine(string.Format(ResourceStrings.Get(12644), settingsFile));
        }
        else
        {
            Console.WriteLine(string.Format(ResourceStrings.Get(12484), settingsFile));
        }

        if (Directory.Exists(logFolder))
        {
            Console.WriteLine(string.Format(ResourceStrings.Get(13670), logFolder));
        }
        else
        {
            Console.WriteLine(string.Format(ResourceStrings.Get(13343), logFolder));
        }

        AppSettings.Load(settingsFile);

        // The folder comes from the executing assembly's location, not from where the process was
        // started.
        string workingFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        Console.WriteLine(string.Format(ResourceStrings.Get(14255), workingFolder));
        // Changing the current directory makes relative paths resolve against the executable's
        // folder rather than the caller's.
        Directory.SetCurrentDirectory(workingFolder);
        // The licence file and the PDF toolkit are found in the executable's folder.
        CleanseApi.ExePath = workingFolder;

        CleanseApi.OutputProgress += OnOutputProgress;
        CleanseApi.ProjectProgress += OnProjectProgress;

        try
        {
            Task<CleanseExitCode> task = CleanseApi.Run(args);
            // Wait blocks the thread; if Run faults, Wait throws an AggregateException that leaves
            // Main through the finally block.
            task.Wait();
            CleanseExitCode exitCode = task.Result;
            if (exitCode != CleanseExitCode.Success)
            {
                // The code is printed both by its enum name and its numeric value.
                Console.WriteLine(string.Format(ResourceStrings.Get(14166), exitCode, (int)exitCode));
            }
            Environment.Exit((int)exitCode);
        }
        finally
        {
            // Flushes NLog targets on the way out, including when Run throws.
            NLog.LogManager.Shutdown();
        }
    }

    /// <summary>
    /// Both progress handlers are empty, so no progress is shown on the console.
    /// </summary>
    private static void OnProjectProgress(SydaVan.Engine.Cleanse.Api.ApiMessages.ProjectProgressEventArgs e)
    {
    }

    private static void OnOutputProgress(SydaVan.Engine.Cleanse.Api.ApiMessages.OutputProgressEventArgs e)
    {
    }
}
