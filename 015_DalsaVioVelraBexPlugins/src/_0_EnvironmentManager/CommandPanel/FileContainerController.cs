/*
 * Builds and maintains the tree node for a file container and keeps its file list, its child nodes
 * and the parent GPO view in step. Create wraps a FileContainerInformation in a node and adds one
 * child per file through FileController. AddLocalFile and RemoveFile change the container's Files
 * list and the child nodes of _currentTree together, update the parent controller, then notify the
 * server of a resource change. CheckDatabaseForModifications merges remote changes reported by
 * FileService into the local list and refreshes the parent node. Create must run before
 * IsNodeSelected, AddLocalFile, RemoveFile or CheckDatabaseForModifications, because _currentTree
 * and parentContainerController are only set there.
 */
using System;
using System.Windows.Forms;

using DalsaVio._Controls;

using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.Files;
using DalsaVio.VelraBex.Services;

using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
	/// <summary>
	/// Description résumée de FileContainerController.
	/// </summary>
	public class FileContainerController : DalsaVio._Controls.SkyUserControl, IController
	{
		/// <summary>
		/// Context menu attached to the container node in Create; its Popup handler enables the add
		/// item only with write permission.
		/// </summary>
		internal System.Windows.Forms.ContextMenu Menu;

		/// <summary>
		/// Container being shown; set by Create or the Current setter and read by every other
		/// member.
		/// </summary>
		private DalsaVio.VelraBex.Types.Files.FileContainerInformation _currentInformation;
		private System.Windows.Forms.MenuItem menuItemNewFiles;

		/// <summary>
		/// Image index returned by SetupImages; if SetupImages has not run before Create, the node
		/// gets index 0.
		/// </summary>
		private int _fileImageIndex;
		/// <summary>
		/// Root Node of the tree
		/// </summary>
		private TreeNodeBase _currentTree;
		private System.Windows.Forms.ImageList _imageList;

		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Resolved again from ControllerFactory on each Create, so it stays null until Create
		/// runs.
		/// </summary>
		private GPOContainerController parentContainerController
		{
			get {return _parentContainerController;}
			set {_parentContainerController = value;}
		}

		private GPOContainerController _parentContainerController;

		public FileContainerController()
		{
			// Cet appel est requis par le Concepteur Windows Form.
			InitializeComponent();

			// Replaces the designer's default text with the localized label.
			menuItemNewFiles.Text	= Messages.GetString("__g_m_add_files__", true);
		}

		#region IController Membres

		public object Current
		{
			get { return _currentInformation; }
			// Null is ignored and the previous value kept, but a non-null object of another type
			// sets the field to null through the "as" cast.
			set { if(value != null) {_currentInformation = value as DalsaVio.VelraBex.Types.Files.FileContainerInformation;} }
		}

		public INodeAccessor NodeAccessor
		{
			get;set;
		}

		public TreeNodeBase Create(object obj)
		{
			parentContainerController = ControllerFactory.GetInstance<GPOContainerController>();

			_currentInformation = obj as DalsaVio.VelraBex.Types.Files.FileContainerInformation;
			if (_currentInformation == null)
				throw new System.ArgumentException("obj");

			// Key and text are both NodeKey, so the parent can find this node with
			// RefreshNodeByKey(NodeKey).
			_currentTree = NodeAccessor.CreateNode(DalsaVio.VelraBex.Types.Files.FileContainerInformation.NodeKey, DalsaVio.VelraBex.Types.Files.FileContainerInformation.NodeKey, this._fileImageIndex, this, _currentInformation, Menu, FilterState.NotFiltered, false);

			// Add all currents information file
			FileController fileController = ControllerFactory.GetInstance<FileController>();
			foreach (DalsaVio.VelraBex.Types.Files.FileInformation info in _currentInformation.Files)
			{
				try
				{
					// Only an IOException from building a child is caught; that file is logged and
					// skipped, and the loop continues with the next one.
					_currentTree.Nodes.Add(fileController.Create(info));
				}
				catch (System.IO.IOException)
				{
                    DalsaVio._Utils.Logger.Instance.LogUserMessage(string.Format(Messages.GetString("__g_file_access_error__", true), info.Name), DalsaVio._Utils.eMessageSeverity.Fatal);
				}
			}

			return _currentTree;
		}

		public bool IsNodeSelected(FileInformation file)
		{
			if (file == null)
				throw new ArgumentNullException("file");

			// File nodes are keyed by file name, so the lookup uses file.Name; a missing node
			// gives false.
			TreeNodeBase fileNode = GPOContainerController.GetNodeFromId(_currentTree, file.Name);
			return fileNode != null && fileNode.IsSelected == true;
		}

		public void RequestNodes(TreeNodeBase parentNode)
		{
			// nothing to do	
		}

		public Properties GetProperties()
		{			
			return null;
		}

		public void DisplayDetails(TreeNodeBase currentNode, DalsaVio._Controls.GroupBox parentContainer)
		{
			if (parentContainer == null)
			{
				return;
			}
			parentContainer.Image = DalsaVio._Resources.Shared.policy_settings_file_deployment;
			
			// The label is set only when the node is already in a tree.
			if (currentNode.TreeView != null)
				parentContainer.Label = currentNode.FullPathWithUpperCase;

            // Read-only grid showing the container's properties.
            DalsaVio._Controls.PropertyGridView propertyGrid = new DalsaVio._Controls.PropertyGridView();
            propertyGrid.Object = _currentInformation;
            propertyGrid.Locked = true;

            parentContainer.Control = propertyGrid;
            
        }

		public void SetupImages(System.Windows.Forms.ImageList imageList)
		{
			GetType();
			_fileImageIndex = Utils.AddResourceImage(imageList, "policy_settings_file_deployment");
			this._imageList = imageList;
		}

		#endregion

		#region Events form
		private void menuItemNewFiles_Click(object sender, System.EventArgs e)
		{
			ShowAddFileDialog();
		}

		public void ShowAddFileDialog()
		{
			// Each selected file is passed to AddLocalFile on its own; a rejected file is logged
			// there and does not stop the remaining ones.
			OpenFileDialog dlg = DalsaVio.Utils.FileDialog.FileDialogFactory.CreateOpenFileDialog();
			dlg.Multiselect = true;
			dlg.Filter = "All files|*.*";
			if ( dlg.ShowDialog() == DialogResult.OK )
			{
				foreach (string fileName in dlg.FileNames)
				{
					AddLocalFile(fileName);
				}
			}
		}

		/// <summary>
		/// Returns false when FileService reports no difference, otherwise shows a warning, applies
		/// every change to Files and returns true.
		/// </summary>
		public bool CheckDatabaseForModifications()
		{
            // We don't want to overwrite local modification --> we check the changes between the database and our environment for every single file			
			System.Collections.Generic.Dictionary<FileInformation, FileService.FileInformationRemoteChange> deltaFile = FileService.CheckChangesInDatabase(this._currentInformation, this._currentInformation.Environment);

			// No remote modification -> Continue uploading
			if (deltaFile.Count == 0)
				return false;

			// Remote modification -> Warn user and schroll remote changes into the local model
			MessageBox.Show(Messages.GetString("__g_file_overwriting_dialog__", true));
			foreach(System.Collections.Generic.KeyValuePair<FileInformation, FileService.FileInformationRemoteChange> deltaFileChange in deltaFile)
			{
				switch (deltaFileChange.Value)
				{
					case FileService.FileInformationRemoteChange.AddFile:																
						this._currentInformation.Files.Add(deltaFileChange.Key);
						break;

					case FileService.FileInformationRemoteChange.UpdateFile:														
						// Replaces the list entry equal to the remote one; this assumes an equal
						// entry is already in Files.
						this._currentInformation.Files[this._currentInformation.Files.IndexOf(deltaFileChange.Key)] = deltaFileChange.Key;
						break;

					case FileService.FileInformationRemoteChange.RemoveFile:						
						this._currentInformation.Files.Remove(deltaFileChange.Key);
						break;

					// A file queued in DistantFilesDeleted but changed remotely is taken off that
					// queue, added back to Files and reported as a warning.
					case FileService.FileInformationRemoteChange.UploadBeforeDelete:					
						this._currentInformation.DistantFilesDeleted.Remove(deltaFileChange.Key);
						this._currentInformation.Files.Add(deltaFileChange.Key);
						DalsaVio._Utils.Logger.Instance.LogUserMessage(string.Format(Messages.GetString("__g_file_added_remote_modified__", true), deltaFileChange.Key.Name), DalsaVio._Utils.eMessageSeverity.Warning);
						break;

					default: break; // Should not be reached
				}
			}
			
			// Update GPO Node
			this.parentContainerController.RefreshNodeByKey(FileContainerInformation.NodeKey);

			return true;
		}

		/// <summary>
		/// Checks run in order: duplicate, invalid, file count, available size; the first failure
		/// logs a Fatal message and returns false without changing anything. The hash is computed
		/// first so the size-bypass flag is known before the checks. Adding the same file twice
		/// fails the duplicate check, as judged by FileInformation equality.
		/// </summary>
		public bool AddLocalFile(string fileName)
		{

			if (_currentInformation == null)
				return false;

			var controller = ControllerFactory.GetInstance<FileController>();

			// Create file information
			var hashFile = FileInformation.GetMD5HashFromFile(fileName);

			var fileInfo = new FileInformation(fileName, null, FileService.CheckFileBypass(hashFile));

			// check whether the file already exists in the list
			var fileExists = _currentInformation.Files.Contains(fileInfo);
			if (fileExists)
			{
				DalsaVio._Utils.Logger.Instance.LogUserMessage(string.Format(Messages.GetString("__g_gpo_add_existing_file_failed__", true), fileInfo.Name), DalsaVio._Utils.eMessageSeverity.Fatal);
				return false;
			}

			// check whether the file is invalid
			if (fileInfo.IsInvalid)
			{
				DalsaVio._Utils.Logger.Instance.LogUserMessage(string.Format(Messages.GetString("__g_gpo_add_invalid_file_failed__", true), fileName), DalsaVio._Utils.eMessageSeverity.Fatal);
				return false;
			}

			// check whether files number has not exceeded the max files number
			if (_currentInformation.FilesCountExceeded)
			{
				DalsaVio._Utils.Logger.Instance.LogUserMessage(string.Format(Messages.GetString("__g_gpo_files_max_count_reached_failed__", true), fileInfo.Name), DalsaVio._Utils.eMessageSeverity.Fatal);
				return false;
			}

			// check whether the file can fit in the GPO
			if (!_currentInformation.CheckAvailableLength(fileInfo))
			{
				DalsaVio._Utils.Logger.Instance.LogUserMessage(string.Format(Messages.GetString("__g_gpo_add_oversized_file_failed__", true), fileInfo.Name), DalsaVio._Utils.eMessageSeverity.Fatal);
				return false;
			}

			_currentInformation.Files.Add(fileInfo);
			// The node is created only after the file is in Files, so list and tree match.
			_currentTree.Nodes.Add(controller.Create(fileInfo));

			// Selects the new child by finding its name key among the container's children.
			parentContainerController.NodeAccessor.SelectedNode = _currentTree.Nodes[_currentTree.Nodes.IndexOfKey(fileInfo.Name)] as TreeNodeBase;

			Server.NotifyServerRessourcesChange();
			return true;
		}

		/// <summary>
		/// silentDelete skips the confirmation box. Returns quietly if no child node has the file's
		/// name.
		/// </summary>
		public void RemoveFile(FileInformation file, bool silentDelete)
		{
			if (_currentInformation == null)
				return;

			if (_currentTree.Nodes.ContainsKey(file.Name) == false)
				return;

			if (silentDelete == false &&
				DalsaVio._Utils.MessageBoxes.ShowQuestionOKCancel(this, "Remove selected item(s) ?") != DialogResult.OK)
				return;

			_currentTree.Nodes.RemoveByKey(file.Name);
			_currentInformation.Files.Remove(file);

			// A removed file that also exists remotely is remembered in DistantFilesDeleted, which
			// CheckDatabaseForModifications also edits.
			if (file.IsDistant == true)
				_currentInformation.DistantFilesDeleted.Add(file);

			parentContainerController.RemoveNodeByKey(file.Name);

			// After the last file is removed, the whole accessor is refreshed.
			if (_currentInformation.Files.Count <= 0)
				parentContainerController.NodeAccessor.Refresh();

			Server.NotifyServerRessourcesChange();
		}

		private void Menu_Popup(object sender, System.EventArgs e)
		{
            // Evaluated each time the menu opens, so permission changes apply without rebuilding
            // the node.
            menuItemNewFiles.Enabled = DalsaVio.VelraBex.Core.Instance.Permissions.IsPermitted(EPermission.Write);
        }

		#endregion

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
            this.menuItemNewFiles = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // Menu
            // 
            this.Menu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemNewFiles});
            this.Menu.Popup += new System.EventHandler(this.Menu_Popup);
            // 
            // menuItemNewFiles
            // 
            this.menuItemNewFiles.DefaultItem = true;
            this.menuItemNewFiles.Index = 0;
            this.menuItemNewFiles.Text = "Add File(s)";
            this.menuItemNewFiles.Click += new System.EventHandler(this.menuItemNewFiles_Click);
            // 
            // FileContainerController
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.Name = "FileContainerController";
            this.Size = new System.Drawing.Size(150, 250);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
