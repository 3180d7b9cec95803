/*
 * Models one application protection rule. It holds a filename pattern, file, network and registry
 * sub-collections, and launch, protection and copy-paste settings, and shows as one list-view row
 * edited through property attributes. When the name is the wildcard, the setters force launching
 * to Allowed. When the name is one to five characters long, they force protection to Enabled. Both
 * setters read the current name, so the name must be set before them. FromXml and ToXmlCallBack
 * persist the rule. ToConfXml with arguments writes the runtime configuration, adding
 * blocked-application and installer entries to a copy of the file collection.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;

using DalsaVio.VelraBex._Kernel;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Logs;
using DalsaVio._Types;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{ 
	public sealed class ApplicationRule : Rule , IComparable
	{
		private ApplicationFilename _ApplicationName = new ApplicationFilename ();
		/// <summary>
		/// Every constructor replaces these initial collections. Init creates ones bound to this
		/// rule, and the copy constructor assigns copies through the property setters.
		/// </summary>
		private ApplicationRegistryConfCollection _RegistryConfig = new ApplicationRegistryConfCollection();
		private ApplicationNetworkConfCollection _NetworkConfs = new ApplicationNetworkConfCollection() ;
		private ApplicationFileConfCollection _FileConfig =  new ApplicationFileConfCollection();
		private eEnabledDisabled _ProtectAppli = eEnabledDisabled.Enabled;
		private eLaunchAllowedDenied _LaunchAllowed;
		private eCopyPaste _CopyAndPaste;

		[LocalizableName("__g_column_log__")]
		[Rank(10)]
		[TypeConverter(typeof(RuleLIDTypeConverter))]
		[LocalizableCategory("__g_column_log__", 3, 199)]
		[Editor (typeof (RuleLIDTypeEditor),typeof(UITypeEditor))]
		public RuleLID Lid
		{
			get {return _Lid;}
			set {_Lid = value;}
		}

		/// <summary>
		/// The rule's identity is its real filename. A null name object reads as null, and setting
		/// it then does nothing.
		/// </summary>
		public override string rulename 
		{ 
			get 
			{
				if (_ApplicationName != null)
					return this._ApplicationName.ApplicationRealFilename;
				return null;
			}
			set 
			{ 
				if (_ApplicationName != null)
					this._ApplicationName.ApplicationRealFilename = value;
			}
		}
		
		[LocalizableName("__g_column_application__")]
		[Rank(2)]
		[TypeConverter (typeof (ApplicationFilenameTypeConverter))]
		public ApplicationFilename ApplicationName
		{
			get 
			{
				return _ApplicationName;
			}
			set
			{
				ApplicationFilename af = value as ApplicationFilename;

				// The new name is checked against the whole policy's application rules only when
				// the rule already belongs to a group.
				if (ParentRuleGroup != null)
				{
					ParentRuleGroup.ParentCollection.ParentPolicy.ApplicationRules.RuleExist(af.ApplicationRealFilename);
				}
				// This runs before the field is replaced, so the LaunchAllowed setter still tests
				// the previous name; either way, Allowed is stored.
				if (af.ApplicationRealFilename.Equals("*")) LaunchAllowed = eLaunchAllowedDenied.Allowed;
				// After the name is stored, ProtectAppli is assigned its own value so the
				// short-name rule is checked again against the new name.
				_ApplicationName = value as ApplicationFilename;
				//propagation
				ProtectAppli = _ProtectAppli;
			}
		}
		
		[LocalizableName("__g_column_registry__")]
		[LocalizableCategory("__g_column_registry__", 2, 120)]
		[Rank(7)]
		[TypeConverter (typeof (ApplicationRegistryConfCollectionTypeConverter))]
		[Editor (typeof (ApplicationRegistryConfCollectionUITypeEditor),typeof(UITypeEditor))]
		public ApplicationRegistryConfCollection RegistryConfig
		{
			get {return _RegistryConfig;}
			set 
			{
				_RegistryConfig = value;
				// Assigning a collection sets this rule as its ParentRule; the two other
				// collection setters below do the same.
				_RegistryConfig.ParentRule = this;
			}
		}
		[LocalizableCategory("__g_column_network__", 0, 8)]
		[LocalizableName("__g_column_network__")]
		[Rank(6)]
		[TypeConverter (typeof (ApplicationNetworkConfCollectionTypeConverter))]
		[Editor (typeof (ApplicationNetworkConfCollectionUITypeEditor),typeof(UITypeEditor))]
		public ApplicationNetworkConfCollection NetworkConfs
		{
			get {return _NetworkConfs;}
			set 
			{
				_NetworkConfs = value;
				_NetworkConfs.ParentRule = this;
			}
		}

		[LocalizableName("__g_column_files__")]
		[LocalizableCategory("__g_column_files__", 1, 103)]
		[Rank(5)]
		[TypeConverter (typeof (ApplicationFileConfCollectionTypeConverter))]
		[Editor (typeof (ApplicationFileConfCollectionUITypeEditor),typeof(UITypeEditor))]
		public ApplicationFileConfCollection FileConfig
		{
			get {return _FileConfig;}
			set 
			{
				_FileConfig = value;
				_FileConfig.ParentRule = this;
			}
		}

		[LocalizableName("__g_column_execution__")]
		[Rank(3)]
		[EnumDisplayControl(
				new object[] {
					StaticImageList.eImages.checkmark_16x16_32,
					StaticImageList.eImages.checkmark_allcolors_24_inactive
				},
				(typeof(eLaunchAllowedDenied)), 
				typeof(EnumDisplayControl),
				false,
				true,
				true, 
				false
				)]
		public eLaunchAllowedDenied LaunchAllowed
		{
			get {return _LaunchAllowed;}
			set 
			{
				// While the current name is the wildcard "*", any value is replaced by Allowed.
				if (!ApplicationName.ApplicationRealFilename.Equals("*"))
					_LaunchAllowed = value; 
				else
					_LaunchAllowed = eLaunchAllowedDenied.Allowed;
			}
		}

		[LocalizableName("__g_column_copyandpaste__")]
		[Rank(8)]
		[EnumDisplayControl(
				new object[] {
					StaticImageList.eImages.checkmark_16x16_32,
					StaticImageList.eImages.checkmark_allcolors_24_inactive
				},
				(typeof(eCopyPaste)), 
				typeof(EnumDisplayControl),
				false,
				true,
				true, 
				false
				)]
		public eCopyPaste CopyAndPaste
		{
			get {return _CopyAndPaste;}
			set {_CopyAndPaste=value; }
		}
		
		[LocalizableName("__g_column_protection__")]
		[Rank(4)]
		[EnumDisplayControl(
				new object[] {
					StaticImageList.eImages.checkmark_16x16_32,
					StaticImageList.eImages.checkmark_allcolors_24_inactive
				},
				(typeof(eEnabledDisabled)), 
				typeof(EnumDisplayControl),
				false,
				true,
				true, 
				false
				)]
		public eEnabledDisabled ProtectAppli
		{
			get {return _ProtectAppli;}
			// For example, "*" (length 1) or "a.exe" (length 5) stays Enabled whatever is
			// assigned, while "*\a.exe" (length 7) or an empty name takes the assigned value.
			set 
			{
				//short non-empty filenames are always protected
				if (ApplicationName.ApplicationRealFilename.Length <= 5 && !string.IsNullOrEmpty(ApplicationName.ApplicationRealFilename))
					this._ProtectAppli = eEnabledDisabled.Enabled; 
				else
					_ProtectAppli = value;
			}
		}

		[Browsable (false)]
		protected override RuleGroupCollection ParentpolicyGroupCollection
		{
			// The groups come from the owning policy, reached through the parent collection.
			get {return _ParentCollection.ParentPolicy.ApplicationGroups;}
		}
		
		/// <summary>
		/// filter.Params must hold an eColumn. "all" tests each field and sub-collection in turn
		/// and returns on the first match; a specific column tests only that one. An empty filter
		/// matches every rule.
		/// </summary>
		private bool ContainString(TextBoxSearchArgs filter)
		{
			if (filter.IsNullOrEmpty)
				return true;
			eColumn column = (eColumn) filter.Params;
			if (column == eColumn.all || column == eColumn.application)
				if (filter.Matching(rulename))
					return true;
			if (column == eColumn.all || column == eColumn.description)
				if (filter.Matching(this._Description))
					return true;
			if (column == eColumn.all || column == eColumn.files)
				if (FileConfig.ContainString(filter))
					return true;
			if (column == eColumn.all || column == eColumn.registry)
				if (RegistryConfig.ContainString(filter))
					return true;
			if (column == eColumn.all || column == eColumn.network)
				if (NetworkConfs.ContainString(filter))
					return true;
			return false;
		}
		/// <summary>
		/// The extension test is case-sensitive, so "*\setup.EXE" is not treated as an installer,
		/// while the bare wildcard is.
		/// </summary>
		private bool isInstallApplication ()
		{
			string[] exts = {
								".exe",
								".msi",
								".com"
							};
			if (this.ApplicationName.ApplicationRealFilename == "*")
				return true;
			foreach (string ext in exts)
			{
				if (ApplicationName.ApplicationRealFilename.EndsWith(ext))
				{
					return true;
				}
			}
			return false;
		}
		public override void DisplayRule (ListViewEx list, TextBoxSearchArgs filter)
		{
			// A rule that fails the search filter produces no row.
			if (!ContainString(filter))
				return;
			// The twelve items added below match the count passed here.
			ListViewLineEx lvli = new ListViewLineEx (12, list.Lines, this, new Rectangle(0,0,0,20));
			lvli.Items.Add (new ListViewItemEx("Rank", eItemInfo.filled));
			lvli.Items.Add (new ListViewItemEx ("State", eItemInfo.None));
			lvli.Items.Add (new ListViewItemEx("ApplicationName", eItemInfo.None));
			lvli.Items.Add (new ListViewItemEx ("LaunchAllowed", eItemInfo.None));
			lvli.Items.Add (new ListViewItemEx ("ProtectAppli", eItemInfo.None));
			lvli.Items.Add (new ListViewItemEx ("FileConfig", eItemInfo.None));
			lvli.Items.Add (new ListViewItemEx ("NetworkConfs", eItemInfo.None));
			lvli.Items.Add (new ListViewItemEx ("RegistryConfig", eItemInfo.None));
			lvli.Items.Add (new ListViewItemEx ("CopyAndPaste", eItemInfo.None));
			lvli.Items.Add (new ListViewItemEx ("Lid", eItemInfo.None));
			lvli.Items.Add (new ListViewItemEx ("Description", eItemInfo.None));
			lvli.Items.Add (new ListViewItemEx ("GroupName", eItemInfo.None));
			
			// Rows of rules in a disabled group are drawn in italics.
			if (ParentRuleGroup!=null && ParentRuleGroup.State == eState.Disabled)
				lvli.Italic = true;
			lvli = null;
		}

		public ApplicationRule() { Init ();}
		/// <summary>
		/// Init runs first so the sub-collections exist. The name then goes through the
		/// ApplicationName setter with an empty ApplicationName part.
		/// </summary>
		public ApplicationRule (string applicationFileName, RuleGroup parent, string description) : base (parent, description)
		{
			Init ();
			this.ApplicationName = new ApplicationFilename ("", applicationFileName);
		}
		public ApplicationRule(ApplicationRule rule) : base (rule)
		{
			// The name is copied first, straight into the field, because the LaunchAllowed and
			// ProtectAppli setters below read it. The collections go through their setters so each
			// copy gets this rule as its parent.
			_ApplicationName = new ApplicationFilename(rule.ApplicationName);
			FileConfig = new ApplicationFileConfCollection(rule._FileConfig);
			NetworkConfs = new ApplicationNetworkConfCollection(rule._NetworkConfs);
			RegistryConfig = new ApplicationRegistryConfCollection(rule._RegistryConfig);
			this.LaunchAllowed = rule._LaunchAllowed;
			this.ProtectAppli = rule._ProtectAppli;
			this.CopyAndPaste = rule.CopyAndPaste;
		}

		private void Init ()
		{
			this._NetworkConfs = new ApplicationNetworkConfCollection(this);
			this._FileConfig = new ApplicationFileConfCollection(this);
			this._RegistryConfig  = new ApplicationRegistryConfCollection(this);
		}

		/// <summary>
		/// Attributes are filled onto this object first; then the name, each sub-collection and Lid
		/// read their own parts of the same node.
		/// </summary>
		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			DalsaVio._Utils.XmlUtils.FillObjectFromXml (this, node);
			DalsaVio._Utils.XmlUtils.CallFromXmlFor (_ApplicationName, node);
			DalsaVio._Utils.XmlUtils.CallFromXmlFor (_RegistryConfig, node);
			DalsaVio._Utils.XmlUtils.CallFromXmlFor (_NetworkConfs, node);
			DalsaVio._Utils.XmlUtils.CallFromXmlFor (_FileConfig, node);
			DalsaVio._Utils.XmlUtils.CallFromXmlFor (Lid, node);
		}
		public override void ToXmlCallBack (object sender, XmlTextWriter w)
		{
			// Writes the rule's settings as attributes, then lets the name, the sub-collections
			// and Lid write themselves.
			XmlUtils.WriteAttribute (this, "Description", Description, w);
			XmlUtils.WriteAttribute (this, "State", State, w);
			XmlUtils.WriteAttribute (this, "ProtectAppli", ProtectAppli, w);
			XmlUtils.WriteAttribute (this, "LaunchAllowed", LaunchAllowed, w);
			XmlUtils.WriteAttribute (this, "CopyAndPaste", CopyAndPaste, w);
			XmlUtils.WriteAttribute (this, "GroupName", GroupName, w);
			XmlUtils.WriteAttribute (this, "Rid", Rid, w);
			ApplicationName.ToXml(w);
			NetworkConfs.ToXml(w);
			FileConfig.ToXml(w);
			RegistryConfig.ToXml (w);
			Lid.ToXml (w);
		}
		public override void ToConfXml (XmlTextWriter writer)
		{
				// Only the overload that takes SystemConfigurationArgs produces output; this one
				// always throws.
				throw new System.NotImplementedException (Messages.GetString ("Not Implemented, call Inherited methods instead"));
		}
		public override void ToConfXml (XmlTextWriter writer,SystemConfigurationArgs args)
		{
			//optimization
			//dont take a rule with launchAllowed disabled
			if (LaunchAllowed == eLaunchAllowedDenied.Denied)
			{
				return;
			}

			// Generated entries are added to this copy, so writing the configuration does not add
			// them to the rule's own FileConfig.
			ApplicationFileConfCollection curFileConfs = new ApplicationFileConfCollection(_FileConfig);
			//
			// add static security in rule
			//
			if (args != null)
			{
				if(args.BlockedRules != null)
				{
					foreach(BlockRule br in args.BlockedRules)
					{
						// Each blocked application that has no matching entry yet becomes a file
						// entry with its own rights, rid and lid. When GetRegistryRetro is true, a
						// second, Denied entry for the same filename follows it.
						if (!curFileConfs.Exists (br.Filename, false))
						{
							ApplicationFileConf fconf = new ApplicationFileConf (br.Filename, br.FileRight, br.Rid, br.Lid);
							curFileConfs.Add (fconf);
							if (skPolicy.GetRegistryRetro ())
							{
								ApplicationFileConf fconf2 = new ApplicationFileConf(br.Filename , eFileRights.Denied , br.Rid , br.Lid);
								curFileConfs.Add(fconf2);
							}
						}
					}
				}
			}

			writer.WriteStartElement ("rule");
			writer.WriteAttributeString ("", "type", "" ,"protection");
			writer.WriteStartElement("process");
			writer.WriteAttributeString ("", "value", "" ,this.ApplicationName.ApplicationRealFilename);
			writer.WriteAttributeString ("", "block_cnp", "" ,((int)CopyAndPaste).ToString());
			writer.WriteAttributeString ("","rid","",Rid.ToString());
			writer.WriteAttributeString ("","lid","",Lid.Lid.ToString());
			writer.WriteEndElement ();
			writer.WriteStartElement ("protect");
			// Written as one minus the integer value of ProtectAppli.
			writer.WriteAttributeString ("", "value", "" ,(1-(int)ProtectAppli).ToString());
			writer.WriteAttributeString ("","rid","",Rid.ToString());
			writer.WriteAttributeString ("","lid","",Lid.Lid.ToString());
			writer.WriteEndElement ();

			// Network entries are written straight from the rule's collection; only file entries
			// get the generated additions.
			this._NetworkConfs.ToConfXml (writer,Rid,Lid);
			//
			//add runtime security
			//
			if (isInstallApplication() && args != null && args.AllowInstallSoft != eInstallsoft.None)
			{
				foreach (string ext in skPolicy.staticFileConf)
				{					
					if (!curFileConfs.Exists (ext, false))
					{
						ApplicationFileConf fconf = new ApplicationFileConf (ext, eFileRights.CreatedDenied, args.firstRID , 0);
						curFileConfs.Add (fconf);
					}
				}
				if (args.AllowInstallSoft == eInstallsoft.Critical)
				{
					foreach (string extCrit in skPolicy.staticFileConfCritical)
					{
						if (!curFileConfs.Exists(extCrit,false))
						{
							ApplicationFileConf fconfCrit = new ApplicationFileConf(extCrit, eFileRights.CreatedDenied, args.firstRID , 0);
							curFileConfs.Add(fconfCrit);							
						}
					}
				}
			}
			curFileConfs.ToConfXml (writer,Rid,Lid);
			_RegistryConfig.ToConfXml (writer,Rid,Lid);
			writer.WriteEndElement ();			
		}
		public int CompareTo (object obj)
		{
			// Orders rules by rulename through SkPathCompareTo, with the other rule's name passed
			// first.
			return DalsavioComparer.SkPathCompareTo((obj as ApplicationRule).rulename, rulename);
		}

		/// <summary>
		/// Chooses which field ContainString searches; all (0) searches every field.
		/// </summary>
		[Flags]
		public enum eColumn
		{
			all = 0,
			application = 1,
			files = 2,
			network = 3,
			registry = 4,
			description = 5
		}
	}
}
