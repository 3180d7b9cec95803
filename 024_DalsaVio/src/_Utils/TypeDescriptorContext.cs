/*
 * Bare ITypeDescriptorContext that only carries the object whose property is being converted;
 * PropertyHandlerInfo passes it to TypeConverter calls. Every other member returns null or false,
 * or does nothing.
 */
using System;
using System.ComponentModel;

namespace DalsaVio._Utils {
	public sealed class TypeDescriptorContext : ITypeDescriptorContext
	{

		object _Instance;

		public TypeDescriptorContext(object instance)
		{
			_Instance = instance;
		}

		public void OnComponentChanged()
		{
		}

		public IContainer Container
		{
			get
			{
				return null;
			}
		}

		public bool OnComponentChanging()
		{
			return false;
		}

		public object Instance
		{
			get
			{
				return _Instance;
			}
		}

		public PropertyDescriptor PropertyDescriptor{
			get
			{
				return null;
			}
		}

		public object GetService(Type serviceType)
		{
			return null;
		}
	}
}
