/*
 * Reads the updater's command-line switches: it finds a log directory given as /LOGFILENAME
 * followed directly by a path, recognizes the auto-update, silent-check and already-running
 * switches, and pulls optional proxy values. LogMessage and LogArguments append timestamped lines
 * to UpdateLog.txt in that directory, and PriorProcess looks for another running copy of the same
 * executable.
 */
namespace SydaVan.SwiftCleanse.UpdateHelper
{
	using SydaVan;
	using SydaVan.Engine.Cleanse.Params;
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.IO;
	using System.Runtime.CompilerServices;

	public static class UpdateCommandParser
	{
		public static readonly string AUTOUPDATE = "/AUTOUPDATE";

		public static readonly string SILENTCHECK = "/SILENTCHECK";

		public static readonly string ShowMessageIfAlreadyRunning = "/SHOWMESSAGEIFALREADYRUNNING";

		public static readonly string DownloadsFileName = "SwiftCleanseFiles.txt";

		private static readonly string _logFilenameParameter = "LOGFILENAME";

		public static void LogMessage(string logDirectory, string messageString)
		{
			// Only the empty string turns logging off; nothing here creates the directory, so it
			// must already exist.
			if (string.Equals(logDirectory, string.Empty))
			{
				return;
			}

			// Append mode adds one line per call, stamped with local time in the current culture's
			// format.
			StreamWriter streamWriter = new StreamWriter(Path.Combine(logDirectory, "UpdateLog.txt"), true);
			streamWriter.WriteLine(DateTime.Now.ToString() + " = " + messageString);
			streamWriter.Close();
		}

		//Determines if there is already a prior process running and returns that process if true, otherwise null
		public static Process PriorProcess()
		{
			Process currentProcess = Process.GetCurrentProcess();

			foreach (Process otherProcess in Process.GetProcessesByName(currentProcess.ProcessName))
			{
				// A match needs the same name, a different Id and the same executable path, so
				// like-named programs elsewhere are ignored.
				if (otherProcess.Id != currentProcess.Id &&
					string.Equals(ModuleFileNameOrNull(otherProcess), currentProcess.MainModule.FileName))
				{
					return otherProcess;
				}
			}

			return null;
		}

		/// <summary>
		/// Reading another process's module fails when access is denied or the process has exited;
		/// the null returned never equals the current path, so that process is skipped.
		/// </summary>
		private static string ModuleFileNameOrNull(Process process)
		{
			try
			{
				return process.MainModule.FileName;
			}
			catch (Win32Exception)
			{
				return null;
			}
			catch (InvalidOperationException)
			{
				return null;
			}
		}

		public static string LogDirectoryFromArgs(string[] args)
		{
			string logDirectory = "";

			// Index 0 is skipped and the last match wins. Example: "/logfilenameC:\Logs" matches
			// on characters 1 to 11 once upper-cased, and Substring(12) gives "C:\Logs" with its
			// case kept.
			for (int index = 1; index < args.Length; index++)
			{
				if (args[index][0] == '/')
				{
					string trimmedArg = args[index].Trim();

					if (trimmedArg.Length > _logFilenameParameter.Length && string.Equals(trimmedArg.ToUpper().Substring(1, _logFilenameParameter.Length), _logFilenameParameter))
					{
						logDirectory = trimmedArg.Substring(_logFilenameParameter.Length + 1);
					}
				}
			}

			return logDirectory;
		}

		private static ProxySettings GetProxyValues(string[] args)
		{
			// Returns null unless some argument starts with the proxy switch and has text after
			// it.
			if (!ProxyArgsExist(args))
			{
				return null;
			}

			return new ProxySettings
			{
				Server = GetProxyArgValue(ProxySettings.PROXY, args),
				Port = GetProxyArgValue(ProxySettings.PROXYPORT, args),
				Domain = GetProxyArgValue(ProxySettings.PROXYD, args),
				Password = GetProxyArgValue(ProxySettings.PROXYPASS, args),
				User = GetProxyArgValue(ProxySettings.PROXYUSER, args)
			};
		}

		private static string GetProxyArgValue(string argName, string[] args)
		{
			foreach (string arg in args)
			{
				if (arg[0] == '/')
				{
					string argUpper = arg.ToUpper();

					if (argUpper.Length > argName.Length && string.Equals(argUpper.Substring(0, argName.Length), argName))
					{
						// The first match wins; the value keeps its original case, and "" means
						// absent.
						return arg.Substring(argName.Length);
					}
				}
			}

			return "";
		}

		private static bool ArgsContainOneOrTheOther(string[] args, ref string arg)
		{
			bool foundOneOrTheOther = true;

			// Every argument, index 0 included, is checked; each unknown one is appended to arg,
			// and any unknown one makes the result false.
			for (int iArg = 0; iArg < args.Length; iArg++)
			{
				if (!ArgContainsOneOrTheOther(args[iArg]))
				{
					arg = string.Concat(arg, string.Concat("	Argument", args[iArg]));
					foundOneOrTheOther = false;
				}
			}

			return foundOneOrTheOther;
		}

		private static bool ArgContainsOneOrTheOther(string arg)
		{
			// The log switch matches in any case after any first character; the other three must
			// match exactly.
			if (arg.Length > _logFilenameParameter.Length && string.Equals(arg.ToUpper().Substring(1, _logFilenameParameter.Length), _logFilenameParameter))
			{
				return true;
			}

			if (string.Equals(arg, AUTOUPDATE))
			{
				return true;
			}

			if (string.Equals(arg, SILENTCHECK))
			{
				return true;
			}

			if (string.Equals(arg, ShowMessageIfAlreadyRunning))
			{
				return true;
			}

			return false;
		}

		private static void LogArguments(string[] argsString, string argument)
		{
			string logDirectory = "";

			// Unlike LogMessage, this creates the directory and swallows every exception, so a
			// logging failure never reaches the caller.
			try
			{
				for (int index = 1; index < argsString.Length; index++)
				{
					if (argsString[index][0] == '/')
					{
						string trimmedArg = argsString[index].Trim();

						if (trimmedArg.Length > _logFilenameParameter.Length && string.Equals(trimmedArg.ToUpper().Substring(1, _logFilenameParameter.Length), _logFilenameParameter))
						{
							logDirectory = trimmedArg.Substring(_logFilenameParameter.Length + 1);
						}
					}
				}

				if (string.Equals(logDirectory, string.Empty))
				{
					return;
				}

				if (!Directory.Exists(logDirectory))
				{
					Directory.CreateDirectory(logDirectory);
				}

				logDirectory = logDirectory + "\\UpdateLog.txt";
				StreamWriter streamWriter = new StreamWriter(logDirectory, true);
				streamWriter.WriteLine(DateTime.Now.ToString() + " = " + argument);
				streamWriter.Close();
			}
			catch { }
		}

		private static bool ProxyArgsExist(string[] args)
		{
			for (int iArg = 0; iArg < args.Length; iArg++)
			{
				if (args[iArg].Length > ProxySettings.PROXY.Length && string.Equals(args[iArg].ToUpper().Substring(0, ProxySettings.PROXY.Length), ProxySettings.PROXY))
				{
					return true;
				}
			}

			return false;
		}
	}
}
