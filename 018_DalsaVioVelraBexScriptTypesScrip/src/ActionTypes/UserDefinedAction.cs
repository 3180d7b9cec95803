/*
 * Describes a named user action that holds child statements and is itself stored as an action-type
 * GPO. Loading from XML fills the children and points each one back at this object, and writing
 * emits only the name, the Guid and the children. Dependencies and antivirus references are both
 * found by walking the children, and a fresh copy can be rebuilt from the database text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio.Utils.FileDialog;
using DalsaVio._Utils;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Wizards.BatchPanel.Converter;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes
{
	/// <summary>
	/// Class <c>UserDefinedAction</c>.
	///
	/// </summary>

	[ImageName("policy_script_action")]
	public class UserDefinedAction : SKGpo, IStackable, IDependenciesManagedStatement
	{
		#region constructor

		public UserDefinedAction()
		{
			// Children is set once here and has a private setter, so code in this class never
			// finds it null.
			Children = new SKStatementCollection();
		}

		#endregion

		#region properties

		[EnumDisplayControlAttribute(
		   new string[] { "", "generic_notification_edited", "generic_notification_locked" }
		 , typeof(EDBState)
		 , typeof(EnumDisplayControl)
		 , false
		 , false
		 , true
		 , false
		 )]
		[Browsable(false)]
		public override EDBState DBState { get; set; }

		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[LocalizableName("Name")]
		[Rank(0)]
		public override string Name
		{
			get;
			set;
		}

		[Browsable(false)]
		public EAction ActionType { get; set; }

		[Browsable(false)]
		public IStackable DependsOn { get; set; }

		/// <summary>
		/// Gets or sets the children.
		/// </summary>
		/// <value>The children.</value>
		[LocalizableCategory("", 1)]
		[Browsable(false)]
		public SKStatementCollection Children { get; private set; }

		/// <summary>
		/// Gets or sets the parent.
		/// </summary>
		/// <value>The parent.</value>
		[Browsable(false)]
		public IStackable Parent { get; set; }

		[Browsable(false)]
		public string Label { get { return String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} : {1}", Messages.GetString("__g_desc_statementaction__", true), Name); } }

		public override GpoType GpoType
		{
			get
			{
				return GpoType.Action;
			}
		}

		#endregion

		#region CreateGpoFromDatabaseInformation

		public override SKGpo CreateGpoFromDatabaseInformation()
		{
			var gpo = new UserDefinedAction();
			// Clones this object first so that the database XML loaded next overwrites the cloned
			// values; the MD5 is computed last, from the final state.
			gpo.Clone(this);
			XmlUtils.LoadConfiguration(gpo, GetDatabaseData(), null);
			gpo.UpdateMD5();
			return gpo;
		}

		#endregion

		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			base.FromXml(node, ev);
			XmlUtils.CallFromXmlFor(Children, node);
			if (Children != null)
			{
				foreach (SKStatement child in Children)
				{
					if (child != null)
					{
						// Sets each loaded child's Parent to this object; null entries are
						// skipped.
						child.Parent = this;
					}
				}
			}
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			// Does not call the base writer, so only these two attributes and the children are
			// written.
			XmlUtils.WriteAttribute(this, EStatementConstants.NAME, Name, w);
			XmlUtils.WriteAttribute(this, EStatementConstants.GUID, Guid, w);
			XmlUtils.WriteCollectionToXml(Children, w);
		}

		public ICollection<StatementDependency> ListAllDependencies()
		{
			var dependencies = new List<StatementDependency>();
			// Fills the list by walking the children.
			SKStatement.ListStatementChildDependencies(this, dependencies);
			return dependencies;
		}

		public override bool HasSomeAntivirusReferences()
		{
			return SKStatement.HasSomeAntivirusReferences(Children);
		}
	}
}
