/*
 * Shows a picker panel that lists network interfaces, filters them by the search box, and hands
 * the chosen ones back through _selected. On Load, the interface list is queried once into
 * _interface and then displayed. After that, each search keystroke rebuilds the rows from that
 * cache without querying again. The OK button is enabled only when the selection fits the
 * MultiSelection mode. OK adds each selected line's NetInterfaceInfo to _selected before the base
 * handler runs, and Cancel empties the list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio.VelraBex._Types;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio._Types;


namespace DalsaVio.VelraBex.Wizards
{
    public partial class NetWorkInterfaceEditor : BasePanelOkCancel
    {
	/// <summary>
	/// With the default of false, exactly one line must be selected before OK is enabled.
	/// </summary>
	private bool _multiselection = false;
	
	[System.ComponentModel.Browsable(false)]
	public bool MultiSelection
	{
	    get
	    {
		return _multiselection;
	    }
	    set
	    {
		_multiselection = value;
	    }	    
	}


	/// <summary>
	/// For example, with multiselection off, selecting two lines gives false; with it on, two lines
	/// give true. No selection gives false in either mode.
	/// </summary>
	private bool SelectedRequired
	{
	    get
	    {
		if (listViewPanelEditor.SelectedLines != null)
		{
		    if ((_multiselection && listViewPanelEditor.SelectedLines.Count > 0) ||
			(false == _multiselection && listViewPanelEditor.SelectedLines.Count == 1))
		    {
			return true;
		    }
		}
		return false;
	    }
	}
	
        /// <summary>
        /// This cache is filled by ReloadList at load time and read by DisplayData on every filter
        /// change.
        /// </summary>
        private List<NetInterfaceInfo> _interface = new List<NetInterfaceInfo>();
	/// <summary>
	/// The caller reads this after the panel closes. It is filled only by the OK handler and
	/// emptied by Cancel.
	/// </summary>
	internal List<NetInterfaceInfo> _selected = new List<NetInterfaceInfo>();
	
		
	private InterfaceMonitor _request = new InterfaceMonitor();

	public NetWorkInterfaceEditor()
        {
            InitializeComponent();
            DalsavioLoadComponent();
        }

        private void DalsavioLoadComponent()
        {
	    // OK starts disabled and stays that way until a selection change passes the
	    // SelectedRequired check.
	    ButtonOKEnabled = false;
	    ImageIndex = 19;
	    GroupBoxLabel = Messages.GetString("__g_group_networkinterface__");
	    listViewColumnExInterface.Text = Messages.GetString("__g_column_name__");
	    labelSearch.Text = Messages.GetString("__g_label_search__");       
	}

        private void ReloadList()
        {
            try
            {
                // If the query fails, the error is logged and display continues with the cache as
                // it stands.
                _request.FillInterfacesList(_interface);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.CONSOLE);
            }
        }

        private void DisplayData(string filter)
        {
            try
            {
                // Both the rows and the selection are cleared, so no selection from an earlier
                // filter survives a rebuild.
                listViewPanelEditor.Lines.Clear();
                listViewPanelEditor.SelectedLines.Clear();
                listViewPanelEditor.BeginInit();
                foreach (NetInterfaceInfo intf in _interface)
                {
                    // This is a case-insensitive substring match. An empty filter matches every
                    // name, because IndexOf("") returns 0; the filter "eth" matches "Ethernet 2".
                    if (intf.Name.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) >= 0)
                    {
                        // The line is created against listViewPanelEditor.Lines with intf
                        // attached.
                        ListViewLineEx line = new ListViewLineEx(
                            1, 
                            listViewPanelEditor.Lines, 
                            intf);
                        line.Items.Add(new ListViewItemEx("Name", eItemInfo.Text));
                    }
                }
                listViewPanelEditor.EndRefresh();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.CONSOLE);
            }
        }

        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            try
            {
                DisplayData(textBoxSearch.Text);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.CONSOLE);
            }
        }

        private void listViewPanelEditor_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // This is re-evaluated on every selection change, so deselecting lines disables OK
                // again.
                base.ButtonOKEnabled = SelectedRequired;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.CONSOLE);
            }
        }

        private void NetWorkInterfaceEditor_Load(object sender, EventArgs e)
        {
            try
            {
                // The cache must be loaded before the display step, which then applies whatever is
                // already in the search box.
                ReloadList();
                DisplayData(textBoxSearch.Text);
            }
            catch (Exception ex)
            {
		// Load failures go to the user at critical severity, not only to the console.
		Logger.Instance.LogUserMessage(ex.Message,eMessageSeverity.CRITICAL);
            }
        }

        protected override void buttonExOk_Click(object sender, EventArgs e)
        {
            // Lines that are null or whose Tag is not a NetInterfaceInfo are skipped.
            foreach (ListViewLineEx line in listViewPanelEditor.SelectedLines)
            {
                if (line != null)
                {
                    NetInterfaceInfo ni = line.Tag as NetInterfaceInfo;
                    if (ni != null)
                    {
                        _selected.Add(ni);
                    }

                }
            }

            base.buttonExOk_Click(sender, e);
        }

        protected override void buttonExCancel_Click(object sender, EventArgs e)
        {
            // Clearing here ensures the caller sees an empty selection after a cancel.
            _selected.Clear();
            base.buttonExCancel_Click(sender, e);
        }
    }
}
