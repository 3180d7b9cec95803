namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.InternalDirectoryPanel
{
    /// <summary>
    /// Tag of a list line that only shows a text.
    /// </summary>
    public class DummyCell
    {
        public string Text { get; private set; }

        public DummyCell(string text)
        {
            Text = text;
        }
    }
}
