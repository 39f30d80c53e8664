/*
 * A concrete version without a culture: passing null leaves CultureInfo null and the culture part
 * of the string empty.
 */
using System;

namespace TestDrawFactory {
		
	[Serializable()]public class Version : AbstractVersion {
		public Version(int majorVersion, int minorVersion, int build, int updateVersion, string applicationName) : base(majorVersion,minorVersion,build,updateVersion,applicationName,null) {}
	}
}
