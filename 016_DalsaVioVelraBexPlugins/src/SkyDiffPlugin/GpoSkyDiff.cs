using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using DalsaVio.VelraBex.Types;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex.PluginsInterface;

using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration;

using DalsaVio.VelraBex._Controls;
using ImageNameAttribute = DalsaVio._Controls.ImageNameAttribute;


namespace DalsaVio.VelraBex.Plugins.SkyDiffPlugin
{
    public class GpoSkyDiff : IDiffStrategy
    {
        #region IDiffStrategy Members

        public ISkyDiffItem LaunchDifferentialComparison(object oldVersion, object newVersion)
        {
            SkyDiffItem item = new SkyDiffItem();
            SKEntity baseEntityOld = oldVersion as SKEntity;
            SKEntity baseEntityNew = newVersion as SKEntity;

            // Returns null when either input is not an SKEntity, when the two have different
            // runtime types, or when their MD5 hashes are byte-equal. In those cases no tree is
            // built and the diff buffer of the new version is left untouched.
            if ((baseEntityOld == null) || (baseEntityNew == null) || (baseEntityOld.GetType() != baseEntityNew.GetType()) || DalsavioComparer.ByteArrayEquals(baseEntityOld.GetMD5(), baseEntityNew.GetMD5()))
                return null;

            item.Name = !String.IsNullOrEmpty(baseEntityOld.Name) ? baseEntityOld.Name : baseEntityNew.Name;
            item.IconId = GetImageName(oldVersion.GetType());
            item.DisplayText = true;
            Compare(baseEntityOld, baseEntityNew, item, null);
            SortSkyDiffItem(item);
            // The diff buffer is written only when at least one difference was found. An entity
            // with no visible changes (for example, only non-browsable properties changed) keeps
            // its previous buffer and the method returns null.
            if (item.HasChildren)
                baseEntityNew.SetDiffBuffer(item.HasChildren ? DiffUtils.GetDiffData(item) : null);

            return item.HasChildren ? item : null;
        }
        #endregion
        
        #region Sorting
        // SORT Sky diff item
        private static void SortSkyDiffItem(SkyDiffItem skyDiffItem)
        {
            if (skyDiffItem != null && skyDiffItem.HasChildren)
            {
                // Sort children
                foreach (SkyDiffItem child in skyDiffItem.Children)
                    SortSkyDiffItem(child);
                // Children are sorted after their own subtrees, so every level ends up ordered by
                // Rank. List.Sort is not stable, so siblings with equal Rank (often 0) may come
                // out in any order.
                skyDiffItem.Children.Sort(new Comparison<SkyDiffItem>(SkyDiffItemComparer));
            }
        }

        #endregion


        #region Compare
        
        // Compare an object and add the difference to diffElement
        private static bool Compare(object oldObject, object newObject, SkyDiffItem item, PropertyInfo parentInfo)
        {
            item.Rank = GetRankAttributeValue(parentInfo);
            item.ItemType = oldObject.GetType().AssemblyQualifiedName;

            // The dispatch order matters. A collection or dictionary that also implements
            // IXmlGenerable must be caught before the IXmlGenerable branch, otherwise it would be
            // diffed property by property instead of element by element.
            bool identical = false;
            if (oldObject is IXmlGenerableCollection)
                identical = CompareCollection(oldObject, newObject, item, parentInfo);
            else if (oldObject is IXmlGenerable)
                identical = CompareObject(oldObject, newObject, item);
            else if (oldObject is IDictionary)
                identical = CompareDictionary(oldObject, newObject, item, parentInfo);
            else if (oldObject is SKPassword && newObject is SKPassword)
            {
                item.OldValue = oldObject.ToString();
                item.NewValue = newObject.ToString();
                // Passwords are compared on PasswordString, while the display values come from
                // ToString. Two passwords can therefore show the same text and still be reported
                // as different.
                identical = ((SKPassword)oldObject).PasswordString.Equals(((SKPassword)newObject).PasswordString);
            }
            else
            {
                string oldObjectValue;
                string newObjectValue;
                if (oldObject is Enum)
                {
                    oldObjectValue = GetEnumInvariantValue(item, oldObject, parentInfo);
                    newObjectValue = GetEnumInvariantValue(item, newObject, parentInfo);
                    item.OldIcon = GetImageName(oldObject, parentInfo);
                    item.NewIcon = GetImageName(newObject, parentInfo);
                }
                else
                {
                    oldObjectValue = GetValueFromCustomTypeConverter(item, parentInfo, oldObject);
                    newObjectValue = GetValueFromCustomTypeConverter(item, parentInfo, newObject);
                }

                // A null string means the value has no usable text form. If both sides are null
                // they count as identical; if only one is null, it counts as a change, and only
                // the non-null side is recorded.
                if (oldObjectValue == null || newObjectValue == null)
                {
                    if (oldObjectValue != null)
                        item.OldValue = oldObjectValue;
                    if (newObjectValue != null)
                        item.NewValue = newObjectValue;
                    return newObjectValue == null && oldObjectValue == null;
                }

                if (!oldObjectValue.Equals(newObjectValue))
                {
                    item.OldValue = oldObjectValue;
                    item.NewValue = newObjectValue;
                    identical = false;
                }
                else
                    identical = true;

            }
            return identical;
        }

        // Compare an object
        private static bool CompareObject(object oldObj, object newObj, SkyDiffItem diffElement)
        {
            bool identical = true;
            foreach (PropertyInfo pi in oldObj.GetType().GetProperties())
            {
                bool isCategory = false;
                string localizedItemName = GetCustomLocalizableName(pi);

                if (localizedItemName == null)
                {
                    localizedItemName = GetCustomLocalizableCategory(pi);
                    if (localizedItemName != null)
                        isCategory = true;
                }
                // Sky Diff checks
                if (localizedItemName == null || !IsSkyDiffBrowsable(pi))
                    continue;

                object newObjectValue = GetValueFromPropertyInfo(newObj, pi);
                object oldObjectValue = GetValueFromPropertyInfo(oldObj, pi);

                // A property that is null on either side is skipped entirely. Setting a property
                // from null to a value, or clearing it, therefore never shows up in the tree.
                if (oldObjectValue == null || newObjectValue == null)
                    continue;

                SkyDiffItem subItem = new SkyDiffItem(localizedItemName);
                if (!Compare(oldObjectValue, newObjectValue, subItem, pi))
                {
                    identical = false;
                    // A category gets the category's icon, and a plain property gets the icon of
                    // its value type. When neither has an attribute the result is an empty string,
                    // never null.
                    subItem.IconId = isCategory ? GetCategoryIconId(pi) : GetImageName(oldObjectValue.GetType());
                    AddSkyDiffItem(diffElement, subItem);
                }
            }
            return identical;
        }

        // Compute the diff between two dictionaries
        // - Check changes in number of elements
        // - Get deleted or added elements
        // Return true if a change has been detected
        private static bool ListDictionaryDiff(IDictionary oldList, IDictionary newList, SkyDiffItem diffElement)
        {
            bool diff = false;

            // Items that have been removed
            foreach (object o in oldList.Keys)
            {
                // Keys are matched with IDictionary.Contains, so key equality follows the
                // dictionary's own comparer. Removed and added entries get Rank 0.
                if (!newList.Contains(o))
                {
                    AddItem(oldList[o], diffElement, EActionType.Remove, 0);
                    diff = true;
                }
            }
            // Items that have been added
            foreach (object o in newList.Keys)
            {
                if (!oldList.Contains(o))
                {
                    AddItem(newList[o], diffElement, EActionType.Add, 0);
                    diff = true;
                }
            }
            return diff;
        }

        // Compare two dictionaries
        private static bool CompareDictionary(object oldObj, object newObj, SkyDiffItem diffElement, PropertyInfo property)
        {
            bool identical = true;
            IDictionary newDict = newObj as IDictionary;
            IDictionary oldDict = oldObj as IDictionary;

            // Compare added and removed keys
            if (ListDictionaryDiff(oldDict, newDict, diffElement))
                identical = false;

            // Only keys present in both dictionaries reach the value comparison. Added and removed
            // keys were already reported by ListDictionaryDiff.
            foreach (object key in newDict.Keys)
            {
                // Only compare existing string key (do not compare added/deleted elements)
                if (!oldDict.Contains(key))
                    continue;

                // Compare the values
                string itemName;
                if (newDict[key] is IXmlGenerable)
                    itemName = newDict[key].ToString();
                else
                    itemName = key.ToString();

                SkyDiffItem subItem = new SkyDiffItem(itemName);
                if (!Compare(oldDict[key], newDict[key], subItem, property))
                {
                    identical = false;
                    // The icon falls back to the dictionary type's ImageNameAttribute when the
                    // property has no category icon.
                    string attribuId = GetCategoryIconId(property);
                    if (String.IsNullOrEmpty(attribuId))
                        attribuId = GetImageName(newDict.GetType());
                    subItem.IconId = attribuId;
                    AddSkyDiffItem(diffElement, subItem);
                }
            }
            return identical;
        }

        // Compute the diff between two list base on elements count
        // Return true if a change has been detected
        private static bool ListDiffByCount(IXmlGenerableCollection oldList, IXmlGenerableCollection newList, SkyDiffItem diffElement)
        {
            if (oldList.Count == newList.Count)
                return false;

            IXmlGenerableCollection biggestList;
            IXmlGenerableCollection smallestList;

            EActionType actionType = EActionType.Modify;
            if (oldList.Count > newList.Count)
            {
                actionType = EActionType.Remove;
                biggestList = oldList;
                smallestList = newList;
            }
            else
            {
                actionType = EActionType.Add;
                biggestList = newList;
                smallestList = oldList;
            }

            // Only the surplus tail is reported, walking backwards and using its own positions as
            // Rank. For example, going from 3 to 5 elements reports indexes 4 and 3 as Add.
            // Elements that keep their position are never reported as added or removed here.
            for (int i = biggestList.Count - 1; i >= smallestList.Count; --i)
                  AddItem(biggestList[i], diffElement, actionType, i);
                
            return true;
        }

        // Compute the diff between two list of IStringValueIdentifiable
        // - Check changes in number of elements
        // - Check changes of GUID
        // Return true if a change has been detected
        private static bool ListDiffByValue(IStringValueIdentifiableCollection oldList, IStringValueIdentifiableCollection newList, SkyDiffItem diffElement)
        {
            bool diff = false;

            // Items having been removed
            foreach (IStringValueIdentifiable soValid in oldList)
            {
                // If the GUIDs no longer exist, then it means that the object has been removed
                if (newList.GetByValue(soValid.Value) == null)
                {
                    AddItem(soValid, diffElement, EActionType.Remove, oldList.IndexOf(soValid));
                    diff = true;
                }
            }
            // Items having been added
            foreach (IStringValueIdentifiable soValid in newList)
            {
                // If the GUIDs did not exist then it means that the object has been added
                if (oldList.GetByValue(soValid.Value) == null)
                {
                    AddItem(soValid, diffElement, EActionType.Add, newList.IndexOf(soValid));
                    diff = true;
                }
            }
            return diff;
        }

        // Compute the diff between two list of IGuidIdentifiable
        // - Check changes in number of elements
        // - Check changes of GUID
        // Return true if a change has been detected
        private static bool ListDiffByGuid(IGuidIdentifiableCollection oldGuidList, IGuidIdentifiableCollection newGuidList, SkyDiffItem diffElement)
        {
            bool diff = false;

            //items delete
            foreach (IGuidIdentifiable soGuid in oldGuidList)
            {
                //if the index no longer exist then the object has been delete
                if (newGuidList.GetByGuid(soGuid.Guid) == null)
                {
                    AddItem(soGuid, diffElement, EActionType.Remove, oldGuidList.IndexOf(soGuid));
                    diff = true;
                }
            }
            //items added
            foreach (IGuidIdentifiable soGuid in newGuidList)
            {
                // if the index did not exist then the item has been add
                if (oldGuidList.GetByGuid(soGuid.Guid) == null)
                {
                    AddItem(soGuid, diffElement, EActionType.Add, newGuidList.IndexOf(soGuid));
                    diff = true;
                }
            }

            return diff;
        }

        // Compute the diff between two list
        // - Check changes in number of elements (ListDiffByCount)
        // - Check changes of GUID (ListDiffByGuid)
        // - Check changes of index  (ListDiffByIndex)
        // - Check changes of value  (ListDiffByValue)
        // Return true if a change has been detected
        private static bool ComputeCollectionDiff(IXmlGenerableCollection oldList, IXmlGenerableCollection newList, SkyDiffItem diffElement)
        {
            // Check if the compared collections Inherit on of them, classified by price (GUID>Index>Value>Count)
            IGuidIdentifiableCollection oldGuidList = oldList as IGuidIdentifiableCollection;
            IGuidIdentifiableCollection newGuidList = newList as IGuidIdentifiableCollection;
            if ((oldGuidList != null) && (newGuidList != null))
                return !ListDiffByGuid(oldGuidList, newGuidList, diffElement);

            IStringValueIdentifiableCollection oldValidList = oldList as IStringValueIdentifiableCollection;
            IStringValueIdentifiableCollection newValidList = newList as IStringValueIdentifiableCollection;
            if ((oldValidList != null) && (newValidList != null))
                return !ListDiffByValue(oldValidList, newValidList, diffElement);

            IIndexIdentifiableCollection oldIndexList = oldList as IIndexIdentifiableCollection;
            IIndexIdentifiableCollection newIndexList = newList as IIndexIdentifiableCollection;
            if ((oldIndexList != null) && (newIndexList != null))
                return !ListDiffByIndex(oldIndexList, newIndexList, diffElement);

            return !ListDiffByCount(oldList, newList, diffElement);
        }

        // Compute the diff between two list based on index
        // - Check changes of Index
        // Return true if a change has been detected
        private static bool ListDiffByIndex(IIndexIdentifiableCollection oldList, IIndexIdentifiableCollection newList, SkyDiffItem diffElement)
        {
            bool diff = false;

            // Items that have been removed
            foreach (IIndexIdentifiable indexIdentifiable in oldList)
            {
                // If the index no longer exist then the object has been removed
                if (newList.GetByIndex(indexIdentifiable.Index) == null)
                {
                    AddItem(indexIdentifiable, diffElement, EActionType.Remove, oldList.IndexOf(indexIdentifiable));
                    diff = true;
                }
            }
            // Items that have been added
            foreach (IIndexIdentifiable indexIdentifiable in newList)
            {
                // If the index did not exist then the item has been added
                if (oldList.GetByIndex(indexIdentifiable.Index) == null)
                {
                    AddItem(indexIdentifiable, diffElement, EActionType.Add, newList.IndexOf(indexIdentifiable));
                    diff = true;
                }
            }
            return diff;
        }
        #endregion
        
        #region Difference
        
        // Add an item to the diff tree, with its properties
        // diffItem.diff should be set
        private static void AddItem(object o, SkyDiffItem diffItem, EActionType action, int index)
        {
            SkyDiffItem itemDiff = new SkyDiffItem(GetObjectName(o), action) { Rank = index };
            itemDiff.ItemType = o.GetType().AssemblyQualifiedName;
            string icon = null;
            switch (itemDiff.Action)
            {
                case EActionType.Add:
                    icon = "generic_action_add";
                    break;
                case EActionType.Remove:
                    icon = "generic_action_delete";
                    break;

            }
            //Using a Generic Icon for Add or remove action
            itemDiff.IconId = icon;

            AddPropertiesToItem(o, itemDiff);
            AddSkyDiffItem(diffItem, itemDiff);

        }

        // Add a diff item and propagate the diff to its parent
        private static void AddSkyDiffItem(SkyDiffItem parent, SkyDiffItem child)
        {
            // A child with an empty name is not kept as its own node; its children are lifted into
            // the parent. A null name is not empty, so such a child is still added as its own
            // node.
            if (child.Name != string.Empty)
                parent.Children.Add(child);
            else
                parent.Children.AddRange(child.Children); // do not create subnode with empty name
        }

        // Compare two collections of elements
        private static bool CompareCollection(object oldSubListObj, object newSubListObj, SkyDiffItem diffElement, PropertyInfo parentInfo)
        {
            IXmlGenerableCollection newSubList = newSubListObj as IXmlGenerableCollection;
            IXmlGenerableCollection oldSubList = oldSubListObj as IXmlGenerableCollection;

            if (oldSubList == null || newSubList == null)
                return false;

            // Additions and removals are recorded first. The loop below then walks the old list in
            // step with the new list to find changed properties of matching elements.
            bool identicalUnit = ComputeCollectionDiff(oldSubList, newSubList, diffElement);

            IEnumerator oldObjectEnumerator = oldSubList.GetEnumerator();
            IEnumerator newObjectEnumerator = newSubList.GetEnumerator();
            int i = 0;

            // The new list supplies one element per old element. If it runs out, the method
            // returns false at once, and any later old elements are not examined.
            while (oldObjectEnumerator.MoveNext())
            {
                i++;
                SkyDiffItem itemDiff = new SkyDiffItem(GetObjectName(oldObjectEnumerator.Current));
                itemDiff.ItemType = oldObjectEnumerator.Current.GetType().AssemblyQualifiedName;

                if (!newObjectEnumerator.MoveNext())
                    return false;

                foreach (PropertyInfo pi in oldObjectEnumerator.Current.GetType().GetProperties())
                {
                    bool isCategory = false;
                    string localizedItemName = GetCustomLocalizableName(pi);

                    if (localizedItemName == null)
                    {
                        localizedItemName = GetCustomLocalizableCategory(pi);
                        if (localizedItemName != null)
                            isCategory = true;
                    }

                    // Sky Diff checks
                    if (localizedItemName == null || !IsSkyDiffBrowsable(pi))
                        continue;

                    object newObjectValue = null;
                    object oldObjectValue = GetValueFromPropertyInfo(oldObjectEnumerator.Current, pi);

                    // Retrive the value from GUID
                    IGuidIdentifiable guidObj = oldObjectEnumerator.Current as IGuidIdentifiable;
                    IGuidIdentifiableCollection guidCollection = newSubListObj as IGuidIdentifiableCollection;
                    if (guidObj != null && guidCollection != null)
                    {
                        IGuidIdentifiable guidItem = guidCollection.GetByGuid(guidObj.Guid);
                        if (guidItem != null)
                            newObjectValue = GetValueFromPropertyInfo(guidItem, pi);
                    }
                    else
                    {
                        // Retrive the value from String
                        IStringValueIdentifiable validObj = oldObjectEnumerator.Current as IStringValueIdentifiable;
                        IStringValueIdentifiableCollection validCollection = newSubListObj as IStringValueIdentifiableCollection;
                        if (validObj != null && validCollection != null)
                        {
                            object nvalue = validCollection.GetByValue(validObj.Value);
                            if (nvalue != null)
                                newObjectValue = GetValueFromPropertyInfo(nvalue, pi);
                        }
                        else
                        {
                            // Retreive the value from Index
                            IIndexIdentifiable indexObj = oldObjectEnumerator.Current as IIndexIdentifiable;
                            IIndexIdentifiableCollection indexCollection = newSubListObj as IIndexIdentifiableCollection;
                            if (indexObj != null && indexCollection != null)
                            {
                                IIndexIdentifiable indexItem = indexCollection.GetByIndex(indexObj.Index);
                                if (indexItem != null)
                                    newObjectValue = GetValueFromPropertyInfo(indexItem, pi);
                            }
                            // Retrieve the value by count
                            else
                                newObjectValue = GetValueFromPropertyInfo(newObjectEnumerator.Current, pi);
                        }
                    }

                    if (oldObjectValue == null || newObjectValue == null)
                        continue;

                    SkyDiffItem subItem = new SkyDiffItem(localizedItemName);
                    if (!Compare(oldObjectValue, newObjectValue, subItem, pi))
                    {
                        identicalUnit = false;
                        subItem.IconId = isCategory ? GetCategoryIconId(pi) : GetImageName(oldObjectValue.GetType());
                        AddSkyDiffItem(itemDiff, subItem);
                    }
                }
                if (itemDiff.HasChildren)
                {
                    // make sure that the element has a rank (technical objects) and display its icon
                    if (itemDiff.Rank <= 0)
                        itemDiff.Rank = i;
                    itemDiff.IconId = GetImageName(oldObjectEnumerator.Current.GetType());

                    AddSkyDiffItem(diffElement, itemDiff);
                }
            }
            return identicalUnit;
        }


        // ADD properties to an Item
        // Used by AddItem with the currently added SkyDiffItem (that could be a root or a subpath)
        private static void AddPropertiesToItem(object value, SkyDiffItem diffItem)
        {
            // For each public property, we create a sub objectTreeDifference
            foreach (PropertyInfo pi in value.GetType().GetProperties())
            {
                // Unlike the comparison path, write-only properties are filtered here, before any
                // attribute lookup.
                if (!pi.CanRead || !IsSkyDiffBrowsable(pi))
                    continue;

                bool isCategory = false;
                string localizedItemName = GetCustomLocalizableName(pi);
                if (localizedItemName == null)
                {
                    // Check if the item is a category
                    localizedItemName = GetCustomLocalizableCategory(pi);
                    if (localizedItemName == null)
                        continue;
                    isCategory = true;
                }

                // Retrieving the property Value
                object propValue = GetValueFromPropertyInfo(value, pi);

                if (propValue != null)
                {
                    SkyDiffItem skyDiffItem = new SkyDiffItem(localizedItemName, diffItem.Action);

                    skyDiffItem.ItemType = pi.PropertyType.AssemblyQualifiedName;

                    // IXmlGenerableCollection
                    IXmlGenerableCollection xmlList = propValue as IXmlGenerableCollection;
                    IDictionary dictValue = propValue as IDictionary;

                    // Used to sort CheckBox objects
                    skyDiffItem.Rank = GetRankAttributeValue(pi);

                    if (propValue is Enum)
                    {
                        skyDiffItem.OldValue = GetEnumInvariantValue(skyDiffItem, propValue, pi);
                        skyDiffItem.OldIcon = GetImageName(propValue, pi);
                        // Leaf values are marked Modify even inside an added or removed subtree,
                        // probably so they render as a value rather than as another add or remove
                        // marker.
                        skyDiffItem.Action = EActionType.Modify;
                    }

                    // Collection
                    else if (xmlList != null)
                    {
                        int rank = 0;
                        foreach (Object item in xmlList)
                        {
                            rank++;
                            SkyDiffItem sddItem = new SkyDiffItem(GetObjectName(item), skyDiffItem.Action);
                            sddItem.ItemType = item.GetType().AssemblyQualifiedName;

                            string icon = null;
                            switch (skyDiffItem.Action)
                            {
                                case EActionType.Add:
                                    icon = "generic_action_add";
                                    break;
                                case EActionType.Remove:
                                    icon = "generic_action_delete";
                                    break;
                            }
                            //Using a Generic Icon for Add or remove action
                            sddItem.IconId = icon;
                            AddPropertiesToItem(item, sddItem);
                            // An element's own Rank is set only if AddPropertiesToItem left it at
                            // zero or below. Otherwise the 1-based position is used. Example: the
                            // third element with no rank gets Rank 3.
                            if (sddItem.Rank <= 0)
                                sddItem.Rank = rank;
                            AddSkyDiffItem(skyDiffItem, sddItem);
                        }
                    }

                    // XmlGenerable
                    else if (propValue is IXmlGenerable)
                        AddPropertiesToItem(propValue, skyDiffItem);

                    // Dictionnary
                    else if (dictValue != null)
                    {
                        int rank = 0;

                        foreach (object item in dictValue.Keys)
                        {

                            //if the dictionary contains an int/string then the key is the value (and doesn't need to be changed)
                            string itemName = item.ToString();
                            if (dictValue[item] is IXmlGenerable)
                                //if the value of the dictionary is an IXMlGenerabl then the key is useless and we will use the value of the item cf(SkyDiffKeyAttribute)
                                itemName = dictValue[item].ToString();

                            SkyDiffItem sddItem = new SkyDiffItem(itemName, skyDiffItem.Action);
                            sddItem.ItemType = item.GetType().AssemblyQualifiedName;

                            if (dictValue[item] is IXmlGenerable)
                                AddPropertiesToItem(dictValue[item], sddItem);
                            else
                            {
                                sddItem.Action = EActionType.Modify;
                                sddItem.OldValue = dictValue[item].ToString();
                            }
                            // Dictionary entries are ranked from the property's rank upward.
                            // Example: a property rank of 10 gives entries 10, 11, 12 in key
                            // enumeration order.
                            sddItem.Rank = skyDiffItem.Rank + (rank++);
                            if (sddItem.OldValue != null || sddItem.HasChildren)
                                AddSkyDiffItem(skyDiffItem, sddItem);
                        }
                    }

                    // Object
                    else
                    {
                        skyDiffItem.OldValue = GetValueFromCustomTypeConverter(skyDiffItem, pi, propValue);
                        skyDiffItem.Action = EActionType.Modify;
                    }

                    if (string.IsNullOrEmpty(skyDiffItem.IconId) && isCategory)
                        skyDiffItem.IconId = GetCategoryIconId(pi);

                    // Properties that produced neither a value nor children are dropped, so empty
                    // categories do not show up in the tree.
                    if (skyDiffItem.OldValue != null || skyDiffItem.HasChildren)
                        AddSkyDiffItem(diffItem, skyDiffItem);

                }
            }
        }

        #endregion
        
        #region Helpers
        // COMPARE SORT METHODS
        private static int SkyDiffItemComparer(SkyDiffItem item1, SkyDiffItem item2)
        {
            return item1.Rank.CompareTo(item2.Rank);
        }

        // Get the invariant value of an enum
        private static string GetEnumInvariantValue(SkyDiffItem item, object obj, PropertyInfo pInfo)
        {
            object[] customAttribute = (pInfo.GetCustomAttributes(typeof(LocalizableEnumTypeConverterAttribute), false));
            if (customAttribute.Length != 0)
            {
                LocalizableEnumTypeConverterAttribute enumTypeAttr = (LocalizableEnumTypeConverterAttribute)customAttribute[0];
                if (enumTypeAttr != null)
                {
                    List<string> enumNames = new List<string>(Enum.GetNames(enumTypeAttr.EnumType));
                    int index = enumNames.IndexOf(obj.ToString());
                    // A localized name is used only when the enum name's position is within
                    // LocalizableNames. Otherwise the method falls back to the type converter or
                    // the raw text.
                    if (index >= 0 && index < enumTypeAttr.LocalizableNames.Length)
                        return enumTypeAttr.LocalizableNames[index];
                }
            }
            return GetValueFromCustomTypeConverter(item, pInfo, obj);
            
        }

        // Get the ImageName based on the ImageNameAttribute value of a type
        public static string GetImageName(Type t)
        {
            ImageNameAttribute attribute = (ImageNameAttribute)Attribute.GetCustomAttribute(t, typeof(ImageNameAttribute));
            // If there is a correct object-icon association, the value is returned
            if (attribute != null)
                return attribute.ImageName;
            return "";
        }

        // Get the ImageName based on the EnumImageAttribute value
        private static string GetImageName(object obj, PropertyInfo pInfo)
        {
            if (!(obj is Enum))
                return "";

            object[] customAttribute = (pInfo.GetCustomAttributes(typeof(EnumDisplayControlAttribute), false));
            if (customAttribute.Length != 0)
            {
                EnumDisplayControlAttribute enumImgAttr = (EnumDisplayControlAttribute)customAttribute[0];
                if (enumImgAttr.Images != null)
                {
                    // The image is chosen by the position of the value's name in Enum.GetNames.
                    // Flag combinations and undefined values therefore find no match and get an
                    // empty string.
                    int index = Array.FindIndex(Enum.GetNames(obj.GetType()), delegate(string name) { return name == obj.ToString(); });
                    if (index >= 0 && index < enumImgAttr.Images.Length)
                        return enumImgAttr.Images[index].ToString();
                }
            }
            return "";
        }

        // 3 values are taken in account
        // -RankAttribute of the property
        // -CategoryRank of the LocalizableCategoryAttribute of the property
        // -0 if not set
        private static int GetRankAttributeValue(PropertyInfo pi)
        {
            if (pi == null)
                return 0;

            // A RankAttribute takes precedence over the rank of a LocalizableCategoryAttribute.
            // Properties with neither, as well as top-level items, get 0.
            RankAttribute[] attributes = pi.GetCustomAttributes(typeof(RankAttribute), false) as RankAttribute[];
            if (attributes != null && attributes.Length > 0)
                return attributes[0].Rank;

            LocalizableCategoryAttribute[] localeAttributes = pi.GetCustomAttributes(typeof(LocalizableCategoryAttribute), false) as LocalizableCategoryAttribute[];
            if (localeAttributes != null && localeAttributes.Length > 0)
                return localeAttributes[0].CategoryRank;

            return 0;
        }

        // This function returns the value the property, value that has been extracted from the property Info
        // If the value cannot be read, null is returned.
        private static object GetValueFromPropertyInfo(object baseObject, PropertyInfo pi)
        {
            // Reads of properties declared on framework types, or declared on a type the object
            // does not derive from, return null. This happens because a collection's elements can
            // be of a different type than the one the PropertyInfo came from; that case occurs in
            // CompareCollection when the matched new element is looked up by GUID, value or index.
            if (pi.DeclaringType != null && (pi.DeclaringType.FullName.StartsWith("System.", StringComparison.Ordinal)
                                                            || (!baseObject.GetType().IsSubclassOf(pi.DeclaringType) && baseObject.GetType() != pi.DeclaringType)
                                                            ))
                return null;

            // Retrieving the property Value
            object propValue = null;
            if (!pi.CanRead)
                return null;

            try
            {
                propValue = pi.GetValue(baseObject, null);
            }
            catch (ArgumentException) { } // Avoiding calls for inaccessible properties
            catch (TargetParameterCountException) { } // Avoiding calls for indexed properties

            return propValue;
        }

        // Get a string from an object after a converting it if possible
        private static string GetValueFromCustomTypeConverter(SkyDiffItem item, PropertyInfo objectPropertyInfo, object objectValue)
        {
            // Type converter on the Attributes?
            object[] attributes = objectPropertyInfo.GetCustomAttributes(typeof(System.ComponentModel.TypeConverterAttribute), false);
            if (attributes.Length > 0)
            {
                // Type.GetType returns null for a converter type name that cannot be resolved.
                // That case falls back to plain text, and the converter is not recorded on the
                // item.
                Type t = Type.GetType((attributes[0] as System.ComponentModel.TypeConverterAttribute).ConverterTypeName);
                if (t == null)
                    return GetStringValue(objectValue);

                // Store the type converter in the diffItem, so that we will be able to use it when rendering
                if (item != null)
                    item.ItemTypeConverter = t.AssemblyQualifiedName;

                CustomTypeConverter tc = Activator.CreateInstance(t) as CustomTypeConverter;
                if (tc != null)
                    return tc.GetInvariantStringFromObject(objectValue);
                else
                    return GetStringValue(objectValue);
            }

            return GetStringValue(objectValue);
        }


        // This method return the value of the property flagged as SkyDiffKey
        private static string GetObjectName(object obj)
        {
            IInvariantLabel invariant = obj as IInvariantLabel;
            if (invariant != null)
                return invariant.InvariantLabel;

            // The first property carrying SkyDiffKeyAttribute names the object. If there is no
            // such property, or its value is null, the object's ToString is used instead.
            PropertyInfo pi = Array.Find(obj.GetType().GetProperties(), delegate(PropertyInfo _pi) { return _pi.GetCustomAttributes(typeof(SkyDiffKeyAttribute), false).Length > 0; });
            if (pi == null)
                return obj.ToString();

            SkyDiffKeyAttribute attribute = pi.GetCustomAttributes(typeof(SkyDiffKeyAttribute), false)[0] as SkyDiffKeyAttribute;
            object value = GetValueFromPropertyInfo(obj, pi);
            if (value == null)
                return obj.ToString();

            if (attribute != null)
            {
                switch (attribute.Property)
                {
                    case EDiffProperty.Value:
                        return value.ToString();
                    case EDiffProperty.Label:
                        // Passing a null item means this lookup never records a converter type on
                        // any diff node.
                        return GetValueFromCustomTypeConverter(null, pi, value);
                }
            }

            return obj.ToString();
        }

        // Get custom localizable name for property
        private static string GetCustomLocalizableName(PropertyInfo pi)
        {
            LocalizableNameAttribute[] attributes = pi.GetCustomAttributes(typeof(LocalizableNameAttribute), false) as LocalizableNameAttribute[];
            if (attributes != null && attributes.Length > 0)
                return attributes[0].Keyword;
            return null;
        }

        // Get the icon of the localized category if exist, else return an empty string
        private static string GetCategoryIconId(PropertyInfo pi)
        {
            if (pi == null)
                return "";

            LocalizableCategoryAttribute[] attributes = pi.GetCustomAttributes(typeof(LocalizableCategoryAttribute), false) as LocalizableCategoryAttribute[];
            if (attributes != null && attributes.Length > 0 && !string.IsNullOrEmpty(attributes[0].ImageId))
                return attributes[0].ImageId;
            return "";
        }

        // Get custom localizable category for property
        private static string GetCustomLocalizableCategory(PropertyInfo pi)
        {
            LocalizableCategoryAttribute[] attributes = pi.GetCustomAttributes(typeof(LocalizableCategoryAttribute), false) as LocalizableCategoryAttribute[];
            if (attributes != null && attributes.Length > 0)
                return attributes[0].Keyword;
            return null;
        }

        // Check if the SkyDiff algorithm should pass the property
        private static bool IsSkyDiffBrowsable(PropertyInfo pi)
        {
            SkyDiffBrowsableAttribute[] attributes = pi.GetCustomAttributes(typeof(SkyDiffBrowsableAttribute), false) as SkyDiffBrowsableAttribute[];
            return attributes == null || attributes.Length <= 0 || attributes[0].Browsable;

        }

        // GetStringValue return a string value from an object, considering that this object can hold a string value
        // if it does not implement a ToString method.
        private static string GetStringValue(object obj)
        {
            string strValue = GetObjectName(obj);
            // If the name equals the type name, the object is treated as having no meaningful
            // ToString. An overload set throws AmbiguousMatchException and yields null; otherwise
            // the parameterless ToString is invoked directly.
            if (strValue.Equals(obj.GetType().ToString()))
            {
                MethodInfo method;
                try
                {
                    method = obj.GetType().GetMethod("ToString");
                }
                catch (System.Reflection.AmbiguousMatchException)
                {
                    return null;
                }
                if (method != null)
                {
                    strValue = method.Invoke(obj, null) as string;
                    // Null means no readable text, which Compare treats as identical only when
                    // both sides are null.
                    if (strValue != null && strValue.Equals(obj.GetType().ToString()))
                        return null;
                }
                else
                    return null;
            }

            return strValue;
        }
        #endregion
    }
}
