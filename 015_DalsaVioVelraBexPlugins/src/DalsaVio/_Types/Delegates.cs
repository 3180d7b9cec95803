/*
 * Declares the two handler types TreeViewEx raises for drag-and-drop checks and drops.
 */
using System;
using System.Windows.Forms;

namespace DalsaVio._Types
{
    #region TreeViewEx
    public delegate void DragDropEventHandler(Object sender, DragDropEventArgs e); 
    public delegate void DDMove(Object sender, DragDropMoveEventArgs e); 
    #endregion
}
