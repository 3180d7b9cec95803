/*
 * Runs a report definition's SQL and wraps the resulting DataSet in ReportData. UseSR2Database
 * selects Accessor2 and otherwise Accessor is used. The Need* flags decide which ReportParameters
 * values are bound as named parameters before execution. Both accessors are set through write-only
 * properties and must be assigned before SelectData runs a definition that uses them.
 */
using System.Linq;

using System.Data;
using System.Data.Common;

using DalsaVio.VelraBex.Excel.Entities;

namespace DalsaVio.VelraBex.Excel.Data.Impl
{
    public sealed class ReportDataDao : IReportDataDao
    {
        private DbAccessor _accessor;
        private DbAccessor _accessor2;

        public DbAccessor Accessor
        {
            set { _accessor = value; }
        }

        public DbAccessor Accessor2
        {
            set { _accessor2 = value; }
        }

        public ReportData SelectData(ReportDefinition definition, ReportParameters parameters)
        {
            string sql = definition.Sql;

            // The configure lambda runs inside DbAccessor.Select before the connection opens, so
            // the parameters are attached to the same command that executes.
            DataSet ds = (definition.UseSR2Database ? _accessor2 : _accessor).Select(
                sql,
                command =>
                {
                    // A parameter is added only when its flag is set, so SQL that names @StartDate
                    // or @EndDate without NeedDate fails at execution. Dates are bound as DateTime
                    // values, which the defined queries pass through CONVERT with style 20.
                    if (definition.NeedDate)
                    {
                        DbParameter p = command.CreateParameter();
                        p.ParameterName = "@StartDate";
                        p.Value = parameters.StartDate;
                        command.Parameters.Add(p);

                        p = command.CreateParameter();
                        p.ParameterName = "@EndDate";
                        p.Value = parameters.EndDate;
                        command.Parameters.Add(p);
                    }

                    if (definition.NeedDevice)
                    {
                        DbParameter p = command.CreateParameter();
                        p.ParameterName = "@Device";
                        p.Value = parameters.Device;
                        command.Parameters.Add(p);
                    }

                    if (definition.NeedHost)
                    {
                        DbParameter p = command.CreateParameter();
                        p.ParameterName = "@Host";
                        p.Value = parameters.Host;
                        command.Parameters.Add(p);
                    }

                    if (definition.NeedTop)
                    {
                        DbParameter p = command.CreateParameter();
                        p.ParameterName = "@Top";
                        p.Value = parameters.Top;
                        command.Parameters.Add(p);
                    }

                    if (definition.NeedUser)
                    {
                        DbParameter p = command.CreateParameter();
                        p.ParameterName = "@User";
                        p.Value = parameters.User;
                        command.Parameters.Add(p);
                    }
                }
            );

            return new ReportData()
            {
                Data = ds,
            };
        }
    }
}
