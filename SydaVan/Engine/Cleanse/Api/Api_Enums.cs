namespace SydaVan.Engine.Cleanse.Api
{
    /// <summary>
    /// Values are process exit codes read by batch scripts, so a member's number must never change.
    /// Members 1 to 37 take their numbers from their position, so inserting or reordering one
    /// shifts every later code. Add new codes only at the end of a block, and keep each remarks
    /// number equal to the real value.
    /// </summary>
    public enum CleanseExitCode : int
    {
        /// <summary>
        /// The Process Finished ok.
        /// </summary>
        /// <remarks>
        /// Exit Code: 0</remarks>
        Success = 0,
        /// <summary>
        /// A Field Defined has an Error 
        /// </summary>
        /// <remarks>Exit Code: 1</remarks>
        InputFormatInvalid,
        /// <summary>
        /// Process is looking for an input file, but not able to
        /// determine if it exists or not.
        /// </summary>
        /// <remarks>
        /// Exit Code: 2</remarks>
        InputFileMissing,
        /// <summary>
        /// Cleanse Failed to create or write to Audit trails or output files
        /// </summary>
        /// <remarks>
        /// Exit Code: 3</remarks>
        InputFileIOException,
        /// <summary>
        /// There is a conflict where an output field is mapped from an input field
        /// that cannot exist, given the file format that is in play.
        /// </summary>
        /// <remarks>
        /// Exit Code: 4</remarks>
        FieldConflict,
        /// <summary>
        /// There client application has requested the Cleanse to close before finishing.
        /// </summary>
        /// <remarks>
        /// Exit Code: 5</remarks>
        UserCancelled,
        /// <summary>
        /// An unexpected error has occured in the client application
        /// </summary>
        /// <remarks>
        /// Exit Code: 6</remarks>
        UnexpectedErrorInBatchProcessor,
        /// <summary>
        /// System settings object is null
        /// </summary>
        /// <remarks>
        /// Exit Code: 7</remarks>
        SystemSettingsMissing,
        /// <summary>
        /// No dataset Parameters defined.
        /// </summary>
        /// <remarks>
        /// Exit Code: 8</remarks>
        NoParametersDefined,
        /// <summary>
        /// Error with user while loading dataset Parameters.
        /// Client has not provided a user.
        /// </summary>
        /// <remarks>
        /// Exit Code: 9</remarks>
        UserParameterFileError,
        /// <summary>
        /// XML parameter file not found.
        /// </summary>
        /// <remarks>
        /// Exit Code: 10</remarks>
        XmlParameterFileMissing,
        /// <summary>
        /// Could not perform automated insertion of datasets
        /// due to licensing.
        /// </summary>
        /// <remarks>
        /// Exit Code: 11</remarks>
        AutomationNotLicensed,
        /// <summary>
        /// Could not establish ODBC Connection as not licensed.
        /// </summary>
        /// <remarks>
        /// Exit Code: 12</remarks>
        OdbcNotLicensed,
        /// <summary>
        /// No input files defined.
        /// </summary>
        /// <remarks>
        /// Exit Code: 13</remarks>
        NoInputFilesDefined,
        /// <summary>
        /// The file root name contains invalid characters, since
        /// it may be used to form a File Path.
        /// </summary>
        /// <remarks>
        /// Exit Code: 14</remarks>
        InvalidCharacterInFileRoot,
        /// <summary>
        /// The client name contains invalid characters, since
        /// it may be used to form a File Path.
        /// </summary>
        /// <remarks>
        /// Exit Code: 15</remarks>
        InvalidCharacterInClient,
        /// <summary>
        /// The job reference name contains invalid characters, since
        /// it may be used to form a File Path.
        /// </summary>
        /// <remarks>
        /// Exit Code: 16</remarks>
        InvalidCharacterInJobRef,
        /// <summary>
        /// The output file cannot be created for an undefined reason.
        /// </summary>
        /// <remarks>
        /// Exit Code: 17</remarks>
        CannotWriteToOutputFiles,
        /// <summary>
        /// The Cleanse process is already running.
        /// </summary>
        /// <remarks>
        /// Exit Code: 18</remarks>
        AlreadyRunning,
        /// <summary>
        /// The Output parameters specified are not defined.
        /// </summary>
        /// <remarks>
        /// Exit Code: 19</remarks>
        OutputParametersNotDefined,
        /// <summary>
        /// The file root name has not been defined.
        /// </summary>
        /// <remarks>
        /// Exit Code: 20</remarks>
        FileRootNotDefined,
        /// <summary>
        /// The output folder has not been defined.
        /// </summary>
        /// <remarks>
        /// Exit Code: 21</remarks>
        OutputFolderNotDefined,
        /// <summary>
        /// The output file format has not been defined.
        /// </summary>
        /// <remarks>
        /// Exit Code: 22</remarks>
        OutputFormatNotDefined,
        /// <summary>
        /// The output file delimiter has not been defined.
        /// </summary>
        /// <remarks>
        /// Exit Code: 23</remarks>
        DelimiterNotDefined,
        /// <summary>
        /// The output fields have not been defined.
        /// </summary>
        /// <remarks>
        /// Exit Code: 24</remarks>
        ZeroOutputFieldsDefined,
        /// <summary>
        /// There was an error with the data sets returned from the bureau when creating job.
        /// </summary>
        /// <remarks>
        /// Exit Code: 25</remarks>
        DataSetsError,
        /// <summary>
        /// Service is unavailable.
        /// </summary>
        /// <remarks>
        /// Exit Code: 26</remarks>
        ServiceUnavailable,
        /// <summary>
        /// Error establishing cleanse connection.
        /// </summary>
        /// <remarks>
        /// Exit Code: 27</remarks>
        CleanseConnectionError,
        /// <summary>
        /// ListError.
        /// </summary>
        /// <remarks>
        /// Exit Code: 28</remarks>
        ListError,
        /// <summary>
        /// Missing Suppress Id.
        /// </summary>
        /// <remarks>
        /// Exit Code: 29</remarks>
        SuppressIdMissing,
        /// <summary>
        /// Unlicensed.
        /// </summary>
        /// <remarks>
        /// Exit Code: 30</remarks>
        Unlicensed,
        /// <summary>
        /// Cannot obtain lease.
        /// </summary>
        /// <remarks>
        /// Exit Code: 31</remarks>
        NoLease,
        /// <summary>
        /// Licence Expired.
        /// </summary>
        /// <remarks>
        /// Exit Code: 32</remarks>
        LicenseExpired,
        /// <summary>
        /// Licence Not Genuine.
        /// </summary>
        /// <remarks>
        /// Exit Code: 33</remarks>
        LicenseNotGenuine,
        /// <summary>
        /// Error setting log filename.
        /// </summary>
        /// <remarks>
        /// Exit Code: 34</remarks>
        CannotSetLogFilename,
        /// <summary>
        /// Error combining system settings file
        /// </summary>
        /// <remarks>
        /// Exit Code: 35</remarks>
        SystemSettingsFileError,
        /// <summary>
        /// Swift address parse is missing. 
        /// </summary>
        /// <remarks>
        /// Exit Code: 36</remarks>
        SwiftAddressMissing,
        /// <summary>
        /// Swift name parse is missing. 
        /// </summary>
        /// <remarks>
        /// Exit Code: 37 </remarks>
        SwiftNameMissing,
        /// <summary>
        /// Relocate dataset missing identifier. 
        /// </summary>
        /// <remarks>
        /// Exit Code: 38</remarks>
        RelocateIdMissing = 38,
        /// <summary>
        /// User Options File Not Found. 
        /// </summary>
        /// <remarks>
        /// Exit Code: 133 
        /// </remarks>
        UserOptionsNotFound = 133,        
        /// <summary>
        /// Invalid comment line argument.
        /// </summary>
        /// <remarks>
        /// Exit Code: 134
        /// </remarks>
        InvalidCommentLineArgument = 134,        
        /// <summary>
        /// Null argument passed.
        /// </summary>
        /// <remarks>
        /// Exit Code: 135
        /// </remarks>
        NullArgument = 135,        
        /// <summary>
        /// Null Swift.Cleanse.BatchProcessor.UserOptions argument passed.
        /// </summary>
        /// <remarks>
        /// Exit Code: 136
        /// </remarks>
        NullUserOptions,        
        /// <summary>
        /// Input files specified in Command Line and UserOptionsFile.
        /// </summary>
        /// <remarks>
        /// Exit Code: 137
        /// </remarks>
        InputFilesConflict,        
        /// <summary>
        /// Invalid directory separator character defined.
        /// </summary>
        /// <remarks>
        /// Exit Code: 138
        /// </remarks>
        InvalidDirectoryCharacterPresent,        
        /// <summary>
        /// Directory Not Found.
        /// </summary>
        /// <remarks>
        /// Exit Code: 139
        /// </remarks>
        DirectoryNotFound,        
        /// <summary>
        /// Invalid Command Line Switch.
        /// </summary>
        /// <remarks>
        /// Exit Code: 140
        /// </remarks>
        InvalidCmdSwitch,
        /// <summary>
        /// Invalid output file selection.
        /// </summary>
        /// <remarks>
        /// Exit Code: 141
        /// </remarks>
        InvalidHitsOnly,
        /// <summary>
        /// A Sql Server parameter has not been defined.
        /// </summary>
        /// <remarks>
        /// Exit Code: 142
        /// </remarks>
        SqlServerNotDefined,
        /// <summary>
        /// A Sql Database parameter has not been defined.
        /// </summary>
        /// <remarks>
        /// Exit Code: 143
        /// </remarks>
        SqlDatabaseNotDefined,
        /// <summary>
        /// A Sql Table parameter has not been defined.
        /// </summary>
        /// <remarks>
        /// Exit Code: 144
        /// </remarks>
        SqlTableNotDefined,
        /// <summary>
        /// The Sql Table already exists.
        /// </summary>
        /// <remarks>
        /// Exit Code: 145
        /// </remarks>
        SqlTableAlreadyExists,
        /// <summary>
        /// There was an error with the Sql connection strings.
        /// </summary>
        /// <remarks>
        /// Exit Code: 146
        /// </remarks>
        SqlDatabaseConnectionError,  
        /// <summary>
        /// Swift Field is missing.
        /// </summary>
        /// <remarks>
        /// Exit Code: 147
        /// </remarks>
        SwiftFieldMissing
    }

    /// <summary>
    /// Overall state of a cleanse run. The two in-progress members separate the posting of chunks
    /// from the retrieving of results.
    /// </summary>
    public enum ProcessEnum
    {
        InProgressPosting,
        InProgressRetrieving,
        Exception,
        ApplicationError,
        UserCancelled,
        FinishedOk
    }

    /// <summary>
    /// Selects which datasets a pass covers. It matters when a run is split into several passes.
    /// </summary>
    public enum DatasetsInPass
    {
        All,
        Relocation,
        Suppression
    }

    /// <summary>
    /// Result of posting all chunks. Only FinishedOk means every chunk was enqueued and audited.
    /// </summary>
    public enum PostChunksEnum
    {
        FinishedOk,
        UserCancelled,
        ErrorChunkEnqueue,
        ChunkAuditError
    }

    /// <summary>
    /// Names which dataset id a filter compares against.
    /// </summary>
    public enum FilterTarget
    {
        NewAddressDatasetId,
        NewOccupierDatasetId,
        SuppressDatasetId
    }

    /// <summary>
    /// Include keeps records that match the filter target; Exclude drops them.
    /// </summary>
    public enum FilterAction
    {
        Include,
        Exclude
    }
}
