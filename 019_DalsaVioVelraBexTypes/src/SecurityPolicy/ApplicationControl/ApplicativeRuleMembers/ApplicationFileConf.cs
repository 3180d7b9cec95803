/*
 * Holds one file-access entry of an application rule: a file name kept lowercase, a file right and
 * a rule state, with the guid, rank and description inherited from the base class. Names assigned
 * through the FileName property are trimmed, lowercased and dropped if the owning collection
 * already holds them, while the constructors that take a collection write the field as given. An
 * entry is shown as a five-cell list view row by AddLine, filtered by ContainString. It is written
 * to the editor XML by ToXmlCallBack and to a configuration resource element by ToConfXml, which
 * rely on GetFormattedFilename and GetRightsString. CompareTo sorts Allowed entries after all
 * other rights and then by path.
 */
using System;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio.VelraBex.Types.CommonConfiguration.Rules;
using DalsaVio.VelraBex.Types.RuleUtilities.ApplicationRule;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums;
using System.ComponentModel;
using FileEnums = DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.Enums;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers
{
    public sealed class ApplicationFileConf : ApplicationConfBase
    {
        /// <summary>
        /// Starts empty rather than null. When set through FileName it is always trimmed and
        /// lowercased.
        /// </summary>
        private string _fileName = string.Empty;
        /// <summary>
        /// Set only by the (fileName, right) constructor. It makes ToConfXml write this entry's own
        /// _Rid and _Lid instead of the values passed by the caller.
        /// </summary>
        private bool _isExternConf;
        /// <summary>
        /// Written as the rid attribute for external entries; starts at -1.
        /// </summary>
        private long _Rid = -1L;
        /// <summary>
        /// Its Lid value is written as the lid attribute for external entries.
        /// </summary>
        private RuleLid _Lid = new RuleLid();

        #region Constants
        /// <summary>
        /// Resource keys for the five file rights. They are passed to the enum converter of
        /// FileRight in the order listed there.
        /// </summary>
        private const String ALLOW_EXEC = "__enum_fileright_Allowed__";
        private const String READ_ONLY = "__enum_fileright_ReadOnly__";
        private const String ACCESS_DNY = "__enum_fileright_denied__";
        private const String CREATE_DNY = "__enum_fileright_CreatedDenied__";
        private const String EXECUT_DNY = "__enum_fileright_ExecuteDenied__";
        #endregion Constants

        #region Attributes (RWU)
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
        [TypeConverter(typeof(DalsaVio.VelraBex._Types.FilenameTypeConverter))]
        [SkyDiffKey]
        [LocalizableName("__g_column_name__")]
        [Rank(2)]
        public String FileName
        {
            get { return _fileName; }
            set
            {
                // A null assignment is ignored, so the previous name stays.
                if (value == null) return;

                // Lowercased before trimming. For example, "  C:\App.EXE " becomes "c:\app.exe".
                string lowername = value.ToLowerInvariant().Trim();

                // The duplicate check uses the normalized name. If the owning collection already
                // reports it, the assignment is silently dropped and the old name stays.
                if ((ConfCollection != null) && ConfCollection.Exists(lowername, true)) return;

                _fileName = lowername;
            }
        }

        private FileEnums.EFileRight _fileRight;
        /// <summary>
        /// Displayed as the third column, after State and FileName.
        /// </summary>
        [LocalizableName("__g_column_rights__")]
        [Rank(3)]
        [EnumDisplayControl(null, typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(
            new[]{ ACCESS_DNY, READ_ONLY, EXECUT_DNY, CREATE_DNY, ALLOW_EXEC }, 
            typeof(FileEnums.EFileRight), typeof(GenericEnumTypeConverter))]
        public FileEnums.EFileRight FileRight
        {
            get { return _fileRight; }
            set { _fileRight = value; }
        }

        private ERuleState _State;
        /// <summary>
        /// A Disabled state makes ToConfXml write nothing for this entry. Enabled and Warning
        /// entries are both written.
        /// </summary>
        [EnumDisplayControl(new[]{
                "generic_notification_enabled", 
                "generic_notification_disabled", 
                "policy_control_test"},
            typeof(ERuleState),
            typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(
            new[]{ "Enabled", "Disabled", "__cnx_state_rulewarning__"}, 
            typeof(ERuleState), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__g_column_state__")]
        [Rank(1)]
        public ERuleState State
        {
            get { return _State; }
            set { _State = value; }
        }

        #endregion Attributes (RWU)

        //must stay public parameterless
        public ApplicationFileConf() { }

        /// <summary>
        /// Sets the right first and then goes through the FileName setter, so the name is
        /// normalized. Marks the entry external so ToConfXml emits its own rid and lid.
        /// </summary>
        public ApplicationFileConf(string fileName, FileEnums.EFileRight right)
        {
            _fileRight = right;
            FileName = fileName;
            _isExternConf = true;
        }

        /// <summary>
        /// Stores the name as given, without lowercasing, trimming or the collection's duplicate
        /// check.
        /// </summary>
        public ApplicationFileConf(string name, ApplicationConfBaseCollection collection, RuleUtilities.Rule parentRule)
            : base(parentRule, collection)
        {
            _fileName = name;
        }

        /// <summary>
        /// Also stores the name raw. Description is written straight to the inherited field.
        /// </summary>
        public ApplicationFileConf(string fileName, FileEnums.EFileRight right, string description, ApplicationConfBaseCollection collection, RuleUtilities.Rule parentRule)
            : base(parentRule, collection)
        {
            _fileRight = right;
            _fileName = fileName;
            _Description = description;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
        public ApplicationFileConf(ApplicationFileConf from, ApplicationConfBaseCollection collection)
            : base(from, collection)
        {
            // These checks run only after the base constructor has already received from and
            // collection.
            if (from == null) {
                throw new ArgumentNullException("from");
            }
            if (collection == null) {
                throw new ArgumentNullException("collection");
            }

            // The copy keeps the source's Guid, so both share one identity. The name is lowercased
            // again.
            Guid = from.Guid;
            _fileName = from._fileName.ToLowerInvariant();
            _fileRight = from._fileRight;
            Rank = from.Rank;
            State = from.State;
        }

        /// <summary>
        /// Guid is written with this as the owner and every other attribute with sender.
        /// FileRightFirstLetter carries the same one-letter code that ToConfXml emits as right.
        /// </summary>
        public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "Guid", Guid, w);
            XmlUtils.WriteAttribute(sender, "Rank", Rank, w);
            XmlUtils.WriteAttribute(sender, "FileName", FileName, w);
            XmlUtils.WriteAttribute(sender, "FileRight", FileRight, w);
            XmlUtils.WriteAttribute(sender, "FileRightFirstLetter", GetRightsString(), w);
            XmlUtils.WriteAttribute(sender, "Description", Description, w);
            XmlUtils.WriteAttribute(sender, "State", State, w);
        }

        /// <summary>
        /// An empty filter matches every entry; otherwise a match on either FileName or Description
        /// is enough.
        /// </summary>
        internal override bool ContainString(TextBoxSearchArgs filter)
        {
            if (filter.IsNullOrEmpty)  {
                return true;
            }

            if (filter.Matching(FileName))
            {
                return true;
            }
            if (filter.Matching(Description))
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// Adds a row only when the filter matches. Any exception is logged as a notification
        /// instead of propagating to the list.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public override void AddLine(ListViewEx list, TextBoxSearchArgs filter)
        {
            try
            {
                if (!ContainString(filter))
                {
                    return;
                }
                else if (list != null)
                {
                    // The 5 matches the five cells added below. Each cell names the property whose
                    // value it shows.
                    var lvl = new ListViewLineEx(5, list.Lines, this);
                    lvl.Items.Add(new ListViewItemEx("Rank", eItemInfo.Logo, false));
                    lvl.Items.Add(new ListViewItemEx("State", eItemInfo.None, false));
                    lvl.Items.Add(new ListViewItemEx("FileName", eItemInfo.None, false));
                    lvl.Items.Add(new ListViewItemEx("FileRight", eItemInfo.None, false));
                    lvl.Items.Add(new ListViewItemEx("Description", eItemInfo.None, false));
                }
            }
            catch (System.Exception ex)
            { Logger.Instance.ShowException(ex, Logger.eLogMode.Notification, false); }
        }

        /// <summary>
        /// Allowed rules sort after all other rights. Comparing to a rule of another type returns
        /// 0.
        /// </summary>
        public override int CompareTo(ApplicationConfBase conf)
        {
            // Entries of another type compare as equal, so their relative order is left to the
            // sort.
            var afc = conf as ApplicationFileConf;
            if (afc == null)
            {
              return 0;
            }
            //management of allow execute (exception to the sorted list) ...
            if ((afc.FileRight == FileEnums.EFileRight.Allowed) && (FileRight != FileEnums.EFileRight.Allowed))
            {
              // For example, this entry is ReadOnly and the other is Allowed, so this one sorts
              // first with -1.
              return -1;
            }
            if ((FileRight == FileEnums.EFileRight.Allowed) && (afc.FileRight != FileEnums.EFileRight.Allowed))
            {
              return 1;
            }

            // When both entries are Allowed, or neither is, the order falls back to comparing the
            // two file names as paths.
            return DalsavioComparer.SkPathCompareTo(FileName, afc.FileName);
        }

        /// <summary>
        /// conf must be an ApplicationFileConf, because the cast throws otherwise. The comparison
        /// is ordinal and case-sensitive.
        /// </summary>
        public override bool Equals(ApplicationConfBase conf)
        {
            String first = FileName;
            String second = ((ApplicationFileConf)conf).FileName;
            return first.Equals(second);
        }

        /// <summary>
        /// Ordinal and case-sensitive. Names set through FileName are lowercase, so callers should
        /// compare with lowercase text.
        /// </summary>
        public override bool Equals(string fileName)
        {
            return FileName.Equals(fileName);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
        protected override void CopyObject(ApplicationConfBase conf)
        {
            // The base copies its own members first. The name, right and state are then
            // overwritten, with the name lowercased.
            base.CopyObject(conf);

            ApplicationFileConf afc = (ApplicationFileConf)conf;

            _fileName = afc._fileName.ToLowerInvariant();
            _fileRight = afc._fileRight;
            _State = afc._State;
        }

        /// <summary>
        /// Emits one resource element with value, right, rid and lid attributes. A null writer or
        /// lid throws even when the entry is disabled and nothing would be written.
        /// </summary>
        public void ToConfXml(System.Xml.XmlWriter writer, uint rid, RuleLid lid)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            if (lid == null)
            {
                throw new ArgumentNullException("lid");
            }

            if (State.Equals(ERuleState.Disabled))
                return;

            writer.WriteStartElement("resource");
            writer.WriteAttributeString("", "value", "", GetFormattedFilename());
            writer.WriteAttributeString("", "right", "", GetRightsString());
            // External entries keep their own identifiers; all others take the rid and lid
            // supplied by the caller.
            if (_isExternConf)
            {
                writer.WriteAttributeString("", "rid", "", _Rid.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("", "lid", "", _Lid.Lid.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            else
            {
                writer.WriteAttributeString("", "rid", "", rid.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("", "lid", "", lid.Lid.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// A bare name gets a leading "*" so it matches in any folder. For example, "notepad.exe"
        /// becomes "*notepad.exe", while "c:\app.exe" and "*x.exe" are returned unchanged.
        /// </summary>
        private string GetFormattedFilename()
        {
            if (!_fileName.StartsWith("*", System.StringComparison.Ordinal) && (_fileName.IndexOf("\\", System.StringComparison.Ordinal) == -1))
            {
                return "*" + _fileName;
            }
            return _fileName;
        }

        /// <summary>
        /// Maps each right to its letter code: Denied "d", ReadOnly "r", Allowed "A", CreatedDenied
        /// "O", ExecuteDenied "X". Any other value gives an empty string.
        /// </summary>
        private string GetRightsString()
        {
            if (FileRight.Equals(FileEnums.EFileRight.Denied))
            {
                return "d";
            }
            if (FileRight.Equals(FileEnums.EFileRight.ReadOnly))
            {
                return "r";
            }
            if (FileRight.Equals(FileEnums.EFileRight.Allowed))
            {
                return "A";
            }
            if (FileRight.Equals(FileEnums.EFileRight.CreatedDenied))
            {
                return "O";
            }
            if (FileRight.Equals(FileEnums.EFileRight.ExecuteDenied))
            {
                return "X";
            }
            return "";
        }

        #region IDalsaVioXmlGenerable Members (Others)

        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            base.FromXml(node, ev);
            // The base fills the properties from the node. An entry that ends up without a file
            // name is flagged as not loaded.
            if (String.IsNullOrEmpty(FileName))
            {
                FromXmlSuccessful = false;
            }
        }

        #endregion IDalsaVioXmlGenerable Members (Others)
    }
}
