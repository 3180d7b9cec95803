/*
 * Sets up a panel editor whose list view gets two columns, for alias and application, with their
 * texts and sizes read from the form's resource file. The second constructor also takes a rule and
 * an application filename and keeps them in private fields. A nested private class pairs a
 * filename with a locked flag.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
    public sealed class ApplicationFileSelectionForm : PanelEditor
    {

        #region Members

        private ListViewColumnEx listViewColumnExAlias;
        private ListViewColumnEx listViewColumnExApp;
        
        private Rule _Rule;
        private ApplicationFilename _Filename;

        #endregion

        #region Constructors

        public ApplicationFileSelectionForm()
		{
            InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent runs first, as in the parameterless constructor, so the controls
        /// exist before the rule and filename references are stored.
        /// </summary>
        public ApplicationFileSelectionForm(Rule rule,ApplicationFilename filename)
        {
            InitializeComponent();

            this._Rule = rule;
            this._Filename = filename;
        }

        #endregion

        #region Overrided Methods
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer's component container is disposed only on explicit disposal. The base
            // class is called in every case so it can release its own resources.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ApplicationFileSelectionForm));
            this.listViewColumnExAlias = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExApp = new DalsaVio._Controls.ListViewColumnEx();
            ((System.ComponentModel.ISupportInitialize)(this.propertyListViewPanelEditor)).BeginInit();
            this.SuspendLayout();
            // 
            // propertyListViewPanelEditor
            // 
            this.propertyListViewPanelEditor.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.listViewColumnExAlias,
            this.listViewColumnExApp});
            this.propertyListViewPanelEditor.Name = "propertyListViewPanelEditor";
            this.propertyListViewPanelEditor.Size = ((System.Drawing.Size)(resources.GetObject("propertyListView1.Size")));
            // 
            // listViewColumnExAlias
            // 
            this.listViewColumnExAlias.Bounds = new System.Drawing.Rectangle(0, 0, 150, 282);
            this.listViewColumnExAlias.ImageIndex = 103;
            this.listViewColumnExAlias.Text = resources.GetString("listViewColumnExAlias.Text");
            // 
            // listViewColumnExApp
            // 
            this.listViewColumnExApp.Bounds = new System.Drawing.Rectangle(150, 0, 200, 282);
            this.listViewColumnExApp.ImageIndex = 104;
            this.listViewColumnExApp.Text = resources.GetString("listViewColumnExApp.Text");
            // 
            // ApplicationFileSelectionForm
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimizeBox = false;
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "ApplicationFileSelectionForm";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            ((System.ComponentModel.ISupportInitialize)(this.propertyListViewPanelEditor)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region Private methods

        /// <summary>
        /// Holds an application filename together with a Locked flag. The constructor sets both,
        /// and the properties let either be changed later without any check.
        /// </summary>
        private sealed class FilenameContainerClass
        {
            #region Members

            private ApplicationFilename _Filename;
            private bool _Locked;

            #endregion

            #region Properties

            public ApplicationFilename Filename
            {
                get
                {
                    return _Filename;
                }
                set
                {
                    _Filename = value;
                }
            }

            public bool Locked
            {
                get
                {
                    return _Locked;
                }
                set
                {
                    _Locked = value;
                }
            }

            #endregion

            #region Constructor

            public FilenameContainerClass(ApplicationFilename filename, bool Locked)
            {
                _Filename = filename;
                _Locked = Locked;
            }

            #endregion
        }

        #endregion
	}
}
