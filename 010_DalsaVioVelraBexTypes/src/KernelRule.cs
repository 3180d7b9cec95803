/*
 * Defines the kernel-driver rule, keyed by driver hash, and its collection. A rule compares by
 * hash and matches a search filter against name, hash or description. It adds a seven-cell row to
 * a list view, saves its fields as XML attributes plus its Lid, and unless disabled writes an item
 * element with hash, right, rid and lid to the configuration output. The collection accepts only
 * KernelRule instances, skips hash duplicates unless insertion is forced, and exports only enabled
 * rules in enabled groups.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Drawing;

using DalsaVio._Utils;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex._Types
{
    public sealed class KernelRule : Rule
    {
        [Flags]
        public enum eColumn
        {
            all = 0x00000000,
            drivername = 0x00000001,
            driverhash = 0x00000002,
            description = 0x00000003
        }

        string _DriverName = string.Empty;
        string _hashCode = string.Empty;
        eKernelRight _Right;

        protected override RuleGroupCollection ParentpolicyGroupCollection
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The rule name is the driver hash: rulename reads and sets the same field as HashCode.
        /// </summary>
        public override string rulename
        {
            get { return this._hashCode; }
            set { this._hashCode = value; }
        }

        [LocalizableName("__g_column_name__")]
        [Rank(2)]
        public string DriverName
        {
            get { return _DriverName; }
            set { _DriverName = value; }
        }

        [LocalizableName("__g_column_checksum__")]
        [Rank(3)]
        public string HashCode
        {
            get { return _hashCode; }
            set { _hashCode = value; }
        }

        [EnumDisplayControl(
            new object[] { 
                StaticImageList.eImages.KernelTrusted , 
                StaticImageList.eImages.KernelBlocked }, 
            typeof(eKernelRight), typeof(DalsaVio._Controls.EnumDisplayControl), false, true, true, false)]
        [LocalizableEnumTypeConverter(new string[] {
			"trusted",//Approuvée	kaccess
			"blocked"// Bloquee	kerror
		}, typeof(eKernelRight), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__g_column_loading__")]
        [Rank(4)]
        public eKernelRight Right
        {
            get { return _Right; }
            set { _Right = value; }
        }

        [TypeConverter(typeof(RuleLIDTypeConverter))]
        [Editor(typeof(RuleLIDTypeEditor), typeof(UITypeEditor))]
        [LocalizableName("__g_column_log__")]
        [LocalizableCategory("__g_column_log__", 3, 199)]
        [Rank(5)]
        public RuleLID Lid
        {
            get { return _Lid; }
            set { _Lid = value; }
        }

        /// <summary>
        /// A rule of another type becomes null through the as-cast, and this rule then compares as
        /// greater (result 1).
        /// </summary>
        public override int CompareTo(Rule r)
        {
            return this.CompareTo(r as KernelRule);
        }
        public int CompareTo(KernelRule from)
        {
            if(from == null)
                return 1;

            // Culture-sensitive string order of the hashes; equal hashes give 0, which the
            // collection treats as a duplicate.
            return _hashCode.CompareTo(from._hashCode);
        }

        internal bool ContainString(TextBoxSearchArgs filter)
        {
            // An empty search matches every rule.
            if (filter.IsNullOrEmpty)
                return true;

            // Params selects the column, the checks run in turn, and the first match returns true.
            // Example: with column drivername, only DriverName is tested and HashCode and
            // Description are not.
            eColumn column = (eColumn)filter.Params;
            if(column == eColumn.all || column == eColumn.drivername)
            {
                if (filter.Matching(DriverName))
                    return true;
            }
            if (column == eColumn.all || column == eColumn.driverhash)
            {
                if (filter.Matching(HashCode))
                    return true;
            }

            if (column == eColumn.all || column == eColumn.description)
            {
                if (filter.Matching(Description))
                    return true;
            }

            return false;
        }
        public override void DisplayRule(ListViewEx list, TextBoxSearchArgs filter)
        {
            // Rules rejected by the filter get no row.
            if (!ContainString(filter))
                return;

            // Seven cells, one for each item added below; each item names the property it shows.
            ListViewLineEx sl = 
                new ListViewLineEx(7, list.Lines, this, new Rectangle(0, 0, 0, 20));

            sl.Items.Add(new ListViewItemEx("Rank", eItemInfo.Editable));
            sl.Items.Add(new ListViewItemEx("State", eItemInfo.flag));     
            sl.Items.Add(new ListViewItemEx("DriverName", eItemInfo.flag));
            sl.Items.Add(new ListViewItemEx("HashCode", eItemInfo.Font));
            sl.Items.Add(new ListViewItemEx("Right", eItemInfo.flag));     
            sl.Items.Add(new ListViewItemEx("Lid", eItemInfo.flag));     
            sl.Items.Add(new ListViewItemEx("Description", eItemInfo.flag));
		}
        #region Ctors & Xml

        public KernelRule()
        {
        }

        /// <summary>
        /// Copies the field values and gives the copy a new RuleLID instance, so the two rules
        /// never share a Lid object.
        /// </summary>
        public KernelRule(KernelRule from)
            : base(from)
        {
            this._DriverName = from._DriverName;
            this._hashCode = from.HashCode;
            this._Right = from._Right;
            this._Lid = new RuleLID(from._Lid);
        }

        /// <summary>
        /// Sets only the hash, which is also the rule name; DriverName stays empty.
        /// </summary>
        public KernelRule(string driverHash
            , RuleGroup parent
            , string description)
            : base(parent, description)
        {
            this._hashCode = driverHash;
        }

        /// <summary>
        /// Reads the attributes into the properties, then loads Lid from the same node;
        /// base.FromXml is not called.
        /// </summary>
        public override void FromXml(XmlNode n, XmlGenerableEvent ev)
        {
            XmlUtils.FillObjectFromXml(this, n);
            XmlUtils.CallFromXmlFor(this.Lid, n);
        }

        /// <summary>
        /// Each attribute is named after its property; Lid is written last through its own ToXml.
        /// </summary>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "Rank", this.Rank, w);
            XmlUtils.WriteAttribute(this, "State", this.State, w);
            XmlUtils.WriteAttribute(this, "DriverName", this.DriverName, w);
            XmlUtils.WriteAttribute(this, "HashCode", this.HashCode, w);
            XmlUtils.WriteAttribute(this, "Right", this.Right, w);
            XmlUtils.WriteAttribute(this, "Rid",this.Rid, w);
            XmlUtils.WriteAttribute(this, "Description", this.Description, w);
            XmlUtils.WriteAttribute(this, "GroupName", this.GroupName, w);
            this.Lid.ToXml(w);
        }

        #endregion
        #region Conftype split
        public override void ToConfXml(XmlTextWriter writer)
        {
            // Disabled rules are left out of the configuration.
            if(State == eState.Disabled)
                return;

            // Right is written as its integer value, not its name.
            ConfAttrib.WriteElementAttributs(writer, "item"
                , new ConfAttrib("hash", this.HashCode)
                , new ConfAttrib("right", ((int)this.Right).ToString())
                , new ConfAttrib("rid", this.Rid.ToString())
                , new ConfAttrib("lid", this._Lid.Lid.ToString())
                );
        }
        #endregion
    }

    public sealed class KernelRuleCollection : RuleCollection
    {
        /// <summary>
        /// Looks for another entry with the same hash; the rule itself, if already listed, does not
        /// count. Example: with A (hash "x") listed, ItemExist(A) is false, and ItemExist(B) for a
        /// B with hash "x" is true.
        /// </summary>
        public override bool ItemExist(Rule rule)
        {
            foreach (KernelRule r in List)
            {
                if (r != null && r.CompareTo(rule) == 0 && r != rule)
                    return true;
            }
            return false;
        }
        public override void Add(object rule)
        {
            // Untyped adds never force insertion, so duplicates are dropped.
            this.Add(rule as Rule, false);
        }
        public void Add(Rule rule, bool forceInsert)
        {
            KernelRule kernelRule = rule as KernelRule;
            // Rules that are not kernel rules are ignored silently.
            if (kernelRule == null)
                return;

            // forceInsert skips the duplicate check.
            if (!forceInsert && this.ItemExist(rule))
                return;
           
            base.Add(rule);
        }

        public KernelRuleCollection()
        {
        }

        public KernelRuleCollection(skPolicy parent)
            : base(parent)
        {
        }

        [Browsable(false)]
        public override Type Type
        {
            get
            {
                return typeof(KernelRule);
            }
        }

        public override void ToConfXml(XmlTextWriter writer)
        {
            // A rule is exported only when it and its parent group are enabled; a rule with no
            // group is skipped.
            foreach (KernelRule rule in  this)
            {
                if (rule != null
                    && rule.ParentRuleGroup != null
                    && rule.ParentRuleGroup.State == eState.Enabled
                    && rule.State == eState.Enabled
                    )
                {
                    rule.ToConfXml(writer);
                }
            }
        }
    }

    public sealed class KernelRuleProperties : XmlGenerable
    {
        public KernelRuleProperties()
        {
        }

        public KernelRuleProperties(KernelRuleProperties from)
        {
        }
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
        }
    }
}
