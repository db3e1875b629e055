/*
 * Maps a text back to an enum value of type T. Members with a Description attribute match on that
 * text; other members match on their name.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace SydaVan.Engine.Cleanse.Params
{
	public static class EnumHelper
	{
		#region Methods

		public static T GetValueFromDescription<T>(string description)
		{
			var type = typeof(T);
			// T has no enum constraint, so a non-enum type is rejected here at run time.
			if (!type.IsEnum)
			{
				throw new InvalidOperationException();
			}

			foreach (var field in type.GetFields())
			{
				// Once a member has a Description, its name is no longer matched. For a member
				// named A with Description "B", "B" finds it but "A" does not. The comparison is
				// ordinal and case-sensitive.
				if (Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) is DescriptionAttribute attribute)
				{
					if (attribute.Description == description)
					{
						return (T)field.GetValue(null);
					}
				}
				else
				{
					if (field.Name == description)
					{
						return (T)field.GetValue(null);
					}
				}
			}
			// Reached when no member matches, including an empty or differently cased text.
			throw new ArgumentException("Not found.", nameof(description));
		}

		#endregion Methods
	}
}
