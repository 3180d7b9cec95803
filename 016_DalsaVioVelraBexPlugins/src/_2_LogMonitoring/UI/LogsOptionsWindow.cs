/*
 * Dialog for editing log monitoring options. It copies three values from the given parameters into
 * its own MonitoringParameters, shows that separate object in a property grid and exposes it
 * through Options. OK and Cancel set the dialog result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.Monitoring;

namespace DalsaVio.VelraBex.Plugins._2_LogMonitoring.UI
{
	public sealed class LogsOptionsWindow : SkyForm
	{
		private Panel panel1;

		private ButtonEx buttonOK;

		private ButtonEx buttonCancel;

		private Container components;

		private PropertyGridView propertyGridView1;

		public PropertyGridView PropertyGridView1
		{
			get
			{
				return propertyGridView1;
			}
			set
			{
				propertyGridView1 = value;
			}
		}

		public MonitoringParameters Options => _options;

		private MonitoringParameters _options = new MonitoringParameters();

		/// <summary>
		/// A null argument leaves the grid without an object and Options at its defaults. An
		/// exception while copying is reported through Logger, and the window is still built.
		/// </summary>
		public LogsOptionsWindow(MonitoringParameters monitoringParameters)
		{
			InitializeComponent();
			DalsavioLoadComponent();
			try
			{
				if (monitoringParameters != null)
				{
					_options.AlertsPerPage = monitoringParameters.AlertsPerPage;
					_options.AlertMonitoringInterval = monitoringParameters.AlertMonitoringInterval;
					_options.EnableAdvancedFilters = monitoringParameters.EnableAdvancedFilters;
					propertyGridView1.Object = _options;
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(LogsOptionsWindow));
			panel1 = new Panel();
			buttonOK = new ButtonEx();
			buttonCancel = new ButtonEx();
			propertyGridView1 = new PropertyGridView();
			panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)propertyGridView1).BeginInit();
			SuspendLayout();
			panel1.Controls.Add(buttonOK);
			panel1.Controls.Add(buttonCancel);
			panel1.Dock = DockStyle.Bottom;
			panel1.Location = new Point(0, 98);
			panel1.Name = "panel1";
			panel1.Size = new Size(413, 50);
			panel1.TabIndex = 3;
			buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonOK.DialogResult = DialogResult.OK;
			buttonOK.ImeMode = ImeMode.NoControl;
			buttonOK.Location = new Point(215, 10);
			buttonOK.Name = "buttonOK";
			buttonOK.Size = new Size(90, 28);
			buttonOK.TabIndex = 2;
			buttonOK.Text = "OK";
			buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.ImeMode = ImeMode.NoControl;
			buttonCancel.Location = new Point(311, 10);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new Size(90, 28);
			buttonCancel.TabIndex = 3;
			buttonCancel.Text = "Cancel";
			propertyGridView1.AutoResizeLastColumn = false;
			propertyGridView1.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
			propertyGridView1.CanBrowseItem = null;
			propertyGridView1.Categories = (System.Collections.ArrayList)componentResourceManager.GetObject("propertyGridView1.Categories");
			propertyGridView1.ColumnHeaderHeight = 0;
			propertyGridView1.Dock = DockStyle.Fill;
			propertyGridView1.DrawHorizontalGridLines = false;
			propertyGridView1.Items = (System.Collections.ArrayList)componentResourceManager.GetObject("propertyGridView1.Items");
			propertyGridView1.Location = new Point(0, 0);
			propertyGridView1.Module = -1L;
			propertyGridView1.Name = "propertyGridView1";
			propertyGridView1.Padding = new Padding(1);
			propertyGridView1.Size = new Size(413, 98);
			propertyGridView1.TabIndex = 4;
			propertyGridView1.TextBoxLimit = 1024;
			base.AcceptButton = buttonOK;
			base.AutoScaleDimensions = new SizeF(7f, 15f);
			base.CancelButton = buttonCancel;
			base.ClientSize = new Size(413, 148);
			base.Controls.Add(propertyGridView1);
			base.Controls.Add(panel1);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "LogsOptionsWindow";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterParent;
			panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)propertyGridView1).EndInit();
			ResumeLayout(false);
		}

		/// <summary>
		/// Runs after InitializeComponent and replaces the designer's fixed button captions with
		/// localized strings.
		/// </summary>
		private void DalsavioLoadComponent()
		{
			buttonOK.Text = Messages.GetString("__g_button_ok__");
			buttonCancel.Text = Messages.GetString("__g_button_cancel__");
		}
	}
}
