/*
 * Provides a modal port picker for firewall rules in a property grid, plus two small helper types.
 * PortsTypeEditor opens PortEditor only when the edited instance is a NetworkFirewallRule, passing
 * that rule's OverIp collection. PortEditor's static constructor fills one static service list
 * from an embedded text resource, and every editor instance shares that list. Each time the dialog
 * loads, it unchecks every service and lists the ones that pass its protocol and search filters.
 * Add or Replace then copies the ports of the checked services into the caller's collection in
 * place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Images;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio.ComponentModel;
using DalsaVio.Networking;
using DalsaVio.Networking.Helper;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.CommonConfiguration.TypeConverters;
using DalsaVio.VelraBex.Types.CommonConfiguration.UITypeEditors;
using DalsaVio.VelraBex.Types.CommonTypesConfiguration;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents.NetworkFirewallRuleMembers;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents.Utils;
using NetworkFirewallRuleMembers = DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents.NetworkFirewallRuleMembers;
using GroupBox = DalsaVio._Controls.GroupBox;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents.NetworkFirewallRuleMembers
{
	#region NetworkServiceCollection
	[SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
	public sealed class NetworkServiceCollection : DalsaVioCollectionBase
	{
		#region attributes

		/// <summary>
		/// Back-reference to the owning rule, stored and returned without any checks.
		/// </summary>
		private NetworkFirewallRule _parentRule;

		#endregion

		#region public properties

		[Browsable(false)]
		public NetworkFirewallRule ParentRule
		{
			get
			{
				return _parentRule;
			}
			set
			{
				_parentRule = value;
			}
		}

		#endregion        
	}
	#endregion
}

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents.NetworkFirewallRuleMembers
{
	#region PortsTypeEditor

	[System.Security.SecurityCritical]
	public class PortsTypeEditor : UITypeEditor
	{
		/// <summary>
		/// Shows the dialog only for a NetworkFirewallRule instance and returns null on Cancel.
		/// Otherwise the base editor hands back the same value, which the dialog may already have
		/// changed in place.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider == null)
			{
				return null;
			}

			IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

			NetworkFirewallRule f = context != null ? context.Instance as NetworkFirewallRule : null;
			if (f != null)
			{
				using (Ports.PortEditor dlg = new Ports.PortEditor(value as Ports.PortsCollection, f.OverIp))
				{
					if (service.ShowDialog(dlg) == DialogResult.Cancel)
					{
						return null;
					}
				}
			}

			return base.EditValue(context, provider, value);
		}

		/// <summary>
		/// Modal style makes the property grid show an ellipsis button that calls EditValue.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return base.GetPaintValueSupported(context);
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			base.PaintValue(e);
		}
	}
	#endregion

	#region TypesMap

	public sealed class TypesMap
	{
		#region attributes

		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "str")]
		private string _strType = string.Empty;

		private Type _tType;

		private int _type;

		/// <summary>
		/// The constructor does not set this, so it stays null until assigned through CodesTable.
		/// </summary>
		private ArrayList _CodesTable;

		#endregion

		#region CTORS

		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "str")]
		public TypesMap(string strType, Type type, int value)
		{
			this._strType = strType;
			_tType = type;
			_type = value;
		}

		#endregion

		#region PublicProperties
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Str")]
		public string StrType
		{
			get
			{
				return _strType;
			}
		}

		public Type TType
		{
			get
			{
				return _tType;
			}
		}

		public int IType
		{
			get
			{
				return _type;
			}
		}

		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
		public ArrayList CodesTable
		{
			get
			{
				return _CodesTable;
			}
			set
			{
				_CodesTable = value;
			}
		}

		#endregion
	}
	#endregion
}

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports
{
	#region PortEditor

	public class PortEditor : SkyForm
	{
		#region attributes

		private IContainer components;
		private Panel panelButtons;
		private Panel panelMain;
		private GroupBoxContainer groupBoxContainer1;
		private GroupBox groupBox1;
		private Panel panelGroupBox;
		private Panel panel1;
		private TextBox textBox1;
		private Label label1;
		private ButtonEx _buttonExCancel;
		/// <summary>
		/// Edited in place by Add and Replace; when it is null, both buttons just close the dialog.
		/// </summary>
		private readonly PortsCollection _portsToEdit;
		/// <summary>
		/// Picks which protocols' services are listed; null is treated the same as a collection
		/// containing value 1, so only tcp services are shown.
		/// </summary>
		private readonly OverIPCollection _overIP;
		private PropertyListView _propertyListView1;
		private ButtonEx _buttonExReplace;
		private ListViewColumnEx _listViewColumnExName;
		private ListViewColumnEx _listViewColumnExPort;
		private ListViewColumnEx _listViewColumnExProtocol;
		private ListViewColumnEx _listViewColumnExDescription;
		private ListViewColumnEx _listViewColumnEx1;
		private ButtonEx _buttonExAdd;

		#endregion

		#region constructor/destructor

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		[SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "System.Windows.Forms.Control.set_Text(System.String)"), SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaVio._Controls.GroupBox.set_Label(System.String)"), SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaVio._Controls.ListViewColumnEx.set_Text(System.String)")]
		private void InitializeComponent()
		{
			panelButtons = new Panel();
			_buttonExAdd = new ButtonEx();
			_buttonExReplace = new ButtonEx();
			_buttonExCancel = new ButtonEx();
			panelMain = new Panel();
			groupBoxContainer1 = new GroupBoxContainer();
			groupBox1 = new GroupBox();
			panelGroupBox = new Panel();
			_propertyListView1 = new PropertyListView();
			_listViewColumnEx1 = new ListViewColumnEx();
			_listViewColumnExName = new ListViewColumnEx();
			_listViewColumnExProtocol = new ListViewColumnEx();
			_listViewColumnExPort = new ListViewColumnEx();
			_listViewColumnExDescription = new ListViewColumnEx();
			panel1 = new Panel();
			label1 = new Label();
			textBox1 = new TextBox();
			panelButtons.SuspendLayout();
			panelMain.SuspendLayout();
			((Control)(groupBoxContainer1)).SuspendLayout();
			((Control)(groupBox1)).SuspendLayout();
			panelGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(_propertyListView1)).BeginInit();
			panel1.SuspendLayout();
			SuspendLayout();
			//
			// panelButtons
			//
			panelButtons.Controls.Add(_buttonExAdd);
			panelButtons.Controls.Add(_buttonExReplace);
			panelButtons.Controls.Add(_buttonExCancel);
			panelButtons.Dock = DockStyle.Bottom;
			panelButtons.Location = new Point(0, 356);
			panelButtons.Name = "panelButtons";
			panelButtons.Padding = new Padding(0, 0, 0, 5);
			panelButtons.Size = new Size(565, 40);
			panelButtons.TabIndex = 0;
			//
			// _buttonExAdd
			//
			_buttonExAdd.Anchor = (((AnchorStyles.Bottom | AnchorStyles.Right)));
			_buttonExAdd.DialogResult = DialogResult.OK;
			_buttonExAdd.ImeMode = ImeMode.NoControl;
			_buttonExAdd.Location = new Point(268, 3);
			_buttonExAdd.Name = "_buttonExAdd";
			_buttonExAdd.Size = new Size(90, 29);
			_buttonExAdd.TabIndex = 1;
			_buttonExAdd.Text = "&Add";
			_buttonExAdd.Click += new EventHandler(buttonExAdd_Click);
			//
			// _buttonExReplace
			//
			_buttonExReplace.Anchor = (((AnchorStyles.Bottom | AnchorStyles.Right)));
			_buttonExReplace.DialogResult = DialogResult.OK;
			_buttonExReplace.ImeMode = ImeMode.NoControl;
			_buttonExReplace.Location = new Point(364, 3);
			_buttonExReplace.Name = "_buttonExReplace";
			_buttonExReplace.Size = new Size(90, 29);
			_buttonExReplace.TabIndex = 1;
			_buttonExReplace.Text = "&Replace";
			_buttonExReplace.Click += new EventHandler(ButtonExReplace_Click);
			//
			// _buttonExCancel
			//
			_buttonExCancel.Anchor = (((AnchorStyles.Bottom | AnchorStyles.Right)));
			_buttonExCancel.DialogResult = DialogResult.Cancel;
			_buttonExCancel.ImeMode = ImeMode.NoControl;
			_buttonExCancel.Location = new Point(460, 3);
			_buttonExCancel.Name = "_buttonExCancel";
			_buttonExCancel.Size = new Size(90, 29);
			_buttonExCancel.TabIndex = 2;
			_buttonExCancel.Text = "&Cancel";
			_buttonExCancel.Click += new EventHandler(buttonExCancel_Click);
			//
			// panelMain
			//
			panelMain.Controls.Add(groupBoxContainer1);
			panelMain.Dock = DockStyle.Fill;
			panelMain.Location = new Point(0, 0);
			panelMain.Name = "panelMain";
			panelMain.Size = new Size(565, 356);
			panelMain.TabIndex = 1;
			//
			// groupBoxContainer1
			//
			((Control)(groupBoxContainer1)).Controls.Add(groupBox1);
			groupBoxContainer1.Dock = DockStyle.Fill;
			groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			groupBoxContainer1.GroupBoxes.AddRange(new GroupBox[] {
			((GroupBox)(groupBox1))});
			groupBoxContainer1.Location = new Point(0, 0);
			groupBoxContainer1.Name = "groupBoxContainer1";
			groupBoxContainer1.Size = new Size(565, 356);
			groupBoxContainer1.TabIndex = 0;
			//
			// groupBox1
			//
			groupBox1.Control = panelGroupBox;
			((Control)(groupBox1)).Controls.Add(panelGroupBox);
			groupBox1.Image = Shared.generic_network_port;
			groupBox1.Label = "Ports";
			((Control)(groupBox1)).Location = new Point(0, 0);
			((Control)(groupBox1)).Name = "groupBox1";
			((Control)(groupBox1)).Size = new Size(565, 356);
			((Control)(groupBox1)).TabIndex = 1;
			//
			// panelGroupBox
			//
			panelGroupBox.Anchor = ((AnchorStyles)(((((AnchorStyles.Top | AnchorStyles.Bottom)
			| AnchorStyles.Left)
			| AnchorStyles.Right))));
			panelGroupBox.Controls.Add(_propertyListView1);
			panelGroupBox.Controls.Add(panel1);
			panelGroupBox.Location = new Point(12, 32);
			panelGroupBox.Name = "panelGroupBox";
			panelGroupBox.Padding = new Padding(3);
			panelGroupBox.Size = new Size(541, 320);
			panelGroupBox.TabIndex = 0;
			//
			// _propertyListView1
			//
			_propertyListView1.AutoResizeLastColumn = false;
			((Control)(_propertyListView1)).BackColor = Colors.Window;
			_propertyListView1.CanBrowseItem = null;
			_propertyListView1.Columns.AddRange(new ListViewColumnEx[] {
			((ListViewColumnEx)(_listViewColumnEx1)),
			((ListViewColumnEx)(_listViewColumnExName)),
			((ListViewColumnEx)(_listViewColumnExProtocol)),
			((ListViewColumnEx)(_listViewColumnExPort)),
			((ListViewColumnEx)(_listViewColumnExDescription))});
			((Control)(_propertyListView1)).Cursor = Cursors.Default;
			((Control)(_propertyListView1)).Dock = DockStyle.Fill;
			((Control)(_propertyListView1)).Location = new Point(3, 35);
			_propertyListView1.Module = 0;
			((Control)(_propertyListView1)).Name = "_propertyListView1";
			_propertyListView1.Object = null;
			((Control)(_propertyListView1)).Padding = new Padding(1, 24, 1, 1);
			((Control)(_propertyListView1)).Size = new Size(535, 282);
			((Control)(_propertyListView1)).TabIndex = 5;
			_propertyListView1.TextBoxLimit = 1024;
			//
			// _listViewColumnEx1
			//
			_listViewColumnEx1.ImageName = "generic_notification_enabled";
			_listViewColumnEx1.VisibleIndex = 0;
			_listViewColumnEx1.Width = 22;
			//
			// _listViewColumnExName
			//
			_listViewColumnExName.ImageName = "policy_application_path";
			_listViewColumnExName.Text = "Name";
			_listViewColumnExName.VisibleIndex = 1;
			_listViewColumnExName.Width = 80;
			//
			// _listViewColumnExProtocol
			//
			_listViewColumnExProtocol.ImageName = "generic_network_network";
			_listViewColumnExProtocol.Text = "Protocol";
			_listViewColumnExProtocol.VisibleIndex = 2;
			_listViewColumnExProtocol.Width = 80;
			//
			// _listViewColumnExPort
			//
			_listViewColumnExPort.ImageName = "generic_network_port";
			_listViewColumnExPort.Text = "Details";
			_listViewColumnExPort.VisibleIndex = 3;
			_listViewColumnExPort.Width = 80;
			//
			// _listViewColumnExDescription
			//
			_listViewColumnExDescription.ImageName = "generic_notification_comment";
			_listViewColumnExDescription.Text = "Description";
			_listViewColumnExDescription.VisibleIndex = 4;
			_listViewColumnExDescription.Width = 250;
			//
			// panel1
			//
			panel1.Controls.Add(label1);
			panel1.Controls.Add(textBox1);
			panel1.Dock = DockStyle.Top;
			panel1.Location = new Point(3, 3);
			panel1.Name = "panel1";
			panel1.Size = new Size(535, 32);
			panel1.TabIndex = 0;
			//
			// label1
			//
			label1.ImeMode = ImeMode.NoControl;
			label1.Location = new Point(5, 7);
			label1.Name = "label1";
			label1.Size = new Size(93, 20);
			label1.TabIndex = 1;
			label1.Text = "Search :";
			//
			// textBox1
			//
			textBox1.Anchor = ((((AnchorStyles.Top
			| AnchorStyles.Left)
			| AnchorStyles.Right)));
			textBox1.BorderStyle = BorderStyle.FixedSingle;
			textBox1.Location = new Point(103, 3);
			textBox1.Name = "textBox1";
			textBox1.Size = new Size(432, 23);
			textBox1.TabIndex = 0;
			textBox1.TextChanged += textBox1_TextChanged;
			//
			// PortEditor
			//
			AcceptButton = _buttonExAdd;
			AutoScaleDimensions = new SizeF(7f, 15f);
			CancelButton = _buttonExCancel;
			ClientSize = new Size(565, 396);
			Controls.Add(panelMain);
			Controls.Add(panelButtons);
			MaximizeBox = false;
			MinimizeBox = false;
			MinimumSize = new Size(576, 369);
			Name = "PortEditor";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Activated += new EventHandler(PortEditor_Activated);
			Load += new EventHandler(NetworkPortsEditor_Load);
			panelButtons.ResumeLayout(false);
			panelMain.ResumeLayout(false);
			((Control)(groupBoxContainer1)).ResumeLayout(false);
			((Control)(groupBox1)).ResumeLayout(false);
			panelGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(_propertyListView1)).EndInit();
			panel1.ResumeLayout(false);
			panel1.PerformLayout();
			ResumeLayout(false);
		}
		#endregion

		#endregion

		#region CTORS   
		/// <summary>
		/// InitializeComponent must run first, because the column fields used below are created
		/// there.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "overip")]
		public PortEditor(PortsCollection ports, OverIPCollection overip)
		{
			InitializeComponent();

			_portsToEdit = ports;
			_overIP = overip;

			// Hides the first column and the Protocol column; the Load handler also sets the
			// Protocol column's Visible to false.
			_listViewColumnEx1.Invisible = true;
			_listViewColumnExProtocol.Invisible = true;
		}

		/// <summary>
		/// Without an over-IP collection, DisplayService falls to its null branch and lists only
		/// tcp services.
		/// </summary>
		public PortEditor(PortsCollection ports)
			: this(ports, null)
		{
		}
		#endregion

		#region attributes

		/// <summary>
		/// Shared by all dialogs, so check marks set on services persist between openings until the
		/// Load handler clears them.
		/// </summary>
		private static readonly NetworkServiceCollection NetworkServices;

		#endregion

		#region static constructor

		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static PortEditor()
		{
			// The collection must exist before BuildServicesHashTable appends to it.
			NetworkServices = new NetworkServiceCollection();

			BuildServicesHashTable();
		}

		#endregion

		#region overrides

		/// <summary>
		/// Replaces the designer's literal texts with localized strings once the component loads.
		/// </summary>
		protected override void DalsavioLoadComponent(object sender, EventArgs e)
		{
			base.DalsavioLoadComponent(sender, e);

			label1.Text = Messages.GetString("__g_label_search__", true);
			_buttonExAdd.Text = Messages.GetString("__g_button_add__", true);
			_buttonExReplace.Text = Messages.GetString("__g_button_replace__", true);
			_buttonExCancel.Text = Messages.GetString("__g_button_cancel__", true);

			_listViewColumnExName.Text = Messages.GetString("__g_column_name__", true);
			_listViewColumnExPort.Text = Messages.GetString("__g_column_port__", true);
			_listViewColumnExProtocol.Text = Messages.GetString("__g_column_protocol__", true);
			_listViewColumnExDescription.Text = Messages.GetString("__g_column_description__", true);

			groupBox1.Label = Messages.GetString("__g_groupbox_porteditor__", true);
		}
		#endregion

		#region load NetworkSideServices

		private static void BuildServicesHashTable()
		{
			LoadServicesFile();
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public static void LoadServicesFile()
		{
			try
			{
				using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports.services.txt"))
				{
					StreamReader reader = new StreamReader(stream);

					while (true)
					{
						string line = reader.ReadLine();

						// ReadLine returns null at end of stream, so this covers both the end and
						// a blank line; any lines after the first blank one are never read.
						if (string.IsNullOrEmpty(line)) break;

						NetworkServices.Add(NetworkService.FromString(line));
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Dialog, false);
			}
		}

		#endregion

		#region putting the services to GUI

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void DisplayServices()
		{
			try
			{
				// DisplayService is passed as the per-service callback, so filtering and row
				// creation happen there.
				FirewallPanel.DisplayServices(DisplayService, _propertyListView1, NetworkServices);
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Dialog, false);
			}            
		}

		/// <summary>
		/// Compares in the current culture while ignoring case. An empty needle matches any string,
		/// and the haystack must not be null.
		/// </summary>
		private static bool CaseInsensitiveContains(string haystack, string needle)
		{
			return haystack.IndexOf(needle, StringComparison.CurrentCultureIgnoreCase) != -1;
		}

		private void DisplayService(NetworkService service)
		{
			if (service == null) return;

			// Protocol filter: value 6 in the over-IP collection admits tcp, 17 admits udp, and 1
			// or a null collection admits tcp. For example, a collection holding only 17 lists udp
			// services alone, and one holding 6 and 17 lists both.
			if (OverXXProtocol.IsOverXX(_overIP, 6) && string.Equals(service.Protocol, "tcp", StringComparison.OrdinalIgnoreCase)
				|| OverXXProtocol.IsOverXX(_overIP, 17) && string.Equals(service.Protocol, "udp", StringComparison.OrdinalIgnoreCase)
				|| (OverXXProtocol.IsOverXX(_overIP, 1) || _overIP == null) && string.Equals(service.Protocol, "tcp", StringComparison.OrdinalIgnoreCase))
			{
				// Trimmed, so a search of only spaces counts as empty and shows every service that
				// passes the protocol filter.
				string searchText = textBox1.Text.Trim();

				// A service matches on its name, its description or the text of any one of its
				// source ports.
				if (String.IsNullOrEmpty(searchText)
					|| CaseInsensitiveContains(service.Name, searchText)
					|| CaseInsensitiveContains(service.Description, searchText)
					|| service.PortSRC.Cast<Port>().Any(p => CaseInsensitiveContains(p.Port1, searchText)))
				{
					// Items are added in the same order as the columns. Only the Checked cell is
					// editable; the other cells are read-only.
					var line = new ListViewLineEx(7, _propertyListView1.Lines, service);
					line.Items.Add(new ListViewItemEx("Checked"));
					line.Items.Add(new ListViewItemEx("Name", eItemInfo.ReadOnly, false));
					line.Items.Add(new ListViewItemEx("Protocol", eItemInfo.ReadOnly, false));
					line.Items.Add(new ListViewItemEx("PortSRC", eItemInfo.ReadOnly, false));
					line.Items.Add(new ListViewItemEx("Description", eItemInfo.ReadOnly, false));
				}
			}
		}

		#endregion
		#region events

		/// <summary>
		/// The button's DialogResult is OK, so after Close the type editor does not return null.
		/// </summary>
		private void buttonExAdd_Click(object sender, EventArgs e)
		{
			if (_portsToEdit != null)
			{
				AddCheckedPorts(NetworkServices);
			}

			Close();
		}

		/// <summary>
		/// Clears first, so if no service is checked the collection ends up empty.
		/// </summary>
		private void ButtonExReplace_Click(object sender, EventArgs e)
		{
			if (_portsToEdit != null)
			{
				_portsToEdit.Clear();
				AddCheckedPorts(NetworkServices);
			}

			Close();
		}

		/// <summary>
		/// Each port of a checked service is copied with the Port copy constructor and stamped with
		/// the service's name and description. Ports already in the collection are not compared, so
		/// adding the same service twice yields duplicates.
		/// </summary>
		private void AddCheckedPorts(NetworkServiceCollection services)
		{
			foreach (NetworkService service in services)
			{
				if (service.Checked == ECheckedUnchecked.Checked)
				{
					foreach (Port port in service.PortSRC)
					{
						Port newPort = new Port(port);
						newPort.SName = service.Name;
						newPort.SDescription = service.Description;
						_portsToEdit.Add(newPort);
					}
				}
			}
		}

		private void buttonExCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Rebuilds the list on every keystroke so that it always matches the current search text.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void textBox1_TextChanged(object sender, EventArgs e)
		{
			try
			{
				DisplayServices();
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Dialog, false);
			}
		}

		/// <summary>
		/// Unchecks everything, because the shared static list still carries the check marks from
		/// the previous dialog.
		/// </summary>
		private void NetworkPortsEditor_Load(object sender, EventArgs e)
		{
			foreach (NetworkService networkService in NetworkServices)
			{
				networkService.Checked = ECheckedUnchecked.Unchecked;
			}

			_listViewColumnExProtocol.Visible = false;

			DisplayServices();
		}

		/// <summary>
		/// Puts the cursor in the search box each time the form is activated, so the user can type
		/// at once.
		/// </summary>
		private void PortEditor_Activated(object sender, EventArgs e)
		{
			textBox1.Focus();
		}
		#endregion
	}
	#endregion
}

namespace DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.Ports
{
	#region DstPortCollectionTypeConverter

	public sealed class DstPortCollectionTypeConverter : PortsCollectionTypeConverter
	{
		/// <summary>
		/// Context and culture are ignored. A value that is not a string is passed on as null.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
		{
			return PortsCollection.ConvertFrom(typeof(DstPortCollection), value as string, false);
		}
	}
	#endregion
}
