/*
 * Collection of temporary path entries that reports its item type and builds each entry from an
 * operating system and a path.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl
{
	[SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
	public class WhiteListingTemporaryPathInformationCollection : DalsaVio._Utils.XmlGenerableCollection
	{
		[Browsable(false)]
		public override System.Type Type
		{
			get
			{
				return typeof(WhiteListingTemporaryPathInformation);
			}
		}

		public void Add(string operatingSystem, string path)
		{
			// Appends the new entry without any check for duplicates or null values.
			List.Add(new WhiteListingTemporaryPathInformation { OperatingSystem = operatingSystem, Path = path });
		}
	}
}
