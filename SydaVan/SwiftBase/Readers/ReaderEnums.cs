namespace SydaVan.SwiftBase.Readers
{
    public class ReaderEnums
    {
        #region Public Enumerations
        /// <summary>
        /// Selects which underlying reader CysalinDataReader forwards its calls to.
        /// </summary>
        public enum ReaderType
        {
            Odbc,
            Text
        }

        #endregion
    }
}
