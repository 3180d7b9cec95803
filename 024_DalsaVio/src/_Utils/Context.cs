/*
 * ITypeDescriptorContext handed to UITypeEditor.EditValue by PropertyHandlerInfo.EditValue. It
 * carries the edited object as Instance and the handler that created it. All interface members
 * except Instance only write a Trace line and return null, false or nothing.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace DalsaVio._Utils {
	public sealed class Context : ITypeDescriptorContext
	{
		object _Instance;
		private PropertyHandlerInfo _PropertyHandler;

		public Context(PropertyHandlerInfo propertyhandler, object instance)
		{
			_PropertyHandler = propertyhandler;
			_Instance = instance;
		}

		/// <summary>
		/// Leaves Instance and PropertyHandler null; afterwards only PropertyHandler can be set.
		/// </summary>
		public Context()
		{
		}

		public PropertyHandlerInfo PropertyHandler
		{
			get
			{
				return _PropertyHandler;
			}
			set
			{
				_PropertyHandler = value;
			}
		}

		#region ITypeDescriptorContext Membres

		public void OnComponentChanged()
		{
			Trace.WriteLine("Context::OnComponentChanged", "[:::CONSOLE:::]");
		}

		public IContainer Container
		{
			get
			{
				Trace.WriteLine("Context::get_Container", "[:::CONSOLE:::]");
				return null;
			}
		}

		public bool OnComponentChanging()
		{
			Trace.WriteLine("Context::OnComponentChanging", "[:::CONSOLE:::]");
			return false;
		}

		public object Instance
		{
			get
			{
				return _Instance;
			}
		}

		public PropertyDescriptor PropertyDescriptor
		{
			get
			{
				Trace.WriteLine("Context::get_PropertyDescriptor", "[:::CONSOLE:::]");
				return null;
			}
		}

		#endregion

		#region IServiceProvider Membres

		public object GetService(Type serviceType)
		{
			Trace.WriteLine("Context::GetService", "SR_CONSOLE");
			return null;
		}

		#endregion
	}
}
