using System;
using DalsaVio.VelraBex.Plugins;
using System.ComponentModel;

namespace DalsaVio.VelraBex._Types
{
    /// <summary>
    /// Collection of antivirus configurations; only the reported item type differs from
    /// skStatementCollection.
    /// </summary>
    public sealed class AntiVirusConfCollection : skStatementCollection
    {
        #region Properties

        /// <summary>
        /// Determine the object type of the collection
        /// Hiding X360SkObjCollection property so it can't be selected in the UnconfigurableParametersEditor
        /// </summary>
        [Browsable(false)]
        public override System.Type Type
        {
            get { return typeof(AntiVirusConfiguration); }
        }

        #endregion // Properties
    }
}
