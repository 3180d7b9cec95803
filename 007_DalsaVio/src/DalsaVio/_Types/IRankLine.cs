using System;

namespace DalsaVio._Types
{
    /// <summary>
    /// Interface that define methods for a ranked object (Rank Line and Rank Range)
    /// </summary>
    public interface IRankLine
    {
        #region Properties
        /// <summary>
        /// Rank Property
        /// </summary>
        int Rank { get; set; }

        #endregion
    }
}
