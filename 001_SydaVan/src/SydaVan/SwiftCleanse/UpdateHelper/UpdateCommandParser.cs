/*
 * Reads the updater's command-line switches and appends timestamped lines to a log file. Switches
 * begin with '/'. A valued switch, such as the log path or a proxy field, is found by a lowercased
 * prefix, and its value is the rest of the argument. LogDirectoryFromArgs and LogMessageToFile
 * start scanning at index 1, skipping the first argument. PriorProcess looks for another running
 * copy of the same executable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;

namespace SydaVan.SwiftCleanse.UpdateHelper
{
	public static class UpdateCommandParser
	{
		public static readonly string AUTOUPDATE = "/autoupdate";

		public static readonly string SILENTCHECK = "/silentcheck";

		public static readonly string ShowMessageIfAlreadyRunning = "/showmessages";

		private static readonly string LOGPATH = "/logpath:";

		public static readonly string DownloadsFileName = "sbsclfu.txt";

		/// <summary>
		/// An empty directory turns logging off. Otherwise the line is appended to SbscLog.txt in
		/// that directory, and the file is created if needed.
		/// </summary>
		public static void LogMessage(string logDirectory, string messageString)
		{
			if (string.Equals(logDirectory, ""))
				return;
			var logFile = Path.Combine(logDirectory, "SbscLog.txt");
			var file = new StreamWriter(logFile, true);
			file.WriteLine(string.Format("[{0}] ::: {1}", DateTime.Now, messageString));
			file.Close();
		}

		/// <summary>
		/// Matches by process name first, then by full executable path compared case-insensitively,
		/// so a same-named program elsewhere is not returned. The current process is excluded by
		/// id, and null means no other copy was found.
		/// </summary>
		public static Process PriorProcess()
		{
			Process current = Process.GetCurrentProcess();
			IEnumerable<Process> processes = Process.GetProcessesByName(current.ProcessName);
			foreach (Process process in processes)
				try
				{
					if ((process.Id != current.Id) && string.Equals(process.MainModule.FileName.ToLower(), current.MainModule.FileName.ToLower()))
						return process;
				}
				catch (Exception e) when (e is System.ComponentModel.Win32Exception || e is InvalidOperationException)
				{
					// Another user's process, or one that has ended, has no readable module.
				}
			return null;
		}

		public static string LogDirectoryFromArgs(string[] args)
		{
			string logPath = string.Empty;
			// A later /logpath: switch overwrites an earlier one. For example, '/logpath:C:\Logs'
			// yields 'C:\Logs' once the nine-character prefix is removed. The length check
			// requires a non-empty value, and the value keeps its original case.
			for (int i = 1; i < args.Length; i++)
			{
				if (args[i][0] == '/')
				{
					string thisCmd = args[i].Trim();
					if (thisCmd.Length > LOGPATH.Length && string.Equals(thisCmd.ToLower().Substring(0, LOGPATH.Length), LOGPATH))
						logPath = thisCmd.Substring(LOGPATH.Length);
				}
			}
			return logPath;
		}

		/// <summary>
		/// Returns null unless a proxy switch is present. Each field is then filled from its own
		/// switch, or left empty.
		/// </summary>
		private static SydaVan.Engine.Cleanse.Params.ProxySettings ParseProxy(string[] args)
		{
			if (!ParseProxyExists(args))
			{
				return null;
			}

			SydaVan.Engine.Cleanse.Params.ProxySettings proxySettings = new SydaVan.Engine.Cleanse.Params.ProxySettings();

			proxySettings.ProxyString = GetValue(SydaVan.Engine.Cleanse.Params.ProxySettings.PROXY, args);
			proxySettings.ProxyPort = GetValue(SydaVan.Engine.Cleanse.Params.ProxySettings.PROXYPORT, args);
			proxySettings.ProxyD = GetValue(SydaVan.Engine.Cleanse.Params.ProxySettings.PROXYD, args);
			proxySettings.ProxyPass = GetValue(SydaVan.Engine.Cleanse.Params.ProxySettings.PROXYPASS, args);
			proxySettings.ProxyUser = GetValue(SydaVan.Engine.Cleanse.Params.ProxySettings.PROXYUSER, args);

			return proxySettings;
		}

		/// <summary>
		/// Returns the remainder of the first matching switch, or an empty string. Only the
		/// argument is lowercased, so the prefix being compared must itself be lowercase to match.
		/// </summary>
		private static string GetValue(string argument, string[] args)
		{
			foreach (string s in args)
			{
				if (s[0] == '/')
				{
					if (s.Length > argument.Length && string.Equals(s.ToLower().Substring(0, argument.Length), argument))
						return s.Substring(argument.Length);
				}
			}
			return string.Empty;
		}
		/// <summary>
		/// Checks every argument rather than stopping at the first bad one. allMessages gets one
		/// message per unrecognised argument, and the result is false if any argument failed.
		/// </summary>
		private static bool ParseParameters(string[] args, ref string allMessages)
		{
			bool returnValue = true;
			for (int i = 0; i < args.Length; i++)
			{
				if (!ParseLogPathExists(args[i]))
				{
					allMessages = string.Concat(allMessages, string.Format("Invalid command argument '{0}'.", args[i]));
					returnValue = false;
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Only the log path prefix is case-insensitive; the flag switches must match exactly.
		/// </summary>
		private static bool ParseLogPathExists(string path)
		{
			if (path.Length > LOGPATH.Length && string.Equals(path.ToLower().Substring(0, LOGPATH.Length), LOGPATH))
			{
				return true;
			}
			if (string.Equals(path, AUTOUPDATE))
			{
				return true;
			}
			if (string.Equals(path, ShowMessageIfAlreadyRunning))
			{
				return true;
			}
			if (string.Equals(path, SILENTCHECK))
			{
				return true;
			}
			return false;
		}

		private static void LogMessageToFile(string[] args, string messageString)
		{
			string logPath = string.Empty;
			try
			{

				for (int i = 1; i < args.Length; i++)
				{
					if (args[i][0] == '/')
					{
						string thisCmd = args[i].Trim();
						if (thisCmd.Length > LOGPATH.Length && string.Equals(thisCmd.ToLower().Substring(0, LOGPATH.Length), LOGPATH))
							logPath = thisCmd.Substring(LOGPATH.Length);
					}
				}

				// A directory that was found is created if missing before SbscLog.txt is appended
				// to. Any failure while logging is swallowed.
				if (!string.Equals(logPath, ""))
				{
					if (!Directory.Exists(logPath))
						Directory.CreateDirectory(logPath);
					logPath = Path.Combine(logPath, "SbscLog.txt");
				}

				var file = new StreamWriter(logPath, true);
				file.WriteLine(string.Format("[{0}] ::: {1}", DateTime.Now, messageString));
				file.Close();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Unlike the log path scan, this also checks index 0.
		/// </summary>
		private static bool ParseProxyExists(string[] args)
		{
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i].Length > SydaVan.Engine.Cleanse.Params.ProxySettings.PROXY.Length)
					if (string.Equals(args[i].ToLower().Substring(0, SydaVan.Engine.Cleanse.Params.ProxySettings.PROXY.Length), SydaVan.Engine.Cleanse.Params.ProxySettings.PROXY))
						return true;
			}
			return false;
		}
	}
}
