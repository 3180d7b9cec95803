/*
 * Groups the application-control default behavior and the OS whitelisting templates under one
 * reserved id. It reads both from the same XML node, and writes them after its own Id and Lid
 * attributes. The constructor creates both children and forwards change events from the default
 * behavior to the handler stored in NotifyCurrentPanel; template changes are not forwarded.
 * UpdateBrowsableAttrib makes the templates' visibility depend on the default rules behavior.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio.ComponentModel;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl
{
	/// <summary>
	/// Application::Behavior
	/// </summary>
	public class ApplicationControlBehavior : XmlGenerable, IDynamicBrowsable, INotifyMemberChanged, IReservedId, IIdBrowsable
	{
		#region properties

		[LocalizableCategory("__g_app_control_default_behavior_category__")] // Application
		[Rank((int)ApplicationControlDefaultBehavior.EDefaultBehaviorRank.DefaultBehaviorRank)]
		public ApplicationControlDefaultBehavior ApplicationControlDefaultBehavior { get; set; }

		[LocalizableCategory("__g_app_control_whitelisting_os_templates_category__")]
		[Rank((int) ApplicationControlDefaultBehavior.EDefaultBehaviorRank.DefaultBehaviorRank + 1)]
		public ApplicationControlWhiteListingTemplates ApplicationControlWhiteListingTemplates { get; set; }

		#endregion properties

		#region constructor

		public ApplicationControlBehavior()
		{
			ApplicationControlDefaultBehavior = new ApplicationControlDefaultBehavior();
			// The subscription is made once, for the child created here; an
			// ApplicationControlDefaultBehavior assigned later through the property is not
			// subscribed.
			ApplicationControlDefaultBehavior.MemberChanged += ApplicationControlDefaultBehavior_MemberChanged;

			ApplicationControlWhiteListingTemplates = new ApplicationControlWhiteListingTemplates();
		}

		private void ApplicationControlDefaultBehavior_MemberChanged(object sender, ComponentModel.MemberChangedEventArgs e)
		{
			// With no handler set, the change is dropped; otherwise the same event args, naming
			// the changed member, are passed on with this object as sender.
			if (NotifyCurrentPanel != null)
			{
				NotifyCurrentPanel(this, e);
			}
		}

		[Browsable(false)]
		public MemberChangedEventHandler NotifyCurrentPanel { get; set; }

		#endregion constructor

		#region methods

		public void UpdateBrowsableAttrib(object sender, BrowsableAttributeEventArgs e)
		{
			if (e == null || String.IsNullOrEmpty(e.Name))
			{
				return;
			}
			// Only a templates sender is decided here: its items are shown only when
			// DefaultRulesBehavior is ForbidExecution, and any other sender leaves e.Browsable as
			// it was.
			if (sender as ApplicationControlWhiteListingTemplates != null)
			{
				e.Browsable = ApplicationControlDefaultBehavior.DefaultRulesBehavior == SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums.EDefaultRulesBehavior.ForbidExecution;
			}
		}

		#endregion methods


		#region reservedids members

		[Browsable(false)]
		public long Id { get; set; }

		[Browsable(false)]
		public uint ReservedIdsCount { get { return 1; } } // update this member each time any the above property change

		public Collection<Object> ContainsId(long rid)
		{
			// With ReservedIdsCount of 1, only rid equal to Id matches: for Id 40, rid 40 returns
			// a collection holding this object, while 39 or 41 return null.
			if ((rid < Id) || (rid >= (Id + ReservedIdsCount)))
			{
				return null;
			}

			// rid is valid, return one object of the collection
			return new Collection<object> { this };
		}

		#endregion

		#region XmlGenerable overrides

		#region input

		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			base.FromXml(node, ev);
			XmlUtils.CallFromXmlFor(ApplicationControlDefaultBehavior, node);
			XmlUtils.CallFromXmlFor(ApplicationControlWhiteListingTemplates, node);
		}

		#endregion input

		#region output

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			base.ToXmlCallBack(sender, w);
			// Lid is a fixed string, not derived from any member.
			XmlUtils.WriteAttribute(this, "Id", Id, w);
			XmlUtils.WriteAttribute(this, "Lid", "65280", w);

			ApplicationControlDefaultBehavior.ToXml(w);
			ApplicationControlWhiteListingTemplates.ToXml(w);
		}

		#endregion output

		#endregion
	}
}
