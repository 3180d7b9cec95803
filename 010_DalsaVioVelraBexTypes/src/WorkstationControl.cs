/*
 * Holds the workstation device policy (application installation, removable media, Bluetooth, CD
 * writing, WiFi and ad hoc WiFi) as enum settings shown in a property grid. Each property carries
 * a label list and an image list for its enum choices. ToXmlCallBack writes the settings as
 * attributes. SystemControl also exposes AllowInstallSoft by forwarding to this object through its
 * parent, so edits made there land here and are saved here.
 */
using System;
using System.Xml;
using DalsaVio._Utils;
using System.ComponentModel;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex._Types
{
    public sealed class WorkstationControl : XmlGenerable
    {
        eInstallsoft _AllowInstallSoft;
        eAllowedDenied _AllowRemovableDevices;
        eAllowedDenied _AllowBluetooth;
        eAllowedCDW    _AllowWCD;
        eAllowedDenied _AllowWifi;
        eAllowedDenied _AllowAdhoc;

        /// <summary>
        /// Every setting starts at its enum's zero value.
        /// </summary>
        public WorkstationControl() {}

        /// <summary>
        /// Copies field by field from the source's properties, so the source must not be null.
        /// </summary>
        public WorkstationControl(WorkstationControl from)
        {
            _AllowInstallSoft     = from.AllowInstallSoft;
            _AllowBluetooth       = from.AllowBluetooth;
            _AllowWCD             = from.AllowWCD;
            _AllowWifi            = from.AllowWifi;
            _AllowAdhoc           = from.AllowAdhoc;
        }

        /// <summary>
        /// Rank orders the property in the grid, and the converter's label list supplies the
        /// display names for the enum values.
        /// </summary>
        [Rank(0), Module(63L), LocalizableName("Allow application installation")]
        [LocalizableEnumTypeConverter(new string[] { "Low", "High", "Critical" }, typeof(eInstallsoft), typeof(GenericEnumTypeConverter))]
        [EnumDisplayControl(new Object[] { StaticImageList.eImages.Critical, StaticImageList.eImages.High, StaticImageList.eImages.Low }, typeof(eInstallsoft), typeof(EnumDisplayControl), true, false, false, false)]
        public eInstallsoft AllowInstallSoft
        {
            get { return _AllowInstallSoft; }
            set { _AllowInstallSoft = value; }
        }

        /// <summary>
        /// Hidden from the grid and not among the attributes that ToXmlCallBack writes.
        /// </summary>
        [Rank(1), Module(63L), LocalizableName("Allow removable media"), Browsable(false)]
        [LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
        [EnumDisplayControl(new Object[] { StaticImageList.eImages.Allowed, StaticImageList.eImages.Deny }, typeof(eAllowedDenied), typeof(EnumDisplayControl), true, false, false, false)]
        public eAllowedDenied AllowRemovableDevices
        {
            get { return _AllowRemovableDevices; }
            set { _AllowRemovableDevices = value; }
        }

        /// <summary>
        /// Shares rank 1 with the removable media and CD writer entries, so rank alone does not
        /// decide their order.
        /// </summary>
        [Rank(1), Module(63L), LocalizableName("Bluetooth")]
        [LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
        [EnumDisplayControl(new Object[] { StaticImageList.eImages.Allowed, StaticImageList.eImages.Deny }, typeof(eAllowedDenied), typeof(EnumDisplayControl), true, false, false, false)]
        public eAllowedDenied AllowBluetooth
        {
            get { return _AllowBluetooth; }
            set { _AllowBluetooth = value; }
        }

        /// <summary>
        /// The only setting here with a third choice, which is labelled by the
        /// __except_dalsavioappli__ key and shown with the Except image.
        /// </summary>
        [Rank(1), Module(63L), LocalizableName("CD writer")]
        [LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied", "__except_dalsavioappli__" }, typeof(eAllowedCDW), typeof(GenericEnumTypeConverter))]
        [EnumDisplayControl(new Object[] { StaticImageList.eImages.Allowed, StaticImageList.eImages.Deny, StaticImageList.eImages.Except }, typeof(eAllowedCDW), typeof(EnumDisplayControl), true, false, false, false)]
	    public eAllowedCDW AllowWCD
	    {
		    get { return _AllowWCD;}
		    set { _AllowWCD = value;}
	    }

        [Rank(2), Module(63L), LocalizableName("WiFi connections")]
        [LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
        [EnumDisplayControl(new Object[] { StaticImageList.eImages.Allowed, StaticImageList.eImages.Deny }, typeof(eAllowedDenied), typeof(EnumDisplayControl), true, false, false, false)]
        public eAllowedDenied AllowWifi
        {
            get { return _AllowWifi; }
            set { _AllowWifi = value; }
        }

        [Rank(3), Module(63L), LocalizableName("WiFi ad hoc connections")]
        [LocalizableEnumTypeConverter(new string[] { "Allowed", "Denied" }, typeof(eAllowedDenied), typeof(GenericEnumTypeConverter))]
        [EnumDisplayControl(new Object[] { StaticImageList.eImages.Allowed, StaticImageList.eImages.Deny }, typeof(eAllowedDenied), typeof(EnumDisplayControl), true, false, false, false)]
        public eAllowedDenied AllowAdhoc
        {
            get { return _AllowAdhoc; }
            set { _AllowAdhoc = value; }
        }

        /// <summary>
        /// Writes five attributes in this order; AllowInstallSoft is saved here even when it was
        /// edited through SystemControl.
        /// </summary>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "AllowInstallSoft",AllowInstallSoft, w);
            XmlUtils.WriteAttribute(this, "AllowWifi", AllowWifi, w);
            XmlUtils.WriteAttribute(this, "AllowAdhoc", AllowAdhoc, w);
            XmlUtils.WriteAttribute(this, "AllowBluetooth", AllowBluetooth, w);
            XmlUtils.WriteAttribute(this, "AllowWCD", AllowWCD, w);
        }
    }
}
