/*
 * Describes an action that stands for another action, pointed to by Guid. Every change to that
 * Guid passes through the MemberChanging event, and its handlers can cancel the change. The object
 * reports an action dependency and keeps the dependency object only when that object's Guid
 * matches the reference. The label joins a localized statement prefix with the converter's display
 * text for the Guid, and the XML holds the Guid and a file name built from it.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.StatementGuidTypeConverters;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes
{
	/// <summary>
	/// Class <c>DummyAction</c>.
	///
	/// </summary>
	[ImageName("policy_script_action")]
	public sealed class DummyAction : Action, IReferencedStatement, INotifyMemberChanging
	{
		#region members

		[Browsable(false)]
		private IStackable _DependsOn;

		private bool _isReferencedStatementValid = true;

		private Guid _ActionReferenceGuid = Guid.Empty;

		#endregion

		#region event

		[Browsable(false)]
		public event MemberChangingEventHandler MemberChanging;

		#endregion

		/// <summary>
		/// Replaces every current handler with the given one instead of adding to them; passing
		/// null leaves no handler.
		/// </summary>
		public void UpdateMemberChangingHandler(MemberChangingEventHandler newMemberChanging)
		{
			MemberChanging = newMemberChanging;
		}

		/// <summary>
		/// Raises the event synchronously and allows the change unless a handler sets Cancel; with
		/// no handler it always allows it.
		/// </summary>
		private bool CanChangeMember(string info, object newvalue, object oldvalue)
		{
			var memberChanging = new MemberChangingEventArgs(info, newvalue, oldvalue);

			if (MemberChanging != null)
			{
				MemberChanging(this, memberChanging);
			}

			return !memberChanging.Cancel;
		}

		#region constructor

		public DummyAction()
		{
		}

		public DummyAction(DummyAction action)
			: base(action)
		{
			if (action == null)
				throw new ArgumentNullException("action");

			// Goes through the setter, so a handler present at this point can still veto the copy.
			ReferenceGuid = action.ReferenceGuid;
		}

		#endregion

		#region properties

		[System.ComponentModel.Browsable(false)]
		public bool IsReferencedStatementValid { get { return _isReferencedStatementValid; } set { _isReferencedStatementValid = value; } }

		[EnumDisplayControlAttribute(
			 new string[] { "policy_script_action", "policy_script_action", "policy_script_action" }
			, typeof(EnumDisplayControl)
			, true
			, false
			, false
			, false
			)]
		[TypeConverter(typeof(SKActionGuidTypeConverter))]
		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[LocalizableName("Action Reference")]
		[Rank(0)]
		public Guid ReferenceGuid
		{
			get
			{
				return _ActionReferenceGuid;
			}
			set
			{
				// On a veto the old Guid stays and nothing signals the caller.
				if (CanChangeMember("ReferenceGuid", value, _ActionReferenceGuid))
				{
					_ActionReferenceGuid = value;
				}
			}
		}

		[Browsable(false)]
		[SkyDiffBrowsable(false)]
		public GpoType DependencyType
		{
			get
			{
				return GpoType.Action;
			}
		}

		[Browsable(false)]
		public override EAction ActionType { get { return _ActionType; } set { _ActionType = value; } }

		[Browsable(false)]
		public override string Label
		{
			get
			{
				return string.Format(CultureInfo.InvariantCulture, "{0} : {1}", DalsaVio._Localization.Messages.GetString("__g_desc_statementaction__", true), ToLabelParameters);
			}
		}

		[Browsable(false)]
		public override string ToLabelParameters
		{
			get
			{
				return SKActionGuidTypeConverter.ConvertTo(ReferenceGuid);
			}
		}

		/// <summary>
		/// Ignores null and any object whose Guid is not ReferenceGuid.
		/// </summary>
		public IStackable DependsOn { get { return _DependsOn; } set { if (value != null && (value.Guid == ReferenceGuid)) { _DependsOn = value; } } }

		#endregion



		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			base.ToXmlCallBack(sender, w);
			XmlUtils.WriteAttribute(this, "ReferenceGuid", this.ReferenceGuid, w);
			// The file name puts the Guid in its hyphenated 36-character form between gpo/Agent/
			// and .srxml.
			XmlUtils.WriteAttribute(this, "ReferencedActionFileName", String.Format(CultureInfo.InvariantCulture, "gpo/Agent/{0}.srxml", this._ActionReferenceGuid), w);
		}
	}
}
