/*
 * Holds one record filter: a column index or target, the value to compare, and whether matching
 * rows are kept or dropped.
 */
namespace SydaVan.Engine.Cleanse.Api
{
    public class Filter
    {
        public int FieldIndex { get; set; }
        public FilterTarget Target { get; set; }
        public string FieldValue { get; set; }
        public FilterAction Action { get; set; }

        public Filter() { }
        public Filter(int fieldIndex, string fieldValue, FilterAction action) { FieldIndex = fieldIndex; FieldValue = fieldValue; Action = action; }
        /// <summary>
        /// Leaves FieldIndex at zero, and ChunkReaderCSV reads only FieldIndex, so a filter built
        /// here tests the first column there.
        /// </summary>
        public Filter(FilterTarget target, string fieldValue, FilterAction action) { Target = target; FieldValue = fieldValue; Action = action; }
    }
}
