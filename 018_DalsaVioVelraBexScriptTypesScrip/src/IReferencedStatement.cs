/*
 * Contract for a statement that refers to another one by Guid. ReferenceGuid names the target,
 * DependencyType gives the GpoType kind expected, DependsOn holds the linked statement, and
 * IsReferencedStatementValid is a settable flag.
 */
using System;
using DalsaVio.VelraBex.Types;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration
{
    public interface IReferencedStatement
    {
        Guid ReferenceGuid
        {
            get;
            set;
        }

        GpoType DependencyType
        {
            get;
        }

        IStackable DependsOn 
        {
            get;
            set;
        }

        bool IsReferencedStatementValid
        {
            get;
            set;
        }
    }
}
