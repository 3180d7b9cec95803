/*
 * Base for named items carrying a Guid that write both to XML and report name changes through
 * INotifyPropertyChanged. A new item gets a fresh Guid, while the copy constructor takes the
 * source's name and Guid, so a copy shares its source's identity.
 */
using System;
using System.ComponentModel;
using System.Xml;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types
{
    public abstract class EditorItem : XmlGenerable, IGuidIdentifiable, INotifyPropertyChanged
    {
        private Guid _Guid;
        private string _name = "...";

        protected EditorItem()
        {
            _Guid = Guid.NewGuid();
        }

        protected EditorItem(EditorItem from)
        {
            // With a null source the Guid keeps its default rather than getting a new one, and the
            // name stays the placeholder.
            if (from != null)
            {
                _name = from._name;
                _Guid = from._Guid;
            }
        }

        public Guid Guid
        {
            get { return _Guid; }
            set { _Guid = value; }
        }

        public virtual string Name
        {
            get { return _name; }

            set
            {
                // Null is ignored with no event; other values are stored uppercased, "pump"
                // becoming "PUMP", and the event fires even when the name is unchanged.
                if (value != null)
                {
                    _name = value.ToUpperInvariant();
                    OnPropertyChanged("Name");
                }
            }
        }

        public static int CompareString(EditorItem item1, EditorItem item2)
        {
            if (item1 == null)
            {
                throw new ArgumentNullException("item1");
            }
            if (item2 == null)
            {
                throw new ArgumentNullException("item2");
            }
            // Ordinal, so "ALPHA" against "BETA" gives a negative result.
            return string.Compare(item1._name, item2._name, StringComparison.Ordinal);
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "Name", Name, w);
            XmlUtils.WriteAttribute(this, "Guid", Guid, w);
        }

        public void ResetName()
        {
            // Sets the field directly, with no uppercasing and no PropertyChanged.
            _name = "...";
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
    }
}
