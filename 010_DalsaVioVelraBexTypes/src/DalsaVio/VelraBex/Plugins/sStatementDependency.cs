/*
 * Pairs a child statement's Guid with its statement kind, and declares a batch collection that
 * adds nothing to skStatementCollection.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using DalsaVio.VelraBex._Types;
using DalsaVio._Utils;
using DalsaVio._Tools;
using System.Runtime.InteropServices;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// The debugger shows the child Guid and kind. A default instance holds Guid.Empty.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Guid = {Child} -- xtype = {xType}")]
    public struct sStatementDependency
    {
        public Guid Child;
        public eStatement xType;

        public sStatementDependency(Guid child, eStatement xtype)
        {
            Child = child;
            xType = xtype;
        }
    }

    /// <summary>
    /// Defines a collection of skStatement that can be serialized
    /// </summary>
    public class skBatchCollection : skStatementCollection
    {
    }
}
