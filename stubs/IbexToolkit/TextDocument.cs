// Stand-in for the IBEX PDF toolkit (Toolkit64.dll / Toolkit.dll), written from its caller
// SydaVan/Engine/Cleanse/PdfGenerator/PdfReportGenerator.cs. This part turns the
// transform's output (HTML or plain text) into lines of text.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace IbexToolkit
{
    /// <summary>
    /// One line to draw. Tab characters separate table cells.
    /// </summary>
    internal sealed class TextLine
    {
        internal TextLine(string text, bool heading)
        {
            Text = text;
            Heading = heading;
        }

        internal string Text { get; }

        internal bool Heading { get; }

        internal bool PageBreakBefore { get; set; }
    }

    /// <summary>
    /// The transform's output reduced to a title and lines of text.
    /// </summary>
    internal sealed class TextDocument
    {
        static readonly HashSet<string> BlockTags = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "p", "div", "tr", "table", "thead", "tbody", "tfoot", "caption", "ul", "ol", "dl", "dt", "dd",
            "li", "h1", "h2", "h3", "h4", "h5", "h6", "pre", "blockquote", "address", "section", "article",
            "header", "footer", "nav", "aside", "main", "fieldset", "form", "hr", "body", "html", "center",
        };

        static readonly HashSet<string> HeadingTags = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "h1", "h2", "h3", "h4", "h5", "h6",
        };

        static readonly Regex Dropped = new Regex(@"<!--.*?-->|<(script|style|head)\b[^>]*>.*?</\1\s*>|<![^>]*>|<\?.*?\?>",
            RegexOptions.Singleline | RegexOptions.IgnoreCase);

        static readonly Regex TitlePattern = new Regex(@"<title\b[^>]*>(.*?)</title\s*>", RegexOptions.Singleline | RegexOptions.IgnoreCase);

        static readonly Regex Tag = new Regex(@"<(/?)([A-Za-z][A-Za-z0-9:-]*)([^>]*)>", RegexOptions.Singleline);

        static readonly Regex Spaces = new Regex(@"[ \t\r\n\f]+");

        static readonly Regex PageBreakStyle = new Regex(@"page-break-before\s*:\s*always|break-before\s*:\s*page", RegexOptions.IgnoreCase);

        internal string Title { get; private set; }

        internal List<TextLine> Lines { get; } = new List<TextLine>();

        /// <summary>
        /// Plain text: one line per line of the text.
        /// </summary>
        internal static TextDocument FromPlainText(string text)
        {
            TextDocument document = new TextDocument();
            foreach (string line in text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n'))
            {
                document.Lines.Add(new TextLine(line, false));
            }
            document.TrimTrailingBlankLines();
            return document;
        }

        /// <summary>
        /// HTML: tags are stripped; block tags (p, div, tr, br, h1-h6, li, ...) end the line,
        /// table cells are separated by tabs, headings are marked, and the head, scripts and
        /// styles are left out. The title element gives the document title.
        /// </summary>
        internal static TextDocument FromHtml(string html)
        {
            TextDocument document = new TextDocument();
            Match title = TitlePattern.Match(html);
            if (title.Success)
            {
                document.Title = Decode(Spaces.Replace(title.Groups[1].Value, " ")).Trim();
            }

            string body = Dropped.Replace(html, "");
            StringBuilder line = new StringBuilder();
            int headingDepth = 0;
            int preDepth = 0;
            bool lineIsHeading = false;
            bool cellStarted = false;
            bool pageBreak = false;

            void Flush(bool keepEmpty)
            {
                string text = line.ToString().Trim(' ');
                if (text.Length > 0 || keepEmpty)
                {
                    document.Lines.Add(new TextLine(text, lineIsHeading) { PageBreakBefore = pageBreak });
                    pageBreak = false;
                }
                line.Clear();
                lineIsHeading = headingDepth > 0;
                cellStarted = false;
            }

            void AddText(string raw)
            {
                if (raw.Length == 0)
                {
                    return;
                }
                if (preDepth > 0)
                {
                    string[] parts = raw.Replace("\r\n", "\n").Split('\n');
                    for (int i = 0; i < parts.Length; i++)
                    {
                        if (i > 0)
                        {
                            Flush(true);
                        }
                        line.Append(Decode(parts[i]));
                    }
                    return;
                }
                string text = Decode(Spaces.Replace(raw, " "));
                if (line.Length == 0 || line[line.Length - 1] == ' ' || line[line.Length - 1] == '\t')
                {
                    text = text.TrimStart(' ');
                }
                line.Append(text);
                if (headingDepth > 0)
                {
                    lineIsHeading = true;
                }
            }

            int position = 0;
            foreach (Match tag in Tag.Matches(body))
            {
                AddText(body.Substring(position, tag.Index - position));
                position = tag.Index + tag.Length;

                bool closing = tag.Groups[1].Value == "/";
                string name = tag.Groups[2].Value.ToLowerInvariant();
                string attributes = tag.Groups[3].Value;

                if (name == "br")
                {
                    Flush(true);
                    continue;
                }
                if (name == "td" || name == "th")
                {
                    if (!closing)
                    {
                        if (cellStarted)
                        {
                            string current = line.ToString().TrimEnd(' ');
                            line.Clear().Append(current).Append('\t');
                        }
                        cellStarted = true;
                    }
                    continue;
                }
                if (!BlockTags.Contains(name))
                {
                    continue;
                }

                Flush(false);
                if (!closing && PageBreakStyle.IsMatch(attributes) && document.Lines.Count > 0)
                {
                    pageBreak = true;
                }
                if (HeadingTags.Contains(name))
                {
                    headingDepth = Math.Max(0, headingDepth + (closing ? -1 : 1));
                    lineIsHeading = headingDepth > 0;
                }
                else if (name == "pre")
                {
                    preDepth = Math.Max(0, preDepth + (closing ? -1 : 1));
                }
                else if (name == "li" && !closing)
                {
                    line.Append("\u2022 ");
                }
                else if (name == "hr")
                {
                    document.Lines.Add(new TextLine("", false));
                }
                bool selfClosing = attributes.TrimEnd().EndsWith("/");
                if (selfClosing && HeadingTags.Contains(name))
                {
                    headingDepth = Math.Max(0, headingDepth - 1);
                    lineIsHeading = headingDepth > 0;
                }
            }
            AddText(body.Substring(position));
            Flush(false);
            document.TrimTrailingBlankLines();
            return document;
        }

        static string Decode(string text)
        {
            return WebUtility.HtmlDecode(text).Replace('\u00A0', ' ');
        }

        void TrimTrailingBlankLines()
        {
            while (Lines.Count > 0 && Lines[Lines.Count - 1].Text.Trim().Length == 0)
            {
                Lines.RemoveAt(Lines.Count - 1);
            }
        }
    }
}
