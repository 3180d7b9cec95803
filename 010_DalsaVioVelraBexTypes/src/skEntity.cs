/*
 * Named and identified entity built on DalsavioObject, adding a name, description, Guid, owner,
 * creation and update dates, a state and a database state. Each instance gets a fresh Guid when
 * constructed. Clone copies identity (Name, Guid, version, owner and status) onto an existing
 * object, while the copy constructor copies only Name and Description. Most members are virtual,
 * so subclasses can change what they return.
 */
using System;
using System.ComponentModel;
using DalsaVio;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex._Types
{
    public class skEntity : DalsavioObject
    {
        /// <summary>
        /// Only five distinct values exist, 0 to 4, and every other name is an alias. Enum.ToString
        /// on an aliased value may return any name that shares it, so compare values rather than
        /// names.
        /// </summary>
        public enum eDBState
        {
            None    = 0,
            Outted  = 1,
            Locked  = 2,
            REFRESH = 3,
            InBase = None, Production = None, Edit = Outted, Workspace = Outted,
            // names the console plug-ins use: stored and read only / checked out and editable / marked for removal
            CheckedIn = None, NotModified = None, Normal = None, Saved = None, DEFAULT = None, No = None, NotDB = None, Unknown = None,
            CheckedOut = Outted, OUTED = Outted, outted = Outted, Yes = Outted, New = Outted, NEW = Outted, InDB = Outted, DB_LOADED = Outted,
            eREADWRITE = Outted, kPersistent = Outted, Official = Outted, Deleted = 4, Removed = Deleted
        }

        protected eDBState _DBState = eDBState.None;
        protected string _CreateDate = String.Empty;
        protected DateTime _UpdateDate = DateTime.MinValue;
        protected string _Name = String.Empty;
        protected string _Description = String.Empty;
        /// <summary>
        /// Assigned per instance at construction, so objects made by the copy constructors get a
        /// different Guid; Clone overwrites it.
        /// </summary>
        private Guid _Guid = Guid.NewGuid();
        protected string _Owner = String.Empty;

        [Browsable(false)]
        public virtual bool ShowProperties { get { return true; } }

        /// <summary>
        /// The base returns an empty string and discards assignments; Option_2 below behaves the
        /// same way.
        /// </summary>
        [Browsable(false)]
        public virtual string Option_1 { 
            get { return String.Empty; } 
            set  { } 
        }

        [Browsable(false)]
        public virtual object Option_2 { 
            get { return String.Empty; } 
            set  { } 
        }

        /// <summary>
        /// Backed by the _State field declared in DalsavioObject.
        /// </summary>
        [Browsable(false)]
        public virtual eState State { 
            get { return _State; } 
            set  { _State = value; } 
        }

        [Browsable(false)]
        public static int MaxLengh { get { return 125; } }

        [Browsable(false)]
        public virtual string CreateDate { get { return _CreateDate; } set { _CreateDate = value; } }

        [Browsable(false)]
        public virtual DateTime UpdateDate { get { return _UpdateDate; } set { _UpdateDate = value; } }

        [Browsable(false)]
        public virtual string Name { get { return _Name; } set { _Name = value; } }

        [Rank(45)]
        [Browsable(false)]
        [LocalizableName(@"__g_column_description__")]
        public string Description { get { return _Description; } set { _Description = value; } }

        [Browsable(false)]
        public Guid Guid { get { return _Guid; } set { _Guid = value; } }

        [Browsable(false)]
        public virtual string Owner { get { return _Owner; } set { _Owner = value; } }

        [Browsable(false)]
        public virtual eDBState DBState { get { return _DBState; } set { _DBState = value; } }
        
        /// <summary>
        /// The base returns an empty string; subclasses can override it to return text.
        /// </summary>
        public virtual string CheckValidityBeforeCheckIn() {
            return string.Empty;
        }
        
        public skEntity()
        {
        }
        
        /// <summary>
        /// The base copy constructor copies nothing, so only Name and Description come from entity,
        /// and Guid stays newly generated.
        /// </summary>
        public skEntity(skEntity entity)
            : base(entity)
        {
            Name = entity.Name;
            Description = entity.Description;
        }
        
        /// <summary>
        /// Copies identity, not content: Description, dates and DBState are left unchanged, and a
        /// null entity is ignored.
        /// </summary>
        public virtual void Clone(skEntity entity)
        {
            try {
                if (entity == null) {
                    return;
                }
                Name = entity.Name;
                Guid = entity.Guid;
                // UncheckedVersion avoids the hashing and possible increment that reading Version
                // would trigger.
                this.UncheckedVersion = entity.UncheckedVersion;
                _Owner = entity.Owner;
                Status = entity.Status;
            } catch (Exception e) {
                Logger.Instance.ShowException(e);
            }
        }
    }
}
