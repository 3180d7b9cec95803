/*
 * Each value is a single code, not a bit: there is no 0 and no 3, and OR-ing values lands on other
 * members, since 1 | 4 is 5, Script.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types
{
  
    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue"), SuppressMessage("Microsoft.Design", "CA1027:MarkEnumsWithFlags")]
    public enum GpoType
    {
        ServerConfiguration = 1,
        AgentConfiguration = 2,
        Cipher = 4,
        Script = 5,
        TemporaryActions = 6,
        SecurityPolicy = 7,
        Test = 8,
        Action = 9,
        ActionOnDetection = 10,
        Antivirus = 11,
    }
}
