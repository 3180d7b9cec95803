/*
 * Modal OK/Cancel panel hosting a one-column list editor bound to the caller's List<IpPortItem>.
 * The constructor builds the layout first, then hands that same list to the nested editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio.VelraBex._Controls;
using DalsaVio._Utils;
using System.DirectoryServices;

namespace DalsaVio.VelraBex._Types
{
  public class IpPortListEditor : BasePanelOkCancel
  {
    /// <summary>
    /// List editor for IpPortItem with a single localized column; pressing Delete removes items
    /// unless the list view is locked.
    /// </summary>
    internal sealed class MyListEditor : ListEditor<IpPortItem, PropertyListView>
    {
      private ListViewColumnEx listViewColumnExName;

      public MyListEditor()
      {
        listViewColumnExName = new ListViewColumnEx();
        listViewColumnExName.ImageIndex = 204;
        this.ListView.KeyDown += new KeyEventHandler(ListView_KeyDown);
          
        Columns.AddRange(new[] { listViewColumnExName });

        DalsavioLoadComponent();
      }

      private void ListView_KeyDown(object sender, KeyEventArgs e)
      {
        // Any exception from the removal is shown through the logger and swallowed, so a failed
        // delete does not escape the key handler.
        try
        {
          if (ListView.Locked) return;

          switch (e.KeyCode)
          {
            case Keys.Delete:
              Remove(false, false);
              break;
          }
        }
        catch (Exception ex)
        {
          Logger.Instance.ShowException(ex);
          return;
        }
      }

      private void DalsavioLoadComponent()
      {
        listViewColumnExName.Text = Messages.GetString("__g_column_ip:port__");
      }
    }

    private List<IpPortItem> _collection;

    private IContainer components = null;
    private Panel panelFill;
    private MyListEditor _myList;

    public IpPortListEditor(List<IpPortItem> from)
    {
      // _myList is only created inside InitializeComponent, so SetCollection has to come after it.
      InitializeComponent();
      DalsavioLoadComponent();

      _collection = from;  // because we work direclty on form collection list
      _myList.SetCollection(_collection);
    } 
     
    private void DalsavioLoadComponent()
    {
      // controls with text
      GroupBoxLabel = Messages.GetString("__g_combo_servers__");
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.panelFill = new Panel();
      this._myList = new MyListEditor();
      this.panelFill.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelFill
      // 
      this.panelFill.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                  | AnchorStyles.Left)
                  | AnchorStyles.Right)));
      this.panelFill.Controls.Add(this._myList);
      this.panelFill.Location = new Point(3, 23);
      this.panelFill.Name = "panelFill";
      this.panelFill.Size = new Size(321, 228);
      this.panelFill.TabIndex = 2;
      // 
      // _myList
      // 
      this._myList.Dock = DockStyle.Fill;
      this._myList.Location = new Point(0, 0);
      this._myList.Name = "_myList";
      this._myList.Size = new Size(321, 228);
      this._myList.TabIndex = 0;
      // 
      // IpPortListEditor
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.ClientSize = new Size(327, 278);
      this.GroupBoxControl = this.panelFill;
      this.ImageIndex = 19;
      this.Name = "IpPortListEditor";
      this.panelFill.ResumeLayout(false);
      this.ResumeLayout(false);
    }
  }
}
