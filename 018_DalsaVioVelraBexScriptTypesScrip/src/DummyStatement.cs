/*
 * Minimal concrete SKStatement whose Label and DBType are empty strings and whose EnumType is
 * Action, with nothing here changing them; Children stays the base null, so it has no child
 * statements.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio.VelraBex.Types;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration
{
	public class DummyStatement : SKStatement
	{
		private string _Label = string.Empty;
		private global::DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums.EBatchType _EnumType = global::DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums.EBatchType.Action;
		private string _DBType = string.Empty;

		public override string Label
		{
			get { return _Label; }
		}

		public override global::DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums.EBatchType EnumType
		{
			get { return _EnumType; }
		}

		public override string DBType
		{
			get { return _DBType; }
		}
	}
}
