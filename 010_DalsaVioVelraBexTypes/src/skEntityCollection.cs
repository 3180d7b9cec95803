using System;
using DalsaVio._Utils;
using DalsaVio._Localization;
using System.Xml;
using DalsaVio.VelraBex;

namespace DalsaVio.VelraBex._Types
{
    /// <summary>
    /// This class represents a typed collection of objects that inherit from skEntity
    /// </summary>
    public class skEntityCollection : XmlGenerableCollection, IConfXmlable, ISplittable
    {
        #region Properties

        /// <summary>
        /// Determine the object type of the collection
        /// </summary>
        public override Type Type 
        { 
            get { return typeof(skEntity); }
        }

        #endregion // Properties

        #region Accessor

        /// <summary>
        /// Retrieve an item in the collection by its name
        /// </summary>
        public skEntity this[string name]
        {
            get
            {
				// A null name returns null instead of throwing.
				if( name != null )
				{
					// Matching ignores case by lowering both sides, so the first entry whose
					// lowered name equals the lowered key wins when several differ only in case.
					name = name.ToLower();
					foreach(skEntity e in this.List)
					{
						// An entry with a null Name would throw here; only the Guid lookup skips
						// null entries.
						if( e.Name.ToLower().Equals(name) ) return e;
					}
				}
                return null;
            }
        }

        /// <summary>
        ///	Retrieve an item in the collection by its Guid
        /// </summary>
        public skEntity this[Guid id] 
        {
            get 
            {
                // Entries are compared by their string forms, so the first match in list order is
                // returned and no match yields null.
                foreach(skEntity e in this.List)
                {
                    if (e != null)
                    {
                        if (e.Guid.ToString() == id.ToString())
                        {
                            return e;
                        }
                    }
                }
                return null;
            }
        }

		#endregion // Accessor

        #region Constructor

        public skEntityCollection(): base() {}

		#endregion // Constructor

		#region Collection Methods

		/// <summary>
		/// Load the current object from an another Object Collection
		/// </summary>
		/// <param name="from"> The Object Collection to load from</param>
		/// <returns> None </returns>
		public void CloneFrom( skEntityCollection from )
		{
			// Clearing first means passing this same collection would empty it before copying,
			// leaving it empty.
			Clear();
			Concat( from );
        }

        /// <summary>
        /// Concat an Object Collection to the current one
        /// </summary>
        /// <param name="from">The Object Collection to concat </param>
        /// <returns> None </returns>
		public void Concat( skEntityCollection from )
		{
			// Null entries in the source are skipped, so the result can be shorter than the
			// source.
			foreach(skEntity entity in from)
			{
				if( entity != null )
				{
					this.Add(entity);
				}
			}
        }

		#endregion // Collection Methods

        #region XMLGeneration

        /// <summary>
        /// Writes nothing here; subclasses that need configuration XML override it.
        /// </summary>
        public virtual void ToConfXml( System.Xml.XmlTextWriter writer )
		{
		}

		#endregion // XMLGeneration

        public eVersion Module
        {
            get
            {

                return eVersion.none;
            }
        }
    }
}
