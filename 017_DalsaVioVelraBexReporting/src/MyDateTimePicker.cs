namespace DalsaVio.VelraBex.Reporting
{
  /// <summary>
  /// Date picker where the value can only be changed through its drop-down or arrows, not by
  /// typing.
  /// </summary>
  public class MyDateTimePicker : System.Windows.Forms.DateTimePicker
  {
    #region Component Designer generated code
    //Required by the Windows Form Designer
    private System.ComponentModel.IContainer components;


    public MyDateTimePicker()
    {
      // This call is required by the Windows.Forms Form Designer.
      InitializeComponent();
    }
    protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
    {
      // Every key except Enter and Escape (27) is marked handled, so typing cannot change the date
      // while Enter and Escape still reach the base control.
      if (e.KeyChar != '\r' && e.KeyChar != 27)
      {
        e.Handled = true;
      }
      base.OnKeyPress(e);
    }
    /// Clean up any resources being used.
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }
    #region Component Designer generated code
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.

    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
    }
    #endregion
    #endregion

  }
}
