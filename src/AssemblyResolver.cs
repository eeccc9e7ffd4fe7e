/*
 * Hooks the domain's assembly-resolve event once, so that a failed load by full name is answered
 * from assemblies already loaded.
 */
using System;
using System.Reflection;

namespace Agilent.BasebandStudio.N5120.Remoting
{
	/// <summary>
	/// Resolves external assemblies.
	/// </summary>
	class AssemblyResolver
	{
		static bool initialized = false;
		internal static void Init()
		{
			if (!initialized)
			{
				AppDomain.CurrentDomain.AssemblyResolve+= new ResolveEventHandler(CurrentDomain_AssemblyResolve);
				initialized = true;
			}
		}

		private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
		{
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			foreach (Assembly assembly in assemblies)
			{
				// Only an exact full-name string match counts, so a request by partial name falls
				// through to null and the load still fails.
				if (assembly.FullName == args.Name)
				{
					return assembly;
				}
			}
			return null;
		}
	}
}
