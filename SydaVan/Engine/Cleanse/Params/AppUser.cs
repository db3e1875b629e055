/*
 * Holds the application user's name and company as a nested, expandable group for a property grid,
 * and the class acts as its own type converter.
 */
namespace SydaVan.Engine.Cleanse.Params
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;

    [Serializable]
    [Browsable(true)]
    [TypeConverter(typeof(AppUser))]
    [Description("Expand to change the user settings for the application.")]
    public class AppUser : ExpandableObjectConverter
    {
        private string _name;
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Starts with an empty Company, so the property is not null until it is replaced.
        /// </summary>
        private Company _company = new Company();
        public Company Company
        {
            get { return _company; }
            set { _company = value; }
        }
    }
}
