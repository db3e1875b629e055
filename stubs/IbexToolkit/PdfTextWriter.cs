// Stand-in for the IBEX PDF toolkit (Toolkit64.dll / Toolkit.dll), written from its caller
// SydaVan/Engine/Cleanse/PdfGenerator/PdfReportGenerator.cs. This part draws lines of
// text onto A4 pages with PDFsharp and saves the PDF.
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace IbexToolkit
{
    /// <summary>
    /// Writes a TextDocument page by page: a plain font, headings in bold, long lines wrapped at
    /// word boundaries, table cells at tab stops, a page number at the foot of each page.
    /// </summary>
    internal static class PdfTextWriter
    {
        const double Margin = 50;
        const double FooterHeight = 20;
        const double BodySize = 10;
        const double HeadingSize = 13;
        const int TabStops = 4;

        internal static void Write(TextDocument document, Stream output)
        {
            DejaVuFontResolver.Install();

            // Unicode encoding, so that text outside WinAnsi (the stats hold names and addresses) is kept.
            XPdfFontOptions options = new XPdfFontOptions(PdfFontEncoding.Unicode);
            XFont bodyFont = new XFont(DejaVuFontResolver.FamilyName, BodySize, XFontStyleEx.Regular, options);
            XFont headingFont = new XFont(DejaVuFontResolver.FamilyName, HeadingSize, XFontStyleEx.Bold, options);
            XFont footerFont = new XFont(DejaVuFontResolver.FamilyName, 8, XFontStyleEx.Regular, options);

            using (PdfDocument pdf = new PdfDocument())
            {
                pdf.Info.Title = document.Title ?? "";
                pdf.Info.Creator = "IBEX toolkit stand-in";

                List<PdfPage> pages = new List<PdfPage>();
                PdfPage page = null;
                XGraphics gfx = null;
                double y = 0;
                double width = 0;
                double bottom = 0;

                void NewPage()
                {
                    gfx?.Dispose();
                    page = pdf.AddPage();
                    page.Size = PageSize.A4;
                    pages.Add(page);
                    gfx = XGraphics.FromPdfPage(page);
                    width = page.Width.Point - 2 * Margin;
                    bottom = page.Height.Point - Margin - FooterHeight;
                    y = Margin;
                }

                NewPage();
                bool firstLine = true;
                foreach (TextLine line in document.Lines)
                {
                    if (line.PageBreakBefore && !firstLine)
                    {
                        NewPage();
                    }
                    XFont font = line.Heading ? headingFont : bodyFont;
                    double lineHeight = font.GetHeight() * 1.15;
                    if (line.Heading && !firstLine && y > Margin)
                    {
                        y += lineHeight * 0.5;
                    }
                    foreach (List<(string Text, double X)> row in Layout(gfx, line.Text, font, width))
                    {
                        if (y + lineHeight > bottom)
                        {
                            NewPage();
                        }
                        foreach ((string text, double x) in row)
                        {
                            gfx.DrawString(text, font, XBrushes.Black, new XPoint(Margin + x, y), XStringFormats.TopLeft);
                        }
                        y += lineHeight;
                    }
                    firstLine = false;
                }
                gfx.Dispose();

                for (int i = 0; i < pages.Count; i++)
                {
                    using (XGraphics footer = XGraphics.FromPdfPage(pages[i]))
                    {
                        string number = (i + 1) + " / " + pages.Count;
                        XSize size = footer.MeasureString(number, footerFont);
                        double x = (pages[i].Width.Point - size.Width) / 2;
                        footer.DrawString(number, footerFont, XBrushes.Gray, new XPoint(x, pages[i].Height.Point - Margin), XStringFormats.TopLeft);
                    }
                }

                pdf.Save(output, false);
            }
            output.Flush();
        }

        /// <summary>
        /// Splits one line into drawn rows: words wrap at the text width, a tab moves to the next
        /// of evenly spaced tab stops. Each row is a list of (text, x offset) runs.
        /// </summary>
        static List<List<(string, double)>> Layout(XGraphics gfx, string text, XFont font, double width)
        {
            List<List<(string, double)>> rows = new List<List<(string, double)>>();
            List<(string, double)> row = new List<(string, double)>();
            double tabWidth = width / TabStops;
            double space = gfx.MeasureString(" ", font).Width;
            double x = 0;

            string[] cells = text.Split('\t');
            for (int c = 0; c < cells.Length; c++)
            {
                if (c > 0)
                {
                    double next = (Math.Floor(x / tabWidth + 1e-6) + 1) * tabWidth;
                    if (x > 0 && next >= width)
                    {
                        rows.Add(row);
                        row = new List<(string, double)>();
                        next = 0;
                    }
                    x = next;
                }
                bool firstWord = true;
                foreach (string word in cells[c].Split(' '))
                {
                    if (word.Length == 0)
                    {
                        // Runs of spaces (and leading spaces of plain text) are kept.
                        x += space;
                        continue;
                    }
                    string piece = word;
                    double wordWidth = gfx.MeasureString(piece, font).Width;
                    double start = firstWord ? x : x + space;
                    if (start + wordWidth > width && x > 0)
                    {
                        rows.Add(row);
                        row = new List<(string, double)>();
                        start = 0;
                    }
                    // A single word wider than the line is cut into pieces that fit.
                    while (wordWidth > width && piece.Length > 1)
                    {
                        int fit = piece.Length - 1;
                        while (fit > 1 && gfx.MeasureString(piece.Substring(0, fit), font).Width > width)
                        {
                            fit--;
                        }
                        row.Add((piece.Substring(0, fit), 0));
                        rows.Add(row);
                        row = new List<(string, double)>();
                        piece = piece.Substring(fit);
                        wordWidth = gfx.MeasureString(piece, font).Width;
                        start = 0;
                    }
                    row.Add((piece, start));
                    x = start + wordWidth;
                    firstWord = false;
                }
            }
            rows.Add(row);
            return rows;
        }
    }
}
