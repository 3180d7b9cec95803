/*
 * Runs the file inherited from TestFile as a process and records whether to wait for it. The label
 * pairs the file with the localized wait mode, found by reflection on the Wait attribute. The XML
 * writes the mode as both a name and an integer.
 */
using System;
using System.Globalization;
using System.Text;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.File;
using DalsaVio._Types;
using DalsaVio._Utils;
using System.ComponentModel;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes
{
    public class TestRunProcess : TestFile
	{
	    #region Members

		/// <summary>
		/// Protected, so subclasses can read the mode directly; Wait is a thin wrapper around it.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields")]
		protected EWaitForExecution _Wait;

		#endregion

		#region Constructors
		// Default
		public TestRunProcess() : base()
		{
		}

		// Copy
		public TestRunProcess(TestRunProcess test) : base(test)
		{
			if (test == null) throw new ArgumentNullException("test");

			Wait = test.Wait;
		}
		#endregion

		#region Properties
		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[LocalizableName("Wait For Execution")]
		[Rank(3)]
		[EnumDisplayControlAttribute(null, typeof(EWaitForExecution), typeof(EnumDisplayControl), true, false, false, false)]
		[LocalizableEnumTypeConverterAttribute(new string[] { "__asynchronous__", "__synchronous__" }, typeof(EWaitForExecution), typeof(GenericEnumTypeConverter))]
		public EWaitForExecution Wait
		{
			get { return _Wait; }
			set { _Wait = value; }
		}

		[Browsable(false)]
		public override string ToLabelParameters
		{
			get
			{
                // The integer of _Wait indexes the two names: 0 gives "__asynchronous__"
                // localized. Any other value throws an index error.
                LocalizableEnumTypeConverterAttribute attr = GetType().GetProperty("Wait").GetCustomAttributes(typeof(LocalizableEnumTypeConverterAttribute), false)[0] as LocalizableEnumTypeConverterAttribute;

				return String.Format(CultureInfo.InvariantCulture, "{0}:{1}",
					File,
                    Messages.GetString(attr.LocalizableNames[(int)_Wait],true));
			}
		}
		#endregion

		#region public
		public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
		{
			base.ToXmlCallBack(sender, w);

            XmlUtils.WriteAttribute(this, "Wait", Wait, w);
			// Stores the integer form beside the enum name.
			XmlUtils.WriteAttribute(this, "WaitInt", ((int)Wait).ToString(CultureInfo.InvariantCulture), w);
		}
		#endregion
	}
}
