/*
 * Runs one batch cleanse job against a remote dataset service. An options XML file named by the
 * first argument, plus optional switches, becomes the user options, and the inputs, output target,
 * licence, service and dataset selection are then checked before a main service pass runs over the
 * input records. When that pass reports multiple passes, its length-prefixed protobuf output is
 * split by match type, some parts are run again through relocation and suppression passes, and
 * WriteOutput streams the resulting record files into the configured output format while counting
 * hits per dataset. Run then removes interim files when the settings ask for it, writes the
 * statistics XML with a text copy and a PDF report, and maps the final pass status to an exit
 * code. Paths, counters, options, the licence check and the service client are static fields that
 * Run fills in a fixed order, so helpers such as WriteOutput, HasDatasetFields and WriteXmlStats
 * depend on Run having set them first.
 */
namespace SydaVan.Engine.Cleanse.Api
{
    using Cleanse.Api.ApiMessages;
    using SwiftBase.InputFileAnalysis.Exceptions;
    using Cleanse.Api.Records;
    using Cleanse.PdfGenerator;
    using IWebSuppressClient;
    using IWebSuppressClient.Models;
    using Params;
    using Params.Enums;
    using ProtoBuf;
    using SwiftBase.DataDefinitions.Enums;
    using SwiftBase.DataDefinitions.Inputs;
    using SwiftBase.DataDefinitions.Output;
    using SwiftBase.DataDefinitions.Output.Enums;
    using SwiftBase.InputFileAnalysis.File;
    using SwiftBase.Readers.KBCSV;
    using SwiftBase.Writers;
    using SwiftCleanse.License;
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Threading.Tasks;
    using System.Xml;
    using WebSuppressClient;
    using WebSuppressClient.Client;

    /// <summary>
    ///     CleanseApi is the static member container for processing a SwiftCleanse batch process request
    /// </summary>
    public partial class CleanseApi
    {
        #region Constants

        /// <summary>
        /// Format taking the parsed value and the argument it came from.
        /// </summary>
        private const string ParsedFrom = "{0} parsed from {1}";

        /// <summary>
        /// Same two-placeholder shape as ParsedFrom, with the directory in the first placeholder
        /// and the argument it came from in the second.
        /// </summary>
        private const string DataOutputDirectoryParsedFrom = "Data Output Directory {0} parsed from {1}";

        #endregion Constants

        #region Static Members

        /// <summary>
        /// All state below is static, so one batch run at a time per process; Run and ResetCounters
        /// overwrite it on every call.
        /// </summary>
        private static bool m_testing;
        /// <summary>
        /// Folder used to build the licence file path in CheckLicense and handed to the PDF
        /// generator in GenerateReport. It must be set through ExePath before either runs, because
        /// a null folder makes Path.Combine throw ArgumentNullException.
        /// </summary>
        private static string m_exePath;
        /// <summary>
        /// Created twice in Run, once before the service checks and again just before the main
        /// pass, so the recorded duration covers processing only. EndTime is set after every pass
        /// has finished, before the interim files are removed and the stats are written.
        /// </summary>
        private static ProcessDuration m_processDuration;
        /// <summary>
        /// The options object last passed to Run, stored only after the early checks pass.
        /// HasDatasetFields, WriteOutput, WriteXmlStats and WriteProjectXml read it instead of
        /// taking options as a parameter, so they must run after Run has assigned it.
        /// </summary>
        private static UserOptionsCleanse m_userOptions;
        /// <summary>
        /// Read by Run for the proxy and by CreateReport for the XSL directory. Like m_userOptions,
        /// it holds whatever the last Run call stored.
        /// </summary>
        private static CleanseSystemSettings m_systemSettings;

        /// <summary>
        /// Replaced by each pass's own status object after that pass runs. The object that Run
        /// finally switches on is therefore the status of the last pass that ran, or of the main
        /// pass when no further pass ran.
        /// </summary>
        private static ProcessStatus m_processingStatus = new ProcessStatus();
        /// <summary>
        /// Per-dataset hit counts written to the statistics. WriteOutput adds to it while writing
        /// when counting is on. For non-Flag jobs and health checks, Run replaces it with the
        /// merged pass summaries, which is why it is not readonly.
        /// </summary>
        private static StringCounter m_swiftSuppressedCounters = new StringCounter();
        /// <summary>
        /// Counts records under a key made by joining the ids of their hits. It is reset, not
        /// recreated, by ResetCounters, and it is written to the statistics only when at least one
        /// key has been counted.
        /// </summary>
        private static readonly StringCounter m_swiftReportCounters = new StringCounter();
        /// <summary>
        /// Records per chunk read from the input files in the main pass. The relocation and
        /// suppression passes read chunks of 200 instead.
        /// </summary>
        private static readonly int m_chunkSize = 2000;
        /// <summary>
        /// One entry per service pass that was actually run. Written to the statistics XML and
        /// cleared by ResetCounters.
        /// </summary>
        public static List<SwiftCorePass> SwiftCorePasses = new List<SwiftCorePass>();
        private bool m_deleteTempFiles;
        /// <summary>
        /// Holds the code of the last failing check in a run. Several early returns store their
        /// code here before returning, while some, such as the licence failure from Run and
        /// ListError, return a local code without storing it.
        /// </summary>
        private static CleanseExitCode m_exitCode = CleanseExitCode.Success;
        private static string m_configLocation;

        // Set NLog
        private static readonly NLog.Logger NLogger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Client and JobRef may only contain these characters; see PassesWhiteList.
        /// </summary>
        public static string WhiteListCharacters = " 0123456789abcdefghijklmnopqrstuvwxyz";

        /// <summary>
        /// Service client shared by every pass and by the dataset lookups. Run creates it through
        /// InitialisedHelper only when it is null, so a later Run in the same process reuses it
        /// with the endpoint and credentials it was built with.
        /// </summary>
        public static IWebSuppressClient.IApiClient WebHelper;
        /// <summary>
        /// Dataset list fetched from the service during Run. It is used to verify the selection, to
        /// group selected datasets by service description, and to look up display names in
        /// WriteXmlStats, so it must be loaded before any of those steps.
        /// </summary>
        private static List<IWebSuppressClient.Models.DatasetResponse> m_cloudDatasets;
        /// <summary>
        /// Set to true only after a successful licence check and credential setup. While true,
        /// CheckLicense returns Success at once and leaves the licence check object and credentials
        /// as they are.
        /// </summary>
        private static bool m_cloudPermissionsRequestMade;
        /// <summary>
        /// The licence check made by CheckLicense. DropLease releases its lease, and Run reads its
        /// permissions for the partner name.
        /// </summary>
        private static CleanseLicenceCheck m_cleanseLicenceCheck;
        /// <summary>
        /// The four handler fields below are mirrored into ProcessMessages by their property
        /// setters, so setting the property is the way to reach both places.
        /// </summary>
        private static ApiMessages.AuditMessageReceivedHandler m_auditMessageReceived;
        private static ApiMessages.CleanseCancelledHandler m_cleanseCancelled;
        private static ApiMessages.ProjectProgressHandler m_projectProgress;
        private static ApiMessages.OutputProgressHandler m_outputProgress;

        /// <summary>
        /// Reset to 0 at the start of each run and later given the count that Run stores after the
        /// main pass. WriteSummaryXml writes it out as a plain number.
        /// </summary>
        private static int m_parallel;
        /// <summary>
        /// Running total of records written by WriteOutput across every call in one run. It gives
        /// the 1-based record numbers in field-length messages and drives the progress reports
        /// every 1024 records.
        /// </summary>
        private static int m_outputRecords;
        /// <summary>
        /// Set by SetServiceCredentials, and in testing mode left at whatever an earlier licence
        /// check stored, which is null if no check has run in the process.
        /// </summary>
        private static string m_outputPath;
        private static string m_dataPath;
        /// <summary>
        /// The endpoint actually in use, which may be Live after a fallback even when UAT or Dev
        /// was requested. It is written to the summary XML and passed to the service monitor.
        /// </summary>
        private static IWebSuppressClient.ServiceEndPoint m_serviceEnd;
        /// <summary>
        /// Full path of the final output file. Every temporary and report path is derived from it,
        /// and CanWriteOutputFiles deletes it at the start of each run.
        /// </summary>
        private static string m_downloadPath;
        /// <summary>
        /// Main pass output, also the health-check output. It holds length-prefixed protobuf
        /// records that SplitOutput reads when more passes follow.
        /// </summary>
        private static string m_outputAudit;
        /// <summary>
        /// Split file holding records with a suppression or attribute match and no relocation
        /// match. It is passed through to the final output unless the process drops suppressions.
        /// </summary>
        private static string m_auditBase;
        /// <summary>
        /// Split file holding records with no match of any kind. It is passed through to the final
        /// output when the main pass counted any such records.
        /// </summary>
        private static string m_projectFile;
        /// <summary>
        /// Split file holding records with a new-occupier match. It is the only input to the
        /// relocation pass and to ApplyNewOccupiers.
        /// </summary>
        private static string m_outputXml;
        /// <summary>
        /// Holds records with new occupiers applied, written either by SplitRelocatedAddresses from
        /// the relocation output or by ApplyNewOccupiers from the new-occupier split.
        /// </summary>
        private static string m_reportFilepath;
        /// <summary>
        /// Split file holding records with a new-address match but no new-occupier match.
        /// ApplyNewAddresses reads it.
        /// </summary>
        private static string m_analysisFile;
        /// <summary>
        /// Holds new-address records after ApplyNewAddresses has set their output address.
        /// </summary>
        private static string m_mergeOut;
        /// <summary>
        /// Output of the relocation pass, which SplitRelocatedAddresses reads.
        /// </summary>
        private static string m_deduplicationFile;
        /// <summary>
        /// Holds the 'A' clones that SplitRelocatedAddresses makes for relocation records that also
        /// matched a new address.
        /// </summary>
        private static string m_dupeOccupiersOut;
        /// <summary>
        /// Output of the suppression pass run by ProcessRun. It is appended as the last file
        /// written to the final output.
        /// </summary>
        private static string m_suppressPassFile;

        /// <summary>
        /// Switch prefixes looked up once. ParseArgument compares them with the lowercased
        /// argument, and the order of its tests, not the order here, decides which prefix wins when
        /// one prefix begins another.
        /// </summary>
        private static readonly string m_switchOutputFormat = ResourceStrings.Get(53732);
        private static readonly string m_switchFileRoot = ResourceStrings.Get(53738);
        private static readonly string m_switchFileRootAlt = ResourceStrings.Get(53754);
        private static readonly string m_switchOutputDirectory = ResourceStrings.Get(53644);
        private static readonly string m_switchSqlServer = ResourceStrings.Get(53655);
        private static readonly string m_switchSqlDatabase = ResourceStrings.Get(53669);
        private static readonly string m_switchSqlTable = ResourceStrings.Get(53685);
        private static readonly string m_switchSqlUser = ResourceStrings.Get(53690);
        private static readonly string m_switchSqlPassword = ResourceStrings.Get(53576);
        private static readonly string m_switchOptions = ResourceStrings.Get(53592);
        private static readonly string m_switchClient = ResourceStrings.Get(53612);
        private static readonly string m_switchTitle = ResourceStrings.Get(53620);
        private static readonly string m_switchJobRef = ResourceStrings.Get(53629);
        private static readonly string m_switchJobRefAlt = ResourceStrings.Get(53504);
        private static readonly string m_switchRelocationLevel = ResourceStrings.Get(53512);
        private static readonly string m_switchAttributeLevel = ResourceStrings.Get(53529);
        private static readonly string m_switchSuppressionLevel = ResourceStrings.Get(53544);
        #endregion

        #region Properties

        /// <summary>
        /// When true, Run skips the licence check. The partner name in the stats then stays at its
        /// default, and the endpoint and credentials are whatever an earlier check left.
        /// </summary>
        public static bool Testing
        {
            get { return m_testing; }
            set { m_testing = value; }
        }

        /// <summary>
        /// Must be set before CheckLicense or GenerateReport runs. Both combine it with other paths
        /// or hand it on without checking it.
        /// </summary>
        public static string ExePath
        {
            get { return m_exePath; }
            set { m_exePath = value; }
        }

        /// <summary>
        /// Public so a caller can read the final status after Run. Run reassigns it after each
        /// pass, so a reference taken before Run may not be the object that holds the final status.
        /// </summary>
        public static ProcessStatus ProcessingStatus
        {
            get { return m_processingStatus; }
            set { m_processingStatus = value; }
        }

        public bool DeleteTempFiles
        {
            get { return m_deleteTempFiles; }
            set { m_deleteTempFiles = value; }
        }

        public static string ConfigLocation
        {
            get { return m_configLocation; }
            set { m_configLocation = value; }
        }

        public static ApiMessages.AuditMessageReceivedHandler AuditMessageReceived
        {
            get { return m_auditMessageReceived; }
            // Also forwarded to ProcessMessages so that messages raised outside this class reach the
            // same handler.
            set
            {
                m_auditMessageReceived = value;
                ProcessMessages.AuditMessageReceived = value;
            }
        }

        public static ApiMessages.CleanseCancelledHandler CleanseCancelled
        {
            get { return m_cleanseCancelled; }
            set
            {
                m_cleanseCancelled = value;
                ProcessMessages.CleanseCancelled = value;
            }
        }

        public static ApiMessages.ProjectProgressHandler ProjectProgress
        {
            get { return m_projectProgress; }
            set
            {
                m_projectProgress = value;
                ProcessMessages.DisplayProjectProgress = value;
            }
        }

        public static ApiMessages.OutputProgressHandler OutputProgress
        {
            get { return m_outputProgress; }
            set
            {
                m_outputProgress = value;
                ProcessMessages.DisplayOutputProgress = value;
            }
        }

        /// <summary>
        /// Read-only view of the main-pass chunk size. GetProcess's health-check branch uses this
        /// value instead of its own chunkSize parameter.
        /// </summary>
        public static int ChunkSize
        {
            get { return m_chunkSize; }
        }

        /// <summary>
        /// Recomputed on every read from the executing assembly's location. Unlike IniFile, it
        /// returns the directory as given, without a check.
        /// </summary>
        public static string IniLocation
        {
            get { return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location); }
        }

        /// <summary>
        /// Throws when the executing assembly location has no directory part, rather than returning
        /// a relative file name.
        /// </summary>
        public static string IniFile
        {
            get
            {
                string location = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                if (string.IsNullOrEmpty(location))
                {
                    throw new Exception(ResourceStrings.Get(19448));
                }
                return Path.Combine(location, ResourceStrings.Get(19527));
            }
        }

        /// <summary>
        /// Joins IniLocation with a fixed subfolder, swaps one fixed substring in that joined path
        /// for another, and appends the name of IniLocation's own folder. For example, an install
        /// folder named X gives a path that ends in a folder named X.
        /// </summary>
        public static string IniRedirection
        {
            get
            {
                string folderName = new DirectoryInfo(IniLocation).Name;
                return Path.Combine(Path.Combine(IniLocation, ResourceStrings.Get(19539)).Replace(ResourceStrings.Get(21964), ResourceStrings.Get(21973)), folderName);
            }
        }

        /// <summary>
        /// The system settings XML that Run(string[]) prints, checks for and loads before parsing
        /// any arguments.
        /// </summary>
        public static string SettingsFileName
        {
            get { return Path.Combine(IniRedirection, ResourceStrings.Get(21978)); }
        }

        #endregion

        #region Licence and Service

        /// <summary>
        /// Does nothing if no licence check has been made yet, or if it produced no licence.
        /// </summary>
        public static void DropLease()
        {
            // Reads the field once into a local, so both null checks and the release act on the
            // same check object even if the field changes.
            CleanseLicenceCheck licenceCheck = m_cleanseLicenceCheck;
            if (licenceCheck == null)
            {
                return;
            }
            CleanseLimeLmLicense licence = licenceCheck.CleanseLicence;
            if (licence == null)
            {
                return;
            }
            licence.DropLease();
        }

        /// <summary>
        /// The licence is checked at most once per process. After a successful check, later calls
        /// return Success at once and keep the credentials already set.
        /// </summary>
        public static CleanseExitCode CheckLicense(CleanseSystemSettings systemSettings)
        {
            if (m_cloudPermissionsRequestMade)
            {
                return CleanseExitCode.Success;
            }
            // Each call that gets past the early return replaces the stored check object, so
            // DropLease and Run then act on the newest licence.
            m_cleanseLicenceCheck = new CleanseLicenceCheck(Path.Combine(ExePath, ResourceStrings.Get(18408)));
            CleanseExitCode exitCode = m_cleanseLicenceCheck.IsLicensed(NLogger, systemSettings, true);
            if (exitCode != CleanseExitCode.Success)
            {
                // A failure is reported through both the log and the audit handler, and the code
                // is also kept in m_exitCode.
                LogError(ResourceStrings.Get(18250), null);
                AuditError(ResourceStrings.Get(18250), null);
                m_exitCode = exitCode;
                return m_exitCode;
            }
            // Credentials and endpoint are set only after a successful check, so m_serviceEnd and
            // the client id and secret stay unset when the licence fails.
            SetServiceCredentials(m_cleanseLicenceCheck.CleanseLicence.Permissions, systemSettings.Service);
            m_cloudPermissionsRequestMade = true;
            return CleanseExitCode.Success;
        }

        /// <summary>
        /// WebHelper is cleared first, so if the client constructor throws, no earlier client is
        /// left in place and the result is CleanseConnectionError.
        /// </summary>
        public static CleanseExitCode UpdateHelper(IWebSuppressClient.ServiceEndPoint service, string clientId, string clientSecret, WebProxy proxy = null)
        {
            NLogger.Info(ResourceStrings.Get(18264));
            // Callers that rely on InitialisedHelper's reuse should know that this method always
            // drops the old client, even when the new one cannot be built.
            WebHelper = null;
            try
            {
                LogInfo(ResourceStrings.Get(18437));
                WebHelper = ApiClientFactory.CreateApiClient(service, clientId, clientSecret, proxy);
                return CleanseExitCode.Success;
            }
            catch (Exception ex)
            {
                // The exception message is appended to the logged text and the exception is not
                // rethrown, so callers only see CleanseConnectionError.
                NLogger.Error(ex, ResourceStrings.Get(18456) + ex.Message);
                return CleanseExitCode.CleanseConnectionError;
            }
        }

        /// <summary>
        /// Reuses an existing client. A new endpoint or new credentials only take effect through
        /// UpdateHelper.
        /// </summary>
        public static CleanseExitCode InitialisedHelper(IWebSuppressClient.ServiceEndPoint service, string clientId, string clientSecret, WebProxy proxy = null)
        {
            // A null check only: a client built for another endpoint or other credentials is
            // returned as is.
            if (WebHelper != null)
            {
                return CleanseExitCode.Success;
            }
            return UpdateHelper(service, clientId, clientSecret, proxy);
        }

        /// <summary>
        /// The client id is stored in m_outputPath and the secret in m_dataPath. These are the
        /// values later passed to InitialisedHelper.
        /// </summary>
        private static void SetServiceCredentials(CleansePermissions permissions, IWebSuppressClient.ServiceEndPoint serviceEndPoint)
        {
            // Production credentials and the requested endpoint are stored first. Any endpoint
            // other than UAT or Dev keeps them, and the fallback branches below return with them
            // still in place.
            m_outputPath = permissions.ProductionClientID;
            m_dataPath = permissions.ProductionSecret;
            m_serviceEnd = serviceEndPoint;
            // A UAT request without AllowTestServices falls back to Live with the Live credentials
            // already set above.
            if (serviceEndPoint == IWebSuppressClient.ServiceEndPoint.UAT)
            {
                // The permission tested here is SuperUser. Without it the UAT request is logged
                // and turned into Live.
                if (!permissions.SuperUser)
                {
                    LogInfo(ResourceStrings.Get(62768));
                    m_serviceEnd = IWebSuppressClient.ServiceEndPoint.Live;
                    return;
                }
                // With permission, the UAT credentials replace the production ones and the UAT
                // endpoint stays selected.
                m_outputPath = permissions.UatClientID;
                m_dataPath = permissions.UatSecret;
                return;
            }
            // A Dev request without AllowTestServices also falls back to Live.
            if (serviceEndPoint == IWebSuppressClient.ServiceEndPoint.Dev)
            {
                // Same permission test as the UAT branch, with its own log message.
                if (!permissions.SuperUser)
                {
                    LogInfo(ResourceStrings.Get(62715));
                    m_serviceEnd = IWebSuppressClient.ServiceEndPoint.Live;
                    return;
                }
                // With permission, the Dev credentials replace the production ones. Run later
                // warns when the Dev endpoint is in use.
                m_outputPath = permissions.DevClientID;
                m_dataPath = permissions.DevSecret;
            }
        }

        /// <summary>
        /// Only ApplicationException is turned into null, which Run reports as ListError. Any other
        /// exception propagates.
        /// </summary>
        private static async Task<List<DatasetResponse>> LoadDatasets(IHelper helper)
        {
            try
            {
                // The await sits inside the try, so an ApplicationException from a faulted task is
                // caught here and not at the caller.
                return await helper.GetDatasetList();
            }
            catch (ApplicationException ex)
            {
                // The message is passed as a format argument, so it fills the placeholder in the
                // fixed log text.
                NLogger.Error(ex, ResourceStrings.Get(53564), new object[] { ex.Message });
                return null;
            }
        }

        /// <summary>
        /// Casts WebHelper to the concrete ApiClient. WebHelper must be set and of that type, since
        /// the cast throws InvalidCastException for any other IApiClient implementation and a null
        /// client throws on the call.
        /// </summary>
        public static async Task<List<DatasetResponse>> DataLists()
        {
            return await ((ApiClient)(object)WebHelper).GetDatasetList();
        }

        /// <summary>
        /// Needs WebHelper to be set. Run calls it after creating the client to decide whether to
        /// check the dataset order locally.
        /// </summary>
        public static async Task<DatasetOptionsResponse> GetCanSetDataSetHierarchy()
        {
            return await WebHelper.GetDatasetOptions();
        }

        #endregion

        #region Validation

        /// <summary>
        /// A null name or a missing NLog file target only prints to the console. Logging then keeps
        /// its configured file.
        /// </summary>
        private static void SetLogFilename(string logFilename)
        {
            // Called from Run with the result of LogFilename. A null name leaves every log target
            // as configured and only prints a notice.
            if (logFilename == null)
            {
                Console.WriteLine(ResourceStrings.Get(21648));
                return;
            }
            // Only the file target with this fixed name is redirected. Other targets keep writing
            // where the configuration points them.
            NLog.Targets.FileTarget fileTarget = NLog.LogManager.Configuration.FindTargetByName(ResourceStrings.Get(21614)) as NLog.Targets.FileTarget;
            if (fileTarget != null)
            {
                fileTarget.FileName = logFilename;
                Console.WriteLine(ResourceStrings.Get(22564) + logFilename);
                return;
            }
            Console.WriteLine(ResourceStrings.Get(23520));
        }

        /// <summary>
        /// The log sits next to the output file with only its extension changed.
        /// </summary>
        private static string LogFilename(Output outputOptions, string outputDirectory)
        {
            // Throws on a null directory, so Run's catch turns it into CannotSetLogFilename before
            // any other check runs.
            if (outputDirectory == null)
            {
                throw new ArgumentNullException(ResourceStrings.Get(23460));
            }
            // The log takes the output file's folder and name and only changes the extension. For
            // example, an output D/job.csv becomes D/job with the log extension.
            return Path.ChangeExtension(ProcessOutput.OutputFilename(outputOptions, outputDirectory), ResourceStrings.Get(23928));
        }

        /// <summary>
        /// If FileRoot already has an extension, it is used as the full name. Otherwise an
        /// extension from the format is appended after a separator. A format with no extension
        /// throws.
        /// </summary>
        public static string PartFilename(Output outputOptions)
        {
            string extension = "";
            try
            {
                // Path.GetExtension returns the text from the last dot, so a FileRoot such as
                // report.v2 already counts as having an extension and is used as is.
                extension = Path.GetExtension(outputOptions.OutputOptions.FileRoot);
                if (!string.IsNullOrEmpty(extension))
                {
                    return Path.Combine(outputOptions.OutputOptions.Folder, outputOptions.OutputOptions.FileRoot);
                }
                extension = ProcessOutput.Extension(outputOptions);
                if (string.IsNullOrEmpty(extension))
                {
                    NLogger.Error(string.Format(ResourceStrings.Get(23827), outputOptions.OutputOptions.Format, outputOptions.OutputOptions.Folder, outputOptions.OutputOptions.FileRoot));
                    throw new Exception(string.Format(ResourceStrings.Get(23805), outputOptions.OutputOptions.Format));
                }
                // The name is built from Folder, FileRoot, a fixed separator and the format's
                // extension. For example, root R with extension E gives Folder joined with R, the
                // separator, then E.
                return Path.Combine(outputOptions.OutputOptions.Folder, outputOptions.OutputOptions.FileRoot + ResourceStrings.Get(24526) + extension);
            }
            catch (Exception ex)
            {
                // Every failure, including the exception thrown just above, is logged again with
                // the extension found so far and then rethrown unchanged.
                NLogger.Error(ex, string.Format(ResourceStrings.Get(24532), outputOptions.OutputOptions.Format, outputOptions.OutputOptions.Folder, outputOptions.OutputOptions.FileRoot, extension));
                throw;
            }
        }

        /// <summary>
        /// Checks run in order: server, then database, then table, so the first missing value sets
        /// the exit code. The target table must not exist yet.
        /// </summary>
        private static CleanseExitCode CheckSqlOutput(Output outputOptions)
        {
            // The SQL Server settings come from the output options. Their server, database and
            // table must each be non-empty before any connection is tried.
            var connection = outputOptions.OutputOptions.SqlServerOptions;
            if (string.IsNullOrEmpty(connection.Server))
            {
                LogError(ResourceStrings.Get(41433), null);
                return CleanseExitCode.SqlServerNotDefined;
            }
            if (string.IsNullOrEmpty(connection.Database))
            {
                LogError(ResourceStrings.Get(42341), null);
                return CleanseExitCode.SqlDatabaseNotDefined;
            }
            if (string.IsNullOrEmpty(connection.Table))
            {
                LogError(ResourceStrings.Get(44833), null);
                return CleanseExitCode.SqlTableNotDefined;
            }
            try
            {
                // The writer is used here only to build a connection string from the database,
                // server, user id and password.
                SqlServerWriter writer = new SqlServerWriter(connection.Database);
                writer.Server = connection.Server;
                writer.UserId = connection.UserId;
                writer.Password = connection.Password;
                // Any failure while connecting or querying, including in TableExists, is reported
                // as a connection error.
                SqlConnection sqlConnection = new SqlConnection(writer.ConnectionString());
                sqlConnection.Open();
                try
                {
                    // The finally closes the connection both on the early return for an existing
                    // table and on the normal path.
                    if (SwiftBase.Readers.SqlCeExtentions.TableExists(sqlConnection, connection.Table))
                    {
                        LogError(ResourceStrings.Get(45918) + connection.Table + ResourceStrings.Get(46883) + connection.Database + ResourceStrings.Get(46911), null);
                        return CleanseExitCode.SqlTableAlreadyExists;
                    }
                }
                finally
                {
                    sqlConnection.Close();
                }
            }
            catch
            {
                // The message names the server and database but not the table, since a failure
                // here is reported as a connection problem.
                LogError(ResourceStrings.Get(46816) + connection.Server + ResourceStrings.Get(46724) + connection.Database + ResourceStrings.Get(46735), null);
                return CleanseExitCode.SqlDatabaseConnectionError;
            }
            return CleanseExitCode.Success;
        }

        /// <summary>
        /// Runs for every non-SQL Server format, including formats that may not write to a folder,
        /// so FileRoot and Folder are checked for all of them.
        /// </summary>
        private static CleanseExitCode CheckFileOutput(Output outputOptions)
        {
            // These are exact comparisons with "", so a null FileRoot or OutputDirectory passes
            // this check.
            if (outputOptions.OutputOptions.FileRoot == "")
            {
                LogError(ResourceStrings.Get(47315), null);
                return CleanseExitCode.FileRootNotDefined;
            }
            if (outputOptions.OutputOptions.Folder == "")
            {
                LogError(ResourceStrings.Get(33519), null);
                return CleanseExitCode.OutputFolderNotDefined;
            }
            // An empty FieldDelimiter is only an error for delimited output. Other formats ignore
            // the delimiter.
            if (outputOptions.OutputOptions.Format == OutputFileFormat.Delimited && outputOptions.OutputOptions.FieldDelimiter == "")
            {
                LogError(ResourceStrings.Get(34323), null);
                return CleanseExitCode.DelimiterNotDefined;
            }
            return CleanseExitCode.Success;
        }

        /// <summary>
        /// The format and field-count checks apply to every output. The SQL and file checks are
        /// mutually exclusive.
        /// </summary>
        private static CleanseExitCode CheckOutput(Output outputOptions)
        {
            // A null output object is caught first, so the later checks can read OutputOptions
            // without a null test on the outer object.
            if (outputOptions == null)
            {
                LogError(ResourceStrings.Get(35051), null);
                return CleanseExitCode.OutputParametersNotDefined;
            }
            // Format and field checks come before the destination checks. An output with no format
            // therefore reports that, not a missing folder.
            if (outputOptions.OutputOptions.Format == OutputFileFormat.None)
            {
                LogError(ResourceStrings.Get(34953), null);
                return CleanseExitCode.OutputFormatNotDefined;
            }
            // OutputFields must not be null here, or reading Count throws.
            if (outputOptions.OutputOptions.OutputFields.Count == 0)
            {
                LogError(ResourceStrings.Get(35431), null);
                return CleanseExitCode.ZeroOutputFieldsDefined;
            }
            if (outputOptions.OutputOptions.Format == OutputFileFormat.SqlServer)
            {
                return CheckSqlOutput(outputOptions);
            }
            return CheckFileOutput(outputOptions);
        }

        /// <summary>
        /// Called from Run after the options are stored statically.
        /// </summary>
        private static CleanseExitCode CheckUserOptions(UserOptionsCleanse userOptions)
        {
            // Inputs are checked first, and the output is checked only when every input passes, so
            // only the first failing area is reported.
            CleanseExitCode exitCode = CheckInputFiles(userOptions.Inputs);
            if (exitCode == CleanseExitCode.Success)
            {
                exitCode = CheckOutput(userOptions.Output);
            }
            return exitCode;
        }

        /// <summary>
        /// SQL-format inputs are checked by opening their connection. A success skips the
        /// file-existence check for that entry.
        /// </summary>
        private static CleanseExitCode CheckInputFiles(List<InputDataFileCleanse> inputFiles)
        {
            int fileCount = 0;
            // A null list and an empty list give the same code.
            if (inputFiles == null || inputFiles.Count == 0)
            {
                LogError(ResourceStrings.Get(35336), null);
                return CleanseExitCode.NoInputFilesDefined;
            }
            foreach (InputDataFileCleanse inputFile in inputFiles)
            {
                // The path is built for every entry, including database entries, where it only
                // appears in the error message.
                string filePath = Path.Combine(inputFile.FileDetails.Path, inputFile.FileDetails.FileName);
                fileCount++;
                // Entries whose declared format equals this fixed name are checked by opening a
                // connection with their connection string instead of looking for a file.
                if (inputFile.Definition.format == ResourceStrings.Get(35367))
                {
                    using (SqlConnection connection = new SqlConnection(inputFile.Definition.odbcConnectionString))
                    {
                        try
                        {
                            connection.Open();
                            LogInfo(ResourceStrings.Get(35857) + connection.Database);
                            // continue skips the file-existence test for this entry. The using
                            // block still disposes the connection on the way out.
                            continue;
                        }
                        catch
                        {
                            // Any failure to open the connection is reported with the same code as
                            // an absent file, InputFileMissing, and the remaining entries are not
                            // checked.
                            LogError(ResourceStrings.Get(35875) + filePath, null);
                            return CleanseExitCode.InputFileMissing;
                        }
                    }
                }
                // One format is exempt from the file-existence check.
                if (inputFile.Definition.format != ResourceStrings.Get(36737) && !File.Exists(filePath))
                {
                    LogError(ResourceStrings.Get(37109) + filePath + ResourceStrings.Get(37116), null);
                    return CleanseExitCode.InputFileMissing;
                }
            }
            if (fileCount != 0)
            {
                return CleanseExitCode.Success;
            }
            return CleanseExitCode.NoInputFilesDefined;
        }

        /// <summary>
        /// Used only by FormatOk.
        /// </summary>
        private static bool IsDelimitedFormat(FileEnums.Format format)
        {
            // Exactly four formats count as delimited here. FlatDelimited is not among them, so it
            // can only pass FormatOk through the fixed-width rule.
            return format == FileEnums.Format.CSVDelimited || format == FileEnums.Format.Delimited || format == FileEnums.Format.PipeDelimited || format == FileEnums.Format.TabDelimited;
        }

        /// <summary>
        /// Compares the format the analyser detected with the declared format. A fixed-width
        /// detection is accepted for Delimited and FlatDelimited; a CSV detection is accepted for
        /// any delimited kind. Everything else is rejected.
        /// </summary>
        public static bool FormatOk(KBFileFormat kBFileFormat, FileEnums.Format fileDefinitionFormat)
        {
            // For example, a file the analyser reports as Xsv and declares TabDelimited passes,
            // while one reported as Fxd and declared TabDelimited fails.
            if (kBFileFormat == KBFileFormat.Fxd && fileDefinitionFormat == FileEnums.Format.Delimited)
            {
                return true;
            }
            if (kBFileFormat == KBFileFormat.Fxd && fileDefinitionFormat == FileEnums.Format.FlatDelimited)
            {
                return true;
            }
            if (kBFileFormat == KBFileFormat.Xsv && IsDelimitedFormat(fileDefinitionFormat))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Database and XML formats are accepted without looking at the file. A declared format
        /// that is not a FileEnums.Format name fails.
        /// </summary>
        private static bool CheckInputFormat(string filePath, AnalyserInputDefinition inputDefinition)
        {
            FileEnums.Format format;
            try
            {
                // Enum.Parse with no ignore-case flag is case-sensitive, so the declared format
                // must match a member name exactly. A null format also throws and lands in the
                // catch.
                format = (FileEnums.Format)Enum.Parse(typeof(FileEnums.Format), inputDefinition.format);
            }
            catch
            {
                LogError(ResourceStrings.Get(40372) + filePath + ResourceStrings.Get(40305) + inputDefinition.format, null);
                return false;
            }
            switch (format)
            {
                // These formats have no flat file to analyse, so they pass before the file path is
                // opened at all.
                case FileEnums.Format.SQL:
                case FileEnums.Format.XML:
                case FileEnums.Format.MySQL:
                case FileEnums.Format.SQLite:
                    return true;
            }
            SimpleFileAnalyser analyser;
            try
            {
                // The two specific catches must come before the IOException catch, since both
                // types derive from it. Any other exception type propagates to the caller.
                analyser = new SimpleFileAnalyser(filePath);
            }
            catch (FileNotFoundException ex)
            {
                LogError(ResourceStrings.Get(57390) + filePath, ex);
                return false;
            }
            catch (DirectoryNotFoundException ex)
            {
                LogError(ResourceStrings.Get(58330) + filePath, ex);
                return false;
            }
            catch (IOException ex)
            {
                LogError(ResourceStrings.Get(58258) + filePath + ResourceStrings.Get(58890) + ex.Message + ResourceStrings.Get(59894), ex);
                return false;
            }
            try
            {
                LogInfo(ResourceStrings.Get(59720));
                // Only the fixed-record-size and empty-file exceptions are handled. Any other
                // analysis failure propagates out of this method.
                analyser.Analyse();
            }
            catch (FlatFixedRecordSizeInvalidException ex)
            {
                LogError(ResourceStrings.Get(59654) + filePath + ResourceStrings.Get(58890) + ex.Message + ResourceStrings.Get(59894), ex);
                return false;
            }
            catch (EmptyFileException ex)
            {
                // An empty optional file is logged and then still goes on to the format comparison
                // below, using whatever format the analyser reports.
                if (!inputDefinition.Mandatory)
                {
                    LogInfo(ResourceStrings.Get(61350) + filePath);
                }
                else
                {
                    LogError(ResourceStrings.Get(61368) + filePath + ResourceStrings.Get(61284), ex);
                    return false;
                }
            }
            // The format the analyser detected is checked against the parsed declared format
            // through FormatOk.
            if (!FormatOk(analyser.FileFormat, format))
            {
                LogError(ResourceStrings.Get(61145) + filePath + ResourceStrings.Get(61174), null);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Called by Run for the project Client and Id.
        /// </summary>
        public static bool PassesWhiteList(string value)
        {
            try
            {
                // Any exception is logged and rethrown, so the caller gets the exception itself
                // rather than a false result.
                return CheckWhiteList(value, WhiteListCharacters);
            }
            catch (Exception ex)
            {
                LogException(ex);
                throw;
            }
        }

        /// <summary>
        /// Needs every numbered SwiftAddress field from 1 to SwiftAddressFields, each named through
        /// the format string.
        /// </summary>
        private static bool HasSwiftAddressFields(List<OutputField> outputFields)
        {
            // For example, if SwiftAddressFields were 3, names for indexes 1, 2 and 3 would be
            // built from AddressRoot and all three must be present. The first missing name returns
            // false.
            for (int index = 1; index <= SystemFields.SwiftAddressFields; index++)
            {
                if (!ContainsField(outputFields, string.Format(ResourceStrings.Get(61112), SystemFields.AddressRoot, index)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false only when a selected dataset is one of the field's datasets and the field
        /// is missing from the output. A field whose datasets are not selected always passes.
        /// </summary>
        private static bool HasDatasetFields(SystemField systemField, List<CleanseDataset> datasets)
        {
            string[] datasetNames = systemField.DataSets;
            for (int index = 0; index < datasetNames.Length; index++)
            {
                string datasetName = datasetNames[index];
                // The output fields are read from m_userOptions, not from a parameter, so Run must
                // have stored the options before this runs.
                if (datasets.Find(dataset => dataset.Code == datasetName) != null && !ContainsField(m_userOptions.Output.OutputOptions.OutputFields, systemField.FieldName))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region Processing

        /// <summary>
        /// Called near the start of Run, before any early return other than a log-file failure.
        /// </summary>
        public static void ResetCounters()
        {
            // BeginPosting is called on the current status object, which may still be the last
            // pass's status from a previous run in the same process.
            ProcessingStatus.BeginPosting();
            SwiftCorePasses.Clear();
            m_parallel = 0;
            m_outputRecords = 0;
            // Both counters keep their objects and are only reset, so references held elsewhere
            // still see the cleared counts.
            m_swiftSuppressedCounters.Reset();
            m_swiftReportCounters.Reset();
        }

        /// <summary>
        /// Runs the suppression pass over relocation outputs. When it finishes OK, the
        /// suppress-pass file is appended to outputFiles, after the pass-through files already in
        /// that list, and all of them are written to the final output.
        /// </summary>
        private static async Task<IProcess> ProcessRun(List<FileAlias> inputFiles, JobRequest jobRequest, CleanseDatasets dropDatasetsList, UserOptionsCleanse userOptions, List<List<int>> projectIndexes, int parallelCount, List<FileAlias> outputFiles, int projectIndex, CleanseDatasets newOccupierDatasets, CleanseDatasets newAddressDatasets, CleanseDatasets dropDatasets)
        {
            // The pass always writes to m_suppressPassFile and runs with the suppression dataset
            // set, whatever files and pass kind the caller was using.
            IProcess process = GetProcess(WebHelper, jobRequest, userOptions, DatasetsInPass.Suppression, parallelCount, ChunkSize, m_suppressPassFile, projectIndex, ResourceStrings.Get(18202), newOccupierDatasets, newAddressDatasets, dropDatasets);
            process.DropDataSets = dropDatasetsList;
            // Reads the relocation outputs given in inputFiles, 200 records per chunk, in the
            // order of the list.
            ChunkReader reader = new ChunkReader(inputFiles, null, 200);
            ProcessStatus status = await process.RunProcess(reader);
            // The pass is added to the statistics list whether or not it finished OK.
            SwiftCorePasses.Add(new SwiftCorePass(ResourceStrings.Get(19381), process.ProjectReference, jobRequest.DataSets));
            if (status.Status == ProcessEnum.FinishedOk)
            {
                // The incremented index is only used for progress reporting; the caller's
                // projectIndex is not changed.
                projectIndex++;
                OutputProgressEventArgs progress = new OutputProgressEventArgs();
                progress.Project = projectIndex;
                // The pass file is added only for Suppress and Flag jobs and gets a different
                // alias for each. When added, it comes after the pass-through files, so
                // WriteOutput reads it last.
                if (userOptions.Params.JobType == JobType.Suppress)
                {
                    outputFiles.Add(new FileAlias(m_suppressPassFile, ResourceStrings.Get(19042)));
                }
                else if (userOptions.Params.JobType == JobType.Flag)
                {
                    outputFiles.Add(new FileAlias(m_suppressPassFile, ResourceStrings.Get(20605)));
                }
                // Dataset counting is on only for Flag jobs, while the job type argument passed to
                // WriteOutput is Flag in every case.
                bool flag = userOptions.Params.JobType == JobType.Flag;
                WriteOutput(progress, outputFiles, m_downloadPath, userOptions.Params.HitsOnly, JobType.Flag, projectIndexes, userOptions.Output.OutputOptions, flag, projectIndex);
            }
            return process;
        }

        /// <summary>
        /// HealthCheck overrides the job type. It always uses all datasets, the m_outputAudit file
        /// and project index 0, whatever outputFile and projectIndex are passed in.
        /// </summary>
        public static IProcess GetProcess(IHelper webHelper, JobRequest options, UserOptionsCleanse userOptions, DatasetsInPass all, int parallel, int chunkSize, string outputFile, int projectIndex, string description, CleanseDatasets newOccupierDatasets, CleanseDatasets newAddressDatasets, CleanseDatasets dropDatasets)
        {
            if (userOptions.Params.Healthcheck)
            {
                // The health-check process also receives the three dataset groups, which the other
                // process kinds are not given here.
                ProcessHealthCheck healthCheck = new ProcessHealthCheck(WebHelper, options, userOptions, DatasetsInPass.All, parallel, ChunkSize, m_outputAudit, 0, description);
                healthCheck.DropDataSets = dropDatasets;
                healthCheck.NewAddressDataSets = newAddressDatasets;
                healthCheck.NewOccupierDataSets = newOccupierDatasets;
                return healthCheck;
            }
            JobType jobType = userOptions.Params.JobType;
            // A Cleanse job runs ProcessFlag. Any job type other than Cleanse or Suppress throws.
            if (jobType == JobType.Flag)
            {
                // ProcessFlag is built without a chunk size, unlike ProcessSuppress below.
                return new ProcessFlag(webHelper, options, userOptions, all, parallel, outputFile, projectIndex, description);
            }
            if (jobType == JobType.Suppress)
            {
                return new ProcessSuppress(webHelper, options, userOptions, all, parallel, chunkSize, outputFile, projectIndex, description);
            }
            throw new Exception(string.Format(ResourceStrings.Get(61071), userOptions.Params.JobType));
        }

        /// <summary>
        /// Validates everything, then runs the main pass. Depending on its counts, it then runs a
        /// relocation pass and/or a suppression pass, writes the output file, statistics and
        /// report, and maps the final status to an exit code.
        /// </summary>
        public static async Task<CleanseExitCode> Run(UserOptionsCleanse userOptions, CleanseSystemSettings systemSettings)
        {
            // Every temporary and report path is built from the output file path without its
            // extension, so all of them sit next to the output file.
            m_downloadPath = ProcessOutput.OutputFilename(userOptions.Output, systemSettings.Directories.DataOutput);
            // For example, an output D/job.csv gives the base D/job. Each temporary and report
            // path is that base plus its own fixed suffix.
            string basePath = Path.Combine(Path.GetDirectoryName(m_downloadPath), Path.GetFileNameWithoutExtension(m_downloadPath));
            m_outputAudit = basePath + ResourceStrings.Get(18229);
            m_outputXml = basePath + ResourceStrings.Get(18145);
            m_reportFilepath = basePath + ResourceStrings.Get(18172);
            m_analysisFile = basePath + ResourceStrings.Get(19246);
            m_mergeOut = basePath + ResourceStrings.Get(19493);
            m_auditBase = basePath + ResourceStrings.Get(19509);
            m_projectFile = basePath + ResourceStrings.Get(20421);
            m_deduplicationFile = basePath + ResourceStrings.Get(20383);
            m_dupeOccupiersOut = basePath + ResourceStrings.Get(20014);
            m_suppressPassFile = basePath + ResourceStrings.Get(21440);
            try
            {
                // The log file is redirected before any validation, so the messages from the
                // checks below go to the job's own log.
                SetLogFilename(LogFilename(userOptions.Output, systemSettings.Directories.DataOutput));
            }
            catch (Exception)
            {
                // The numeric exit code is logged before returning. The same pattern repeats on
                // every early return below.
                m_exitCode = CleanseExitCode.CannotSetLogFilename;
                LogError(ResourceStrings.Get(45357), null);
                NLogger.Error(string.Format(ResourceStrings.Get(46054), (int)m_exitCode));
                return m_exitCode;
            }
            // Counters must be reset before any early return, so that stats from a previous run in
            // the same process are not reused.
            ResetCounters();
            // Set before the checks, so an early return leaves the status in progress. Run returns
            // before its final switch in that case.
            ProcessingStatus.Status = ProcessEnum.InProgressPosting;
            // HitsOnly is only allowed for Cleanse jobs.
            if (userOptions.Params.JobType != JobType.Flag && userOptions.Params.HitsOnly)
            {
                LogError(ResourceStrings.Get(45969), null);
                m_exitCode = CleanseExitCode.InvalidHitsOnly;
                NLogger.Error(string.Format(ResourceStrings.Get(46054), (int)m_exitCode));
                return m_exitCode;
            }
            // FileRoot must not be null here, since HasInvalidFileNameChars calls IndexOf on it.
            if (HasInvalidFileNameChars(userOptions.Output.OutputOptions.FileRoot))
            {
                LogError(ResourceStrings.Get(46014), null);
                m_exitCode = CleanseExitCode.InvalidCharacterInFileRoot;
                NLogger.Error(string.Format(ResourceStrings.Get(46054), (int)m_exitCode));
                return m_exitCode;
            }
            // Client and Id are only checked here, after any switches have set them, so a switch
            // value with a disallowed character is caught at this point.
            if (!PassesWhiteList(userOptions.Output.Project.Client))
            {
                LogError(ResourceStrings.Get(46862), null);
                m_exitCode = CleanseExitCode.InvalidCharacterInClient;
                NLogger.Error(string.Format(ResourceStrings.Get(46054), (int)m_exitCode));
                return m_exitCode;
            }
            if (!PassesWhiteList(userOptions.Output.Project.Id))
            {
                LogError(ResourceStrings.Get(46711), null);
                m_exitCode = CleanseExitCode.InvalidCharacterInJobRef;
                NLogger.Error(string.Format(ResourceStrings.Get(46054), (int)m_exitCode));
                return m_exitCode;
            }
            // Deletes earlier outputs and temporary files up front. A file that cannot be deleted,
            // for example because it is locked, fails the run here rather than after processing.
            if (!CanWriteOutputFiles(m_downloadPath, userOptions.Output.FailedFilename))
            {
                LogError(ResourceStrings.Get(46646), null);
                m_exitCode = CleanseExitCode.CannotWriteToOutputFiles;
                NLogger.Error(string.Format(ResourceStrings.Get(46054), (int)m_exitCode));
                return m_exitCode;
            }
            // Options are stored statically only after the early checks pass. The helpers and
            // writers below read m_userOptions, not the parameter.
            m_userOptions = userOptions;
            m_systemSettings = systemSettings;
            // Input and output checks run after the options are stored, so a failure here still
            // leaves m_userOptions pointing at this job's options.
            CleanseExitCode optionsExitCode = CheckUserOptions(userOptions);
            if (optionsExitCode != CleanseExitCode.Success)
            {
                NLogger.Error(string.Format(ResourceStrings.Get(46054), (int)optionsExitCode));
                m_exitCode = optionsExitCode;
                return optionsExitCode;
            }
            // The partner name ends up in the summary XML. Outside testing it is taken from the
            // licence permissions.
            Partner partner = Partner.TheSydaVan;
            string partnerName = partner.ToString();
            // In testing the licence is skipped. The partner stays at its default, and the
            // endpoint and credentials stay as already set.
            if (!Testing)
            {
                CleanseExitCode licenceExitCode = CheckLicense(systemSettings);
                if (licenceExitCode != CleanseExitCode.Success)
                {
                    NLogger.Error(string.Format(ResourceStrings.Get(46054), (int)licenceExitCode));
                    return licenceExitCode;
                }
                // Reads the licence kept by CheckLicense. When CheckLicense returned early on a
                // repeat call, this is the licence from the first successful check.
                partner = m_cleanseLicenceCheck.CleanseLicence.Permissions.Partner;
                partnerName = partner.ToString();
            }
            // Tested after the licence step, so a Dev request that fell back to Live does not
            // warn.
            if (m_serviceEnd == IWebSuppressClient.ServiceEndPoint.Dev)
            {
                LogWarning(ResourceStrings.Get(34734));
            }
            // Zero or a negative setting means one worker per processor. For example, 8 logical
            // processors gives 8.
            int parallel = systemSettings.Parallel > 0 ? systemSettings.Parallel : Environment.ProcessorCount;
            LogInfo(string.Format(ResourceStrings.Get(34659), parallel));
            // First start time. It is restarted just before the main pass, so this value only
            // matters if the run fails in between and still writes stats, which the early returns
            // here do not.
            m_processDuration = new ProcessDuration(DateTime.Now);
            // The proxy comes from the settings just stored in m_systemSettings. It is used for
            // both the client and the service monitor.
            WebProxy proxy = m_systemSettings.Proxy.HttpClientWebProxy();
            if (WebHelper == null)
            {
                // Only reached when no client exists. The endpoint and credentials come from the
                // licence step, or from earlier state in testing mode.
                m_exitCode = InitialisedHelper(m_serviceEnd, m_outputPath, m_dataPath, proxy);
                if (m_exitCode != CleanseExitCode.Success)
                {
                    LogError(ResourceStrings.Get(34979), null);
                    NLogger.Error(string.Format(ResourceStrings.Get(46054), (int)m_exitCode));
                    return m_exitCode;
                }
            }
            // The result of this call is discarded. A failure here throws out of Run before the
            // service status check below.
            await WebHelper.GetDatasetList();
            LogInfo(ResourceStrings.Get(34905));
            // A new monitor is built on each run with the same proxy and asked about the endpoint
            // actually in use.
            if (!await new ServiceMonitor(null, proxy).IsServiceAvailable(m_serviceEnd))
            {
                LogError(ResourceStrings.Get(35780), null);
                m_exitCode = CleanseExitCode.ServiceUnavailable;
                NLogger.Error(string.Format(ResourceStrings.Get(46054), (int)m_exitCode));
                return m_exitCode;
            }
            LogInfo(ResourceStrings.Get(35675));
            // At least one attribute, suppression or relocation dataset must be selected.
            if (userOptions.Params.MoverDatasets.Datasets.Count == 0 && userOptions.Params.DeceasedDatasets.Datasets.Count == 0 && userOptions.Params.RelocationDatasets.Datasets.Count == 0)
            {
                LogError(ResourceStrings.Get(35709), null);
                m_exitCode = CleanseExitCode.DataSetsError;
                NLogger.Error(string.Format(ResourceStrings.Get(46054), (int)m_exitCode));
                return m_exitCode;
            }
            // The dataset list is fetched again here. This copy is the one kept for the later
            // lookups and the statistics.
            m_cloudDatasets = await LoadDatasets(WebHelper);
            if (m_cloudDatasets == null)
            {
                // ListError is returned without being stored in m_exitCode.
                NLogger.Error(string.Format(ResourceStrings.Get(46054), (int)CleanseExitCode.ListError));
                return CleanseExitCode.ListError;
            }
            // A non-empty result is an error text describing the failed verification, and it is
            // appended to the logged message.
            string datasetError = ServiceDataSets.VerifyAgainstServiceDataSetList(userOptions.Params, m_cloudDatasets);
            if (!string.IsNullOrEmpty(datasetError))
            {
                LogError(ResourceStrings.Get(35604) + datasetError, null);
                m_exitCode = CleanseExitCode.DataSetsError;
                NLogger.Error(string.Format(ResourceStrings.Get(46054), (int)CleanseExitCode.DataSetsError));
                return m_exitCode;
            }
            LogInfo(ResourceStrings.Get(36469));
            // The job request is built from all the options before any dataset grouping, and each
            // later pass takes a filtered copy of it.
            JobRequest jobRequest = ServiceDataSets.AsJobRequest(userOptions);
            // The hierarchy is validated locally only when the service reports that it cannot set
            // the hierarchy itself.
            if (!(await GetCanSetDataSetHierarchy()).CanSetDataSetHierarchy)
            {
                // An empty or null result means the requested order passed the check.
                string hierarchyError = ServiceDataSets.VerifySequence(jobRequest.DataSets, m_cloudDatasets);
                if (!string.IsNullOrEmpty(hierarchyError))
                {
                    LogError(ResourceStrings.Get(37350) + hierarchyError, null);
                    m_exitCode = CleanseExitCode.DataSetsError;
                    NLogger.Error(string.Format(ResourceStrings.Get(46054), (int)CleanseExitCode.DataSetsError));
                    return m_exitCode;
                }
                LogInfo(ResourceStrings.Get(38958));
            }
            // Datasets are grouped by the Description the service reports for each name. Names the
            // service does not list are left out of every group.
            CleanseDatasets newAddressDatasets = ExtractServiceDataSetDescription(userOptions.Params.RelocationDatasets, m_cloudDatasets, ResourceStrings.Get(57855));
            // New-address and new-occupier groups both come from the relocation selection, split
            // by two different service descriptions.
            CleanseDatasets newOccupierDatasets = ExtractServiceDataSetDescription(userOptions.Params.RelocationDatasets, m_cloudDatasets, ResourceStrings.Get(58850));
            // Suppression datasets whose service description matches the first drop description
            // start the drop group.
            CleanseDatasets dropDatasets = ExtractServiceDataSetDescription(userOptions.Params.DeceasedDatasets, m_cloudDatasets, ResourceStrings.Get(58773));
            // Suppression and attribute datasets with a second description are added to the same
            // drop group as the first.
            AddServiceDatasets(userOptions.Params.DeceasedDatasets, m_cloudDatasets, ResourceStrings.Get(58783), dropDatasets);
            AddServiceDatasets(userOptions.Params.MoverDatasets, m_cloudDatasets, ResourceStrings.Get(58808), dropDatasets);
            // Used for the field checks below and to build the project column indexes.
            List<OutputField> outputFields = userOptions.Output.OutputOptions.OutputFields;
            // Relocation needs RelocateId in the output, plus the address fields for new addresses
            // and SwiftName for new occupiers. Health checks skip these field checks.
            if (!userOptions.Params.Healthcheck)
            {
                if (newAddressDatasets.Datasets.Any() || newOccupierDatasets.Datasets.Any())
                {
                    // RelocateId is required as soon as either relocation group has a dataset.
                    if (!ContainsField(outputFields, SystemFields.RelocateId))
                    {
                        LogError(SystemFields.RelocateId + ResourceStrings.Get(58987), null);
                        m_exitCode = CleanseExitCode.RelocateIdMissing;
                        NLogger.Error(string.Format(ResourceStrings.Get(46054), (int)m_exitCode));
                        return m_exitCode;
                    }
                    // The address field check applies only when new-address datasets are selected.
                    if (newAddressDatasets.Datasets.Any() && !HasSwiftAddressFields(outputFields))
                    {
                        LogError(ResourceStrings.Get(60053), null);
                        m_exitCode = CleanseExitCode.SwiftAddressMissing;
                        NLogger.Error(string.Format(ResourceStrings.Get(46054), (int)m_exitCode));
                        return m_exitCode;
                    }
                    if (newOccupierDatasets.Datasets.Any() && !ContainsField(outputFields, SystemFields.SwiftName))
                    {
                        LogError(SystemFields.SwiftName + ResourceStrings.Get(58987), null);
                        m_exitCode = CleanseExitCode.SwiftNameMissing;
                        NLogger.Error(string.Format(ResourceStrings.Get(46054), (int)m_exitCode));
                        return m_exitCode;
                    }
                }
                // For each attribute field marked ForceOnOutput, the field must be present when
                // any of its datasets is among the selected suppression datasets.
                if (m_userOptions.Params.DeceasedDatasets.Datasets.Any())
                {
                    foreach (SystemField systemField in SystemFields.AttributeFields)
                    {
                        if (systemField.ForceOnOutput && !HasDatasetFields(systemField, m_userOptions.Params.DeceasedDatasets.Datasets))
                        {
                            LogError(systemField.FieldName + ResourceStrings.Get(60914), null);
                            m_exitCode = CleanseExitCode.SwiftFieldMissing;
                            NLogger.Error(string.Format(ResourceStrings.Get(46054), (int)m_exitCode));
                            return CleanseExitCode.SwiftFieldMissing;
                        }
                    }
                }
                // Same rule for the attribute (mover) datasets, with its own log message.
                if (m_userOptions.Params.MoverDatasets.Datasets.Any())
                {
                    foreach (SystemField systemField in SystemFields.AttributeFields)
                    {
                        if (systemField.ForceOnOutput && !HasDatasetFields(systemField, m_userOptions.Params.MoverDatasets.Datasets))
                        {
                            LogError(systemField.FieldName + ResourceStrings.Get(60745), null);
                            m_exitCode = CleanseExitCode.SwiftFieldMissing;
                            NLogger.Error(string.Format(ResourceStrings.Get(46054), (int)m_exitCode));
                            return CleanseExitCode.SwiftFieldMissing;
                        }
                    }
                }
            }
            // For Cleanse jobs, suppression needs a SuppressId field and relocation needs a
            // RelocateId field in the output.
            if (!userOptions.Params.Healthcheck && userOptions.Params.JobType == JobType.Flag)
            {
                // Uses the output options' own ContainsField method, not the ContainsField helper
                // used in the checks above.
                if (dropDatasets.Datasets.Any() && !userOptions.Output.OutputOptions.ContainsField(SystemFields.SuppressId))
                {
                    LogError(ResourceStrings.Get(60702), null);
                    m_exitCode = CleanseExitCode.SuppressIdMissing;
                    NLogger.Error(string.Format(ResourceStrings.Get(46054), (int)m_exitCode));
                    return m_exitCode;
                }
                if (newAddressDatasets.Datasets.Any() || newOccupierDatasets.Datasets.Any())
                {
                    if (!userOptions.Output.OutputOptions.ContainsField(SystemFields.RelocateId))
                    {
                        LogError(ResourceStrings.Get(60666), null);
                        m_exitCode = CleanseExitCode.SuppressIdMissing;
                        NLogger.Error(string.Format(ResourceStrings.Get(46054), (int)m_exitCode));
                        return m_exitCode;
                    }
                }
            }
            // One list of column indexes per input file, built from the inputs and the output
            // fields. WriteOutput picks a list by each record's InputFileIndex.
            List<List<int>> projectIndexes = GetProjectIndexes(userOptions.Inputs, outputFields);
            // Restarted so the duration written to the stats excludes validation and the service
            // checks.
            m_processDuration = new ProcessDuration(DateTime.Now);
            bool flag = userOptions.Params.JobType == JobType.Flag;
            int projectIndex = 0;
            // Stays null if the main pass throws before its summary is read. The null-conditional
            // Append calls below allow for that.
            StringCounter counters = null;
            // This reader's FileCounts feed the statistics XML on every exit path below, including
            // after an exception.
            ChunkReaderFileList reader = new ChunkReaderFileList(userOptions.Inputs, null, ChunkSize);
            try
            {
                // The main pass reads every input file in chunks of ChunkSize and writes its
                // records to m_outputAudit.
                IProcess process = GetProcess(WebHelper, jobRequest, userOptions, DatasetsInPass.All, parallel, ChunkSize, m_outputAudit, projectIndex, ResourceStrings.Get(61354), newOccupierDatasets, newAddressDatasets, dropDatasets);
                process.DropDataSets = dropDatasets;
                ProcessStatus status = await process.RunProcess(reader);
                // The main pass's counters are the base. Later passes append theirs only when they
                // finish OK.
                counters = process.ReportSummary;
                // The number of records read is stored in m_parallel, which the summary XML writes
                // out.
                m_parallel = reader.TotalInputProgress;
                // From here on, ProcessingStatus is the pass's own object, so later status changes
                // and the final switch act on it.
                ProcessingStatus = process.ProcessingStatus;
                SwiftCorePasses.Add(new SwiftCorePass(ResourceStrings.Get(61354), process.ProjectReference, jobRequest.DataSets));
                // Further passes run only when the process reports MultiplePasses and the main
                // pass finished OK. Otherwise nothing else happens in this block and the main pass
                // status reaches the final switch.
                if (process.MultiplePasses && status.Status == ProcessEnum.FinishedOk)
                {
                    // Splits the main-pass output into four files, each record going to exactly
                    // one of them: new occupiers to m_outputXml, new addresses to m_analysisFile,
                    // suppressed and attribute hits to m_auditBase, and clean records to
                    // m_projectFile.
                    SplitOutput(m_outputAudit, m_outputXml, m_analysisFile, m_auditBase, m_projectFile);
                    // Branch 1: new occupiers were found and new-address datasets are selected.
                    // Only the new-occupier file is run again against the new-address datasets.
                    if (process.NewOccupierMatches > 0 && newAddressDatasets.Datasets.Count > 0)
                    {
                        // projectIndex grows by one for each pass or write step, and it labels
                        // progress and process numbering.
                        projectIndex++;
                        // The relocation request keeps only the new-address datasets from the main
                        // request.
                        JobRequest relocationRequest = JobSubmitter.FilterDatasets(jobRequest, newAddressDatasets.Datasets, ResourceStrings.Get(62023));
                        IProcess relocationProcess = GetProcess(WebHelper, relocationRequest, userOptions, DatasetsInPass.Relocation, parallel, ChunkSize, m_deduplicationFile, projectIndex, ResourceStrings.Get(62048), newOccupierDatasets, newAddressDatasets, dropDatasets);
                        List<FileAlias> relocationInput = new List<FileAlias>();
                        relocationInput.Add(new FileAlias(m_outputXml, ResourceStrings.Get(61966)));
                        // Only the new-occupier split is fed to this pass, in chunks of 200
                        // records.
                        ChunkReader relocationReader = new ChunkReader(relocationInput, null, 200);
                        ProcessStatus relocationStatus = await relocationProcess.RunProcess(relocationReader);
                        // The relocation pass status now stands for the run, until a suppression
                        // pass replaces it.
                        ProcessingStatus = relocationProcess.ProcessingStatus;
                        SwiftCorePasses.Add(new SwiftCorePass(ResourceStrings.Get(62048), relocationProcess.ProjectReference, relocationRequest.DataSets));
                        // If the relocation pass does not finish OK, no output is written in this
                        // branch and its status reaches the final switch.
                        if (relocationStatus.Status == ProcessEnum.FinishedOk)
                        {
                            // Counters are merged only from passes that finished OK, so failed
                            // passes add nothing to the statistics.
                            counters?.Append(relocationProcess.ReportSummary);
                            // Every relocation record gets its new occupier in m_reportFilepath.
                            // Records that also matched a new address get an 'A' clone in
                            // m_dupeOccupiersOut, and their number comes back.
                            int dupeAddresses = SplitRelocatedAddresses(m_deduplicationFile, m_dupeOccupiersOut, m_reportFilepath);
                            List<FileAlias> outputFiles = new List<FileAlias>();
                            // The occupier-updated relocation output is always the first file in
                            // the list.
                            outputFiles.Add(new FileAlias(m_reportFilepath, ResourceStrings.Get(61966)));
                            if (process.NewAddressMatches > 0)
                            {
                                // New-address records from the main pass are applied and added
                                // after it, but only when the main pass counted any.
                                ApplyNewAddresses(m_analysisFile, m_mergeOut);
                                outputFiles.Add(new FileAlias(m_mergeOut, ResourceStrings.Get(63319)));
                            }
                            if (dupeAddresses > 0)
                            {
                                // The clone file joins the list only when at least one clone was
                                // written.
                                outputFiles.Add(new FileAlias(m_dupeOccupiersOut, ResourceStrings.Get(63047)));
                            }
                            // With drop datasets, the relocation outputs are suppressed next.
                            // Clean and suppressed files from the main pass are passed through
                            // unchanged.
                            if (dropDatasets.Datasets.Count > 0)
                            {
                                projectIndex++;
                                List<FileAlias> passThroughFiles = new List<FileAlias>();
                                // NoMatches and SuppressMatches are main-pass counts. These split
                                // files join the output unchanged when they have records.
                                if (process.NoMatches > 0)
                                {
                                    passThroughFiles.Add(new FileAlias(m_projectFile, ResourceStrings.Get(63064)));
                                }
                                // Suppressed records are dropped from the output when HitsOnly is
                                // set.
                                if (process.SuppressMatches > 0 && !process.DropSuppressions)
                                {
                                    passThroughFiles.Add(new FileAlias(m_auditBase, ResourceStrings.Get(63087)));
                                }
                                JobRequest suppressRequest = JobSubmitter.FilterDatasets(jobRequest, dropDatasets.Datasets, ResourceStrings.Get(63102));
                                // The relocation results in outputFiles are the records to
                                // suppress. passThroughFiles is the list that the suppression
                                // output is appended to and written from inside ProcessRun.
                                IProcess suppressProcess = await ProcessRun(outputFiles, suppressRequest, dropDatasets, userOptions, projectIndexes, parallel, passThroughFiles, projectIndex, newOccupierDatasets, newAddressDatasets, dropDatasets);
                                if (suppressProcess.ProcessingStatus.Status == ProcessEnum.FinishedOk)
                                {
                                    counters?.Append(suppressProcess.ReportSummary);
                                }
                                // The suppression pass status replaces the relocation status for
                                // the final result.
                                ProcessingStatus = suppressProcess.ProcessingStatus;
                            }
                            else
                            {
                                if (process.NoMatches > 0)
                                {
                                    // Without drop datasets, clean records are added last and
                                    // every collected file is written in one call.
                                    outputFiles.Add(new FileAlias(m_projectFile, ResourceStrings.Get(62976)));
                                }
                                projectIndex++;
                                OutputProgressEventArgs progress = new OutputProgressEventArgs();
                                progress.Project = projectIndex;
                                WriteOutput(progress, outputFiles, m_downloadPath, userOptions.Params.HitsOnly, JobType.Flag, projectIndexes, userOptions.Output.OutputOptions, flag, projectIndex);
                            }
                        }
                    }
                    else if (dropDatasets.Datasets.Count > 0 && (process.NewOccupierMatches > 0 || process.NewAddressMatches > 0))
                    {
                        // Having both new occupiers and new addresses is rejected on this branch.
                        if (process.NewOccupierMatches > 0 && process.NewAddressMatches > 0)
                        {
                            throw new Exception(ResourceStrings.Get(62985));
                        }
                        // Exactly one kind of relocation match is present here, because having
                        // both throws above. New occupiers feed m_reportFilepath, and otherwise
                        // new addresses feed m_mergeOut.
                        List<FileAlias> inputFiles;
                        if (process.NewOccupierMatches <= 0)
                        {
                            inputFiles = new List<FileAlias>();
                            inputFiles.Add(new FileAlias(m_mergeOut, ResourceStrings.Get(63019)));
                        }
                        else
                        {
                            inputFiles = new List<FileAlias>();
                            inputFiles.Add(new FileAlias(m_reportFilepath, ResourceStrings.Get(58850)));
                        }
                        if (process.NewOccupierMatches > 0)
                        {
                            // The chosen input file is created here, after it was named above and
                            // before the suppression pass reads it.
                            ApplyNewOccupiers(m_outputXml, m_reportFilepath);
                        }
                        else if (process.NewAddressMatches > 0)
                        {
                            ApplyNewAddresses(m_analysisFile, m_mergeOut);
                        }
                        else
                        {
                            throw new Exception(ResourceStrings.Get(63039));
                        }
                        // The suppression request keeps only the drop datasets from the main
                        // request.
                        JobRequest suppressRequest = JobSubmitter.FilterDatasets(jobRequest, dropDatasets.Datasets, ResourceStrings.Get(63102));
                        List<FileAlias> passThroughFiles = new List<FileAlias>();
                        if (process.NoMatches > 0)
                        {
                            passThroughFiles.Add(new FileAlias(m_projectFile, ResourceStrings.Get(63064)));
                        }
                        if (process.SuppressMatches > 0 && !process.DropSuppressions)
                        {
                            passThroughFiles.Add(new FileAlias(m_auditBase, ResourceStrings.Get(63087)));
                        }
                        projectIndex++;
                        // The applied relocation records are suppressed. The clean and suppressed
                        // splits are passed through and written together with the suppression
                        // output.
                        IProcess suppressProcess = await ProcessRun(inputFiles, suppressRequest, dropDatasets, userOptions, projectIndexes, parallel, passThroughFiles, projectIndex, newOccupierDatasets, newAddressDatasets, dropDatasets);
                        if (suppressProcess.ProcessingStatus.Status == ProcessEnum.FinishedOk)
                        {
                            counters?.Append(suppressProcess.ReportSummary);
                        }
                        ProcessingStatus = suppressProcess.ProcessingStatus;
                    }
                    else
                    {
                        // Last branch: no relocation re-run and nothing to suppress in the
                        // relocations. Each non-empty split is added, in the order suppressed,
                        // clean, new occupiers, new addresses, and all are written at once.
                        List<FileAlias> outputFiles = new List<FileAlias>();
                        if (process.SuppressMatches > 0 && !process.DropSuppressions)
                        {
                            outputFiles.Add(new FileAlias(m_auditBase, ResourceStrings.Get(63087)));
                        }
                        if (process.NoMatches > 0)
                        {
                            outputFiles.Add(new FileAlias(m_projectFile, ResourceStrings.Get(63064)));
                        }
                        if (process.NewOccupierMatches > 0)
                        {
                            // New occupiers are applied straight from the main-pass split here,
                            // without a relocation pass.
                            ApplyNewOccupiers(m_outputXml, m_reportFilepath);
                            outputFiles.Add(new FileAlias(m_reportFilepath, ResourceStrings.Get(61966)));
                        }
                        if (process.NewAddressMatches > 0)
                        {
                            ApplyNewAddresses(m_analysisFile, m_mergeOut);
                            outputFiles.Add(new FileAlias(m_mergeOut, ResourceStrings.Get(63319)));
                        }
                        projectIndex++;
                        OutputProgressEventArgs progress = new OutputProgressEventArgs();
                        progress.Project = projectIndex;
                        // Unlike the other write calls, this one passes the job's own type, so the
                        // SuppressId column is filled only for Flag jobs.
                        WriteOutput(progress, outputFiles, m_downloadPath, userOptions.Params.HitsOnly, userOptions.Params.JobType, projectIndexes, userOptions.Output.OutputOptions, flag, projectIndex);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the passes, file splitting or output writing ends up as an
                // Exception status on the current status object, which the switch below reports.
                ProcessingStatus.Status = ProcessEnum.Exception;
                ProcessingStatus.ExceptionClass = ex;
                LogError(ResourceStrings.Get(63906), ex);
                ProcessingStatus.ErrorMessage = ResourceStrings.Get(63831) + ex.Message;
            }
            if (ProcessingStatus.Status == ProcessEnum.FinishedOk)
            {
                // Every selected dataset gets an entry, with 0 if it had no hits, so each one
                // appears in the statistics. Flag jobs skip this step unless they are health
                // checks.
                if (!flag || userOptions.Params.Healthcheck)
                {
                    // For non-Flag jobs and health checks, the counts are the merged pass
                    // summaries rather than counts made while writing. counters is not null here
                    // because the main pass finished.
                    m_swiftSuppressedCounters = counters;
                    foreach (CleanseDataset dataset in m_userOptions.Params.DeceasedDatasets.Datasets)
                    {
                        if (!m_swiftSuppressedCounters.Counts.ContainsKey(dataset.Code))
                        {
                            // The indexer adds the missing code with a count of 0.
                            m_swiftSuppressedCounters.Counts[dataset.Code] = 0;
                        }
                    }
                    foreach (CleanseDataset dataset in m_userOptions.Params.MoverDatasets.Datasets)
                    {
                        if (!m_swiftSuppressedCounters.Counts.ContainsKey(dataset.Code))
                        {
                            m_swiftSuppressedCounters.Counts[dataset.Code] = 0;
                        }
                    }
                    foreach (CleanseDataset dataset in m_userOptions.Params.RelocationDatasets.Datasets)
                    {
                        if (!m_swiftSuppressedCounters.Counts.ContainsKey(dataset.Code))
                        {
                            m_swiftSuppressedCounters.Counts[dataset.Code] = 0;
                        }
                    }
                }
            }
            // Taken before interim files are removed and stats are written, so those steps are not
            // in the measured time.
            m_processDuration.EndTime = DateTime.Now;
            // Temporary files are removed before the final output and stats are written. Those
            // files are not in the removal list.
            if (systemSettings.DeleteInterimFiles)
            {
                try
                {
                    RemoveTempFiles();
                }
                catch (Exception)
                {
                    LogWarning(ResourceStrings.Get(63841));
                }
            }
            // A status still marked in progress is treated as finished OK. On errors, the output
            // is renamed to FailedFilename only when the matching setting is on and the file
            // exists.
            switch (ProcessingStatus.Status)
            {
                case ProcessEnum.InProgressPosting:
                case ProcessEnum.InProgressRetrieving:
                case ProcessEnum.FinishedOk:
                    ProcessingStatus.Status = ProcessEnum.FinishedOk;
                    // Stats and report are written on every outcome. Only the rename and the exit
                    // code differ between cases.
                    LogInfo(string.Format(ResourceStrings.Get(63750), m_processDuration.Duration));
                    // Stats are written next to the output from the base path, and the main
                    // reader's per-file counts supply the file section.
                    WriteXmlStats(ResourceStrings.Get(63806), PathWithoutExtension(m_downloadPath), m_swiftSuppressedCounters, partnerName, reader.InputFiles);
                    CreateReport(m_downloadPath);
                    NLogger.Info(string.Format(ResourceStrings.Get(46054), (int)CleanseExitCode.Success));
                    return CleanseExitCode.Success;
                case ProcessEnum.Exception:
                    LogInfo(string.Format(ResourceStrings.Get(63750), m_processDuration.Duration));
                    WriteXmlStats(ResourceStrings.Get(63806), PathWithoutExtension(m_downloadPath), m_swiftSuppressedCounters, partnerName, reader.InputFiles);
                    CreateReport(m_downloadPath);
                    // The output is moved only when the setting is on and the file exists, so a
                    // run that never reached WriteOutput has nothing to rename.
                    if (systemSettings.RenameOutputOnError && File.Exists(m_downloadPath))
                    {
                        MoveFile(m_downloadPath, userOptions.Output.FailedFilename);
                    }
                    // The message and exception come from the status object, which Run's catch
                    // fills when it sets this status.
                    LogError(ProcessingStatus.ExceptionClass.Message, ProcessingStatus.ExceptionClass);
                    NLogger.Info(string.Format(ResourceStrings.Get(46054), (int)CleanseExitCode.UnexpectedErrorInBatchProcessor));
                    return CleanseExitCode.UnexpectedErrorInBatchProcessor;
                case ProcessEnum.ApplicationError:
                    LogInfo(string.Format(ResourceStrings.Get(63750), m_processDuration.Duration));
                    WriteXmlStats(ResourceStrings.Get(63806), PathWithoutExtension(m_downloadPath), m_swiftSuppressedCounters, partnerName, reader.InputFiles);
                    CreateReport(m_downloadPath);
                    if (systemSettings.RenameOutputOnError && File.Exists(m_downloadPath))
                    {
                        MoveFile(m_downloadPath, userOptions.Output.FailedFilename);
                    }
                    // This case logs the status's error message rather than an exception.
                    LogError(ProcessingStatus.ErrorMessage, null);
                    NLogger.Info(string.Format(ResourceStrings.Get(46054), (int)CleanseExitCode.UnexpectedErrorInBatchProcessor));
                    return CleanseExitCode.UnexpectedErrorInBatchProcessor;
                case ProcessEnum.UserCancelled:
                    LogInfo(string.Format(ResourceStrings.Get(63750), m_processDuration.Duration));
                    WriteXmlStats(ResourceStrings.Get(63806), PathWithoutExtension(m_downloadPath), m_swiftSuppressedCounters, partnerName, reader.InputFiles);
                    CreateReport(m_downloadPath);
                    // Cancelled runs use their own rename setting, separate from the error
                    // setting.
                    if (systemSettings.RenameOutputOnCancel && File.Exists(m_downloadPath))
                    {
                        MoveFile(m_downloadPath, userOptions.Output.FailedFilename);
                    }
                    NLogger.Info(string.Format(ResourceStrings.Get(46054), (int)CleanseExitCode.UserCancelled));
                    return CleanseExitCode.UserCancelled;
                default:
                    // Any other status gets the same handling as an application error, except that
                    // no error message is logged.
                    LogInfo(string.Format(ResourceStrings.Get(63750), m_processDuration.Duration));
                    WriteXmlStats(ResourceStrings.Get(63806), PathWithoutExtension(m_downloadPath), m_swiftSuppressedCounters, partnerName, reader.InputFiles);
                    CreateReport(m_downloadPath);
                    if (systemSettings.RenameOutputOnError && File.Exists(m_downloadPath))
                    {
                        MoveFile(m_downloadPath, userOptions.Output.FailedFilename);
                    }
                    NLogger.Info(string.Format(ResourceStrings.Get(46054), (int)CleanseExitCode.UnexpectedErrorInBatchProcessor));
                    return CleanseExitCode.UnexpectedErrorInBatchProcessor;
            }
        }

        #endregion

        #region Record Files

        /// <summary>
        /// Input and outputs are protobuf messages, each with a Base128 length prefix and field
        /// number 1, read until the stream ends. Precedence: new occupier, then new address, then
        /// suppression or attribute, then clean.
        /// </summary>
        private static void SplitOutput(string inputFile, string newOccupierFile, string newAddressFile, string suppressedFile, string cleanFile)
        {
            // File.Create truncates any earlier file of the same name, so each split starts empty.
            FileStream input = File.OpenRead(inputFile);
            FileStream newOccupierStream = File.Create(newOccupierFile);
            FileStream newAddressStream = File.Create(newAddressFile);
            FileStream suppressedStream = File.Create(suppressedFile);
            FileStream cleanStream = File.Create(cleanFile);
            int newOccupiers = 0;
            int newAddresses = 0;
            int suppressed = 0;
            int clean = 0;
            // Reading goes on while bytes remain, so an empty input gives four empty outputs and
            // zero counts.
            while (input.Position < input.Length)
            {
                OutputRecord record = Serializer.DeserializeWithLengthPrefix<OutputRecord>(input, PrefixStyle.Base128, 1);
                // For example, a record with both a suppression match and a new-address match goes
                // only to the new-address file.
                if (record.NewOccupierMatches.Count > 0)
                {
                    Serializer.SerializeWithLengthPrefix(newOccupierStream, record, PrefixStyle.Base128, 1);
                    newOccupiers++;
                }
                else if (record.NewAddressMatches.Count > 0)
                {
                    Serializer.SerializeWithLengthPrefix(newAddressStream, record, PrefixStyle.Base128, 1);
                    newAddresses++;
                }
                else if (record.SuppressMatches.Count > 0 || record.AttributeMatches.Any())
                {
                    Serializer.SerializeWithLengthPrefix(suppressedStream, record, PrefixStyle.Base128, 1);
                    suppressed++;
                }
                else
                {
                    Serializer.SerializeWithLengthPrefix(cleanStream, record, PrefixStyle.Base128, 1);
                    clean++;
                }
            }
            // The four counts are logged in the same order as the if chain.
            LogInfo(string.Format(ResourceStrings.Get(61911), new object[] { newOccupiers, newAddresses, suppressed, clean }));
            input.Close();
            newOccupierStream.Close();
            newAddressStream.Close();
            suppressedStream.Close();
            cleanStream.Close();
        }

        /// <summary>
        /// Only the first new-address match is used. WriteOutput rejects a record with more than
        /// SwiftAddressFields lines.
        /// </summary>
        private static void SetNewAddress(OutputRecord record)
        {
            // Throws if the record has no new-address match. Both callers only call it after
            // checking the count.
            List<string> address = record.NewAddressMatches[0].Address;
            // A new array replaces any earlier OutputAddress, so no earlier lines survive.
            record.OutputAddress = new string[address.Count];
            for (int index = 0; index < address.Count; index++)
            {
                if (index > record.OutputAddress.Length - 1)
                {
                    break;
                }
                record.OutputAddress[index] = address[index];
            }
        }

        /// <summary>
        /// Uses the first new-occupier match only. The record must have at least one.
        /// </summary>
        private static void SetNewOccupier(OutputRecord record)
        {
            // Any earlier OutputName is replaced by a one-element array holding the new occupier.
            record.OutputName = new string[] { record.NewOccupierMatches[0].NewOccupier };
        }

        /// <summary>
        /// Copies every record from inputFile to outputFile in order, setting the output name on
        /// those with a new-occupier match. The count of changed records is logged at the end.
        /// </summary>
        private static void ApplyNewOccupiers(string inputFile, string outputFile)
        {
            FileStream input = File.OpenRead(inputFile);
            FileStream output = File.Create(outputFile);
            int count = 0;
            while (input.Position < input.Length)
            {
                OutputRecord record = Serializer.DeserializeWithLengthPrefix<OutputRecord>(input, PrefixStyle.Base128, 1);
                if (record.NewOccupierMatches.Count > 0)
                {
                    SetNewOccupier(record);
                    count++;
                }
                // A fixed suffix is appended to URNString on every record copied, whether or not
                // a new occupier was applied.
                record.URNString = record.URNString + ResourceStrings.Get(61791);
                Serializer.SerializeWithLengthPrefix(output, record, PrefixStyle.Base128, 1);
            }
            input.Close();
            output.Close();
            LogInfo(string.Format(ResourceStrings.Get(61805), count, Path.GetFileName(outputFile)));
        }

        /// <summary>
        /// Copies every record in order and sets the output address on those with a new-address
        /// match. No URN suffix is added here, unlike ApplyNewOccupiers.
        /// </summary>
        private static void ApplyNewAddresses(string inputFile, string outputFile)
        {
            FileStream input = File.OpenRead(inputFile);
            FileStream output = File.Create(outputFile);
            int count = 0;
            while (input.Position < input.Length)
            {
                OutputRecord record = Serializer.DeserializeWithLengthPrefix<OutputRecord>(input, PrefixStyle.Base128, 1);
                if (record.NewAddressMatches.Count > 0)
                {
                    SetNewAddress(record);
                    count++;
                }
                Serializer.SerializeWithLengthPrefix(output, record, PrefixStyle.Base128, 1);
            }
            input.Close();
            output.Close();
            LogInfo(string.Format(ResourceStrings.Get(61686), count, Path.GetFileName(outputFile)));
        }

        /// <summary>
        /// Every input record must have a new-occupier match, because SetNewOccupier indexes the
        /// first one. Records that also matched a new address are written twice: flagged 'O' with
        /// the new occupier in outputFile, and as a clone flagged 'A' with the new address in
        /// dupeAddressFile. Returns the number of clones.
        /// </summary>
        private static int SplitRelocatedAddresses(string inputFile, string dupeAddressFile, string outputFile)
        {
            FileStream input = File.OpenRead(inputFile);
            FileStream output = File.Create(outputFile);
            FileStream dupeOutput = File.Create(dupeAddressFile);
            int dupes = 0;
            while (input.Position < input.Length)
            {
                OutputRecord record = Serializer.DeserializeWithLengthPrefix<OutputRecord>(input, PrefixStyle.Base128, 1);
                if (record.NewAddressMatches.Count > 0)
                {
                    // 'O' is set before cloning and then overwritten on the clone, so only the
                    // record kept in outputFile carries 'O'.
                    record.DupeFlag = 'O';
                    // Cloned before SetNewOccupier runs, so the 'A' copy keeps the original name.
                    OutputRecord dupe = (OutputRecord)record.Clone();
                    dupe.DupeFlag = 'A';
                    SetNewAddress(dupe);
                    Serializer.SerializeWithLengthPrefix(dupeOutput, dupe, PrefixStyle.Base128, 1);
                    dupes++;
                }
                // Records without a new-address match keep their existing DupeFlag and go only to
                // outputFile.
                SetNewOccupier(record);
                Serializer.SerializeWithLengthPrefix(output, record, PrefixStyle.Base128, 1);
            }
            input.Close();
            output.Close();
            dupeOutput.Close();
            LogInfo(string.Format(ResourceStrings.Get(61546), dupes));
            // Run adds the clone file to the output only when this count is above zero.
            return dupes;
        }

        #endregion

        #region Datasets

        /// <summary>
        /// Appends to targetDataSets and does not check for duplicates. A dataset with the same
        /// description as an earlier call would be added twice.
        /// </summary>
        private static void AddServiceDatasets(CleanseDatasets userSpecifiedDataSets, List<DatasetResponse> swiftCoreDataSets, string serviceDescription, CleanseDatasets targetDataSets)
        {
            // Datasets the service does not list, or whose description differs, are skipped.
            foreach (CleanseDataset dataset in userSpecifiedDataSets.Datasets)
            {
                DatasetResponse response = swiftCoreDataSets.Find(item => item.DataSetId == dataset.Code);
                if (response == null || response.DatasetServiceDescription != serviceDescription)
                {
                    continue;
                }
                targetDataSets.Datasets.Add(dataset);
            }
        }

        /// <summary>
        /// Returns a new group holding, in the user's order, only the selected datasets whose
        /// service description matches exactly. An empty selection gives an empty group.
        /// </summary>
        public static CleanseDatasets ExtractServiceDataSetDescription(CleanseDatasets userSpecifiedDataSets, List<DatasetResponse> swiftCoreDataSets, string serviceDescription)
        {
            CleanseDatasets datasets = new CleanseDatasets();
            foreach (CleanseDataset dataset in userSpecifiedDataSets.Datasets)
            {
                DatasetResponse response = swiftCoreDataSets.Find(item => item.DataSetId == dataset.Code);
                if (response != null && response.DatasetServiceDescription == serviceDescription)
                {
                    datasets.Datasets.Add(dataset);
                }
            }
            return datasets;
        }

        /// <summary>
        /// Overrides each dataset's level and reports only the ones that actually change.
        /// </summary>
        private static void SetMatchLevel(CleanseDatasets datasets, MatchLevel matchLevel)
        {
            // Called from ParseArgs only for the groups whose level was set by a switch.
            foreach (CleanseDataset dataset in datasets.Datasets)
            {
                if (dataset.Level == matchLevel)
                {
                    continue;
                }
                // The message is built before the change, so it shows the description, the old
                // level and the new level.
                string message = string.Format(ResourceStrings.Get(64179), dataset.Description, dataset.Level, matchLevel);
                dataset.Level = matchLevel;
                AuditMessageReceived?.Invoke(null, new AuditMessageEventArgs(message));
                Console.WriteLine(message);
            }
        }

        #endregion

        #region Files

        private static void DeleteFile(string filePath, string description)
        {
            // A missing file is skipped without a message. A delete failure throws to the caller.
            if (File.Exists(filePath))
            {
                LogInfo(ResourceStrings.Get(62574) + Path.GetFileName(filePath) + ResourceStrings.Get(62578) + description);
                File.Delete(filePath);
            }
        }

        private static void RemoveTempFiles()
        {
            // Deletes all ten temporary paths in this order. The first failure stops the rest, and
            // Run turns it into a warning.
            DeleteFile(m_outputAudit, ResourceStrings.Get(63423));
            DeleteFile(m_auditBase, ResourceStrings.Get(63423));
            DeleteFile(m_projectFile, ResourceStrings.Get(63423));
            DeleteFile(m_outputXml, ResourceStrings.Get(63423));
            DeleteFile(m_reportFilepath, ResourceStrings.Get(63423));
            DeleteFile(m_analysisFile, ResourceStrings.Get(63423));
            DeleteFile(m_mergeOut, ResourceStrings.Get(63423));
            DeleteFile(m_deduplicationFile, ResourceStrings.Get(63423));
            DeleteFile(m_dupeOccupiersOut, ResourceStrings.Get(63423));
            DeleteFile(m_suppressPassFile, ResourceStrings.Get(63423));
        }

        /// <summary>
        /// All previous outputs, the failed-file name and the temporary files are deleted. The
        /// first delete that throws makes the check fail.
        /// </summary>
        private static bool CanWriteOutputFiles(string outputFile, string failedFile)
        {
            string basePath = PathWithoutExtension(outputFile);
            // Three earlier outputs are named from the base path with fixed suffixes, and the log
            // name shares the output's name with a different extension.
            string firstFile = basePath + ResourceStrings.Get(63329);
            string secondFile = basePath + ResourceStrings.Get(63342);
            string thirdFile = basePath + ResourceStrings.Get(63357);
            string logFile = Path.ChangeExtension(outputFile, ResourceStrings.Get(63245));
            try
            {
                DeleteFile(firstFile, ResourceStrings.Get(63241));
                DeleteFile(secondFile, ResourceStrings.Get(63241));
                DeleteFile(thirdFile, ResourceStrings.Get(63241));
                DeleteFile(logFile, ResourceStrings.Get(63241));
                DeleteFile(outputFile, ResourceStrings.Get(63241));
                // A null failed-file name is skipped, since File.Exists returns false for null.
                DeleteFile(failedFile, ResourceStrings.Get(63241));
                // Temporary files from an earlier run are removed here, whatever
                // DeleteInterimFiles says.
                RemoveTempFiles();
            }
            catch (Exception ex)
            {
                LogError(ResourceStrings.Get(63294), ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The destination is deleted first because File.Move fails if it exists. Failures are
        /// logged and not thrown, so the exit code is unaffected.
        /// </summary>
        private static void MoveFile(string sourceFile, string destinationFile)
        {
            // Logged before any attempt, so the log shows the move even when it then fails.
            LogInfo(ResourceStrings.Get(63203) + Path.GetFileName(sourceFile) + ResourceStrings.Get(63133) + Path.GetFileName(destinationFile));
            if (File.Exists(destinationFile))
            {
                try
                {
                    File.Delete(destinationFile);
                }
                catch (Exception ex)
                {
                    LogError(ResourceStrings.Get(63130) + destinationFile, ex);
                    return;
                }
            }
            try
            {
                // A failed move leaves the source where it was.
                File.Move(sourceFile, destinationFile);
            }
            catch (Exception ex)
            {
                LogError(ResourceStrings.Get(63130) + destinationFile, ex);
            }
        }

        /// <summary>
        /// Joins the message of each nested inner exception onto the outer one.
        /// </summary>
        private static void ReportException(Exception exception, string message)
        {
            string details = exception.Message;
            // For example, an exception with message A wrapping one with message B gives A, the
            // separator, then B.
            for (Exception inner = exception.InnerException; inner != null; inner = inner.InnerException)
            {
                details = details + ResourceStrings.Get(64143) + inner.Message;
            }
            // The caller's message comes first, then the chain. The same text goes to the audit
            // handler and to the console.
            AuditMessageReceived?.Invoke(null, new AuditMessageEventArgs(message + ResourceStrings.Get(64143) + details));
            Console.WriteLine(message + ResourceStrings.Get(64143) + details);
        }

        /// <summary>
        /// Keeps the directory and base name and appends a fixed suffix in place of the extension.
        /// </summary>
        private static string ReportFilename(string filePath)
        {
            string fileName = Path.GetFileNameWithoutExtension(filePath);
            string directory = Path.GetDirectoryName(filePath);
            if (directory == null)
            {
                // GetDirectoryName gives null for a root or null path, and then only the name and
                // suffix are returned.
                return fileName + ResourceStrings.Get(64002);
            }
            return Path.Combine(directory, fileName + ResourceStrings.Get(64002));
        }

        /// <summary>
        /// Uses the same suffix as WriteXmlStats and CreateReport, so callers can find the stats
        /// XML of a given output.
        /// </summary>
        public static string XmlStatsFilename(string baseFile)
        {
            return PathWithoutExtension(baseFile) + ResourceStrings.Get(50063);
        }

        #endregion

        #region Command Line

        public static async Task<CleanseExitCode> Run(string[] args)
        {
            // Prints where the settings are expected before loading them, so a missing file can be
            // located from the console output.
            Console.WriteLine(ResourceStrings.Get(19930) + SettingsFileName);
            Console.WriteLine(ResourceStrings.Get(19963) + IniLocation);
            if (!File.Exists(SettingsFileName))
            {
                Console.WriteLine(ResourceStrings.Get(20939) + SettingsFileName + ResourceStrings.Get(21411));
                AuditMessageReceived?.Invoke(null, new AuditMessageEventArgs(ResourceStrings.Get(20939) + SettingsFileName + ResourceStrings.Get(21411)));
                return CleanseExitCode.SystemSettingsMissing;
            }
            CleanseSystemSettings systemSettings;
            try
            {
                // Any load failure, including malformed XML, is reported with the inner messages
                // and becomes SystemSettingsFileError.
                systemSettings = CleanseSystemSettings.FromXmlFile(SettingsFileName);
            }
            catch (Exception ex)
            {
                ReportException(ex, ResourceStrings.Get(21302) + SettingsFileName);
                return CleanseExitCode.SystemSettingsFileError;
            }
            return await ParseArgs(args, systemSettings);
        }

        /// <summary>
        /// Skips the settings-file lookup for callers that already have settings.
        /// </summary>
        public static async Task<CleanseExitCode> Run(string[] args, CleanseSystemSettings systemSettings)
        {
            return await ParseArgs(args, systemSettings);
        }

        /// <summary>
        /// The first argument is the options file. A relative name not found from the current
        /// directory is looked up in OptionsDirectory.
        /// </summary>
        private static async Task<CleanseExitCode> ParseArgs(string[] args, CleanseSystemSettings systemSettings)
        {
            // args must not be null. An empty array prints a fixed message, sends it to the audit
            // handler and returns NoParametersDefined.
            if (!args.Any())
            {
                Console.WriteLine(ResourceStrings.Get(19812));
                AuditMessageReceived?.Invoke(null, new AuditMessageEventArgs(ResourceStrings.Get(19812)));
                return CleanseExitCode.NoParametersDefined;
            }
            string optionsFile = args[0];
            // For example, a relative name job.xml that is not in the current directory but is
            // found under ProjectDefinitions becomes that joined path.
            if (!Path.IsPathRooted(optionsFile) && !File.Exists(optionsFile) && File.Exists(Path.Combine(systemSettings.Directories.ProjectDefinitions, optionsFile)))
            {
                optionsFile = Path.Combine(systemSettings.Directories.ProjectDefinitions, optionsFile);
                Console.WriteLine(ResourceStrings.Get(19744) + optionsFile + ResourceStrings.Get(20868));
                AuditMessageReceived?.Invoke(null, new AuditMessageEventArgs(ResourceStrings.Get(19744) + optionsFile + ResourceStrings.Get(20868)));
            }
            if (!File.Exists(optionsFile))
            {
                AuditMessageReceived?.Invoke(null, new AuditMessageEventArgs(ResourceStrings.Get(20890) + optionsFile + ResourceStrings.Get(21202)));
                Console.WriteLine(ResourceStrings.Get(20890) + optionsFile + ResourceStrings.Get(21202));
                return CleanseExitCode.XmlParameterFileMissing;
            }
            UserOptionsCleanse userOptions;
            try
            {
                // The file is validated before loading, so schema errors are reported as
                // UserParameterFileError.
                UserOptionsCleanse.Validate(optionsFile);
                userOptions = UserOptionsCleanse.FromXmlFile(optionsFile);
            }
            catch (Exception ex)
            {
                ReportException(ex, ResourceStrings.Get(21242) + optionsFile);
                return CleanseExitCode.UserParameterFileError;
            }
            // Every argument after the options file is treated as a switch, in the order given.
            List<string> switches = args.ToList();
            switches.RemoveAt(0);
            DefaultMatchLevels matchLevels = new DefaultMatchLevels();
            if (switches.Count > 0)
            {
                // Switches can change userOptions, which is passed by reference, and record levels
                // in matchLevels.
                m_exitCode = ParseSwitches(systemSettings, ref userOptions, matchLevels, switches);
                if (m_exitCode != CleanseExitCode.Success)
                {
                    // A failing switch ends the run before any processing, and its code is already
                    // stored in m_exitCode.
                    return m_exitCode;
                }
            }
            // Match levels from switches are applied after all switches are parsed and override
            // the levels in the options file.
            if (matchLevels.ReLocation.Specified)
            {
                // The relocation level applies to every selected relocation dataset.
                SetMatchLevel(userOptions.Params.RelocationDatasets, matchLevels.ReLocation.Level);
            }
            if (matchLevels.Mover.Specified)
            {
                SetMatchLevel(userOptions.Params.MoverDatasets, matchLevels.Mover.Level);
            }
            if (matchLevels.Deceased.Specified)
            {
                SetMatchLevel(userOptions.Params.DeceasedDatasets, matchLevels.Deceased.Level);
            }
            try
            {
                // Exceptions that escape Run, such as one from the first service call, are logged
                // and become UnexpectedErrorInBatchProcessor.
                return await Run(userOptions, systemSettings);
            }
            catch (Exception ex)
            {
                NLogger.Log(NLog.LogLevel.Error, ex, ResourceStrings.Get(21164));
                return CleanseExitCode.UnexpectedErrorInBatchProcessor;
            }
        }

        /// <summary>
        /// Each line is parsed as a switch. Reading stops at the first line that fails, and that
        /// line's exit code is returned.
        /// </summary>
        private static CleanseExitCode ReadOptionsFile(CleanseSystemSettings systemSettings, UserOptionsCleanse userOptions, DefaultMatchLevels matchLevels, string optionsFile)
        {
            if (!File.Exists(optionsFile))
            {
                LogError(ResourceStrings.Get(52394) + optionsFile + ResourceStrings.Get(52294), null);
                return CleanseExitCode.UserOptionsNotFound;
            }
            Console.WriteLine(ResourceStrings.Get(52310) + optionsFile);
            // Each line is passed to ParseArgument as it is, with no trimming and no skipping of
            // blank lines.
            TextReader reader = File.OpenText(optionsFile);
            CleanseExitCode exitCode = CleanseExitCode.Success;
            string line = reader.ReadLine();
            while (line != null)
            {
                // Replacing the options object inside the call only changes this method's
                // parameter, while changes to its fields are seen by the caller.
                CleanseExitCode lineExitCode = ParseArgument(systemSettings, ref userOptions, matchLevels, line);
                if (lineExitCode != CleanseExitCode.Success)
                {
                    exitCode = lineExitCode;
                    // Setting line to null ends the loop at the first failure without reading
                    // further lines.
                    line = null;
                }
                else
                {
                    line = reader.ReadLine();
                }
            }
            reader.Close();
            return exitCode;
        }

        private static CleanseExitCode ParseArgument(CleanseSystemSettings systemSettings, ref UserOptionsCleanse userOptions, DefaultMatchLevels matchLevels, string argument)
        {
            // A null argument is reported before anything is printed.
            if (argument == null)
            {
                LogError(ResourceStrings.Get(52328), null);
                return CleanseExitCode.NullArgument;
            }
            Console.WriteLine(ResourceStrings.Get(52245) + argument);
            if (userOptions == null)
            {
                LogError(ResourceStrings.Get(52254), null);
                return CleanseExitCode.NullUserOptions;
            }

            // The argument is lowercased before comparing, so the switch prefixes must be
            // lowercase. The argument must be longer than the prefix, so a switch with an empty
            // value falls through to the invalid-switch error.
            bool IsSwitch(string prefix)
            {
                // For example, prefix ab and argument AB1 gives ab1 when lowercased, which starts
                // with ab and is longer than it, so it matches.
                return argument.Length > prefix.Length && argument.ToLower().Substring(0, prefix.Length) == prefix;
            }

            // Switches are tested in this order and the first prefix that matches wins. A prefix
            // that begins another must come after it.
            if (IsSwitch(m_switchFileRoot) || IsSwitch(m_switchFileRootAlt))
            {
                // Picks the prefix that matched, preferring the main one. For example, a
                // 3-character prefix on a 10-character argument leaves a 7-character value.
                string fileRootSwitch = IsSwitch(m_switchFileRoot) ? m_switchFileRoot : m_switchFileRootAlt;
                // The value keeps its original case, because only the comparison used the
                // lowercased copy.
                if (HasInvalidFileNameChars(argument.Substring(fileRootSwitch.Length)))
                {
                    LogError(ResourceStrings.Get(53190) + fileRootSwitch + ResourceStrings.Get(53212) + argument, null);
                    return CleanseExitCode.InvalidCharacterInFileRoot;
                }
                userOptions.Output.OutputOptions.FileRoot = argument.Substring(fileRootSwitch.Length);
                LogOptionParsed(ResourceStrings.Get(53214), userOptions.Output.OutputOptions.FileRoot, argument);
            }
            else if (IsSwitch(m_switchOutputDirectory))
            {
                // SetOutputDirectory checks, creates the folder if needed and stores it. Its
                // failure code is returned at once.
                CleanseExitCode exitCode = SetOutputDirectory(argument, ref userOptions);
                if (exitCode != CleanseExitCode.Success)
                {
                    return exitCode;
                }
            }
            else if (IsSwitch(m_switchOptions))
            {
                // The result of the options switch is returned directly, skipping the final
                // Success.
                return ParseOptionsSwitch(systemSettings, argument, ref userOptions, matchLevels);
            }
            else if (IsSwitch(m_switchClient))
            {
                // Client and job reference values are stored as given and are only checked against
                // the whitelist later in Run.
                userOptions.Output.Project.Client = argument.Substring(m_switchClient.Length);
                LogOptionParsed(ResourceStrings.Get(53214), userOptions.Output.Project.Client, argument);
            }
            else if (IsSwitch(m_switchJobRef))
            {
                userOptions.Output.Project.Id = argument.Substring(m_switchJobRef.Length);
                LogOptionParsed(ResourceStrings.Get(53214), userOptions.Output.Project.Id, argument);
            }
            else if (IsSwitch(m_switchJobRefAlt))
            {
                userOptions.Output.Project.Id = argument.Substring(m_switchJobRefAlt.Length);
                LogOptionParsed(ResourceStrings.Get(53214), userOptions.Output.Project.Id, argument);
            }
            else if (IsSwitch(m_switchTitle))
            {
                userOptions.Output.Project.Description = argument.Substring(m_switchTitle.Length);
                LogOptionParsed(ResourceStrings.Get(53214), userOptions.Output.Project.Description, argument);
            }
            else if (IsSwitch(m_switchSqlServer))
            {
                userOptions.Output.OutputOptions.SqlServerOptions.Server = argument.Substring(m_switchSqlServer.Length);
                LogOptionParsed(ResourceStrings.Get(53214), userOptions.Output.OutputOptions.SqlServerOptions.Server, argument);
            }
            else if (IsSwitch(m_switchSqlDatabase))
            {
                userOptions.Output.OutputOptions.SqlServerOptions.Database = argument.Substring(m_switchSqlDatabase.Length);
                LogOptionParsed(ResourceStrings.Get(53214), userOptions.Output.OutputOptions.SqlServerOptions.Database, argument);
            }
            else if (IsSwitch(m_switchSqlTable))
            {
                userOptions.Output.OutputOptions.SqlServerOptions.Table = argument.Substring(m_switchSqlTable.Length);
                LogOptionParsed(ResourceStrings.Get(53214), userOptions.Output.OutputOptions.SqlServerOptions.Table, argument);
            }
            else if (IsSwitch(m_switchSqlUser))
            {
                userOptions.Output.OutputOptions.SqlServerOptions.UserId = argument.Substring(m_switchSqlUser.Length);
                LogOptionParsed(ResourceStrings.Get(53214), userOptions.Output.OutputOptions.SqlServerOptions.UserId, argument);
            }
            else if (IsSwitch(m_switchSqlPassword))
            {
                userOptions.Output.OutputOptions.SqlServerOptions.Password = argument.Substring(m_switchSqlPassword.Length);
                LogOptionParsed(ResourceStrings.Get(53214), userOptions.Output.OutputOptions.SqlServerOptions.Password, argument);
            }
            else if (IsSwitch(m_switchOutputFormat))
            {
                OutputFileFormat format;
                // Enum names are matched ignoring case. A numeric string also parses, because
                // Enum.TryParse accepts numbers.
                if (Enum.TryParse(argument.Substring(m_switchOutputFormat.Length), true, out format))
                {
                    userOptions.Output.OutputOptions.Format = format;
                    LogOptionParsed(ResourceStrings.Get(53214), userOptions.Output.OutputOptions.Format, argument);
                }
                else
                {
                    LogError(ResourceStrings.Get(53212) + argument + ResourceStrings.Get(53226), null);
                    return CleanseExitCode.InvalidCmdSwitch;
                }
            }
            else if (IsSwitch(m_switchRelocationLevel))
            {
                MatchLevel level;
                if (Enum.TryParse(argument.Substring(m_switchRelocationLevel.Length), true, out level))
                {
                    // A later switch of the same kind overwrites this level, so the last one given
                    // wins.
                    matchLevels.ReLocation.Specified = true;
                    matchLevels.ReLocation.Level = level;
                    LogOptionParsed(ResourceStrings.Get(53214), level, argument);
                }
                else
                {
                    LogError(ResourceStrings.Get(53212) + argument + ResourceStrings.Get(53131), null);
                    return CleanseExitCode.InvalidCmdSwitch;
                }
            }
            else if (IsSwitch(m_switchAttributeLevel))
            {
                MatchLevel level;
                if (Enum.TryParse(argument.Substring(m_switchAttributeLevel.Length), true, out level))
                {
                    // The attribute-level switch fills the Mover entry, which ParseArgs applies to
                    // MoverDatasets.
                    matchLevels.Mover.Specified = true;
                    matchLevels.Mover.Level = level;
                    LogOptionParsed(ResourceStrings.Get(53214), level, argument);
                }
                else
                {
                    LogError(ResourceStrings.Get(53212) + argument + ResourceStrings.Get(53131), null);
                    return CleanseExitCode.InvalidCmdSwitch;
                }
            }
            else if (IsSwitch(m_switchSuppressionLevel))
            {
                MatchLevel level;
                if (Enum.TryParse(argument.Substring(m_switchSuppressionLevel.Length), true, out level))
                {
                    // The suppression-level switch fills the Deceased entry, which ParseArgs
                    // applies to DeceasedDatasets.
                    matchLevels.Deceased.Specified = true;
                    matchLevels.Deceased.Level = level;
                    LogOptionParsed(ResourceStrings.Get(53214), level, argument);
                }
                else
                {
                    LogError(ResourceStrings.Get(53212) + argument + ResourceStrings.Get(53131), null);
                    return CleanseExitCode.InvalidCmdSwitch;
                }
            }
            else
            {
                LogError(ResourceStrings.Get(53212) + argument + ResourceStrings.Get(53059), null);
                return CleanseExitCode.InvalidCmdSwitch;
            }
            return CleanseExitCode.Success;
        }

        /// <summary>
        /// A missing directory is created. Failure to create it maps to DirectoryNotFound.
        /// </summary>
        private static CleanseExitCode SetOutputDirectory(string argument, ref UserOptionsCleanse userOptions)
        {
            // The value after the prefix is used as given, so a relative directory resolves
            // against the current directory.
            string directory = argument.Substring(m_switchOutputDirectory.Length);
            LogOptionParsed(ResourceStrings.Get(52936), directory, argument);
            if (HasInvalidPathChars(directory))
            {
                LogError(ResourceStrings.Get(52978) + argument, null);
                return CleanseExitCode.InvalidDirectoryCharacterPresent;
            }
            if (!Directory.Exists(directory))
            {
                try
                {
                    // CreateDirectory also creates any missing parent folders.
                    Directory.CreateDirectory(directory);
                }
                catch
                {
                    LogError(ResourceStrings.Get(52889) + directory + ResourceStrings.Get(52907), null);
                    return CleanseExitCode.DirectoryNotFound;
                }
            }
            // The folder is stored only after it exists or has been created.
            userOptions.Output.OutputOptions.Folder = directory;
            return CleanseExitCode.Success;
        }

        /// <summary>
        /// value must not be null.
        /// </summary>
        private static bool HasInvalidFileNameChars(string value)
        {
            // A directory separator is among the invalid file name characters, so a FileRoot that
            // contains a folder is rejected.
            foreach (char invalidChar in Path.GetInvalidFileNameChars())
            {
                if (value.IndexOf(invalidChar) != -1)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region Statistics and Reports

        private static void WriteProjectXml(XmlWriter writer)
        {
            // Writes one project element holding fixed text and the client, description, id,
            // health-check flag and job type from m_userOptions.
            writer.WriteStartElement(ResourceStrings.Get(49452));
            writer.WriteElementString(ResourceStrings.Get(49467), ResourceStrings.Get(49357));
            writer.WriteElementString(ResourceStrings.Get(49354), m_userOptions.Output.Project.Client);
            writer.WriteElementString(ResourceStrings.Get(49361), m_userOptions.Output.Project.Description);
            writer.WriteElementString(ResourceStrings.Get(49374), m_userOptions.Output.Project.Id);
            bool healthCheck = m_userOptions.Params.Healthcheck;
            writer.WriteElementString(ResourceStrings.Get(49369), healthCheck.ToString());
            writer.WriteElementString(ResourceStrings.Get(49389), m_userOptions.Params.JobType.ToString());
            // The last element gets fixed text for health checks and the job type otherwise, so it
            // can differ from the job type element above.
            if (m_userOptions.Params.Healthcheck)
            {
                writer.WriteElementString(ResourceStrings.Get(49397), ResourceStrings.Get(49395));
            }
            else
            {
                writer.WriteElementString(ResourceStrings.Get(49397), m_userOptions.Params.JobType.ToString());
            }
            writer.WriteEndElement();
        }

        private static void WriteSummaryXml(XmlWriter writer, string partner)
        {
            writer.WriteStartElement(ResourceStrings.Get(49287));
            // The timestamp is when the stats are written, not when processing ended.
            writer.WriteElementString(ResourceStrings.Get(49295), DateTime.Now.ToString(ResourceStrings.Get(49300)));
            if (m_processDuration != null)
            {
                writer.WriteStartElement(ResourceStrings.Get(49311));
                writer.WriteElementString(ResourceStrings.Get(49313), m_processDuration.Start);
                writer.WriteElementString(ResourceStrings.Get(49323), m_processDuration.End);
                writer.WriteElementString(ResourceStrings.Get(49331), m_processDuration.HoursMinutesSecondsString());
                // The end time is written a second time within the duration element, under another
                // name.
                writer.WriteElementString(ResourceStrings.Get(49220), m_processDuration.End);
                writer.WriteEndElement();
            }
            writer.WriteElementString(ResourceStrings.Get(49217), m_parallel.ToString());
            writer.WriteElementString(ResourceStrings.Get(49236), m_outputRecords.ToString());
            writer.WriteElementString(ResourceStrings.Get(49240), ProcessingStatus.Status.ToString());
            writer.WriteElementString(ResourceStrings.Get(49255), ProcessingStatus.ErrorMessage);
            if (ProcessingStatus.ExceptionClass != null)
            {
                writer.WriteElementString(ResourceStrings.Get(49268), ProcessingStatus.ExceptionClass.Message);
            }
            // One element per pass in SwiftCorePasses, in the order the passes ran.
            writer.WriteStartElement(ResourceStrings.Get(49156));
            foreach (SwiftCorePass pass in SwiftCorePasses)
            {
                writer.WriteStartElement(ResourceStrings.Get(49155));
                writer.WriteElementString(ResourceStrings.Get(49160), pass.Id.ToString());
                writer.WriteElementString(ResourceStrings.Get(49170), pass.Description);
                // Each id is preceded by a fixed separator, so the text starts with the separator.
                // For example, ids A and B give separator, A, separator, B, and no datasets give
                // an empty string.
                string datasetNames = pass.Datasets.Aggregate("", (current, dataset) => current + ResourceStrings.Get(22352) + dataset.DataSetId);
                writer.WriteElementString(ResourceStrings.Get(49190), datasetNames);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteStartElement(ResourceStrings.Get(49199));
            // The assembly version is written as its four parts, followed by the endpoint in use
            // and the partner name.
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            writer.WriteStartElement(ResourceStrings.Get(49195));
            writer.WriteElementString(ResourceStrings.Get(49203), version.Major.ToString());
            writer.WriteElementString(ResourceStrings.Get(49209), version.Minor.ToString());
            writer.WriteElementString(ResourceStrings.Get(50119), version.Build.ToString());
            writer.WriteElementString(ResourceStrings.Get(50120), version.Revision.ToString());
            writer.WriteElementString(ResourceStrings.Get(50134), m_serviceEnd.ToString());
            writer.WriteElementString(ResourceStrings.Get(50142), partner);
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Writes the XML statistics and a plain-text copy side by side. Dataset counts are in
        /// ascending order of count. A counted name that is not a selected dataset is logged but
        /// still written, with empty level and order.
        /// </summary>
        private static void WriteXmlStats(string description, string baseFile, StringCounter counters, string partner, List<FileCount> fileCounts)
        {
            LogInfo(ResourceStrings.Get(50150) + description + ResourceStrings.Get(50166) + baseFile);
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            // Both files are created next to baseFile and replace earlier ones. The using blocks
            // close them even if writing throws.
            using (XmlWriter writer = XmlWriter.Create(baseFile + ResourceStrings.Get(50063), settings))
            using (StreamWriter textWriter = new StreamWriter(baseFile + ResourceStrings.Get(50068)))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement(ResourceStrings.Get(50065));
                WriteProjectXml(writer);
                WriteSettingsXml(writer);
                WriteSummaryXml(writer, partner);
                WriteFileCountsXml(writer, fileCounts);
                writer.WriteStartElement(ResourceStrings.Get(50073));
                LogInfo(ResourceStrings.Get(50081));
                // counters must not be null. OrderBy is stable, so datasets with equal counts keep
                // the dictionary's own order.
                foreach (KeyValuePair<string, int> datasetEntry in counters.Counts.OrderBy(entry => entry.Value))
                {
                    LogInfo(string.Format(ResourceStrings.Get(50109), datasetEntry.Key, datasetEntry.Value));
                    CleanseDataset dataset = m_userOptions.Params.GetDatasetByCode(datasetEntry.Key);
                    if (dataset == null)
                    {
                        LogError(ResourceStrings.Get(49989) + datasetEntry.Key + ResourceStrings.Get(50022), null);
                    }
                    // The text copy gets one line per dataset in the same order as the XML.
                    textWriter.WriteLine(string.Format(ResourceStrings.Get(50368), datasetEntry.Key, datasetEntry.Value));
                    writer.WriteStartElement(ResourceStrings.Get(50376));
                    writer.WriteElementString(ResourceStrings.Get(50384), datasetEntry.Key);
                    writer.WriteElementString(ResourceStrings.Get(50404), dataset == null ? null : dataset.Level.ToString());
                    // The display name falls back to the dataset code when the service list lacks
                    // it.
                    DatasetResponse response = m_cloudDatasets.FirstOrDefault(item => item.DataSetId == datasetEntry.Key);
                    writer.WriteElementString(ResourceStrings.Get(50415), response == null ? datasetEntry.Key : response.DataSetDisplayName);
                    writer.WriteElementString(ResourceStrings.Get(50410), dataset == null ? null : dataset.Priority.ToString());
                    writer.WriteElementString(ResourceStrings.Get(50419), datasetEntry.Value.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                // The report section appears only when at least one combined key was counted. It
                // reuses the same child element name, with different field names.
                if (m_swiftReportCounters.Counts.Keys.Count > 0)
                {
                    writer.WriteStartElement(ResourceStrings.Get(50319));
                    LogInfo(ResourceStrings.Get(50327));
                    foreach (KeyValuePair<string, int> reportEntry in m_swiftReportCounters.Counts.OrderBy(entry => entry.Value))
                    {
                        LogInfo(string.Format(ResourceStrings.Get(50109), reportEntry.Key, reportEntry.Value));
                        textWriter.WriteLine(string.Format(ResourceStrings.Get(50368), reportEntry.Key, reportEntry.Value));
                        writer.WriteStartElement(ResourceStrings.Get(50376));
                        writer.WriteElementString(ResourceStrings.Get(50337), reportEntry.Key);
                        writer.WriteElementString(ResourceStrings.Get(50359), reportEntry.Value.ToString());
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndDocument();
            }
        }

        private static void WriteFileCountsXml(XmlWriter writer, List<FileCount> fileCounts)
        {
            writer.WriteStartElement(ResourceStrings.Get(51147));
            for (int index = 0; index < fileCounts.Count; index++)
            {
                FileCount fileCount = fileCounts[index];
                // A null path is written as empty text and gives length 0 for the length test
                // below.
                string filePath = fileCount.FilePath ?? "";
                writer.WriteStartElement(ResourceStrings.Get(51180));
                // Each entry carries its zero-based position in the list as an attribute.
                writer.WriteAttributeString(ResourceStrings.Get(51178), index.ToString());
                writer.WriteElementString(ResourceStrings.Get(51184), filePath);
                string shortPath;
                // Paths over 50 characters keep only their last 47, after a prefix. For example, a
                // 60-character path loses its first 13 characters.
                if (filePath.Length <= 50)
                {
                    shortPath = filePath;
                }
                else
                {
                    shortPath = ResourceStrings.Get(51087) + filePath.Substring(filePath.Length - 47, 47);
                }
                writer.WriteElementString(ResourceStrings.Get(51193), shortPath);
                // A null description is written as empty text.
                writer.WriteElementString(ResourceStrings.Get(51083), fileCount.Description ?? "");
                writer.WriteElementString(ResourceStrings.Get(51100), string.Format(ResourceStrings.Get(51098), fileCount.Records));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Fixed-width, SQLite, SQL Server and unknown formats make an over-long value an error.
        /// Delimited and XML only warn.
        /// </summary>
        private static bool EnforcesFieldLength(OutputFileFormat format)
        {
            // Used by WriteOutput to choose between warning and throwing in CheckFieldLength.
            switch (format)
            {
                case OutputFileFormat.Delimited:
                    return false;
                case OutputFileFormat.FixedWidth:
                    return true;
                case OutputFileFormat.Sqlite:
                    return true;
                case OutputFileFormat.Xml:
                    return false;
                case OutputFileFormat.SqlServer:
                    return true;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Streams the protobuf files in inputFiles, in order, into one output file. Each output
        /// column takes either an input column from projectIndexes or, for index -1, a value built
        /// from the record's matches.
        /// </summary>
        private static void WriteOutput(OutputProgressEventArgs progress, List<FileAlias> inputFiles, string outputFile, bool hitsOnly, JobType jobType, IReadOnlyList<List<int>> projectIndexes, DataFileOptions outputOptions, bool countDatasets, int project)
        {
            try
            {
                // The same progress object collects per-file counts for the whole call, and
                // handlers get copies of it.
                progress.Message = ResourceStrings.Get(51110);
                CysalinOutputWriter writer = new CysalinOutputWriter(outputOptions);
                // Positions of the generated system fields are looked up once. Each column is
                // recognised later by comparing its position with these values.
                int suppressIdIndex = outputOptions.GetFieldIndex(SystemFields.SuppressId);
                int relocateIdIndex = outputOptions.GetFieldIndex(SystemFields.RelocateId);
                int dupeFlagIndex = outputOptions.GetFieldIndex(SystemFields.AOFlag);
                int sequenceIndex = outputOptions.GetFieldIndex(SystemFields.Sequence);
                int address1Index = outputOptions.GetFieldIndex(SystemFields.SwiftA1);
                int address2Index = outputOptions.GetFieldIndex(SystemFields.SwiftA2);
                int address3Index = outputOptions.GetFieldIndex(SystemFields.SwiftA3);
                int address4Index = outputOptions.GetFieldIndex(SystemFields.SwiftA4);
                int address5Index = outputOptions.GetFieldIndex(SystemFields.SwiftA5);
                int address6Index = outputOptions.GetFieldIndex(SystemFields.SwiftA6);
                int address7Index = outputOptions.GetFieldIndex(SystemFields.SwiftA7);
                int address8Index = outputOptions.GetFieldIndex(SystemFields.SwiftA8);
                int address9Index = outputOptions.GetFieldIndex(SystemFields.SwiftA9);
                int swiftNameIndex = outputOptions.GetFieldIndex(SystemFields.SwiftName);
                // attributeIndexes lines up with SystemFields.AttributeFields, so Array.IndexOf on
                // a column position gives the attribute field for that column.
                int[] attributeIndexes = new int[SystemFields.AttributeFields.Count];
                for (int index = 0; index < SystemFields.AttributeFields.Count; index++)
                {
                    attributeIndexes[index] = outputOptions.GetFieldIndex(SystemFields.AttributeFields[index].FieldName);
                }
                // Starting counts at zero here replaces any counts from earlier passes for the
                // selected datasets.
                if (countDatasets)
                {
                    // Counting resets only the selected datasets, so counts for other keys already
                    // in the counter stay as they are.
                    foreach (CleanseDataset dataset in m_userOptions.Params.DeceasedDatasets.Datasets)
                    {
                        m_swiftSuppressedCounters.Counts[dataset.Code] = 0;
                    }
                    foreach (CleanseDataset dataset in m_userOptions.Params.MoverDatasets.Datasets)
                    {
                        m_swiftSuppressedCounters.Counts[dataset.Code] = 0;
                    }
                    foreach (CleanseDataset dataset in m_userOptions.Params.RelocationDatasets.Datasets)
                    {
                        m_swiftSuppressedCounters.Counts[dataset.Code] = 0;
                    }
                }
                writer.Open(outputFile);
                // The output count starts at 0 and is updated every 1024 records and after each
                // input file.
                FileCount outputCount = new FileCount(Path.GetFileName(outputFile), 0, null);
                progress.OutputFiles.Add(outputCount);
                // The length rule comes from m_userOptions' format, not from the outputOptions
                // parameter.
                bool enforceLengths = EnforcesFieldLength(m_userOptions.Output.OutputOptions.Format);
                // Progress gets one zero count per input alias up front, so fileIndex can address
                // the entry for the file being read.
                foreach (FileAlias alias in inputFiles)
                {
                    progress.InputFiles.Add(new FileCount(alias.Alias, 0, null));
                }
                try
                {
                    int fileIndex = 0;
                    foreach (FileAlias alias in inputFiles)
                    {
                        // Inputs are read in list order, so their records appear in the output in
                        // that order.
                        FileStream input = File.OpenRead(alias.Filename);
                        FileCount inputCount = progress.InputFiles[fileIndex];
                        int records = 0;
                        while (input.Position < input.Length)
                        {
                            OutputRecord record = Serializer.DeserializeWithLengthPrefix<OutputRecord>(input, PrefixStyle.Base128, 1);
                            records++;
                            // A record may carry at most one suppression, new-address or
                            // new-occupier match. More than one throws and fails the whole output.
                            if (record.SuppressMatches.Count > 1)
                            {
                                throw new Exception(ResourceStrings.Get(51126));
                            }
                            if (record.SuppressMatches.Count > 1 && record.AttributeMatches.Any())
                            {
                                throw new Exception(ResourceStrings.Get(51030));
                            }
                            if (record.NewAddressMatches.Count > 1)
                            {
                                throw new Exception(ResourceStrings.Get(51064));
                            }
                            if (record.NewOccupierMatches.Count > 1)
                            {
                                throw new Exception(ResourceStrings.Get(50968));
                            }
                            // DupeFlag 'O' skips counting the new address and 'A' skips counting
                            // the new occupier, so each relocation in a duplicated pair counts
                            // once. A new-address id equal to the attribute value is not counted
                            // twice.
                            if (countDatasets)
                            {
                                // For example, a record with suppression match S and new-occupier
                                // match N adds one to S, one to N, and one to the report key S,
                                // separator, N.
                                string reportKey = "";
                                if (record.SuppressMatches.Any())
                                {
                                    m_swiftSuppressedCounters.Add(record.SuppressMatches[0].DatasetId);
                                    reportKey = record.SuppressMatches[0].DatasetId;
                                }
                                string attributeValue = "";
                                if (record.AttributeMatches.Any())
                                {
                                    // An attribute id replaces a suppression id as the report key,
                                    // because reportKey is assigned here rather than appended to.
                                    m_swiftSuppressedCounters.Add(record.AttributeMatches[0].DatasetId);
                                    reportKey = record.AttributeMatches[0].DatasetId;
                                    attributeValue = record.AttributeMatches[0].DatasetId;
                                }
                                if (record.NewAddressMatches.Any() && record.DupeFlag != 'O' && record.NewAddressMatches[0].DatasetId != attributeValue)
                                {
                                    m_swiftSuppressedCounters.Add(record.NewAddressMatches[0].DatasetId);
                                    reportKey = AppendValue(reportKey, record.NewAddressMatches[0].DatasetId);
                                }
                                if (record.NewOccupierMatches.Any() && record.DupeFlag != 'A')
                                {
                                    m_swiftSuppressedCounters.Add(record.NewOccupierMatches[0].DatasetId);
                                    reportKey = AppendValue(reportKey, record.NewOccupierMatches[0].DatasetId);
                                }
                                // Report keys join the hit ids, so a record with a suppression and
                                // a new occupier counts under a combined key; a record with no
                                // hits counts under an empty key.
                                m_swiftReportCounters.Add(reportKey);
                            }
                            // One entry per output field, holding the input column or -1 for a
                            // generated field. It is indexed by the record's source file.
                            List<int> columns = projectIndexes[record.InputFileIndex];
                            int column = 0;
                            // The address length test runs before the HitsOnly filter, so records
                            // that would not be written can still fail the output.
                            if (record.OutputAddress != null && record.OutputAddress.Length > SystemFields.SwiftAddressFields)
                            {
                                throw new Exception(string.Format(ResourceStrings.Get(51001), SystemFields.SwiftAddressFields));
                            }
                            // With HitsOnly, records without any match are read and counted but
                            // not written.
                            if (!hitsOnly || record.SuppressMatches.Any() || record.AttributeMatches.Any() || record.NewAddressMatches.Any() || record.NewOccupierMatches.Any())
                            {
                                foreach (int inputIndex in columns)
                                {
                                    // column counts output fields, so the limit is the length
                                    // configured for the field being written.
                                    int maxLength = m_userOptions.Output.OutputOptions.OutputFields[column].Len;
                                    if (inputIndex == -1)
                                    {
                                        if (column == suppressIdIndex)
                                        {
                                            // For non-Flag jobs SuppressId is always empty. For
                                            // Flag jobs it shows the suppression id, or else the
                                            // attribute id.
                                            if (jobType != JobType.Flag || (!record.SuppressMatches.Any() && !record.AttributeMatches.Any()))
                                            {
                                                writer.AppendFieldValue("");
                                            }
                                            else if (record.SuppressMatches.Count > 0)
                                            {
                                                writer.AppendFieldValue(record.SuppressMatches[0].DatasetId);
                                                // Record numbers are 1-based because m_outputRecords
                                                // is only incremented after EndRecord.
                                                CheckFieldLength(enforceLengths, record.SuppressMatches[0].DatasetId, maxLength, m_outputRecords + 1);
                                            }
                                            else if (record.AttributeMatches.Count > 0)
                                            {
                                                // An attribute value that is also the new-address id
                                                // is left to the RelocateId column and not repeated
                                                // here.
                                                if (record.NewAddressMatches.Any() && record.NewAddressMatches[0].DatasetId == record.AttributeMatches[0].DatasetId)
                                                {
                                                    writer.AppendFieldValue("");
                                                }
                                                else
                                                {
                                                    writer.AppendFieldValue(record.AttributeMatches[0].DatasetId);
                                                    CheckFieldLength(enforceLengths, record.AttributeMatches[0].DatasetId, maxLength, m_outputRecords + 1);
                                                }
                                            }
                                            else
                                            {
                                                writer.AppendFieldValue("");
                                            }
                                        }
                                        else if (column == relocateIdIndex)
                                        {
                                            // Empty when the record has no relocation match at
                                            // all.
                                            string relocateId = "";
                                            if (record.NewAddressMatches.Any())
                                            {
                                                relocateId = record.NewAddressMatches[0].DatasetId;
                                            }
                                            if (record.NewOccupierMatches.Any())
                                            {
                                                // With both matches, the ids are joined by a
                                                // separator that is trimmed when there is no
                                                // new-address id. For example, only an occupier id X
                                                // gives X.
                                                relocateId = (relocateId + ResourceStrings.Get(50929)).Trim() + record.NewOccupierMatches[0].DatasetId;
                                            }
                                            writer.AppendFieldValue(relocateId);
                                            CheckFieldLength(enforceLengths, relocateId, maxLength, m_outputRecords + 1);
                                        }
                                        else if (column == dupeFlagIndex)
                                        {
                                            // DupeFlag is written as a trimmed string, so a space
                                            // flag gives empty text.
                                            writer.AppendFieldValue(record.DupeFlag.ToString().Trim());
                                        }
                                        else if (column == sequenceIndex)
                                        {
                                            // The sequence number is written as text and
                                            // length-checked like any other value.
                                            writer.AppendFieldValue(record.Sequence.ToString());
                                            CheckFieldLength(enforceLengths, record.Sequence.ToString(), maxLength, m_outputRecords + 1);
                                        }
                                        else if (column == address1Index)
                                        {
                                            WriteAddressField(writer, enforceLengths, 0, record.OutputAddress, maxLength, m_outputRecords + 1);
                                        }
                                        else if (column == address2Index)
                                        {
                                            WriteAddressField(writer, enforceLengths, 1, record.OutputAddress, maxLength, m_outputRecords + 1);
                                        }
                                        else if (column == address3Index)
                                        {
                                            WriteAddressField(writer, enforceLengths, 2, record.OutputAddress, maxLength, m_outputRecords + 1);
                                        }
                                        else if (column == address4Index)
                                        {
                                            WriteAddressField(writer, enforceLengths, 3, record.OutputAddress, maxLength, m_outputRecords + 1);
                                        }
                                        else if (column == address5Index)
                                        {
                                            WriteAddressField(writer, enforceLengths, 4, record.OutputAddress, maxLength, m_outputRecords + 1);
                                        }
                                        else if (column == address6Index)
                                        {
                                            WriteAddressField(writer, enforceLengths, 5, record.OutputAddress, maxLength, m_outputRecords + 1);
                                        }
                                        else if (column == address7Index)
                                        {
                                            WriteAddressField(writer, enforceLengths, 6, record.OutputAddress, maxLength, m_outputRecords + 1);
                                        }
                                        else if (column == address8Index)
                                        {
                                            WriteAddressField(writer, enforceLengths, 7, record.OutputAddress, maxLength, m_outputRecords + 1);
                                        }
                                        else if (column == address9Index)
                                        {
                                            WriteAddressField(writer, enforceLengths, 8, record.OutputAddress, maxLength, m_outputRecords + 1);
                                        }
                                        else if (column == swiftNameIndex)
                                        {
                                            // FullOutputName builds the name from the record,
                                            // which SetNewOccupier may have replaced in an earlier
                                            // step.
                                            string swiftName = record.FullOutputName();
                                            writer.AppendFieldValue(swiftName);
                                            CheckFieldLength(enforceLengths, swiftName, maxLength, m_outputRecords + 1);
                                        }
                                        else
                                        {
                                            // A generated column that is neither a known system
                                            // field nor an attribute field is written empty.
                                            int attributeIndex = Array.IndexOf(attributeIndexes, column);
                                            if (attributeIndex == -1)
                                            {
                                                writer.AppendFieldValue("");
                                            }
                                            else
                                            {
                                                // The field's AttributeSource names the attribute
                                                // match whose value this column takes.
                                                string attributeName = SystemFields.AttributeFields[attributeIndex].AttributeSource;
                                                string attributeValue = "";
                                                foreach (AttributeMatch match in record.AttributeMatches)
                                                {
                                                    if (match.Key.ToLower() == attributeName.ToLower())
                                                    {
                                                        // Uses the first value of the first attribute match
                                                        // whose name equals the field's attribute name,
                                                        // ignoring case.
                                                        attributeValue = match.Value[0];
                                                        break;
                                                    }
                                                }
                                                writer.AppendFieldValue(attributeValue);
                                                CheckFieldLength(enforceLengths, attributeValue, maxLength, m_outputRecords + 1);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Input columns are copied by index from the record's own
                                        // input data.
                                        string value = record.InputData[inputIndex];
                                        writer.AppendFieldValue(value);
                                        CheckFieldLength(enforceLengths, value, maxLength, m_outputRecords + 1);
                                    }
                                    column++;
                                }
                                // Write ends the record. m_outputRecords then counts it across
                                // every WriteOutput call in the run.
                                writer.Write();
                                m_outputRecords++;
                                // Progress is raised every 1024 written records, for example at
                                // 1024, 2048 and so on, and again after each file.
                                if (m_outputRecords % 1024 == 0)
                                {
                                    ApiMessages.OutputProgressHandler handler = OutputProgress;
                                    if (handler != null)
                                    {
                                        // The handler gets a fresh copy from CreateProgress, with
                                        // the running totals at this point.
                                        handler(CreateProgress(progress, outputFile, project, fileIndex, records, m_outputRecords));
                                    }
                                    outputCount.Records = m_outputRecords;
                                    NLogger.Info(progress.ToString());
                                }
                            }
                            // The debug lines below are written for every record read, whether or
                            // not it was written.
                            NLogger.Debug("");
                            NLogger.Debug(ResourceStrings.Get(50931), record.URNString, record.FullOutputName(), record.OutputAddress);
                            if (record.SuppressMatches.Count == 0 && record.AttributeMatches.Count == 0)
                            {
                                NLogger.Debug(ResourceStrings.Get(50823));
                            }
                            else
                            {
                                NLogger.Debug(ResourceStrings.Get(50835), 1);
                                foreach (SuppressMatch match in record.SuppressMatches)
                                {
                                    NLogger.Debug(ResourceStrings.Get(50856), match.DatasetId);
                                }
                                if (record.AttributeMatches.Any())
                                {
                                    NLogger.Debug(ResourceStrings.Get(50856), record.AttributeMatches[0].DatasetId);
                                }
                            }
                            if (record.NewAddressMatches.Count == 0)
                            {
                                NLogger.Debug(ResourceStrings.Get(50764));
                            }
                            else
                            {
                                NLogger.Debug(ResourceStrings.Get(50796), record.NewAddressMatches.Count);
                                foreach (NewAddressMatch match in record.NewAddressMatches)
                                {
                                    NLogger.Debug(ResourceStrings.Get(50701), match.DatasetId);
                                }
                            }
                            if (record.NewOccupierMatches.Count == 0)
                            {
                                NLogger.Debug(ResourceStrings.Get(50741));
                            }
                            else
                            {
                                NLogger.Debug(ResourceStrings.Get(51670), record.NewOccupierMatches.Count);
                                foreach (NewOccupierMatch match in record.NewOccupierMatches)
                                {
                                    NLogger.Debug(ResourceStrings.Get(51696), match.DatasetId);
                                }
                            }
                        }
                        // Each input's count is the number of records read, including records that
                        // HitsOnly left out.
                        inputCount.Records = records;
                        input.Close();
                        ApiMessages.OutputProgressHandler fileHandler = OutputProgress;
                        if (fileHandler != null)
                        {
                            fileHandler(CreateProgress(progress, outputFile, project, fileIndex, records, m_outputRecords));
                        }
                        outputCount.Records = m_outputRecords;
                        NLogger.Info(progress.ToString());
                        fileIndex++;
                    }
                    outputCount.Records = m_outputRecords;
                }
                finally
                {
                    // The writer is closed even when a record throws.
                    writer.Close();
                    LogInfo(ResourceStrings.Get(51609));
                }
            }
            catch (Exception ex)
            {
                // Failures are logged with their message and rethrown, so Run's catch sets the
                // Exception status.
                LogError(ResourceStrings.Get(51524) + ex.Message, ex);
                throw;
            }
        }

        /// <summary>
        /// Writes an empty value when the address is null or too short.
        /// </summary>
        private static void WriteAddressField(CysalinOutputWriter writer, bool enforceLengths, int index, string[] address, int maxLength, int recordNumber)
        {
            // For example, index 2 with a two-line address writes empty text, while index 1 writes
            // the second line.
            if (address != null && address.Length > index)
            {
                writer.AppendFieldValue(address[index]);
                CheckFieldLength(enforceLengths, address[index], maxLength, recordNumber);
                return;
            }
            writer.AppendFieldValue("");
        }

        /// <summary>
        /// The check is against the field's configured length; it warns or throws per
        /// EnforcesFieldLength.
        /// </summary>
        private static void CheckFieldLength(bool enforceLengths, string value, int maxLength, int recordNumber)
        {
            // value must not be null. For example, a 12-character value in a 10-character field
            // warns for Delimited output and throws for FixedWidth.
            if (value.Length > maxLength)
            {
                if (!enforceLengths)
                {
                    LogWarning(string.Format(ResourceStrings.Get(51795), value, recordNumber, maxLength));
                    return;
                }
                throw new Exception(string.Format(ResourceStrings.Get(51759), value, recordNumber, maxLength));
            }
        }

        /// <summary>
        /// Builds a new progress object so handlers never share the one this loop keeps updating.
        /// </summary>
        private static OutputProgressEventArgs CreateProgress(OutputProgressEventArgs progress, string outputFile, int project, int fileIndex, int fileRecords, int outputRecords)
        {
            OutputProgressEventArgs newProgress = new OutputProgressEventArgs();
            newProgress.Message = ResourceStrings.Get(52707);
            newProgress.Project = project;
            // The output count in the copy is the running total passed in.
            newProgress.OutputFiles.Add(new FileCount(Path.GetFileName(outputFile), outputRecords, null));
            foreach (FileCount inputCount in progress.InputFiles)
            {
                newProgress.InputFiles.Add(new FileCount(inputCount.Description, inputCount.Records, null));
            }
            // fileIndex must be within InputFiles. The current file's entry gets the live count,
            // while the others keep their stored counts.
            newProgress.InputFiles[fileIndex].Records = fileRecords;
            return newProgress;
        }

        /// <summary>
        /// Joins with a separator only when there is already a value. For example, "" plus A gives
        /// A.
        /// </summary>
        private static string AppendValue(string current, string value)
        {
            if (string.IsNullOrEmpty(current))
            {
                current = value;
            }
            else
            {
                // For example, A then B gives A, the separator, then B.
                current = current + ResourceStrings.Get(52723) + value;
            }
            return current;
        }

        /// <summary>
        /// The PDF is made from the stats XML next to the output. A missing XML or a generator
        /// error only logs and never fails the run.
        /// </summary>
        private static void CreateReport(string outputFile)
        {
            // Uses the same stats name as WriteXmlStats, so the report is built from the stats
            // just written.
            string xmlName = PathWithoutExtension(outputFile) + ResourceStrings.Get(50063);
            if (!File.Exists(xmlName))
            {
                LogInfo(ResourceStrings.Get(52730) + Path.GetFileName(xmlName) + ResourceStrings.Get(52622));
                return;
            }
            string pdfName = Path.ChangeExtension(xmlName, ResourceStrings.Get(52637));
            // The XSL folder comes from m_systemSettings and the stylesheet name is fixed.
            string error = GenerateReport(xmlName, m_systemSettings.Directories.Xsl, ResourceStrings.Get(52634), pdfName);
            if (error == null)
            {
                LogInfo(ResourceStrings.Get(52649) + Path.GetFileName(pdfName) + ResourceStrings.Get(52669));
                return;
            }
            LogWarning(ResourceStrings.Get(52544) + error);
        }

        /// <summary>
        /// Returns null on success or the exception message on failure. It never throws from
        /// Generate.
        /// </summary>
        public static string GenerateReport(string xmlName, string xslDirectory, string xslFile, string outputFilepath)
        {
            // The generator is built outside the try, so a failure while constructing it does
            // reach the caller.
            PdfReportGenerator generator = new PdfReportGenerator(ExePath);
            try
            {
                NLogger.Info(ResourceStrings.Get(52576) + xmlName);
                NLogger.Info(ResourceStrings.Get(52601) + xslDirectory);
                NLogger.Info(ResourceStrings.Get(52511) + xslFile);
                NLogger.Info(ResourceStrings.Get(52528) + outputFilepath);
                generator.GenerateReport(xmlName, xslDirectory, xslFile, outputFilepath);
                return null;
            }
            catch (Exception ex)
            {
                // Only the outer message is returned, without any inner exceptions.
                return ex.Message;
            }
        }

        #endregion
    }
}
