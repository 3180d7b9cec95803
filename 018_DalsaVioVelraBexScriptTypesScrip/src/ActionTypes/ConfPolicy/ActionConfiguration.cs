/*
 * Describes an action that refers to an agent configuration by its Guid. Its path is fixed, it
 * reports itself as depending on an agent configuration, and it accepts a dependency object only
 * when that object's Guid equals the reference. The label turns the Guid into display text through
 * the same converter that the editor uses.
 */
using System;
using System.ComponentModel;
using System.Xml;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio._Utils;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.StatementGuidTypeConverters;
using DalsaVio._Controls;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes.ConfPolicy
{
	/// <summary>
	/// Action ActionConfiguration
	/// </summary>
	public class ActionConfiguration : ActionGuid, IReferencedStatement
	{
		#region properties

		[Browsable(false)]
		public override string Path
		{
			get { return "gpo/Agent"; }
		}

		[Browsable(false)]
		private IStackable _DependsOn;

		/// <summary>
		/// Starts valid; other code can clear the flag through the public property.
		/// </summary>
		private bool _isReferencedStatementValid = true;

		[Browsable(false)]

		public bool IsReferencedStatementValid { get { return _isReferencedStatementValid; } set { _isReferencedStatementValid = value; } }


		[TypeConverter(typeof(SKAgentConfigurationGuidTypeConverter))]
		[EnumDisplayControlAttribute(null, typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[LocalizableName("Name")]
		[Rank(1)]
		public override Guid ReferenceGuid
		{
			get
			{
				return _ReferenceGuid;
			}
			set
			{
				_ReferenceGuid = value;
			}
		}

		[Browsable(false)]
		[SkyDiffBrowsable(false)]
		public GpoType DependencyType
		{
			get
			{
				return GpoType.AgentConfiguration;
			}
		}

		/// <summary>
		/// The setter silently ignores null and any object whose Guid differs from ReferenceGuid,
		/// so the reference must be set before the dependency is attached.
		/// </summary>
		public IStackable DependsOn { get { return _DependsOn; } set { if (value != null && (value.Guid == ReferenceGuid)) { _DependsOn = value; } } }

		[Browsable(false)]
		public override string ToLabelParameters
		{
			get
			{
				// Falls back to an empty string when the converter returns null for the Guid.
				return SKAgentConfigurationGuidTypeConverter.ConvertTo(_ReferenceGuid) ?? "";
			}
		}
		#endregion

		#region constructors
		public ActionConfiguration()
		{
		}

		public ActionConfiguration(ActionConfiguration action)
			: base(action)
		{
		}
		#endregion

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			base.ToXmlCallBack(sender, w);
			XmlUtils.WriteAttribute(this, "ConfPath", ConfPath, w);
		}
	}
}
