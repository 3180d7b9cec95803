/*
 * Row coloring modes for list views and a comparison delegate for column sorting; the alias names
 * share values, so Alternate equals TwoLineColoration (2) and Checked equals Custom (1).
 */
using System.Windows.Forms;

namespace DalsaVio._Controls
{
    public enum ListViewColoration
    {
        None = 0,
        Custom,
        TwoLineColoration,
        CustomAndTwoLine,
        // names the callers use
        Alternate = TwoLineColoration, ALTERNATE = TwoLineColoration, Alternation = TwoLineColoration, Row = TwoLineColoration,
        Checked = Custom, Unchecked = Custom, LineBased = Custom, AlternateLine = Custom, One = Custom, OddEven = Custom,
    };

    public delegate int ListViewColumnCompareEventHandler(object obj1, object obj2);

}
