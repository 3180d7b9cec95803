/*
 * Holds eighteen on/off switches, one per feature a password can cover, and carries them through
 * copying, XML and two summary values. FromXml lets XmlUtils.FillObjectFromXml set the properties
 * from the node and then hands the node to the base class, while ToXmlCallBack writes each switch
 * back as an attribute of the same name. SumParameter folds the switches into one bit value and
 * DisplayString counts them, both straight from the private fields. A new instance has only
 * Configuration switched on.
 */
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using DalsaVio._Localization;
using DalsaVio._Logging;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Common;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex._Types.AntiVirus
{
	/// <summary>
	/// Summary description for PasswordParam.
	/// </summary>
	public sealed class AvPasswordParam : XmlGenerable
	{
		#region members
		private bool _controlCenter;
		private bool _guard;
		private bool _mailGuard;
		private bool _firewall;
		private bool _webGuard;
		private bool _quarantine;
		/// <summary>
		/// Configuration is the only switch on by default, so a fresh instance reports SumParameter
		/// 2048 and DisplayString "1/18".
		/// </summary>
		private bool _configuration=true;
		private bool _restoreAffectedObjects;
		private bool _rescanAffectedObjects;
		private bool _affectedObjectsProperties;
		private bool _deleteAffectedObjects;
		private bool _sendMailToAvira;
		private bool _copyingAffectedObjects;
		private bool _addAndModifyJobs;
		private bool _startProductUpdates;
		private bool _dlRescueCdFromInternet;
		private bool _manuallySwitchConf;
		private bool _installUninstall;
		/// <summary>
		/// Scratch value that every read of SumParameter recomputes from zero; it is neither copied
		/// nor serialized, so it never carries state between calls.
		/// </summary>
		private long _sumParameter;
		#endregion

		#region Methods
		public AvPasswordParam()
		{}
		/// <summary>
		/// Copies all eighteen switches through their properties; _sumParameter is left alone
		/// because SumParameter rebuilds it on each read.
		/// </summary>
		public AvPasswordParam(AvPasswordParam from)
		{
			this.ControlCenter=from.ControlCenter;
			this.Guard=from.Guard;
			this.MailGuard=from.MailGuard;
			this.Firewall=from.Firewall;
			this.WebGuard=from.WebGuard;
			this.Quarantine=from.Quarantine;
			this.RestoreAffectedObjects=from.RestoreAffectedObjects;
			this.RescanAffectedObjects=from.RescanAffectedObjects;
			this.AffectedObjectsProperties=from.AffectedObjectsProperties;
			this.DeleteAffectedObjects=from.DeleteAffectedObjects;
			this.SendMailToAvira=from.SendMailToAvira;
			this.CopyingAffectedObjects=from.CopyingAffectedObjects;
			this.AddAndModifyJobs=from.AddAndModifyJobs;
			this.StartProductUpdates=from.StartProductUpdates;
			this.DlRescueCdFromInternet=from.DlRescueCdFromInternet;
			this.Configuration=from.Configuration;
			this.ManuallySwitchConf=from.ManuallySwitchConf;
			this.InstallUninstall=from.InstallUninstall;
		}

		#region DalsaVioXmlSerializable members
		/// <summary>
		/// Properties are filled first and the base class runs afterwards, so by the time base
		/// handling happens this object already holds the node's values.
		/// </summary>
		public override void FromXml(XmlNode node,XmlGenerableEvent ev)
		{
			XmlUtils.FillObjectFromXml(this,node);
			base.FromXml(node,ev);
		}

		/// <summary>
		/// Writes one attribute per switch under the property name, which is the same name
		/// FillObjectFromXml uses when reading it back.
		/// </summary>
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this,"ControlCenter",ControlCenter,w);
			XmlUtils.WriteAttribute(this,"Guard",Guard,w);
			XmlUtils.WriteAttribute(this,"MailGuard",MailGuard,w);
			XmlUtils.WriteAttribute(this,"Firewall",Firewall,w);
			XmlUtils.WriteAttribute(this,"WebGuard",WebGuard,w);
			XmlUtils.WriteAttribute(this,"Quarantine",Quarantine,w);
			XmlUtils.WriteAttribute(this,"RestoreAffectedObjects",RestoreAffectedObjects,w);
			XmlUtils.WriteAttribute(this,"RescanAffectedObjects",RescanAffectedObjects,w);
			XmlUtils.WriteAttribute(this,"AffectedObjectsProperties",AffectedObjectsProperties,w);
			XmlUtils.WriteAttribute(this,"DeleteAffectedObjects",DeleteAffectedObjects,w);
			XmlUtils.WriteAttribute(this,"SendMailToAvira",SendMailToAvira,w);
			XmlUtils.WriteAttribute(this,"CopyingAffectedObjects",CopyingAffectedObjects,w);
			XmlUtils.WriteAttribute(this,"AddAndModifyJobs",AddAndModifyJobs,w);
			XmlUtils.WriteAttribute(this,"StartProductUpdates",StartProductUpdates,w);
			XmlUtils.WriteAttribute(this,"DlRescueCdFromInternet",DlRescueCdFromInternet,w);
			XmlUtils.WriteAttribute(this,"Configuration",Configuration,w);
			XmlUtils.WriteAttribute(this,"ManuallySwitchConf",ManuallySwitchConf,w);
			XmlUtils.WriteAttribute(this,"InstallUninstall",InstallUninstall,w);
		}
		#endregion

		#region Serialize Members
		/// <summary>
		/// Every switch is a plain field behind its property, hidden from property browsing and
		/// labelled by a localization key; setting one raises no change notification.
		/// </summary>
		[Browsable(false)]
		[LocalizableName("__g_cbox_avpw_controlcenter__")]
		public bool ControlCenter
		{
			get {return _controlCenter;}
			set {_controlCenter=value;}
		}

		[Browsable(false)]
		[LocalizableName("__g_cbox_avpw_guard__")]
		public bool Guard
		{
			get {return _guard;}
			set {_guard=value;}
		}
		[Browsable(false)]
		[LocalizableName("__g_cbox_avpw_mailguard__")]
		public bool MailGuard
		{
			get {return _mailGuard;}
			set {_mailGuard=value;}
		}
		[Browsable(false)]
		[LocalizableName("__g_cbox_avpw_firewall__")]
		public bool Firewall
		{
			get {return _firewall;}
			set {_firewall=value;}
		}
		[Browsable(false)]
		[LocalizableName("__g_cbox_avpw_webguard__")]
		public bool WebGuard
		{
			get {return _webGuard;}
			set {_webGuard=value;}
		}
		[Browsable(false)]
		[LocalizableName("__g_cbox_avpw_quaratine__")]
		public bool Quarantine
		{
			get {return _quarantine;}
			set {_quarantine=value;}
		}

		[Browsable(false)]
		[LocalizableName("__g_cbox_avpw_restoreAffectedObjects__")]
		public bool RestoreAffectedObjects
		{
			get {return _restoreAffectedObjects;}
			set {_restoreAffectedObjects=value;}
		}
		[Browsable(false)]
		[LocalizableName("__g_cbox_avpw_rescanAffectedObjects__")]
		public bool RescanAffectedObjects
		{
			get {return _rescanAffectedObjects;}
			set {_rescanAffectedObjects=value;}
		}
		[Browsable(false)]
		[LocalizableName("__g_cbox_avpw_AffectedObjectsProperties__")]
		public bool AffectedObjectsProperties
		{
			get {return _affectedObjectsProperties;}
			set {_affectedObjectsProperties=value;}
		}
		[Browsable(false)]
		[LocalizableName("__g_cbox_avpw_DeleteAffectedObjects__")]
		public bool DeleteAffectedObjects
		{
			get {return _deleteAffectedObjects;}
			set {_deleteAffectedObjects=value;}
		}
		[Browsable(false)]
		[LocalizableName("__g_cbox_avpw_SendMailToAvira__")]
		public bool SendMailToAvira
		{
			get {return _sendMailToAvira;}
			set {_sendMailToAvira=value;}
		}
		[Browsable(false)]
		[LocalizableName("__g_cbox_avpw_CopyingAffectedObjects__")]
		public bool CopyingAffectedObjects
		{
			get {return _copyingAffectedObjects;}
			set {_copyingAffectedObjects=value;}
		}
		[Browsable(false)]
		[LocalizableName("__g_cbox_avpw_AddAndModifyJobs__")]
		public bool AddAndModifyJobs
		{
			get {return _addAndModifyJobs;}
			set {_addAndModifyJobs=value;}
		}
		[Browsable(false)]
		[LocalizableName("__g_cbox_avpw_StartProductUpdates__")]
		public bool StartProductUpdates
		{
			get {return _startProductUpdates;}
			set {_startProductUpdates=value;}
		}
		[Browsable(false)]
		[LocalizableName("__g_cbox_avpw_DlRescueCdFromInternet__")]
		public bool DlRescueCdFromInternet
		{
			get {return _dlRescueCdFromInternet;}
			set {_dlRescueCdFromInternet=value;}
		}

		[Browsable(false)]
		[LocalizableName("__g_cbox_avpw_Configuration__")]
		public bool Configuration
		{
			get {return _configuration;}
			set {_configuration=value;}
		}
		[Browsable(false)]
		[LocalizableName("__g_cbox_avpw_ManuallySwitchConf__")]
		public bool ManuallySwitchConf
		{
			get {return _manuallySwitchConf;}
			set {_manuallySwitchConf=value;}
		}
		[Browsable(false)]
		[LocalizableName("__g_cbox_avpw_InstallUninstall__")]
		public bool InstallUninstall
		{
			get {return _installUninstall;}
			set {_installUninstall=value;}
		}
		[Browsable(false)]
		public long SumParameter
		{
			// Each flag adds a distinct power of two, so the sum equals a bitwise OR of the set
			// flags and every set of switches gives a different value. For example, ControlCenter
			// + Guard + Configuration gives 1 + 16 + 2048 = 2065.
			get
			{
				_sumParameter=0;
				if (_controlCenter)					_sumParameter+=1;
				if (_guard)							_sumParameter+=16;
				if (_mailGuard)						_sumParameter+=32;
				// When Quarantine is set, its single constant replaces the six flags in the else
				// branch, which are then ignored. The constant is their combined value (0x400000 +
				// 256 + 64 + 128 + 512 + 1024 = 4196288) plus 4096, a bit no other flag adds. So
				// Quarantine alone yields 4200384 whatever those six hold.
				if (_quarantine)					_sumParameter+=4200384;
				else 
				{
					if (_restoreAffectedObjects)	_sumParameter+=256;
					if (_rescanAffectedObjects)		_sumParameter+=64;
					if (_deleteAffectedObjects)		_sumParameter+=128;
					if (_sendMailToAvira)			_sumParameter+=512;
					if (_copyingAffectedObjects)	_sumParameter+=0x400000;
					if (_affectedObjectsProperties)	_sumParameter+=1024;
				}
				if (_configuration)					_sumParameter+=2048;
				if (_installUninstall)				_sumParameter+=16384;
				if (_firewall)						_sumParameter+=32768;
				if (_webGuard)						_sumParameter+=65536;
				if (_startProductUpdates)			_sumParameter+=131072;
				if (_manuallySwitchConf)			_sumParameter+=262144;
				if (_addAndModifyJobs)				_sumParameter+=524288;
				if (_dlRescueCdFromInternet)		_sumParameter+=1048576;
				return _sumParameter;
			}
		}
		#endregion

		/// <summary>
		/// Counts every switch that is on, out of eighteen, including the six quarantine
		/// sub-switches even when Quarantine is set, unlike SumParameter. Three switches on gives
		/// "3/18"; none on gives the localized "None" text.
		/// </summary>
		public string DisplayString()
		{
			int maxParam = 18;
			int nInt=0;
			if(_addAndModifyJobs) nInt++;
if(_affectedObjectsProperties) nInt++;
if(_configuration) nInt++;
if(_controlCenter) nInt++;
if(_copyingAffectedObjects) nInt++;
if(_deleteAffectedObjects) nInt++;
if(_dlRescueCdFromInternet) nInt++;
if(_firewall) nInt++;
if(_guard) nInt++;
if(_installUninstall) nInt++;
if(_mailGuard) nInt++;
if(_manuallySwitchConf) nInt++;
if(_quarantine) nInt++;
if(_rescanAffectedObjects) nInt++;
if(_restoreAffectedObjects) nInt++;
if(_sendMailToAvira) nInt++;
if(_startProductUpdates) nInt++;
if(_webGuard) nInt++;


			if(nInt>0)
			return string.Format("{0}/{1}",nInt,maxParam);
			else
				return Messages.GetString("None");
		}
		#endregion
	}
}
