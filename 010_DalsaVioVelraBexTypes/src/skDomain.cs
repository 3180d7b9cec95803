using System.ComponentModel;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Plugins;
using DalsaVio.VelraBex._Types.Cipher;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// A skDomain contains security policies, agent configurations, management
	/// settings, encypher policies, and any other configuration element connected to a
	/// real skDomain created with CS3G console.
	/// </summary>
	public class skDomain : skEntity
	{
		AntiVirusConfCollection _avCollection = new AntiVirusConfCollection();
		/// <summary>
		/// Contains anti virus configurations.
		/// </summary>
		[Browsable(false)]
		public AntiVirusConfCollection AvCollection
		{
			// Read-only; the antivirus collection cannot be replaced, only changed in place.
			get
			{
				return _avCollection;
			}
		}

		CipherPolicyCollection _CipherCollection = new CipherPolicyCollection();
		/// <summary>
		/// Contains encypher policies.
		/// </summary>
		[Browsable(false)]
		public CipherPolicyCollection CipherCollection
		{
			get
			{
				return _CipherCollection;
			}
			set
			{
				_CipherCollection = value;
			}
		}

		AgentConfigurationCollection _Configurations = new AgentConfigurationCollection();
		/// <summary>
		/// Contains agent configurations.
		/// </summary>
		[Browsable(false)]
		public AgentConfigurationCollection Configurations
		{
			get
			{
				return _Configurations;
			}
			set
			{
				_Configurations = value;
			}
		}

		PolicyCollection _Policies = new PolicyCollection();
		/// <summary>
		/// Contains security policies.
		/// </summary>
		[Browsable(false)]
		public PolicyCollection Policies
		{
			get
			{
				return _Policies;
			}
			set
			{
				_Policies = value;
			}
		}

		skAgentMngt _agentMngt = new skAgentMngt();
		/// <summary>
		/// Contains agent management settings.
		/// </summary>
		[Browsable(false)]
		public skAgentMngt AgentMngt
		{
			get
			{
				return _agentMngt;
			}
			set
			{
				_agentMngt=value;
			}
		}

		#region PLUGINS
		private skStatementCollection _UserDefinedTests = new skStatementCollection();
		/// <summary>
		/// User defined test plugins.
		/// </summary>
		[Browsable(false)]
		public skStatementCollection UserDefinedTests
		{
			get { return _UserDefinedTests; }
			set { _UserDefinedTests = value; }
		}

		private skStatementCollection _UserDefinedActions = new skStatementCollection();
		/// <summary>
		/// User defined actions plugins.
		/// </summary>
		[Browsable(false)]
		public skStatementCollection UserDefinedActions
		{
			get { return _UserDefinedActions; }
			set { _UserDefinedActions = value; }
		}

		private skStatementCollection _UserDefinedBatchs = new skStatementCollection();
		/// <summary>
		/// User defined batches plugins.
		/// </summary>
		[Browsable(false)]
		public skStatementCollection UserDefinedBatchs
		{
			get { return _UserDefinedBatchs; }
			set { _UserDefinedBatchs = value; }
		}
		#endregion

	}
}
