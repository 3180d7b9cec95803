/*
 * Agent group collection that differs from its base only by reporting AgentGroupNetBiosEntry as
 * its Type, which is hidden from property grids.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.AgentGroupConfiguration
{
  [SuppressMessage( "Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers" )]
  public class AgentGroupNetBiosCollection : AgentGroupEntryCollection
  {
    #region Properties

    [Browsable( false )]
    public override Type Type { get { return typeof( AgentGroupNetBiosEntry ); } }

    #endregion
  }
}
