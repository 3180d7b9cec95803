/*
 * Describes one volume by its device vendor and product numbers, serial string and partition
 * number, and derives a 16-byte identifier from them. It also keeps a display name built from
 * drive letter, volume name and description. The identifier is recomputed on every read by packing
 * the four fields into a NetMessage and hashing the buffer with MD5. It changes whenever any of
 * those inputs changes, and equal inputs give equal identifiers. DisplayRule builds a two-column
 * list line bound to this instance.
 */
using System;
using System.Text;
using DalsaVio.VelraBex.Plugins;
using System.ComponentModel;

using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio.VelraBex._Utils;

using System.Management;
using System.Windows.Forms;
using System.Security.Cryptography;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Plugins
{
    internal sealed class VolumeIdentification
    {
        #region Private-Members
        uint _VendorID;
        uint _ProductID;
        string _SerialID = string.Empty;
        uint _PartitionNumber;

        string _DriveLetter = string.Empty;
        string _VolumeName = string.Empty;
        string _Description = string.Empty;

        string _Name = string.Empty;

        #endregion
        #region Constructor(s)
        public VolumeIdentification()
        {
        }
        #endregion
        #region Public-Members
        #region public members

        public uint VendorID
        {
            get { return _VendorID; }
            set { _VendorID = value; }
        }
        public uint ProductID
        {
            get { return _ProductID; }
            set { _ProductID = value; }
        }

        public string SerialID
        {
            get { return _SerialID; }
            set { _SerialID = value; }
        }

        public uint PartitionNumber
        {
            get { return _PartitionNumber; }
            set { _PartitionNumber = value; }
        }

        /// <summary>
        /// The serial is packed as UTF-16 and the partition number as a value plus one. Partition 0
        /// therefore contributes 1, and in the default unchecked context uint.MaxValue wraps to 0.
        /// </summary>
        public byte[] VolumeGUID
        {
            get
            {
                NetMessage msg = new NetMessage();
                msg.Add(_VendorID, false);
                msg.Add(_ProductID, false);
                msg.Add(_SerialID, false, Encoding.Unicode);
                msg.Add(_PartitionNumber + 1, false);
                using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
                {
                    return md5.ComputeHash(msg.Buffer);
                }
            }
        }

        public string VolumeGUIDString
        {
            get
            {
                return DalsavioStringConverter.GetGUIDStrinFromByte(this.VolumeGUID);
            }
        }

        public string DriveLetter
        {
            get { return _DriveLetter; }
            set
            {
                // Name becomes "VolumeName (DriveLetter)", or the description when the volume name
                // is empty. For example, VolumeName "" with Description "Local Disk" and
                // DriveLetter "C:" gives "Local Disk (C:)". VolumeName must not be null, or these
                // setters throw on Length.
                _DriveLetter = value;
                _Name = string.Format("{0} ({1})",
                    (0 < _VolumeName.Length) ? _VolumeName : _Description,
                    _DriveLetter);
            }
        }

        public string VolumeName
        {
            get { return _VolumeName; }
            set
            {
                _VolumeName = value;
                _Name = string.Format("{0} ({1})",
                    (0 < _VolumeName.Length) ? _VolumeName : _Description,
                    _DriveLetter);
            }
        }

        public string Description
        {
            get { return _Description; }
            set
            {
                _Description = value;
                _Name = string.Format("{0} ({1})",
                    (0 < _VolumeName.Length) ? _VolumeName : _Description,
                    _DriveLetter);
            }
        }

        public string Name
        {
            get { return _Name; }
            // A value set here is replaced the next time DriveLetter, VolumeName or Description is
            // assigned.
            set { _Name = value; }
        }

        public void DisplayRule(ListViewEx list)
        {
            // The item strings match this class's Name and VolumeGUIDString property names, and
            // both the line's owner object and its Tag are this instance.
            ListViewLineEx line = new ListViewLineEx(2/*itemCount*/, list.Lines, this);
            line.Items.Add(new ListViewItemEx("Name", eItemInfo.eItemInfoString, false));
            line.Items.Add(new ListViewItemEx("VolumeGUIDString", eItemInfo.eItemInfoString, false));
            line.Tag = this;
        }
        #endregion
        #endregion
    }
}
