/*
 * Pairs a Guid with a name, both set in the constructor and exposed read-only; the fields are
 * protected, so only subclasses can change them afterwards.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration
{
	public class StackInfo
	{
		[SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
		protected Guid _guid = Guid.Empty;

		[SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
		protected string _name = string.Empty;

		public StackInfo(Guid key, string name)
		{
			_guid = key;
			_name = name;
		}

		public Guid Guid
		{
			get { return _guid; }
		}

		public string Name
		{
			get { return _name; }
		}
	}
}
