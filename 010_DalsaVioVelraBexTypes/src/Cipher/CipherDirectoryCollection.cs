using System;

using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio._Localization;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel.Design;


namespace DalsaVio.VelraBex._Types.Cipher
{
    /// <summary>
    /// Directory list that can be linked to an implicit collection; Add and the Path setter both
    /// refuse entries that already exist there.
    /// </summary>
    public class CipherDirectoryCollection : CipherConfBaseCollection, IDiffCollection<CipherDirectory>, IDiffCollection
    {
        [Browsable(false)]
        public CipherDirectoryCollection implicitCollection = null;
        /// <summary>
        /// The function return the cipher card in the list whith the name specified.
        /// </summary>
        /// <param name="name">This parameters specified the cipher name.</param>
        /// <returns>The cipher card corresponding to the name or null if they aren't.</returns>
        public ApplicationConfBase GetRule(string name)
        {
            if (name == null)
                return null;
            // Lower-cases only the argument; stored paths are already lower-case from the Path
            // setter.
            foreach (CipherDirectory cif in this)
                if (cif.Path.Equals(name.ToLower()))
                    return cif;
            return null;
        }
		/// <summary>
		/// Redefine the Add function to check exist.
		/// </summary>
		/// <param name="value"></param>
        public override void Add(object value)
        {
            CipherDirectory me = value as CipherDirectory;
            if (this.implicitCollection != null && me != null)
            {
                // A user entry matching an implicit one is not added; a disabled state is carried
                // over to the implicit entry, while an enabled one leaves it as it was.
                CipherDirectory rule = this.implicitCollection.GetRule(me.Path) as CipherDirectory;
                if (rule != null)
                {
                    if (me.State == eState.Disabled)
                        rule.State = eState.Disabled;
                    return;
                }
            }
            
            // Non-CipherDirectory values and paths already present are dropped silently rather
            // than throwing.
            if (me != null && this.GetRule(me.Path) == null)
                base.Add(value);
        }
		/// <summary>
		/// Get a dummy name.
		/// </summary>
		/// <returns></returns>
		public override string NewValidName()
		{
			return NewValidName("|systemdrive|\\folder\\*");
		}
		/// <summary>
		/// Get a new valid name.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public override string NewValidName(string name)
		{
			string newName = string.Empty;
			int count = 0;

			// Suffixes "(n)" with n starting at 1 until unused. "a\*" gives "a(1)*", "*.x" gives
			// "*.x(1)", "a" gives "a(1)". A lone "*" is returned as is, even when it already
			// exists.
			if (Exists(name, false) == false)
				return name;

			while (true)
			{
				++count;
				try
				{
                    if (name.Equals("*"))
                    {
                        return "*";
                    }
					if (name.StartsWith("*"))
						newName = name + "(" + count.ToString() + ")";
					if (name.EndsWith("*"))
						newName = name.Substring(0, name.Length - 1) + "(" + count.ToString() + ")*";
					if (!name.EndsWith("*") && !name.StartsWith("*"))
						newName = name + "(" + count.ToString() + ")";

					if (Exists(newName, false) == false)
						return newName;
				}
				catch (Exception) { }
			}
		}
        /// <summary>
        /// Each copy is made against this collection, so it passes through this Add and its
        /// implicit-rule check.
        /// </summary>
        public void CopyFrom(CipherDirectoryCollection from)
        {
            foreach (CipherDirectory directory in from)
                this.Add(new CipherDirectory(directory, this));
        }
        /// <summary>
        /// Gets or sets the cipher card at the specified index.
        /// </summary>
        public new CipherDirectory this[int Index]
        {
            get { return (base[Index] as CipherDirectory); }
            set { base[Index] = value; }
        }
        /// <summary>
        /// Default Constructor.
        /// </summary>
        public CipherDirectoryCollection()
            : base()
        {
        }
        /// <summary>
        /// The base constructor copies only the parent rule; the items come from CopyFrom.
        /// </summary>
        public CipherDirectoryCollection(CipherDirectoryCollection from)
            : base(from)
        {
            this.CopyFrom(from);
        }
        [Browsable(false)]
        public override Type Type
        {
            get { return typeof(CipherDirectory); }
        }

        public void PrepareDiffComparison()
        { 
        }

        public CipherDirectory GetElementByValue(CipherDirectory obj)
        {
            foreach (CipherDirectory ok in List)
                if (ok.Path.Equals(obj.Path))
                    return ok;
            return null;
        }
    }
}
