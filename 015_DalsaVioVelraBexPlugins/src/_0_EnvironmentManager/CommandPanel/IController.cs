using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel
{
	/// <summary>
	/// Builds the tree nodes of one kind of object and shows its details.
	/// </summary>
	public interface IController
	{
		object Current { get; set; }
		INodeAccessor NodeAccessor { get; set; }
		TreeNodeBase Create(object obj);
		void RequestNodes(TreeNodeBase parentNode);
		Properties GetProperties();
		void DisplayDetails(TreeNodeBase currentNode, DalsaVio._Controls.GroupBox parentContainer);
		void SetupImages(ImageList imageList);
	}

	/// <summary>
	/// The tree a controller works in (the command panel).
	/// </summary>
	public interface INodeAccessor
	{
		TreeNodeBase SelectedNode { get; set; }
		bool InvokeRequired { get; }
		void UpdateNode(TreeNodeBase node, bool updateState, bool displayDetails);
		TreeNodeBase CreateNode(string text, string key, int imageindex, IController controller, object data, ContextMenu contextMenu, FilterState filterState, bool isUserText = true);
		void AddNode(TreeNodeBase node);
		TreeNodeBase FindParentNode(TreeNodeBase node, IController parentController);
		void Refresh();
		void RefreshAll();
		void Expand();
		object GetObject(TreeNodeBase node);
		void MakePartial(TreeNodeBase node, bool partial);
		void AddSizeLimitExceededNode(TreeNodeBase node, int imageIndex);
		void SelectPluginNode();
		IAsyncResult BeginInvoke(Delegate method);
		IAsyncResult BeginInvoke(Delegate method, params object[] args);
		object Invoke(Delegate method);
	}

	/// <summary>
	/// Where a node stands in a search: not filtered, the node the filter was applied on, or a
	/// node under (child) or above (parent) it.
	/// </summary>
	public enum FilterState
	{
		NotFiltered,
		FilteredRoot,
		FilteredChild,
		FilteredParent
	}

	public interface IEditable
	{
		EDBState State { get; }
		string DisplayName { get; }
		void UpdateState();
	}

	public interface IRenamable
	{
		void BeforeRename(NodeLabelEditEventArgs e);
		void Rename(NodeLabelEditEventArgs e);
	}

	public interface IDeletable
	{
		void Delete();
	}

	public interface IFilterable
	{
		void Apply(TreeNodeBase node, string filter);
	}

	public interface IGpoDropable
	{
		bool CanDropGpo(IDataObject dataObject, TreeNode node, bool displayLogMessage = false);
		bool DropGpo(IDataObject dataObject, TreeNode node);
	}

	public interface IGpoLinksTargetController
	{
		ICollection<IGpoLinksTarget> GetInheritedLinksTargets(IGpoLinksTarget current);
	}

	public interface IServerLinksTargetController
	{
		Guid CurrentDirectoryGuid { get; }
		ICollection<IServerLinksTarget> ListInheritedServersTargets(IServerLinksTarget current);
		IServerLinksTarget ResolveServerTargetFromGuid(Guid guid);
	}
}
