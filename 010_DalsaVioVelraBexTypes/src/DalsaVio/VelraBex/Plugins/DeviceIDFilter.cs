/*
 * Groups device identification conditions. It starts disabled and, unlike the base LogFilter,
 * joins its enabled children with OR, so a single matching child condition is enough.
 */
using System;
using System.ComponentModel;
using DalsaVio._Controls;
using DalsaVio._Types;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Plugins
{
	public class DeviceIDFilter : LogFilter
	{
        #region Constructors
        public DeviceIDFilter() : base()
        {
            this.State = ELogState.Disabled;
        }

        public DeviceIDFilter(DeviceIDFilter filter)
            : base(filter)
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Browsable(false) hides the name from the property grid, but storage is still the shared
        /// _Name field.
        /// </summary>
        [Browsable(false)]
        public override string Name
        {
            get {return _Name;}
            set {_Name = value;}
        }
        #endregion

        public override string ToFilterString(bool colorize)
        {
            try
            {
                return this.Items.ToFilterString("OR", colorize);
            }
            catch (Exception exc)
            {
                Logger.Instance.ShowException(exc, Logger.eLogMode.MessageBox);
            }
            return string.Empty;
        }
    }
}
