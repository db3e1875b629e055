/*
 * Looks up the .NET Encoding for a code page number; an unknown number throws.
 */
using System.Text;

namespace SydaVan.SwiftBase.Shared.Common
{
    public static class Utils
    {
        public static Encoding GetEncoding(int codePage)
        {
            return Encoding.GetEncoding(codePage);
        }
    }
}
