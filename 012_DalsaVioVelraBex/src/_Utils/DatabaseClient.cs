/*
 * Declares a callback delegate that receives a DataSet and returns nothing.
 */
using System.Data;


namespace DalsaVio.VelraBex._Utils
{
    public delegate void ThreadCallBackDataSet( DataSet set );
}
