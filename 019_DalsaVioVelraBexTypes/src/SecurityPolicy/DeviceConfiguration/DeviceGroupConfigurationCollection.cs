/*
 * Holds the device groups of one removable-device object, stored as Parent, which
 * DeviceGroupConfiguration.EffectiveState consults. It reports DeviceGroupConfiguration as its
 * item type.
 */
#region NAMESPACES
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using DalsaVio.Extensions.Enumerable;
using DalsaVio.VelraBex.Types.RuleUtilities;

#endregion

namespace DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration
{
	[SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
	public class DeviceGroupConfigurationCollection : RuleGroupCollection
	{
		public SKRemovableDevice Parent { get; private set; }

		public DeviceGroupConfigurationCollection(SKRemovableDevice parent)
		{
			Parent = parent;
		}

		public override Type Type
		{
			get { return typeof(DeviceGroupConfiguration); }
		}

		// Array-style methods

		public void CopyTo(DeviceGroupConfiguration[] array, int index)
		{
			((System.Collections.ICollection)this).CopyTo(array, index);
		}



		#region IFilEVetille

		/// <summary>
		/// Ranks are checked separately in each group's own rule collection, and the base
		/// implementation is not called.
		/// </summary>
		public override void EnsureRanksAreValid()
		{
			// Ensure rank on each group
			((IEnumerable<IGroup>)this).ForEach(g => g.RuleCollection.EnsureRanksAreValid());
		}

		#endregion IFilEVetille
	}
}
