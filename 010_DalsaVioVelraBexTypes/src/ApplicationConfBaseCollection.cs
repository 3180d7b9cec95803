/*
 * Stores one rule's configuration entries as an ordered list and sets each entry's Rank to its
 * position when it is added. Duplicate detection, search and both bubble sorts call back into the
 * entries' virtual Equals, ContainString and CompareTo overloads, so their behavior comes from the
 * element subclass. The IConvertible members return default values except ToType, which hands the
 * collection to ReflectionTools.CopyObject.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio._Types;

namespace DalsaVio.VelraBex._Types
{
	public class ApplicationConfBaseCollection : XmlGenerableCollection, IConvertible
	{
		protected Rule _ParentRule = null;
		[Browsable(false)]
		public Rule ParentRule
		{
			get { return _ParentRule; }
			set { _ParentRule = value; }
		}
		/// <summary>
		/// True as soon as any entry matches; an empty collection yields false.
		/// </summary>
		internal bool ContainString(TextBoxSearchArgs filter)
		{
			foreach (ApplicationConfBase pollopConf in this)
				if (pollopConf.ContainString(filter))
					return true;
			return false;
		}
		/// <summary>
		/// Get a dummy name.
		/// </summary>
		/// <returns></returns>
		public virtual string NewValidName()
		{
			return NewValidName("");
		}
		/// <summary>
		/// Get a new valid name.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public virtual string NewValidName(string name)
		{
			// Returns the name unchanged; subclasses that need unique names override this.
			return name;
		}
		public override void Add(object obj)
		{
			ApplicationConfBase Conf = obj as ApplicationConfBase;
			if (Conf == null)
				throw new DalsaVioException(Messages.GetString("Different types of elements cannot be registered in a list"));

			// Rank equals the index the entry is about to take, so entries added in order get
			// ranks 0, 1, 2 and so on.
			Conf.Rank = List.Count;

			List.Add(Conf);
		}
		/// <summary>
		/// Renumbers ranks from zero in the current list order; it is needed after Remove, sorting
		/// or assignment through the indexer, none of which update Rank.
		/// </summary>
		public void SortRank()
		{
			int Rank = 0;
			foreach (ApplicationConfBase Conf in this)
				Conf.Rank = Rank++;
		}
		public override void Remove(object Conf)
		{
			List.Remove(Conf);
		}
        public ApplicationConfBase this[int Index]
		{
            get { return List[Index] as ApplicationConfBase; }
            set { List[Index] = value; }
		}
        /// <summary>
        /// Relies on the entries' Equals(ApplicationConfBase) overload; when msg is true, a match
        /// also raises an error box before returning true.
        /// </summary>
        public bool Exists(ApplicationConfBase Conf, bool msg)
		{
            foreach (ApplicationConfBase c in List)
			{
                if (c.Equals(Conf))
				{
					if (msg)
						MessageBoxes.ShowErrorOK(null, Messages.GetString("An entity with the same name already exists"));
					return true;
				}
			}
			return false;
		}
		public bool Exists(ApplicationConfBase Conf)
		{
			return Exists(Conf, true);
		}
		public bool Exists(string filename, bool msg)
		{
			foreach (ApplicationConfBase c in List)
			{
				if (c.Equals(filename))
				{
					if (msg)
						MessageBoxes.ShowErrorOK(null, Messages.GetString("An entity with the same name already exists"));
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Bubble sort that repeats until a full pass makes no swap; scanning from the end and
		/// swapping when the later entry compares greater moves greater entries toward the front,
		/// giving descending order.
		/// </summary>
		public virtual void SortInverse()
		{
			bool bPermut = true;
			while (bPermut)
			{
				ApplicationConfBase c;
				bPermut = false;
				for (int i = this.Count - 1; i > 0; --i)
				{
                    if (this[i].CompareTo(this[i-1]) > 0)
                    {
                        c = this[i];
                        this[i] = this[i-1];
						this[i-1] = c;
                        bPermut = true;
                    }
				}
			}
		}
		/// <summary>
		/// Bubble sort in ascending order: each pass swaps neighbours whose left entry compares
		/// greater, and passes repeat until one makes no swap; with zero or one entry the inner
		/// loop never runs and a single pass ends it.
		/// </summary>
		public virtual void Sort()
		{
			bool bPermut = true;
			while (bPermut == true)
			{
				ApplicationConfBase c;
				bPermut = false;
				for (int i = 0; i < this.Count - 1; i++)
				{
                    if (this[i].CompareTo(this[i + 1]) > 0)
                    {
                        c = this[i];
                        this[i] = this[i + 1];
						this[i + 1] = c;
                        bPermut = true;
                    }
				}
			}
		}
		public ApplicationConfBaseCollection()
			: base()
		{
		}
		public ApplicationConfBaseCollection(Rule parent)
		{
			_ParentRule = parent;
        }
        /// <summary>
        /// Copies only the parent rule; subclasses copy the entries.
        /// </summary>
        public ApplicationConfBaseCollection(ApplicationConfBaseCollection from)
        {
            this.ParentRule = from.ParentRule;
        }
        public ulong ToUInt64(IFormatProvider provider)
        {
            return 0;
        }
        public sbyte ToSByte(IFormatProvider provider)
        {
            return 0;
        }
        public double ToDouble(IFormatProvider provider)
        {
            return 0;
        }
        public DateTime ToDateTime(IFormatProvider provider)
        {
            return new DateTime();
        }
        public float ToSingle(IFormatProvider provider)
        {
            return 0;
        }
        public bool ToBoolean(IFormatProvider provider)
        {
            return false;
        }
        public int ToInt32(IFormatProvider provider)
        {
            return 0;
        }
        public ushort ToUInt16(IFormatProvider provider)
        {
            return 0;
        }
        public short ToInt16(IFormatProvider provider)
        {
            return 0;
        }
        public string ToString(IFormatProvider provider)
        {
            return null;
        }
        public byte ToByte(IFormatProvider provider)
        {
            return 0;
        }
        public char ToChar(IFormatProvider provider)
        {
            return '\0';
        }
        public long ToInt64(IFormatProvider provider)
        {
            return 0;
        }
        public TypeCode GetTypeCode()
        {
            return TypeCode.Empty;
        }
        public decimal ToDecimal(IFormatProvider provider)
        {
            return 0;
        }
        /// <summary>
        /// The only conversion that yields data; every other IConvertible member returns its type's
        /// default.
        /// </summary>
        public object ToType(Type conversionType, IFormatProvider provider)
        {
            return ReflectionTools.CopyObject(this, conversionType);
        }
        public uint ToUInt32(IFormatProvider provider)
        {
            return 0;
        }
        /// <summary>
        /// Reports the element type entries are expected to have; subclasses narrow it.
        /// </summary>
        [Browsable(false)]
        public override Type Type
        {
            get { return typeof(ApplicationConfBase); }
        }

        public virtual void ToConfXml(XmlTextWriter writer)
        { 
        }
	}
}
