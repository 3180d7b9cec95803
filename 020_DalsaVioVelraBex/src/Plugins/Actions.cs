/*
 * Defines the abstract script action, several concrete action kinds, and a static registry that
 * ties each action kind to a keyword, a description and an implementing class. The static
 * constructor fills that registry first, then uses reflection to build one default instance per
 * kind into a built-in list. Each action renders itself in three ways: a display label, a
 * configuration-file XML element whose param attribute comes from the overridable
 * ToConfParameters, and XML callback attributes. Subclasses extend those callback attributes by
 * calling the base first. ActionConfiguration also records a dependency on its referenced
 * configuration in the shared static skStatement dependency list.
 */
using System;
using System.ComponentModel;
using System.Xml;
using DalsaVio;
using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio._Types;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes.File.UIFileEditor;
using DalsaVio.VelraBex._Utils;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Base for the action statements; the Type field selects the kind, and the shared static
	/// helpers supply its display name and implementing class.
	/// </summary>
	[ImageIndexAttribute((int)StaticImageList.eImages.ACTION)]
	public abstract class Action : Statement, IParentStatement
	{
		#region ActionDefinition structure


		#region Avp

		/// <summary>
		/// One keyword per action kind, 22 in all. The same constants are registered in _Helpers
		/// and also listed in the Type property's converter, so a new kind needs an entry in both
		/// places.
		/// </summary>
		internal struct ActionKeyWord
		{
			// keyword                                                    
			public const string sApplyPolicy = @"__keyword_action_apply_policy__";
			public const string sRestorePolicy = @"__keyword_action_restore_policy__";
			public const string sApplyConfiguration = @"__keyword_action_apply_configuration__";
			public const string RestoreConfiguration = @"__keyword_action_restore_configuration__";
			public const string sAvpState = @"__keyword_action_avp_state__";
			public const string sAvpForceUpdate = @"__keyword_action_avp_forceupdate__";
			public const string sAvpStartScan = @"__keyword_action_avp_startscan__";
			public const string sAvpStopScan = @"__keyword_action_avp_stopscan__";
			public const string sRunProcess = @"__keyword_action_run_process__";
			public const string sRunService = @"__keyword_action_run_service__";
			public const string sReloadBatch = @"__keyword_action_reload_batch__";
			public const string sCopyFile = @"__keyword_action_file_copy__";
			public const string sRenameFile = @"__keyword_action_file_rename__";
			public const string sDeleteFile = @"__keyword_action_file_delete__";
			public const string sNetworkEnforcement = @"__keyword_action_networkenforcement__";
			public const string sLockEncryptFile = @"__keyword_action_lock_encrypt_file__";
			public const string sAllowNepboot = @"__keyword_action_allow_nepboot__";
			public const string sDownInterfaces = @"__keyword_action_downinterfaces__";
			public const string sFlushInterfaces = @"__keyword_action_flushinterfaces__";
			public const string sMessage = @"__keyword_action_message__";
			public const string sLog = @"__keyword_action_log__";
			public const string sSleep = @"__keyword_action_sleep__";
		}

		/// <summary>
		/// Description texts passed to each BatchHelper alongside its keyword; some are literal
		/// sentences, others use the same underscore form as the keywords.
		/// </summary>
		internal struct ActionDefinition
		{
			// description
			public const string sApplyPolicy = @"Applies a security policy. Enter policy in ""Name"" field and set ""Type"" to TEMPORARY or PERMANENT.";
			public const string sRestorePolicy = @"Restores the previous permanent security policy.";
			public const string sApplyConfiguration = @"Enter configuration in ""Name"" field and set ""Type"" to TEMPORARY or PERMANENT.";
			public const string RestoreConfiguration = @"This action restores the previous permanent configuration.";
			public const string sRunProcess = @"This action launches a process. Enter command and its arguments in ""Name"" field. If ""Wait For Execution"" is set to TRUE, script will not execute until process has ended, (process will run inbackground mode if process is still running after 10 minutes). If FALSE, script runs in background mode.";
			public const string sRunService = @"Runs a service. Enter service in ""Name"" field.";
			public const string sDeleteFile = @"Deletes a file on agent's local filesystem. Enter path and filename in ""Name"" field.";
			public const string sRenameFile = @"Renames a file on the agent's local filesystem. Enter original path and filename in ""Name"" field and new path and filename in ""New Name"" field. Can also be used to move a file.";
			public const string sCopyFile = @"Copies a file on the local filesystem of the agent. Enter original path and filename in ""Name"" field and new path and filename in ""New Name"" field. Can also be used to move a file.";
			public const string sReloadBatch = @"Executes batch script. Enter batch name in ""Name"" field and the number of seconds to wait before script execution in the ""Wait (seconds)"" field.";
			public const string sNetworkEnforcement = @"__description_action_networkenforcement__";
			public const string sDownInterfaces = @"__description_action_downinterfaces__";
			public const string sFlushInterfaces = @"__description_action_flushinterfaces__";
			public const string sLockEncryptFile = @"__description_action_lock_encrypt_file__";
			public const string sAllowNepboot = @"__description_action_allow_nepboot__";
			public const string sMessage = @"Displays a notification message on the agent. Enter message text in the ""Message"" field.";
			public const string sLog = @"__description_action_log__";
			public const string sSleep = @"__description_action_sleep__";
			// avp
			public const string sAvpState = @"__description_action_avp_state__";
			public const string sAvpForceUpdate = @"__description_action_avp_forceupdate__";
			public const string sAvpStartScan = @"__description_action_avp_startscan__";
			public const string sAvpStopScan = @"__description_action_avp_stopscan__";
		}


		#endregion


		#endregion

		#region attributes

		/// <summary>
		/// One default instance per registered kind, built once in the static constructor and
		/// exposed through BuiltInActions. BuildAction's result, which is null on failure, is added
		/// without a check.
		/// </summary>
		private static skStatementCollection _BuiltInActions = new skStatementCollection();

		/// <summary>
		/// Holds one BatchHelper per action kind, each built from the kind's integer value,
		/// keyword, description and implementing type; the static constructor and Label index it
		/// with that same integer.
		/// </summary>
		protected static BatchHelperCollection _Helpers = new BatchHelperCollection();

		/// <summary>
		/// Kind of this action; it drives the helper lookup in Label and the value attribute
		/// written by ToConfXml.
		/// </summary>
		protected skStatement.eAction _Type;

		#endregion attributes

		#region static constructors

		/// <summary>
		/// Runs once before Action is first used. Static field initializers have already created
		/// both collections, and the helpers must be registered before the build section because
		/// that section reads them back by kind.
		/// </summary>
		static Action()
		{

			#region Fill Helpers

			_Helpers.Add(new BatchHelper((int)skStatement.eAction.policy, ActionKeyWord.sApplyPolicy, ActionDefinition.sApplyPolicy, typeof(ActionPolicy)));
			_Helpers.Add(new BatchHelper((int)skStatement.eAction.restore_policy, ActionKeyWord.sRestorePolicy, ActionDefinition.sRestorePolicy, typeof(ActionRestorePolicy)));
			_Helpers.Add(new BatchHelper((int)skStatement.eAction.configuration, ActionKeyWord.sApplyConfiguration, ActionDefinition.sApplyConfiguration, typeof(ActionConfiguration)));
			_Helpers.Add(new BatchHelper((int)skStatement.eAction.restore_configuration, ActionKeyWord.RestoreConfiguration, ActionDefinition.RestoreConfiguration, typeof(ActionRestoreConfiguration)));

			// AVP			

			_Helpers.Add(new BatchHelper((int)skStatement.eAction.av_set_mode, ActionKeyWord.sAvpState, ActionDefinition.sAvpState, typeof(ActionAntivirusState)));
			_Helpers.Add(new BatchHelper((int)skStatement.eAction.av_force_update, ActionKeyWord.sAvpForceUpdate, ActionDefinition.sAvpForceUpdate, typeof(ActionAntivirusForceUpdate)));
			_Helpers.Add(new BatchHelper((int)skStatement.eAction.av_launch_scan, ActionKeyWord.sAvpStartScan, ActionDefinition.sAvpStartScan, typeof(ActionAntivirusStartScan)));
			_Helpers.Add(new BatchHelper((int)skStatement.eAction.av_stop_scan, ActionKeyWord.sAvpStopScan, ActionDefinition.sAvpStopScan, typeof(ActionAntivirusStopScan)));
			
			_Helpers.Add(new BatchHelper((int)skStatement.eAction.run_process, ActionKeyWord.sRunProcess, ActionDefinition.sRunProcess, typeof(ActionRunProcess)));
			_Helpers.Add(new BatchHelper((int)skStatement.eAction.run_service, ActionKeyWord.sRunService, ActionDefinition.sRunService, typeof(ActionRunService)));
			_Helpers.Add(new BatchHelper((int)skStatement.eAction.reload_batch, ActionKeyWord.sReloadBatch, ActionDefinition.sReloadBatch, typeof(ActionReloadBatch)));
			_Helpers.Add(new BatchHelper((int)skStatement.eAction.copy_file, ActionKeyWord.sCopyFile, ActionDefinition.sCopyFile, typeof(ActionCopyFile)));
			_Helpers.Add(new BatchHelper((int)skStatement.eAction.rename_file, ActionKeyWord.sRenameFile, ActionDefinition.sRenameFile, typeof(ActionRenameFile)));
			_Helpers.Add(new BatchHelper((int)skStatement.eAction.delete_file, ActionKeyWord.sDeleteFile, ActionDefinition.sDeleteFile, typeof(ActionDeleteFile)));
			_Helpers.Add(new BatchHelper((int)skStatement.eAction.message, ActionKeyWord.sMessage, ActionDefinition.sMessage, typeof(ActionMessage)));
			_Helpers.Add(new BatchHelper((int)skStatement.eAction.log, ActionKeyWord.sLog, ActionDefinition.sLog, typeof(ActionLog)));
			_Helpers.Add(new BatchHelper((int)skStatement.eAction.sleep, ActionKeyWord.sSleep, ActionDefinition.sSleep, typeof(ActionSleep)));

			_Helpers.Add(new BatchHelper((int)skStatement.eAction.down_interfaces, ActionKeyWord.sDownInterfaces, ActionDefinition.sDownInterfaces, typeof(ActionDownInterfaces)));
			_Helpers.Add(new BatchHelper((int)skStatement.eAction.flush_down_interfaces, ActionKeyWord.sFlushInterfaces, ActionDefinition.sFlushInterfaces, typeof(ActionFlushDownInterfaces)));
			_Helpers.Add(new BatchHelper((int)skStatement.eAction.network_enforcement, ActionKeyWord.sNetworkEnforcement, ActionDefinition.sNetworkEnforcement, typeof(ActionNetworkEnforcement)));
			_Helpers.Add(new BatchHelper((int)skStatement.eAction.lock_encrypt_files, ActionKeyWord.sLockEncryptFile, ActionDefinition.sLockEncryptFile, typeof(ActionLockEncryptFile)));
			_Helpers.Add(new BatchHelper((int)skStatement.eAction.allow_nepboot, ActionKeyWord.sAllowNepboot, ActionDefinition.sAllowNepboot, typeof(ActionAllowNepBoot)));

			#endregion

			#region Build built-in actions

			// Built-in actions are added in the same sequence the helpers were registered above,
			// so BuiltInActions lists them in that order.
			_BuiltInActions.Add(BuildAction(_Helpers[(int)skStatement.eAction.policy]));
			_BuiltInActions.Add(BuildAction(_Helpers[(int)skStatement.eAction.restore_policy]));
			_BuiltInActions.Add(BuildAction(_Helpers[(int)skStatement.eAction.configuration]));
			_BuiltInActions.Add(BuildAction(_Helpers[(int)skStatement.eAction.restore_configuration]));

			// AVP			

			_BuiltInActions.Add(BuildAction(_Helpers[(int)skStatement.eAction.av_set_mode]));
			_BuiltInActions.Add(BuildAction(_Helpers[(int)skStatement.eAction.av_force_update]));
			_BuiltInActions.Add(BuildAction(_Helpers[(int)skStatement.eAction.av_launch_scan]));
			_BuiltInActions.Add(BuildAction(_Helpers[(int)skStatement.eAction.av_stop_scan]));
			_BuiltInActions.Add(BuildAction(_Helpers[(int)skStatement.eAction.run_process]));
			_BuiltInActions.Add(BuildAction(_Helpers[(int)skStatement.eAction.run_service]));
			_BuiltInActions.Add(BuildAction(_Helpers[(int)skStatement.eAction.reload_batch]));
			_BuiltInActions.Add(BuildAction(_Helpers[(int)skStatement.eAction.copy_file]));
			_BuiltInActions.Add(BuildAction(_Helpers[(int)skStatement.eAction.rename_file]));
			_BuiltInActions.Add(BuildAction(_Helpers[(int)skStatement.eAction.delete_file]));
			_BuiltInActions.Add(BuildAction(_Helpers[(int)skStatement.eAction.message]));
			_BuiltInActions.Add(BuildAction(_Helpers[(int)skStatement.eAction.log]));
			_BuiltInActions.Add(BuildAction(_Helpers[(int)skStatement.eAction.sleep]));

			_BuiltInActions.Add(BuildAction(_Helpers[(int)skStatement.eAction.down_interfaces]));
			_BuiltInActions.Add(BuildAction(_Helpers[(int)skStatement.eAction.flush_down_interfaces]));
			_BuiltInActions.Add(BuildAction(_Helpers[(int)skStatement.eAction.network_enforcement]));
			_BuiltInActions.Add(BuildAction(_Helpers[(int)skStatement.eAction.lock_encrypt_files]));
			_BuiltInActions.Add(BuildAction(_Helpers[(int)skStatement.eAction.allow_nepboot]));

			#endregion
		}

		/// <summary>
		/// Creates a default instance of the helper's type through its public parameterless
		/// constructor, then stamps it with the helper's Key as its Type and the helper's Name. A
		/// null helper yields null, and any exception from reflection or the setters is shown
		/// through Logger and also yields null.
		/// </summary>
		private static Action BuildAction(BatchHelper helper)
		{
			Action action = null;
			try
			{
				if (helper != null)
				{
					action = Activator.CreateInstance(helper.Type) as Action;
					action.Type = (skStatement.eAction)helper.Key;
					action.Name = helper.Name;
					return action;
				}
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e);
			}

			return null;
		}

		#endregion

		#region constructors

		protected Action()
		{
		}

		/// <summary>
		/// Copy constructor; after the Statement copy constructor runs, the kind is taken from the
		/// source through the virtual Type setter, so a subclass override of Type applies.
		/// </summary>
		protected Action(Action action)
			: base(action)
		{
			Type = action.Type;
		}

		#endregion constructors

		#region properties

		[Browsable(false)]
		public static skStatementCollection BuiltInActions
		{
			get { return _BuiltInActions; }
		}

		[Browsable(false)]
		public static BatchHelperCollection Helpers
		{
			get { return _Helpers; }
		}

		/// <summary>
		/// The image list and the keyword list each hold 22 entries in the same sequence, so the
		/// image and keyword at one position belong to the same kind. For example, position 0 is
		/// POLICY with the apply-policy keyword. A new kind needs an entry at the matching position
		/// in both lists.
		/// </summary>
		[LocalizableCategoryAttribute("Properties", 0, 37)]
		[RankAttribute(0)]
		[EnumDisplayControlAttribute(new object[] { StaticImageList.eImages.POLICY, StaticImageList.eImages.POLICY, StaticImageList.eImages.CONFIGURATION, StaticImageList.eImages.CONFIGURATION,
													 StaticImageList.eImages.ANTIVIRUS, StaticImageList.eImages.ANTIVIRUS, StaticImageList.eImages.ANTIVIRUS, StaticImageList.eImages.ANTIVIRUS,
													 StaticImageList.eImages.PROCESS, StaticImageList.eImages.SERVICE, StaticImageList.eImages.BATCH, StaticImageList.eImages.FILE, StaticImageList.eImages.FILE,
													 StaticImageList.eImages.FILE, StaticImageList.eImages.MESSAGE, StaticImageList.eImages.MESSAGE, StaticImageList.eImages.SLEEP, StaticImageList.eImages.INTERFACE,
													 StaticImageList.eImages.INTERFACE, StaticImageList.eImages.BATCH, StaticImageList.eImages.LOCK, StaticImageList.eImages.LOCK },
			typeof(skStatement.eAction), typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter( new string[] {ActionKeyWord.sApplyPolicy, ActionKeyWord.sRestorePolicy, ActionKeyWord.sApplyConfiguration,ActionKeyWord.RestoreConfiguration,
													 ActionKeyWord.sAvpState,ActionKeyWord.sAvpForceUpdate,ActionKeyWord.sAvpStartScan,ActionKeyWord.sAvpStopScan,
													 ActionKeyWord.sRunProcess,ActionKeyWord.sRunService, ActionKeyWord.sReloadBatch, ActionKeyWord.sCopyFile,ActionKeyWord.sRenameFile,
													 ActionKeyWord.sDeleteFile, ActionKeyWord.sMessage,ActionKeyWord.sLog,ActionKeyWord.sSleep,ActionKeyWord.sDownInterfaces
													 ,ActionKeyWord.sFlushInterfaces,ActionKeyWord.sNetworkEnforcement,ActionKeyWord.sLockEncryptFile,ActionKeyWord.sAllowNepboot},
			typeof(skStatement.eAction), typeof(GenericEnumTypeConverter)) ]
		[LocalizableName("Action")]
		public virtual skStatement.eAction Type
		{
			get { return _Type; }
			set { _Type = value; }
		}

		#endregion properties

		#region methods

		#region to [Batch|Conf|Label] xyDiff of something

		/// <summary>
		/// get the parameters to create this action to a Conf file
		/// </summary>
		[Browsable(false)]
		[SkyDiffBrowsableAttribute(false)]
		public virtual string ToConfParameters { get { return "_______yuyu_conf_______"; } }

		/// <summary>
		/// get the parameters used to get localized label of this action
		/// </summary>
		[Browsable(false)]
		[SkyDiffBrowsableAttribute(false)]
		public virtual string ToLabelParameters { get { return "_______yuyu_label_______"; } }

		#endregion to Batch of something

		#region Override Entity

		/// <summary>
		/// get the label.
		/// </summary>
		[Browsable(false)]
		[SkyDiffBrowsableAttribute(false)]
		public override string Label
		{
			// Falls back to the enum name when no helper is found for the kind; the parameter part
			// comes from the subclass override. For example, a helper named N with label
			// parameters a.txt gives "N : a.txt", and empty parameters still leave the trailing "
			// : ".
			get
			{
				BatchHelper helper = _Helpers[(int)_Type];
				return string.Format("{0} : {1}", helper == null ? _Type.ToString() : helper.Name, ToLabelParameters);
			}
		}

		#endregion

		#region cast into something

		/// <summary>
		/// get the xml representation of this statement
		/// </summary>
		public override void ToConfXml(XmlTextWriter writer)
		{
			// Writes one element named by skStatement.sAction, carrying a value attribute for the
			// kind and a param attribute from ToConfParameters; a null writer writes nothing.
			try
			{
				if (writer == null)
					return;

				writer.WriteStartElement(skStatement.sAction);

				// The inner try stops a failure in ToConfParameters or in attribute writing from
				// skipping WriteEndElement, so the element opened above is still closed and the
				// writer's nesting stays balanced.
				try
				{
					// The policy and configuration kinds are both written with sConfiguration, and
					// both restore kinds with sRestoreConfiguration; every other kind writes its
					// enum name.
					if (Type == skStatement.eAction.policy || Type == skStatement.eAction.configuration)
					{
						writer.WriteAttributeString("value", skStatement.sConfiguration);
					}

					else if (Type == skStatement.eAction.restore_policy || Type == skStatement.eAction.restore_configuration)
					{
						writer.WriteAttributeString("value", skStatement.sRestoreConfiguration);
					}
					else
					{
						writer.WriteAttributeString("value", Type.ToString());
					}

					writer.WriteAttributeString(skStatement.sParam, ToConfParameters);
				}
				catch (Exception e)
				{
					Logger.Instance.ShowException(e);
				}

				writer.WriteEndElement();
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e);
			}
		}

		#endregion cast into something

		#endregion methods

		#region IParentStatement Members

		/// <summary>
		/// @see IParentStatement
		/// </summary>
		[Browsable(false)]
		public override eBatchType enumType
		{
			get
			{ return eBatchType.action; }
		}

		/// <summary>
		/// @see skEntity
		/// </summary>
		[SkyDiffBrowsableAttribute(false)]
		[Browsable(false)]
		public override string DBType { get { return "A"; } }

		#endregion


		#region IXmlCallBack members

		/// <summary>
		/// Writes the kind and DiffId. Each subclass shown here calls this first and appends its
		/// own attributes afterwards, so these two attributes come first.
		/// </summary>
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "Type", Type, w);
			XmlUtils.WriteAttribute(this, "DiffId", DiffId, w);
		}

		#endregion
	}

	/// <summary>
	/// Action that refers to another entity by Guid, together with a configuration type; each
	/// subclass supplies the Path prefix used in its conf parameters.
	/// </summary>
	public abstract class ActionGuid : Action
	{
		#region attributes

		/// <summary>
		/// Guid.Empty means nothing is referenced; in that case ActionConfiguration adds no
		/// dependency.
		/// </summary>
		protected Guid _ReferenceGuid = Guid.Empty;
		/// <summary>
		/// A new action defaults to Temporary.
		/// </summary>
		protected eConfigurationType _ConfigurationType = eConfigurationType.Temporary;
		#endregion

		#region constructors

		protected ActionGuid()
			: base()
		{
		}

		/// <summary>
		/// Copies the backing fields directly, bypassing the virtual setters that subclasses
		/// override.
		/// </summary>
		protected ActionGuid(ActionGuid action)
			: base(action)
		{
			_ReferenceGuid = action._ReferenceGuid;
			_ConfigurationType = action._ConfigurationType;
		}

		#endregion constructors

		#region properties

		[Browsable(false)]
		public virtual Guid ReferenceGuid
		{
			get { return _ReferenceGuid; }
			set { _ReferenceGuid = value; }
		}

		[Browsable(false)]
		public virtual eConfigurationType ConfigurationType
		{
			get { return _ConfigurationType; }
			set { _ConfigurationType = value; }
		}

		/// <summary>
		/// get the path
		/// </summary>
		[Browsable(false)]
		public abstract string Path { get; }

		#endregion properties

		#region methods

		/// <summary>
		/// get the parameters to create this action for a Conf file
		/// </summary>
		[Browsable(false)]
		public override string ToConfParameters
		{
			// Joins Path, the Guid in its hyphenated string form, skStatement.sExt, Test._escapes
			// and the configuration type. The configuration type is appended as its numeric value,
			// not its name, and the whole string is passed to Test.GetConfParameters.
			get { return Test.GetConfParameters(Path + _ReferenceGuid.ToString() + skStatement.sExt + Test._escapes + (int)_ConfigurationType); }
		}
		#endregion methods

		#region IXmlCallBack members

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			base.ToXmlCallBack(sender, w);
			XmlUtils.WriteAttribute(this, "ReferenceGuid", ReferenceGuid, w);
			XmlUtils.WriteAttribute(this, "ConfigurationType", ConfigurationType, w);
		}

		#endregion

	}

	/// <summary>
	/// Applies a configuration identified by Guid; its conf parameters are prefixed with
	/// skStatement.sConfigurationPath.
	/// </summary>
	public class ActionConfiguration : ActionGuid
	{
		#region constructors

		public ActionConfiguration()
			: base()
		{
		}

		public ActionConfiguration(ActionConfiguration action)
			: base(action)
		{
		}

		#endregion constructors

		#region properties

		[Browsable(false)]
		public override string Path
		{
			get { return skStatement.sConfigurationPath; }
		}

		/// <summary>
		/// Re-declared with the same body as the base so the reference can be browsed and edited as
		/// "Name" through the configuration converter and an enum display control. The base
		/// property is hidden from browsing.
		/// </summary>
		[LocalizableCategory("Properties", 0, 37)]
		[LocalizableName("Name")]
		[TypeConverter(typeof(skConfigurationTypeConverter))]
		[EnumDisplayControlAttribute(null, typeof(eConfigurationGuid), typeof(EnumDisplayControl), true, false, false, false)]
		[Rank(1)]
		public override Guid ReferenceGuid
		{
			get { return _ReferenceGuid; }
			set { _ReferenceGuid = value; }
		}

		/// <summary>
		/// Exposes the configuration type for editing as "Type" in the same way, with Permanent and
		/// Temporary as the converter's names.
		/// </summary>
		[LocalizableCategory("Properties", 0, 37)]
		[LocalizableName("Type")]
		[LocalizableEnumTypeConverter(new string[] { "Permanent", "Temporary" }, typeof(eConfigurationType), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControlAttribute(null, typeof(eConfigurationType), typeof(EnumDisplayControl), true, false, false, false)]
		[Rank(2)]
		public override eConfigurationType ConfigurationType
		{
			get { return _ConfigurationType; }
			set { _ConfigurationType = value; }
		}

		#endregion properties

		#region methods

		/// <summary>
		/// get the parameters used to get localized label of this action
		/// </summary>
		[Browsable(false)]
		public override string ToLabelParameters
		{
			// Resolves the Guid to a configuration name through skEntityGuidTypeConverter. If the
			// name is null or empty the result is empty, so Label ends in " : " with nothing after
			// it.
			get
			{
				// get the configuration name	
				string configuration = skEntityGuidTypeConverter.ConvertTo(_ReferenceGuid, typeof(skConfigurationTypeConverter));

				// The configuration type is appended as its integer after Test._escapes, the same
				// layout ToConfParameters uses after the Guid.
				if (configuration != null && configuration.Length > 0)
					return Test.GetConfParameters(configuration + Test._escapes + (int)ConfigurationType);

				return string.Empty;
			}
		}

		#endregion methods


		#region IXmlCallBack members

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			base.ToXmlCallBack(sender, w);

			// if configuration is referenced by id, add dependency
			if (!Guid.Empty.Equals(ReferenceGuid))
			{
				// Registers the referenced configuration in the shared static
				// skStatement._dependency list. The Contains check skips adding it when an equal
				// dependency is already there, for example when two actions point at the same
				// configuration.
				sStatementDependency dependency = new sStatementDependency(ReferenceGuid, eStatement.configuration);
				if (!skStatement._dependency.Contains(dependency))
					skStatement._dependency.Add(dependency);
			}
		}

		#endregion
	}

	/// <summary>
	/// Action on a single file path, edited through an open-file dialog; both the label and the
	/// conf parameters are the path's text.
	/// </summary>
	public class ActionFile : Action
	{
		#region attributes

		/// <summary>
		/// Starts as a fresh FilePathName, so File is not null on a new action.
		/// </summary>
		protected FilePathName _File = new FilePathName();

		#endregion attributes

		#region constructors

		public ActionFile()
			: base()
		{
		}

		public ActionFile(ActionFile action)
			: base(action)
		{
			// Wraps the source's path in a new FilePathName rather than sharing the source's
			// object.
			File = new FilePathName(action.File);
		}

		#endregion constructors

		#region properties

		[LocalizableCategory("Properties", 0, 37)]
		[LocalizableName("Name")]
		[Editor(typeof(OpenFileEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[TypeConverter(typeof(FilePathNameConverterFromString))]
		[Rank(1)]
		public virtual FilePathName File
		{
			get { return _File; }
			set { _File = value; }
		}

		#endregion properties

		#region methods

		/// <summary>
		/// get the parameters used to get localized label of this action
		/// </summary>
		[Browsable(false)]
		public override string ToLabelParameters
		{
			// Same text as ToConfParameters, so the label shows exactly what is written to the
			// conf file.
			get { return Test.GetConfParameters(File.ToString()); }
		}

		/// <summary>
		/// get the parameters to create this action for a Conf file
		/// </summary>
		[Browsable(false)]
		public override string ToConfParameters
		{
			get { return Test.GetConfParameters(File.ToString()); }
		}

		#endregion methods
	
		#region IXmlCallBack members

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			base.ToXmlCallBack(sender, w);
			XmlUtils.WriteAttribute(this, "File", File, w);
		}

		#endregion
	}

	/// <summary>
	/// Adds nothing to ActionFile; it gives the delete kind its own type for the registry to
	/// instantiate.
	/// </summary>
	public class ActionDeleteFile : ActionFile
	{
		#region constructors

		public ActionDeleteFile()
			: base()
		{
		}

		public ActionDeleteFile(ActionDeleteFile action)
			: base(action)
		{
		}

		#endregion constructors
	}

	/// <summary>
	/// Copy needs a second path. It inherits File and its XML writing through ActionDeleteFile,
	/// then replaces both parameter strings with the source and destination paths.
	/// </summary>
	public class ActionCopyFile : ActionDeleteFile
	{
		#region attributes

		/// <summary>
		/// Destination path; like File, it is non-null from construction.
		/// </summary>
		private FilePathName _NewFile = new FilePathName();

		#endregion attributes

		#region constructors

		public ActionCopyFile()
			: base()
		{
		}

		public ActionCopyFile(ActionCopyFile action)
			: base(action)
		{
			NewFile = new FilePathName(action.NewFile);
		}

		#endregion constructors	

		#region properties

		/// <summary>
		/// The destination is edited with a save-file dialog, unlike the source's open-file dialog,
		/// and is ranked after it.
		/// </summary>
		[LocalizableCategory("Properties", 0, 37)]
		[LocalizableName("New Name")]
		[Editor(typeof(SaveFileEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[TypeConverter(typeof(FilePathNameConverterFromString))]
		[Rank(2)]
		public FilePathName NewFile
		{
			get { return _NewFile; }
			set { _NewFile = value; }
		}

		#endregion properties

		#region methods

		/// <summary>
		/// get the parameters used to get localized label of this action
		/// </summary>
		[Browsable(false)]
		public override string ToLabelParameters
		{
			// Source and destination are joined by Test._escapes. For paths A and B,
			// GetConfParameters receives A, then the escape text, then B.
			get { return Test.GetConfParameters(File.ToString() + Test._escapes + NewFile.ToString()); }
		}

		/// <summary>
		/// get the parameters to create this action for a Conf file
		/// </summary>
		[Browsable(false)]
		public override string ToConfParameters
		{
			get { return Test.GetConfParameters(File.ToString() + Test._escapes + NewFile.ToString()); }
		}

		#endregion

		#region IXmlCallBack members

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			base.ToXmlCallBack(sender, w);
			// Appends NewFile after the File attribute that ActionFile writes.
			XmlUtils.WriteAttribute(this, "NewFile", NewFile, w);
		}

		#endregion
	}

	/// <summary>
	/// Action whose single parameter is the free-text Name, shown to the user as "Value".
	/// </summary>
	public class ActionStringValue : Action
	{
		#region attributes

		protected string _StringValue = string.Empty;

		#endregion attributes

		#region constructors

		public ActionStringValue()
			: base()
		{
		}

		public ActionStringValue(ActionStringValue action)
			: base(action)
		{
			// Copies Name explicitly through the overridden property.
			Name = action.Name;
		}

		#endregion constructors

		#region properties

		/// <summary>
		/// Overridden only to relabel and rank the inherited Name; the value is still stored in the
		/// base _Name field.
		/// </summary>
		[LocalizableCategory("Properties", 0, 37)]
		[LocalizableName("Value")]
		[Rank(1)]
		public override string Name
		{
			get { return _Name; }
			set { _Name= value; }
		}
		
		#endregion properties

		#region methods

		/// <summary>
		/// get the parameters used to get localized label of this action
		/// </summary>
		[Browsable(false)]
		public override string ToLabelParameters
		{
			// Returns the raw text, unlike ToConfParameters, which passes it through
			// Test.GetConfParameters.
			get { return _Name; }
		}

		/// <summary>
		/// get the parameters to create this action for a Conf file
		/// </summary>
		[Browsable(false)]
		public override string ToConfParameters
		{
			get { return Test.GetConfParameters(_Name); }
		}

		#endregion methods

		#region IXmlCallBack members

		/// <summary>
		/// Saves Name explicitly because the base callback writes only Type and DiffId.
		/// </summary>
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			base.ToXmlCallBack(sender, w);

			// save name
			XmlUtils.WriteAttribute(this, "Name", Name, w);
		}

		#endregion
	}

	/// <summary>
	/// Log kind; all of its behaviour comes from ActionStringValue.
	/// </summary>
	public class ActionLog : ActionStringValue
	{
		#region constructors

		public ActionLog()
			: base()
		{
		}

		public ActionLog(ActionLog action)
			: base(action)
		{
		}
	
		#endregion constructors
	} 
	
	/// <summary>
	/// Message kind; the text it carries is the inherited Name.
	/// </summary>
	public class ActionMessage : ActionStringValue
	{
		#region constructors

		public ActionMessage()
			: base()
		{
		}

		public ActionMessage(ActionMessage action)
			: base(action)
		{
		}

		#endregion constructors
	}

	/// <summary>
	/// Sets a network enforcement state. The label shows the converter's display text, while the
	/// conf file gets the enum identifier.
	/// </summary>
	public class ActionNetworkEnforcement : Action
	{
		#region attributes

		/// <summary>
		/// Default state for a new action.
		/// </summary>
		private eNetworkEnforcement _NetworkState = eNetworkEnforcement.NoRecommendation;

		#endregion attributes

		#region constructors

		public ActionNetworkEnforcement()
			: base()
		{
		}

		public ActionNetworkEnforcement(ActionNetworkEnforcement action)
			: base(action)
		{
			NetworkState = action.NetworkState;
		}

		#endregion constructors

		#region properties

		/// <summary>
		/// Displayed through GenericEnumTypeConverter with four localized names; ToLabelParameters
		/// below reuses that conversion.
		/// </summary>
		[LocalizableCategory("Properties", 0, 37)]
		[LocalizableName("__param_action_networkenforcemnt1__")]
		[LocalizableEnumTypeConverter(new string[] { "__enum_networkenforcement_allow__", "__enum_networkenforcement_isolate__", "__enum_networkenforcement_noaccess__", "__enum_networkenforcement_norecommendation__" }, typeof(eNetworkEnforcement), typeof(GenericEnumTypeConverter))]
		[EnumDisplayControlAttribute(null, typeof(eNetworkEnforcement), typeof(EnumDisplayControl), true, false, false, false)]
		[Rank(1)]
		public eNetworkEnforcement NetworkState
		{
			get { return _NetworkState; }
			set { _NetworkState = value; }
		}

		#endregion properties

		#region methods

		/// <summary>
		/// get the parameters used to get localized label of this action
		/// </summary>
		[Browsable(false)]
		public override string ToLabelParameters
		{
			// Looks up this property's handler so the value is converted the same way the property
			// editor shows it. Without handler info the plain enum name is used, and either way
			// the result goes through Test.GetConfParameters.
			get
			{
				// get nwework enforcement string value
				PropertyHandlerInfo phi = PropertyHandlerInfo.GetPropertyHandlerInfo(this, "NetworkState");
				string strEnum = NetworkState.ToString();
				if (phi != null && phi.info != null)
				{
					strEnum = phi.ConvertToString(this);
				}

				return Test.GetConfParameters(strEnum);
			}
		}

		/// <summary>
		/// get the parameters to create this action for a Conf file
		/// </summary>
		[Browsable(false)]
		public override string ToConfParameters
		{
			// Uses the enum identifier, for example NoRecommendation on a new action, regardless
			// of the display names.
			get { return Test.GetConfParameters(_NetworkState.ToString()); }
		}

		#endregion methods

		#region IXmlCallBack members

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			base.ToXmlCallBack(sender, w);
			// Appends the state after the base Type and DiffId attributes.
			XmlUtils.WriteAttribute(this, "NetworkState", NetworkState, w);
		}

		#endregion
	}

}
