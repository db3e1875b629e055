/*
 * Supplies the fixed caption and messages of the define-inputs page as read-only properties, one
 * for each problem the page reports to the user.
 */
namespace SydaVan.SwiftBase.Winforms.DefineInputs
{
    /// <summary>
    /// The texts of the define-inputs page.
    /// </summary>
    public class ResourceHandler
    {
        public string DefineInputs_UserControlDefineInputs_MessageBox => "Define Inputs";
        public string DefineInputs_UserControlDefineInputs_NoInputs => "No input has been added: add an input file.";
        public string DefineInputs_UserControlDefineInputs_NoInputFile => "An input has no file.";
        /// <summary>
        /// This text and the next two end mid-sentence, so the caller appends the name of the input
        /// they concern.
        /// </summary>
        public string DefineInputs_UserControlDefineInputs_NoFileDefinition => "There is no file definition for";
        public string DefineInputs_UserControlDefineInputs_NoRdrOptions => "There are no fields defined for";
        public string DefineInputs_UserControlDefineInputs_NotFullDefine => "Run the file wizard to define";
        public string DefineInputs_UserControlDefineInputs_FileNotAnalysed => "The file has not been analysed yet.";
        public string DefineInputs_UserControlDefineInputs_AnalysisInProgress => "The file is still being analysed.";
        public string DefineInputs_UserControlDefineInputs_AnalysisFailed => "The file could not be analysed.";
        /// <summary>
        /// Ends in a colon so the missing path can follow.
        /// </summary>
        public string DefineInputs_UserControlDefineInputs_FileNotFound => "The file was not found:";
        public string DefineInputs_UserControlDefineInputs_NotDefined => "Only a fully defined input can be saved: run the file wizard first.";
        public string DefineInputs_UserControlDefineInputs_SameInput => "The definition is for another format of input.";
        /// <summary>
        /// A string.Format pattern: {0} is the definition's field count and {1} the input's, e.g. 5
        /// and 7 give 'The definition has 5 fields and the input 7.'
        /// </summary>
        public string DefineInputs_UserControlDefineInputs_NumberOfDifferntFields => "The definition has {0} fields and the input {1}.";
        public string DefineInputs_UserControlDefineInputs_InvalidFileFormat => "The definition does not fit this input.";
    }
}
