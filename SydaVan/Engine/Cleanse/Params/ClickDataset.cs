/*
 * A plain data holder describing one dataset: its description, code, sub-category, priority and
 * match level. The parameterless constructor lets XmlSerializer create instances before filling in
 * their properties.
 */
namespace SydaVan.Engine.Cleanse.Params
{
    using Enums;

    public class ClickDataset
    {
        private string _description;
        private string _code;
        /// <summary>
        /// Stored as a single byte, so values range from 0 to 255.
        /// </summary>
        private byte _sub_category;
        private int _priority;
        private MatchLevel _level;

        // Used for XML deserialisation
        public ClickDataset() { }

        /// <summary>
        /// Priority and SubCategory stay 0, and Level keeps the enum's default value.
        /// </summary>
        public ClickDataset(string description, string code)
        {
            this.Description = description;
            this.Code = code;
        }

        public ClickDataset(string description, string code, int priority, MatchLevel level)
        {
            this.Description = description;
            this.Code = code;
            this.Priority = priority;
            this.Level = level;
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        public byte SubCategory
        {
            get { return _sub_category; }
            set { _sub_category = value; }
        }

        /// <summary>
        /// Orders datasets in ApplicationParams, where lower values come first.
        /// </summary>
        public int Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }

        public MatchLevel Level
        {
            get { return _level; }
            set { _level = value; }
        }
    }
}
