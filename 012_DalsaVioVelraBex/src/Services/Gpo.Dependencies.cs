using System;
using System.Collections.Generic;
using System.Text;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration;

namespace DalsaVio.VelraBex.Services
{
    public static partial class Gpo
    {
        /// <summary>
        /// True when gpo, once it references guid, reaches itself again through the policies they
        /// depend on; with Guid.Empty every dependency of gpo is checked and guid receives the one
        /// that loops. chain receives the names along the loop. A loop through a script is allowed
        /// (StatementDependency.CanBeCircular).
        /// </summary>
        public static bool DoesStatementMakeCircularDependency(SKGpo gpo, ref Guid guid, ref StringBuilder chain)
        {
            if (gpo == null)
            {
                return false;
            }

            foreach (Guid start in guid != Guid.Empty ? new List<Guid> { guid } : DependenciesOf(gpo))
            {
                var path = new List<string> { gpo.Name };
                if (Reaches(start, gpo, path, new HashSet<Guid>()))
                {
                    guid = start;
                    chain = new StringBuilder(string.Join(" > ", path));
                    return true;
                }
            }
            return false;
        }

        private static List<Guid> DependenciesOf(SKGpo gpo)
        {
            var guids = new List<Guid>();
            var statement = gpo as IDependenciesManagedStatement;
            if (statement != null)
            {
                foreach (StatementDependency dependency in statement.ListAllDependencies())
                {
                    guids.Add(dependency.Dependency);
                }
            }
            return guids;
        }

        private static bool Reaches(Guid current, SKGpo target, List<string> path, HashSet<Guid> visited)
        {
            SKGpo gpo = current == target.Guid ? target : LoadGpoFromDatabase(current, true);
            if (gpo == null || gpo.GpoType == GpoType.Script || !visited.Add(current))
            {
                return false;
            }

            path.Add(gpo.Name);
            if (gpo == target)
            {
                return true;
            }
            foreach (Guid next in DependenciesOf(gpo))
            {
                if (Reaches(next, target, path, visited))
                {
                    return true;
                }
            }
            path.RemoveAt(path.Count - 1);
            return false;
        }

        /// <summary>
        /// Links each referencing statement of the tree to the policy it names; one whose policy is
        /// not in the database is marked invalid.
        /// </summary>
        public static void ResolveStatementDependencies(IStackable statement)
        {
            if (statement == null || statement.Children == null)
            {
                return;
            }

            foreach (IStackable child in statement.Children)
            {
                var referenced = child as IReferencedStatement;
                if (referenced == null)
                {
                    ResolveStatementDependencies(child);
                    continue;
                }

                SKGpo gpo = LoadGpoFromDatabase(referenced.ReferenceGuid, false);
                referenced.DependsOn = gpo as IStackable;
                referenced.IsReferencedStatementValid = gpo != null;
            }
        }
    }
}
