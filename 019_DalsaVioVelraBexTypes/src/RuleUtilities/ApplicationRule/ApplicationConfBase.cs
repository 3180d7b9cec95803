/*
 * Base class for application-rule configuration entries. Each entry holds a description, a plug
 * code, an enable state, a parent rule, an owning collection, a rank and a Guid. The constructors
 * either attach an entry to a rule and collection, or copy description, parent and state from
 * another entry while joining a given collection. CopyObject copies the same three fields into an
 * existing instance. Equals, CompareTo, NewValidName and ContainString throw
 * NotImplementedException here and are left to subclasses. AddLine does nothing by default.
 */
using System;
using DalsaVio.VelraBex.Types.RuleUtilities.ApplicationRule;
using System.Diagnostics.CodeAnalysis;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio._Types;
using System.ComponentModel;

namespace DalsaVio.VelraBex.Types.RuleUtilities.ApplicationRule
{
    public class ApplicationConfBase : XmlGenerable, IRankLine, IGuidIdentifiable
    {
        [ SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        protected string _Description = String.Empty;
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        protected ulong _PlugCode;
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        protected Rule _ParentRule;
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        protected EEnableState _RuleState;

        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
        protected ApplicationConfBaseCollection _ConfCollection;

        /// <summary>
        /// Backing value for Rank. It is not copied by the copy constructor or by CopyObject.
        /// </summary>
        int _rank;
        [Browsable(false)]
        [SkyDiffBrowsable(false)]
        [LocalizableName("__g_column_rank__")]
        [Rank(0)]
        public virtual int Rank
        {
            get
            {
                return _rank;
            }
            set
            {
                _rank = value;
            }
        }


        [Browsable(false)]
        public UInt64 PlugCode
        {

            get
            {
                return _PlugCode;
            }
            set
            {
                _PlugCode = value;
            }
        }


        [LocalizableName("__g_column_description__")]
        [Rank(1)]
        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                // Stored trimmed, with null turned into an empty string, so "  app.exe " becomes
                // "app.exe". The copy paths assign _Description directly and bypass this.
                _Description = value == null ? String.Empty : value.Trim();
            }
        }

        [Browsable(false)]
        public Rule ParentRule
        {
            get
            {
                return _ParentRule;
            }
            set
            {
                _ParentRule = value;
            }
        }

        [EnumDisplayControl(new string[2] { "generic_notification_enabled", "generic_notification_disabled" }, typeof(EEnableState))]
        [LocalizableName("__g_column_state__")]
        [Rank(1)]
        public EEnableState State
        {
            get
            {
                return _RuleState;
            }
            set
            {
                _RuleState = value;
            }

        }

        /// <summary>
        /// Read-only. Only the two-argument constructors set it, so an entry made with the default
        /// constructor has a null collection.
        /// </summary>
        [Browsable(false)]
        public ApplicationConfBaseCollection ConfCollection
        {
            get
            {
                return _ConfCollection;
            }
        }

        /// <summary>
        /// Each instance gets a new Guid. Copies do not take the source's Guid, so a copied entry
        /// has its own identity unless the setter assigns one.
        /// </summary>
        private Guid _guid = Guid.NewGuid();
        [Browsable(false)]
        public Guid Guid
        {
            get
            {
                return _guid;
            }
            set
            {
                _guid = value;
            }
        }

        internal virtual bool ContainString(TextBoxSearchArgs filter)
        {
            throw new NotImplementedException();
        }

        public virtual void AddLine(ListViewEx list, TextBoxSearchArgs filter)
        {
        }

        /// <summary>
        /// Copies only description, parent rule and state. PlugCode, rank, Guid and the collection
        /// keep their current values. A null source throws ArgumentNullException.
        /// </summary>
        protected virtual void CopyObject(ApplicationConfBase from)
        {
            if (from == null)
            {
                throw new ArgumentNullException("from");
            }

            _Description = from._Description;
            _ParentRule = from._ParentRule;
            _RuleState = from._RuleState;

        }

        /// <summary>
        /// Leaves ParentRule and ConfCollection null, the description empty, and the state at the
        /// default EEnableState value.
        /// </summary>
        public ApplicationConfBase() { }

        public ApplicationConfBase(Rule parentRule, ApplicationConfBaseCollection collection)
        {
            _ParentRule = parentRule;
            _ConfCollection = collection;

        }

        /// <summary>
        /// Copies the same three fields as CopyObject and joins the given collection. PlugCode and
        /// rank start at zero, and a new Guid is made.
        /// </summary>
        public ApplicationConfBase(ApplicationConfBase from, ApplicationConfBaseCollection collection)
        {
            if (from == null)
            {
                throw new ArgumentNullException("from");
            }

            _Description = from._Description;
            _ParentRule = from._ParentRule;
            _RuleState = from._RuleState;
            _ConfCollection = collection;
        }

        /// <summary>
        /// The base throws for every comparison and naming member, so callers must use a subclass
        /// that overrides them.
        /// </summary>
        public virtual bool Equals(ApplicationConfBase conf)
        {
            throw new NotImplementedException();
        }

        public virtual bool Equals(string fileName)
        {
            throw new NotImplementedException();
        }

        public virtual int CompareTo(ApplicationConfBase conf)
        {
            throw new NotImplementedException();
        }

        public virtual string NewValidName()
        {
            throw new NotImplementedException();
        }
    }
}
