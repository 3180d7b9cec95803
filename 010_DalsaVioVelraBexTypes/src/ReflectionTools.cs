using System;
using System.Collections;
using System.Reflection;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Copies an object into a new object of another type, by reflection.
	/// </summary>
	internal static class ReflectionTools
	{
		/// <summary>
		/// A new object of the given type, holding the items of source (when both are lists) and the
		/// values of the public properties that both types have.
		/// </summary>
		public static object CopyObject(object source, Type type)
		{
			object target = Activator.CreateInstance(type);
			IList list = target as IList;
			if (list != null && source is IEnumerable)
				foreach (object item in (IEnumerable)source)
					list.Add(item);
			foreach (PropertyInfo to in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!to.CanWrite || to.GetIndexParameters().Length > 0)
					continue;
				PropertyInfo from = source.GetType().GetProperty(to.Name, BindingFlags.Public | BindingFlags.Instance);
				if (from != null && from.CanRead && from.GetIndexParameters().Length == 0 && to.PropertyType.IsAssignableFrom(from.PropertyType))
					to.SetValue(target, from.GetValue(source, null), null);
			}
			return target;
		}
	}
}
