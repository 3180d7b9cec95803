/*
 * Declares a delegate taking a Windows Forms menu item collection and an EventHandler callback.
 */
using System;
using System.Windows.Forms;

namespace DalsaVio.VelraBex
{
    public delegate void BuildPolicyMenuItemHandler( Menu.MenuItemCollection m, EventHandler callback );
}
