using System;
using System.Windows.Forms;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.DeviceGroupConfigurationMembers;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums;
using DalsaVio.VelraBex.Types;

namespace DalsaVio.VelraBex.Wizards
{
    ////////////////////////////////////////////////////////////////////////
    //
    // Device identification: For Using device
    //
	public sealed class DeviceIdentificationCollection: DalsaVioCollectionBase
	{
		public DeviceIdentificationCollection()
		{
		}

		/// <summary>
		/// Raised only for values that were actually added, never for rejected duplicates or
		/// non-identification objects.
		/// </summary>
		public event DeviceIdentificationAddEventHandler AfterAdd;


		/// <summary>
		/// Adds a device identification unless it is invalid or already present
		/// <param name="value">Element a ajouter dans la liste</param>
		/// </summary>
		public override void Add(Object value)
		{
			// dynamic cast to check object validity
			DeviceIdentification identif = value as DeviceIdentification;

			// if Device represents not a doublon and value is a device identification add it to the list
			if(!this.Exist(identif) && identif != null)
			{
				// The order matters: the object is stored before AfterAdd fires, so handlers
				// already find it in the collection.
				base.Add (value);

				// notify listener that an element has been added
				if(AfterAdd != null)
					AfterAdd(identif);
			}
		}

		/// <summary>Check if device already exists in our collection</summary>
		public bool Exist(DeviceIdentification device)
		{
			// Exist is a linear scan, so adding n items costs O(n²) comparisons; it uses
			// DeviceIdentification.Equal, not Equals.
			if(device == null)
				return false;
			foreach( DeviceIdentification identif in this)
			{
				if(device.Equal(identif))
					return true;
			}
			return false;
		}
	}
}
