/*
 * Builds the SQL text for a paged monitoring-alert listing, a row count and a full export, from
 * the sort column, time range, filter and page settings of ThreadedRequest. The three sort clauses
 * are appended in a fixed order. The first orders by the column in the begin direction, the second
 * orders the wrapped result "c" in the end direction, and the third restores the begin direction.
 * Each clause adds ltimestamp as a tiebreaker unless ltimestamp is itself the sort column. An
 * empty string is returned whenever the required inputs are missing or out of range.
 */
using System.Text;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels.Monitoring
{
	using DalsaVio.VelraBex.Services.Database;
	public class ExtXPThreadedRequest : ThreadedRequest
	{
		public override string _Begin_SortID
		{
			get
			{
				// Leaves out the tiebreaker when the sort column is ltimestamp, so the column is
				// not listed twice in ORDER BY.
				if (_sort_column_name == "[ltimestamp]")
					return string.Empty;
				return ", [ltimestamp] DESC";
			}
		}

		public override string _End_SortID
		{
			get
			{
				if (_sort_column_name == "[ltimestamp]")
					return string.Empty;
				return ", c.[ltimestamp] ASC";
			}
		}

		public override string _End_End_SortID
		{
			get
			{
				if (_sort_column_name == "[ltimestamp]")
					return string.Empty;
				return ", c.[ltimestamp] DESC";
			}
		}

		public override string _Begin_SortColumnFilter
		{
			get
			{
				return " ORDER BY " + _sort_column_name + " " + _BeginSortOrder + _Begin_SortID;
			}
		}

		public override string _End_SortColumnFilter
		{
			get
			{
				return ") c ORDER BY c." + _sort_column_name + " " + _EndSortOrder + _End_SortID;
            }
		}

		public override string _End_End_SortColumnFilter
		{
			get
			{
				return ") c ORDER BY c." + _sort_column_name + " " + _BeginSortOrder + _End_End_SortID;
			}
		}


		protected override string BuildQueryCount()
		{
			// A null or empty table name yields an empty query.
			if (_table_name == null || _table_name.Length <= 0)
				return string.Empty;

			return Services.Monitoring.BuildQueryCount(_table_name,
								 _time_0,
								 _time_1,
								 Filter);
		}

		protected override string BuildQueryAlerts()
		{
			// Yields an empty query for a missing table or sort column, a negative page, a page
			// size outside the min..max range, or a row count of zero or less.
			if (string.IsNullOrEmpty(_table_name) ||
				_no_page < 0 ||
				_nb_per_page < _min_per_page || _nb_per_page > _max_per_page ||
				_real_count <= 0 ||
				string.IsNullOrEmpty(_sort_column_name))
			{
				return string.Empty;
			}

			// The rows up to and including this page: page 1 with 10 per page gives 20.
			_virtual_count = (_no_page + 1) * _nb_per_page;
			// Takes a full page while real rows cover the virtual count, otherwise the remainder.
			// With 25 rows and 10 per page, page 1 gives "10" and page 2 (virtual 30) gives 25 %
			// 10 = "5".
			string nb_per_page = _real_count >= _virtual_count ? _nb_per_page.ToString() : (_real_count % _nb_per_page).ToString();

			StringBuilder s = new StringBuilder();
			s.Append(_Begin_SortColumnFilter);
			s.Append(_End_SortColumnFilter);
			s.Append(_End_End_SortColumnFilter);

			return Services.Monitoring.BuildQueryAlertsPerPage(Type,
											 _table_name,
											 nb_per_page,
											 _virtual_count,
											 _time_0,
											 _time_1,
											 Filter,
											 s.ToString());
		}

		protected override string BuildExportAlerts()
		{
			if (string.IsNullOrEmpty(_table_name) ||
				_real_count <= 0 ||
				string.IsNullOrEmpty(_sort_column_name))
				return string.Empty;

			// An export has no paging; it uses only the begin ORDER BY clause.
			return Services.Monitoring.BuildQueryAlerts(_table_name,
										_time_0,
										_time_1,
										Filter,
										_Begin_SortColumnFilter);
		}
	}
}
