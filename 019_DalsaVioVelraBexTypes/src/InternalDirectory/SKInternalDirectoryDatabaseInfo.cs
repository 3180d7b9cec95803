/*
 * Plain data holder for a directory's database record: id, name, lock owner, environment, guid and
 * a found flag, with no behavior.
 */
using DalsaVio.VelraBex.Types.Environment;
using System;

namespace DalsaVio.VelraBex.Types.InternalDirectory
{
    public class SKInternalDirectoryDatabaseInfo
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string LockOwner { get; set; }
        public SKEnvironment Environment { get; set; }
        public Guid Guid { get; set; }
        public bool Found { get; set; }
    }
}
