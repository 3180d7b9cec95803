/*
 * Describes one agent group by guid, name and rank, orders by rank, and prints as "[rank][name]",
 * so rank 2 named Main gives "[2][Main]".
 */
using System;
using System.Globalization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.InternalDirectory
{
    public class SkyDiffAgentGroupInfo : IGuidIdentifiable, IComparable
    {
        public Guid Guid { get; set; }

        [LocalizableName("__g_order_")]
        public int Rank { get; set; }

        [LocalizableName("name")]
        public string Name { get; set; }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "[{0}][{1}]", Rank.ToString(CultureInfo.InvariantCulture), Name);
        }

        #region IComparable

        /// <summary>
        /// Ascending by Rank. A null or other-typed argument gives 1, so that argument sorts before
        /// this instance.
        /// </summary>
        public int CompareTo(object obj)
        {
            var that = obj as SkyDiffAgentGroupInfo;
            if (that == null)
                return 1;

            if (Rank < that.Rank)
                return -1;
            else if (Rank == that.Rank)
                return 0;
            else 
                return 1;
        }

        #endregion
    }
}
