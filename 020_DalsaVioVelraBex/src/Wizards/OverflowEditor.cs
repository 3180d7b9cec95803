/*
 * A dialog that edits the five overflow categories. The constructor builds _cache from the passed
 * object, keeps the caller's object as _obj, creates the controls and fills the list with one line
 * per category bound to _cache by property name. Values reach _obj only in the OK handler, which
 * copies the five fields across before the base handling runs; no other code in this class writes
 * to _obj.
 */
namespace DalsaVio.VelraBex.Wizards
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms;
    using DalsaVio._Localization;
    using DalsaVio.VelraBex._Types;
    using _Controls = DalsaVio._Controls;
    using System.Resources;


	public class OverflowEditor : BasePanelOkCancel
	{
		//########################################################################################################
		//								Initialization
		//########################################################################################################

		private OverflowCategories _cache;

		/// <summary>
		/// The caller's object; the list lines are bound to _cache instead, and this object is
		/// written only in buttonExOk_Click.
		/// </summary>
		private OverflowCategories _obj;

		/// <summary>
		///  外部モジュール読み込み用コンストラクタ
		/// </summary>
		/// <param name="from">編集欄への設定値</param>
		public OverflowEditor( OverflowCategories from )
		{
			// _cache is built before InitializeComponent and DisplayCategories so that the lines
			// created there have an object to bind to.
			_cache = new OverflowCategories( from );
			_obj = from;

			// required for the designer to work
			InitializeComponent();
			// scan for DalsaVio tags like __TAG__ and load language resources
			this.DalsavioLoadComponent();

			// This call must follow InitializeComponent, because it uses propertyListViewOverflow,
			// which is created there.
			this.DisplayCategories();
		}

		private void DisplayItem ( string label , string propertyname )
		{
			// Each line gets two items: a localized H1 label, and a Segment item holding the
			// property name. The list's Lines collection and _cache go to the line constructor;
			// this method never adds the line to Lines itself.
			_Controls.ListViewLineEx line = new DalsaVio._Controls.ListViewLineEx( 2 , this.propertyListViewOverflow.Lines ,  this._cache );
			line.Items.Add( new _Controls.ListViewItemEx( label , _Controls.eItemInfo.H1 ) );
			line.Items.Add( new _Controls.ListViewItemEx( propertyname , _Controls.eItemInfo.Segment ) );
		}

		private void DisplayCategories()
		{
			// Clearing the lines and the selection first lets the list be rebuilt without leaving
			// the rows from an earlier call.
			this.propertyListViewOverflow.Lines.Clear();
			this.propertyListViewOverflow.SelectedLines.Clear();
			
			// The five DisplayItem calls sit between BeginRefresh and EndRefresh. Each property
			// name passed must name a member of OverflowCategories, and they are the same five
			// that buttonExOk_Click copies back.
			this.propertyListViewOverflow.BeginRefresh();
			
			DisplayItem(Messages.GetString( "__KRP__" ) , "KernelRand" );
			DisplayItem(Messages.GetString( "__RCP__" ) , "RetlibC" );
			DisplayItem(Messages.GetString( "__HPP__" ) , "Honeypot" );
			DisplayItem(Messages.GetString( "__NXP__" ) , "NoeXecute" );
			DisplayItem(Messages.GetString( "__BKP__" ) , "Backtrace" );

			this.propertyListViewOverflow.EndRefresh();
		}



//########################################################################################################
//########################################################################################################
//								Generated Members
//########################################################################################################
//########################################################################################################


		//########################################################################################################
		//								Internal
		//########################################################################################################



		/// <summary>
		///  DalsaVioで使うGroupBoxLabel生成用関数
		/// </summary>
		private void DalsavioLoadComponent()
		{
			// ラベル設定コンポーネント用
			this.GroupBoxLabel = Messages.GetString( "__desc_overflow_permissions__" );

		}
		
		//########################################################################################################
		//								Handlers
		//########################################################################################################

		//========================================================================================================
		//								Callbacks
		//========================================================================================================

		// Logic
		protected override void buttonExOk_Click(object sender, EventArgs e)
		{
			// Copies each category from _cache onto the caller's object before the base handler
			// runs. A category added to DisplayCategories must also be added here, or its edit
			// never reaches _obj.
			this._obj.KernelRand = this._cache.KernelRand;
			this._obj.RetlibC = this._cache.RetlibC;
			this._obj.Honeypot = this._cache.Honeypot;
			this._obj.NoeXecute = this._cache.NoeXecute;
			this._obj.Backtrace = this._cache.Backtrace;

			base.buttonExOk_Click(sender, e);
		}


		//########################################################################################################
		//########################################################################################################
		//								Designer GenReqRegion For Code Separation
		//########################################################################################################
		//########################################################################################################
		#region Vi管理分離領域 Windows フォーム デザイナ
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components;

		private DalsaVio._Controls.PropertyListView propertyListViewOverflow;

		private DalsaVio._Controls.ListViewColumnEx listViewColumnExCategory;

		private DalsaVio._Controls.ListViewColumnEx listViewColumnExPermission;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.propertyListViewOverflow = new DalsaVio._Controls.PropertyListView();
			this.listViewColumnExCategory = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExPermission = new DalsaVio._Controls.ListViewColumnEx();
			((System.ComponentModel.ISupportInitialize)(this.propertyListViewOverflow)).BeginInit();
			this.SuspendLayout();
			// 
			// propertyListViewOverflow
			// 
			this.propertyListViewOverflow.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.propertyListViewOverflow.AutoScroll = true;
			this.propertyListViewOverflow.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.propertyListViewOverflow.ColumnHeaderHeight = 0;
			this.propertyListViewOverflow.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
																										this.listViewColumnExCategory,
																										this.listViewColumnExPermission});
			this.propertyListViewOverflow.Location = new System.Drawing.Point(3, 23);
			this.propertyListViewOverflow.Name = "propertyListViewOverflow";
			this.propertyListViewOverflow.Size = new System.Drawing.Size(311, 105);
			this.propertyListViewOverflow.TabIndex = 2;
			// 
			// listViewColumnExCategory
			// 
			this.listViewColumnExCategory.Bounds = new System.Drawing.Rectangle(0, 0, 100, 0);
			// 
			// listViewColumnExPermission
			// 
			this.listViewColumnExPermission.Bounds = new System.Drawing.Rectangle(0, 0, 100, 0);
			// 
			// OverflowEditor
			// 
			this.ClientSize = new System.Drawing.Size(317, 155);
			this.GroupBoxControl = this.propertyListViewOverflow;
			this.Name = "OverflowEditor";
			((System.ComponentModel.ISupportInitialize)(this.propertyListViewOverflow)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
