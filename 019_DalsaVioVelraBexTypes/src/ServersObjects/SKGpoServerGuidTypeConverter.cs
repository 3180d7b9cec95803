using System;
using System.Collections.Generic;

namespace DalsaVio.VelraBex.Types.ServersObjects
{
    /// <summary>
    /// Shows the Guid of a server's policy as its name, looked up in GpoServerList, the policies the
    /// servers panels list for the environment.
    /// </summary>
    public static class SKGpoServerGuidTypeConverter
    {
        public static ICollection<SKGpo> GpoServerList { get; set; }

        public static string ConvertTo(Guid value)
        {
            return GpoGuidTypeConverter.ConvertTo(value, GpoServerList);
        }

        public static Guid ConvertFromName(string name)
        {
            return GpoGuidTypeConverter.ConvertFrom(name, GpoServerList);
        }
    }
}
