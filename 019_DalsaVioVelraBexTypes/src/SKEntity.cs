/*
 * Adds identity, naming, ownership and timestamps to SKObject, with equality decided by Guid
 * alone. Clone copies the identity and bookkeeping fields from another entity. BeginImport and
 * EndImport save and then restore Guid, Name and Version around an import. ToXmlCallBack appends
 * the Guid attribute after the base attributes.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;
using DalsaVio._Utils;

#endregion

namespace DalsaVio.VelraBex.Types
{
    public class SKEntity : SKObject, IEquatable<SKEntity>
    {
        #region Declarations

        DateTime _createDate = DateTime.MinValue;
        DateTime _updateDate = DateTime.MinValue;

        /// <summary>
        /// Every new entity gets a fresh Guid here, which also covers the copy constructor, since
        /// it does not chain to the parameterless one.
        /// </summary>
        Guid _guid = Guid.NewGuid();

        string _name = string.Empty;
        string _description = string.Empty;
        string _owner = string.Empty;
        string _lockOwner = string.Empty;

        EDBState _dbState;

        Guid _savedGuid = Guid.Empty;
        string _savedName;
        long _savedVersion;

        #endregion

        #region Properties

        [Browsable(false)]
        public virtual DateTime CreateDate
        {
            get { return (this._createDate); }
            // Every assignment passes through DateUtils.DateTimeUtcToLocal, so the stored value is
            // whatever that returns, not the raw input.
            set { this._createDate = DateUtils.DateTimeUtcToLocal(value); }
        }

        [Browsable(false)]
        public virtual DateTime UpdateDate
        {
            get { return _updateDate; }
            set { this._updateDate = DateUtils.DateTimeUtcToLocal(value); }
        }

        [Browsable(false)]
        public Guid Guid
        {
            get { return this._guid; }
            set { this._guid = value; }
        }

        [Browsable(false)]
        public virtual string Name
        {
            get { return (this._name); }
            set { this._name = value; }
        }

        [Browsable(false)]
        [LocalizableName("__g_column_description__")]
        [Rank(45)]
        public string Description
        {
            get { return (this._description); }
            set { this._description = value; }
        }

        [Browsable(false)]
        public virtual string Owner
        {
            get { return (this._owner); }
            set { this._owner = value; }
        }

        [Browsable(false)]
        public virtual string LockOwner
        {
            get { return (this._lockOwner); }
            set { this._lockOwner = value; }
        }

        [Browsable(false)]
        public virtual string LockedName
        {
            // Example: LockOwner "ops" and Name "Plan" give "(ops) Plan".
            get { return (string.Format(CultureInfo.InvariantCulture, "({0}) {1}", this.LockOwner, this.Name)); }
        }

        [Browsable(false)]
        public virtual EDBState DBState
        {
            get { return (this._dbState); }
            set { this._dbState = value; }
        }
        #endregion

        #region Constructors

        public SKEntity()
        {
            this._guid = Guid.NewGuid();
        }

        public SKEntity(string name, string description)
            : this()
        {
            this._description = description;
            this._name = name;
        }

        /// <summary>
        /// Copies only Name and Description; the Guid stays the fresh one from the field
        /// initializer, so the copy is not Equals to its source.
        /// </summary>
        public SKEntity(SKEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity", "Missing entity");
            }
            this._name = entity.Name;
            this._description = entity.Description;
        }
        #endregion

        #region Public Members

        /// <summary>
        /// Unlike the copy constructor this takes over the Guid, so afterwards both entities are
        /// Equals; Description, DBState and Version keep their values. A null entity is ignored.
        /// </summary>
        public virtual void Clone(SKEntity entity)
        {
            if (entity == null)
            {
                return;
            }
            Name = entity.Name;
            Guid = entity.Guid;
            Owner = entity.Owner;
            LockOwner = entity.LockOwner;
            AccessState = entity.AccessState;
            CreateDate = entity.CreateDate;
            UpdateDate = entity.UpdateDate;
        }
        #endregion
        #region Implementation of IEquatable<SKEntity>

        /// <summary>
        /// Two entities match when they share a Guid, whatever their names or other fields; null
        /// never matches.
        /// </summary>
        public bool Equals(SKEntity other)
        {
            return ((other != null) && (Guid == other.Guid));
        }
        #endregion

        #region Validation

        static readonly Regex _regexFS = new Regex(@"[\\/:\*\?""<>|;]");

        public string CleanNameFS(string extension)
        {
            // Strips each of \ / : * ? " < > | ; from Name. Example: Name "a/b:c" with extension
            // "xml" gives "abc.xml"; a null or empty extension returns the name without a dot.
            string cleanString = _regexFS.Replace(Name, "");

            if (!string.IsNullOrEmpty(extension))
            {
                return (string.Format(CultureInfo.InvariantCulture, "{0}.{1}", cleanString, extension));
            }
            return (cleanString);
        }
        #endregion

        #region Import
        public virtual void BeginImport()
        {
            // Must run before EndImport; otherwise EndImport restores Guid.Empty, a null Name and
            // version 0.
            _savedGuid = Guid;
            _savedName = Name;
            _savedVersion = Version;
        }

        public virtual void EndImport()
        {
            Guid = _savedGuid;
            Name = _savedName;
            Version = _savedVersion;
        }
        #endregion

        #region Xml

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            base.ToXmlCallBack(sender, w);
            XmlUtils.WriteAttribute(this, "Guid", Guid, w);
        }
        #endregion
    }
}
