/*
 * Edits one application-identifier hash entry, made of a description and a list of hashes shown in
 * an editable list view. InitPanel copies the given entry into the private _entry, adds one list
 * line per hash, then appends a blank "empty line" at the end; once a hash value is typed into
 * that line it becomes a normal line and a new blank line is appended. Edits, pastes, CSV imports
 * and removals are followed by OnValueChanged, which reruns validation (description length, hash
 * count, per-hash validity), copies the description into _entry only when nothing failed, and
 * raises ValueChanged. _entry is created only in InitPanel, so InitPanel has to run before
 * anything calls OnValueChanged.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio._Utils.Csv;
using DalsaVio.VelraBex.Types;
using ApplicationIdentifierConfiguration = DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;

#endregion

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationIdentifierMembers
{
	public class ApplicationIdentifierEntryHashEditionPanel : SkyUserControl
	{
		/// <summary>
		/// Line number of the last CSV row whose field count matched, set by
		/// csvImporter_CsvLineReadEvent; reset to 0 at each import and reported 1-based in parse
		/// errors.
		/// </summary>
		private int _currentLine = -1;
		/// <summary>
		/// Trailing blank line used to type a new hash; kept last in the list and skipped by
		/// validation and by the hash count.
		/// </summary>
		private ListViewLineEx _emptyLine;
		private System.Drawing.Color _errorColor =
			Drawing.Colors.IdentifierError;
		/// <summary>
		/// Text box limit while editing the hash cell; the typed hash is then cut to
		/// _HashLengthLimit by lvHashs_OnTextChanged.
		/// </summary>
		private const int _DefaultMaxLength = 1024;
		private const int _DescriptionLengthLimit = 100;
		private const int _HashLengthLimit = 40;
		/// <summary>
		/// More hashes than this (blank line excluded) fails validation.
		/// </summary>
		private const int _MaxHashCount = 50000;
		/// <summary>
		/// Working copy owned by the panel, a separate instance from the entry passed to InitPanel.
		/// </summary>
		private ApplicationIdentifierConfiguration.ApplicationIdentifierHashEntry _entry;

		private System.ComponentModel.IContainer components;
		public event System.EventHandler ValueChanged;
		private System.Windows.Forms.Label labelDescription;
		protected DalsaVio._Controls.GroupBoxContainer gbcMain;
		protected DalsaVio._Controls.GroupBox gbParameters;
		protected DalsaVio._Controls.GroupBoxContainer gbcHelp;
		protected DalsaVio._Controls.GroupBox gbHelp2;
		protected System.Windows.Forms.ErrorProvider errorProvider;
		protected System.Windows.Forms.Label lbHelp;
		protected System.Windows.Forms.Panel panelContent;
		private System.Windows.Forms.Panel panDescription;
		protected internal System.Windows.Forms.TextBox tbDescription;
		private DalsaVio._Controls.ListViewColumnEx hashColumn;
		private DalsaVio._Controls.ListViewColumnEx hashTypeColumn;
		private DalsaVio._Controls.ListViewColumnEx hashDescription;
		private System.Windows.Forms.GroupBox gbHashIdentification;
		private DalsaVio._Controls.PropertyListView lvHashs;
		private DalsaVio._Controls.ToolBarEx tbHashs;
		private DalsaVio._Controls.ToolBarExButton tbtImportHashCsv;
		private DalsaVio._Controls.ToolBarExButton tbtRemoveSelected;

		public ApplicationIdentifierEntryHashEditionPanel( )
		{
			InitializeComponent( );

			DalsaVioLoadComponent( );
		}

		/// <summary>
		/// Replaces the designer placeholder texts with localized strings; the help text shows the
		/// configured CSV separator, the same one both importers are built with.
		/// </summary>
		private void DalsaVioLoadComponent( )
		{
			labelDescription.Text = Messages.GetString( "__g_label_description__" );

			gbHelp2.Label = Messages.GetString( "__g_groupbox_hosteditor2__" );
			gbParameters.Label = Messages.GetString( "parameters" );
			tbtImportHashCsv.Text = Messages.GetString( "__g_tbutton_load__" );
			tbtRemoveSelected.Text = Messages.GetString( "__g_tbutton_delete__" );
			lbHelp.Text = Messages.FormatString( "__identify_hash_desc__",
				Core.Instance.Configuration.CsvSeparator );

			hashColumn.Text = Messages.GetString( "__g_column_hash_identifier__" );
			hashTypeColumn.Text = Messages.GetString( "__g_label_type__" );
			hashDescription.Text = Messages.GetString( "__g_label_description__" );

			lvHashs.OddNumberedLineBrush = new SolidBrush( Drawing.Colors.OddLineNumber );
			lvHashs.TextItalicColor = Drawing.Colors.GrayText;
		}

		/// <summary>
		/// Cleared only by SetErrorProvider; each check can only set it to true.
		/// </summary>
		public bool HasErrors { get; protected set; }

		public bool ShowHelp
		{
			get { return gbcHelp.Visible; }
			set
			{
				gbcHelp.Visible = value;
			}
		}

		/// <summary>
		/// Only calls UpdateUserInterface, which does nothing here unless a derived class overrides
		/// it.
		/// </summary>
		public void SetFocus( ) { UpdateUserInterface( ); }

		protected virtual void UpdateUserInterface( ) { }

		/// <summary>
		/// Sets HasErrors but never clears it; passing a null message clears the icon. Example: 101
		/// characters fails, 100 passes.
		/// </summary>
		protected void CheckDescriptionValidity( )
		{
			string description = null;

			if( tbDescription.Text.Length > _DescriptionLengthLimit )
			{
				HasErrors = true;
				description = Messages.FormatString( "__g_description_too_long", _DescriptionLengthLimit );
			}

			errorProvider.SetErrorAndPadding( tbDescription, description );
		}

		public ApplicationIdentifierConfiguration.ApplicationIdentifierHashEntry Entry
		{
			get { return _entry; }
		}

		/// <summary>
		/// Lazily evaluated, so each enumeration reflects the list at that moment; keeps list order
		/// and includes only lines whose tag reports IsValid.
		/// </summary>
		public IEnumerable<ApplicationIdentifierConfiguration.HashEntry> ValidLines
		{
			get
			{
				return ( (IEnumerable<ListViewLineEx>) lvHashs.Lines ).Where( line => ( (ApplicationIdentifierConfiguration.HashEntry) line.Tag ).IsValid( ) )
					.Select( line => line.Tag as ApplicationIdentifierConfiguration.HashEntry );
			}
		}

		/// <summary>
		/// Replaces _entry with a fresh instance before loading, so a panel can be reinitialized
		/// with another entry.
		/// </summary>
		public void InitPanel( ApplicationIdentifierConfiguration.ApplicationIdentifierHashEntry entry )
		{
			_entry = new ApplicationIdentifierConfiguration.ApplicationIdentifierHashEntry( );
			LoadEntry( entry );
		}

		/// <summary>
		/// With a null entry nothing is copied and only the blank line is added to the list.
		/// </summary>
		private void LoadEntry( ApplicationIdentifierConfiguration.ApplicationIdentifierHashEntry entry )
		{
			if( entry != null )
			{
				this.Cursor = Cursors.WaitCursor;
				_entry.Copy( entry );
				tbDescription.Text = _entry.Description;
				foreach( ApplicationIdentifierConfiguration.HashEntry item in _entry.HashList )
				{
					CreateLine( item, false, false );
					// DoEvents after each line keeps the window responsive while long lists load;
					// InvalidOperationException from it is ignored.
					try
					{
						Application.DoEvents( );
					}
					catch( InvalidOperationException )
					{
					}
				}
				UpdateUserInterface( );
				this.Cursor = Cursors.Default;
			}

			// Runs for null input too, so the list always ends with the blank line; OnValueChanged
			// then validates the loaded state and notifies listeners.
			InsertEmptyLine( true, true );
			OnValueChanged( );
		}

		/// <summary>
		/// Validation runs first, so the description reaches _entry only when the whole panel is
		/// error-free; hash lines are not written back to _entry here.
		/// </summary>
		protected void OnValueChanged( )
		{
			SetErrorProvider( );
			if( !HasErrors )
			{
				_entry.Description = tbDescription.Text;
			}

			UpdateUserInterface( );
			ValueChanged?.Invoke( this, EventArgs.Empty );
		}

		/// <summary>
		/// Clears every icon and the flag first; the checks that follow can only add errors, so
		/// their order does not matter.
		/// </summary>
		protected void SetErrorProvider( )
		{
			errorProvider.Clear( );
			HasErrors = false;

			CheckDescriptionValidity( );
			CheckHashValidity();
		}

		private void CheckHashValidity( )
		{
			// A list holding only the blank line counts as an error but shows no icon.
			if( lvHashs.Lines.Count == 1 && lvHashs.Lines[0] == _emptyLine )
			{
				HasErrors = true;
				return;
			}

			// Count - 1 excludes the blank line. Example: 50001 lines means 50000 hashes and
			// passes; 50002 lines fails.
			if( lvHashs.Lines.Count - 1 > _MaxHashCount )
			{
				HasErrors = true;
				errorProvider.SetErrorAndPadding( lvHashs,
					Messages.FormatString( "__app_identifier_hash_count_exceeded__",
					_MaxHashCount,
					( lvHashs.Lines.Count - _MaxHashCount ) ) );
				// Negative padding of one icon width moves the icon inward, over the list view's
				// edge.
				errorProvider.SetIconPadding( lvHashs, -errorProvider.Icon.Width );
				return;
			}

			var hasInvalidHash = false;

			// Restyles every line on each validation; a tag that is not a HashEntry throws.
			foreach( ListViewLineEx line in lvHashs.Lines )
			{
				try
				{
					Application.DoEvents( );
				}
				catch( InvalidOperationException )
				{
				}
				if( line == _emptyLine )
					continue;

				var hashEntry = line.Tag as ApplicationIdentifierConfiguration.HashEntry;

				if( hashEntry == null )
				{
					throw new InvalidCastException( );
				}

				if( hashEntry.IsValid( ) )
				{
					line.CustomTextColor = null;
					line.Italic = false;
				}
				else
				{
					line.CustomTextColor = _errorColor;
					// The chained assignment makes the line italic and records that at least one
					// hash is invalid.
					line.Italic = hasInvalidHash = true;
				}
			}
			this.Cursor = Cursors.Default;

			if( hasInvalidHash )
			{
				HasErrors = true;
				errorProvider.SetErrorAndPadding( lvHashs,
					Messages.GetString( "__g_invalid_hash__" ) );
			}
			else
			{
				errorProvider.SetErrorAndPadding( lvHashs, null );
			}
		}

		/// <summary>
		/// Promotes the blank line once its hash value is non-empty: clearing _emptyLine makes
		/// InsertEmptyLine build a new blank line. Editing only its type or description does not
		/// promote it.
		/// </summary>
		private void UpdateModifiedLine( ApplicationIdentifierConfiguration.HashEntry modifiedEntry,
			ListViewLineEx modifiedLine )
		{
			// Reference comparison: only the blank line's own HashEntry object matches.
			if( (object) modifiedEntry == _emptyLine.Tag && !string.IsNullOrEmpty( modifiedEntry.Value ) )
			{
				_emptyLine = null;
				InsertEmptyLine( true, true );
			}
		}

		/// <summary>
		/// Cells are Value, HashType and Description in column order; cell indexes 0 and 2 are what
		/// lvHashs_KeyPress and lvHashs_OnBeginEdit test. refresh brackets the work in
		/// Begin/EndRefresh; selectNew makes the new line the only selection.
		/// </summary>
		private ListViewLineEx CreateLine( ApplicationIdentifierConfiguration.HashEntry hashEntry,
			bool refresh, bool selectNew )
		{
			if( hashEntry == null )
				throw new ArgumentNullException( "hashEntry" );

			if( refresh ) lvHashs.BeginRefresh( );
			if( selectNew ) lvHashs.UnselectAll( );

			var newLine = new ListViewLineEx( 3, lvHashs.Lines, hashEntry );

			newLine.Items.Add( new ListViewItemEx( "Value", eItemInfo.TextBox, true ) );
			newLine.Items.Add( new ListViewItemEx( "HashType", eItemInfo.Combo, true ) );
			newLine.Items.Add( new ListViewItemEx( "Description", eItemInfo.TextBox, true ) );

			// A line with no hash value is shown italic.
			if( string.IsNullOrEmpty( hashEntry.Value ) )
			{
				newLine.Italic = true;
			}

			if( selectNew )
			{
				newLine.Selected = true;
				lvHashs.RebuildSelectedLists( );
			}

			if( refresh ) lvHashs.EndRefresh( );

			return newLine;
		}

		/// <summary>
		/// An existing blank line is removed and re-added so it moves behind lines appended since;
		/// otherwise a new one is created.
		/// </summary>
		private void InsertEmptyLine( bool selectLine, bool refresh )
		{
			if( _emptyLine != null )
			{
				lvHashs.Lines.Remove( _emptyLine );
				lvHashs.Lines.Add( _emptyLine );

				if( refresh ) lvHashs.RefreshList( );
			}
			else
			{
				_emptyLine = CreateLine( new ApplicationIdentifierConfiguration.HashEntry( ),
					true, selectLine );
			}

			if( selectLine )
				lvHashs.ShowLineAt( _emptyLine.Index );
		}

		/// <summary>
		/// Returns true only when lines were removed. With no selection, or only the blank line
		/// selected, it returns false without asking.
		/// </summary>
		private bool RemoveSelectedLines( )
		{
			if( lvHashs.SelectedLines.Count == 0 ||
				( lvHashs.SelectedLines.Count == 1 && _emptyLine == lvHashs.SelectedLines[0] ) )
			{
				return false;
			}

			if( MessageBoxes.ShowQuestionYesNo( this,
				Messages.GetString( "remove definitively selected item(s) ?" ),
				Messages.GetString( "remove selected item(s) ?" ) ) == System.Windows.Forms.DialogResult.Yes )
			{
				lvHashs.BeginRefresh( );
				// The blank line is detached before removing the selection so it survives even
				// when selected with other lines, then re-added last.
				lvHashs.Lines.Remove( _emptyLine );

				var itemIndex = lvHashs.RemoveAllSelectedLines( false );

				lvHashs.Lines.Add( _emptyLine );

				lvHashs.EndRefresh( );

				// A negative index means there is no line to select afterwards.
				if( itemIndex >= 0 )
				{
					lvHashs.SetSelection( itemIndex );
					lvHashs.ShowLineAt( itemIndex );
				}
				return true;
			}

			return false;
		}

		/// <summary>
		/// Encodes the clipboard text as UTF-8 and feeds it through the same path as a file import.
		/// sourceName is null, so format errors get no detailed message. Returns the number of new
		/// entries added, or 0 when there is no text or clipboard access fails.
		/// </summary>
		private int ImportFromClipboard( )
		{
			try
			{
				if( Clipboard.ContainsText( ) )
				{
					var importStream = Clipboard.GetText( );
					if( !string.IsNullOrEmpty( importStream ) )
					{
						using( var importer = new ApplicationIdentifierHashCsvImporter( 5, Core.Instance.Configuration.CsvSeparator ) )
						{
							return ImportCsvData( importer,
								new MemoryStream( Encoding.UTF8.GetBytes( importStream ) ), null );
						}
					}
				}
			}
			catch( System.Runtime.InteropServices.ExternalException ex )
			{
				Logger.Instance.ShowException( ex, Logger.eLogMode.ToMessageBox );
			}

			return 0;
		}

		/// <summary>
		/// Writes each selected line as value, semicolon, escaped description, ending in CRLF; the
		/// hash type is not copied, and lines whose tag is not a HashEntry are skipped.
		/// </summary>
		private void CopySelectedLinesToClipboard( )
		{
			var sb = new StringBuilder( );
			ApplicationIdentifierConfiguration.HashEntry hashEntry;
			foreach( ListViewLineEx line in lvHashs.SelectedLines )
			{
				hashEntry = line.Tag as ApplicationIdentifierConfiguration.HashEntry;
				if( hashEntry != null )
					sb.AppendFormat( "{0};{1}\r\n", hashEntry.Value,
						CsvImporter<ApplicationIdentifierConfiguration.HashEntry>
							.EscapeValue( hashEntry.Description ) );
			}

			try
			{
				Clipboard.SetText( sb.ToString( ), TextDataFormat.Text );
			}
			catch( System.Runtime.InteropServices.ExternalException ex )
			{
				Logger.Instance.ShowException( ex, Logger.eLogMode.ToMessageBox );
			}
		}

		/// <summary>
		/// Accepts ASCII hex digits only, in either case.
		/// </summary>
		private bool IsValidHexadecimal( char c )
		{
			return ( 'a' <= c && c <= 'f' ) || ( 'A' <= c && c <= 'F' ) || ( '0' <= c && c <= '9' );
		}

		private void tb_TextChanged( object sender, System.EventArgs e )
		{
			OnValueChanged( );
		}

		/// <summary>
		/// Clears the editor when it holds the localized placeholder for a new entry, so typing
		/// starts from empty text.
		/// </summary>
		private void lvHashs_Focus( object sender, System.EventArgs e )
		{
			var tb = sender as System.Windows.Forms.TextBox;
			if( tb != null && string.Compare( tb.Text, Messages.GetString(
				"__g_new_hash_entry__" ) ) == 0 )
			{
				tb.Clear( );
			}
		}

		/// <summary>
		/// In the hash cell, non-hex characters are swallowed; control characters such as backspace
		/// still pass.
		/// </summary>
		private void lvHashs_KeyPress( object sender, System.Windows.Forms.KeyPressEventArgs e )
		{
			if( !char.IsControl( e.KeyChar )
				&& ( lvHashs.SelectedCell == 0 ) )
				e.Handled = !this.IsValidHexadecimal( e.KeyChar );
		}

		private void lvHashs_KeyUp( object sender, System.Windows.Forms.KeyEventArgs e )
		{
			// Ctrl+V or Shift+Insert pastes. The list is revalidated only when something was
			// added.
			if( ( e.KeyCode == System.Windows.Forms.Keys.V && e.Control ) ||
				( e.KeyCode == System.Windows.Forms.Keys.Insert && e.Shift ) )
			{
				if( this.ImportFromClipboard( ) > 0 )
				{
					OnValueChanged( );
				}
			}

			// Ctrl+C or Shift+Delete copies. The return stops Shift+Delete from also reaching the
			// plain Delete branch.
			if( ( ( e.KeyCode == System.Windows.Forms.Keys.C && e.Control ) ||
				( e.KeyCode == System.Windows.Forms.Keys.Delete && e.Shift ) ) &&
				lvHashs.HasSelection( ) )
			{
				CopySelectedLinesToClipboard( );
				return;
			}

			// Delete asks for confirmation, then removes the selected lines.
			if( ( e.KeyCode == System.Windows.Forms.Keys.Delete ) && RemoveSelectedLines( ) )
				OnValueChanged( );
		}

		private void tbtImportHashCsv_Click( object sender, System.EventArgs e )
		{
			using( var importer = new ApplicationIdentifierHashCsvImporter( 5, Core.Instance.Configuration.CsvSeparator ) )
			{
				using( var ofd = Utils.FileDialog.FileDialogFactory.CreateOpenFileDialog( ) )
				{
					ofd.Multiselect = false;
					ofd.Filter = string.Format( Messages.GetString( "__all_files|(*.*)__" ), "csv;*.txt" );

					if( ofd.ShowDialog( this ) != DialogResult.Cancel )
					{
						// ReadWrite sharing lets a file that another program holds open still be
						// read.
						using( var fileStream = new System.IO.FileStream( ofd.FileName, System.IO.FileMode.Open,
							System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite ) )
						{
							// The returned count is not needed here, because ImportCsvData calls
							// OnValueChanged itself when lines are added.
							ImportCsvData( importer, fileStream, ofd.FileName );
						}
					}
				}
			}
		}

		private void tbtRemoveSelected_Click( object sender, System.EventArgs e )
		{
			if( RemoveSelectedLines( ) )
				OnValueChanged( );
		}

		/// <summary>
		/// Compares the imported entries against the current valid lines; ImportCsvData treats the
		/// result as the entries still to add.
		/// </summary>
		private IEnumerable<ApplicationIdentifierConfiguration.HashEntry> DiffLines(
			ApplicationIdentifierConfiguration.HashEntryCollection hashCollection )
		{
			return ApplicationIdentifierConfiguration.HashEntryCollection.Diff( ValidLines, hashCollection, false );
		}

		private int ImportCsvData( CsvImporter<ApplicationIdentifierConfiguration.HashEntry> csvImporter, Stream dataStream, string sourceName )
		{
			int importedCount = 0;
			int duplicatedCount = 0;

			this.Cursor = Cursors.WaitCursor;
			_currentLine = 0;
			// The line handler builds and checks each row while ProcessFile runs and collects
			// valid rows into ImportedEntries.
			csvImporter.CsvLineReadEvent += csvImporter_CsvLineReadEvent;

			using( var sr = new StreamReader( dataStream ) )
			{
				var result = csvImporter.ProcessFile( sr );
				var importedEntries = csvImporter.ImportedEntries
					 as ApplicationIdentifierConfiguration.HashEntryCollection;

				// Importer errors are logged as warnings whatever the result.
				DisplayErrors( csvImporter, eMessageSeverity.Warning );

				if( importedEntries.Count > 0 &&
					 ( result == CsvImportResult.Success ||
						result == CsvImportResult.Warning ) )
				{
					// The HashSet also collapses entries that are equal under HashEntry's equality
					// within the import itself. Example: 10 imported lines with 3 already listed
					// give importedCount 7 and duplicatedCount 3.
					var uniqueNewEntries = new HashSet<ApplicationIdentifierConfiguration.HashEntry>( DiffLines( importedEntries ) );
					importedCount = uniqueNewEntries.Count;
					duplicatedCount = csvImporter.ImportedLines - importedCount;

					lvHashs.BeginRefresh( );

					if( importedCount > 0 )
					{
						foreach( var item in uniqueNewEntries )
						{
							CreateLine( item, false, false );
						}
						// Moves the blank line behind the appended lines; the refresh happens at
						// EndRefresh.
						InsertEmptyLine( false, false );
						OnValueChanged( );
					}

					lvHashs.EndRefresh( );
					// Scrolls to the blank line even when nothing new was added.
					lvHashs.ShowLineAt( _emptyLine.Index );

					if( duplicatedCount > 0 )
					{
						Logger.Instance.LogUserMessage( Messages.FormatString(
							"__g__csv_import_duplicated_entries__", duplicatedCount ),
							eMessageSeverity.Warning );
					}

					Logger.Instance.LogUserMessage(
						Messages.FormatString( "__g__csv_import_success__",
						importedCount, csvImporter.LineRead ),
						eMessageSeverity.Informative );
				}
				else if( result == CsvImportResult.Error )
				{
					// Detailed format messages are logged only for file imports, which pass a
					// source name.
					if( !string.IsNullOrEmpty( sourceName ) )
					{
						var errString = "__g__csv_import_format_error__";
						if( csvImporter.ColumnCount > 1 )
							errString = "__g__csv_import_format_error_plural__";

						var errMessage = ( csvImporter.InvalidData == null ) ?
							Messages.FormatString( errString, csvImporter.ColumnCount ) :
							Messages.FormatString( "__g__csv_import_parse_error__", csvImporter.InvalidData, _currentLine + 1 );

						Logger.Instance.LogUserMessage( Messages.FormatString(
							"__g__csv_import_invalid_file__",
							sourceName, errMessage ), eMessageSeverity.Error );
						Logger.Instance.LogUserMessage( Messages.FormatString(
							"__g_csv_separator_help__",
							Core.Instance.Configuration.CsvSeparator ),
							eMessageSeverity.Informative );
					}
				}
				else if( result == CsvImportResult.Abort )
				{
					Logger.Instance.LogUserMessage( Messages.GetString(
						"__g__csv_import_too_many_errors__" ),
						eMessageSeverity.Error );
					MessageBoxes.ShowErrorOK( this, "__g_import_failed_error_no__" );
				}
				else if( csvImporter.ImportedEntries.Count == 0 )
				{
					Logger.Instance.LogUserMessage( Messages.GetString(
						"__g_import_no_data__" ),
						eMessageSeverity.Informative );
				}
				// The imported collection is emptied after use, whatever the result.
				importedEntries.Clear( );
				this.Cursor = Cursors.Default;
			}

			return importedCount;
		}

		private void DisplayErrors( CsvImporter<ApplicationIdentifierConfiguration.HashEntry> importer,
			eMessageSeverity level )
		{
			if( importer == null ) return;

			foreach( string error in importer.Errors )
				Logger.Instance.LogUserMessage( error, level );
		}

		/// <summary>
		/// Rows whose field count matches the importer's ColumnCount become entries of the panel
		/// entry's hash type. Invalid rows record an error at the failing column and are not added;
		/// rows with the wrong field count are flagged with e.Error.
		/// </summary>
		private void csvImporter_CsvLineReadEvent( object sender, CsvLineReadEventArgs<ApplicationIdentifierConfiguration.HashEntry> e )
		{
			var importer = sender as CsvImporter<ApplicationIdentifierConfiguration.HashEntry>;

			if( importer == null ) { throw new System.InvalidCastException( ); }

			if( e.Fields != null && e.Fields.Length == importer.ColumnCount )
			{
				var hashEntry = importer.CreateEntry( _entry.HashList.Type, e.Fields );
				_currentLine = e.Line;

				if( !hashEntry.IsValid( ) )
				{
					importer.SetErrorMessage( e, hashEntry.GetInvalidColumnIndex( ) );
					return;
				}
				e.ImportedEntries.Add( hashEntry );
			}
			else
			{
				e.Error = true;
			}
		}

		/// <summary>
		/// Runs after a cell edit is committed: it promotes the blank line if needed, then
		/// revalidates.
		/// </summary>
		private void lvHashs_ValueChanged( object Sender, PropertyListViewChangedEventArgs e )
		{
			var hashEntry = e.Item.ParentLine.Tag as ApplicationIdentifierConfiguration.HashEntry;

			if( hashEntry == null )
			{
				throw new InvalidCastException( );
			}
			UpdateModifiedLine( hashEntry, e.Item.ParentLine );
			OnValueChanged( );
		}

		/// <summary>
		/// Runs only for the hash cell, which is told apart by the TextBoxLimit that
		/// lvHashs_OnBeginEdit set. Spaces, underscores and dashes are removed and the text is cut
		/// to 40 characters. Example: "AB-CD EF" becomes "ABCDEF". Running it again on cleaned text
		/// changes nothing.
		/// </summary>
		private void lvHashs_OnTextChanged( object Sender, EventArgs e )
		{
			var tb = Sender as System.Windows.Forms.TextBox;
			if( lvHashs.TextBoxLimit != _DescriptionLengthLimit &&
				string.Compare( tb.Text, Messages.GetString(
				"__g_new_hash_entry__" ), StringComparison.Ordinal ) != 0 )
			{
				var text = tb.Text.Replace( " ", string.Empty )
					.Replace( "_", string.Empty )
					.Replace( "-", string.Empty );
				if( text.Length > _HashLengthLimit )
					text = text.Substring( 0, _HashLengthLimit );

				tb.Text = text;
			}
		}

		/// <summary>
		/// Cell 1, the type combo, leaves the limit as the last edit set it.
		/// </summary>
		private void lvHashs_OnBeginEdit( object Sender, PropertyListViewBeginEditEventArgs e )
		{
			switch( e.CellIndex )
			{
				case 0:
					lvHashs.TextBoxLimit = _DefaultMaxLength;
					break;
				case 2:
					lvHashs.TextBoxLimit = _DescriptionLengthLimit;
					break;
				default:
					break;
			}
		}

		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && ( components != null ) )
				components.Dispose( );

			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the layout with placeholder texts that DalsaVioLoadComponent later replaces, and
		/// connects the list view, description box and toolbar events to the handlers above.
		/// </summary>
		private void InitializeComponent( )
		{
			components = new System.ComponentModel.Container( );
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( ApplicationIdentifierEntryHashEditionPanel ) );
			errorProvider = new System.Windows.Forms.ErrorProvider( components );
			gbcMain = new DalsaVio._Controls.GroupBoxContainer( );
			gbParameters = new DalsaVio._Controls.GroupBox( );
			panelContent = new System.Windows.Forms.Panel( );
			lvHashs = new DalsaVio._Controls.PropertyListView( );
			hashColumn = new DalsaVio._Controls.ListViewColumnEx( );
			hashTypeColumn = new DalsaVio._Controls.ListViewColumnEx( );
			hashDescription = new DalsaVio._Controls.ListViewColumnEx( );
			tbHashs = new DalsaVio._Controls.ToolBarEx( );
			tbtImportHashCsv = new DalsaVio._Controls.ToolBarExButton( );
			tbtRemoveSelected = new DalsaVio._Controls.ToolBarExButton( );
			gbHashIdentification = new System.Windows.Forms.GroupBox( );
			panDescription = new System.Windows.Forms.Panel( );
			tbDescription = new System.Windows.Forms.TextBox( );
			labelDescription = new System.Windows.Forms.Label( );
			gbcHelp = new DalsaVio._Controls.GroupBoxContainer( );
			gbHelp2 = new DalsaVio._Controls.GroupBox( );
			lbHelp = new System.Windows.Forms.Label( );
			( (System.ComponentModel.ISupportInitialize) errorProvider ).BeginInit( );
			gbcMain.SuspendLayout( );
			gbParameters.SuspendLayout( );
			panelContent.SuspendLayout( );
			( (System.ComponentModel.ISupportInitialize) lvHashs ).BeginInit( );
			panDescription.SuspendLayout( );
			gbcHelp.SuspendLayout( );
			gbHelp2.SuspendLayout( );
			SuspendLayout( );
			// 
			// errorProvider
			// 
			errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			errorProvider.ContainerControl = this;
			// 
			// gbcMain
			// 
			gbcMain.Controls.Add( gbParameters );
			gbcMain.Dock = System.Windows.Forms.DockStyle.Fill;
			gbcMain.GroupBoxes.AddRange( new DalsaVio._Controls.GroupBox[] { gbParameters } );
			gbcMain.Location = new System.Drawing.Point( 0, 0 );
			gbcMain.Name = "gbcMain";
			gbcMain.Size = new System.Drawing.Size( 666, 338 );
			gbcMain.TabIndex = 27;
			// 
			// gbParameters
			// 
			gbParameters.Controls.Add( panelContent );
			gbParameters.Controls.Add( panDescription );
			gbParameters.Dock = System.Windows.Forms.DockStyle.Fill;
			gbParameters.Image = _Resources.Shared.generic_action_settings;
			gbParameters.Label = "Paramètres";
			gbParameters.Location = new System.Drawing.Point( 0, 0 );
			gbParameters.Name = "gbParameters";
			gbParameters.Padding = new System.Windows.Forms.Padding( 10, 33, 10, 6 );
			gbParameters.Size = new System.Drawing.Size( 666, 338 );
			gbParameters.TabIndex = 0;
			// 
			// panelContent
			// 
			panelContent.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			panelContent.Controls.Add( lvHashs );
			panelContent.Controls.Add( tbHashs );
			panelContent.Controls.Add( gbHashIdentification );
			panelContent.Location = new System.Drawing.Point( 10, 76 );
			panelContent.Margin = new System.Windows.Forms.Padding( 0 );
			panelContent.Name = "panelContent";
			panelContent.Size = new System.Drawing.Size( 646, 256 );
			panelContent.TabIndex = 19;
			// 
			// lvHashs
			// 
			lvHashs.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
			lvHashs.CanBrowseItem = null;
			lvHashs.Columns.AddRange( new ListViewColumnEx[] {
				hashColumn,
				hashTypeColumn,
				hashDescription} );
			lvHashs.Dock = System.Windows.Forms.DockStyle.Fill;
			lvHashs.LineColoration = DalsaVio._Controls.ListViewColoration.TwoLineColoration;
			lvHashs.Location = new System.Drawing.Point( 0, 25 );
			lvHashs.Module = 0L;
			lvHashs.Name = "lvHashs";
			lvHashs.Object = null;
			lvHashs.Padding = new System.Windows.Forms.Padding( 1, 24, 1, 1 );
			lvHashs.SelectAllTextOnEdit = false;
			lvHashs.ShowHeaderMenu = false;
			lvHashs.Size = new System.Drawing.Size( 646, 231 );
			lvHashs.TabIndex = 0;
			lvHashs.TextBoxLimit = _DefaultMaxLength;
			lvHashs.ValueChanged += lvHashs_ValueChanged;
			lvHashs.OnEditTextChanged += lvHashs_OnTextChanged;
			lvHashs.OnBeginEdit += lvHashs_OnBeginEdit;
			lvHashs.OnEditKeypress += lvHashs_KeyPress;
			lvHashs.OnEditTextFocus += lvHashs_Focus;
			lvHashs.KeyUp += lvHashs_KeyUp;
			// 
			// hashColumn
			// 
			hashColumn.Text = "##Value";
			hashColumn.VisibleIndex = 0;
			hashColumn.Width = 328;
			// 
			// hashTypeColumn
			// 
			hashTypeColumn.Text = "##Type";
			hashTypeColumn.VisibleIndex = 1;
			hashTypeColumn.Width = 115;
			// 
			// hashDescription
			// 
			hashDescription.Text = "##Description";
			hashDescription.VisibleIndex = 2;
			hashDescription.Width = 184;
			// 
			// tbHashs
			// 
			tbHashs.Buttons.AddRange( new DalsaVio._Controls.ToolBarExButton[] {
				tbtImportHashCsv,
				tbtRemoveSelected} );
			tbHashs.Dock = System.Windows.Forms.DockStyle.Top;
			tbHashs.Location = new System.Drawing.Point( 0, 0 );
			tbHashs.Name = "tbHashs";
			tbHashs.OmitBottomBorder = true;
			tbHashs.Size = new System.Drawing.Size( 646, 25 );
			tbHashs.TabIndex = 2;
			// 
			// tbtImportHashCsv
			// 
			tbtImportHashCsv.Bounds = new System.Drawing.Rectangle( 0, 1, 27, 24 );
			tbtImportHashCsv.ImageName = "generic_action_import";
			tbtImportHashCsv.Parent = tbHashs;
			tbtImportHashCsv.Click += tbtImportHashCsv_Click;
			// 
			// tbtRemoveSelected
			// 
			tbtRemoveSelected.Bounds = new System.Drawing.Rectangle( 29, 1, 27, 24 );
			tbtRemoveSelected.ImageName = "generic_action_delete";
			tbtRemoveSelected.Parent = tbHashs;
			tbtRemoveSelected.Click += tbtRemoveSelected_Click;
			// 
			// gbHashIdentification
			// 
			gbHashIdentification.Dock = System.Windows.Forms.DockStyle.Fill;
			gbHashIdentification.Location = new System.Drawing.Point( 0, 0 );
			gbHashIdentification.Margin = new System.Windows.Forms.Padding( 3, 9, 3, 3 );
			gbHashIdentification.Name = "gbHashIdentification";
			gbHashIdentification.Size = new System.Drawing.Size( 646, 256 );
			gbHashIdentification.TabIndex = 1;
			gbHashIdentification.TabStop = false;
			// 
			// panDescription
			// 
			panDescription.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			panDescription.Controls.Add( tbDescription );
			panDescription.Controls.Add( labelDescription );
			panDescription.Location = new System.Drawing.Point( 10, 32 );
			panDescription.Name = "panDescription";
			panDescription.Size = new System.Drawing.Size( 646, 43 );
			panDescription.TabIndex = 18;
			// 
			// tbDescription
			// 
			tbDescription.AcceptsTab = true;
			tbDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			tbDescription.Location = new System.Drawing.Point( 96, 11 );
			tbDescription.Name = "tbDescription";
			tbDescription.Size = new System.Drawing.Size( 235, 23 );
			tbDescription.TabIndex = 0;
			tbDescription.TextChanged += tb_TextChanged;
			// 
			// labelDescription
			// 
			labelDescription.AutoSize = true;
			labelDescription.Location = new System.Drawing.Point( 8, 13 );
			labelDescription.Name = "labelDescription";
			labelDescription.Size = new System.Drawing.Size( 67, 15 );
			labelDescription.TabIndex = 24;
			labelDescription.Text = "Description";
			// 
			// gbcHelp
			// 
			gbcHelp.Controls.Add( gbHelp2 );
			gbcHelp.Dock = System.Windows.Forms.DockStyle.Bottom;
			gbcHelp.GroupBoxes.AddRange( new DalsaVio._Controls.GroupBox[] { gbHelp2 } );
			gbcHelp.Location = new System.Drawing.Point( 0, 338 );
			gbcHelp.Name = "gbcHelp";
			gbcHelp.Size = new System.Drawing.Size( 666, 117 );
			gbcHelp.TabIndex = 28;
			// 
			// gbHelp2
			// 
			gbHelp2.Controls.Add( lbHelp );
			gbHelp2.Image = _Resources.Shared.generic_notification_circled_information;
			gbHelp2.Label = "Help";
			gbHelp2.Location = new System.Drawing.Point( 0, 0 );
			gbHelp2.Name = "gbHelp2";
			gbHelp2.Padding = new System.Windows.Forms.Padding( 14, 40, 14, 14 );
			gbHelp2.Size = new System.Drawing.Size( 666, 117 );
			gbHelp2.TabIndex = 1;
			// 
			// lbHelp
			// 
			lbHelp.Dock = System.Windows.Forms.DockStyle.Fill;
			lbHelp.Location = new System.Drawing.Point( 14, 40 );
			lbHelp.Name = "lbHelp";
			lbHelp.Size = new System.Drawing.Size( 638, 63 );
			lbHelp.TabIndex = 0;
			lbHelp.Text = string.Empty;
			// 
			// ApplicationIdentifierEntryHashEditionPanel
			// 
			Controls.Add( gbcMain );
			Controls.Add( gbcHelp );
			Name = "ApplicationIdentifierEntryHashEditionPanel";
			Size = new System.Drawing.Size( 666, 455 );
			( (System.ComponentModel.ISupportInitialize) errorProvider ).EndInit( );
			gbcMain.ResumeLayout( false );
			gbParameters.ResumeLayout( false );
			panelContent.ResumeLayout( false );
			( (System.ComponentModel.ISupportInitialize) lvHashs ).EndInit( );
			panDescription.ResumeLayout( false );
			panDescription.PerformLayout( );
			gbcHelp.ResumeLayout( false );
			gbHelp2.ResumeLayout( false );
			ResumeLayout( false );

		}

		#endregion
	}
}
