using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Utils;

namespace DalsaVio.VelraBex.Plugins.AgentPanels
{
	public class PolicyLinkPanel : LinkPanel
	{
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExPolicy;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public PolicyLinkPanel()
		{
			InitializeComponent();

			DalsavioLoadComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.listViewColumnExPolicy = new DalsaVio._Controls.ListViewColumnEx();
			this.SuspendLayout();
			// 
			// listViewColumnExPolicy
			// 
			this.listViewColumnExPolicy.Bounds = new System.Drawing.Rectangle(250, 0, 200, 294);
			this.listViewColumnExPolicy.ImageIndex = 118;
			this.listViewColumnExPolicy.Text = "Policy";
			// 
			// PolicyLinkPanel
			// 
			this.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.listViewColumnExPolicy});
			this.Name = "PolicyLinkPanel";
			this.ResumeLayout(false);

		}
		#endregion

		private void DalsavioLoadComponent()
		{
			this.listViewColumnExPolicy.Text = Messages.GetString("__g_column_policy__");
		}

		protected override Type type
		{
			get
			{
				return typeof(NetworkPolicyLink);
			}
		}
		/// <summary>
		/// Returns null when the current object is not a network, which means there is no
		/// collection to show.
		/// </summary>
		protected override DalsaVioCollectionBase _collection
		{
			get
			{
				skNetwork net = this._Object as skNetwork;
				if (net != null)
					return net.policiesCollection;
				return null;
			}
		}

		/// <summary>
		/// Returns the network's policy collection, loading it from the database first when the
		/// network is not in the Workspace state. Null means no network, no collection, a failed
		/// data load, or an exception, which is logged here instead of thrown.
		/// </summary>
		protected override DalsaVioCollectionBase getlinks(skNetwork net)
		{
			try
			{
				if (net == null || net.policiesCollection == null)
					return null;
				// Networks already loaded are assumed to hold their policies, so no database call
				// is made for them.
				if (net.DBState != skEntity.eDBState.Workspace)
				{
					if (!StoredProcedures.GetDataskEntity(
						Core.Instance.databaseConnection,
						null,
						this._Object as skNetwork))
						return null;
				}

				return net.policiesCollection;
			}
			catch (System.Exception e)
			{
				Logger.Instance.ShowException(e);
			}
			return null;
		}
	}
}
