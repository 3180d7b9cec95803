using System;

namespace DalsaVio._Controls
{
    /// <summary>
    /// What a wizard page allows, as answered by WizardControl.ComputeAction. None keeps the page
    /// with Previous and Cancel; Next allows moving on (on the last page it finishes); Finish allows
    /// only finishing; Disable leaves only Cancel. The other names are the spellings the pages use.
    /// </summary>
    [Flags]
    public enum eWizardAction
    {
        None = 0,
        Next = 1,
        Finish = 2,
        NoPrevious = 4,
        Disable = 8,

        Stay = None, SAMESTATE = None, SamePage = None, DISABLE_FORWARD = None, Refused = None, Wait = None,
        Stop = None, Disabled = None, Go = None, Accept = None, Validate = None, Cancel = None,
        Previous = None, PREVIOUS = None, PreviousStep = None, Back = None, SHEACTION_IDLE = None,
        NEXT = Next, NextStep = Next, MoveNext = Next, NEXTSTATE = Next, NextForm = Next, PageNext = Next,
        ENABLE = Next, SKIP = Next, OK = Next, AutoNextStep = Next,
        Complete = Finish, SHEACTION_FINISH = Finish,
        StayOnScreenWithNextOnly = Next | NoPrevious,
        StayOnScreenWithNoButtons = Disable,
    }

    /// <summary>
    /// Status of the work a wizard page runs; the names are the spellings the pages use.
    /// </summary>
    public enum eWizardState
    {
        None = 0,
        Working,
        Error,
        Success,

        Checking = Working,
        Fail = Error, Failure = Error, FAILED = Error, ifcsError = Error, eWizardEnd = Error,
        OK = Success, SUCCESS = Success, Next = Success, Finish = Success, Finished = Success, Completed = Success,
        Done = Success, Passing = Success, ifcsSuccess = Success, eWizardNext = Success, WIZARD_SUCCESS = Success,
    }
}
