/*
 * Common base for XML-generated objects: it carries free-form Tag, Parent and Child links, a row
 * id, a status, raw diff data, MD5 fingerprints and a version number. Version maintains itself:
 * each read hashes the current object through XmlUtils and advances the counter when the hash
 * change calls for it. UncheckedVersion reads or sets the same counter without hashing.
 * ToXmlCallBack adds Status and Rid as attributes when the object is written.
 */
using System;
using System.ComponentModel;
using System.Xml;
using DalsaVio;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex._Types
{
    public class DalsavioObject : XmlGenerable, ISplittable, IDiffobject
    {
        protected eState _State;
        private object _Tag;
        private object _Parent;
        private object _Child;
        private uint _Rid = 0;
        private eStatus _Status = eStatus._normal;

        private byte[]      _diffBuffer;
        private byte[]      m_databaseMD5;
        private byte[]      _md5;
        
        /// <summary>
        /// Starts at -1 and is advanced only by the Version getter or set directly.
        /// </summary>
        private long _version = -1;
        
        [Browsable(false)]
        public object Tag { get { return _Tag; } set { _Tag = value; } }

        [Browsable(false)]
        public virtual object Parent { get { return _Parent; } set { _Parent = value; } }

        [Browsable(false)]
        public object Child { get { return _Child; } set { _Child = value; } }

        [Browsable(false)]
        public uint Rid { get { return _Rid; } set { _Rid = value; } }

        [Browsable(false)]
        public eStatus Status { get { return _Status; } set { _Status = value; } }

        [Browsable(false)]
        public byte[] DiffBuffer { get { return _diffBuffer; } set { _diffBuffer = value; } }

        [Browsable(false)]
        public byte[] DatabaseMD5 { 
            get { return this.m_databaseMD5; } 
            set { this.m_databaseMD5 = value; } 
        }

        [Browsable(false)]
        [TypeConverter(typeof(XmlBinaryDataTypeConverter))]
        public byte[] Md5 { get { return _md5; } set { _md5 = value; } }

        /// <summary>
        /// True only for two non-null arrays of exactly 16 bytes with identical contents; any other
        /// length gives false, even for two equal 8-byte arrays.
        /// </summary>
        public static bool Md5Equals(byte[] m1, byte[] m2)
        {
            try {
                if (m1 == null || m2 == null || m1.Length != m2.Length) {
                    return false;
                }
                if (m1.Length != 16) {
                    return false;
                }
                for (int i = 0; i < 16; i++) {
                    if (m1[i] != m2[i]) {
                        return false;
                    }
                }
                return true;
            } catch (Exception e) { Logger.Instance.ShowException(e); }
            return false;
        }

        [Browsable(false)]
        [SkyDiffBrowsable(false)]
        public virtual long Version { 
            // Reading has side effects: the hash is recomputed and stored in _md5 on every read,
            // and the counter grows by one when XmlUtils.NeedToIncrementVersion says the old and
            // new hashes require it.
            get{
                byte[] _new_md5 = XmlUtils.GetMd5(this);
                if (XmlUtils.NeedToIncrementVersion(_md5, _new_md5)) {
                    _version++;
                }
                _md5 = _new_md5;
                
                return _version; 
            } 
            set { 
                _version = value; 
            } 
        }

        /// <summary>
        /// Direct access to the counter without hashing, for copying or restoring a version without
        /// changing it.
        /// </summary>
        [Browsable(false)]
        public long UncheckedVersion { get { return _version; } set { _version = value; } }

        public DalsavioObject()
        {
        }
        
        /// <summary>
        /// Copies nothing from the argument; derived copy constructors copy the fields they need.
        /// </summary>
        public DalsavioObject(DalsavioObject skobject)
        {
        }

        /// <summary>
        /// Writes Status and Rid as attributes through XmlUtils.
        /// </summary>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "Status", Status, w);
            XmlUtils.WriteAttribute(this, "Rid", Rid, w);
        }
        
        [Browsable(false)]
        public virtual eVersion Module { get { return eVersion.none; } }
    }
}
