/*
 * Nested enumerations for antivirus settings: which files to scan, the schedule, scan priority,
 * actions on infected files and mail, interactive mode and mail subject detail.
 */
using DalsaVio.VelraBex._Types.AntiVirus;

namespace DalsaVio.VelraBex._Types.AntiVirus
{
    public static class AvrEnums
    {
        /// <summary>
        /// All starts at 1, so SmartSelection is 2 and the default value 0 matches no member.
        /// </summary>
        public enum eFilesToScan
        {
            All = 1,
            SmartSelection
        };

        public enum eAvrSchedule
        {
            None,
            Monthly,
            Weekly,
            Daily
        }

        public enum eScanPriority
        {
            Low,
            Normal,
            High
        }


        public enum eAction
        {
            Denied,
            Quarantine,
            Ignore
        }

        public enum eFirstActionOnInfectedFile
        {
            Repair = 1,
            Rename,
            Quarantine,
            Delete,
            Ignore,
            OverwriteDelete,
            Block
        };

        /// <summary>
        /// Values start at 2, so each name shared with eFirstActionOnInfectedFile has the same
        /// number there (Block is 7 in both); only Repair, 1, is absent.
        /// </summary>
        public enum eSecondActionOnInfectedFile
        {
            Rename = 2,
            Quarantine,
            Delete,
            Ignore,
            OverwriteDelete,
            Block
        };

        public enum eMailAction
        {
            DeleteMail = 1,
            Quarantine,
            IgnoreMailDeleteAttachment,
            IgnoreMailQuarantineAttachment,
            IgnoreAll
        }

        public enum eAutoInteractiveSetting
        {
            Interactive,
            Automatic
        }

        public enum eMailSubjectInfected
        {
            Simple,
            Detailed
        }
    }
}
