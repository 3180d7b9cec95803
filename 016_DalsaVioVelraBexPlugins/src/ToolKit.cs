using System;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Type checks used by the diff.
	/// </summary>
	internal static class ToolKit
	{
		/// <summary>
		/// True when type implements the interface; an open generic interface matches any of its
		/// constructed forms.
		/// </summary>
		public static bool isInterfaceImplemented(Type type, Type interfaceType)
		{
			foreach (Type implemented in type.GetInterfaces())
			{
				if (implemented == interfaceType || (implemented.IsGenericType && implemented.GetGenericTypeDefinition() == interfaceType))
					return true;
			}
			return false;
		}
	}
}
