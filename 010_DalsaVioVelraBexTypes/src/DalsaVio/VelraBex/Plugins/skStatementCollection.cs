using System;
using DalsaVio._Localization;
using DalsaVio.VelraBex._Types;
using System.ComponentModel;
using System.Drawing.Design;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Provide a collection of skStatement. It's useful to generate well-formed statements.
	/// </summary>
	public class skStatementCollection : skEntityCollection
	{		
		#region Variables
		
		/// <summary>
		/// A list of indices of the already selected statements.
		/// </summary>
		private int[] _indices;

		#endregion // Variables

		#region Properties

		/// <summary>
		/// Get/set the array of indices of the selected statements
		/// </summary>
		[Browsable(false)]
		public int[] SelectedIndices
		{
			// Returns the stored array itself, so callers that change it change this collection's
			// selection.
			get{ return this._indices; }
			set
			{
				// A non-empty array is copied so later changes by the caller do not affect the
				// stored selection; null or empty arrays are stored as given.
				if( value != null && value.Length > 0 )
				{
					this._indices = new int[ value.Length ];
					Array.Copy( value, this._indices, value.Length );
				}
				else
				{
					this._indices = value;
				}
			}
		}

		/// <summary>
		/// Determine the type in collection
		/// </summary>
		[Browsable(false)]
		public override System.Type Type { get{ return typeof(skStatement); } }

		/// <summary>
		/// Refer to Item(int)
		/// </summary>
		public skStatement this[int Index]
		{
			// Returns null rather than throwing when the item at Index is not an skStatement.
			get{ return this.List[Index] as skStatement; }
			set{ this.List[Index] = value; }
		}
		#endregion // Properties

		#region Methods

		/// <summary>
		/// Order the collection with our own sorting method.
		/// </summary>
		/// <remarks>
		/// Ok I know Quicksort approach would be the fastest algorithm but this method is too complex 
		/// and collections are typically quite small (and thus fast to sort) for now.
		/// </remarks>
		public void Sort()
		{
			try
			{
				bool swapped = true;

				// Bubble sort: passes repeat until one makes no swap, so an already sorted list
				// costs one pass and equal items keep their order.
				while(swapped)
				{
					swapped = false;

					for(int i=0; i < (this.Count-1); i++)
					{
						// Throws if an item is null or not an skStatement; the exception is shown
						// and the list is left partly sorted.
						if( this[i].CompareTo( this[i+1] ) > 0 )
						{
							// swapping
							skStatement tmp = this[i];
							this[i] = this[i+1];
							this[i+1] = tmp;
							swapped = true;
						}			
					}
				}
			}
			catch( Exception e )
			{
				DalsaVio._Utils.Logger.Instance.ShowException( e, DalsaVio._Utils.Logger.eLogMode.AskMode );
			}	
		}

		/// <summary>
		/// Add a value in the collection.
		/// </summary>
		/// <param name="value">A new object to append at the end of the collection</param>
		/// <remarks>
		/// Nothing is appended to the collection if value is NULL.
		/// </remarks>
		public override void Add(object value)
		{
			// Null values are dropped silently, so Count does not grow for them.
			if( value == null ) return;
			
			base.Add (value);
		}

        #endregion // Methods
	}
}
