#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Plugins;
using DalsaVio.VelraBex.Plugins.SkyDiffPlugin;
using DalsaVio.VelraBex.PluginsInterface;

#endregion

namespace DalsaVio.VelraBex.Plugins.SkyDiffPlugin
{
    /// <summary>
    ///     This is the object to use for the diff.
    /// </summary>
    public class SkyDiffItem : IComparable, ISkyDiffItem
    {
        private string _iconId = "";

        private string _newIcon = "";

        private string _oldIcon = "";
        private string _oldValue;
        private SkyDiffItem _parent;
        private int _rank;

        /// <summary>
        ///     Basic constructor
        ///     Declared explicitely so that the XmlSerializer only uses this constructor
        /// </summary>
        public SkyDiffItem()
        {
        }

        /// <summary>
        /// Copies every field but the children: the copy keeps the same Parent reference and starts
        /// with an empty child list.
        /// </summary>
        public SkyDiffItem(SkyDiffItem itemToCopy)
        {
            Name = itemToCopy.Name;
            TranslatedName = itemToCopy.TranslatedName;
            _oldValue = itemToCopy.OldValue;
            NewValue = itemToCopy.NewValue;
            ItemType = itemToCopy.ItemType;
            ItemTypeConverter = itemToCopy.ItemTypeConverter;
            Action = itemToCopy.Action;
            _displayText = itemToCopy.DisplayText;
            // Icons and Rank are copied through their backing fields, so the copy keeps whatever
            // the source held, including null.
            _iconId = itemToCopy.IconId;
            _newIcon = itemToCopy.NewIcon;
            _oldIcon = itemToCopy.OldIcon;
            _parent = itemToCopy.Parent;
            _rank = itemToCopy.Rank;
        }

        public SkyDiffItem(string name)
        {
            Name = name;
        }

        public SkyDiffItem(string name, EActionType action, string iconId)
        {
            Name = name;
            Action = action;
            _iconId = iconId;
        }

        public SkyDiffItem(string name, EActionType action)
        {
            Name = name;
            Action = action;
        }

        public SkyDiffItem(string name, string iconId)
        {
            Name = name;
            _iconId = iconId;
        }

        /// <summary>
        ///     Attribute associated with the Name of the item
        /// </summary>
        /// <value>The name.</value>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        ///     The name to be displayed in the GUI (translated)
        /// </summary>
        /// <value>Name of the translated.</value>
        [XmlIgnore]
        public string TranslatedName { get; set; }

        /// <summary>
        ///     Attribute associated with the Action type of the item
        /// </summary>
        /// <value>The action.</value>
        [XmlAttribute]
        public EActionType Action { get; set; }

        /// <summary>
        ///     The Old Value attribute
        /// </summary>
        /// <value>The old value.</value>
        [XmlAttribute]
        public string OldValue
        {
            get { return _oldValue; }
            set { _oldValue = value; }
        }


        /// <summary>
        ///     Attribute associated with the New Value of the item
        /// </summary>
        /// <value>The new value.</value>
        [XmlAttribute]
        public string NewValue { get; set; }

        /// <summary>
        ///     Displayable type of the item.
        /// </summary>
        /// <value>The type of the item.</value>
        [XmlAttribute]
        public string ItemType { get; set; }

        /// <summary>
        ///     Full name of the converter to be used to display values.
        /// </summary>
        /// <value>The type of the item converter.</value>
        [XmlAttribute]
        public string ItemTypeConverter { get; set; }

        [XmlAttribute]
        public string IconId
        {
            get { return _iconId; }
            set { _iconId = value; }
        }

        [XmlAttribute]
        public string OldIcon
        {
            get { return _oldIcon; }
            set { _oldIcon = value; }
        }

        [XmlAttribute]
        public string NewIcon
        {
            get { return _newIcon; }
            set { _newIcon = value; }
        }

        /// <summary>
        ///     Pointer to the parent item.
        /// </summary>
        /// <value>The parent.</value>
        [XmlIgnore]
        public SkyDiffItem Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        private bool _displayText = true;
        [XmlAttribute]
        public bool DisplayText
        {
            get { return _displayText; }
            set { _displayText = value; }
        }

        /// <summary>
        /// Allow to specify a indice to use when sorting elements.
        /// </summary>
        [XmlAttribute]
        public int Rank
        {
            get { return _rank; }
            set { _rank = value; }
        }

        /// <summary>
        ///     Just a boolean variable that gives the information about whether or not Children exist
        ///     In reality, we only need to see if the list actually contains something
        /// </summary>
        /// <value><c>true</c> if this instance has children; otherwise, <c>false</c>.</value>
        public bool HasChildren
        {
            get { return _children.Count > 0; }
        }

        private List<SkyDiffItem> _children = new List<SkyDiffItem>();
        public List<SkyDiffItem> Children
        {
            get { return this._children; }
        }

        /// <summary>
        ///     Look for all the set values in the data. If there is at least one set to SetObject, then return true
        ///     Sets objects are considered as Category objects
        /// </summary>
        /// <returns><c>true</c> if there is as least one set Value</returns>
        public bool ContainsDifferences()
        {
            // A node with its own data-field children is a difference at once; otherwise the
            // search goes down through every category child and stops at the first hit.
            if (ContainsChangedValues)
                return true;

            foreach (var item in GetChildren())
            {
                if (((SkyDiffItem)item).ContainsDifferences())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Adds a new item in the children of this item.
        /// </summary>
        /// <param name="newItem"></param>
        public void AddChildItem(ISkyDiffItem newItem)
        {
            // Only the concrete SkyDiffItem is accepted, because Children, Equals and the tree
            // walks all cast to it.
            SkyDiffItem newCast = newItem as SkyDiffItem;
            if (newCast == null)
                throw new ArgumentException("the parameter doesn't implement the correct interface", "newItem");
            Children.Add(newCast);
        }

        /// <summary>
        ///     Returns the children stored in the item and a collection that can be used by the core to browse the tree.
        /// <see cref="SkyDiffItem.Children"/> is used internally to browse data, this method exist to make it transparent to
        /// the core.
        /// Creating a new list should not cause problems because this method should only be called during the process
        /// that generates the report
        /// </summary>
        /// <returns> A list containing the children <see cref="T:System.Collections.Generic.List`1"/> of this node.</returns>

        public List<ISkyDiffItem> GetChildren()
        {
            // Returns a new list on each call, so adding to or removing from the result does not
            // change this node.
            List<ISkyDiffItem> retour = new List<ISkyDiffItem>();
            foreach (SkyDiffItem item in Children)
            {
                retour.Add(item);
            }
            return retour;
        }

        /// <summary>
        ///     Represents a class/structure as a MD5 Checksum
        /// </summary>
        /// <value>The string MD5.</value>
        public string StringMD5
        {
            get
            {
                try
                {
                    // The hash covers the whole XML form of this node, children included, so any
                    // change to a serialized attribute or to the subtree changes the fingerprint;
                    // TranslatedName and Parent are XmlIgnore and do not count.
                    var serializer = new XmlSerializer(typeof(SkyDiffItem));
                    var hashResult = new StringBuilder();
                    MD5 md5 = MD5.Create();
                    using (var buffer = new MemoryStream())
                    {
                        serializer.Serialize(buffer, this);

                        byte[] data = md5.ComputeHash(buffer.ToArray());
                        foreach (byte digit in data)
                        {
                            // Each byte becomes two lowercase hex digits with the invariant
                            // culture, so the 16-byte MD5 digest gives a 32-character string on
                            // any machine.
                            hashResult.Append(
                                digit.ToString("x2", CultureInfo.InvariantCulture)
                                    .ToLower(CultureInfo.InvariantCulture));
                        }
                        return hashResult.ToString();
                    }
                }
                catch (ArgumentNullException)
                {
                    return null;
                }
            }
        }

        /// <summary>
        ///     Just a check many things to compare if the value stored in the item
        ///     is a Category or a SetObject that contains another set or present a change
        /// </summary>
        public bool IsCategory
        {
            // A node counts as a category if any child is one, if its Action is CHANGE or ADD, or
            // if it holds at least one non-category child; IsCategory and ContainsChangedValues
            // call each other down the tree, so the recursion ends only at leaves, where Children
            // is empty.
            get
            {
                if (ContainsCategory(Children) ||
                    Action == EActionType.EActionType_CHANGE ||
                    Action == EActionType.EActionType_ADD ||
                    ContainsChangedValues)
                {
                    return true;
                }
                // A node with no old value, no new value and at least one child is also a
                // category; a leaf with empty values is not.
                return string.IsNullOrEmpty(_oldValue) && string.IsNullOrEmpty(NewValue) &&
                       Children != null && Children.Count != 0;
            }
        }

        /// <summary>
        ///     Checks whether at least one of the elements is a category.
        /// </summary>
        /// <param name="elements">The elements.</param>
        /// <returns><c>true</c> if at least one element is a category, <c>false</c> otherwise</returns>
        public static bool ContainsCategory(IList<SkyDiffItem> elements)
        {
            if (elements == null)
            {
                return false;
            }
            foreach (SkyDiffItem gprotDiffItem in elements)
            {
                if (gprotDiffItem.IsCategory)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        ///     Checks if the item contains only categories or also data fields
        ///     This flag if very useful for SIDs, we have the information about "is it a GROUP or a USER"
        /// </summary>
        public bool ContainsChangedValues
        {
            get
            {
                // Counts the children that are categories; any child that is not one means this
                // node holds data fields directly. With no children the counter is 0 and equals
                // Count, so a leaf gives false.
                int counter = 0;
                foreach (var item in this.Children)
                    if (item.IsCategory)
                        counter++;
                return counter != Children.Count;
            }
        }

        #region XML methods

        /// <summary>
        ///     Write this class into an XML file.
        /// </summary>
        /// <param name="path">The XML path.</param>
        public void ToXml(string path)
        {
            try
            {
                var serializer = new XmlSerializer(typeof(SkyDiffItem));
                // FileMode.Create truncates an existing file; errors are logged and not rethrown,
                // so a caller cannot tell a failed write from a good one.
                using (var writer = new StreamWriter(new FileStream(path, FileMode.Create), Encoding.Unicode))
                {
                    var settings = new XmlWriterSettings();
                    settings.OmitXmlDeclaration = true;
                    settings.Indent = true;
                    using (XmlWriter xmlWriter = XmlWriter.Create(writer, settings))
                    {
                        var ns = new XmlSerializerNamespaces();
                        // The empty prefix mapping stops the serializer from adding the xsi and
                        // xsd namespace declarations to the root.
                        ns.Add("", "");
                        serializer.Serialize(xmlWriter, this, ns);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        ///     Initialize the class from an XML file. The path must be a valid file path
        /// </summary>
        /// <param name="path">The path to the file</param>
        /// <returns>
        ///     <c>true</c> in case of success, <c>false</c> otherwise.
        /// </returns>
        public bool FromXml(string path)
        {
            try
            {
                var serializer = new XmlSerializer(typeof(SkyDiffItem));
                // Deserializing from BaseStream lets XmlSerializer detect the encoding itself,
                // which matches files written by ToXml in Unicode.
                using (var reader = new StreamReader(path))
                {
                    var itemFromFile = serializer.Deserialize(reader.BaseStream) as SkyDiffItem;

                    if (itemFromFile != null)
                    {
                        // Copy the information we need from it
                        Name = itemFromFile.Name;
                        Action = itemFromFile.Action;
                        // Takes over the loaded child list itself rather than copying it;
                        // ItemType, ItemTypeConverter, the icons, DisplayText and Rank are not
                        // copied from the file.
                        _children = itemFromFile.Children;
                        IconId = itemFromFile.IconId;
                        NewValue = itemFromFile.NewValue;
                        OldValue = itemFromFile.OldValue;
                        // Parent is XmlIgnore, so the loaded object always has a null Parent and
                        // this sets the current one to null.
                        Parent = itemFromFile.Parent;
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            return false;
        }

        #endregion

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            var otherDiffItem = obj as SkyDiffItem;
            if (otherDiffItem == null)
            {
                return false;
            }
            if (Action != otherDiffItem.Action)
            {
                return false;
            }
            // Compares the same fields that ToXml writes except ItemType, ItemTypeConverter, the
            // icons and Rank; two items that differ only there are equal.
            if (_iconId != otherDiffItem._iconId)
            {
                return false;
            }
            if (Name != otherDiffItem.Name)
            {
                return false;
            }
            if (NewValue != otherDiffItem.NewValue)
            {
                return false;
            }
            if (_oldValue != otherDiffItem._oldValue)
            {
                return false;
            }
            // Children are matched as an unordered set through Contains, which calls Equals on
            // each pair and recurses through the whole subtree. With duplicate children, {a, a}
            // and {a, b} pass the count test and can still compare equal.
            if (Children.Count != otherDiffItem.Children.Count)
            {
                return false;
            }
            foreach (SkyDiffItem curNode in Children)
            {
                if (!otherDiffItem.Children.Contains(curNode))
                {
                    return false;
                }
            }
            return true;
        }

        #region Localization

        /// <summary>
        /// The enum step runs first and the converter step then works on its output, so both can
        /// rewrite the same value.
        /// </summary>
        private void LocalizeEnumType()
        {
            if (OldValue != null)
                OldValue = Messages.GetString(OldValue, true);
            if (NewValue != null)
                NewValue = Messages.GetString(NewValue, true);
        }

        /// <summary>
        /// Given an invariant typed value and a converter, localizes the item
        /// </summary>
        private void LocalizeConverterType()
        {
            if (string.IsNullOrEmpty(ItemTypeConverter))
                return;

            // Type.GetType needs a name it can resolve from here, usually an assembly-qualified
            // one; if the name does not resolve, if the type is not a CustomTypeConverter, or if
            // the property is empty, the values are left as they are.
            var converterType = Type.GetType(ItemTypeConverter);
            if (converterType == null)
                return;

            // A new converter is created on every call, and the converter type needs a public
            // parameterless constructor for Activator to succeed.
            var converter = Activator.CreateInstance(converterType) as CustomTypeConverter;
            if (converter == null)
                return;

            if (OldValue != null)
                 OldValue = converter.GetStringRepresentationFromInvariantString(OldValue);
            if (NewValue != null)
                NewValue = converter.GetStringRepresentationFromInvariantString(NewValue);
        }


        private void Localize()
        {
            LocalizeEnumType();
            LocalizeConverterType();
        }

        /// <summary>
        /// Returns a localized item
        /// </summary>
        /// <returns></returns>
        public SkyDiffItem GetLocalizedItem()
        {
            // Localization works on a copy so that this item keeps its invariant values, which the
            // hash, Equals and the XML output depend on.
            var ret = new SkyDiffItem(this);
            ret.Localize();
            return ret;
        }

        #endregion

        #region IComparable Members

        public int CompareTo(object value)
        {
            var right = value as SkyDiffItem;
            // Ordinal comparison keeps the sort order the same in every culture; a null Name sorts
            // before any other name.
            return String.Compare(Name, right.Name, StringComparison.Ordinal);
        }

        #endregion

        #region ISkyDiffItem Members

        /// <summary>
        ///     Serializes the item into diff data.
        /// </summary>
        /// <returns></returns>
        public byte[] Serialize()
        {
            return DiffUtils.GetDiffData(this);
        }

        /// <param name="name">The name.</param>
        /// <param name="action">The action.</param>
        /// <param name="xType">Type of the data.</param>
        /// <returns></returns>
        public bool PushDiffInDataBase(string name, string action, string xType)
        {
            // The item is serialized again on every push; the database connection comes from the
            // core singleton.
            return DiffUtils.PushDiffInDataBase(Core.Instance.DatabaseConnection, name, action, xType, Serialize());
        }

        #endregion

        public override int GetHashCode()
        {
            // Built only from Name, IsCategory and Action, all of which Equals covers through its
            // field and child checks, so equal items give the same hash. IsCategory walks the
            // whole subtree, so hashing a large node is not cheap.
            String data = Name + " " + IsCategory.ToString() + " " + Action.ToString();
            return data.GetHashCode();
        }
    }
}
