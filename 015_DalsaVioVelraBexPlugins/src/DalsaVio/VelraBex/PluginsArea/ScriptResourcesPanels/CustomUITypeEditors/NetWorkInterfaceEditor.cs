/*
 * Shows network interface names read from a database log table in a dialog, lets the user filter
 * them by name and pick one or several, and hands the choice to property-grid editors. On load,
 * InterfaceMonitor.FillInterfacesList refills the shared _interface list, DisplayData rebuilds the
 * list view from it, and each selection change enables OK through SelectedRequired. Pressing OK
 * appends the chosen objects to _selected, which SingleNetInterfaceUIEditor reads to return the
 * first name. MultiNetInterfaceUIEditor edits a NetInterfaceCollection through another dialog,
 * SKTestTypeConverter maps Guids to names from a static list, and TestUserADUITypeEditor fills a
 * property from a directory search result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DalsaVio._Controls;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.Network;
using DalsaVio.VelraBex.Directory;
using DalsaVio.VelraBex._Types;
using NetInterfaceInfo = DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.Network.NetInterfaceInfo;
using NetInterfaceCollection = DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes.Network.NetInterfaceCollection;

namespace DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels.CustomUITypeEditors
{
    public class NetWorkInterfaceEditor : BasePanelOkCancel
    {        
        /// <summary>
        /// Starts false, so unless MultiSelection is set, OK needs exactly one selected line.
        /// </summary>
        private bool _multiselection;
        private IContainer components;
        private Panel panelBase;
        private Panel panelTop;
        private TextBox textBoxSearch;
        private Label labelSearch;
        private ListViewEx listViewPanelEditor;
        private ListViewColumnEx listViewColumnExInterface;

        [System.ComponentModel.Browsable(false)]
        public bool MultiSelection
        {
            get { return _multiselection; }
            set { _multiselection = value; }
        }

        /// <summary>
        /// Decides whether OK may be enabled: with multi-selection on, one or more selected lines
        /// suffice; with it off, exactly one is needed. For example, two selected lines with
        /// MultiSelection false give false. A null SelectedLines also gives false.
        /// </summary>
        private bool SelectedRequired
        {
            get
            {
                if (listViewPanelEditor.SelectedLines != null)
                {
                    // && binds tighter than ||, so these are two alternative conditions, one per
                    // selection mode.
                    if (_multiselection && listViewPanelEditor.SelectedLines.Count > 0 || !_multiselection && listViewPanelEditor.SelectedLines.Count == 1)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Filled by _request in ReloadList and read by DisplayData on every filter change, so
        /// filtering never queries the database again.
        /// </summary>
        private List<NetInterfaceInfo> _interface = new List<NetInterfaceInfo>();
        /// <summary>
        /// Internal so SingleNetInterfaceUIEditor can read the result after the dialog closes;
        /// buttonExOk_Click adds to it and buttonExCancel_Click empties it.
        /// </summary>
        internal List<NetInterfaceInfo> _selected = new List<NetInterfaceInfo>();
        private InterfaceMonitor _request = new InterfaceMonitor();

        #region Public Method

        public NetWorkInterfaceEditor()
        {
            InitializeComponent();
            DalsavioLoadComponent();
        }

        #endregion Public Method

        #region Private Method

        private void DalsavioLoadComponent()
        {
            // OK stays disabled until a selection satisfies SelectedRequired.
            ButtonOKEnabled = false;
            Image = _Resources.Shared.generic_network_network_large;
            GroupBoxLabel = Messages.GetString("__g_group_networkinterface__", true);
            listViewColumnExInterface.Text = Messages.GetString("__g_column_name__", true);
			labelSearch.Text = Messages.GetString("__g_label_search__", true);
        }

        private void ReloadList()
        {
            try
            {
                // The returned status code is not checked; when the monitor bails out before
                // clearing, _interface keeps whatever it held before.
                _request.FillInterfacesList(_interface);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.none, false);
            }
        }

        private void DisplayData(string filter)
        {
            try
            {
                // Both the lines and the selection are cleared, so each keystroke in the search
                // box drops the previous selection.
                listViewPanelEditor.Lines.Clear();
                listViewPanelEditor.SelectedLines.Clear();
                listViewPanelEditor.BeginInit();
                // buttonExOk_Click later reads each selected line's Tag back as a
                // NetInterfaceInfo.
                foreach (NetInterfaceInfo l in _interface)
                {
                    // Case-insensitive substring match; an empty filter matches every name because
                    // IndexOf of an empty string returns 0. For example, "eth" matches "ETH0".
                    if (l.Name.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0)
                        new ListViewLineEx(1, listViewPanelEditor.Lines, l).Items.Add(new ListViewItemEx("Name", eItemInfo.Normal, false));
                }
                // Closes the update begun by BeginInit so the list is redrawn once after all lines
                // are added.
                listViewPanelEditor.EndRefresh();
            }
            catch (Exception ex) { Logger.Instance.ShowException(ex, Logger.eLogMode.none, false); }
        }

        #endregion Private Method

        #region Event

        /// <summary>
        /// Runs on every text change and rebuilds the list from the cached _interface, not from the
        /// database.
        /// </summary>
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            try
            {
                DisplayData(textBoxSearch.Text);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.none, false);
            }
        }

        private void listViewPanelEditor_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                ButtonOKEnabled = SelectedRequired;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.none, false);
            }
        }

        private void NetWorkInterfaceEditor_Load(object sender, EventArgs e)
        {
            try
            {
                // The list must be loaded before DisplayData, which only reads _interface.
                ReloadList();               
                DisplayData(textBoxSearch.Text);
            }
            catch (Exception ex)
            {
                // Unlike the other handlers, a load failure is reported as an error message for
                // the user.
                Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.Error);
            }
        }

        #endregion Event

        #region IHM

        /// <summary>
        /// Collects the objects behind the selected lines, skipping lines whose Tag is not a
        /// NetInterfaceInfo, then sets DialogResult to OK, which closes the modal dialog.
        /// </summary>
        protected override void buttonExOk_Click(object sender, EventArgs e)
        {
            foreach (ListViewLineEx item in listViewPanelEditor.SelectedLines)
            {
                if (item != null)
                {
                    NetInterfaceInfo selectedItem = item.Tag as NetInterfaceInfo;
                    if (selectedItem != null)
                        _selected.Add(selectedItem);
                    }
                }
            DialogResult = DialogResult.OK;            
        }

        protected override void buttonExCancel_Click(object sender, EventArgs e)
        {            
            // Emptying the result means a caller reading _selected after cancelling finds nothing.
            _selected.Clear();
        }
             
        #endregion IHM

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a search bar docked above a list with one column, all inside
        /// panelBase, which becomes the base class's GroupBoxControl.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelBase = new Panel();
            this.listViewPanelEditor = new ListViewEx();
            this.listViewColumnExInterface = new ListViewColumnEx();
            this.panelTop = new Panel();
            this.textBoxSearch = new TextBox();
            this.labelSearch = new Label();
            this.panelBase.SuspendLayout();
            ((ISupportInitialize)(this.listViewPanelEditor)).BeginInit();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBase
            // 
            this.panelBase.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelBase.Controls.Add(this.listViewPanelEditor);
            this.panelBase.Controls.Add(this.panelTop);
            this.panelBase.Location = new Point(3, 23);
            this.panelBase.Margin = new Padding(3, 0, 3, 0);
            this.panelBase.Name = "panelBase";
            this.panelBase.Padding = new Padding(3);
            this.panelBase.Size = new Size(751, 343);
            this.panelBase.TabIndex = 2;
            // 
            // listViewPanelEditor
            // 
            this.listViewPanelEditor.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            this.listViewPanelEditor.CanBrowseItem = null;
            this.listViewPanelEditor.Columns.AddRange(new ListViewColumnEx[] { this.listViewColumnExInterface });
            this.listViewPanelEditor.Dock = DockStyle.Fill;
            this.listViewPanelEditor.Location = new Point(3, 29);
            this.listViewPanelEditor.Module = 0L;
            this.listViewPanelEditor.Name = "listViewPanelEditor";
            this.listViewPanelEditor.Object = null;
            this.listViewPanelEditor.Padding = new Padding(1, 20, 1, 1);
            this.listViewPanelEditor.Size = new Size(745, 311);
            this.listViewPanelEditor.TabIndex = 1;
            this.listViewPanelEditor.SelectedIndexChanged += new EventHandler(this.listViewPanelEditor_SelectedIndexChanged);
            // 
            // listViewColumnExInterface
            // 
            this.listViewColumnExInterface.ImageName = "generic_network_network_small";
            this.listViewColumnExInterface.VisibleIndex = 0;
            this.listViewColumnExInterface.Width = 726;
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.textBoxSearch);
            this.panelTop.Controls.Add(this.labelSearch);
            this.panelTop.Dock = DockStyle.Top;
            this.panelTop.Location = new Point(3, 3);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new Size(745, 26);
            this.panelTop.TabIndex = 0;
            // 
            // textBoxSearch
            // 
            this.textBoxSearch.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxSearch.BorderStyle = BorderStyle.FixedSingle;
            this.textBoxSearch.Location = new Point(99, 2);
            this.textBoxSearch.Name = "textBoxSearch";
            this.textBoxSearch.Size = new Size(644, 23);
            this.textBoxSearch.TabIndex = 1;
            this.textBoxSearch.TextChanged += new EventHandler(this.textBox1_TextChanged);
            // 
            // labelSearch
            // 
            this.labelSearch.AutoSize = true;
            this.labelSearch.Location = new Point(9, 5);
            this.labelSearch.Name = "labelSearch";
            this.labelSearch.Size = new Size(42, 15);
            this.labelSearch.TabIndex = 0;
            this.labelSearch.Text = "Search";
            // 
            // NetWorkInterfaceEditor
            // 
            this.ClientSize = new Size(757, 393);
            this.GroupBoxControl = this.panelBase;
            this.Name = "NetWorkInterfaceEditor";
            this.Load += new EventHandler(this.NetWorkInterfaceEditor_Load);
            this.panelBase.ResumeLayout(false);
            ((ISupportInitialize)(this.listViewPanelEditor)).EndInit();
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.ResumeLayout(false);
        }
    }

    #region UITypeNetInterfaceEditor

    public sealed class MultiNetInterfaceUIEditor : NetInterfaceUIEditor
    {
        /// <summary>
        /// A value that is not a NetInterfaceCollection is replaced by a new empty one. On OK the
        /// collection is cleared and refilled from the dialog's InterfaceCollection, dropping
        /// entries with an empty name; on any other result it is returned unchanged. The same
        /// instance is returned in both cases.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            NetInterfaceCollection editNetInterface = value as NetInterfaceCollection;
            if (editNetInterface == null)
                editNetInterface = new NetInterfaceCollection();
            using (NetInterfaceDownListEditor interfaceEdit = new NetInterfaceDownListEditor(editNetInterface))
            {
                if (editorService.ShowDialog(interfaceEdit) == DialogResult.OK)
                {
                    editNetInterface.Clear();
                    foreach (NetInterfaceInfo update in interfaceEdit.InterfaceCollection)
                    {
                        if (!string.IsNullOrEmpty(update.Name))
                            editNetInterface.Add(update);
                    }
                }                
                return editNetInterface;                
            }
        }
    }

    public sealed class SingleNetInterfaceUIEditor : NetInterfaceUIEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            using (NetWorkInterfaceEditor interFaceEdit = new NetWorkInterfaceEditor())
            {
                object editValue = null;
                // Returns null when the dialog is not confirmed or nothing was selected.
                if (editorService.ShowDialog(interFaceEdit) == DialogResult.OK)
                {
                    // Only the first selected interface counts; its name goes through
                    // base.EditValue and the loop stops.
                    foreach (NetInterfaceInfo update in interFaceEdit._selected)
                    {
                        editValue = base.EditValue(context, provider, update.Name);
                        break;
                    }                    
                }
                return editValue;              
            }
        }
    }

    #endregion UITypeNetInterfaceEditor

    #region Monitor

    /// <summary>
    /// Reads the interface names and hashes recorded in the software log table into a
    /// caller-supplied list.
    /// </summary>
    public class InterfaceMonitor : ThreadMonitor
    {
        #region Struct sColumns
        
        private struct sColumnsInterfaces
        {
            public const string net_interface = "log";
        }
        #endregion Struct SColumns

        #region Queries

        /// <summary>
        /// Distinct log texts for rows with action INFO and status NET-INT, sorted; each text holds
        /// name:hash pairs.
        /// </summary>
        private const string query_interface = "SELECT DISTINCT([log]) as [log] FROM db_softwarelog WHERE action='INFO' and status = 'NET-INT' ORDER BY[log]";

        #endregion Queries

        /// <summary>
        /// Returns -1 when the list is null or the database is unreachable (list untouched), -1
        /// also when the select fails or the data set is invalid (list already cleared), 0 on
        /// success, and -2 after logging an exception.
        /// </summary>
        public int FillInterfacesList(List<NetInterfaceInfo> interfaces)
        {
            try
            {
                if (interfaces == null || !CheckDatabaseConnectivity())
                    return -1;

                interfaces.Clear();

                using (DataSet data = new DataSet())
                {
                    if (Connection.ExecuteSelect(data, query_interface))
                    {
                        if (IsValidDataSet(data))
                        {
                            foreach (DataRow row in data.Tables[0].Rows)
                            {
                                string value = string.Empty;
                                if (!row.IsNull(sColumnsInterfaces.net_interface))
                                    value = row[sColumnsInterfaces.net_interface] as string;

                                if (!string.IsNullOrEmpty(value))
                                {
                                    // Tokens alternate name, hash. For example, "eth0:a1:eth1:b2"
                                    // yields eth0 with hash a1 and eth1 with hash b2; an odd
                                    // trailing token builds an object that is never added.
                                    string[] valus = value.Split(':');
                                    NetInterfaceInfo netinterface = null;
                                    bool skip = false;
                                    foreach (string val in valus)
                                    {
                                        if (!skip)
                                        {
                                            netinterface = new NetInterfaceInfo();
                                            netinterface.InterfaceName = val;
                                        }
                                        else
                                        {
                                            netinterface.InterfaceHash = val;
                                            // Duplicates across rows are dropped by Contains,
                                            // which relies on NetInterfaceInfo's equality.
                                            if (!(interfaces.Contains(netinterface)))
                                                interfaces.Add(netinterface);
                                        }

                                        // Flips between the name and hash positions for the next
                                        // token.
                                        skip = !skip;
                                    }

                                }
                            }
                            return 0;
                        }
                    }
                    return -1;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.none, false);
                return -2;
            }
        }
    }
    #endregion Monitor

    /// <summary>
    /// Converts between test Guids and their display names using the static TestsList, and offers
    /// those Guids as the property's standard values.
    /// </summary>
    public class SKTestTypeConverter : CustomTypeConverter
    {
        /// <summary>
        /// Static, so it is shared by every converter instance; it must be set before any
        /// conversion that calls GetStatement, while GetStandardValues alone handles null.
        /// </summary>
        public static ICollection<Types.SKGpo> TestsList { get; set; }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }

        /// <summary>
        /// Linear search returning the first test with a matching Guid, or null.
        /// </summary>
        private static Types.SKGpo GetStatement(Guid value)
        {
            foreach (Types.SKGpo item in TestsList)
            {
                if (item.Guid == value)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// Gives the test's name when found, the localized "(none)" text for Guid.Empty, and an
        /// empty string for any other unknown Guid.
        /// </summary>
        public static string ConvertTo(Guid value, Type type)
        {
            Types.SKGpo stm = GetStatement(value);
            if (stm != null)
                return stm.Name;
            if (value == Guid.Empty)
                return Messages.GetString("(none)", true);
            return string.Empty;
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // The value is cast to Guid and destinationType is ignored, so the result is always
            // the display name.
            return ConvertTo((Guid)value, GetType());
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // Parses the text as a Guid and returns it only when a test with that Guid exists;
            // otherwise Guid.Empty.
            Types.SKGpo stm = GetStatement(new Guid(value as string));
            if (stm == null)
                return Guid.Empty;
            return stm.Guid;
        }

        /// <summary>
        /// The XML form is the Guid string of a known test; an unknown Guid is written as
        /// Guid.Empty.
        /// </summary>
        public override string ConvertToXmlString(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            Types.SKGpo stm = GetStatement((Guid)value);
            if (stm == null)
                return Guid.Empty.ToString();
            return stm.Guid.ToString();
        }

        public override System.ComponentModel.TypeConverter.StandardValuesCollection
            GetStandardValues(ITypeDescriptorContext context)
        {
            // The list offers Guids, which the grid shows through ConvertTo as names; it is empty
            // when TestsList is null.
            System.Collections.ArrayList values = new System.Collections.ArrayList();
            if (TestsList != null)
            {
                foreach (Types.SKGpo item in TestsList)
                {
                    values.Add(item.Guid);
                }
            }
            return new StandardValuesCollection(values);
        }
    }
}
namespace DalsaVio.VelraBex.PluginsArea.ScriptResourcesPanels.CustomUITypeEditors.Editor
{
    /// <summary>
    /// Modal editor that picks a user from a directory search form and stores its distinguished
    /// name.
    /// </summary>
    public sealed class TestUserADUITypeEditor : UITypeEditor
    {       
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (provider == null)
                throw new ArgumentNullException("provider");

            IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            using (Directory.Forms.AdSearchForm directoryForm = new Directory.Forms.AdSearchForm(DirectoryInterface.EDirectoryKindFilters.User))
            {
                // Cancel returns null; any other dialog result is treated as a confirmed search.
                if((editorService.ShowDialog(directoryForm) == DialogResult.Cancel))
                {
                    return null;  
                }
                                
                // The DN is written into the edited TestUserAD's Name directly as well as returned
                // through base.EditValue.
                TestUserAD user = context.Instance as TestUserAD;
                if (user != null)
                    user.Name = directoryForm.SearchResult.DN;
                string value_result = directoryForm.SearchResult.DN;

                return base.EditValue(context, provider, value_result);  
            }
        }      

        /// <summary>
        /// Modal style makes the grid show a button that opens the search form.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// Painting support and drawing are left to the base UITypeEditor.
        /// </summary>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return base.GetPaintValueSupported(context);
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            base.PaintValue(e);
        }
    }
}
