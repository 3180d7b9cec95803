/*
 * Carries one group's Guid, name and GroupDN, which is taken from the ponoDN argument. Environment
 * is not set by the constructor and stays null until assigned.
 */
using System;
using DalsaVio.VelraBex.Types.Environment;

namespace DalsaVio.VelraBex.Types.ActiveDirectory
{
    public class AdGroupDBPono
    {
        public AdGroupDBPono(Guid value, string name, string ponoDN)
        {
            GroupGuid = value;
            GroupName = name;
            GroupDN = ponoDN;
        }

        public Guid GroupGuid { get; set; }

        public string GroupName { get; set; }

        public string GroupDN { get; set; }

        public SKEnvironment Environment { get; set; }
    }
}
