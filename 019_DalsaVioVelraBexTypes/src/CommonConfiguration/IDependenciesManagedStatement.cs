/*
 * A Guid-identified statement that can list all its StatementDependency entries.
 */
using System;
using System.Collections.Generic;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.CommonConfiguration
{
    public interface IDependenciesManagedStatement
    {
        Guid Guid { get; set; }

        ICollection<StatementDependency> ListAllDependencies();
    }
}
