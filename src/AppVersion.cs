/*
 * Supplies the assembly version from a constant, because attribute arguments must be compile-time
 * constants.
 */
[assembly: System.Reflection.AssemblyVersion(Agilent.BasebandStudio.N5103.AppVersion.Version)]

namespace Agilent.BasebandStudio.N5103
{
	class AppVersion
	{
		public const string Version = "1.3.6.0";
		public AppVersion()	{}
	}
}
