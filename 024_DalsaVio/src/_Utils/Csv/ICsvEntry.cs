/*
 * Contract for one CSV record that can be checked for validity, cleared, and locked against
 * editing.
 */
using System.Linq.Expressions;

namespace DalsaVio._Utils.Csv
{
    public interface ICsvEntry
    {
        bool Editable { get; set; }

        void Clear();

        int GetInvalidColumnIndex();

        bool IsValid();
    }
}
