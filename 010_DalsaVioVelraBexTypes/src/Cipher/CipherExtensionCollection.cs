/*
 * A typed collection of CipherExtension entries. It provides unique default names for new entries,
 * an indexer that returns CipherExtension, a copy constructor that clones each entry into the new
 * collection, and a name lookup used when comparing collections. NewValidName appends an
 * increasing "(n)" counter until Exists reports the candidate name as free.
 */
using System;
using System.Linq;
using System.ComponentModel;

using Microsoft.Win32;
using System.Xml.XPath;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio._Types;
using DalsaVio.VelraBex._Types.Policy;



namespace DalsaVio.VelraBex._Types.Cipher
{
    #region CipherExtensionCollection

    [Localizable(false)]
    public sealed class CipherExtensionCollection : CipherConfBaseCollection, IDiffCollection<CipherExtension>, IDiffCollection
    {
        /// <summary>
        /// need to be localized
        /// </summary>
        /// <returns></returns>
        public override string NewValidName()
        {
            // "*.ext" is the starting pattern; if it is taken, the overload below adds a counter.
            return NewValidName("*.ext");
        }

        /// <summary>
        /// Trace: if "*.ext" exists, it tries "*.ext(1)", then "*.ext(2)", and so on. For "doc*"
        /// the counter goes before the trailing star: "doc(1)*". For "*a*" the EndsWith branch runs
        /// last and wins, giving "*a(1)*". A plain "*" is returned as is even when it exists.
        /// Exceptions are swallowed and the loop moves on to the next index.
        /// </summary>
        public override string NewValidName(string name)
        {
            string newname = string.Empty;
            int idx = 0;

            if (Exists(name, false) == false)
                return name;
            while (true)
            {
                idx++;
                try
                {
                    if (name.Equals("*"))
                    {
                        newname = name;
                        break;
                    }
                    if (name.StartsWith("*"))
                        newname = name + "(" + idx.ToString() + ")";
                    if (name.EndsWith("*"))
                        newname = name.Substring(0, name.Length - 1) + "(" + idx.ToString() + ")*";
                    if (name.EndsWith("*") == false && name.StartsWith("*") == false)
                        newname = name + "(" + idx.ToString() + ")";

                    if (Exists(newname, false) == false)
                        break;
                }
                catch (Exception)
                {
                }
            }
            return newname;
        }

        public CipherExtension this[int Index]
        {
            // Returns null when the stored element is not a CipherExtension.
            get { return base[Index] as CipherExtension; }
            set { base[Index] = value; }
        }

        public CipherExtensionCollection() : base() { }
        /// <summary>
        /// Each clone gets this collection as its owner, so names pass the duplicate check against
        /// the entries copied so far.
        /// </summary>
        public CipherExtensionCollection(CipherExtensionCollection from)
            : base(from)
        {
            foreach (CipherExtension ce in from)
            {
                this.Add(new CipherExtension (ce,this));
            }
        }

        #region Abstract Methods

        /// <summary>
        /// to override
        /// </summary>
        [Browsable(false)]
        public override Type Type { get { return typeof(CipherExtension); } }
        #endregion


        #region IDiffCollection Membres

        /// <summary>
        /// Nothing needs preparing before a diff of this collection.
        /// </summary>
        public void PrepareDiffComparison()
        {
        }



        #endregion


        #region IDiffCollection<CipherExtension> Membres

        /// <summary>
        /// A linear scan that returns the first entry whose name equals obj's exactly
        /// (case-sensitive), or null if none does.
        /// </summary>
        public CipherExtension GetElementByValue(CipherExtension obj)
        {
            foreach (CipherExtension rule in this.List)
            {
                if (rule.ExtensionName.Equals(obj.ExtensionName))
                    return rule;
            }

            return null;
        }

        #endregion
    }
    #endregion
}
