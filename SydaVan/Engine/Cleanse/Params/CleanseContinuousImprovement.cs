/*
 * Stores the continuous improvement program switch, an identifier and an ask flag as one
 * expandable, serializable settings group.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace SydaVan.Engine.Cleanse.Params
{
    [Serializable]
    [TypeConverter(typeof(CleanseContinuousImprovement))]
    [Category("Continuous Improvement Program")]
    [Description("Expand to set continuous improvement program on/off.")]
    public class CleanseContinuousImprovement : ExpandableObjectConverter
    {
        private Guid _id = Guid.Empty;
        /// <summary>
        /// The program starts switched off with Ask on, until a user or a loaded settings file
        /// changes them.
        /// </summary>
        private bool _active = false;
        private bool _ask = true;

        public bool Active
        {
            
            get { return _active; }
            set { _active = value; }
        }

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public bool Ask
        {
            get { return _ask; }
            set { _ask = value; }
        }
        
    }
}
