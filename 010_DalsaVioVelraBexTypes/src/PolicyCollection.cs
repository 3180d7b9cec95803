/*
 * Policy collection that silently ignores null items and otherwise adds like its base.
 */
namespace DalsaVio.VelraBex._Types
{
  public sealed class PolicyCollection : skEntityCollection
  {
    public PolicyCollection()
      :
      base()
    {
    }

    public override void Add(object value)
    {
      if (value == null) return;
      base.Add(value);
    }
  }

}
