// Stand-in for the IBEX PDF toolkit (Toolkit64.dll / Toolkit.dll), written from its caller
// SydaVan/Engine/Cleanse/PdfGenerator/PdfReportGenerator.cs. Only the members that the
// caller reaches (by reflection and through dynamic binding) are public.
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace IbexToolkit
{
    /// <summary>
    /// Applies an XSL stylesheet to an XML document and writes the result as a PDF. The caller
    /// finds this type by its simple name, creates it with the parameterless constructor and
    /// calls SetRootPath, SetOutputDirectory and Html2Pdf on it through a dynamic reference.
    /// </summary>
    public class PdfTransform
    {
        string rootPath;
        string outputDirectory;

        public PdfTransform()
        {
        }

        /// <summary>
        /// The folder that relative references in the stylesheet (xsl:include, xsl:import,
        /// document()) are resolved against. The caller passes the XSL folder with a trailing
        /// separator.
        /// </summary>
        public void SetRootPath(string rootPath)
        {
            this.rootPath = rootPath;
        }

        /// <summary>
        /// The folder the toolkit may write working files to. The caller passes the XSL folder with
        /// a trailing separator. The stand-in writes no working files; a missing folder is an
        /// error when the transform runs.
        /// </summary>
        public void SetOutputDirectory(string outputDirectory)
        {
            this.outputDirectory = outputDirectory;
        }

        /// <summary>
        /// Transforms <paramref name="xml"/> with <paramref name="stylesheet"/> and writes the
        /// result, read as HTML (or as plain text when the stylesheet's output method is text),
        /// into <paramref name="pdf"/> as a PDF. The streams are left open: the caller disposes of
        /// them.
        /// </summary>
        /// <param name="xml">The XML document.</param>
        /// <param name="stylesheet">The XSL stylesheet.</param>
        /// <param name="pdf">Where the PDF is written.</param>
        /// <param name="trustedStylesheet">True lets the stylesheet use document() and embedded
        /// scripts.</param>
        /// <param name="xsltArguments">Extension objects for the stylesheet: each key is the
        /// namespace URI the stylesheet binds to the object that is its value ("xslDate" gives
        /// xmlns:d="xslDate" and d:Year()).</param>
        public void Html2Pdf(Stream xml, Stream stylesheet, Stream pdf, bool trustedStylesheet, Hashtable xsltArguments)
        {
            if (xml == null) throw new ArgumentNullException(nameof(xml));
            if (stylesheet == null) throw new ArgumentNullException(nameof(stylesheet));
            if (pdf == null) throw new ArgumentNullException(nameof(pdf));
            if (!string.IsNullOrEmpty(outputDirectory) && !Directory.Exists(outputDirectory))
            {
                throw new DirectoryNotFoundException("IBEX output directory not found: " + outputDirectory);
            }

            XmlResolver resolver = new XmlUrlResolver();
            string baseUri = BaseUri();

            XslCompiledTransform transform = new XslCompiledTransform();
            XsltSettings settings = trustedStylesheet ? XsltSettings.TrustedXslt : XsltSettings.Default;
            XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = resolver };
            // The stylesheet is parsed first and compiled from the parsed document: under Mono a
            // parse error raised inside XslCompiledTransform.Load loses its message.
            XPathDocument styleDocument;
            using (XmlReader styleReader = XmlReader.Create(stylesheet, readerSettings, baseUri))
            {
                styleDocument = new XPathDocument(styleReader, XmlSpace.Preserve);
            }
            transform.Load(styleDocument, settings, resolver);

            XsltArgumentList arguments = BuildArguments(xsltArguments);
            string result;
            using (StringWriter writer = new StringWriter())
            using (XmlReader input = XmlReader.Create(xml, readerSettings, DocumentUri(xml) ?? baseUri))
            {
                transform.Transform(input, arguments, writer);
                result = writer.ToString();
            }

            TextDocument document = transform.OutputSettings != null && transform.OutputSettings.OutputMethod == XmlOutputMethod.Text
                ? TextDocument.FromPlainText(result)
                : TextDocument.FromHtml(result);
            PdfTextWriter.Write(document, pdf);
        }

        string BaseUri()
        {
            if (string.IsNullOrEmpty(rootPath))
            {
                return null;
            }
            string full = Path.GetFullPath(rootPath);
            if (!full.EndsWith(Path.DirectorySeparatorChar.ToString()) && !full.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                full += Path.DirectorySeparatorChar;
            }
            return new Uri(full).AbsoluteUri;
        }

        /// <summary>
        /// A file stream's own location is the base URI of the document it holds.
        /// </summary>
        static string DocumentUri(Stream stream)
        {
            FileStream file = stream as FileStream;
            return file == null || string.IsNullOrEmpty(file.Name) || !Path.IsPathRooted(file.Name)
                ? null
                : new Uri(Path.GetFullPath(file.Name)).AbsoluteUri;
        }

        static XsltArgumentList BuildArguments(Hashtable xsltArguments)
        {
            XsltArgumentList arguments = new XsltArgumentList();
            if (xsltArguments == null)
            {
                return arguments;
            }
            foreach (DictionaryEntry entry in xsltArguments)
            {
                string key = entry.Key as string;
                if (string.IsNullOrEmpty(key) || entry.Value == null)
                {
                    continue;
                }
                arguments.AddExtensionObject(key, entry.Value);
            }
            return arguments;
        }
    }
}
