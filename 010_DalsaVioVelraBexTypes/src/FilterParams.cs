/*
 * Holds one log filter: match patterns for Actions, Status, Rid and fifteen numbered options, a
 * description, a state, a table of FilterMessage texts keyed by language, and a 16-bit Lid word
 * whose bits 0x100 to 0x800 switch four output routes off. The filter leaves the object in four
 * forms: a list-view row through AddLine, XML through ToXmlCallBack (read back by FromXml), one
 * UTF-8 byte record per FilterDump through GenerateFilterDump, and one text line through
 * ToConfBuffer. AddLine, GenerateFilterDump and ToConfBuffer each take an option count that picks
 * how many options take part, counting from option1. Patterns are stored as compiled Regex objects
 * and handed out as their pattern strings.
 */
namespace DalsaVio.VelraBex._Types
{
    using DalsaVio._Controls;
    using DalsaVio._Utils;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml;

    /// <summary>
    /// Every pattern field starts as ".*", so a freshly built filter matches any text in every
    /// column until a setter replaces a pattern.
    /// </summary>
    public sealed class FilterParams : XmlGenerable
    {
        /// <summary>
        /// Separator byte written between fields of the binary dump; 0xFF never occurs in valid
        /// UTF-8, so it cannot be mistaken for part of the encoded pattern text around it.
        /// </summary>
        private static byte _specialBlock = 0xff;
        private bool _isNewFilter;
        private Guid _Identifier = Guid.Empty;
        /// <summary>
        /// Routing word: a set bit among 0x100, 0x200, 0x400 and 0x800 means that route is
        /// disabled, so the default 0xff00 starts with all four routes off. The whole value, low
        /// byte included, is handed to FilterMessage when message text is written.
        /// </summary>
        private ushort _lid = 0xff00;
        /// <summary>
        /// Masks for the four routing bits inside _lid, used by ToFile, ToPopup, ToDatabase and
        /// ToExtern in that order.
        /// </summary>
        private ushort _ToFile = 0x100;
        private ushort _ToPopup = 0x200;
        private ushort _ToDatabase = 0x400;
        private ushort _ToExtern = 0x800;
        private bool _IsUserFilter = true;
        private const string RegAll = ".*";
        private const string RegShort = "?";
        /// <summary>
        /// Rid takes part in neither export, is not written by ToXmlCallBack and is not compared by
        /// Equals; Status and Actions open both export lines.
        /// </summary>
        private Regex _Rid = new Regex(".*");
        private Regex _Status = new Regex(".*");
        private Regex _Actions = new Regex(".*");
        private string _description = string.Empty;
        /// <summary>
        /// Maps a key, used as the language key by both exports and as the element name in XML, to
        /// a FilterMessage; values of any other type are skipped by the copy constructor, both
        /// exports and ToXmlCallBack.
        /// </summary>
        private Hashtable _TranslationCollection = new Hashtable();
        /// <summary>
        /// Option patterns are addressed by 0-based position in the exports, option1 being position
        /// 0 and option15 position 14.
        /// </summary>
        private Regex _option1 = new Regex(".*");
        private Regex _option10 = new Regex(".*");
        private Regex _option11 = new Regex(".*");
        private Regex _option12 = new Regex(".*");
        private Regex _option13 = new Regex(".*");
        private Regex _option14 = new Regex(".*");
        private Regex _option15 = new Regex(".*");
        private Regex _option2 = new Regex(".*");
        private Regex _option3 = new Regex(".*");
        private Regex _option4 = new Regex(".*");
        private Regex _option5 = new Regex(".*");
        private Regex _option6 = new Regex(".*");
        private Regex _option7 = new Regex(".*");
        private Regex _option8 = new Regex(".*");
        private Regex _option9 = new Regex(".*");
        /// <summary>
        /// Not folded into Lid, not copied by the copy constructor, and not used by Equals, the
        /// exports or ToXmlCallBack.
        /// </summary>
        private eState _State;

        /// <summary>
        /// Uses int.MaxValue as the option count, which keeps all fifteen option columns visible.
        /// </summary>
        public void AddLine(ListViewEx list)
        {
            AddLine(list, 0x7fffffff);
        }

        /// <summary>
        /// Appends one row to list with a display setting per cell; option columns past the first
        /// nbrOption become Hidden. A null list makes this do nothing, and any exception is shown
        /// in the error window instead of propagating.
        /// </summary>
        public void AddLine(ListViewEx list, uint nbrOption)
        {
            // The uint is reinterpreted as int, so counts above int.MaxValue wrap negative and are
            // clamped to 0, which hides every option column.
            int option = (int) nbrOption;
            if (option < 0)
            {
                option = 0;
            }
            try
            {
                if (list != null)
                {
                    ListViewLineEx lvLine = new ListViewLineEx(0x15, list.Lines, this);
                    lvLine.Items.Add(new ListViewItemEx("State", eItemInfo.Undefined));
                    lvLine.Items.Add(new ListViewItemEx("Actions", eItemInfo.Undefined));
                    lvLine.Items.Add(new ListViewItemEx("Status", eItemInfo.Undefined));
                    lvLine.Items.Add(new ListViewItemEx("ToFile", eItemInfo.Undefined));
                    lvLine.Items.Add(new ListViewItemEx("ToPopup", eItemInfo.Undefined));
                    lvLine.Items.Add(new ListViewItemEx("ToDatabase", eItemInfo.Undefined));
                    lvLine.Items.Add(new ListViewItemEx("ToExtern", eItemInfo.Undefined));
                    eItemInfo info = eItemInfo.Undefined;
                    // Each --option runs before its call, so with nbrOption 3 the options receive
                    // 2, 1, 0, -1 and so on: option1 to option3 stay visible and option4 onward
                    // are hidden; with 0 every option gets a negative value and is hidden.
                    this.AddLineItem(lvLine, "option1", info, --option);
                    this.AddLineItem(lvLine, "option2", info, --option);
                    this.AddLineItem(lvLine, "option3", info, --option);
                    this.AddLineItem(lvLine, "option4", info, --option);
                    this.AddLineItem(lvLine, "option5", info, --option);
                    this.AddLineItem(lvLine, "option6", info, --option);
                    this.AddLineItem(lvLine, "option7", info, --option);
                    this.AddLineItem(lvLine, "option8", info, --option);
                    this.AddLineItem(lvLine, "option9", info, --option);
                    this.AddLineItem(lvLine, "option10", info, --option);
                    this.AddLineItem(lvLine, "option11", info, --option);
                    this.AddLineItem(lvLine, "option12", info, --option);
                    this.AddLineItem(lvLine, "option13", info, --option);
                    this.AddLineItem(lvLine, "option14", info, --option);
                    this.AddLineItem(lvLine, "option15", info, --option);
                    lvLine.Items.Add(new ListViewItemEx("Description", eItemInfo.Undefined));
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.ErrorWindow);
            }
        }

        /// <summary>
        /// A negative i overrides val with Hidden; zero or more keeps val as passed.
        /// </summary>
        private void AddLineItem(ListViewLineEx line, string option, eItemInfo val, int i)
        {
            if (i < 0)
            {
                val = eItemInfo.Hidden;
            }
            line.Items.Add(new ListViewItemEx(option, val));
        }

        /// <summary>
        /// An overload, not an override of Object.Equals, so hashing and collections do not use it.
        /// Compares only the Actions, Status and fifteen option pattern strings as exact ordinal
        /// text, so "\d" and "[0-9]" differ; Rid, Description, Lid, State and translations are
        /// ignored, and null gives false.
        /// </summary>
        public bool Equals(FilterParams param)
        {
            return ((((((((((((((((((param != null) && this.Actions.Equals(param.Actions)) && this.Status.Equals(param.Status)) && this.option1.Equals(param.option1)) && this.option2.Equals(param.option2)) && this.option3.Equals(param.option3)) && this.option4.Equals(param.option4)) && this.option5.Equals(param.option5)) && this.option6.Equals(param.option6)) && this.option7.Equals(param.option7)) && this.option8.Equals(param.option8)) && this.option9.Equals(param.option9)) && this.option10.Equals(param.option10)) && this.option11.Equals(param.option11)) && this.option12.Equals(param.option12)) && this.option13.Equals(param.option13)) && this.option14.Equals(param.option14)) && this.option15.Equals(param.option15));
        }

        /// <summary>
        /// Writes one option field when its 0-based position is below nbroption and returns true;
        /// otherwise writes nothing and returns false, which stops the &amp;&amp; chain in
        /// GenerateFilterDump.
        /// </summary>
        private bool ConcatOption(MemoryStream ms, Regex option, uint nbroption, int position)
        {
            // The uint and the int are both widened to long for this comparison, so no nbroption
            // value wraps here, unlike the int cast in AddLine.
            if (nbroption > position)
            {
                string opt = option.ToString();
                // A trailing .* is turned into the lazy .*?, so "ab.*" is written as \[ab.*?\]
                // while "ab" goes out unchanged as \[ab\].
                if (opt.EndsWith(".*"))
                {
                    opt = opt + "?";
                }
                // The separator precedes the field, so each written option is introduced by one
                // 0xFF byte.
                ms.WriteByte(_specialBlock);
                byte[] buf = Encoding.UTF8.GetBytes(string.Format("\\[{0}\\]", opt));
                ms.Write(buf, 0, buf.Length);
                return true;
            }
            return false;
        }

        public FilterParams() : this(false)
        {
        }

        /// <summary>
        /// All patterns stay at their match-everything defaults and Lid at 0xff00; only the
        /// new-filter flag is set from isnew.
        /// </summary>
        public FilterParams(bool isnew)
        {
            this._isNewFilter = isnew;
        }

        /// <summary>
        /// from must not be null, since its first member access would throw. Values go through the
        /// public setters, so each pattern is compiled again into a new Regex from its string;
        /// State, Rid, Identifier and IsUserFilter keep this instance's defaults.
        /// </summary>
        public FilterParams(FilterParams from, bool isnew)
        {
            this._isNewFilter = isnew;
            this.Actions = from.Actions;
            this.Status = from.Status;
            this.option1 = from.option1;
            this.option2 = from.option2;
            this.option3 = from.option3;
            this.option4 = from.option4;
            this.option5 = from.option5;
            this.option6 = from.option6;
            this.option7 = from.option7;
            this.option8 = from.option8;
            this.option9 = from.option9;
            this.option10 = from.option10;
            this.option11 = from.option11;
            this.option12 = from.option12;
            this.option13 = from.option13;
            this.option14 = from.option14;
            this.option15 = from.option15;
            this._description = from._description;
            // Lid carries the four routing bits, so this copies ToFile, ToPopup, ToDatabase and
            // ToExtern in one step, bypassing the coupling between the ToFile and ToPopup setters.
            this.Lid = from.Lid;
            // Each FilterMessage is re-created through new FilterMessage(msg) and stored under the
            // same key; entries holding any other type are not copied.
            foreach (object o in from.TranslationCollection.Keys)
            {
                FilterMessage msg = from.TranslationCollection[o] as FilterMessage;
                if (msg != null)
                {
                    this.TranslationCollection[o] = new FilterMessage(msg);
                }
            }
        }

        /// <summary>
        /// XmlUtils first fills the properties from node, then each child element becomes a
        /// FilterMessage read from that child's first child node and stored under the element's
        /// name, replacing any entry with that name.
        /// </summary>
        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            XmlGenerableEvent xmlev = new XmlGenerableEvent();
            // The translation table is not cleared here, so keys absent from node keep their
            // existing messages.
            XmlUtils.FillObjectFromXml(this, node);
            foreach (XmlNode n in node.ChildNodes)
            {
                FilterMessage fmsg = new FilterMessage();
                fmsg.FromXml(n.FirstChild, xmlev);
                this.TranslationCollection[n.Name] = fmsg;
                // Set inside the loop, so a node with no children leaves the flag as the
                // constructor set it.
                this._isNewFilter = true;
            }
        }

        /// <summary>
        /// Builds this filter's key once as UTF-8 bytes, then appends to every FilterDump's stream
        /// that key, the message for the dump's Loc (or default bytes when there is none), both
        /// written with Lid, and a CRLF. Exceptions are shown in the error window and not rethrown.
        /// </summary>
        public void GenerateFilterDump(List<FilterDump> collection, uint nbroption)
        {
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    // The key opens with a double quote and the Actions pattern, applying the same
                    // .* to .*? rewrite that ConcatOption uses.
                    byte[] buf = Encoding.UTF8.GetBytes(string.Format("\"\\[{0}\\]", this.Actions.EndsWith(".*") ? (this._Actions.ToString() + "?") : this._Actions.ToString()));
                    ms.Write(buf, 0, buf.Length);
                    ms.WriteByte(_specialBlock);
                    buf = Encoding.UTF8.GetBytes(string.Format("\\[{0}\\]", this.Status.EndsWith(".*") ? (this._Status.ToString() + "?") : this._Status.ToString()));
                    ms.Write(buf, 0, buf.Length);
                    int position = 0;
                    // position rises from 0 for option1 to 13 for option14, and the first call
                    // that returns false skips all later ones, so exactly min(nbroption, 15)
                    // options are written, always starting from option1.
                    if (this.ConcatOption(ms, this._option1, nbroption, position)
                        && this.ConcatOption(ms, this._option2, nbroption, ++position)
                        && this.ConcatOption(ms, this._option3, nbroption, ++position)
                        && this.ConcatOption(ms, this._option4, nbroption, ++position)
                        && this.ConcatOption(ms, this._option5, nbroption, ++position)
                        && this.ConcatOption(ms, this._option6, nbroption, ++position)
                        && this.ConcatOption(ms, this._option7, nbroption, ++position)
                        && this.ConcatOption(ms, this._option8, nbroption, ++position)
                        && this.ConcatOption(ms, this._option9, nbroption, ++position)
                        && this.ConcatOption(ms, this._option10, nbroption, ++position)
                        && this.ConcatOption(ms, this._option11, nbroption, ++position)
                        && this.ConcatOption(ms, this._option12, nbroption, ++position)
                        && this.ConcatOption(ms, this._option13, nbroption, ++position)
                        && this.ConcatOption(ms, this._option14, nbroption, ++position))
                    {
                        // option15, at position 14, is tried only when the fourteen earlier calls
                        // all returned true.
                        this.ConcatOption(ms, this._option15, nbroption, ++position);
                    }
                    // Closes the key with a quote, separator, "=" and separator. Example with
                    // Actions "Login", Status ".*", option1 "abc" and nbroption 2, FF being the
                    // 0xFF byte: "\[Login\] FF \[.*?\] FF \[abc\] FF \[.*?\]" FF = FF.
                    buf = Encoding.UTF8.GetBytes("\"");
                    ms.Write(buf, 0, buf.Length);
                    ms.WriteByte(_specialBlock);
                    buf = Encoding.UTF8.GetBytes("=");
                    ms.Write(buf, 0, buf.Length);
                    ms.WriteByte(_specialBlock);
                    ms.Position = 0L;
                    // ms.ToArray copies the whole buffer, so every dump gets identical key bytes
                    // and the dumps differ only in message text.
                    collection.ForEach(delegate (FilterDump it) {
                        it.Mstream.Write(ms.ToArray(), 0, (int) ms.Length);
                        // A missing Loc key or a value of another type falls back to
                        // FilterMessage.GetDefaultBytes.
                        FilterMessage msg = this._TranslationCollection[it.Loc] as FilterMessage;
                        if (msg != null)
                        {
                            msg.GetBytes(it.Mstream, this.Lid);
                        }
                        else
                        {
                            FilterMessage.GetDefaultBytes(it.Mstream, this.Lid);
                        }
                        // Each record ends with CRLF, so a call that completes adds one line to
                        // each dump.
                        byte[] alinea = Encoding.UTF8.GetBytes("\r\n");
                        it.Mstream.Write(alinea, 0, alinea.Length);
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.ErrorWindow);
            }
        }

        /// <summary>
        /// Text form of GenerateFilterDump for the single language loc, with U+00A0 (no-break
        /// space) wherever the binary dump writes 0xFF. Unlike the binary dump, a trailing .* is
        /// not rewritten to .*?. buffer is assigned only in the last step, so an exception leaves
        /// it unchanged and is shown in the error window.
        /// </summary>
        public void ToConfBuffer(ref string buffer, string loc, uint nbroption)
        {
            try
            {
                string lidStr = string.Empty;
                string optionStr = string.Empty;
                // A missing loc key or a value of another type falls back to
                // FilterMessage.ToDefaultString; both paths format using Lid.
                FilterMessage msg = this._TranslationCollection[loc] as FilterMessage;
                if (msg != null)
                {
                    lidStr = msg.ToString(this.Lid);
                }
                else
                {
                    lidStr = FilterMessage.ToDefaultString(this.Lid);
                }
                // Each block appends U+00A0 and the next option when nbroption exceeds that
                // option's 0-based position; the thresholds rise, so the result is always the
                // first min(nbroption, 15) options in order.
                if (nbroption > 0)
                {
                    optionStr = string.Format("{1}{0}\\[{2}\\]", '\u00A0', optionStr, this._option1.ToString());
                }
                if (nbroption > 1)
                {
                    optionStr = string.Format("{1}{0}\\[{2}\\]", '\u00A0', optionStr, this._option2.ToString());
                }
                if (nbroption > 2)
                {
                    optionStr = string.Format("{1}{0}\\[{2}\\]", '\u00A0', optionStr, this._option3.ToString());
                }
                if (nbroption > 3)
                {
                    optionStr = string.Format("{1}{0}\\[{2}\\]", '\u00A0', optionStr, this._option4.ToString());
                }
                if (nbroption > 4)
                {
                    optionStr = string.Format("{1}{0}\\[{2}\\]", '\u00A0', optionStr, this._option5.ToString());
                }
                if (nbroption > 5)
                {
                    optionStr = string.Format("{1}{0}\\[{2}\\]", '\u00A0', optionStr, this._option6.ToString());
                }
                if (nbroption > 6)
                {
                    optionStr = string.Format("{1}{0}\\[{2}\\]", '\u00A0', optionStr, this._option7.ToString());
                }
                if (nbroption > 7)
                {
                    optionStr = string.Format("{1}{0}\\[{2}\\]", '\u00A0', optionStr, this._option8.ToString());
                }
                if (nbroption > 8)
                {
                    optionStr = string.Format("{1}{0}\\[{2}\\]", '\u00A0', optionStr, this._option9.ToString());
                }
                if (nbroption > 9)
                {
                    optionStr = string.Format("{1}{0}\\[{2}\\]", '\u00A0', optionStr, this._option10.ToString());
                }
                if (nbroption > 10)
                {
                    optionStr = string.Format("{1}{0}\\[{2}\\]", '\u00A0', optionStr, this._option11.ToString());
                }
                if (nbroption > 11)
                {
                    optionStr = string.Format("{1}{0}\\[{2}\\]", '\u00A0', optionStr, this._option12.ToString());
                }
                if (nbroption > 12)
                {
                    optionStr = string.Format("{1}{0}\\[{2}\\]", '\u00A0', optionStr, this._option13.ToString());
                }
                if (nbroption > 13)
                {
                    optionStr = string.Format("{1}{0}\\[{2}\\]", '\u00A0', optionStr, this._option14.ToString());
                }
                if (nbroption > 14)
                {
                    optionStr = string.Format("{1}{0}\\[{2}\\]", '\u00A0', optionStr, this._option15.ToString());
                }
                // Format slots: 0 the separator, 1 the message text, 2 and 3 the Actions and
                // Status regexes (their pattern text), 4 the option text. Example with Actions
                // "A", Status "S", nbroption 1 and option1 "x": "\[A\] \[S\] \[x\]" = message,
                // then CRLF, each gap being U+00A0.
                buffer = buffer + string.Format("\"\\[{2}\\]{0}\\[{3}\\]{4}\"{0}={0}{1}\r\n", new object[] { '\u00A0', lidStr, this._Actions, this._Status, optionStr });
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.ErrorWindow);
            }
        }

        /// <summary>
        /// Writes each pattern, Description and Lid as attributes, then each translation as a child
        /// element named after its key that holds the message's own XML, the shape FromXml reads
        /// back. Rid, State and IsUserFilter are not written, and the four routing flags travel
        /// only inside Lid.
        /// </summary>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "Actions", this.Actions, w);
            XmlUtils.WriteAttribute(this, "Status", this.Status, w);
            XmlUtils.WriteAttribute(this, "option1", this.option1, w);
            XmlUtils.WriteAttribute(this, "option2", this.option2, w);
            XmlUtils.WriteAttribute(this, "option3", this.option3, w);
            XmlUtils.WriteAttribute(this, "option4", this.option4, w);
            XmlUtils.WriteAttribute(this, "option5", this.option5, w);
            XmlUtils.WriteAttribute(this, "option6", this.option6, w);
            XmlUtils.WriteAttribute(this, "option7", this.option7, w);
            XmlUtils.WriteAttribute(this, "option8", this.option8, w);
            XmlUtils.WriteAttribute(this, "option9", this.option9, w);
            XmlUtils.WriteAttribute(this, "option10", this.option10, w);
            XmlUtils.WriteAttribute(this, "option11", this.option11, w);
            XmlUtils.WriteAttribute(this, "option12", this.option12, w);
            XmlUtils.WriteAttribute(this, "option13", this.option13, w);
            XmlUtils.WriteAttribute(this, "option14", this.option14, w);
            XmlUtils.WriteAttribute(this, "option15", this.option15, w);
            XmlUtils.WriteAttribute(this, "Description", this.Description, w);
            // Lid is written in decimal, so the default 0xff00 appears as 65280.
            XmlUtils.WriteAttribute(this, "Lid", this.Lid.ToString(), w);
            // Entries with a key that is not a string or a value that is not a FilterMessage are
            // skipped.
            foreach (object o in this.TranslationCollection.Keys)
            {
                FilterMessage msg = this.TranslationCollection[o] as FilterMessage;
                if ((msg != null) && (o is string))
                {
                    w.WriteStartElement(o as string);
                    msg.ToXml(w);
                    w.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Set by the constructors and by FromXml when a translation element is read;
        /// Browsable(false) hides it from property grids.
        /// </summary>
        [Browsable(false)]
        public bool isNewFilter
        {
            get
            {
                return this._isNewFilter;
            }
            set
            {
                this._isNewFilter = value;
            }
        }

        [Browsable(false)]
        public Guid Identifier
        {
            get
            {
                return this._Identifier;
            }
            set
            {
                this._Identifier = value;
            }
        }

        /// <summary>
        /// Derived display key in the form "Actions - Status", for example "Login - .*"; it has no
        /// setter and follows both patterns, so two filters with the same pair share a Name.
        /// </summary>
        [SkyDiffKey]
        public string Name
        {
            get
            {
                return string.Format("{0} - {1}", this._Actions.ToString(), this._Status.ToString());
            }
        }

        /// <summary>
        /// Setting Lid replaces all sixteen bits, routing bits included, so it overrides earlier
        /// ToFile, ToPopup, ToDatabase and ToExtern settings and skips the ToFile/ToPopup coupling.
        /// </summary>
        [Browsable(false)]
        public ushort Lid
        {
            get
            {
                return this._lid;
            }
            set
            {
                this._lid = value;
            }
        }

        [LocalizableName("__g_column_logtofile__"), EnumDisplayControlAttribute(new object[] { StaticImageList.eImages.ActionBtnNo, StaticImageList.eImages.ActionBtnYes }, typeof(eEnabledDisabled), typeof(EnumDisplayControl), false, true, true, false)]
        public eEnabledDisabled ToFile
        {
            get
            {
                // Inverted sense: a set bit reads as Disabled and a clear bit as Enabled.
                return ((this._lid & this._ToFile) != 0) ? eEnabledDisabled.Disabled : eEnabledDisabled.Enabled;
            }
            set
            {
                if (value == eEnabledDisabled.Disabled)
                {
                    this._lid = (ushort) (this._lid | this._ToFile);
                }
                else
                {
                    // Enabling file output also enables the popup, so 0xff00 becomes 0xfe00 and
                    // then 0xfc00; with ToPopup's rule, these two setters keep file output enabled
                    // only while the popup is enabled.
                    this._lid = (ushort) (this._lid & ~this._ToFile);
                    this.ToPopup = eEnabledDisabled.Enabled;
                }
            }
        }

        [LocalizableName("__g_column_notification__"), EnumDisplayControlAttribute(new object[] { StaticImageList.eImages.ActionBtnNo, StaticImageList.eImages.ActionBtnYes }, typeof(eEnabledDisabled), typeof(EnumDisplayControl), false, true, true, false)]
        public eEnabledDisabled ToPopup
        {
            get
            {
                return ((this._lid & this._ToPopup) != 0) ? eEnabledDisabled.Disabled : eEnabledDisabled.Enabled;
            }
            set
            {
                if (value == eEnabledDisabled.Disabled)
                {
                    this._lid = (ushort) (this._lid | this._ToPopup);
                    // Disabling the popup also disables file output; ToFile's Disabled branch does
                    // not call back into ToPopup, so the two setters cannot recurse.
                    this.ToFile = eEnabledDisabled.Disabled;
                }
                else
                {
                    this._lid = (ushort) (this._lid & ~this._ToPopup);
                }
            }
        }

        [EnumDisplayControlAttribute(new object[] { StaticImageList.eImages.ActionBtnNo, StaticImageList.eImages.ActionBtnYes }, typeof(eEnabledDisabled), typeof(EnumDisplayControl), false, true, true, false), LocalizableName("__g_column_logtodb__")]
        public eEnabledDisabled ToDatabase
        {
            get
            {
                // Database output is not coupled to any other route; the setter flips only its own
                // bit, as ToExtern does for 0x800.
                return ((this._lid & this._ToDatabase) != 0) ? eEnabledDisabled.Disabled : eEnabledDisabled.Enabled;
            }
            set
            {
                if (value == eEnabledDisabled.Disabled)
                {
                    this._lid = (ushort) (this._lid | this._ToDatabase);
                }
                else
                {
                    this._lid = (ushort) (this._lid & ~this._ToDatabase);
                }
            }
        }

        [LocalizableName("__g_column_external__"), EnumDisplayControlAttribute(new object[] { StaticImageList.eImages.ActionBtnNo, StaticImageList.eImages.ActionBtnYes }, typeof(eEnabledDisabled), typeof(EnumDisplayControl), false, true, true, false)]
        public eEnabledDisabled ToExtern
        {
            get
            {
                return ((this._lid & this._ToExtern) != 0) ? eEnabledDisabled.Disabled : eEnabledDisabled.Enabled;
            }
            set
            {
                if (value == eEnabledDisabled.Disabled)
                {
                    this._lid = (ushort) (this._lid | this._ToExtern);
                }
                else
                {
                    this._lid = (ushort) (this._lid & ~this._ToExtern);
                }
            }
        }

        [Browsable(false)]
        public bool IsUserFilter
        {
            get
            {
                return this._IsUserFilter;
            }
            set
            {
                this._IsUserFilter = value;
            }
        }

        /// <summary>
        /// Rank 1 puts State before Actions (2) and Status (3) in ranked displays.
        /// </summary>
        [Rank(1), EnumDisplayControlAttribute(new object[] { StaticImageList.eImages.ActionBtnNo, StaticImageList.eImages.ActionBtnBlock }, typeof(eState), typeof(EnumDisplayControl), false, true, true, false), LocalizableName("__g_column_state__")]
        public eState State
        {
            get
            {
                return this._State;
            }
            set
            {
                this._State = value;
            }
        }

        /// <summary>
        /// The setter compiles the pattern at once; new Regex throws ArgumentException for a
        /// malformed pattern or ArgumentNullException for null, and the exception reaches the
        /// caller with the old pattern still in place.
        /// </summary>
        [Browsable(false)]
        public string Rid
        {
            get
            {
                return this._Rid.ToString();
            }
            set
            {
                Regex r = new Regex(value);
                this._Rid = r;
            }
        }

        /// <summary>
        /// Throws from the setter on a bad pattern just as Rid does; the pattern is the second
        /// bracketed field of both exports and the second half of Name.
        /// </summary>
        [Rank(3), Browsable(false), LocalizableName("Status")]
        public string Status
        {
            get
            {
                return this._Status.ToString();
            }
            set
            {
                Regex r = new Regex(value);
                this._Status = r;
            }
        }

        /// <summary>
        /// First bracketed field of both exports and first half of Name; a bad pattern throws from
        /// the setter.
        /// </summary>
        [Rank(2), LocalizableName("__g_column_action__"), Browsable(false)]
        public string Actions
        {
            get
            {
                return this._Actions.ToString();
            }
            set
            {
                Regex r = new Regex(value);
                this._Actions = r;
            }
        }

        /// <summary>
        /// Stored as given, null included; written to XML and copied by the copy constructor, but
        /// not part of either export or Equals.
        /// </summary>
        [Rank(50), Browsable(false), LocalizableName("__g_column_description__")]
        public string Description
        {
            get
            {
                return this._description;
            }
            set
            {
                this._description = value;
            }
        }

        /// <summary>
        /// Returns the live table, not a copy, so callers add or remove translations in place; with
        /// no setter, the table object itself stays the same for the filter's lifetime.
        /// </summary>
        [LocalizableCategory("Messages", 0, 0x9f), Browsable(false)]
        public Hashtable TranslationCollection
        {
            get
            {
                return this._TranslationCollection;
            }
        }

        /// <summary>
        /// Rank values follow option order, optionN getting N+3 (option1 4 up to option15 0x12),
        /// regardless of the declaration order here, which places option10 to option15 before
        /// option2.
        /// </summary>
        [Rank(4)]
        public string option1
        {
            get
            {
                return this._option1.ToString();
            }
            set
            {
                // Unlike Rid, Status and Actions, a bad or null pattern is caught: the previous
                // pattern stays and the exception message is logged as an error for the user.
                try
                {
                    Regex r = new Regex(value);
                    this._option1 = r;
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.Error);
                }
            }
        }

        /// <summary>
        /// Position 9, so an option count of at least 10 is needed for it to be shown by AddLine or
        /// exported.
        /// </summary>
        [Rank(13)]
        public string option10
        {
            get
            {
                return this._option10.ToString();
            }
            set
            {
                try
                {
                    Regex r = new Regex(value);
                    this._option10 = r;
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.Error);
                }
            }
        }

        [Rank(14)]
        public string option11
        {
            get
            {
                return this._option11.ToString();
            }
            set
            {
                try
                {
                    Regex r = new Regex(value);
                    this._option11 = r;
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.Error);
                }
            }
        }

        [Rank(15)]
        public string option12
        {
            get
            {
                return this._option12.ToString();
            }
            set
            {
                try
                {
                    Regex r = new Regex(value);
                    this._option12 = r;
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.Error);
                }
            }
        }

        [Rank(0x10)]
        public string option13
        {
            get
            {
                return this._option13.ToString();
            }
            set
            {
                try
                {
                    Regex r = new Regex(value);
                    this._option13 = r;
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.Error);
                }
            }
        }

        [Rank(0x11)]
        public string option14
        {
            get
            {
                return this._option14.ToString();
            }
            set
            {
                try
                {
                    Regex r = new Regex(value);
                    this._option14 = r;
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.Error);
                }
            }
        }

        /// <summary>
        /// Position 14, the last; shown or exported only when the option count is 15 or more.
        /// </summary>
        [Rank(0x12)]
        public string option15
        {
            get
            {
                return this._option15.ToString();
            }
            set
            {
                try
                {
                    Regex r = new Regex(value);
                    this._option15 = r;
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.Error);
                }
            }
        }

        [Rank(5)]
        public string option2
        {
            get
            {
                return this._option2.ToString();
            }
            set
            {
                try
                {
                    Regex r = new Regex(value);
                    this._option2 = r;
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.Error);
                }
            }
        }

        [Rank(6)]
        public string option3
        {
            get
            {
                return this._option3.ToString();
            }
            set
            {
                try
                {
                    Regex r = new Regex(value);
                    this._option3 = r;
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.Error);
                }
            }
        }

        [Rank(7)]
        public string option4
        {
            get
            {
                return this._option4.ToString();
            }
            set
            {
                try
                {
                    Regex r = new Regex(value);
                    this._option4 = r;
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.Error);
                }
            }
        }

        [Rank(8)]
        public string option5
        {
            get
            {
                return this._option5.ToString();
            }
            set
            {
                try
                {
                    Regex r = new Regex(value);
                    this._option5 = r;
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.Error);
                }
            }
        }

        [Rank(9)]
        public string option6
        {
            get
            {
                return this._option6.ToString();
            }
            set
            {
                try
                {
                    Regex r = new Regex(value);
                    this._option6 = r;
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.Error);
                }
            }
        }

        [Rank(10)]
        public string option7
        {
            get
            {
                return this._option7.ToString();
            }
            set
            {
                try
                {
                    Regex r = new Regex(value);
                    this._option7 = r;
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.Error);
                }
            }
        }

        [Rank(11)]
        public string option8
        {
            get
            {
                return this._option8.ToString();
            }
            set
            {
                try
                {
                    Regex r = new Regex(value);
                    this._option8 = r;
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.Error);
                }
            }
        }

        /// <summary>
        /// Position 8, so it needs an option count of at least 9.
        /// </summary>
        [Rank(12)]
        public string option9
        {
            get
            {
                return this._option9.ToString();
            }
            set
            {
                try
                {
                    Regex r = new Regex(value);
                    this._option9 = r;
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.Error);
                }
            }
        }
    }
}
