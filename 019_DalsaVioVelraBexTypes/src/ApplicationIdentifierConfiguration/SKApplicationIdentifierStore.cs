using DalsaVio.VelraBex.Types.Environment;
using DalsaVio._Utils;
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration
{
  /// <summary>
  /// Groups an identifier collection under a Guid and Name and ties it to one SKEnvironment.
  /// </summary>
  public class SKApplicationIdentifierStore // Not Exportable
  {
    #region Properties

    private SKApplicationIdentifierCollection _IdentifierCollection = new SKApplicationIdentifierCollection();

    public Guid Guid { get; set; } // used for 'Recover' even after GUIDs have been sequenced (see GroupInfoTreeView.UpdateAppliDataModel() )
    public string Name { get; set; }
#pragma warning disable CA1062 // Validate arguments of public methods
    [SuppressMessage( "Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly" )]
    public SKApplicationIdentifierCollection IdentifierCollection { get { return _IdentifierCollection; } set { _IdentifierCollection = value; } }
    public SKEnvironment Environment { get; set; } // Attach the application containers to the environment, for which they are applicable (3.13.1.29)
#pragma warning restore CA1062 // Validate arguments of public methods

    #endregion
  }
}
