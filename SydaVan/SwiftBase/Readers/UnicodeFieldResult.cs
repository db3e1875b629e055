namespace SydaVan.SwiftBase.Readers
{
    /// <summary>
    /// What a reader's UnicodeDataExists found: whether a field holds Unicode data and, when it
    /// does, the field's name and data type as the reader could tell them.
    /// </summary>
    public class UnicodeFieldResult
    {
        public UnicodeFieldResult(bool isUnicode)
          : this(isUnicode, "", "")
        {
        }

        public UnicodeFieldResult(bool isUnicode, string dataType, string fieldName)
        {
            IsUnicode = isUnicode;
            DataType = dataType;
            FieldName = fieldName;
        }

        public bool IsUnicode { get; }

        public string DataType { get; }

        public string FieldName { get; }
    }
}
