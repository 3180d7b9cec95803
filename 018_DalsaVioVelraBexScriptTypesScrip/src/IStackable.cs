/*
 * Contract for a node in a statement tree: a settable Parent, an identifying Guid, an editable
 * Name, a read-only Label and a Children collection of type SKStatementCollection.
 */
using System;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration
{
    public interface IStackable
    {
        IStackable Parent
        {
            get;
            set;
        }

        Guid Guid
        {
            get;
            set;
        }

        string Name
        {
            get;
            set;
        }

        string Label
        {
            get;
        }

        SKStatementCollection Children
        {
            get;
        }
    }
}
