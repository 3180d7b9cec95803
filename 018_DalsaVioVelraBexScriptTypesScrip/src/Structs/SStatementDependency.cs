/*
 * Records one dependency: the Guid of a child statement and its EStatement kind. The parameterless
 * constructor starts with a default Guid and the Action kind.
 */
using System;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Structs
{
	public class SStatementDependency
	{
		public System.Guid Child { get; set; }
		public EStatement StatementType { get; set; }

		public SStatementDependency()
		{
			this.Child = new System.Guid();
			this.StatementType = EStatement.Action;
		}

		public SStatementDependency(System.Guid child, EStatement type)
		{
			this.Child = child;
			this.StatementType = type;
		}
	}
}
