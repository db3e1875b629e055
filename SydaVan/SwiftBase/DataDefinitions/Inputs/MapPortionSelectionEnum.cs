using SydaVan.Engine.Cleanse.Params;

namespace SydaVan.SwiftBase.DataDefinitions.Inputs
{
    /// <summary>
    /// The names the output field selector compares and adds: the precision shown for a field of
    /// unknown width, and the two id fields the service's matches fill.
    /// </summary>
    public static class MapPortionSelectionEnum
    {
        /// <summary>
        /// Read back as a number when the selection is saved, so it is the width -1 stands for.
        /// </summary>
        public const string UNSPECIFIED = "-1";

        public static readonly string DATASET_ID = SystemFields.SuppressId;

        public static readonly string COMBINATION_ID = SystemFields.RelocateId;
    }
}
