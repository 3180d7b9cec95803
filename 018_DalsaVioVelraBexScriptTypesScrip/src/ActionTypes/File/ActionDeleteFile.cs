/*
 * Describes a delete-file action that adds nothing to the base file action beyond an empty default
 * path and copying the path from a source.
 */
using System;
using DalsaVio._Utils;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes.File
{
	public sealed class ActionDeleteFile : ActionFile
	{
		#region constructors
		public ActionDeleteFile()
		{
			File = String.Empty;
		}

		public ActionDeleteFile(ActionDeleteFile action)
			: base(action)
		{
			if (action == null)
				throw new ArgumentNullException("action");

				File = action.File;
		}
		#endregion
	}
}
