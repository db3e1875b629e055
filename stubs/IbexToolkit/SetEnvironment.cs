// Stand-in for the IBEX PDF toolkit (Toolkit64.dll / Toolkit.dll), written from its caller
// SydaVan/Engine/Cleanse/PdfGenerator/PdfReportGenerator.cs. Only the members that the
// caller reaches by reflection are public.
namespace IbexToolkit
{
    /// <summary>
    /// Toolkit environment. The caller finds this type by its simple name, creates it with the
    /// parameterless constructor and invokes SetImage2Pdf(string) with "Current" before any
    /// transform.
    /// </summary>
    public class SetEnvironment
    {
        public SetEnvironment()
        {
        }

        /// <summary>
        /// Chooses the environment the image and PDF output is made for. The stand-in keeps the
        /// value; it draws the same way whatever the environment is.
        /// </summary>
        public void SetImage2Pdf(string environment)
        {
            ToolkitEnvironment.ImageEnvironment = environment;
        }
    }

    /// <summary>
    /// The environment last chosen in this process. Nothing in the stand-in depends on it.
    /// </summary>
    internal static class ToolkitEnvironment
    {
        internal static string ImageEnvironment { get; set; }
    }
}
