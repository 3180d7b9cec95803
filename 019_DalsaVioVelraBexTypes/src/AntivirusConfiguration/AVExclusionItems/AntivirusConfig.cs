/*
 * Defines EditorItem, the base for list entries, which pairs a name with a Guid, upper-cases the
 * name, raises PropertyChanged when the name is set and writes both values as XML attributes.
 * AntivirusExtension, AntivirusFile and AntivirusFolder override Name to normalize or check the
 * text and then pass it to the base setter. In every Name setter shown here a null value is
 * ignored, and a rejected value throws FormatException with a localized message.
 */
using System.ComponentModel;
using System;
using System.Drawing.Design;
using DalsaVio.VelraBex.Types.GlobalConfiguration;
using DalsaVio._AntivirusEngine;
using DalsaVio._Utils;
using DalsaVio._Localization;
using System.Globalization;
using DalsaVio._Types;
using System.Xml;
using DalsaVio.VelraBex.Types.CommonConfiguration.UIEditors;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using System.Diagnostics.CodeAnalysis;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using DalsaVio.VelraBex.Types.AntivirusConfiguration.TypeConverters;
using DalsaVio.VelraBex.Types.AntivirusConfiguration.UIEditors;

namespace DalsaVio.VelraBex.Types.AntivirusConfiguration.AVExclusionItems
{
    /// <summary>
    /// Stores extensions upper-case with a leading dot: "exe" becomes ".EXE" and ".Doc" becomes
    /// ".DOC".
    /// </summary>
    public sealed class AntivirusExtension : EditorItem
	{
		public AntivirusExtension()
        {
			Name=".EXT";
		}

		/// <summary>
		/// The base copy constructor copies the name and the Guid.
		/// </summary>
		public AntivirusExtension(AntivirusExtension from) : base(from)
        {
		}

		[SkyDiffKey]
		public override string Name
		{
			get
			{
				return base.Name;
			}
			set
			{
                if (value != null)
                {
                    string tmp = value.ToUpperInvariant();

                    if (!tmp.StartsWith(".", StringComparison.OrdinalIgnoreCase))
                    {
                        tmp = "." + tmp;
                    }

                    base.Name = tmp;
                }
			}
		}

        public override string ToString()
        {
            return Name;
        }
	}
	/// <summary>
	/// overrides what's expected in editors of Explicit Files
	/// </summary>
	public class AntivirusFile :EditorItem
	{
		public AntivirusFile()
        {
		}

		public AntivirusFile(AntivirusFile from) : base(from)
        {
		}

		[SkyDiffKey]
		public override string Name
		{
            get
            {
                return base.Name;
            }
            set
            {
                if (value != null)
                {
                    string tmp = value.ToUpperInvariant();
                    // Rejects / ? " < > but allows *, so "C:\TEMP\*.LOG" is accepted and "A?B"
                    // throws.
                    if (tmp.IndexOfAny("/?\"<>".ToCharArray()) < 0)
                    {
                        base.Name = tmp;
                    }
                    else
                    {
                        throw new FormatException(string.Format(CultureInfo.InvariantCulture, Messages.GetString("Invalid syntax : {0}"), value));
                    }
                }
            }
		}

        public override string ToString()
        {
            return Name;
        }

		/// <summary>
		/// AntivirusProcess declares its own constant with this name, so the value read depends on
		/// the type it is read through.
		/// </summary>
		public const int MaximumException = 64;
	}
	/// <summary>
	/// overrides what's expected in editors of folders
	/// </summary>
	public class AntivirusFolder :EditorItem
	{
		public AntivirusFolder()
        {
		}

		public AntivirusFolder(AntivirusFolder from) : base(from)
        {
		}

		[SkyDiffKey]
		public override string Name
		{
            get
            {
                return base.Name;
            }
            set
            {
                if (value != null)
                {
                    string tmp = value.ToUpperInvariant();

                    // Unlike AntivirusFile, this also rejects *, so folder entries cannot contain
                    // that wildcard.
                    if (tmp.IndexOfAny("/*?\"<>".ToCharArray()) < 0)
                    {
                        base.Name = tmp;
                    }
                    else
                    {
                        throw new FormatException(string.Format(CultureInfo.InvariantCulture, Messages.GetString("Invalid syntax : {0}"), value));
                    }
                }
            }
		}

        public override string ToString()
        {
            return Name;
        }
	}

	/// <summary>
	/// Base class for antivirus exclusion
	/// </summary>
	public abstract class EditorItem : XmlGenerable, IGuidIdentifiable, System.ComponentModel.INotifyPropertyChanged
	{
		private Guid _Guid;
		/// <summary>
		/// "..." is the initial name of a new item, and ResetName puts it back.
		/// </summary>
		private string _name = "...";

        protected EditorItem()
        {
            // Each new item gets a new Guid, which GetByGuid in EditorItemList uses to find it.
            _Guid = Guid.NewGuid();
        }

        /// <summary>
        /// make a copy of from
        /// </summary>
        /// <param name="from"></param>
        protected EditorItem(EditorItem from)
        {
            // Copying the Guid gives the copy the same identity as its source; a null source
            // copies nothing.
            if (from != null)
            {
                _name = from._name;
                _Guid = from._Guid;
            }
        }

		#region IGuidIdentifiable Membres

		/// <summary>
		/// gets or sets the unique identifier for this rule
		/// </summary>
		public Guid Guid
		{
            get
            {
                return _Guid;
            }
            set
            {
                _Guid = value;
            }
		}

		#endregion
		

        /// <summary>
        /// entry name : file path, process path, etc...
        /// </summary>
		public virtual string Name
		{
			get
			{
                return _name;
			}
			set
			{
                if (value != null)
                {
                    // Derived setters also pass through here, so the name is always stored
                    // upper-case; the event is raised only when a non-null value is stored.
                    _name = value.ToUpperInvariant();

                    OnPropertyChanged("Name");
                }
			}
		}

		/// <summary>
		/// Compare two items
		/// </summary>
		public static int CompareString(EditorItem item1, EditorItem item2)
		{
            if (item1 != null)
            {
                if (item2 != null)
                {
                    // Compares the stored fields by ordinal value, not through the overridable
                    // Name, so "A" sorts before "B" and "B" before "a".
                    return string.Compare(item1._name, item2._name, StringComparison.Ordinal);
                }
                throw new ArgumentNullException("item2");
            }
            throw new ArgumentNullException("item1");
		}

		#region IXmlGenerable Members

		/// <summary>
		/// convert class to its xml format
		/// </summary>
		/// <param name="w">writer where the item should be added</param>
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			// Name is written first and then Guid, both as attributes of the element being
			// written.
			XmlUtils.WriteAttribute(this, "Name", Name, w);
			XmlUtils.WriteAttribute(this, "Guid", Guid, w);
		}
		#endregion


		#region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
		
		protected void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// The handler is copied to a local first, so an unsubscribe between the check and the
			// call cannot leave a null to invoke.
			var handler = PropertyChanged;
			if (handler != null) handler(this, e);
		}
		
		protected void OnPropertyChanged(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}
		#endregion

        public void ResetName()
        {
            // Sets the field directly, so no upper-casing happens and PropertyChanged is not
            // raised.
            _name = "...";
        }

    }
}
