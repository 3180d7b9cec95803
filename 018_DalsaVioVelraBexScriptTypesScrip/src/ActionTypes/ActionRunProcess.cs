/*
 * Describes a script action that runs a file and says whether to wait for it, with the wait mode
 * shown as asynchronous or synchronous. The copy constructor carries over the file path and the
 * wait mode. The label joins the path with the localized wait name, and serialization writes the
 * wait mode both as enum text and as its integer.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;

using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes.File;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes
{
	/// <summary>
	/// Action run process w/ command line.
	/// </summary>
	public sealed class ActionRunProcess : ActionFile
	{
        #region members

        /// <summary>
        /// wait synchronously or not
        /// </summary>
        private EWaitForExecution _Wait;
		#endregion members

		#region constructor
		public ActionRunProcess()
		{
			File = String.Empty;
		}

		/// <summary>
		/// Copies the path and the wait mode from the source after the base copy has run.
		/// </summary>
		public ActionRunProcess(ActionRunProcess action)
			: base(action)
		{
			if (action == null)
				throw new ArgumentNullException("action");

			File = action.File;
			Wait = action.Wait;
		}
		#endregion


		#region properties

		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[LocalizableName("Wait For Execution")]
		[EnumDisplayControlAttribute(null, typeof(DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums.EWaitForExecution), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverter(new string[] { "__asynchronous__", "__synchronous__" }, typeof(DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums.EWaitForExecution), typeof(GenericEnumTypeConverter))]
		[Rank(3)]
		public EWaitForExecution Wait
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
		/// <summary>
		/// Gets the label parameters.
		/// </summary>
		/// <value>The label parameters.</value>
		[Browsable(false)]
		public override string ToLabelParameters
		{
			get
			{
				// Reads the localizable names from the Wait property's converter attribute, so the
				// label uses the same texts as the editor; the enum's integer picks the entry, so
				// 0 gives the first key and 1 the second.
				var prop = GetType().GetProperty("Wait");
				var attribs = prop.GetCustomAttributes(typeof(LocalizableEnumTypeConverterAttribute), false);
				var converter = attribs[0] as LocalizableEnumTypeConverterAttribute;
				return String.Format(CultureInfo.InvariantCulture, "{0}:{1}", File, Messages.GetString(converter.LocalizableNames[(int)_Wait], true));
			}
		}
		#endregion

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            base.ToXmlCallBack(sender, w);
            XmlUtils.WriteAttribute(this, "Wait", Wait, w);
            // Invariant culture keeps the integer as plain digits whatever the machine's locale.
            XmlUtils.WriteAttribute(this, "WaitInt", ((int)Wait).ToString(CultureInfo.InvariantCulture), w);
        }
    }
}
