/*
 * Describes an action that names a service, reusing the file action's path property to hold the
 * service name.
 */
using System;
using DalsaVio._Utils;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes.File;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes
{
	/// <summary>
	/// Action run Service.
	/// </summary>
	public sealed class ActionRunService : ActionFile
	{
		#region constructor
		public ActionRunService()
		{
			File = String.Empty;
		}

		public ActionRunService(ActionRunService action)
			: base(action)
		{
			if (action == null)
				throw new ArgumentNullException("action");

			// Copies the source's File.
			File = action.File;
		}
		#endregion

		#region properties
		[LocalizableCategory("Properties", 0, "generic_action_settings")]
		[LocalizableName("Name")]
		[Rank(1)]
		public override string File
		{
			get;
			set;
		}
		#endregion
	}
}
