namespace SydaVan.Engine.Cleanse.Params.Enums
{
    /// <summary>
    /// Breadth of duplicate suppression. Each later level widens the match, from one person, to a
    /// family, to everyone at the address.
    /// </summary>
    public enum DupeLevel
    {
        /// <summary>
        /// Individual
        /// </summary>
        /// <remark>Applies the matched forename or initial with the matched surname. Only
        /// names with a matching address or perfect title are suppressed. </remark>
        Individual = 0,
        /// <summary>
        /// Family
        /// </summary>
        /// <remark>
        /// Applies the matched surname to any other forename or initial with a matching address.
        /// Only names with a matching address or perfect title are suppressed.
        /// </remark>
        Family,
        /// <summary>
        /// Address
        /// </summary>
        /// <remark>
        /// Applies all matched surnames to any other forename, any other initials or none with
        /// a matching address. Only names with a matching address are suppressed.
        /// </remark>
        Address 
    }
}
