using System.Windows.Forms;

namespace SWIFT.WinApp.Base
{
    /// <summary>
    /// The properties of the application that hosts a form.
    /// </summary>
    public static class ApplicationProperties
    {
        /// <summary>
        /// The host application of the form, given by its product name in lower case (the form's
        /// assembly's product); null for no form.
        /// </summary>
        public static object GetIApplication(Form form)
        {
            return form?.ProductName.ToLower();
        }
    }
}
