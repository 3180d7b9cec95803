/*
 * Two dialogs for the recovery plug-in: a directory picker that returns only groups, and a fixed
 * help window. The picker browses locations and groups through the core directory connection. Its
 * SelectedGroup property then loads the chosen group's hierarchy each time it is read. The help
 * form is a text label above a bottom OK button.
 */
using System.Drawing;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio.VelraBex.Directory.Forms;
using DalsaVio.VelraBex.DirectoryInterface;
using DalsaVio.VelraBex.DirectoryInterface.Entities;

namespace DalsaVio.VelraBex.Plugins.m_Nep
{
  /// <summary>
  /// Picks one directory group for the recovery file hosts; SelectedGroup comes with its members
  /// read from the directory.
  /// </summary>
  public class NepSelectGroupSTM : AdObjectSelectorForm
  {
    /// <summary>
    /// Only groups can be picked, but locations are listed too so the tree can be browsed down to
    /// them.
    /// </summary>
    public NepSelectGroupSTM()
      : base(Core.Instance.DirectoryConnection, EDirectoryKindFilters.Group,
             EDirectoryKindFilters.Locations | EDirectoryKindFilters.Group,
             Messages.GetString("__g_search_base_", true))
    {
    }

    public AdGroup SelectedGroup
    {
      get
      {
        // No selection, or a selection that is not a group, gives null without a directory call.
        AdGroup group = SelectedObject as AdGroup;
        if (group != null)
        {
          // The directory is queried on every read of the property, and the call may replace the
          // group through ref.
          DirectoryDao.GetGroupHierarchy(ref group);
        }
        return group;
      }
    }
  }

  /// <summary>
  /// Tells how to make the WinPE media that runs the recovery tool.
  /// </summary>
  public class HowToCreateWinPEMediaForm : SkyForm
  {
    public HowToCreateWinPEMediaForm()
    {
      ButtonEx buttonOK = new ButtonEx();
      buttonOK.Text = Messages.GetString("__g_button_ok__");
      buttonOK.DialogResult = DialogResult.OK;
      buttonOK.Dock = DockStyle.Bottom;

      Label labelText = new Label();
      labelText.Text = Messages.GetString("__g_nep_howto_create_winpe_media_text__", true);
      labelText.Dock = DockStyle.Fill;
      labelText.Padding = new Padding(9);

      Text = Messages.GetString("__g_nep_howto_create_winpe_media__", true);
      ClientSize = new Size(480, 320);
      StartPosition = FormStartPosition.CenterParent;
      // Enter triggers OK, and its DialogResult closes the form.
      AcceptButton = buttonOK;
      // The fill label is added before the bottom-docked button, so the button docks first and the
      // label fills the space left.
      Controls.Add(labelText);
      Controls.Add(buttonOK);
    }
  }
}
