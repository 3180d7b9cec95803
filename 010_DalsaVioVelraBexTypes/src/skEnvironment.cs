using System.ComponentModel;
using DalsaVio._Controls;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// This class stores an skEnvironment.
	/// A skEnvironment contains agents that share the same security policies.
	/// It can also contain other skEnvironments.
	/// </summary>
	public sealed class skEnvironment : skDomain
	{
		MasterCollection _Masters = new MasterCollection();
		/// <summary>
		/// Contains the management servers of this skEnvironment.
		/// </summary>
		[Browsable(false)]
		public MasterCollection Masters
		{
			get
			{
				return _Masters;
			}
			set
			{
				_Masters = value;
			}
		}

		#region old sku specific options
		/// <summary>
		/// Option_2 and AdvancedAgentCollection share one field; both names read and write the same
		/// value.
		/// </summary>
		bool _AdvancedAgentCollection = false;
		/// <summary>
		/// Is advanced agent collection enabled?
		/// </summary>
		/// <remarks>This option is provided for maintenance purpose and should not be enabled. 
		/// Switch to advanced collection will prevent from agent log messages</remarks>
		[Browsable(false)]
		public override object Option_2
		{
			get
			{
				return _AdvancedAgentCollection;
			}
			set
			{
				// Throws if the value is not a boxed bool.
				_AdvancedAgentCollection = (bool)value;
			}
		}

		/// <summary>
		/// Is advanced agent collection enabled?
		/// </summary>
		/// <remarks>This option is provided for maintenance purpose and should not be enabled. 
		/// Switch to advanced collection will prevent from agent log messages</remarks>
		[Browsable(false)]
		public bool AdvancedAgentCollection
		{
			get
			{
				return _AdvancedAgentCollection;
			}
			set
			{
				_AdvancedAgentCollection = value;
			}
		}
		#endregion
	}
}
