/*
 * Reads cells from the first table of a DataSet and returns a sentinel instead of throwing when
 * the table or cell is missing. IsSafe guards RowCount, which in turn bounds GetItemInRow. A set
 * with no tables therefore has a row count of -1, and every item read from it returns null.
 */
using System;
using System.Data;

namespace DalsaVio.Extensions
{
    /// <summary>
    /// Extensions methods set for System.Data classes.
    /// </summary>
    public static class DataSetExtensions
    {
        public static bool IsSafe(this DataSet set)
        {
            if (set == null)
            {
                throw new ArgumentNullException("set");
            }

            // Only Tables[0] is ever inspected, and all three methods ignore any later tables.
            if ((set.Tables == null) || (set.Tables.Count <= 0))
            {
                return false;
            }

            if ((set.Tables[0] == null) || (set.Tables[0].Rows == null))
            {
                return false;
            }

            return true;
        }

        public static int RowCount(this DataSet set)
        {
            if (set == null)
            {
                throw new ArgumentNullException("set");
            }

            if (set.IsSafe())
            {
                return set.Tables[0].Rows.Count;
            }

            // -1 separates an unusable set from an empty table, which returns 0.
            return -1;
        }

        /// <summary>
        /// Read an item in a dataset row, return null if index out of bound
        /// or if the item is DBNull
        /// </summary>
        /// <param name="set"></param>
        /// <param name="rowIndex"></param>
        /// <param name="itemIndex"></param>
        /// <returns></returns>
        public static object GetItemInRow(this DataSet set, int rowIndex, int itemIndex)
        {
            if (set == null)
            {
                throw new ArgumentNullException("set");
            }

            // A count of -1 or 0 fails the rowCount > 0 test below, so both end in a null result.
            int rowCount = set.RowCount();
            object result = null;

            // read value
            if ((rowCount > 0) && (rowIndex < rowCount))
            {
                DataRow row = set.Tables[0].Rows[rowIndex];
                int itemCount = row.ItemArray.Length;
                if ((itemCount > 0) && (itemIndex < itemCount))
                {
                    result = row.ItemArray[itemIndex];
                    // DBNull cells map to null, so callers cannot tell a DBNull cell from an
                    // out-of-range index.
                    if (result.GetType() == typeof(DBNull))
                    {
                        return null;
                    }
                    return result;
                }
            }

            return result;
        }
    }
}
