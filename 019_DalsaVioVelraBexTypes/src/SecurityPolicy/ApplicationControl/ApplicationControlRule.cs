/*
 * Base for application-control rules that carry a collection of linked application identifiers. By
 * default the rule writes those links as they are. Once EnableApplicationIdentifierResolution has
 * been called, it raises a request whose handler fills path/certificate and hash entries, and
 * writes those entries instead.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.TypeEditors;
using DalsaVio.VelraBex.Types.RuleUtilities;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl
{
	public abstract class ApplicationControlRule : Rule
	{
		#region properties

		[SuppressMessage ("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
		protected ApplicationIdentifierLinkCollection _applicationIdentifiersApplied = new ApplicationIdentifierLinkCollection();

		[SuppressMessage ("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
		[TypeConverter(typeof(ApplicationIdentifierLinkCollectionTypeConverter))]
		[LocalizableName("__g_app_identifiers__")]
		[Rank(2)]
		public ApplicationIdentifierLinkCollection ApplicationIdentifiersApplied
		{
			get { return _applicationIdentifiersApplied; }
			set
			{
				// Null is ignored, so assigning null through the property keeps the current
				// collection.
				if (value != null)
				{
					_applicationIdentifiersApplied = value;
				}
			}
		}

		// Do not serialize. Only used for runtime transfert
		[Browsable(false)]
		private bool _ResolveApplicationIdentifiers;

		// Do not serialize. Only used for runtime transfert
		[Browsable(false)]
		private EventHandler<RequestIdentifierEntriesEventArgs> _RequestIdentifierEntries;

		#endregion properties

		#region constructors

		protected ApplicationControlRule()
		{
		}

		protected ApplicationControlRule(IGroup parentGroup, String description) : base(parentGroup, description)
		{
		}

		protected ApplicationControlRule(Rule application) : base(application)
		{
		}

		#endregion constructors

		#region methods

		public void EnableApplicationIdentifierResolution(EventHandler<RequestIdentifierEntriesEventArgs> requestIdentifierEntriesHandler)
		{
			// Each call adds another subscription, so calling twice makes ToXmlCallBack invoke the
			// handler twice on the same args.
			_ResolveApplicationIdentifiers = true;
			_RequestIdentifierEntries += requestIdentifierEntriesHandler.Invoke;
		}

		#endregion methods

		#region XmlGenerable overrides

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			if (_ResolveApplicationIdentifiers)
			{
				// The args carry the current links as input and start with empty entry collections
				// for the handler to fill.
				RequestIdentifierEntriesEventArgs ev = new RequestIdentifierEntriesEventArgs(_applicationIdentifiersApplied);
				if (_RequestIdentifierEntries != null)
				{
					_RequestIdentifierEntries(this, ev);
				}
				else
				{
					throw new InvalidOperationException("the event to request the entries must be set");
				}
				// Path/certificate entries are written before hash entries, and in this mode the
				// links themselves are not written.
				ev.PathCertEntries.ToXml(w);
				ev.HashEntries.ToXml(w);
			}
			else
			{
				ApplicationIdentifiersApplied.ToXml(w);
			}
		}

		#endregion XmlGenerable overrides
	}
}
