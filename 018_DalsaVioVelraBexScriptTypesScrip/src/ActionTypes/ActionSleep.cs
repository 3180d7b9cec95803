/*
 * Describes an action that pauses for a number of seconds, kept at one or more, shown as the plain
 * number in its label and written as a Seconds attribute.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;
using DalsaVio._Utils;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes
{
	/// <summary>
	/// Action Sleep time
	/// </summary>
	public class ActionSleep : Action
	{
		#region properties
		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[LocalizableName("Wait (seconds)")]
		[Rank(1)]
		public int Seconds
		{
			get
			{
				return _Seconds;
			}
			set
			{
				// Values below one are ignored, not clamped: setting 0 while the value is 5 leaves
				// 5.
				if (value < 1)
					return;
						
				_Seconds = value;
			}
        }

		#endregion

        /// <summary>
        /// Starts at 1 so the lower bound holds before any setter call.
        /// </summary>
        private int _Seconds = 1;

		#region constructors
		public ActionSleep()
		{
		}

		public ActionSleep(ActionSleep action)
			: base(action)
		{
			if (action == null)
                throw new ArgumentNullException("action");

			Seconds = action.Seconds;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the label parameters.
		/// </summary>
		/// <value>The label parameters.</value>
		[Browsable(false)]
		public override string ToLabelParameters
		{
			get
			{
				// Invariant culture keeps the label digits free of locale formatting.
				return Seconds.ToString(CultureInfo.InvariantCulture);
			}
		}
		#endregion

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			base.ToXmlCallBack(sender, w);
			XmlUtils.WriteAttribute(this, "Seconds", Seconds, w);
		}
	}
}
