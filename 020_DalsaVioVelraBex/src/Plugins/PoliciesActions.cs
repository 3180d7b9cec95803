/*
 * Defines plugin action types. Each has a default constructor and a copy constructor that runs the
 * base copy first and then copies its own fields. Most of them override ToLabelParameters for
 * display text and ToConfParameters for configuration text, and these usually join their fields
 * with Test._escapes and pass the result through Test.GetConfParameters. ToXmlCallBack always
 * calls the base first and then writes the type's own attributes. The two Guid-referencing
 * actions, for a policy and for a batch, also record a dependency in the shared
 * skStatement._dependency list while they are written out.
 */
using System;
using System.IO;
using System.Xml;
using System.Drawing.Design;
using System.ComponentModel;
using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types;
using DalsaVio._Localization;
using DalsaVio.VelraBex._Utils;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Refers to a policy by Guid under skStatement.sPolicyPath, together with a permanent or
	/// temporary configuration type.
	/// </summary>
	public class ActionPolicy : ActionGuid
	{
		public ActionPolicy () : base ()
		{
		}

		/// <summary>
		/// Declares no fields of its own, so there is nothing to copy beyond the base.
		/// </summary>
		public ActionPolicy (ActionPolicy action) : base (action)
		{ }


		// ActionGuid implementation
		[Browsable (false)]
		public override string Path { get { return skStatement.sPolicyPath; }}

		/// <summary>
		/// The policy converter and the ePolicyGuid display control let the user pick the Guid.
		/// Rank 1 puts it first in the grid.
		/// </summary>
		[Rank (1)]
		[LocalizableCategory ("Properties", 0, 37)]
		[LocalizableName ("Name")]
		[TypeConverter(typeof(skPolicyTypeConverter))]
		[EnumDisplayControl (typeof (ePolicyGuid), typeof (EnumDisplayControl))]
		public override Guid ReferenceGuid { get { return _ReferenceGuid;} set { _ReferenceGuid = value; }}

		/// <summary>
		/// The converter maps the display strings "Permanent" and "Temporary" onto
		/// eConfigurationType.
		/// </summary>
		[Rank (2)]
		[LocalizableCategory ("Properties", 0, 37)]
		[LocalizableName ("Type")]
		[EnumDisplayControl (typeof (eConfigurationType), typeof (EnumDisplayControl))]
		[LocalizableEnumTypeConverter (new string[] { "Permanent", "Temporary" }, typeof (eConfigurationType), typeof (GenericEnumTypeConverter))]
		public override eConfigurationType ConfigurationType { get { return _ConfigurationType;} set { _ConfigurationType = value; } }

		[Browsable (false)]
		public override string ToLabelParameters
		{
			get
			{
				// Turns the Guid back into a policy name through the policy converter.
				string PolicyName =skEntityGuidTypeConverter.ConvertTo (_ReferenceGuid, typeof (skPolicyTypeConverter));
				
				// A null or empty name, for example for an empty or unknown Guid, gives an empty
				// label rather than a half-built one.
				if (PolicyName != null && PolicyName.Length>0)
				{
					// Label is the policy name, the separator, and then the integer value of the
					// configuration type.
					return Test.GetConfParameters(PolicyName + Test._escapes + ((int)_ConfigurationType).ToString());
				}
				else
					return string.Empty;
			}
		}

		public override void ToXmlCallBack (object sender, XmlTextWriter w)
		{
			base.ToXmlCallBack (sender, w);

			// An empty Guid references nothing, so no dependency is recorded for it.
			if (Guid.Empty.Equals (ReferenceGuid) == false)
			{
				sStatementDependency dep = new sStatementDependency (ReferenceGuid, eStatement.policy);
						
				// The Contains check keeps the shared list free of duplicates when the same policy
				// is written more than once; it relies on the equality that sStatementDependency
				// defines.
				if (skStatement._dependency.Contains (dep) == false)
				{
					skStatement._dependency.Add (dep);
				}
			}
		}
    }


	/// <summary>
	/// Refers to a user-defined batch by Guid and adds a wait time in seconds; it also implements
	/// IStackable.
	/// </summary>
	public class ActionReloadBatch : ActionGuid, IStackable
	{
		/// <summary>
		/// Because it is unsigned, the wait can never be negative.
		/// </summary>
		private uint _Wait;

		public ActionReloadBatch () : base ()
		{
		}

		public ActionReloadBatch (ActionReloadBatch action) : base (action)
		{
			// The wait is copied through the property after the base copy has finished.
			Wait = action.Wait;
		}
		[Browsable (false)]
		public override string Path { get { return skStatement.sBatchPath; }}

		[Rank (1)]
		[LocalizableCategory ("Properties", 0, 37)]
		[LocalizableName ("Name")]
		[TypeConverter(typeof(skBatchTypeConverter))]
		[EnumDisplayControl (typeof (eBatchGuid), typeof (EnumDisplayControl))]
		public override Guid ReferenceGuid { get { return _ReferenceGuid;} set { _ReferenceGuid = value; }}

		[Rank (2)]
		[LocalizableCategory ("Properties", 0, 37)]
		[LocalizableName ("Wait (seconds)")]
		public uint Wait { get { return _Wait; } set { _Wait = value; }}

		[Browsable (false)]
		public override string ToLabelParameters
		{
			get
			{
				// Turns the Guid into a batch name for display; if the name cannot be resolved,
				// the label is empty.
				string batchName = skEntityGuidTypeConverter.ConvertTo (_ReferenceGuid, typeof (skBatchTypeConverter));
				
				if (batchName != null && batchName.Length>0)
				{
					return Test.GetConfParameters(batchName + Test._escapes + _Wait.ToString ());
				}
				return string.Empty;
			}
		}

		[Browsable (false)]
		public override string ToConfParameters
		{
			get
			{
				// Reading this property has a side effect: the referenced batch is regenerated
				// before the parameters are built.
				try
				{
					Statement batch = DependsOn;
					
					if (batch != null)
					{
						batch.GenerateBatch ();
					}
				}
				catch (Exception e)
				{
					// A failure is shown in the GUI log and then swallowed, so the parameter
					// string below is still returned.
					Logger.Instance.ShowException (e, Logger.eLogMode.Gui);
				}
						
				// Built from the Guid, not the name, so it does not need the batch to resolve. The
				// result is the path, the Guid text, the extension, the separator and the wait.
				return Test.GetConfParameters(Path + _ReferenceGuid.ToString () + skStatement.sExt +
							      Test._escapes + _Wait.ToString ());
			}
		}

		[Browsable (false)]
		public Statement DependsOn
		{
			get
			{
				try
				{
					// Looks the Guid up among the user-defined batches. The result is null if
					// nothing is found or the entity is not a Statement.
					return skEntityGuidTypeConverter.GetEntity (ReferenceGuid, TypeCore.Instance.UserDefinedBatchs) as Statement;
				}
				catch (Exception e)
				{
					Logger.Instance.ShowException (e, Logger.eLogMode.Gui);
				}
				// Also reached after an exception has been logged, so callers must handle null.
				return null;
			}
		}

		/// <summary>
		/// Fixed values: the type is always remote and the warning level is always high, whatever
		/// batch is referenced.
		/// </summary>
		[Browsable (false)]
		public string sType { get { return eBatchType.remote.ToString (); } }

		[Browsable (false)]
		public string WarningMessage { get { return DummyAction.BatchWarningMessage; }}
		[Browsable (false)]
		public eMessageSeverity WarningLevel { get { return eMessageSeverity.high; }} 


		public override void ToXmlCallBack (object sender, XmlTextWriter w)
		{
			base.ToXmlCallBack (sender, w);

			// Wait is written after the base attributes, while the element is still open.
			XmlUtils.WriteAttribute (this, "Wait",	Wait, w);

			if (Guid.Empty.Equals (ReferenceGuid) == false)
			{
				// Batch references are recorded with the remote statement kind, not the policy
				// kind.
				sStatementDependency dep = new sStatementDependency (ReferenceGuid, eStatement.remote);
						
				if (skStatement._dependency.Contains (dep) == false)
				{
					skStatement._dependency.Add (dep);
				}
			}
		}

		/// <summary>
		/// Explicit interface implementation that reads and writes the base Guid, so the IStackable
		/// view and the action share one value.
		/// </summary>
		Guid IStackable.Guid
		{
			get
			{
				return base.Guid;
			}
			set
			{
				base.Guid = value;
			}
		}
	}
}



namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Adds nothing to ActionCopyFile; all state, editing and serialization are inherited, and only
	/// the type itself differs.
	/// </summary>
	public class ActionRenameFile : ActionCopyFile
	{
		public ActionRenameFile() : base()
		{
		}

		public ActionRenameFile(ActionRenameFile action) : base(action)
		{
		}
	}
}

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Has no display parameters. Its configuration text is the fixed
	/// skStatement.sConfigurationPathWOS value, which is not passed through Test.GetConfParameters.
	/// </summary>
	public class ActionRestoreConfiguration : Action
	{
		public ActionRestoreConfiguration() : base()
		{
		}
		
		public ActionRestoreConfiguration(ActionRestoreConfiguration action) : base(action)
		{
		}
		
		[Browsable(false)]
		public override string ToLabelParameters
		{
			get
			{
				return string.Empty;
			}
		}
		
		[Browsable(false)]
		public override string ToConfParameters
		{
			get
			{
				return skStatement.sConfigurationPathWOS;
			}
		}
	}
}

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Same shape as the configuration restore, but its configuration text is
	/// skStatement.sPolicyPathWOS.
	/// </summary>
	public class ActionRestorePolicy : Action
	{
		public ActionRestorePolicy() : base()
		{
		}
		
		public ActionRestorePolicy(ActionRestorePolicy action) : base(action)
		{
		}
		
		[Browsable(false)]
		public override string ToLabelParameters
		{
			get
			{
				return string.Empty;
			}
		}
		
		[Browsable(false)]
		public override string ToConfParameters
		{
			get
			{
				return skStatement.sPolicyPathWOS;
			}
		}
	}
}
namespace DalsaVio.VelraBex.Plugins
{
	using System;
	using System.IO;
	using System.Xml;
	using System.Drawing.Design;
	using System.ComponentModel;
	using DalsaVio;
	using DalsaVio.VelraBex;
	using DalsaVio.VelraBex._Types;
	using DalsaVio._Controls;
	using DalsaVio._Utils;
	using DalsaVio._Localization;
	
	/// <summary>
	/// Runs a file, with a flag that says whether to wait for it to finish.
	/// </summary>
	public class ActionRunProcess : ActionFile
	{	
		/// <summary>
		/// Protected so that derived actions can reach the flag directly.
		/// </summary>
		protected eWaitForExecution _Wait;
	
	
		public ActionRunProcess () : base ()
		{}

		public ActionRunProcess (ActionRunProcess action) : base (action)
		{
			Wait = action.Wait;
		}

		/// <summary>
		/// Display strings "False" and "True" map onto eWaitForExecution; Rank 3 places it after
		/// the ranks used by the file properties.
		/// </summary>
		[Rank(3)]
		[LocalizableCategory("Properties", 0, 37)]
		[LocalizableName("Wait For Execution")]
		[EnumDisplayControl(typeof(eWaitForExecution), typeof(EnumDisplayControl))]
		[LocalizableEnumTypeConverter(new string[] { "False", "True" }, typeof(eWaitForExecution), typeof(GenericEnumTypeConverter))]
		public eWaitForExecution Wait
		{
			get
			{
				return _Wait;
			}
			set
			{
				_Wait = value;
			}
		}

		[Browsable (false)]
		public override string ToLabelParameters
		{ 
			get
			{
				// The label and the configuration text are identical: the file's text, the
				// separator, and the integer value of the wait flag.
				return Test.GetConfParameters (File.ToString () +
							       Test._escapes + ((int)_Wait).ToString ());
			}
		}
		
		[Browsable (false)]
		public override string ToConfParameters
		{
			get
			{
				return Test.GetConfParameters (File.ToString () +
							       Test._escapes + ((int)_Wait).ToString ());
			}
		}
		
		public override void ToXmlCallBack (object sender, XmlTextWriter w)
		{
			base.ToXmlCallBack (sender, w);
			
			// The wait flag is the only attribute this type adds to the base output.
			XmlUtils.WriteAttribute (this, "Wait",	Wait, w);
		}
	}
}    	
namespace DalsaVio.VelraBex.Plugins
{
	using System;
	using DalsaVio._Utils;
	
	/// <summary>
	/// Re-exposes the base Name, stored in _Name, with rank 1 and a localized category so that it
	/// appears first in the grid.
	/// </summary>
	public class ActionStringName : ActionStringValue
	{	
		public ActionStringName() : base()
		{}
		
		public ActionStringName(ActionStringName action) : base (action)
		{}
		
		[Rank(1)]
		[LocalizableName("Name")]
		[LocalizableCategory("Properties", 0, 37)]
		public override string Name 
		{ 
			get
			{
				return _Name;
			}
			set
			{
				_Name = value;
			}
		}
	}
}
namespace DalsaVio.VelraBex.Plugins
{
	using System;
	using System.IO;
	using System.Xml;
	using System.Drawing.Design;
	using System.ComponentModel;
	using DalsaVio;
	using DalsaVio.VelraBex;
	using DalsaVio.VelraBex._Types;
	using DalsaVio._Controls;
	using DalsaVio._Utils;
	using DalsaVio._Localization;

	/// <summary>
	/// Gets everything from ActionStringName; only the type differs.
	/// </summary>
	public class ActionRunService : ActionStringName
	{
		public ActionRunService () : base ()
		{
		}

		public ActionRunService (ActionRunService action) : base (action)
		{
		}
	}
}

namespace DalsaVio.VelraBex.Plugins
{
	using System;
	using System.Drawing.Design;
	using System.Text;
	using System.ComponentModel;
	using System.Xml;
	using DalsaVio;
	using DalsaVio.VelraBex;
	using DalsaVio.VelraBex._Types;
	using DalsaVio._Controls;
	using DalsaVio._Utils;
	using DalsaVio._Localization;
	using DalsaVio.VelraBex._Utils;
	
	/// <summary>
	/// Pauses for a whole number of seconds.
	/// </summary>
	public class ActionSleep : Action
	{
		/// <summary>
		/// Starts at 1, and the setter keeps it at 1 or more.
		/// </summary>
		private int _Seconds = 1;
		
		[Rank(1)]
		[LocalizableCategory("Properties", 0, 37)]
		[LocalizableName("Wait (seconds)")]
		public int Seconds 
		{ 
			get
			{
				return _Seconds;
			}
			
			set
			{
				// Values below 1 are ignored rather than clamped: setting 0 or -5 leaves the
				// previous value in place.
				if (value < 1)
				{
					return;
				}
				_Seconds = value;
			}
		}
		
		
		
		public ActionSleep () : base ()
		{
		}

		public ActionSleep (ActionSleep action) : base (action)
		{
			// Goes through the setter, which always accepts it, because the source already holds a
			// value of at least 1.
			Seconds = action.Seconds;
		}
		
		[Browsable (false)]
		public override string ToLabelParameters
		{ 
			get
			{
				// The label and the configuration text are the same: for 30 seconds, both are
				// Test.GetConfParameters("30").
				return Test.GetConfParameters(Seconds.ToString());
			}
		}
		
		[Browsable (false)]
		public override string ToConfParameters
		{
			get
			{
				return Test.GetConfParameters(Seconds.ToString());
			}
		}
		
		public override void ToXmlCallBack (object sender, XmlTextWriter w)
		{
			base.ToXmlCallBack (sender, w);
			
			// The Seconds attribute is written after the base attributes.
			XmlUtils.WriteAttribute (this, "Seconds",	Seconds, w);
		}
	} //class
} //namespace
namespace DalsaVio.VelraBex.Plugins
{
	using System;
	using System.IO;
	using System.Drawing.Design;
	using System.Text;
	using System.ComponentModel;
	using System.Xml;
	using DalsaVio;
	using DalsaVio.VelraBex;
	using DalsaVio.VelraBex._Types;
	using DalsaVio._Controls;
	using DalsaVio._Utils;
	using DalsaVio._Localization;

	
	/// <summary>
	/// Takes no parameters; both its label and its configuration text are empty.
	/// </summary>
	public class ActionFlushDownInterfaces : Action
	{
		public ActionFlushDownInterfaces () : base ()
		{
		}

		public ActionFlushDownInterfaces (ActionFlushDownInterfaces action) : base (action)
		{
		}

		[Browsable (false)]
		public override string ToLabelParameters
		{
			get
			{
				return string.Empty;
			}
		}

		[Browsable (false)]
		public override string ToConfParameters
		{
			get
			{
				return string.Empty;
			}
		}
	}
}

namespace DalsaVio.VelraBex.Plugins
{
	using System;
	using System.IO;
	using System.Drawing.Design;
	using System.Text;
	using System.ComponentModel;
	using System.Xml;
	using DalsaVio;
	using DalsaVio.VelraBex;
	using DalsaVio.VelraBex._Types;
	using DalsaVio._Controls;
	using DalsaVio._Utils;
	using DalsaVio._Localization;

	/// <summary>
	/// Brings down network interfaces, using the collection either as a whitelist or as a
	/// blacklist.
	/// </summary>
	public class ActionDownInterfaces : Action
	{
		private eWhitelistBlackList _ListType;

		/// <summary>
		/// Created up front, so a new action starts with an empty collection rather than null.
		/// </summary>
		private NetInterfaceCollection _interfaceCollection = new NetInterfaceCollection ();

		[Rank(1)]
		[LocalizableCategory("Properties", 0, 37)]
		[LocalizableName("Type")]
		[EnumDisplayControl(typeof(eWhitelistBlackList), typeof(EnumDisplayControl))]
		[LocalizableEnumTypeConverter(new string[] { "__enum_whitelist__", "__enum_blacklist__" }, typeof(eWhitelistBlackList), typeof(GenericEnumTypeConverter))]
		public eWhitelistBlackList ListType 
		{ 
			get
			{
				return _ListType;
			}
		
			set
			{
				_ListType = value;
			}
		}

		[Rank(2)]
		[LocalizableCategory("Properties", 0, 37)]
		[LocalizableName("Values")]
		[Editor(typeof(MultiNetInterfaceUIEditor), typeof(UITypeEditor))]
		public NetInterfaceCollection InterfaceCollection
		{
			get
			{
				return _interfaceCollection;
			}
		
			set
			{
				_interfaceCollection = value;
			}
		}
		
		public ActionDownInterfaces () : base ()
		{
		}

		/// <summary>
		/// The copy takes the base state, the ListType and a copy of the interface collection of the source.
		/// </summary>
		public ActionDownInterfaces (ActionDownInterfaces action) : base (action)
		{
			ListType = action.ListType;
			InterfaceCollection = new NetInterfaceCollection (action.InterfaceCollection);
		}

		[Browsable (false)]
		public override string ToLabelParameters
		{
			get
			{
				// Shows only the list type name, the number of interfaces and a shared label, for
				// example the type name, then ":2", then the label for two interfaces.
				return string.Format ("{0}:{1} {2}", _ListType.ToString (), _interfaceCollection.Count.ToString (), NetInterfaceCollection._netInterfaceLabel);
			}
		}

		[Browsable (false)]
		public override string ToConfParameters
		{
			get
			{
				// The capacity is only a size hint of 8 characters per interface; the builder
				// grows as needed.
				StringBuilder builder = new StringBuilder (_interfaceCollection.Count * 8 + 1);

				// Starts with the integer value of the list type. With no interfaces, that number
				// is the whole result.
				builder.Append (((int) ListType).ToString ());

				foreach (NetInterfaceInfo i in _interfaceCollection)
				{
					// Appends each interface name behind a colon: a list type value of 1 and
					// interfaces a and b give "1:a:b".
					builder.AppendFormat (":{0}", i.Name);
				}

				return builder.ToString ();
			}
		}

		
		public override void FromXml (XmlNode node, XmlGenerableEvent ev)
		{
			// First fills this object's properties from the node, then loads the interface
			// collection from the same node.
			XmlUtils.FillObjectFromXml (this, node);
			XmlUtils.CallFromXmlFor (_interfaceCollection, node);
		}


		public override void ToXmlCallBack (object sender, XmlTextWriter w)
		{
			base.ToXmlCallBack (sender, w);
			// ListType is written before the collection, because XmlTextWriter accepts attributes
			// only while the element's start tag is still open.
			XmlUtils.WriteAttribute (this, "ListType",	ListType, w);
			_interfaceCollection.ToXml (w);
		}
	} //class
} //namespace


namespace DalsaVio.VelraBex.Plugins
{
	using System;
	using System.IO;
	using System.Xml;
	using System.Drawing.Design;
	using System.ComponentModel;
	using DalsaVio;
	using DalsaVio.VelraBex;
	using DalsaVio.VelraBex._Types;
	using DalsaVio._Controls;
	using DalsaVio._Utils;
	using DalsaVio._Localization;
	
	/// <summary>
	/// Switches the antivirus on or off.
	/// </summary>
	public class ActionAntivirusState : Action
	{
		/// <summary>
		/// Until it is set, it holds the default value of eOnOff.
		/// </summary>
		eOnOff _Power;
	
	
		public ActionAntivirusState () : base ()
		{}

		public ActionAntivirusState (ActionAntivirusState action) : base (action)
		{
			_Power = action._Power;
		}

		[Rank(2)]
		[LocalizableCategory("Properties", 0, 37)]
		[LocalizableName("__avp_power__")]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.statusUp,
						   StaticImageList.eImages.statusDown }, 
					  typeof(eOnOff), typeof(EnumDisplayControl))]
		[LocalizableEnumTypeConverter(new string[] { "On", "Off" }, typeof(eOnOff), typeof(GenericEnumTypeConverter))]
		public eOnOff Power
		{
			get
			{
				return _Power;
			}
			set
			{
				_Power = value;
			}
		}

		[Browsable (false)]
		public override string ToLabelParameters
		{ 
			get
			{
				// The label shows the localized text for the enum name, so it changes with the UI
				// language.
				return Test.GetConfParameters(DalsaVio._Localization.Messages.GetString(_Power.ToString ()));
			}
		}
		
		[Browsable (false)]
		public override string ToConfParameters
		{
			get
			{
				// The configuration text uses the fixed words "on" and "off" whatever the
				// language; every value other than On gives "off".
				return Test.GetConfParameters ((_Power == eOnOff.On)? "on" : "off");
			}
		}
	
		public override void ToXmlCallBack (object sender, XmlTextWriter w)
		{
			base.ToXmlCallBack (sender, w);

			// The Power attribute follows the base attributes.
			XmlUtils.WriteAttribute (this, "Power",	Power, w);
		}
	}
}
namespace DalsaVio.VelraBex.Plugins
{
	using System;
	using System.IO;
	using System.Xml;
	using System.Drawing.Design;
	using System.ComponentModel;
	using DalsaVio;
	using DalsaVio.VelraBex;
	using DalsaVio.VelraBex._Types;
	using DalsaVio._Controls;
	using DalsaVio._Utils;
	using DalsaVio._Localization;
	
	/// <summary>
	/// Takes no parameters; both its label and its configuration text are empty.
	/// </summary>
	public class ActionAntivirusForceUpdate : Action
	{
		public ActionAntivirusForceUpdate () : base ()
		{}

		public ActionAntivirusForceUpdate (ActionAntivirusForceUpdate action) : base (action)
		{ }

		[Browsable (false)]
		public override string ToLabelParameters
		{ 
			get
			{
				return string.Empty;
			}
		}
		
		[Browsable (false)]
		public override string ToConfParameters
		{
			get
			{
				return string.Empty;
			}
		}
	}
}
namespace DalsaVio.VelraBex.Plugins
{
	using System;
	using System.IO;
	using System.Xml;
	using System.Drawing.Design;
	using System.ComponentModel;
	using DalsaVio;
	using DalsaVio.VelraBex;
	using DalsaVio.VelraBex._Types;
	using DalsaVio._Controls;
	using DalsaVio._Utils;
	using DalsaVio._Localization;
	using DalsaVio.VelraBex._Utils;
	
	/// <summary>
	/// Starts an antivirus scan, with an on/off choice of whether to wait for the scan to end.
	/// </summary>
	public class ActionAntivirusStartScan : Action
	{
		eOnOff _WaitEnd;
	
		public ActionAntivirusStartScan () : base ()
		{}

		public ActionAntivirusStartScan (ActionAntivirusStartScan action) : base (action)
		{
			_WaitEnd = action._WaitEnd;
		}

		[Rank(2)]
		[LocalizableCategory("Properties", 0, 37)]
		[LocalizableName("__avp_waitscan__")]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.statusUp,
						   StaticImageList.eImages.statusDown }, 
					  typeof(eOnOff), typeof(EnumDisplayControl))]
		[LocalizableEnumTypeConverter(new string[] { "On", "Off" }, typeof(eOnOff), typeof(GenericEnumTypeConverter))]
		public eOnOff WaitEnd
		{
			get
			{
				return _WaitEnd;
			}
			set
			{
				_WaitEnd = value;
			}
		}

		[Browsable (false)]
		public override string ToLabelParameters
		{ 
			get
			{
				// The label is localized from the enum name, like the other on/off actions.
				return Test.GetConfParameters(DalsaVio._Localization.Messages.GetString(WaitEnd.ToString ()));
			}
		}
		
		[Browsable (false)]
		public override string ToConfParameters
		{
			get
			{
				// The configuration text is "on" only for On; any other value gives "off".
				return Test.GetConfParameters ((WaitEnd == eOnOff.On)? "on" : "off");
			}
		}
		
		public override void ToXmlCallBack (object sender, XmlTextWriter w)
		{
			base.ToXmlCallBack (sender, w);

			// The WaitEnd attribute follows the base attributes.
			XmlUtils.WriteAttribute (this, "WaitEnd",	WaitEnd, w);
		}
	} // class
} //namespace

namespace DalsaVio.VelraBex.Plugins
{
	using System;
	using System.IO;
	using System.Xml;
	using System.Drawing.Design;
	using System.ComponentModel;
	using DalsaVio;
	using DalsaVio.VelraBex;
	using DalsaVio.VelraBex._Types;
	using DalsaVio._Controls;
	using DalsaVio._Utils;
	using DalsaVio._Localization;
	
	/// <summary>
	/// Takes no parameters; both its label and its configuration text are empty.
	/// </summary>
	public class ActionAntivirusStopScan : Action
	{
		public ActionAntivirusStopScan () : base ()
		{
		}

		public ActionAntivirusStopScan (ActionAntivirusStopScan action) : base (action)
		{
		}

		[Browsable (false)]
		public override string ToLabelParameters
		{ 
			get
			{
				return string.Empty;
			}
		}
		
		[Browsable (false)]
		public override string ToConfParameters
		{
			get
			{
				return string.Empty;
			}
		}
	} //class
} //namespace

namespace DalsaVio.VelraBex.Plugins
{
	using System;
	using System.IO;
	using System.Xml;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.ComponentModel;
	using DalsaVio;
	using DalsaVio.VelraBex;
	using DalsaVio.VelraBex._Types;
	using DalsaVio._Controls;
	using DalsaVio._Utils;
	using DalsaVio._Localization;
	using DalsaVio.VelraBex._Utils;
	
	/// <summary>
	/// Holds one on/off setting for locking encrypted files.
	/// </summary>
	public class ActionLockEncryptFile : Action
	{
		eOnOff _LockEncryptedFile;
	
	
		public ActionLockEncryptFile () : base ()
		{}

		public ActionLockEncryptFile (ActionLockEncryptFile action) : base (action)
		{
			_LockEncryptedFile = action._LockEncryptedFile;
		}

		[Rank(2)]
		[LocalizableCategory("Properties", 0, 37)]
		[LocalizableName("__action_fde_lockfile__")]
		[EnumDisplayControl(new object[] { StaticImageList.eImages.statusUp,
					           StaticImageList.eImages.statusDown }, 
					  typeof(eOnOff), typeof(EnumDisplayControl))]
		[LocalizableEnumTypeConverter(new string[] { "On", "Off" }, typeof(eOnOff), typeof(GenericEnumTypeConverter))]
		public eOnOff LockEncryptedFile
		{
			get
			{
				return _LockEncryptedFile;
			}
			set
			{
				_LockEncryptedFile = value;
			}
		}

		[Browsable (false)]
		public override string ToLabelParameters
		{ 
			get
			{
				// The label is localized from the enum name.
				return Test.GetConfParameters(DalsaVio._Localization.Messages.GetString(LockEncryptedFile.ToString ()));
			}
		}
		
		[Browsable (false)]
		public override string ToConfParameters
		{
			get
			{
				// The configuration text is "on" only for On and "off" otherwise, independent of
				// the UI language.
				return Test.GetConfParameters ((LockEncryptedFile == eOnOff.On)? "on" : "off");
			}
		}
	
		public override void ToXmlCallBack (object sender, XmlTextWriter w)
		{
			base.ToXmlCallBack (sender, w);

			// The setting is written after the base attributes.
			XmlUtils.WriteAttribute (this, "LockEncryptedFile",	LockEncryptedFile, w);
		}
	}
}
