/*
 * Property-only attribute storing an integer rank supplied at construction and exposed read-only
 * through Rank.
 */
using System;


namespace DalsaVio._Utils
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RankAttribute : Attribute
    {
        private int _Rank;

        public RankAttribute(int rank)
        {
            _Rank = rank;
        }

        public int Rank
        {
            get
            {
                return _Rank;
            }
        }

    }

}
