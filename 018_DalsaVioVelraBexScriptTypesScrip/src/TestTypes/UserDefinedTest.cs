/*
 * Stores a named, user-defined test as a database policy object that holds a collection of child
 * statements. Loading from XML fills the children and sets each child's parent to this test.
 * Saving writes the name, the Guid and the children. Creating the object from database information
 * clones this one, overlays the stored configuration and recomputes the hash. Dependency and
 * antivirus queries are handed to the SKStatement helpers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;
using DalsaVio.VelraBex.Types;
using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes
{
    [ImageName("policy_script_test")]
	public sealed class UserDefinedTest : SKGpo, IInvariantLabel, IStackable, IDependenciesManagedStatement
	{
		#region Constructors

		#region Basic
		public UserDefinedTest() : base()
		{
			// The constructor is the only assignment, because the setter is private, so Children
			// is never null for instances built here.
			Children = new SKStatementCollection();
		}
		#endregion

		#endregion

		#region Properties

		#region Basic
		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[LocalizableName("Name")]
		[Rank(0)]
		public override string Name
		{
			get;
			set;
		}

		[Browsable(false)]
		public ECheck TestType
		{
			get;
			set;
		}
		#endregion

		#region Behaviour
		[Browsable(false)]
		[SkyDiffBrowsable(false)]
		public string InvariantLabel
		{
			get { return "__g_desc_statementtest__"; }
		}

		[Browsable(false)]
		public string Label
		{
			// Joins the localized invariant label and the name with " : ".
			get { return String.Format(CultureInfo.InvariantCulture, "{0} : {1}", Messages.GetString(InvariantLabel, true), Name); }
		}

		[Browsable(false)]
		public IStackable DependsOn
		{
			get;
			set;
		}

		[Browsable(false)]
		public IStackable Parent
		{
			get;
			set;
		}

		#endregion

		#region Specifics
		[Browsable(false)]
		[LocalizableCategory("", 1)]
		public SKStatementCollection Children
		{
			get;
			private set;
		}
		#endregion

		//-- Override dbState
		[Browsable(false)]
		[EnumDisplayControlAttribute(new string[] { "", "generic_notification_edited", "generic_notification_locked" }, typeof(EnumDisplayControl), false, false, true, false)]
		public override EDBState DBState
		{
			get;
		    set;
		}
        #endregion

		public override GpoType GpoType
		{
			get
			{
				return GpoType.Test;
			}
		}

		#region Overrides

		public override SKGpo CreateGpoFromDatabaseInformation()
		{
		    // The order matters. Clone copies this object's state first, LoadConfiguration then
		    // overlays the stored database data, and UpdateMD5 runs last so the hash covers the
		    // final content.
		    var gpo = new UserDefinedTest();
            gpo.Clone(this);
			XmlUtils.LoadConfiguration(gpo, GetDatabaseData());
			gpo.UpdateMD5();
            return gpo;
		}

		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			base.FromXml(node, ev);

			// The children are loaded after the base attributes. Each child then gets this test as
			// its Parent, so a child can reach its container.
			XmlUtils.CallFromXmlFor(this.Children, node);
			if (Children != null)
			{
				foreach (SKStatement child in Children)
				{
					if (child != null)
					{
						child.Parent = this;
					}
				}
			}
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			// Writes its own attributes and does not call the base callback. Name and Guid come
			// before the children collection.
			XmlUtils.WriteAttribute(this, "Name", Name, w);
			XmlUtils.WriteAttribute(this, "Guid", Guid, w);
			XmlUtils.WriteCollectionToXml(Children, w);
		}
		#endregion

		#region Dependencies

		/// <summary>
		/// Collects dependencies into a new list that the caller owns, and an empty list means none
		/// were found.
		/// </summary>
		public ICollection<StatementDependency> ListAllDependencies()
		{
			ICollection<StatementDependency> result = new List<StatementDependency>();

			SKStatement.ListStatementChildDependencies(this, result);

			return result;
		}

		public override bool HasSomeAntivirusReferences()
		{
			// Bases the answer on the children alone.
			return SKStatement.HasSomeAntivirusReferences(Children);
		}
		#endregion

	}
}
