/*
 * Models one file entry of an application rule: a path pattern with an access right, shown in a
 * property grid and a list view, saved to XML and exported as a `resource` element. The Filename
 * setter lowercases and trims the name, and ignores it when the owning collection already holds
 * it. The constructors assign the field directly and skip that check. The constructor taking rid
 * and lid marks the entry as external, so ToConfXml writes those stored ids instead of the ones
 * passed in by the collection. CompareTo puts Allowed entries after the others and otherwise
 * orders by path.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
	[Serializable]
	public sealed class ApplicationFileConf : ApplicationConfBase
	{
		/// <summary>
		/// Keys handed to the localizable enum converter on FileRights.
		/// </summary>
		private const string ALLOW_EXEC = "__enum_fileright_allow__";
		private const string READ_ONLY = "__enum_fileright_readonly__";
		private const string ACCESS_DNY = "__enum_fileright_accessdeny__";
		private const string CREATE_DNY = "__enum_fileright_createdeny__";
		private const string EXECUT_DNY = "__enum_fileright_executedeny__";
		#region [ members ]
		/// <summary>
		/// Lowercased and trimmed only when set through Filename; the copy constructor and
		/// CopyObject lowercase without trimming, other constructors keep the text as given.
		/// </summary>
		private string _Filename = string.Empty;
		private eFileRights _FileRights = eFileRights.Denied;

		/// <summary>
		/// _Lid, _Rid and _isExternConf are set only by the four-argument constructor; when
		/// _isExternConf is true, ToConfXml writes these instead of the caller's ids.
		/// </summary>
		private RuleLID _Lid = new RuleLID();
		private bool _isExternConf = false;
		private uint _Rid = 0;
		#endregion

		#region [ Properties definition ]
		[SkyDiffKey]
		[LocalizableName("__g_column_name__")]
		[Rank(2)]
		[TypeConverter(typeof(FilenameTypeConverter))]
		public string Filename
		{
			get { return _Filename; }
			set 
			{
				// Normalizing before the duplicate check makes " C:\App.EXE" and "c:\app.exe" the
				// same name; a null value throws here.
				string filename = value.ToLower().Trim();
				// If the name is already taken in the owning collection, the assignment is dropped
				// and the old name stays; with no collection there is no check.
				if ((null != ConfCollection) && (ConfCollection.Exists(filename, true)))
					return;

				_Filename = filename;
			}
		}

		[LocalizableName("__g_column_rights__")]
		[EnumDisplayControl(null, typeof(eFileRights), typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter(
			new string[] {
				READ_ONLY,
				ACCESS_DNY,
				ALLOW_EXEC,
				CREATE_DNY,
				EXECUT_DNY
			},
			typeof(eFileRights),
			typeof(GenericEnumTypeConverter))]
		[Rank(3)]
		public eFileRights FileRights
		{
			get { return _FileRights; }
			set { _FileRights = value; }
		}
		#endregion

		#region [ constructor and Util methods ]
		public ApplicationFileConf() { }

		/// <summary>
		/// External entry: rid and lid are fixed here and no owning collection or parent rule is
		/// set.
		/// </summary>
		public ApplicationFileConf(
			string filename,
			eFileRights rights,
			uint Rid,
			ushort lid)
		{
			_FileRights = rights;
			_Filename = filename;
			_Rid = Rid;
			_Lid.Lid = lid;
			_isExternConf = true;
		}

		public ApplicationFileConf(string name, ApplicationConfBaseCollection collection, Rule parentRule) : base(parentRule, collection)
		{
			_Filename = name;
		}

		public ApplicationFileConf(
			string filename,
			eFileRights rights,
			string description,
			ApplicationConfBaseCollection collection,
			Rule parentRule) : base(parentRule, collection)
		{
			_FileRights = rights;
			_Filename = filename;
			_Description = description;
		}

		public ApplicationFileConf(ApplicationFileConf from, ApplicationConfBaseCollection collection) : base(from, collection)
		{
			_Filename = from._Filename.ToLower();
			_FileRights = (eFileRights) from._FileRights;
		}

		/// <summary>
		/// An empty filter accepts every entry; otherwise the filename or the description must
		/// match.
		/// </summary>
		internal override bool ContainString(TextBoxSearchArgs filter)
		{
			if (filter.IsNullOrEmpty)
				return true;

			if (filter.Matching(Filename))
				return true;

			if (filter.Matching(Description))
				return true;

			return false;
		}

		/// <summary>
		/// Builds five cells, the first flagged as the rank column, and hands them to a new line
		/// created with list.Lines and this entry. Entries rejected by the filter add no row, and
		/// errors appear in a popup instead of propagating.
		/// </summary>
		public override void AddLine(ListViewEx list, TextBoxSearchArgs filter)
		{
			try
			{
				if (false == this.ContainString(filter))
					return;

				string[] items = { "Rank", "State", "Filename", "FileRights", "Description" };
				ListViewItemEx[] ItemList = { 
					new ListViewItemEx(items[0], eItemInfo.Rank),
					new ListViewItemEx(items[1], eItemInfo.None),
					new ListViewItemEx(items[2], eItemInfo.None),
					new ListViewItemEx(items[3], eItemInfo.None),
					new ListViewItemEx(items[4], eItemInfo.None)
				};

				ListViewLineEx data = new ListViewLineEx(ItemList.Length, list.Lines, this);
				data.Items.AddRange(ItemList as ListViewItemEx[]);
				data = null;
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc, Logger.eLogMode.popup);
			}
		}

		/// <summary>
		/// Allowed entries sort after the others. Otherwise entries fall back to path order.
		/// </summary>
		public override int CompareTo(ApplicationConfBase Conf)
		{
			// Against an entry of another type the result is 0, so the two count as equal.
			ApplicationFileConf conf = Conf as ApplicationFileConf;
			if (null == conf)
				return 0;

			// Example: this is ReadOnly and the other is Allowed gives -1, so this sorts first;
			// two Allowed or two non-Allowed entries fall through to SkPathCompareTo.
			if (conf._FileRights.Equals(eFileRights.Allowed) && (!_FileRights.Equals(eFileRights.Allowed)))
				return -1;

			if (_FileRights.Equals(eFileRights.Allowed) && (!conf._FileRights.Equals(eFileRights.Allowed)))
				return 1;

			return DalsavioComparer.SkPathCompareTo(Filename, conf.Filename);
		}

		#region IDalsaVioEquatable interface
		/// <summary>
		/// The unchecked cast throws InvalidCastException for another conf type; the comparison is
		/// ordinal and case-sensitive.
		/// </summary>
		public override bool Equals(ApplicationConfBase conf)
		{
			string f1 = Filename;
			string f2 = ((ApplicationFileConf) conf).Filename;

			return f1.Equals(f2);
		}

		/// <summary>
		/// The argument is not lowercased here, so a mixed-case name does not match one stored
		/// through the Filename setter.
		/// </summary>
		public override bool Equals(string filename)
		{
			return Filename.Equals(filename);
		}
		#endregion

		/// <summary>
		/// Copies the name (lowercased) and the rights on top of the base fields; the external rid,
		/// lid and flag are left as they were.
		/// </summary>
		protected override void CopyObject(ApplicationConfBase conf)
		{
			base.CopyObject(conf);

			_Filename = ((ApplicationFileConf) conf)._Filename.ToLower();
			_FileRights = ((ApplicationFileConf) conf)._FileRights;
		}

		#endregion

		#region [ IXMLGenerable Function ]
		/// <summary>
		/// sender is cast with as and used without a null check; writes name, rights, description
		/// and state as attributes.
		/// </summary>
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			ApplicationFileConf conf = sender as ApplicationFileConf;
			XmlUtils.WriteAttribute(conf, "Filename", conf.Filename, w);
			XmlUtils.WriteAttribute(conf, "FileRights", conf.FileRights, w);
			XmlUtils.WriteAttribute(conf, "Description", conf.Description, w);
			XmlUtils.WriteAttribute(conf, "State", conf.State, w);
		}

		/// <summary>
		/// Adds "*" only when the name has neither a leading star nor any backslash: "notepad.exe"
		/// becomes "*notepad.exe", while "c:\tools\a.exe" and "*\a.exe" stay unchanged.
		/// </summary>
		private string GetFormattedFilename()
		{
			if ((!_Filename.StartsWith("*")) &&
				(-1 == _Filename.IndexOf("\\")))
				return "*" + _Filename;

			return _Filename;
		}

		/// <summary>
		/// Maps each right to the one-letter code written to the right attribute; any other value
		/// gives an empty string.
		/// </summary>
		private string GetRightsString()
		{
			if (_FileRights.Equals(eFileRights.Denied))
				return "d";
			if (_FileRights.Equals(eFileRights.ReadOnly))
				return "r";
			if (_FileRights.Equals(eFileRights.Allowed))
				return "A";
			if (_FileRights.Equals(eFileRights.CreatedDenied))
				return "O";
			if (_FileRights.Equals(eFileRights.ExecuteDenied))
				return "X";

			return "";
		}

		/// <summary>
		/// Disabled entries write nothing. Otherwise writes one element, e.g. value="*notepad.exe"
		/// right="r" rid="5" lid="2".
		/// </summary>
		public void ToConfXml(XmlTextWriter writer, uint Rid, RuleLID lid)
		{
			if (this.State.Equals(eState.Disabled))
				return;

			writer.WriteStartElement("resource");
			writer.WriteAttributeString("", "value", "", this.GetFormattedFilename());
			writer.WriteAttributeString("", "right", "", this.GetRightsString());

			if (_isExternConf)
			{
				writer.WriteAttributeString("", "rid", "", _Rid.ToString());
				writer.WriteAttributeString("", "lid", "", _Lid.Lid.ToString());
			}
			else
			{
				writer.WriteAttributeString("", "rid", "", Rid.ToString());
				writer.WriteAttributeString("", "lid", "", lid.Lid.ToString());
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// After the base reads the node, an empty filename marks the entry invalid rather than
		/// throwing.
		/// </summary>
		public override void FromXml(XmlNode n, XmlGenerableEvent ev)
		{
			base.FromXml(n, ev);
			if (string.IsNullOrEmpty(this.Filename))
				this.IsValide = false;
		}
		#endregion
	}
}
