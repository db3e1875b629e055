// Stand-in for the IBEX PDF toolkit (Toolkit64.dll / Toolkit.dll), written from its caller
// SydaVan/Engine/Cleanse/PdfGenerator/PdfReportGenerator.cs. This part gives PDFsharp
// its fonts: on Linux PDFsharp 6 finds none by itself.
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Fonts;

namespace IbexToolkit
{
    /// <summary>
    /// Resolves every family to DejaVu Sans from fonts-dejavu-core
    /// (/usr/share/fonts/truetype/dejavu/). The folder can be moved with the environment
    /// variable IBEX_FONT_DIR.
    /// </summary>
    internal sealed class DejaVuFontResolver : IFontResolver
    {
        internal const string FamilyName = "DejaVu Sans";

        const string DefaultDirectory = "/usr/share/fonts/truetype/dejavu";

        static readonly Dictionary<string, string> Files = new Dictionary<string, string>(StringComparer.Ordinal)
        {
            { "DejaVuSans", "DejaVuSans.ttf" },
            { "DejaVuSans-Bold", "DejaVuSans-Bold.ttf" },
            { "DejaVuSans-Oblique", "DejaVuSans-Oblique.ttf" },
            { "DejaVuSans-BoldOblique", "DejaVuSans-BoldOblique.ttf" },
        };

        static readonly object Sync = new object();

        /// <summary>
        /// Installs the resolver once per process, unless the process has already given PDFsharp
        /// a resolver of its own.
        /// </summary>
        internal static void Install()
        {
            lock (Sync)
            {
                if (GlobalFontSettings.FontResolver == null)
                {
                    GlobalFontSettings.FontResolver = new DejaVuFontResolver();
                }
            }
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            string face = "DejaVuSans" + (isBold && isItalic ? "-BoldOblique" : isBold ? "-Bold" : isItalic ? "-Oblique" : "");
            if (File.Exists(PathOf(face)))
            {
                return new FontResolverInfo(face);
            }
            // Fall back to the regular face, simulating the style.
            return new FontResolverInfo("DejaVuSans", isBold, isItalic);
        }

        public byte[] GetFont(string faceName)
        {
            string path = PathOf(faceName);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Font file not found (install fonts-dejavu-core): " + path, path);
            }
            return File.ReadAllBytes(path);
        }

        static string PathOf(string faceName)
        {
            string directory = Environment.GetEnvironmentVariable("IBEX_FONT_DIR");
            if (string.IsNullOrEmpty(directory))
            {
                directory = DefaultDirectory;
            }
            string file;
            if (!Files.TryGetValue(faceName, out file))
            {
                file = "DejaVuSans.ttf";
            }
            return Path.Combine(directory, file);
        }
    }
}
