/*
 * Defines batch helpers, each pairing an integer key with a label, a description and a Type, and a
 * collection that finds a helper by its key. The description is localized once, at construction,
 * while Name localizes the stored label again on every read.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration
{
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers")]
	public class BatchHelperCollection : DalsaVioCollectionBase
	{
		/// <param name="key"></param>
		public BatchHelper this[int key]
		{
			get
			{
				// Linear scan that returns the first helper whose Key matches and skips null
				// entries; an empty list or a key with no match yields null rather than throwing.
				foreach (BatchHelper behavior in List)
				{
					if (behavior != null && behavior.Key == key)
						return behavior;
				}
				return null;
			}
		}
	}

	public class BatchHelper : IInvariantLabel
	{
		#region Constructor

		/// <param name="key"></param>
		/// <param name="name"></param>
		/// <param name="description"></param>
		/// <param name="type"></param>
		public BatchHelper(int key, string name, string description, Type type)
		{
			this._Key = key;
			this._InvariantLabel = name;
			// The localized text is stored, so Description returns this same string each time,
			// unlike Name, which calls GetString on each read.
			this._Description = global::DalsaVio._Localization.Messages.GetString(description, true);
			this._BatchHelperType = type;
		}

		#endregion

		#region Members

		private Type _BatchHelperType;
		public string InvariantLabel
		{
			get
			{
				return this._InvariantLabel;
			}
		}
		private string _InvariantLabel = "None";
		private int _Key = -1;
		private string _Description = "none";

		#endregion

		#region Properties

		public int Key
		{
			get
			{
				return this._Key;
			}
		}

		public Type BatchHelperType
		{
			get
			{
				return this._BatchHelperType;
			}
		}

		public string Name
		{
			get
			{
				return global::DalsaVio._Localization.Messages.GetString(_InvariantLabel, true);

			}
		}

		public string Description
		{
			get
			{
				return this._Description;
			}
		}

		#endregion
	}
}
