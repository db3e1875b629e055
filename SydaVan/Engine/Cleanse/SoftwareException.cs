using System;

namespace SydaVan.Engine.Cleanse
{
	/// <summary>
	/// A fault in the program's own set-up, as opposed to one in the user's data.
	/// </summary>
	public class SoftwareException : Exception
	{
		public SoftwareException (string message) : base (message)
		{
		}

		/// <summary>
		/// The program may not reach a folder or file it needs.
		/// </summary>
		public static SoftwareException InvalidSecurity (string message)
		{
			return new SoftwareException (message);
		}
	}
}
