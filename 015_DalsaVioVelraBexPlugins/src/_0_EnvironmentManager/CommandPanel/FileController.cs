/*
 * Turns a single FileInformation into a tree node under the file container, styles it by file
 * state, and offers delete and open-folder actions. SetupImages must run before Create, because
 * Create adds the file's image to the stored image list. Create does not set _currentInformation;
 * Delete and OpenExplorer act on the object given through Current. Delete hands removal to
 * FileContainerController.RemoveFile, which updates the list and the tree.
 */
using System;
using System.Windows.Forms;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
	/// <summary>
	/// Description résumée de FileController.
	/// </summary>
	public class FileController : DalsaVio._Controls.SkyUserControl, IController, IDeletable
	{
		internal System.Windows.Forms.ContextMenu Menu;
		private System.Windows.Forms.MenuItem menuItemDelete;

		/// <summary>
		/// File acted on by Delete, OpenExplorer and DisplayDetails; set only through Current.
		/// </summary>
		private DalsaVio.VelraBex.Types.Files.FileInformation _currentInformation;		
		private System.Windows.Forms.ImageList _imageList;

		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public FileController()
		{
			// Cet appel est requis par le Concepteur Windows Form.
			InitializeComponent();

			menuItemDelete.Text = Messages.GetString("__g_m_delete__", true);
		}

		#region IController Membres

		public object Current
		{
			get { return _currentInformation; }
			// Unlike the container controller, null is accepted here and clears the field.
			set { _currentInformation = value as DalsaVio.VelraBex.Types.Files.FileInformation; }
		}

		public INodeAccessor NodeAccessor
		{
			get;set;
		}

		public TreeNodeBase Create(object obj)
		{
			DalsaVio.VelraBex.Types.Files.FileInformation fileInfo = obj as DalsaVio.VelraBex.Types.Files.FileInformation;

			if (fileInfo == null)
				throw new System.ArgumentException("obj");

			// add info file to image list, if not already added
			fileInfo.Refresh();
			// An ImageIndex of -1 means the image is not yet in the list; the returned index is
			// stored on the FileInformation, so each file's image is added only once.
			if (fileInfo.ImageIndex == -1)
				fileInfo.ImageIndex = _imageList.Images.Add(fileInfo.Image, System.Drawing.Color.Transparent);

			// create node
			TreeNodeBase node = NodeAccessor.CreateNode(fileInfo.Name, fileInfo.Name, fileInfo.ImageIndex, this, fileInfo, Menu, FilterState.NotFiltered, true);
			
			// Colors are applied in sequence: the size-bypass color comes first and is overwritten
			// by the invalid or remote color. A local, distant and modified file gets bold italic
			// but keeps any size color. Example: an invalid file with a size bypass ends with
			// File_Invalid.
			if (fileInfo.IsSizeBypass == true)
			{
				node.ForeColor = DalsaVio._Controls.Drawing.Colors.File_Size;
			}

			if(fileInfo.IsInvalid == true)
			{
				node.ForeColor = DalsaVio._Controls.Drawing.Colors.File_Invalid;
			}
			else if(fileInfo.IsLocal == false && fileInfo.IsDistant == true)
			{
				node.ForeColor = DalsaVio._Controls.Drawing.Colors.File_Remote;
			}
			else if(fileInfo.IsLocal == true && fileInfo.IsDistant == true && fileInfo.IsModified == true)
			{
				node.NodeFont = new System.Drawing.Font(node.NodeFont, System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Bold);
			}

			return node;
		}

		public void RequestNodes(TreeNodeBase parentNode)
		{
			// nothing to do				
		}

		public Properties GetProperties()
		{			
			return null;
		}

		public void OpenExplorer()
		{
			// Only a local file that still exists on disk can be shown.
			if (_currentInformation==null ||
				_currentInformation.IsLocal == false || 
                System.IO.File.Exists(_currentInformation.FullPath) == false)
				return;

			// Also requires the file's node to be selected in the container tree.
			var containerController = ControllerFactory.GetInstance<FileContainerController>();
			// If file container not selected, file is not selected
			if (containerController.IsNodeSelected(_currentInformation) == false)
				return;

			string explorer = Environment.GetEnvironmentVariable("WINDIR");
			// Builds the path under the WINDIR folder and stops if explorer.exe is not found
			// there.
			explorer = System.IO.Path.Combine(explorer,"explorer.exe");
			if (System.IO.File.Exists(explorer) == false)
				return;

            // Opens the folder containing the file, not the file itself.
            System.Diagnostics.Process.Start(explorer, System.IO.Path.GetDirectoryName(_currentInformation.FullPath));
		}

		public void DisplayDetails(TreeNodeBase currentNode, DalsaVio._Controls.GroupBox parentContainer)
		{
			if (parentContainer == null)
			{
				return;
			}
			parentContainer.Image = DalsaVio._Resources.Shared.policy_settings_file_deployment;
			if (currentNode.TreeView != null)
				parentContainer.Label = currentNode.FullPathWithUpperCase;

            DalsaVio._Controls.PropertyGridView propertyGrid = new DalsaVio._Controls.PropertyGridView();
            propertyGrid.Object = _currentInformation;
            propertyGrid.Locked = true;

            parentContainer.Control = propertyGrid;
		}

		public void SetupImages(System.Windows.Forms.ImageList imageList)
		{
			_imageList = imageList;
		}

		#endregion

		#region Events form

		private void menuItemDelete_Click(object sender, System.EventArgs e)
		{
			Delete();
		}

		private void Menu_Popup(object sender, System.EventArgs e)
		{
            // Delete is enabled only with write permission, checked each time the menu opens.
            menuItemDelete.Enabled = DalsaVio.VelraBex.Core.Instance.Permissions.IsPermitted(DalsaVio.VelraBex.Types.CommonConfiguration.Enums.EPermission.Write);
        }

		#endregion

		public void Delete()
		{
			if (_currentInformation == null)
				return;

			// Passing false makes RemoveFile ask for confirmation; the null-conditional call does
			// nothing if the factory returns null.
			ControllerFactory.GetInstance<FileContainerController>()?.RemoveFile(_currentInformation,false);
		}

		/// <summary>
		/// Nettoyage des ressources utilisées.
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

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            this.Menu = new System.Windows.Forms.ContextMenu();
            this.menuItemDelete = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // Menu
            // 
            this.Menu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemDelete});
            this.Menu.Popup += new System.EventHandler(this.Menu_Popup);
            // 
            // menuItemDelete
            // 
            this.menuItemDelete.DefaultItem = true;
            this.menuItemDelete.Index = 0;
            this.menuItemDelete.Text = "Delete";
            this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
            // 
            // FileController
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.Name = "FileController";
            this.Size = new System.Drawing.Size(150, 270);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
