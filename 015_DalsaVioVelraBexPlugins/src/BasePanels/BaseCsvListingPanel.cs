/*
 * A generic WinForms panel lists CSV-backed entries of type T in a list view under a toolbar with
 * add, remove, modify and import buttons. Importing runs from the import button through the lazily
 * built CsvImporter into ImportEntries, which reads a chosen file, logs the importer's errors and
 * raises ImportSucceeded. The constructor subscribes the panel's own OnImportSuccess to that
 * event, and that handler merges the entries into _EntriesCollection and redisplays them.
 * _EntriesCollection, _CsvImporter and _currentLine are shared across these steps. Changes in the
 * list's line count make the enclosing group box container recompute its bounds from
 * GetPreferredSize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio._Utils.Csv;
using DalsaVio.Controls.GroupBox;
using DalsaVio.VelraBex.Types;
using DalsaVio.Utils.FileDialog;
using static DalsaVio._Utils.Win32;
using DalsaVio.ComponentModel;

namespace DalsaVio.VelraBex.Plugins.BasePanels
{
   public partial class BaseCsvListingPanel<T> : SkyUserControl, IResizableGroupBoxControl, IBrowsableListView
      where T: CsvEntry
	{
       #region Fields
       /// <summary>
       /// Passed to the importer when it is first created as its error limit; past it the result is
       /// Abort.
       /// </summary>
       protected const int   _errorLimit    = 5;
       /// <summary>
       /// Holds the line number of the last row with the right field count seen by OnCsvRecordRead.
       /// ImportEntries resets it to 0 before each file and shows it plus one in the parse error
       /// message.
       /// </summary>
       protected int         _currentLine;
       /// <summary>
       /// Built on first use by the CsvImporter getter and disposed in Dispose.
       /// </summary>
       private CsvImporter<T> _CsvImporter;
       /// <summary>
       /// May be null: DisplayEntries then clears the list, while OnImportSuccess throws.
       /// </summary>
       protected CsvEntryCollection<T> _EntriesCollection;

       private System.ComponentModel.IContainer components;
       private ToolBarExButton removePropertyButton;
       private ToolBarExButton importPropertyButton;
       private ToolBarExButton editPropertyButton;
       private ToolBarExButton addPropertyButton;
       protected ToolBarEx     panelPropertyToolbar;
       protected ListViewEx    entriesListView;
       protected Panel         listViewPanel;
       private Panel           toolbarPanel;
       #endregion
       #region Events
       /// <summary>
       /// Raised by OnPropertiesCountChanged, only when at least one handler is attached.
       /// </summary>
       public event EventHandler       PropertiesCountChanged;
       /// <summary>
       /// ImportEntries raises this with the file name and the collected entries. A handler may set
       /// Aborted to discard the import, or set ImportedCount, which drives the duplicate and
       /// success messages.
       /// </summary>
       public event EventHandler<CsvImportSuccessEventArgs<T>> ImportSucceeded;
       #endregion
       #region Event handlers
       protected void OnPropertiesCountChanged()
       {
            if (PropertiesCountChanged != null)
            {
               PropertiesCountChanged(this, EventArgs.Empty);
            }
       }

       /// <summary>
       /// Empty hooks that derived panels may override; nothing in this class calls them.
       /// </summary>
       protected virtual void OnEntryRemoved(T entry)
       {
       }

       protected virtual void OnEntryEdited(T entry)
       {
       }

       protected virtual void OnEntryAdded(T entry)
       {
       }

       /// <summary>
       /// Acts only when the parent is a GroupBox whose own parent is a GroupBoxContainer, and does
       /// nothing otherwise. The container must redraw because GetPreferredSize depends on the
       /// number of lines.
       /// </summary>
       protected void EntriesListView_LineCountChanged(object sender, EventArgs e)
       {
            var box = Parent as DalsaVio._Controls.GroupBox;
            if (box != null)
            {
                  var container = box.Parent as GroupBoxContainer;
                  if (container != null)
                  {
                      container.RedrawBounds();
                  }
            }
       }
       #endregion

       #region Properties
       /// <summary>
       /// The first access creates the importer with _errorLimit. Only later accesses copy the
       /// configured CSV separator onto it, so on the first access the separator is whatever
       /// CreateCsvImporter sets.
       /// </summary>
       public CsvImporter<T> CsvImporter
       {
            get
            {
                  if (_CsvImporter == null)
                  {
                      _CsvImporter = CreateCsvImporter(_errorLimit);
                  }
                  else
                  {
                      _CsvImporter.Separator = Core.Instance.Configuration.CsvSeparator;
                  }

                  return _CsvImporter;
            }
       }

       /// <summary>
       /// Hidden from property browsers; it exposes the same collection the import and display
       /// methods use.
       /// </summary>
       [Browsable(false)]

       public virtual CsvEntryCollection<T> EntriesCollection => _EntriesCollection;

       public int DisplayedCount
       {
            get; private set;
       }
       #endregion

       #region Constructors
       /// <summary>
       /// InitializeComponent must run first, because DalsavioLoadComponent writes to the buttons
       /// it creates.
       /// </summary>
       public BaseCsvListingPanel()
       {
            this.InitializeComponent();
            this.DalsavioLoadComponent();
       }
       private void DalsavioLoadComponent()
       {
            // The panel handles its own import event, so an import merges into the collection even
            // when no outside code subscribes.
            this.ImportSucceeded += new EventHandler<CsvImportSuccessEventArgs<T>>(this.OnImportSuccess);

            // Replaces the designer's "##" placeholder texts with localized strings.
            this.addPropertyButton.Text    = Messages.GetString("__g_tbutton_add__");
            this.removePropertyButton.Text = Messages.GetString("__g_tbutton_remove__");
            this.editPropertyButton.Text   = Messages.GetString("__g_tbutton_modify__");
            this.importPropertyButton.Text = Messages.GetString("__g_tbutton_load__");
       }
       #endregion 

       #region Disposing
       /// <summary>
       /// The importer is disposed, but the entries collection is only cleared. Nothing here runs
       /// when disposing is false.
       /// </summary>
       protected override void Dispose(bool disposing)
       {
            // Be sure to call the base class's Dispose method.
            base.Dispose(disposing);

            if (disposing)
            {
                  if (components != null)
                  {
                      components.Dispose();
                  }

                  if (_CsvImporter != null)
                  {
                      _CsvImporter.Dispose();
                  }

                  if (_EntriesCollection != null)
                  {
                      _EntriesCollection.Clear();
                  }
            }
       }
       #endregion
       #region IResourcesControl Members
       /// <summary>
       /// Plain stored values; nothing in this class reads them.
       /// </summary>
       public virtual long Module { get; set; }
       public virtual object Object { get; set; }
       #endregion
       #region IBrowsableControl Members
       /// <summary>
       /// The setter also repaints the list and refreshes the buttons. ImportEntries returns
       /// without doing anything while the panel is locked.
       /// </summary>
       public virtual bool Locked
       {
            get
            {
                  return this.entriesListView.Locked;
            }
            set
            {
                  this.entriesListView.Locked = value;
                  this.entriesListView.Invalidate();
                  this.UpdateButtonState();
            }
       }
       #endregion
       #region IBrowsable Members

       /// <summary>
       /// Passes straight through to the list view, which stores the handler.
       /// </summary>
       public virtual BrowsableAttributeHandler CanBrowseItem
       {
            get
            {
                  return this.entriesListView.CanBrowseItem;
            }
            set
            {
                  this.entriesListView.CanBrowseItem = value;
            }
       }
       #endregion
       #region NeedConfirmation
       /// <summary>
       /// Returns true only when the user answers Yes. The first string is the message text and the
       /// second is the caption. Derived panels may override this to change the prompt.
       /// </summary>
       protected virtual bool ShowDeleteConfirmation(ListViewLineCollectionEx selectedLines)
       {
            String[] p_Buttons = new String[] {
                  Messages.GetString("remove selected item(s) ?"),
                  Messages.GetString("remove definitively selected item(s) ?")
            };
            return (MessageBox.Show(p_Buttons[0], p_Buttons[1], MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes);
       }
       #endregion
       #region DisplayMethods
       /// <summary>
       /// Passes a list snapshot of the collection to the DisplayEntries overload; with no
       /// collection the list lines are simply cleared.
       /// </summary>
       public virtual void DisplayEntries()
       {
            if (_EntriesCollection != null)
            {
                  DisplayEntries(_EntriesCollection.Generic().ToList());
            }
            else
            {
                  entriesListView.Lines.Clear();
            }   
        }

       /// <summary>
       /// By default any non-null entry is shown; override this to filter.
       /// </summary>
       protected virtual bool IsEntryDisplayed(T entry)
       {
            return (entry != null);
       }
       #endregion

       #region CsvImport and Export
       /// <summary>
       /// A sender that is not a CsvImporter&lt;T&gt; causes an InvalidCastException. A row is used
       /// only when its field count equals ColumnCount. For example, with ColumnCount 3 a row that
       /// splits into 2 fields just sets e.Error.
       /// </summary>
       protected virtual void OnCsvRecordRead(object sender, CsvLineReadEventArgs<T> e)
       {
            CsvImporter<T> importer = sender as CsvImporter<T>;
            if (importer == null)
            {
                  throw new InvalidCastException("importer");
            }

            if (e.Fields != null && e.Fields.Length == importer.ColumnCount)
            {
                  T newEntry = importer.CreateEntry(_EntriesCollection.Type, e.Fields);
                  // Recorded before validation, so an invalid row's line number is the one kept
                  // for the parse error message.
                  _currentLine = e.Line;
                  
                  // An invalid entry is not added; the importer records an error naming its bad
                  // column.
                  if (!newEntry.IsValid())
                  {
                      importer.SetErrorMessage(e, newEntry.GetInvalidColumnIndex());
                      return;
                  }
                  else
                  {
                      e.ImportedEntries.Add(newEntry);
                  }
            }
            else
            {
                  e.Error = true;
            }
       }

       /// <summary>
       /// Logs each non-blank importer error at the given level. A null importer is ignored.
       /// </summary>
       protected virtual void DisplayErrors(CsvImporter<T> importer, eMessageSeverity level)
       {
            if (importer == null)
            {
                  return;
            }

            foreach (String error in importer.Errors)
            {
                  if (!String.IsNullOrWhiteSpace(error))
                  {
                      Logger.Instance.LogUserMessage(error, level);
                  }
            }
       }
       /// <summary>
       /// The sender must be the panel itself, which ImportEntries passes. Merge's return value
       /// goes back through args, so ImportEntries can compare it with ImportedLines. A null
       /// collection throws inside ImportEntries' try block and is reported as an import failure.
       /// </summary>
       public virtual void OnImportSuccess(object sender, CsvImportSuccessEventArgs<T> args)
       {
            BaseCsvListingPanel<T> panel = sender as BaseCsvListingPanel<T>;
            if (panel == null)
            {
                  throw new InvalidCastException();
            }

            if (panel.EntriesCollection == null)
            {
                  throw new ArgumentNullException("EntriesCollection");
            }

            args.ImportedCount = panel.EntriesCollection.Merge(args.ImportedEntries, true);
            panel.DisplayEntries();
       }

       /// <summary>
       /// A locked panel returns silently. A null importer throws before the try block, so that
       /// exception reaches the caller. A cancelled dialog does nothing.
       /// </summary>
       protected virtual void ImportEntries(CsvImporter<T> importer)
       {
            if (Locked)
            {
                  return;
            }
            if (importer == null)
            {
                  throw new ArgumentNullException("importer");
            }
            try
            {
                  using (OpenFileDialog oFileDlg = FileDialogFactory.CreateOpenFileDialog())
                  {
                      oFileDlg.Multiselect = false;
                      // The localized filter format receives "csv" as its argument.
                      oFileDlg.Filter = String.Format(Messages.GetString("__all_files|(*.*)__"), "csv");

                      DialogResult r = oFileDlg.ShowDialog(this);
                      if (r != DialogResult.Cancel)
                      {
                          _currentLine = 0;

                          // FileShare.ReadWrite lets the file open while another process holds it
                          // for writing.
                          using (FileStream fs = new FileStream(oFileDlg.FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                          {
                              using (StreamReader sr = new StreamReader(fs))
                              {
                                  CsvImportResult result = importer.ProcessFile(sr);

                                  // Errors are logged as warnings before the result is examined,
                                  // whatever the outcome.
                                  DisplayErrors(importer, eMessageSeverity.eWarning);

                                  // Entries are handed on both after a clean read and after a read
                                  // with per-line errors, so good lines from a partly bad file are
                                  // still merged; an Error or Abort result imports
                                  // nothing, even if some entries were collected.
                                  if (importer.ImportedEntries.Count > 0 && (result == CsvImportResult.Success || result == CsvImportResult.Warning))
                                  {
                                        // With no handler attached, importedCount stays 0, and the
                                        // duplicate count then equals ImportedLines.
                                        int importedCount = 0;
                                        if (ImportSucceeded != null)
                                        {
                                            CsvImportSuccessEventArgs<T> eArgs = new CsvImportSuccessEventArgs<T>(oFileDlg.FileName, importer.ImportedEntries);
                                            ImportSucceeded(this, eArgs);
                                            // The entries must be cleared here, because the early
                                            // return skips the Clear at the end.
                                            if (eArgs.Aborted)
                                            {
                                                Logger.Instance.LogUserMessage(Messages.GetString("user cancelled."), eMessageSeverity.eImportant);
                                                importer.ImportedEntries.Clear();
                                                return;
                                            }
                                            importedCount = eArgs.ImportedCount;
                                        }

                                        // For example, 10 imported lines with Merge returning 7
                                        // reports 3 duplicated entries.
                                        if (importedCount < importer.ImportedLines)
                                        {
                                            Logger.Instance.LogUserMessage(Messages.FormatString("__g__csv_import_duplicated_entries__", importer.ImportedLines - importedCount), eMessageSeverity.eWarning);
                                        }

                                        Logger.Instance.LogUserMessage(Messages.FormatString("__g__csv_import_success__", importedCount, importer.LineRead), eMessageSeverity.eImportant);
                                  }
                                  else if (result == CsvImportResult.Error)
                                  {
                                        String parseType = "__g__csv_import_format_error__";
                                        if (importer.ColumnCount > 1)
                                        {
                                            parseType = "__g__csv_import_format_error_plural__";
                                        }

                                        String errorText = (importer.InvalidData == null) ?
                                             Messages.FormatString(parseType, importer.ColumnCount) :
                                             Messages.FormatString("__g__csv_import_parse_error__", importer.InvalidData, _currentLine + 1);

                                        Logger.Instance.LogUserMessage(Messages.FormatString("__g__csv_import_invalid_file__", oFileDlg.FileName, errorText), eMessageSeverity.eError);
                                        // Reminds the user of the configured separator, because a
                                        // wrong one yields rows with the wrong field count.
                                        Logger.Instance.LogUserMessage(Messages.FormatString("__g_csv_separator_help__", Core.Instance.Configuration.CsvSeparator), eMessageSeverity.eImportant);
                                  }
                                  else if (result == CsvImportResult.Abort)
                                  {
                                        Logger.Instance.LogUserMessage(Messages.GetString("__g__csv_import_too_many_errors__"), eMessageSeverity.eError);
                                  } 
                                  else if (importer.ImportedEntries.Count == 0)
                                  {
                                        Logger.Instance.LogUserMessage(Messages.GetString("__g_import_no_data__"), eMessageSeverity.eImportant);
                                  }

                                  // The cached importer is reused by later imports, so its entries
                                  // are cleared to start the next file empty.
                                  importer.ImportedEntries.Clear();
                              }
                          }
                      }
                  }
            }
            catch (Exception e)
            {
                  // Covers failures in opening or reading the file and in ImportSucceeded
                  // handlers, and shows the exception in a message box.
                  Logger.Instance.LogUserMessage(Messages.GetString("__g__csv_import_failure__"), eMessageSeverity.eError);
                  Logger.Instance.ShowException(e, Logger.eLogMode.MESSAGEBOX, false);
            }
       }
       #endregion
       #region Lines trigger events
       protected void addEntryButton_Click(object sender, EventArgs e)
       {
            AddEntry();
       }

       protected void removeEntryButton_Click(object sender, EventArgs e)
       {
            DeleteEntries();
       }

       protected void editEntryButton_Click(object sender, EventArgs e)
       {
            EditEntry();
       }

       protected void importEntryButton_Click(object sender, EventArgs e)
       {
            ImportEntries(this.CsvImporter);
       }

       /// <summary>
       /// A column of -1 is ignored. Otherwise the clicked column becomes the sort column and the
       /// list is refreshed.
       /// </summary>
       protected void EntriesListView_ColumnClick(object sender, ColumnClickEventArgs e)
       {
            if (e == null || e.Column == -1)
            {
                  return;
            }

            entriesListView.SortColumnIndex = e.Column;
            entriesListView.RefreshList();
       }

       protected void EntriesListView_DoubleClick(object sender, EventArgs e)
       {
            EditEntry();
       }

       protected void EntriesListView_SelectedIndexChanged(object sender, EventArgs e)
       {
            UpdateButtonState();
       }
       #endregion
       #region IResizableGroupBoxControl Members
       /// <summary>
       /// With no lines, the height is the toolbar's plus one at the proposed width, so a 25-pixel
       /// toolbar gives 26. Otherwise the list's preferred size is used, plus the toolbar height.
       /// </summary>
       public override Size GetPreferredSize(Size proposedSize)
       {
            if (entriesListView.Lines.Count == 0)
            {
                  return new Size(proposedSize.Width, this.panelPropertyToolbar.Height + 1);
            }

            Size listSize = this.entriesListView.GetPreferredSize(proposedSize);
            return new Size(listSize.Width, listSize.Height + this.panelPropertyToolbar.Height);
       }
       #endregion

       /// <summary>
       /// Explicit interface implementation that forwards to Control.Show.
       /// </summary>
       void IBrowsableListView.Show()
       {
            this.Show();
       }
       #region Code Created by the Forms designer

       #region Methods

       /// <summary>
       /// Builds the top-docked toolbar panel and the fill-docked list panel, wires the list and
       /// button handlers, and sets placeholder texts that DalsavioLoadComponent later replaces.
       /// </summary>
       private void InitializeComponent()
       {
            this.entriesListView = new DalsaVio._Controls.ListViewEx();
            this.panelPropertyToolbar = new DalsaVio._Controls.ToolBarEx();
            this.addPropertyButton = new DalsaVio._Controls.ToolBarExButton();
            this.removePropertyButton = new DalsaVio._Controls.ToolBarExButton();
            this.editPropertyButton = new DalsaVio._Controls.ToolBarExButton();
            this.importPropertyButton = new DalsaVio._Controls.ToolBarExButton();
            this.toolbarPanel = new System.Windows.Forms.Panel();
            this.listViewPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.entriesListView)).BeginInit();
            this.toolbarPanel.SuspendLayout();
            this.listViewPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // entriesListView
            // 
            this.entriesListView.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.entriesListView.BackColor = global::DalsaVio._Controls.Drawing.Colors.Window;
            this.entriesListView.CanBrowseItem = null;
            this.entriesListView.ClickableHeader = true;
            this.entriesListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.entriesListView.Location = new System.Drawing.Point(0, 0);
            this.entriesListView.Margin = new System.Windows.Forms.Padding(0);
            this.entriesListView.Module = 0;
            this.entriesListView.Name = "entriesListView";
            this.entriesListView.Object = null;
            this.entriesListView.Padding = new System.Windows.Forms.Padding(1, 20, 1, 1);
            this.entriesListView.Size = new System.Drawing.Size(757, 128);
            this.entriesListView.TabIndex = 8;
            this.entriesListView.SelectedIndexChanged += new System.EventHandler(this.EntriesListView_SelectedIndexChanged);
            this.entriesListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.EntriesListView_ColumnClick);
            this.entriesListView.LineCountChanged += new System.EventHandler(this.EntriesListView_LineCountChanged);
            this.entriesListView.DoubleClick += new System.EventHandler(this.EntriesListView_DoubleClick);
            this.entriesListView.KeyDown += new KeyEventHandler(this.EntriesListView_KeyDown);
            // 
            // panelPropertyToolbar
            // 
            this.panelPropertyToolbar.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.addPropertyButton,
            this.removePropertyButton,
            this.editPropertyButton,
            this.importPropertyButton});
            this.panelPropertyToolbar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelPropertyToolbar.Location = new System.Drawing.Point(0, 0);
            this.panelPropertyToolbar.Margin = new System.Windows.Forms.Padding(0);
            this.panelPropertyToolbar.Name = "panelPropertyToolbar";
            this.panelPropertyToolbar.Size = new System.Drawing.Size(757, 25);
            this.panelPropertyToolbar.TabIndex = 7;
            // 
            // addPropertyButton
            // 
            this.addPropertyButton.Bounds = new System.Drawing.Rectangle(0, 0, 63, 24);
            this.addPropertyButton.ImageName = "generic_action_add";
            this.addPropertyButton.Parent = this.panelPropertyToolbar;
            this.addPropertyButton.Text = "##Add";
            this.addPropertyButton.Click += new System.EventHandler(this.addEntryButton_Click);
            // 
            // removePropertyButton
            // 
            this.removePropertyButton.Bounds = new System.Drawing.Rectangle(65, 0, 84, 24);
            this.removePropertyButton.ImageName = "generic_action_delete";
            this.removePropertyButton.Parent = this.panelPropertyToolbar;
            this.removePropertyButton.Text = "##Remove";
            this.removePropertyButton.Click += new System.EventHandler(removeEntryButton_Click);
            // 
            // editPropertyButton
            // 
            this.editPropertyButton.Bounds = new System.Drawing.Rectangle(151, 0, 79, 24);
            this.editPropertyButton.ImageName = "generic_action_edit";
            this.editPropertyButton.Parent = this.panelPropertyToolbar;
            this.editPropertyButton.Text = "##Modify";
            this.editPropertyButton.Click += new System.EventHandler(this.editEntryButton_Click);
            // 
            // importPropertyButton
            // 
            this.importPropertyButton.Bounds = new System.Drawing.Rectangle(232, 0, 77, 24);
            this.importPropertyButton.ImageName = "generic_action_import";
            this.importPropertyButton.Parent = this.panelPropertyToolbar;
            this.importPropertyButton.Text = "##Import";
            this.importPropertyButton.Click += new System.EventHandler(this.importEntryButton_Click);
            // 
            // toolbarPanel
            // 
            this.toolbarPanel.BackColor = System.Drawing.Color.Transparent;
            this.toolbarPanel.Controls.Add(this.panelPropertyToolbar);
            this.toolbarPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolbarPanel.Location = new System.Drawing.Point(0, 0);
            this.toolbarPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.toolbarPanel.Name = "toolbarPanel";
            this.toolbarPanel.Size = new System.Drawing.Size(757, 25);
            this.toolbarPanel.TabIndex = 9;
            // 
            // listViewPanel
            // 
            this.listViewPanel.Controls.Add(this.entriesListView);
            this.listViewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewPanel.Location = new System.Drawing.Point(0, 25);
            this.listViewPanel.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
            this.listViewPanel.Name = "listViewPanel";
            this.listViewPanel.Size = new System.Drawing.Size(757, 128);
            this.listViewPanel.TabIndex = 8;
            // 
            // BaseCsvListingPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.Controls.Add(this.listViewPanel);
            this.Controls.Add(this.toolbarPanel);
            this.Name = "BaseCsvListingPanel";
            this.Size = new System.Drawing.Size(757, 153);
            ((System.ComponentModel.ISupportInitialize)(this.entriesListView)).EndInit();
            this.toolbarPanel.ResumeLayout(false);
            this.listViewPanel.ResumeLayout(false);
            this.ResumeLayout(false);

       }
       
       #endregion
       #endregion

    
	}
}
