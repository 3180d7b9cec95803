/*
 * Holds the fields shared by a rule's configuration entries: display rank, description, enable
 * state, owning rule and owning collection. It also declares virtual hooks for searching, list
 * display, copying, equality and ordering. The owning collection is fixed at construction, and
 * subclasses consult it for duplicate checks. The base hooks return neutral results (no match, not
 * equal, order 0) until a subclass overrides them.
 */
using System;
using System.Security.Cryptography;
using System.DirectoryServices;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Net.Sockets;

using Microsoft.Win32;

using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio._Types;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// Generic conf description.
	/// </summary>
	public partial class ApplicationConfBase : XmlGenerable, IRankLine
	{
		/// <summary>
		/// Position in the owning collection; ApplicationConfBaseCollection.Add sets it to the
		/// count before insertion, and SortRank renumbers it.
		/// </summary>
		int _rank = 0;
		[Browsable(false)]
		[LocalizableName("__g_column_rank__")]
		[Rank(0)]
		public virtual int Rank
		{
		  get { return this._rank;}
		  set {this._rank = value;}
		}
		protected ulong _PlugCode = 0;
		[Browsable(false)]
		public ulong PlugCode
		{
			get { return _PlugCode; }
			set { _PlugCode = value; }
		}
		protected string _Description = string.Empty;
		[LocalizableName("__g_column_description__")]
		[Rank(50)]
		public string Description
		{
			get { return _Description; }
			// Stored trimmed, so "  notes " is kept as "notes".
			set { _Description = value; _Description = _Description.Trim();}
		}
		protected Rule _ParentRule = null;
		[Browsable(false)]
		public Rule ParentRule
		{
			get { return _ParentRule; }
			set { _ParentRule = value; }
		}
		protected eState _RuleState;
		[Rank(1)]
		[LocalizableName("__g_column_state__")]
		[EnumDisplayControl(
			new object[] { StaticImageList.eImages.RULE_ENABLED_ALLOW, StaticImageList.eImages.RULE_DISABLED_ALLOW },
			typeof(eState), typeof(EnumDisplayControl), false, true, true, false)]
		public eState State
		{
			get { return _RuleState; }
			set { _RuleState = value; }
		}
		/// <summary>
		/// Set only by the two-argument constructors; the parameterless constructor leaves it null,
		/// and subclasses then skip collection-based checks.
		/// </summary>
		protected ApplicationConfBaseCollection _ConfCollection = null;
		[Browsable(false)]
		public ApplicationConfBaseCollection ConfCollection
		{
			get { return _ConfCollection; }
		}
		public ApplicationConfBase()
		{
		}
		public ApplicationConfBase(Rule parentRule, ApplicationConfBaseCollection collection)
		{
			this._ParentRule = parentRule;
			this._ConfCollection = collection;
		}
		/// <summary>
		/// Copies description, rule and state but not Rank or PlugCode, and attaches the copy to
		/// the given collection rather than to the source's.
		/// </summary>
		public ApplicationConfBase(ApplicationConfBase from, ApplicationConfBaseCollection collection)
		{
			this._Description = from._Description;
			this._ParentRule = from._ParentRule;
			this._RuleState = from._RuleState;
			this._ConfCollection = collection;
		}
		internal virtual bool ContainString(TextBoxSearchArgs filter)
		{
			return false;
		}
		public virtual void AddLine(ListViewEx list, TextBoxSearchArgs filter)
		{

		}
		protected virtual void CopyObject(ApplicationConfBase from)
		{
			this._Description = from._Description;
			this._ParentRule = from._ParentRule;
			this._RuleState = from._RuleState;
		}
		public virtual bool Equals(ApplicationConfBase conf)
		{
			return false;
		}
		public virtual bool Equals(string filename)
		{
			return false;
		}
		public virtual int CompareTo(ApplicationConfBase conf)
		{
			return 0;
		}
	}
}
