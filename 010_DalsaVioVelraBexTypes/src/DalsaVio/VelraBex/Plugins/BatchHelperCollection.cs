/*
 * Describes each batch helper by a numeric key, a localized name and description, and a Type, and
 * keeps them in a collection indexed by key. The indexer searches by key, not by position in the
 * list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Plugins;

namespace DalsaVio.VelraBex.Plugins
{
    public class BatchHelper
    {
        private Type _Type;

        private int _Key = -1;

        private string _Name = "None";

        private string _Description = "none";

        /// <summary>
        /// The name and description are resource keys. They are translated once, here, through
        /// Messages.GetString.
        /// </summary>
        public BatchHelper(int key, string name, string description, Type type)
        {
            this._Key = key;
            this._Name = Messages.GetString(name);
            this._Description = Messages.GetString(description);
            this._Type = type;
        }

        public int Key
        {
            get { return _Key; }
        }

        public Type Type
        {
            get { return _Type; }
        }

        public string Name
        {
            get { return _Name; }
        }

        public string Description
        {
            get { return _Description; }
        }
    }
    public class BatchHelperCollection : DalsaVioCollectionBase
    {
        /// <summary>
        /// A linear search that skips null entries and returns the first helper with a matching
        /// Key, or null if none matches. Example: this[3] returns the helper whose Key is 3,
        /// wherever it sits in the list.
        /// </summary>
        public BatchHelper this[int key]
        {
            get
            {
                foreach (BatchHelper b in this.List)
                {
                    if (b != null && b.Key == key)
                    {
                        return b;
                    }
                }
                return null;
            }
        }
    }
}
