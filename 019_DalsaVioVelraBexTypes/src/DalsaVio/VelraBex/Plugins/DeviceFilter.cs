using DalsaVio._Utils;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Filters on a monitoring log on device events
	/// </summary>
	public class DeviceFilter : LogFilterParent
	{
		public DeviceFilter()
		{
			// The default display name is the localized "Media Filter" text, so a new device
			// filter shows under that label.
			Name = Messages.GetString("Media Filter");
		}
		
		/// <summary>
		/// The copy constructor adds no fields of its own, so the base constructor does all the
		/// copying.
		/// </summary>
		public DeviceFilter(DeviceFilter filter) : base(filter)
		{
			// nothing to do - everything copied by base

		}
	}
}
