using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.Monitoring.Logs;
using DalsaVio.VelraBex.Types.Monitoring;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// A log filter this one is a parent.
    /// </summary>
    public class LogFilterParent : LogFilter
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public LogFilterParent() { State = ELogState.Disabled; }


        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="filter"></param>
        public LogFilterParent(LogFilterParent filter): base(filter) { }

        /// <summary>
        /// Filter name.
        /// </summary>
        [LocalizableCategory(@"Filter criteria", 0, "generic_action_settings")]
        [LocalizableName(@"Name")]
        [Rank(1)]
        public override string Name
        {
            // The override only passes through to the base name, which is kept in _Name.
            get { return base.Name; }
            set { base.Name = value; }
        }
    }
}
