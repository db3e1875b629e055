/*
 * Holds one field of a fixed-width layout: its name, start position, length, format text and
 * sample data. Each setter stores a new value only when it differs from the current one, then
 * raises PropertyChanged with the property's own name. The five-argument constructor writes the
 * backing fields directly, so building a row raises no events. The default constructor leaves both
 * int values at zero and the three strings null.
 */
using System.ComponentModel;

namespace SydaVan.SwiftBase.DataDefinitions.FileFormatWizard
{
    /// <summary>
    /// A row of a fixed-width field layout that raises PropertyChanged so that bound controls
    /// refresh.
    /// </summary>
    public class FixedFieldDelimitedDataRow : INotifyPropertyChanged
    {
        /// <summary>
        /// Null while nothing has subscribed, which is why each setter checks it before raising.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        public string Field
        {
            get { return this.field; }
            set
            {
                // Only a real change raises the event. Assigning the same value leaves listeners
                // silent.
                if (this.field != value)
                {
                    this.field = value;
                    // The value is stored before the event is raised, so a handler that reads
                    // Field sees the new value.
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Field"));
                    }
                }
            }
        }

        public int Start
        {
            get { return start; }
            set
            {
                // For example, changing Start from 0 to 5 raises "Start" once, and setting 5 again
                // raises nothing.
                if (start != value)
                {
                    start = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Start"));
                    }
                }
            }
        }

        public int Length
        {
            get { return len; }
            set
            {
                if (len != value)
                {
                    len = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Length"));
                    }
                }
            }
        }

        public string Format
        {
            get { return format; }
            set
            {
                // String != compares contents, not references, so an equal string built elsewhere
                // raises no event.
                if (format != value)
                {
                    format = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("Format"));
                    }
                }
            }
        }

        public string SampleData
        {
            get { return data; }
            set
            {
                if (data != value)
                {
                    data = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged(this, new PropertyChangedEventArgs("SampleData"));
                    }
                }
            }
        }
        ///---------------------
        ///Default Constructor
        ///---------------------
        public FixedFieldDelimitedDataRow()
        {
        }
        ///---------------------
        ///Constructor
        ///---------------------
        public FixedFieldDelimitedDataRow(string field, int start, int len, string format, string data)
        {
            // Assigning the backing fields rather than the properties means no PropertyChanged
            // fires during construction.
            this.field = field;
            this.start = start;
            this.len = len;
            this.format = format;
            this.data = data;
        }
        ///
        ///Local variables
        ///
        private string field;
        /// <summary>
        /// Neither start nor len is range-checked, so negative or overlapping values are kept as
        /// given.
        /// </summary>
        private int start;
        private int len;
        private string format;
        private string data;
    }
}
