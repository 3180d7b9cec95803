/*
 * Typed collection of skPool items with an indexer.
 */
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Runtime.CompilerServices;

using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;

namespace DalsaVio.VelraBex._Types
{
	/// <summary>
	/// This class store a skPool Collection
	/// </summary>
	public sealed class PoolCollection : DalsaVioCollectionBase
	{
		public skPool this[int index]
		{
			get
			{
				// Items that aren't skPool come back as null because of the as cast.
				return List[index] as skPool;
			}

			set
			{
				List[index] = value;
			}
		}
	}
}
