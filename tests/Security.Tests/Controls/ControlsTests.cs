using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Utils;
using Xunit;

namespace Security.Tests.Controls
{
	public class ControlsTests
	{
		public class Host
		{
			public string Name { get; set; }
			public int Rank { get; set; }
		}

		public class Options
		{
			[LocalizableName("__g_server__"), Rank(1)] public string Server { get; set; } = "srv01";
			[LocalizableName("__g_port__"), Rank(0)] public int Port { get; set; } = 1433;
			public string NotShown { get; set; }
		}

		/// <summary>
		/// Builds a two-column list whose lines carry a Host as Tag, with ranks descending: for
		/// three names the ranks are 3, 2, 1. The list is left inside BeginRefresh, so each test
		/// ends the refresh itself.
		/// </summary>
		private static ListViewEx FilledList(params string[] names)
		{
			var list = new ListViewEx();
			list.Columns.AddRange(new[] { new ListViewColumnEx { Text = "Name" }, new ListViewColumnEx { Text = "Rank" } });
			list.BeginRefresh();
			int rank = names.Length;
			foreach (string name in names)
			{
				// The line is not added here by hand; passing list.Lines to the constructor puts
				// it in the list.
				var line = new ListViewLineEx(2, list.Lines, new Host { Name = name, Rank = rank-- });
				line.Items.Add(new ListViewItemEx("Name", eItemInfo.Text));
				line.Items.Add(new ListViewItemEx("Rank", eItemInfo.Text));
			}
			return list;
		}

		[Fact]
		public void ListViewEx_FilledAndSortedByColumnText()
		{
			using (var list = FilledList("charlie", "alpha", "bravo"))
			{
				// The sort column is set before EndRefresh, so the sort is applied when the
				// refresh ends.
				list.SetSortColumn(0, ListSortDirection.Ascending);
				list.EndRefresh();
				Assert.Equal(new[] { "alpha", "bravo", "charlie" }, list.Lines.Select(l => ((Host)l.Tag).Name));
				Assert.Equal("bravo", list.Lines[1].Items[0].ToString());

				list.SetSortColumn(0, ListSortDirection.Descending);
				// Once the refresh has ended, the changed direction is applied by RefreshList.
				list.RefreshList();
				Assert.Equal(new[] { "charlie", "bravo", "alpha" }, list.Lines.Select(l => ((Host)l.Tag).Name));
			}
		}

		[Fact]
		public void ListViewEx_DrawsTheBitmapACellIsGiven()
		{
			using (var red = new System.Drawing.Bitmap(12, 12))
			using (var list = new ListViewEx { Size = new System.Drawing.Size(200, 80) })
			{
				using (var g = System.Drawing.Graphics.FromImage(red))
					g.Clear(System.Drawing.Color.Red);
				list.Columns.Add(new ListViewColumnEx { Text = "Name", Width = 150 });
				list.BeginRefresh();
				var line = new ListViewLineEx(1, list.Lines, new Host { Name = "alpha" });
				line.Items.Add(new ListViewItemEx("Name", eItemInfo.Text) { Image = red });	// as a cell given an image by name holds it
				list.EndRefresh();
				using (var shot = new System.Drawing.Bitmap(200, 80))
				{
					list.DrawToBitmap(shot, new System.Drawing.Rectangle(0, 0, 200, 80));
					int reds = 0;
					for (int x = 0; x < 200; x++)
						for (int y = 0; y < 80; y++)
							reds += shot.GetPixel(x, y).ToArgb() == System.Drawing.Color.Red.ToArgb() ? 1 : 0;
					// A 12x12 image has 144 pixels. Requiring more than 50 red allows for clipping
					// or scaling and still rules out an empty cell.
					Assert.True(reds > 50, "red pixels: " + reds);
				}
			}
		}

		[Fact]
		public void ListViewEx_SortsWithTheColumnComparer()
		{
			using (var list = FilledList("x", "y", "z"))
			{
				// This comparer compares the Tags, not the cell text. The ranks are x=3, y=2, z=1,
				// so ascending gives z, y, x.
				list.Columns[1].compareColumns += (a, b) => ((Host)a).Rank.CompareTo(((Host)b).Rank);
				list.SetSortColumn(1, ListSortDirection.Ascending);
				list.EndRefresh();
				Assert.Equal(new[] { "z", "y", "x" }, list.Lines.Select(l => ((Host)l.Tag).Name));
			}
		}

		[Fact]
		public void ListViewEx_RemovingTheSelectionRenumbersTheLines()
		{
			using (var list = FilledList("a", "b", "c", "d"))
			{
				list.EndRefresh();
				list.SetSelection(1);
				// Returns the number of lines removed. The remaining lines must be renumbered 0 to
				// 2, and nothing may stay selected.
				Assert.Equal(1, list.RemoveAllSelectedLines(true));
				Assert.Equal(new[] { "a", "c", "d" }, list.Lines.Select(l => ((Host)l.Tag).Name));
				Assert.Equal(new[] { 0, 1, 2 }, list.Lines.Select(l => l.Index));
				Assert.Empty(list.SelectedLines);
			}
		}

		[Fact]
		public void ListViewEx_ColumnLayoutRoundTripsThroughXml()
		{
			var text = new StringWriter();
			using (var list = FilledList("a"))
			{
				list.Columns[0].Width = 140;
				list.Columns[1].Visible = false;
				// Swapping the visible order and hiding column 1 keeps the read-back from matching
				// the defaults by chance.
				list.Columns[1].VisibleIndex = 0;
				list.Columns[0].VisibleIndex = 1;
				using (var w = new XmlTextWriter(text))
					list.Columns.ToXml(w);
			}
			var doc = new XmlDocument();
			// The columns are written as a fragment. Wrapping it in one root lets XmlDocument load
			// it, and the columns are then read under that root.
			doc.LoadXml("<Panel>" + text + "</Panel>");
			using (var list = FilledList("a"))
			{
				Assert.True(DalsaVio._Utils.XmlUtils.CallFromXmlFor(list.Columns, doc.DocumentElement));
				Assert.Equal(140, list.Columns[0].Width);
				Assert.False(list.Columns[1].Visible);
				Assert.Equal(new[] { 1, 0 }, list.Columns.Select(c => c.VisibleIndex));
			}
		}

		[Fact]
		public void ButtonEx_TakesAZeroSizeInACollapsedPanel()
		{
			using (var button = new ButtonEx())
			{
				// A zero width, then a zero height, must not throw; the test passes by completing.
				button.Width = 0;
				button.Size = new System.Drawing.Size(75, 0);
				button.Size = new System.Drawing.Size(75, 23);
			}
		}

		[Fact]
		public void TimeSpanControl_HoldsTheCustomRangeAndHidesAbsolutesOnRequest()
		{
			using (var span = new DalsaVio.VelraBex._Controls.TimeSpanControl())
			{
				span.DalsaVioTimeSpan = DalsaVio.VelraBex.Types.CommonConfiguration.Enums.ETimeSpan.Custom;
				// In custom mode the end picker must lie fully inside the control's height.
				Assert.True(span.Controls["_EndDateTimePicker"].Bottom <= span.Height, "height: " + span.Height);

				span.HideAbsolutes = true;	// as the log monitor's automatic refresh sets it
				Assert.False(span.Controls["Today_radioButton"].Enabled);
				Assert.False(span.Controls["Specify_radioButton"].Enabled);
			}
		}

		[Fact]
		public void PropertyGridView_ShowsTheNamedPropertiesInRankOrder()
		{
			using (var grid = new PropertyGridView { ShowClassHeader = false })
			{
				grid.Object = new Options();
				// NotShown has no LocalizableName and is left out. Port (rank 0) comes before
				// Server (rank 1), against declaration order.
				Assert.Equal(2, grid.Lines.Count);
				Assert.Equal("1433", grid.Lines[0].Items[1].ToString());
				Assert.Equal("srv01", grid.Lines[1].Items[1].ToString());
			}
		}

		[Fact]
		public void TextBoxSearch_RaisesItsSearchOnRequestOutOfAutomaticMode()
		{
			using (var box = new TextBoxSearch { AutomaticMode = false, DefaultMessage = "search" })
			{
				int searches = 0;
				string searched = null;
				box.TextChanged += (s, e) => { searches++; searched = box.Text; };

				box.Text = "host1";
				// Outside automatic mode, typing raises nothing; only Search does.
				Assert.Equal(0, searches);

				box.Search();
				Assert.Equal(1, searches);
				Assert.Equal("host1", searched);
			}
		}

		[Fact]
		public void TextBoxSearch_RaisesItsSearchAsTheTextChangesInAutomaticMode()
		{
			using (var box = new TextBoxSearch())
			{
				string searched = null;
				box.TextChanged += (s, e) => searched = box.Text;
				box.Text = "abc";
				Assert.Equal("abc", searched);
			}
		}

		[Fact]
		public void TextBoxSearchArgs_MatchesTextOrRegularExpression()
		{
			// Plain text matches as a case-insensitive substring, and an empty pattern matches
			// even null.
			Assert.True(new TextBoxSearchArgs("HOST").Matching("my-host-1"));
			Assert.False(new TextBoxSearchArgs("srv").Matching("my-host-1"));
			Assert.True(new TextBoxSearchArgs(string.Empty).Matching(null));
			var regexp = new TextBoxSearchArgs("^host-[0-9]+$", TextBoxSearchArgs.eSearchOptions.Regexp, null);
			Assert.True(regexp.Matching("host-12"));
			Assert.False(regexp.Matching("my-host-12"));
			// An invalid regular expression matches nothing instead of throwing.
			Assert.False(new TextBoxSearchArgs("(", TextBoxSearchArgs.eSearchOptions.Regexp, null).Matching("("));
		}
	}
}
