using System.Data.OleDb;

namespace DalsaVio.VelraBex
{
}
