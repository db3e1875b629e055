namespace SydaVan.Engine.Cleanse.Api
{
    using Params;
    using SwiftBase.DataDefinitions.Output;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;

    /// <summary>
    ///     The logging, parsing and path helpers of CleanseApi.
    /// </summary>
    public partial class CleanseApi
    {
        #region Logging

        /// <summary>
        /// Messages go to the AuditMessageReceived listener and to the log.
        /// </summary>
        private static void LogInfo(string message)
        {
            ProcessMessages.AuditMessageReceivedInfo(message);
        }

        private static void LogWarning(string message)
        {
            ProcessMessages.AuditMessageReceivedWarning(message);
        }

        /// <summary>
        /// The exception may be null where there is only a message.
        /// </summary>
        private static void LogError(string message, Exception exception)
        {
            ProcessMessages.AuditMessageReceivedError(message, exception);
        }

        private static void LogException(Exception exception)
        {
            ProcessMessages.AuditMessageReceivedError(exception.Message, exception);
        }

        /// <summary>
        /// Tells only the AuditMessageReceived listener.
        /// </summary>
        private static void AuditError(string message, Exception exception)
        {
            AuditMessageReceived?.Invoke(null, new AuditMessageEventArgs(message));
        }

        /// <summary>
        /// For example "FileRoot: out parsed from fileroot=out" for a label "FileRoot: ".
        /// </summary>
        private static void LogOptionParsed(string label, object value, string argument)
        {
            LogInfo(label + string.Format(ParsedFrom, value, argument));
        }

        #endregion

        #region Switches

        /// <summary>
        /// Parses the switches in order and stops at the first one that fails, returning its exit
        /// code.
        /// </summary>
        private static CleanseExitCode ParseSwitches(CleanseSystemSettings systemSettings, ref UserOptionsCleanse userOptions, DefaultMatchLevels matchLevels, List<string> switches)
        {
            foreach (string argument in switches)
            {
                CleanseExitCode exitCode = ParseArgument(systemSettings, ref userOptions, matchLevels, argument);
                if (exitCode != CleanseExitCode.Success)
                {
                    return exitCode;
                }
            }
            return CleanseExitCode.Success;
        }

        /// <summary>
        /// The value of the options switch names a text file of further switches, one per line.
        /// </summary>
        private static CleanseExitCode ParseOptionsSwitch(CleanseSystemSettings systemSettings, string argument, ref UserOptionsCleanse userOptions, DefaultMatchLevels matchLevels)
        {
            string optionsFile = argument.Substring(m_switchOptions.Length);
            LogOptionParsed(ResourceStrings.Get(53214), optionsFile, argument);
            return ReadOptionsFile(systemSettings, userOptions, matchLevels, optionsFile);
        }

        /// <summary>
        /// True when every character of the value, in lower case, is one of the allowed
        /// characters. A null value has no character that is not allowed.
        /// </summary>
        private static bool CheckWhiteList(string value, string allowedCharacters)
        {
            return (value ?? "").ToLower().All(character => allowedCharacters.IndexOf(character) != -1);
        }

        private static bool HasInvalidPathChars(string value)
        {
            return value.IndexOfAny(Path.GetInvalidPathChars()) != -1;
        }

        #endregion

        #region Files and Fields

        /// <summary>
        /// The path without its extension, e.g. "/data/out" for "/data/out.csv".
        /// </summary>
        private static string PathWithoutExtension(string path)
        {
            return Path.Combine(Path.GetDirectoryName(path) ?? "", Path.GetFileNameWithoutExtension(path));
        }

        /// <summary>
        /// Field names are compared ignoring case, as DataFileOptions.ContainsField does.
        /// </summary>
        private static bool ContainsField(List<OutputField> fields, string fieldName)
        {
            return fields.Exists(field => string.Equals(field.FieldName, fieldName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// For each input file, one entry per output field: the index of the file's column with the
        /// field's name, or -1 for a system field, which the output step fills itself, and for a
        /// field the file does not have.
        /// </summary>
        internal static List<List<int>> GetProjectIndexes(List<InputDataFileCleanse> inputFiles, List<OutputField> outputFields)
        {
            List<List<int>> projectIndexes = new List<List<int>>();
            foreach (InputDataFileCleanse inputFile in inputFiles)
            {
                List<int> columns = new List<int>();
                foreach (OutputField field in outputFields)
                {
                    columns.Add(SystemFields.GetField(field.FieldName) != null ? -1 : inputFile.Definition.fields.FindFieldByName(field.FieldName));
                }
                projectIndexes.Add(columns);
            }
            return projectIndexes;
        }

        #endregion

        #region Statistics

        /// <summary>
        /// The job's settings as ApplicationParams lists them: one group per list, one setting per
        /// entry, named by its caption.
        /// </summary>
        private static void WriteSettingsXml(XmlWriter writer)
        {
            writer.WriteStartElement("Settings");
            foreach (Dictionary<string, string> group in m_userOptions.Params.ToDictionaries())
            {
                writer.WriteStartElement("OptionsGroup");
                foreach (KeyValuePair<string, string> setting in group)
                {
                    writer.WriteStartElement("Setting");
                    writer.WriteAttributeString("Name", setting.Key);
                    writer.WriteString(setting.Value);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        #endregion
    }
}
