/*
 * Test statement that points at another test by Guid, serves as a Test dependency through
 * IReferencedStatement, and lets listeners veto a change of that Guid. The ReferenceGuid setter
 * raises MemberChanging through CanChangeMember and stores the value only if no handler cancelled
 * it. DependsOn accepts only a statement whose Guid equals the current reference. When written to
 * XML, it adds the reference Guid and a derived file path after the base Guid attribute.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using DalsaVio._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;
using CompMod = DalsaVio.ComponentModel;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.StatementGuidTypeConverters;
namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes
{
	using _Controls = DalsaVio._Controls;
	public class DummyTest : Test, IReferencedStatement, DalsaVio.ComponentModel.INotifyMemberChanging
	{
		public DummyTest()
			:base()
		{
		}

		public DummyTest(DummyTest test)
			:base(test)
		{
			if (null == test)
				throw new ArgumentNullException("test");
			// The base copy constructor has already cloned Name and the children. The reference is
			// copied through the setter, but a new instance has no MemberChanging handler yet, so
			// the copy is never cancelled.
			this.ReferenceGuid = test.ReferenceGuid;
		}

		#region Reference management
		[Browsable(false)]
		public bool IsReferencedStatementValid { get { return _isReferencedStatementValid; } set { _isReferencedStatementValid = value; } }
		private bool _isReferencedStatementValid = true;

		[EnumDisplayControlAttribute(new string[] { "policy_script_test", "policy_script_test", "policy_script_test" }, typeof(_Controls.EnumDisplayControl), true, false, false, false)]
		[TypeConverter(typeof(SKTestGuidTypeConverter))]
		[LocalizableCategoryAttribute("Properties", 0, "generic_action_settings")]
		[LocalizableName("Test Reference")]
		[RankAttribute(4)]
		public Guid ReferenceGuid
		{
			get
			{
				return _TestReferenceGuid;
			}
			set
			{
				//event management
				if (CanChangeMember("ReferenceGuid", value, _TestReferenceGuid))
				{
					_TestReferenceGuid = value;
				}
			}
		}

		private Guid _TestReferenceGuid = Guid.Empty;

		[Browsable(false)]
		[SkyDiffBrowsable(false)]
		public GpoType DependencyType { get { return GpoType.Test; } }

		[Browsable(false)]
		private IStackable _DependsOn;


		#endregion

		[Browsable(false)]
		public override ECheck TestType {get;set;}

		[Browsable(false)]
		public override string InvariantLabel
		{
			get
			{
				return "__g_desc_statementtest__";
			}
		}
		[Browsable(false)]
		public override string Label
		{
			get
			{

				// Produces "<localized label> : <text>", where the text is what
				// SKTestGuidTypeConverter gives for ReferenceGuid.
				return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} : {1}", global::DalsaVio._Localization.Messages.GetString(InvariantLabel, true), this.ToLabelParameters);
			}
		}
		[Browsable(false)]
		public override string ToLabelParameters
		{
			get
			{
				return SKTestGuidTypeConverter.ConvertTo(this.ReferenceGuid);
			}
		}
		public IStackable DependsOn
		{
			get
			{
				return this._DependsOn;
			}
			set
			{
				// A null value, or one whose Guid differs from ReferenceGuid, is ignored and the
				// previous value is kept; a later change of ReferenceGuid does not clear it.
				if (null != value && value.Guid == this.ReferenceGuid)
					this._DependsOn = value;
			}
		}
		
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			base.ToXmlCallBack(sender, w);
			XmlUtils.WriteAttribute(this, "ReferenceGuid", _TestReferenceGuid.ToString(), w);
			// For reference Guid G this writes "gpo/Agent/G.srxml", with G in the default
			// hyphenated form; Guid.Empty gives a path of all zeros.
			XmlUtils.WriteAttribute(this, "ReferencedTestFileName", string.Format(System.Globalization.CultureInfo.InvariantCulture, "gpo/Agent/{0}.srxml", _TestReferenceGuid), w);
		}
		#region INotifyMemberChanging Members

		[Browsable(false)]
		public event CompMod.MemberChangingEventHandler MemberChanging;

		/// <param name="newMemberChanging"></param>
		public void UpdateMemberChangingHandler(CompMod.MemberChangingEventHandler newMemberChanging)
		{
			// Assignment replaces every current subscriber with the given handler instead of
			// adding to them, and null removes them all.
			MemberChanging = newMemberChanging;
		}

		bool CanChangeMember(string info, object newvalue, object oldvalue)
		{
			CompMod.MemberChangingEventArgs mc = new CompMod.MemberChangingEventArgs(info, newvalue, oldvalue);
			if (null != MemberChanging)
			{
				// All handlers share one args object, and any of them can set Cancel; with no
				// handler attached the change is always allowed.
				MemberChanging(this, mc);
			}
			return !mc.Cancel;
		}
		#endregion
	}
}
