/*
 * Declares the read-only version data that AbstractVersion implements: numeric parts, display
 * string, culture and application name.
 */
using System.Globalization;

namespace TestDrawFactory {
	internal interface IVersionable  {
		#region properties
		int MajorVersion { get; }
		int MinorVersion { get; }
		int Build { get; }
		int UpdateVersion { get; }
		string VersionAsString { get; }
		CultureInfo CultureInfo { get; }
		string ApplicationName { get; }
		#endregion
	}
}
