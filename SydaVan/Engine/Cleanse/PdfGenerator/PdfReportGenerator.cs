/*
 * Turns an XML file into a PDF through a toolkit assembly loaded at runtime from IbexPath. The
 * 64-bit or 32-bit DLL is chosen to match the process. GenerateReport loads and caches the
 * assembly on its first call, then finds its types by name through reflection. It calls
 * SetEnvironment.SetImage2Pdf, then has a PdfTransform instance convert the XML and stylesheet
 * streams to the output file. Because the assembly is cached, IbexPath must be set before the
 * first report, and changing it later has no effect.
 */
using System;
using System.Collections;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;

namespace SydaVan.Engine.Cleanse.PdfGenerator
{
    /// <summary>
    /// Generates PDF report from XML file using XSL stylesheets.
    /// </summary>
    public class PdfReportGenerator
    {
        /// <summary>
        /// Path to IBEX install directory.
        /// </summary>
        public string IbexPath { get; set; }

        XslScriptHost scriptHost = new XslScriptHost();

        public PdfReportGenerator()
        {
            
        }

        /// <summary>
        /// Initialize PDF report generator.
        /// </summary>
        /// <param name="ibexPath">Path to IBEX install directory.</param>
        public PdfReportGenerator(string ibexPath)
        {
            IbexPath = ibexPath;
        }

        /// <summary>
        /// Stays null until the first GenerateReport call, and is never reloaded after that.
        /// </summary>
        Assembly outputObjectAssembly { get; set; }

        Type[] outputObjectTypes { get; set; }

        void SetOutputObjectTypes()
        {
            outputObjectTypes = outputObjectAssembly.GetTypes();
        }

        /// <summary>
        /// Assembly.LoadFile needs an absolute path, so IbexPath should be absolute. A missing DLL
        /// is rethrown as a general Exception that names the full path.
        /// </summary>
        void LoadToolkitDlls()
        {
            if (Environment.Is64BitProcess)
            {
                try
                {
                    outputObjectAssembly = Assembly.LoadFile(Path.Combine(IbexPath, "Toolkit64.dll"));
                }
                catch (FileNotFoundException)
                {
                    throw new Exception("Unable to find " + Path.Combine(IbexPath, "Toolkit64.dll"));
                }
            }
            else
            {
                try
                {
                    outputObjectAssembly = Assembly.LoadFile(Path.Combine(IbexPath, "Toolkit.dll"));
                }
                catch (FileNotFoundException)
                {
                    throw new Exception("Unable to find " + Path.Combine(IbexPath, "Toolkit.dll"));
                }
            }
            SetOutputObjectTypes();
        }

        /// <summary>
        /// Generates report.
        /// </summary>
        /// <param name="xmlName">Xml input filename.</param>
        /// <param name="xslDirectory">XSL file directory.</param>
        /// <param name="xslFile">XSL stylesheet filename.</param>
        /// <param name="outputFilepath">Full PDF report output path.</param>
        public void GenerateReport(string xmlName, string xslDirectory, string xslFile, string outputFilepath)
        {
            if (IbexPath == null)
            {
                throw new Exception("Path to IBEX install directory has not been specified.");
            }

            if (outputObjectAssembly == null)
            {
                LoadToolkitDlls();
            }

            string text = "Current";
            // Types are matched by simple name, not by namespace. First throws when no type has
            // that name.
            Type type = outputObjectTypes.First((Type a) => a.Name == "SetEnvironment");
            MethodInfo method = type.GetMethod("SetImage2Pdf");
            object target = Activator.CreateInstance(type);
            method.Invoke(target, new object[1] { text });
            Type type2 = outputObjectTypes.First((Type a) => a.Name == "PdfTransform");
            dynamic obj = new XslScriptHost();
            // The dynamic variable resolves SetRootPath, SetOutputDirectory and Html2Pdf at
            // runtime on the toolkit type. A missing or mismatched member fails only when it is
            // called.
            obj = Activator.CreateInstance(type2);
            FileStream input;
            FileStream inStyleSheet;
            FileStream outPdf;
            try
            {
                input = new FileStream(xmlName, FileMode.Open);
                inStyleSheet = new FileStream(Path.Combine(xslDirectory, xslFile), FileMode.Open, FileAccess.Read);
                // FileMode.Create overwrites an existing PDF at that path.
                outPdf = new FileStream(outputFilepath, FileMode.Create);
                // A directory separator is appended so that both paths end with one.
                obj.SetRootPath(xslDirectory + Path.DirectorySeparatorChar);
                obj.SetOutputDirectory(xslDirectory + Path.DirectorySeparatorChar);
                Console.WriteLine("IBEX PDF: SetRootPath - {0}", xslDirectory);
                Console.WriteLine("IBEX PDF: LoadXml - {0}", xmlName);
                Console.WriteLine("IBEX PDF: LoadXlg - {0}", Path.Combine(xslDirectory, xslFile));
                Console.WriteLine("IBEX PDF: MakePdf - {0}", outputFilepath);
                // Passes an xslDate instance to Html2Pdf under the key "xslDate".
                Hashtable xsltArg = new Hashtable { { "xslDate", new xslDate() } };
            
                obj.Html2Pdf(input, inStyleSheet, outPdf, true, xsltArg);
            }
            catch { throw; }
            // The streams are released only after Html2Pdf returns.
            input.Dispose();
            outPdf.Dispose();
            inStyleSheet.Dispose();
        }

        internal class XslScriptHost : DynamicObject
        {
            public XslScriptHost()
            {
            }
        }

        /// <summary>
        /// Year reads the local clock each time it is called.
        /// </summary>
        public class xslDate
        {
            public int Year()
            {
                return DateTime.Now.Year;
            }
        }
    }

}
