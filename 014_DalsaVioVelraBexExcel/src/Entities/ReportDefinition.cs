/*
 * Describes one report: its id and display text, the SQL to run, which parameters that SQL needs,
 * DefaultPeriodDays, which database connection to use, and the .NET type expected for named result
 * columns. ReportDataDao reads Sql, UseSR2Database and the Need* flags to build and run the
 * command.
 */
using System;
using System.Collections.Generic;

namespace DalsaVio.VelraBex.Excel.Entities
{
    public sealed class ReportDefinition
    {
        /// <summary>
        /// Returned by GetColumnType for any column not registered through SetColumnType.
        /// </summary>
        private readonly Type DEFAULT_COLUMN_TYPE = typeof(String);

        private string _id;
        private string _title;
        private string _description;
        private string _info;
        private string _sql;
        private bool _needTop;
        private bool _needDate;
        private bool _needHost;
        private bool _needUser;
        private bool _needDevice;
        private int _defaultPeriodDays;
        private bool _useSR2Database;

        /// <summary>
        /// Keys use the default string comparer, so lookups are ordinal and case-sensitive, and
        /// column names must match the SQL aliases exactly.
        /// </summary>
        private IDictionary<string, Type> _ColumnsType = new Dictionary<string, Type>();

        public String Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public String Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public String Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public String Info
        {
            get { return _info; }
            set { _info = value; }
        }

        public String Sql
        {
            get { return _sql; }
            set { _sql = value; }
        }

        public Boolean NeedTop
        {
            get { return _needTop; }
            set { _needTop = value; }
        }

        public Boolean NeedDate
        {
            get { return _needDate; }
            set { _needDate = value; }
        }

        public Boolean NeedHost
        {
            get { return _needHost; }
            set { _needHost = value; }
        }

        public Boolean NeedUser
        {
            get { return _needUser; }
            set { _needUser = value; }
        }

        public Boolean NeedDevice
        {
            get { return _needDevice; }
            set { _needDevice = value; }
        }

        public int DefaultPeriodDays
        {
            get { return _defaultPeriodDays; }
            set { _defaultPeriodDays = value; }
        }

        /// <summary>
        /// When true, the query goes to ReportDataDao's Accessor2 instead of Accessor.
        /// </summary>
        public bool UseSR2Database
        {
            get { return _useSR2Database; }
            set { _useSR2Database = value; }
        }

        public Type GetColumnType(String columnName)
        {
            if (_ColumnsType.ContainsKey(columnName))
                return _ColumnsType[columnName];

            return DEFAULT_COLUMN_TYPE;
        }

        /// <summary>
        /// Setting the same name twice keeps the last type, and nothing checks that the name
        /// belongs to an actual result column.
        /// </summary>
        public void SetColumnType(String columnName, Type type)
        {
            _ColumnsType[columnName] = type;
        }

    }
}
