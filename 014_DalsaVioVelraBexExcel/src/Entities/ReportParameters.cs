/*
 * Holds the values a report run can bind into its SQL. ReportDataDao copies each one into a named
 * parameter only when the definition's matching Need* flag is set, so the other fields are
 * ignored.
 */
using System;

namespace DalsaVio.VelraBex.Excel.Entities
{
    public sealed class ReportParameters
    {
        private int _top;
        /// <summary>
        /// An unset date stays DateTime.MinValue, and that value is bound as is when NeedDate is
        /// set.
        /// </summary>
        private DateTime _startDate;
        private DateTime _endDate;
        private string _host;
        private string _user;
        private string _device;

        public int Top
        {
            get { return _top; }
            set { _top = value; }
        }

        public DateTime StartDate
        {
            get { return _startDate; }
            set { _startDate = value; }
        }

        public DateTime EndDate
        {
            get { return _endDate; }
            set { _endDate = value; }
        }

        public String Host
        {
            get { return _host; }
            set { _host = value; }
        }

        public String User
        {
            get { return _user; }
            set { _user = value; }
        }

        public String Device
        {
            get { return _device; }
            set { _device = value; }
        }
    }
}
