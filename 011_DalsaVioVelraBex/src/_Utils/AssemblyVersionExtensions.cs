using System;
using System.Reflection;

namespace DalsaVio.Utils.Version
{
	public static class AssemblyVersionExtensions
	{
		/// <summary>
		/// The product version of the assembly: its file version when it has one, else its
		/// assembly version.
		/// </summary>
		public static System.Version ExtractVersionFromDalsavioAssembly(this Assembly assembly)
		{
			AssemblyFileVersionAttribute fileVersion = (AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyFileVersionAttribute));
			return fileVersion != null ? new System.Version(fileVersion.Version) : assembly.GetName().Version;
		}
	}
}
