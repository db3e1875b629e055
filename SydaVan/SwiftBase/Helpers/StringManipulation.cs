namespace SydaVan.SwiftBase.Helpers
{
    /// <summary>
    /// String helpers of the SwiftBase forms.
    /// </summary>
    public static class StringManipulation
    {
        /// <summary>
        /// The two parts joined by the separator, for example "A", " U " and "C" give "A U C".
        /// </summary>
        public static string ConcatenateString(string first, string separator, string second)
        {
            return first + separator + second;
        }

        /// <summary>
        /// Every occurrence of the whitespace character replaced, for example "a b" with ' ' and
        /// '-' gives "a-b".
        /// </summary>
        public static string ReplaceWhitespaceWithChar(string value, char whitespace, char replacement)
        {
            return value.Replace(whitespace, replacement);
        }
    }
}
