/*
 * Maps enum values to and from the text of their Description attribute, falling back to the member
 * name when a member has no description.
 */
namespace SydaVan.Engine.Cleanse.Params
{
    using System;
    using System.ComponentModel;
    using System.Reflection;

    public static class EnumHelper
    {
        /// <summary>
        /// Gets Description attribute enumeration value
        /// </summary>
        /// <param name="value">Enum value</param>
        /// <returns>Description string</returns>
        public static string GetDescription(this Enum value)
        {
            // Looks up the field named by the value. A value that is not a single named member,
            // such as an undefined number, has no field, so GetField returns null and the call
            // throws.
            DescriptionAttribute[] attributes = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attributes.Length == 0)
                return value.ToString();
            else
                return attributes[0].Description;
        }

        /// <summary>
        /// Returns Enum with Description property set
        /// </summary>
        /// <typeparam name="T">Enum type</typeparam>
        /// <param name="description">property value to search for in all Description attributes</param>
        public static T GetValueFromDescription<T>(string description)
        {
            var type = typeof(T);
            if (!type.IsEnum)
            {
                throw new ArgumentException();
            }

            foreach (var field in type.GetFields())
            {
                // Members with a Description match only by that text, not by name, while members
                // without one match by name. Comparison is exact, and the first match in
                // declaration order is returned.
                if (Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) is DescriptionAttribute attribute)
                {
                    if (attribute.Description == description)
                        return (T)field.GetValue(null);
                }
                else
                {
                    if (field.Name == description)
                        return (T)field.GetValue(null);
                }
            }

            throw new ArgumentException("Not found.", nameof(description));
        }
    }
}
