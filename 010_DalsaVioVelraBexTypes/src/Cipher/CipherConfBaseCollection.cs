/*
 * Base collection for cipher rule entries that adds an in-place Reverse of the underlying list;
 * Reverse leaves each entry's Rank unchanged, so SortRank is needed to renumber.
 */
using System;

using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio._Localization;



namespace DalsaVio.VelraBex._Types.Cipher
{
	public class CipherConfBaseCollection : ApplicationConfBaseCollection
	{
		public void Reverse()
		{
			this.List.Reverse();
		}

        public CipherConfBaseCollection()
        {
        }
		public CipherConfBaseCollection(ApplicationRule parent)
			: base(parent)
		{
		}
        public CipherConfBaseCollection(ApplicationConfBaseCollection from)
            : base(from)
        {
        }
	}
}
