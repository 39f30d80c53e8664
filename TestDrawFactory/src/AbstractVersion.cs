/*
 * Stores version numbers, an application name and a culture, and defines equality by text.
 * VersionAsString joins the fields, and Equals, GetHashCode and both operators compare or hash
 * that string, so a subclass that overrides it also changes equality.
 */
using System;
using System.Globalization;

namespace TestDrawFactory {
	[Serializable()]public abstract class AbstractVersion : IVersionable {
		private int majorVersion;
		private int minorVersion;
		private int build;
		private int updateVersion;
		private string applicationName; 
		private string cultureInfoName; // stores CultureInfo.Name
		private CultureInfo cultureInfo;

		public AbstractVersion(int majorVersion, int minorVersion, int build, int updateVersion, string applicationName, CultureInfo cultureInfo)	{
			// A null name or culture becomes empty text, so VersionAsString never concatenates
			// null; the cultureInfo field itself still stays null.
			if(applicationName == null) this.applicationName = ""; else this.applicationName = applicationName;
			if(cultureInfo == null) cultureInfoName = "";
			else cultureInfoName = cultureInfo.Name;
			  
			this.majorVersion = majorVersion;
			this.minorVersion = minorVersion;
			this.updateVersion = updateVersion;
			this.build = build;
			this.cultureInfo = cultureInfo;
			
		}
		
		#region properties
		public int MajorVersion { get { return majorVersion; } }
		public int MinorVersion { get { return minorVersion; } }
		public int Build { get { return build; } }
		public int UpdateVersion { get { return updateVersion; } }
		public CultureInfo CultureInfo { get { return cultureInfo; } }
		public string ApplicationName { get { return applicationName; } }
		
		
		/// <summary>
		/// Default implemenatation as ApplicationName MajorVersion.MinorVersion.Build.UpdateVersion Culture
		/// </summary>
		// derived classes can format their version string in another way
		public virtual string VersionAsString { get { return applicationName + " " + majorVersion.ToString()+"."+minorVersion.ToString()+"."+build+"."+updateVersion.ToString() + " " + cultureInfoName; } }

		
		#endregion
		#region methods

		/// <summary>
		/// Hashes the same string that Equals compares, so equal versions always get equal hash
		/// codes.
		/// </summary>
		public override int GetHashCode() { return  VersionAsString.GetHashCode(); }

		public override bool Equals(object o) {
			AbstractVersion other = o as AbstractVersion;
			// Casting to object avoids calling the overloaded == and recursing; a null argument or
			// one that is not an AbstractVersion gives false.
			if((object)other != null && other.VersionAsString == VersionAsString) return true;
			
			return false;
		}
		
		public static bool operator==(AbstractVersion v1, AbstractVersion v2) {
			// Two nulls are equal; a null left side with a non-null right side is not.
			if((object)v1 == null) return (object)v2 == null;
			return v1.Equals(v2);
		}
		public static bool operator!=(AbstractVersion v1, AbstractVersion v2) { return !(v1 == v2); }
		#endregion
	}

}
