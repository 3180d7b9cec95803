/*
 * Shows a report definition's query results in a sortable details list view and saves the
 * formatted report to a file. SelectData copies the dashboard's start and end dates, device, host,
 * top value and user into ReportParameters and asks the report generator service for data.
 * BeforeExecuteQueries passes that data to ApplyDataToListView and then notifies the parent
 * dashboard. Both ReportGeneratorSrv and Definition must be set before either the display path or
 * the save path runs. Each column header keeps its column type in Tag, which drives both date
 * formatting and the typed comparer that header clicks install or reverse.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DalsaVio.VelraBex.Excel.Entities;
using DalsaVio.VelraBex.Excel.Services;
using Types = DalsaVio.VelraBex.Types;

namespace DalsaVio.VelraBex.Reporting
{
    public class Report_Excel : DashBoardBody, IChartManager
    {
        private IReportGeneratorSrv _ReportGeneratorSrv = null;
        public IReportGeneratorSrv ReportGeneratorSrv
        {
            private get { return this._ReportGeneratorSrv; }
            set { this._ReportGeneratorSrv = value; }
        }
		private ReportDefinition _Definition;
		public ReportDefinition Definition
		{
			private get { return this._Definition; }
			set { this._Definition = value; }
		}

        private IContainer components = null;
        private ListView listResults;

        public Report_Excel()
        {
            this.InitializeComponent();
            // Sorting is driven only by header clicks, and no comparer exists until the first
            // click.
            this.listResults.ColumnClick += new ColumnClickEventHandler(ListResultColumnClick);
        }

        private void ApplyDataToListView(ReportData data)
        {
            // BeginUpdate and EndUpdate bracket the rebuild so the control repaints once. Columns
            // and items are cleared even when data is null or has no tables, which leaves an empty
            // list.
            this.listResults.BeginUpdate();
            this.listResults.View = View.Details;
            this.listResults.Items.Clear();
            this.listResults.Columns.Clear();

            if(data != null && data.Data != null && data.Data.Tables.Count > 0)
            {
                DataTable table = data.Data.Tables[0];
                foreach(DataColumn column in table.Columns)
                {
                    ColumnHeader header = this.listResults.Columns.Add(column.ColumnName);
                    // The type stored in Tag is read back as a Type, both for date display below
                    // and for choosing the comparison when this column is sorted. A Tag that is
                    // not a Type reads as null and gets plain string handling.
                    header.Tag = this.Definition.GetColumnType(column.ColumnName);
                }

                // Holds one flag per column, all false at first. A flag is set once any row has a
                // non-null value in that column.
                BitArray columnHasData = new BitArray(table.Columns.Count);
                foreach(DataRow row in table.Rows)
                {
                    object[] items = row.ItemArray;
                    string[] texts = new string[items.Length];
                    for(int index = 0 ; index < items.Length ; index++)
                    {
                        // Null and DBNull cells become null text, so they are neither formatted
                        // nor counted as data for column sizing.
                        if(items[index] == null || items[index] == DBNull.Value)
                        {
                            texts[index] = null;
                        }
                        else if(this.listResults.Columns[index].Tag as Type == typeof(System.DateTime))
                        {
                            texts[index] = this.ConvertDateToString(items[index].ToString());
                        }
                        else
                        {
                            texts[index] = items[index].ToString();
                        }
                        columnHasData[index] |= (texts[index] != null);
                    }
                    ListViewItem rowData = new ListViewItem(texts);
                    this.listResults.Items.Add(rowData);
                }

                for(int index = 0 ; index < this.listResults.Columns.Count ; index++)
                {
                    // Columns with at least one value are sized to their content. A column that is
                    // empty in every row is sized to its header, so an all-null column stays as
                    // wide as its name.
                    this.listResults.Columns[index].AutoResize((columnHasData[index])?ColumnHeaderAutoResizeStyle.ColumnContent:ColumnHeaderAutoResizeStyle.HeaderSize);
                }
            }

            this.listResults.EndUpdate();
        }

        private string ConvertDateToString(string input)
        {
            if(input == null)
            {
                return null;
            }
            DateTime data = DateTime.Now;
            // Text that does not parse is returned unchanged. A parsed value with no offset has
            // Unspecified kind, which ToLocalTime treats as UTC, so 10:00 is shown as 12:00 on a
            // UTC+2 machine.
            if(DateTime.TryParse(input, out data))
            {
                return data.ToLocalTime().ToString(_Types.ConsoleConfiguration.sTimeFormat);
            }
            return input;
        }

        private ReportData SelectData()
        {
            ReportParameters parameters = new ReportParameters();
            parameters.StartDate = this.StartDate;
            parameters.EndDate = this.EndDate;
            parameters.Device = this.DeviceName;
            parameters.Host = this.HostName;
            parameters.Top = this.TopValue;
            parameters.User = this.UserName;

            // The query runs on every call, and this class caches no result.
            return this.ReportGeneratorSrv.SelectData(this.Definition, parameters);
        }

        public void SaveDashboardAsCSV(string path)
        {
            // The data is queried again rather than read from the list view, so the file follows
            // the current filters even if the view was not refreshed. File.WriteAllBytes replaces
            // any existing file at path.
            ReportData data = this.SelectData();

            byte[] bytes = this.ReportGeneratorSrv.FormatReport(this.Definition, data);

            System.IO.File.WriteAllBytes(path, bytes);
        }

        private void ListResultColumnClick(object o, ColumnClickEventArgs e)
        {
            ListViewItemComparer comparer = this.listResults.ListViewItemSorter as ListViewItemComparer;
            // A click on a different column installs a fresh ascending comparer, and assigning
            // ListViewItemSorter makes the list sort itself, so no Sort call is needed in that
            // branch. A repeat click on the same column flips the direction and re-sorts
            // explicitly.
            if(comparer == null || comparer.Column != e.Column)
            {
                comparer = new ListViewItemComparer();
                comparer.Column = e.Column;
                comparer.Order = true;
                comparer.ColumnType = this.listResults.Columns[e.Column].Tag as Type;
                this.listResults.ListViewItemSorter = comparer;
            }
            else
            {
                comparer.SwitchOrder();
                this.listResults.Sort();
            }
        }

        public void BeforeExecuteQueries()
        {
            ReportData data = this.SelectData();

            this.ApplyDataToListView(data);

            // The parent is notified only after the list has been filled. The notification is
            // skipped when the control has no parent dashboard.
            if(this.ParentDashBoard != null)
            {
                this.ParentDashBoard.FireDashboardUpdated();
            }
        }

        public void SetChartsParams()
        {
        }

        public void UpdateToRealTimeReport()
        {
        }

        public void UpdateToHisto24H()
        {
        }

        public void UpdateToHisto1W()
        {
        }

        public void UpdateToHisto2W()
        {
        }

        public void UpdateToHisto1M()
        {
        }

        public void AfterAllQueriesExecuted()
        {
        }

        public void SetTitles()
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Designer-created components are disposed only on explicit disposal, not during
            // finalization.
            if(disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.listResults = new ListView();
            this.SuspendLayout();
            this.listResults.AllowColumnReorder = true;
            this.listResults.Dock = DockStyle.Fill;
            this.listResults.FullRowSelect = true;
            this.listResults.GridLines = true;
            this.listResults.Location = new Point(0, 0);
            this.listResults.Name = "listResults";
            this.listResults.ShowGroups = false;
            this.listResults.Size = new Size(822, 839);
            this.listResults.TabIndex = 0;
            this.listResults.UseCompatibleStateImageBehavior = false;
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.Controls.Add(this.listResults);
            this.Name = "Report_Excel";
            this.ResumeLayout(false);
        }

        #region Private classes

        /// <summary>
        /// This class is a ListViewItemComparer with switchable column types
        /// </summary>
        private sealed class ListViewItemComparer : IComparer
        {
            /// <summary>
            /// Every comparison works on the displayed cell text, so the typed comparisons must
            /// parse the strings back before comparing them.
            /// </summary>
            private delegate int ComparerDelegate(string left, string right);

            private int _column;
            private bool _order;
            private ComparerDelegate MakeComparison;

            public int Column
            {
                get { return this._column; }
                set { this._column = value; }
            }

            public bool Order
            {
                // True means ascending, and Compare returns the raw comparison. False makes
                // Compare negate it.
                set { this._order = value; }
            }

            public Type ColumnType
            {
                set
                {
                    // Any type other than DateTime, Int64 or Int32, including null, falls back to
                    // string comparison. This setter must run before Compare, because
                    // MakeComparison is unset until it does.
                    if(value == typeof(System.DateTime))
                    {
                        this.MakeComparison = new ComparerDelegate(DateCompare);
                    }
                    else if(value == typeof(Int64))
                    {
                        this.MakeComparison = new ComparerDelegate(Int64Compare);
                    }
                    else if(value == typeof(Int32))
                    {
                        this.MakeComparison = new ComparerDelegate(Int32Compare);
                    }
                    else
                    {
                        this.MakeComparison = new ComparerDelegate(StringCompare);
                    }
                }
            }

            private int DateCompare(string left, string right)
            {
                DateTime dateLeft;
                DateTime dateRight;
                // If either cell fails to parse, such as an empty cell, string order is used
                // instead. The cell holds the text written by ConvertDateToString, so
                // chronological order depends on that format parsing back.
                if(DateTime.TryParse(left, out dateLeft) && DateTime.TryParse(right, out dateRight))
                {
                    return DateTime.Compare(dateLeft, dateRight);
                }
                return this.StringCompare(left, right);
            }

            private int Int64Compare(string left, string right)
            {
                long longLeft = 0;
                long longRight = 0;

                // Numeric order differs from text order: here "9" sorts before "10", whereas
                // String.Compare puts "10" first.
                if(Int64.TryParse(left, out longLeft) && Int64.TryParse(right, out longRight))
                {
                    return longLeft.CompareTo(longRight);
                }
                return this.StringCompare(left, right);
            }

            private int Int32Compare(string left, string right)
            {
                int intLeft = 0;
                int intRight = 0;

                if(Int32.TryParse(left, out intLeft) && Int32.TryParse(right, out intRight))
                {
                    return intLeft - intRight;
                }
                return this.StringCompare(left, right);
            }

            private int StringCompare(string left, string right)
            {
                // Performs a culture-sensitive comparison of the two texts.
                return String.Compare(left, right);
            }

            #region IComparer Members

            public int Compare(Object x, Object y)
            {
                ListViewItem itemx = x as ListViewItem;
                if(itemx == null)
                {
                    throw (new InvalidCastException("x is not a ListViewItem"));
                }
                ListViewItem itemy = y as ListViewItem;
                if(!(y is ListViewItem))
                {
                    throw (new InvalidCastException("y is not a ListViewItem"));
                }
                // Both items are compared on the same sub-item index, which is the clicked column.
                string textx = itemx.SubItems[this._column].Text;
                string texty = itemy.SubItems[this._column].Text;
                int comparison = 0;
                comparison = MakeComparison(textx, texty);
                if(!this._order) return -comparison; 
                else return comparison;
            }

            public void SwitchOrder()
            {
                this._order = !this._order;
            }

            #endregion
        }

        #endregion
    }
}
