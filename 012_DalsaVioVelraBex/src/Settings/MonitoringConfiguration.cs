/*
 * Keeps four monitoring parameter sets in one collection and exposes them by fixed index as the
 * software, system, network and device log settings. The constructor fills the collection with
 * four defaults. FromXml reads the collection from the node after the base read and falls back to
 * four fresh defaults whenever the loaded count is not four. ToXmlCallBack writes the base content
 * first and then the collection.
 */
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.Monitoring;
using System.Xml;

namespace DalsaVio.VelraBex.Settings
{
  public class MonitoringConfiguration : XmlGenerable
  {
    /// <summary>
    /// Lists the four kinds in the same order as the indexes 0 to 3 that the named getters read.
    /// </summary>
    enum EParameterOrder
    {
      Software,
      System,
      Network,
      Device
    }

    #region Members

    MonitoringParametersCollection _ParametersCollection = new MonitoringParametersCollection();

    #endregion

    #region Properties

    public MonitoringParameters SoftwareLogsMonitoringParameters
    {
      get
      {
        {
          // Each getter returns null instead of an entry when the collection does not hold exactly
          // four items. This can happen after the internal setter assigns a collection of another
          // size.
          if (_ParametersCollection.Count != 4)
            return null;
          return _ParametersCollection[0];
        }
      }
    }

    public MonitoringParameters SystemLogsMonitoringParameters
    {
      get
      {
        {
          if (_ParametersCollection.Count != 4)
            return null;
          return _ParametersCollection[1];
        }
      }
    }

    public MonitoringParameters NetworkLogsMonitoringParameters
    {
      get
      {
        {
          if (_ParametersCollection.Count != 4)
            return null;
          return _ParametersCollection[2];
        }
      }
    }

    public MonitoringParameters DeviceLogsMonitoringParameters
    {
      get
      {
        {
          if (_ParametersCollection.Count != 4)
            return null;
          return _ParametersCollection[3];
        }
      }
    }

    internal MonitoringParametersCollection ParametersCollection
    {
      get { return _ParametersCollection; }
      set { _ParametersCollection = value; }
    }

    #endregion

    #region Constructors

    public MonitoringConfiguration()
    {
      _ParametersCollection.Add(new MonitoringParameters());
      _ParametersCollection.Add(new MonitoringParameters());
      _ParametersCollection.Add(new MonitoringParameters());
      _ParametersCollection.Add(new MonitoringParameters());
    }

    #endregion

    #region Methods

    public override void FromXml(XmlNode node, XmlGenerableEvent ev)
    {
      base.FromXml(node, ev);
      XmlUtils.CallFromXmlFor(ParametersCollection, node);
      // Restores the fixed shape. If loading leaves, say, 3 or 8 entries, all of them are
      // discarded and replaced by four defaults, so the named getters again return non-null sets.
      if (_ParametersCollection.Count != 4)
      {
        _ParametersCollection.Clear();
        _ParametersCollection.Add(new MonitoringParameters());
        _ParametersCollection.Add(new MonitoringParameters());
        _ParametersCollection.Add(new MonitoringParameters());
        _ParametersCollection.Add(new MonitoringParameters());
      }
    }

    public override void ToXmlCallBack(object sender, XmlTextWriter w)
    {
      // The base content is written before the collection, the same order FromXml reads them in.
      base.ToXmlCallBack(sender, w);
      ParametersCollection.ToXml(w);
    }

    #endregion
  }
}
