/*
 * A fixed dialog that lets the user pick a time period and edit a MonitoringOptions instance, with
 * OK and Cancel buttons that close it with the matching dialog result. The constructor builds the
 * controls, then replaces the designer's button and group captions with localized text. It then
 * hands the form's own options object to the property grid. Callers read the chosen period through
 * _timeSpanControl and the edited settings through Options after the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DalsaVio._Resources;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Utils;

namespace DalsaVio.VelraBex.Plugins
{
	public sealed class OptionsWindow : DalsaVio._Controls.SkyForm
	{
		#region Declarations
		#region variables
        private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
        private DalsaVio._Controls.GroupBox groupBox1;		
        private DalsaVio.VelraBex._Controls.TimeSpanControl timeSpanControl1;
		private System.Windows.Forms.Panel panel1;
		private DalsaVio._Controls.ButtonEx OK_BUtton;
		private DalsaVio._Controls.ButtonEx Cancel_Button;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private DalsaVio._Controls.PropertyGridView propertyGridView1;

        #endregion
        #region Properties
        /// <summary>
        /// Gives callers direct access to the period control, so they can read or preset its dates
        /// and span.
        /// </summary>
        public DalsaVio.VelraBex._Controls.TimeSpanControl _timeSpanControl
        {
            get
            {
                return timeSpanControl1;
            }
        }
        public DalsaVio._Controls.PropertyGridView PropertyGridView1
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
		public MonitoringOptions Options
		{
			get
			{
				return _options;
			}
		}
        #endregion
        #endregion
		#region Ctor - init methods
        /// <summary>
        /// Created together with the form, so Options never returns null, and this same instance is
        /// the one given to the property grid in the constructor.
        /// </summary>
        MonitoringOptions _options = new MonitoringOptions();
		public OptionsWindow()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Must run after InitializeComponent because it overwrites the captions that method
			// sets; in the other order the designer's fixed English text would remain.
			DalsavioLoadComponent();
			// A failure while binding the options or setting the gradient colours is passed to the
			// logger in message-box mode instead of being thrown, so construction still completes.
			try
			{
				propertyGridView1.Object = _options;
				groupBoxContainer1._GradientColor1 = DalsaVio._Controls.Drawing.Colors.ControlLight;
				groupBoxContainer1._GradientColor2 = DalsaVio._Controls.Drawing.Colors.ControlLightLight;
			}
			catch(Exception ex)
			{
				DalsaVio._Utils.Logger.Instance.ShowException(ex,Logger.eLogMode.MessageBox);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsWindow));
            this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
            this.groupBox1 = new DalsaVio._Controls.GroupBox();
            this.timeSpanControl1 = new DalsaVio.VelraBex._Controls.TimeSpanControl();
			this.panel1 = new System.Windows.Forms.Panel();
			this.OK_BUtton = new DalsaVio._Controls.ButtonEx();
			this.Cancel_Button = new DalsaVio._Controls.ButtonEx();
			this.propertyGridView1 = new DalsaVio._Controls.PropertyGridView();
            this.groupBoxContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBoxContainer1
			// 
            this.groupBoxContainer1.Controls.Add(this.groupBox1);
			this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
                                                                                               this.groupBox1});
			this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
			this.groupBoxContainer1.Name = "groupBoxContainer1";
            this.groupBoxContainer1.Size = new System.Drawing.Size(361, 269);
			this.groupBoxContainer1.TabIndex = 2;
            this.groupBoxContainer1.Text = "Period Selection";
			// 
			// groupBox1
			// 
            this.groupBox1.Control = this.timeSpanControl1;
            this.groupBox1.Controls.Add(this.timeSpanControl1);
			this.groupBox1.Image = _Resources.Shared.generic_notification_time;
			
            this.groupBox1.Label = "Period Selection";
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(361, 269);
			this.groupBox1.TabIndex = 1;
			// 
			// timeSpanControl1
			// 
            this.timeSpanControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
            this.timeSpanControl1.EndDate = new System.DateTime(2018, 2, 27, 17, 19, 3, 983);
            this.timeSpanControl1.HideAbsolutes = false;
            this.timeSpanControl1.Location = new System.Drawing.Point(14, 28);
            this.timeSpanControl1.Margin = new System.Windows.Forms.Padding(3, 3, 3, 5);
            this.timeSpanControl1.MaximumSize = new System.Drawing.Size(324, 242);
            this.timeSpanControl1.MinimumSize = new System.Drawing.Size(324, 242);
            this.timeSpanControl1.Name = "timeSpanControl1";
            this.timeSpanControl1.Padding = new System.Windows.Forms.Padding(5, 3, 5, 5);
            this.timeSpanControl1.Size = new System.Drawing.Size(324, 242);
            this.timeSpanControl1.DalsaVioTimeSpan = DalsaVio.VelraBex.Types.CommonConfiguration.Enums.ETimeSpan.ThisWeek;
            this.timeSpanControl1.StartDate = new System.DateTime(2018, 2, 27, 17, 19, 3, 983);
            this.timeSpanControl1.TabIndex = 2;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.OK_BUtton);
			this.panel1.Controls.Add(this.Cancel_Button);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 381);
			this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(361, 37);
			this.panel1.TabIndex = 3;
			// 
			// OK_BUtton
			// 
            this.OK_BUtton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.OK_BUtton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OK_BUtton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.OK_BUtton.Location = new System.Drawing.Point(163, 3);
			this.OK_BUtton.Name = "OK_BUtton";
            this.OK_BUtton.Size = new System.Drawing.Size(90, 28);
			this.OK_BUtton.TabIndex = 2;
			this.OK_BUtton.Text = "OK";
			// 
			// Cancel_Button
			// 
            this.Cancel_Button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.Cancel_Button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Cancel_Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.Cancel_Button.Location = new System.Drawing.Point(259, 3);
			this.Cancel_Button.Name = "Cancel_Button";
			this.Cancel_Button.Size = new System.Drawing.Size(90, 28);
			this.Cancel_Button.TabIndex = 3;
			this.Cancel_Button.Text = "Cancel";
			// 
			// propertyGridView1
			// 
			this.propertyGridView1.AutoResizeLastColumn = false;
			this.propertyGridView1.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
			this.propertyGridView1.CanBrowseItem = null;
			this.propertyGridView1.ColumnHeaderHeight = 0;
			this.propertyGridView1.DrawHorizontalGridLines = false;
			this.propertyGridView1.Location = new System.Drawing.Point(12, 272);
			this.propertyGridView1.Module = -1;
			this.propertyGridView1.Name = "propertyGridView1";
			this.propertyGridView1.Padding = new System.Windows.Forms.Padding(1);
			this.propertyGridView1.Size = new System.Drawing.Size(337, 103);
			this.propertyGridView1.TabIndex = 4;
			this.propertyGridView1.TextBoxLimit = 1024;
			// 
			// OptionsWindow
			// 
            this.AcceptButton = this.OK_BUtton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.CancelButton = this.Cancel_Button;
            this.ClientSize = new System.Drawing.Size(361, 418);
			this.Controls.Add(this.propertyGridView1);
			this.Controls.Add(this.groupBoxContainer1);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsWindow";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.groupBoxContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.propertyGridView1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion		

		private void DalsavioLoadComponent()
		{
			this.OK_BUtton.Text = DalsaVio._Localization.Messages.GetString("__g_button_ok__",true);
			this.Cancel_Button.Text = DalsaVio._Localization.Messages.GetString("__g_button_cancel__",true);
			// The group caption comes from the log-options key, which replaces the designer's
			// period-selection label.
			this.groupBox1.Label = DalsaVio._Localization.Messages.GetString("__g_groupbox_logoptions__", true);			
		}        
    }
}
