/*
 * Describes an action with one on/off switch for locking the encrypted file; the copy constructor
 * carries the switch over, the label shows it localized and the XML writes it as enum text.
 */
using System;
using System.ComponentModel;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes.Encryption
{
	/// <summary>
	/// Action LockEncryptFile
	/// </summary>
	public class ActionLockEncryptFile : Action
	{
		#region properties

		private DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EOnOff _LockEncryptedFile;
		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[LocalizableName("__action_fde_lockfile__")]
		[Rank(2)]
		[EnumDisplayControlAttribute(new string[] { "generic_notification_enabled", "generic_notification_disabled" }, typeof(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EOnOff), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, true, false)]
		[LocalizableEnumTypeConverter(new string[] { "On", "Off" }, typeof(EOnOff), typeof(GenericEnumTypeConverter))]
		public DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EOnOff LockEncryptedFile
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


		#endregion

		#region constructors
		public ActionLockEncryptFile()
		{
		}

		public ActionLockEncryptFile(ActionLockEncryptFile action)
			: base(action)
		{
			if (action == null)
				throw new ArgumentNullException("action");

			// Copies the field straight across; the property setter does no checking, so nothing
			// is skipped.
			_LockEncryptedFile = action._LockEncryptedFile;

		}
		#endregion

		[Browsable(false)]
		public override string ToLabelParameters
		{
			get
			{
								// Uses the enum member's own name as the message key, so On looks
								// up the On text; the converter attribute's names are not read
								// here.
								return Messages.GetString(LockEncryptedFile.ToString(), true);
			}
		}


		public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
		{
			base.ToXmlCallBack(sender, w);
			
			// Writes the enum only as text, with no integer companion attribute.
			XmlUtils.WriteAttribute(this, "LockEncryptedFile", LockEncryptedFile, w);
		}
	}
}
