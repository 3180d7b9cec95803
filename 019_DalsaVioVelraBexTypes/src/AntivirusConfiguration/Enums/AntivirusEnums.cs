/*
 * Defines enumerations for antivirus settings, including scan options, actions on infected files
 * and mail, schedules, and interaction mode.
 */
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.AntivirusConfiguration.Enums
{
	public enum EScanPriority
	{
		Low,
		Normal,
		High
	}

	[SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
	public enum EFilesToScan
	{
		/// <summary>
		/// Numbering starts at 1, so All is 1 and SmartSelection is 2, and a default zero matches
		/// no named member.
		/// </summary>
		All=1,
		SmartSelection
	}

	[SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
	public enum EActionOnInfectedFile
	{
		Repair=1,
		Rename,
		Quarantine,
		Delete,
        Ignore,
        OverwriteDelete

	}

    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
    public enum ESecondActionOnInfectedFile
    {
        /// <summary>
        /// Starting at 2 makes Rename through OverwriteDelete 2 to 6, the same values as the
        /// same-named members of EActionOnInfectedFile, with no Repair option.
        /// </summary>
        Rename = 2,
        Quarantine,
        Delete,
        Ignore,
        OverwriteDelete

    }

    public enum EAntivirusAction
    {
        Denied = 0,
        Quarantine,
        Ignore
    }

    public enum EAntivirusSchedule
    {
        None = 0,
        Monthly,
        Weekly,
        Daily
    }

    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "EMail")]
    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
    public enum EMailAction
    {
        /// <summary>
        /// The values run from 1 for DeleteMail to 5 for IgnoreAll.
        /// </summary>
        DeleteMail = 1,
        Quarantine,
        IgnoreMailDeleteAttachment,
        IgnoreMailQuarantineAttachment,
        IgnoreAll
    }

    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "EMail")]
    public enum EMailSubjectInfected
    {
        Simple = 0,
        Detailed,
    }

    public enum EAutoInteractiveSetting
    {
        Interactive = 0,
        Automatic,
    }
}
