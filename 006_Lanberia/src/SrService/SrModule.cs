using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Lanberia.SrService
{
    /// <summary>
    /// A traceable module of the product: its name, its trace provider GUID and the category bits
    /// (device 8, encryption 4, network 2, system 1) that enable it.
    /// </summary>
    public class PairNameGuid
    {
        public string Name;
        public Guid Guid;
        public uint Flags;
    }

    /// <summary>
    /// The installed modules, read from modules.txt beside the executable, one "name;guid;flags"
    /// per line; no file gives no module.
    /// </summary>
    static class SrModule
    {
        public static PairNameGuid[] ModuleParameters
        {
            get
            {
                var fileName = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), TraceManager.TraceResultController.ModuleFileName);
                if (!File.Exists(fileName))
                {
                    return new PairNameGuid[0];
                }

                return File.ReadAllLines(fileName).
                    Where(line => line.Trim().Length > 0).
                    Select(line => line.Split(';')).
                    Select(f => new PairNameGuid {Name = f[0].Trim(), Guid = new Guid(f[1].Trim()), Flags = uint.Parse(f[2].Trim())}).
                    ToArray();
            }
        }
    }
}
