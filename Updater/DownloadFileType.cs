/*
 * Names the two kinds of downloadable file, Xsl and Help.
 */
using SydaVan.Engine.Cleanse;

namespace SydaVan.SwiftCleanse.Updates
{
    public enum DownloadFileType { Xsl, Help };
}
