namespace SydaVan.Engine.Cleanse.Params.Enums
{
    /// <summary>
    /// Address matching rule for a job. Practical is the default.
    /// </summary>
    public enum AddressMatch
    {
        /// <summary>
        /// Default. Matches addresses based on the postcode and first part (up to
        /// 8 characters) of the house name (field 125) being present in, or
        /// equivalent to, what is recorded on the Bureau's Reference Data. 
        /// </summary>
        Practical,
        Overkill
    }
}
