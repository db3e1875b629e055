/*
 * Holds one row-filtering rule: a field position or target, the value to compare, and whether
 * matching rows are kept or dropped.
 */
using System;

namespace SydaVan.Engine.Cleanse.Api
{
    public class Filter
    {
        private int fieldIndex;
        private FilterTarget target;
        private string fieldValue;
        private FilterAction action;

        public int FieldIndex
        {
            get { return this.fieldIndex; }
            set { this.fieldIndex = value; }
        }

        public FilterTarget Target
        {
            get { return this.target; }
            set { this.target = value; }
        }

        public string FieldValue
        {
            get { return this.fieldValue; }
            set { this.fieldValue = value; }
        }

        public FilterAction Action
        {
            get { return this.action; }
            set { this.action = value; }
        }

        public Filter()
        { }

        public Filter(int fieldIndex, string fieldValue, FilterAction action)
        {
            this.FieldIndex = fieldIndex;
            this.FieldValue = fieldValue;
            this.action = action;
        }

        /// <summary>
        /// This overload sets Target instead of FieldIndex, which keeps its default of 0.
        /// </summary>
        public Filter(FilterTarget target, string fieldValue, FilterAction action)
        {
            this.target = target;
            this.FieldValue = fieldValue;
            this.action = action;
        }
    }
}
