/*
 * Defines two property attributes for the diff machinery and the SKObject base. SKObject carries
 * access and enable state, a version number and four byte buffers: diff data, stored database data
 * and two MD5 hashes. GetAndUpdateVersion compares the stored database hash with the current one
 * through XmlUtils and bumps Version when told to. HasDataModifications asks the same question
 * without changing anything. Byte arrays are copied on every get and set.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using DalsaVio._Utils;

#endregion

namespace DalsaVio.VelraBex.Types
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class SkyDiffBrowsableAttribute : Attribute
    {
        [Browsable(false)]
        public bool Browsable { get { return _browsable; } }

        /// <summary>
        /// Defaults to true; the bool constructor is the only public one, and Version below opts
        /// out with false.
        /// </summary>
        private bool _browsable = true;

        // undocumented, you have to use the bool constructor
        private SkyDiffBrowsableAttribute()
        {
        }

        public SkyDiffBrowsableAttribute(bool browsable) : this()
        {
            _browsable = browsable;
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class SkyDiffKeyAttribute : Attribute
    {
        private EDiffProperty _property;

        [Browsable(false)]
        public EDiffProperty Property
        {
            get { return _property; }
        }

        public SkyDiffKeyAttribute()
        {
        }

        public SkyDiffKeyAttribute(EDiffProperty property) : this()
        {
            _property = property;
        }
    }

    public class SKObject : XmlGenerable, IDiffObject
    {
        #region Declarations

        EAccessState _accessState = EAccessState.Normal;

        EEnableState _state;

        [Browsable(false)]
        public virtual EEnableState State
        {
            get { return (this._state); }
            set { this._state = value; }
        }

        [Browsable(false)]
        public EAccessState AccessState
        {
            get { return (this._accessState); }
            set { this._accessState = value; }
        }

        #endregion

        byte[] _diffBuffer;
        byte[] _databaseData;
        byte[] _databaseMD5;
        byte[] _md5;
        long _version;
        int _lid;

        #region IDiffObject Members

        public byte[] GetDiffBuffer()
        {
            // Each getter and setter copies the array, so callers cannot alter the stored bytes
            // through a reference they hold; null stays null.
            return (_diffBuffer != null ? (byte[])_diffBuffer.Clone() : null);
        }

        public void SetDiffBuffer(byte[] newDiffBuffer)
        {
            _diffBuffer = (newDiffBuffer != null ? (byte[])newDiffBuffer.Clone() : null);
        }

        public byte[] GetDatabaseData()
        {
            return (_databaseData != null ? (byte[])_databaseData.Clone() : null);
        }

        public void SetDatabaseData(byte[] newData)
        {
            _databaseData = (newData != null ? (byte[])newData.Clone() : null);
        }

        public byte[] GetDatabaseMD5()
        {
            return (_databaseMD5 != null ? (byte[])_databaseMD5.Clone() : null);
        }

        public void SetDatabaseMD5(byte[] newMD5)
        {
            _databaseMD5 = (newMD5 != null ? (byte[])newMD5.Clone() : null);
        }

        [TypeConverter(typeof(XmlBinaryDataTypeConverter))]
        public byte[] GetMD5()
        {
            return (_md5 != null ? (byte[])_md5.Clone() : null);
        }

        public void SetMD5(byte[] newMD5)
        {
            _md5 = (newMD5 != null ? (byte[])newMD5.Clone() : null);
        }

        public void UpdateMD5()
        {
            _md5 = XmlUtils.GenerateDataAndGetMd5(this);
        }

        /// <summary>
        /// Both arrays must be exactly 16 bytes long; a null, a length mismatch or any other length
        /// returns false, so even two nulls are unequal. Example: two 16-byte arrays differing only
        /// in their last byte fail at i = 15.
        /// </summary>
        public static bool MD5Equals(byte[] md51, byte[] md52)
        {
            if ((md51 == null) || (md52 == null) || (md51.Length != md52.Length) || (md51.Length != 16))
            {
                return (false);
            }
            for (int i = 0; i < 16; ++i)
            {
                if (md51[i] != md52[i])
                {
                    return (false);
                }
            }
            return (true);
        }

        [Browsable(false)]
        [SkyDiffBrowsable(false)]
        public virtual long Version
        {
            get { return _version; }
            set { _version = value; }
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public virtual long GetAndUpdateVersion()
        {
            // The current hash is read first; when XmlUtils.NeedToIncrementVersion returns true
            // for the database hash and it, Version rises by exactly one and UpdateMD5 recomputes
            // _md5, otherwise both stay as they are.
            byte[] md5 = GetMD5();
            if (XmlUtils.NeedToIncrementVersion(_databaseMD5, md5))
            {
                _version++;
                UpdateMD5();
            }
            return (_version);
        }
        public virtual bool HasDataModifications()
        {
            // Same test as GetAndUpdateVersion but on the stored _md5 and without side effects, so
            // it reflects the last UpdateMD5 or SetMD5.
            return (XmlUtils.NeedToIncrementVersion(_databaseMD5, _md5));
        }
        #endregion

        [Browsable(false)]
        protected int Lid
        {
            get { return _lid; }
        }

        #region Public Members

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // Writes only AccessState; SKEntity calls this first and adds its Guid after.
            XmlUtils.WriteAttribute(this, "AccessState", AccessState, w);
        }
        #endregion
    }
}
