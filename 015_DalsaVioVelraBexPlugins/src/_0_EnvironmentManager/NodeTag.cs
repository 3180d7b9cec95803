/*
 * Per-node data kept in a tree node's Tag: its controller, the object it shows, and its filter
 * text and state. The sorter reads Controller and Object.
 */
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager;

public sealed class NodeTag
{
    /// <summary>
    /// Starts empty rather than null, so reads before any assignment return empty text.
    /// </summary>
    private string _filter = string.Empty;

    public IController Controller { get; private set; }

    public object Object { get; private set; }

    public string Filter
    {
        get => _filter;
        set => _filter = value;
    }

    public FilterState FilterState { get; set; }

    public NodeTag(IController controller, object obj, FilterState filterState)
    {
        Controller = controller;
        Object = obj;
        FilterState = filterState;
    }
}
