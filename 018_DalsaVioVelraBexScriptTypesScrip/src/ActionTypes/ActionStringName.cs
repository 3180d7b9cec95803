/*
 * Behaves as the string value action but relabels its single string as Name rather than Value in
 * the property grid; the label and the colon escaping come from the base class.
 */
using DalsaVio._Utils;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes
{
	/// <summary>
	/// Action Name
	/// </summary>
	public class ActionStringName : ActionStringValue
	{
		#region constructors
		public ActionStringName()
		{
		}

		public ActionStringName(ActionStringName action)
			: base(action)
		{
		}
		#endregion

		#region Properties

		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[LocalizableName("Name")]
		[Rank(1)]
		public override string Name
		{
			get;
			set;
		}
		#endregion
	}
}
