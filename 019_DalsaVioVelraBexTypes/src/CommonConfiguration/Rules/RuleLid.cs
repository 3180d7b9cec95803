/*
 * Stores the logging choices for one log ID in a 16-bit word. Each of five outputs (file, popup,
 * database, syslog, SMTP) has a low "set" bit and a high "on" bit, which gives three states per
 * output. The properties read and write these bit pairs through getState and setState, and the
 * file and popup setters keep those two outputs consistent. GetStringHandler renders the word as
 * five characters. The type converter shows that text in a grid, and the type editor opens
 * LidEditor on the object. Only the raw word goes to XML.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

using DalsaVio._Types;
using DalsaVio._Utils;



namespace DalsaVio.VelraBex.Types.CommonConfiguration.Rules
{
	/// <summary>
	/// Lid rule component.
	/// </summary>
    public class RuleLid : XmlGenerable
	{
		#region private key
		#region enabled or not : key mask
		/// <summary>
		/// Masks come in pairs: a low-byte bit marks the output as set on this rule, and the
		/// matching high-byte bit holds enabled or disabled. For example, file uses 0x0001 and
		/// 0x0100.
		/// </summary>
		private const UInt16 _HeritedFile = 0x0001;
		private const UInt16 _ToFile = 0x0100;
		private const UInt16 _HeritedPopup = 0x0002;
        private const UInt16 _ToPopup = 0x0200;
		private const UInt16 _HeritedDatabase = 0x0004;
        private const UInt16 _ToDatabase = 0x0400;
		private const UInt16 _HeritedSyslog = 0x0008;
        private const UInt16 _ToSyslog = 0x0800;
		private const UInt16 _HeritedSmtp = 0x0010;
        private const UInt16 _ToSmtp = 0x1000;
		/// <summary>
		/// Shared instance used only by the static GetStringHandler, under a lock on itself.
		/// </summary>
		private static readonly RuleLid _rl = new RuleLid();
		#endregion
		#region Members
        /// <summary>
        /// The default 0xFF00 has every "on" bit set and every "set" bit clear, so all five outputs
        /// read Inherited until assigned.
        /// </summary>
        private UInt16 _lid = 0xFF00;
		#endregion
		#endregion
		#region properties
		/// <summary>
		/// Lid.
		/// </summary>
		[Browsable(false)]
        public UInt16 Lid
		{
			get
			{
				return _lid;
			}
			set
			{
				_lid = value;
			}
		}
		/// <summary>
		/// ToFile.
		/// </summary>
        [EnumDisplayControl(new string[] { "generic_navigation_empty_box", "generic_notification_enabled", "generic_notification_disabled" }, typeof(ELidState), typeof(DalsaVio._Controls.EnumDisplayControl), false, true, true, true)]
        [LocalizableName("__g_column_logtofile__")]
        [Rank(1)]
        [LocalizableCategory("Logs", 0)]
		public ELidState ToFile
		{
			get
			{
                // Reads the file pair; with the default word, the result is Inherited.
                return getState(_ToFile, _HeritedFile);
			}
			set
			{
                // The bits are written first, then read back. If the result is Disabled, popup is
                // forced to Disabled too; Enabled or Inherited leaves popup as it is.
                setState(value, _ToFile, _HeritedFile);
                if (this.ToFile == ELidState.Disabled)
                    this.ToPopup = ELidState.Disabled;
			}
		}
		/// <summary>
		/// ToPopup.
		/// </summary>
        [EnumDisplayControl(new string[] { "generic_navigation_empty_box", "generic_notification_enabled", "generic_notification_disabled" }, typeof(ELidState), typeof(DalsaVio._Controls.EnumDisplayControl), false, true, true, true)]
        [LocalizableName("__g_column_notification__")]
        [Rank(2)]
        [LocalizableCategory("Logs", 0)]
		public ELidState ToPopup
		{
			get
			{
                return getState(_ToPopup, _HeritedPopup);
			}
			set
			{
                setState(value, _ToPopup, _HeritedPopup);
                // Enabling popup forces file on. The two setters cannot loop: file set to Enabled
                // does not trigger the file rule, and popup set to Disabled does not trigger the
                // popup rule.
                if (this.ToPopup == ELidState.Enabled)
                    this.ToFile = ELidState.Enabled;
			}
		}
		/// <summary>
		/// ToDatabase.
		/// </summary>
        [EnumDisplayControl(new string[] { "generic_navigation_empty_box", "generic_notification_enabled", "generic_notification_disabled" }, typeof(ELidState), typeof(DalsaVio._Controls.EnumDisplayControl), false, true, true, true)]
        [LocalizableName("__g_column_logtodb__")]
        [Rank(3)]
        [LocalizableCategory("Logs", 0)]
		public ELidState ToDatabase
		{
			get
			{
                return getState(_ToDatabase, _HeritedDatabase);
			}
			set
			{
                // Database, syslog and SMTP are independent; their setters only change their own
                // bit pair.
                setState(value, _ToDatabase, _HeritedDatabase);
			}
		}
		/// <summary>
		/// ToSyslog.
		/// </summary>
        [EnumDisplayControl(new string[] { "generic_navigation_empty_box", "generic_notification_enabled", "generic_notification_disabled" }, typeof(ELidState), typeof(DalsaVio._Controls.EnumDisplayControl), false, true, true, true)]
        [LocalizableName("__g_column_syslog__")]
        [Rank(4)]
        [LocalizableCategory("Logs", 0)]
		public ELidState ToSyslog
		{
			get
			{
                return getState(_ToSyslog, _HeritedSyslog);
			}
			set
			{
                setState(value, _ToSyslog, _HeritedSyslog);
			}
		}
		/// <summary>
		/// ToSmtp.
		/// </summary>
        [EnumDisplayControl(new string[] { "generic_navigation_empty_box", "generic_notification_enabled", "generic_notification_disabled" }, typeof(ELidState), typeof(DalsaVio._Controls.EnumDisplayControl), false, true, true, true)]
        [LocalizableName("__g_column_smtp__")]
        [Rank(5)]
        [LocalizableCategory("Logs", 0)]
		public ELidState ToSmtp
		{
			get
			{
                return getState(_ToSmtp, _HeritedSmtp);
			}
			set
			{
                setState(value, _ToSmtp, _HeritedSmtp);
			}
		}
		#endregion
		#region private functions
        #region state parameters
        private ELidState getState(UInt16 action, UInt16 herited)
        {
            // A clear "set" bit means Inherited whatever the "on" bit holds. For example, 0xFF00 &
            // 0x0001 = 0, so file is Inherited.
            if ((this._lid & herited) == 0)
                return ELidState.Inherited;
            // With the "set" bit present, the "on" bit decides. For example, 0x0101 reads file as
            // Enabled and 0x0001 reads it as Disabled.
            return (this._lid & action) == action ? ELidState.Enabled : ELidState.Disabled;
        }

        private void setState(ELidState state, UInt16 action, UInt16 herited)
        {
            if (state == ELidState.Inherited)
            {
                // Inherited clears both bits. For example, from 0xFF00, ToFile = Inherited gives
                // 0xFE00, so the default "on" bit is lost but the state still reads Inherited.
                this._lid &= (UInt16)~herited;
                this._lid &= (UInt16)~action;
            }
            else
            {
                // Otherwise the "set" bit is raised and the "on" bit is set or cleared. For
                // example, from 0xFF00, ToFile = Disabled gives 0xFE01.
                this._lid |= herited;
                if (state == ELidState.Enabled)
                    this._lid |= action;
                else
                    this._lid &= (UInt16)~action;
            }
        }
        #endregion
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase")]
		private static string GetFlagString(ELidState state, string car)
		{
			// Disabled gives the lowercase letter, Enabled the uppercase letter, and Inherited an
			// underscore.
			if(state==ELidState.Disabled)
				return car.ToLowerInvariant();
			if(state==ELidState.Enabled)
				return car.ToUpperInvariant();
			return "_";
		}
        /// <summary>GetStringHandler.</summary>
        public static string GetStringHandler(UInt16 lid)
        {
            // The shared instance is written and then read, so the lock keeps another thread from
            // changing Lid between the two steps.
            lock (_rl)
            {
                _rl.Lid = lid;
                return _rl.GetStringHandler();
            }
        }

        public string GetStringHandler()
        {
            try
            {
                // Letters appear in the order F, P, D, L, M. For example, 0xFF00 gives "_____",
                // 0xFF03 gives "FP___", and 0xFE03 gives "fP___".
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}{2}{3}{4}",
                    GetFlagString(this.ToFile, "F"),
                    GetFlagString(this.ToPopup, "P"),
                    GetFlagString(this.ToDatabase, "D"),
                    GetFlagString(this.ToSyslog, "L"),
                    GetFlagString(this.ToSmtp, "M"));
            }
            catch (ArgumentException e)
            {
                // Argument and format errors are logged, and the method then falls through to
                // return an empty string.
                Logger.Instance.ShowException(e, Logger.eLogMode.Both, false);
            }
            catch (FormatException e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.Both, false);
            }
            return string.Empty;
        }
		#endregion
		#region constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		public RuleLid()
		{
		}
		/// <summary>
		/// Copy Constructor.
		/// </summary>
		public RuleLid(RuleLid from)
		{
			// A null source throws; otherwise only the raw word is copied.
			if(from==null)
				throw new ArgumentNullException("from");
			this._lid = from._lid;
		}

		#endregion
        #region Public functions
        /// <summary>
		/// ToXmlCallback.
		/// </summary>
		public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
		{
			// Only the numeric word is written; the five states are derived from it when read.
			XmlUtils.WriteAttribute(this, "Lid", Lid, w);
		}
		#endregion
    }

	#region RuleLidTypeConverter
	/// <summary>
	/// A Rule Lid Type converter.
	/// </summary>
    public sealed class RuleLidTypeConverter : CustomTypeConverter
	{
		public override object
			ConvertTo(System.ComponentModel.ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture,
			object value,
			Type destinationType
			)
		{
			// Any value that is not a RuleLid, including null, shows as an empty string. The
			// destination type is not checked.
			RuleLid rl = value as RuleLid;
			if (rl == null)
				return string.Empty;
			return rl.GetStringHandler();
		}
		/// <summary>
		/// ConverFrom.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="culture"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public override object
			ConvertFrom(System.ComponentModel.ITypeDescriptorContext context,
			System.Globalization.CultureInfo culture,
			object value
			)
		{
			// The input is not read. The result is a new RuleLid with the default word 0xFF00, so
			// every output is Inherited.
			return new RuleLid();
		}
	}
	#endregion
	#region RuleLidTypeEditor
	/// <summary>
	/// A Rule Lid Type editor.
	/// </summary>
	[System.Security.SecurityCritical]
	public sealed class RuleLidTypeEditor : UITypeEditor
	{
		public override object
			EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Unlike the cipher rule editor, a missing provider throws instead of returning null.
			if (provider == null)
				throw new ArgumentNullException("provider");
			System.Windows.Forms.Design.IWindowsFormsEditorService wfe =
				(System.Windows.Forms.Design.IWindowsFormsEditorService)
				provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
			// The dialog edits the RuleLid passed in. On OK, the base EditValue result is
			// returned, which is the value it was given; any other result returns null.
			using (LidEditor ule = new LidEditor(value as RuleLid))
			{
				object res = null;
				if (wfe.ShowDialog(ule) == DialogResult.OK)
				{
					res = base.EditValue(context, provider, value);
				}
				return res;
			}
		}
		public override UITypeEditorEditStyle
			GetEditStyle(ITypeDescriptorContext context)
		{
			// Modal style makes the grid show a button that opens the dialog through EditValue.
			return UITypeEditorEditStyle.Modal;
		}
	}
	#endregion
}
