/*
 * Node of a tree of differences that XmlSerializer writes to and reads from XML. Each node holds a
 * name, an action, old and new values and display hints, with children in a lazily created list
 * and a parent link that the XML leaves out. IsCategory, ContainsCategory and
 * ContainsChangedValues call each other recursively down the tree to decide which nodes act as
 * groups. Equals compares nodes together with their children regardless of order, GetHashCode uses
 * only what equal nodes share, and StringMD5 fingerprints the serialized form.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using DalsaVio._Utils;
using System.Xml;
using System.IO;
using System.Text;

namespace DalsaVio.VelraBex.Plugins
{
    public class SkyDiffItem : IComparable
    {
        #region Enum
        public enum eActionType
        {
            Update,
            Add,
            Remove,
            RankChange,
            None,
            ScriptDetail,
            ScriptUpdate,
            /// <summary>
            /// modified has the same underlying value as Update, so the two names cannot be told
            /// apart once stored in a field or compared.
            /// </summary>
            modified = Update,
        }
        #endregion Enum

        #region Fileds
        private string _name;
        private string _translatedName;
        /// <summary>
        /// New items count as updates unless a constructor or setter says otherwise. Icon and image
        /// indexes start at -1.
        /// </summary>
        private eActionType _action = eActionType.Update;
        private string _oldValue;
        private string _newValue;
        private SkyDiffItem _parent;
        private int _iconId = -1;
        private int _rank;
        private int _oldValueImageIndex = -1;
        private int _newValueImageIndex = -1;
        private System.Collections.Generic.List<SkyDiffItem> _children;
        private bool _displayText = true;
        #endregion Fileds

        #region Getter/Setter
        [XmlAttribute]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// Not serialized, so it is lost on an XML round trip and has no effect on StringMD5.
        /// </summary>
        [XmlIgnore]
        public string TranslatedName
        {
            get { return _translatedName; }
            set { _translatedName = value; }
        }
        [XmlAttribute]
        public eActionType Action
        {
            get { return _action; }
            set { _action = value; }
        }
        [XmlAttribute]
        public string OldValue
        {
            get { return _oldValue; }
            set { _oldValue = value; }
        }
        [XmlAttribute]
        public string NewValue
        {
            get { return _newValue; }
            set { _newValue = value; }
        }
        [XmlAttribute]
        public int IconId
        {
            get { return _iconId; }
            set { _iconId = value; }
        }
        [XmlAttribute]
        public int OldValueImageIndex
        {
            get { return _oldValueImageIndex; }
            set { _oldValueImageIndex = value; }
        }
        [XmlAttribute]
        public int NewValueImageIndex
        {
            get { return _newValueImageIndex; }
            set { _newValueImageIndex = value; }
        }
        /// <summary>
        /// Excluded from XML, which keeps the child-to-parent back link from forming a cycle during
        /// serialization. Deserialized items therefore come back with a null Parent.
        /// </summary>
        [XmlIgnore]
        public SkyDiffItem Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }
        [XmlAttribute]
        public bool DisplayText
        {
            get { return _displayText; }
            set { _displayText = value; }
        }

        [XmlAttribute]
        public int Rank
        {
            get { return _rank; }
            set { _rank = value; }
        }
        #endregion Getter/Setter
        #region Constructor
        public SkyDiffItem()
        {
        }

        public SkyDiffItem(string name)
        {
            _name = name;
        }

        public SkyDiffItem(string name, eActionType action, int iconId)
        {
            _name = name;
            _action = action;
            _iconId = iconId;
        }
        public SkyDiffItem(string name, eActionType action)
        {
            _name = name;
            _action = action;
        }

        public SkyDiffItem(string name, int iconId)
        {
            _name = name;
            _iconId = iconId;
        }

        #endregion Constructor

        /// <summary>
        /// Orders by name only, using the culture-sensitive string comparison; all other fields are
        /// ignored.
        /// </summary>
        public int CompareTo(object obj)
        {
            SkyDiffItem item = obj as SkyDiffItem;
            return _name.CompareTo(item._name);
        }

        /// <summary>
        /// Reads the field directly, so the check does not allocate an empty list the way reading
        /// Children would.
        /// </summary>
        public bool HasChildren
        {
            get
            {
                return _children != null && _children.Count > 0;
            }
        }

        /// <summary>
        /// MD5 of the item's XML serialization, given as 32 lowercase hex characters. Children take
        /// part, while XmlIgnore members such as Parent and TranslatedName do not, so two items
        /// with the same serialized attributes and subtree give the same string.
        /// </summary>
        public string StringMD5
        {
            get
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(SkyDiffItem));
                    StringBuilder sb = new StringBuilder();
                    System.Security.Cryptography.MD5 md5Ctx = System.Security.Cryptography.MD5.Create();
                    using (MemoryStream ms = new MemoryStream())
                    {
                        serializer.Serialize(ms, this);

                        byte[] hashedBytes = md5Ctx.ComputeHash(ms.ToArray());

                        foreach (byte currentByte in hashedBytes)
                        {
                            sb.Append(currentByte.ToString("x2").ToLower());
                        }

                        return sb.ToString();
                    }
                }
                catch (System.ArgumentNullException)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Never returns null: an unset or null-assigned list is replaced with a new empty one on
        /// the first read.
        /// </summary>
        public List<SkyDiffItem> Children
        {
            get
            {
                if (_children == null)
                {
                    _children = new List<SkyDiffItem>();
                }
                return _children;
            }
            set { _children = value; }
        }

        /// <summary>
        /// Traced case by case: any item with at least one child is a category, because either some
        /// child is a category or ContainsChangedValues finds one that is not. A childless item is
        /// a category only when its action is Add or Remove.
        /// </summary>
        public bool IsCategory
        {
            get
            {
                if (ContainsCategory(Children) || Action == eActionType.Remove || Action == eActionType.Add || ContainsChangedValues)
                {
                    return true;
                }
                else
                {
                    return string.IsNullOrEmpty(_oldValue) && string.IsNullOrEmpty(_newValue) && Children != null && Children.Count > 0;
                }
            }
        }

        /// <summary>
        /// Stops at the first category found. elements must not be null, since foreach over null
        /// throws.
        /// </summary>
        public bool ContainsCategory(List<SkyDiffItem> elements)
        {
            foreach (var child in elements)
            {
                if (child.IsCategory)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when at least one child is not a category. For a leaf, the category count 0 equals
        /// Children.Count 0, so the result is false.
        /// </summary>
        public bool ContainsChangedValues
        {
            get
            {
                int nbCategory = 0;
                foreach (var child in Children)
                {
                    if (child.IsCategory)
                    {
                        nbCategory++;
                    }
                }
                return nbCategory != Children.Count;
            }
        }

        /// <summary>
        /// Writes indented UTF-16 text without an XML declaration, overwriting any existing file.
        /// The empty namespace mapping stops the serializer from adding its default xsi and xsd
        /// declarations. Errors are logged, not thrown.
        /// </summary>
        public void ToXml(string path)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(SkyDiffItem));
                using (StreamWriter streamWriter = new StreamWriter(new FileStream(path, FileMode.Create), Encoding.Unicode))
                {
                    var xmlWriterSettings = new XmlWriterSettings();
                    xmlWriterSettings.OmitXmlDeclaration = true;
                    xmlWriterSettings.Indent = true;
                    using(var xmlWriter = XmlWriter.Create(streamWriter, xmlWriterSettings))
                    {
                        var ns = new XmlSerializerNamespaces();
                        ns.Add("", "");
                        serializer.Serialize(xmlWriter, this, ns);
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception);
            }
        }

        /// <summary>
        /// Loads into a fresh instance, then copies name, action, children, icon, values and parent
        /// into this one. Rank, image indexes, DisplayText and TranslatedName keep their current
        /// values. Returns true only on success; errors are logged and give false.
        /// </summary>
        public bool FromXml(string path)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(SkyDiffItem));
                using (StreamReader streamReader = new StreamReader(path))
                {
                    // Reading the underlying byte stream lets the XML reader detect the encoding
                    // itself, such as the UTF-16 that ToXml writes.
                    SkyDiffItem item = serializer.Deserialize(streamReader.BaseStream) as SkyDiffItem;

                    if (item != null)
                    {
                        _name = item._name;
                        _action = item._action;
                        _children = item.Children;
                        _iconId = item._iconId;
                        _newValue = item._newValue;
                        _oldValue = item._oldValue;
                        // Parent is XmlIgnore, so this always sets it to null, and loaded children
                        // also have null parents.
                        _parent = item._parent;
                        return true;
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Instance.ShowException(exception);
            }
            return false;
        }

        /// <summary>
        /// Compares action, icon, name, old and new values and the child lists. Each child must be
        /// found in the other list through Contains, which calls this Equals recursively, so child
        /// order does not matter. Rank, image indexes, DisplayText and Parent are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            SkyDiffItem item = obj as SkyDiffItem;
            if (item == null)
            {
                return false;
            }

            if (_action != item._action)
                return false;
            if (_iconId != item._iconId)
                return false;
            if (_name != item._name)
                return false;
            if (_newValue != item._newValue)
                return false;
            if (_oldValue != item._oldValue)
                return false;
            if (Children.Count != item.Children.Count)
                return false;
            foreach (var child in Children)
            {
                if (!item.Children.Contains(child))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Equal items share name and action. IsCategory depends only on the action and on whether
        /// children exist, which equal items also share, so equal items always hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return (_name + " " + IsCategory + " " + _action.ToString()).GetHashCode();
        }
    }
}
