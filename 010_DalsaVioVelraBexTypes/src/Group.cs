using System;

using DalsaVio._Utils;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex._Types {
  #region skGroup

  /// <summary>Defines an Group.</summary>
  /// <seealso cref="skEntity"/>
  public sealed class skGroup : skEntity {
    #region Group Fields
    /// <summary />
    private eGroups _eGroup = 0;
    /// <summary>The group type. This field is readonly.</summary>
    [EnumDisplayControl(
      new object[] { StaticImageList.eImages.USER_GROUP, StaticImageList.eImages.ADDRESS_GROUP, StaticImageList.eImages.SOFTWARE_GROUP },
       typeof(eGroups),
       typeof(EnumDisplayControl),
       false, //< isHidden
       true, //< isShowIndex
       true, //< isShowLabel
       false //< isCheckableCombo
    )]
    public eGroups eGroup { get { return _eGroup; } set { _eGroup = value; } }
    #endregion Group Fields

    /// <summary>Resolve this object as a string.</summary>
    /// <returns>This <see cref="skGroup"/> as a string.</returns>
    public override string ToString() { return Name; }

  }

  #endregion skGroup

#region GroupCollection
  /// <summary>A collection of groups.</summary>
  public sealed class GroupCollection : DalsaVioCollectionBase { }
#endregion

}
#region Generic lists

namespace DalsaVio.VelraBex._Types {

  /// <summary>A collection of plugins.</summary>
  /// <seealso cref="VelraBexPlugin"/>
  public class IPluginCollection : DalsaVioCollectionBase {

    /// <summary>Add a VelraBex plugin to collection.</summary>
    /// <param name="plugin">The plugin to add.</param>
    public void Add(IPlugin plugin) { List.Add(plugin); }

    /// <summary>Remove an assignment from collection.</summary>
    /// <param name="plugin">The plugin to remove.</param>
    public void Remove(IPlugin plugin) { List.Remove(plugin); }


    /// <summary>Return a plugin at a certain index. Will ret.= null if this item is not an <see cref="IPlugin"/> instance.</summary>
    /// <param name="index">Index in the plugin collection.</param>
    /// <returns>The plugin at the index.</returns>
    /// <seealso cref="VelraBexPlugin"/>
    public IPlugin this[int index] {
      // The collection can hold any object. A non-IPlugin item reads as null, and an index out of
      // range throws.
      get { return List[index] as IPlugin; }
    }

  }

#endregion ListGeneric

}
