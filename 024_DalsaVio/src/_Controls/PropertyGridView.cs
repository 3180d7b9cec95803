using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using DalsaVio._Utils;
using DalsaVio.ComponentModel;

namespace DalsaVio._Controls
{
	/// <summary>
	/// A two-column property list for one object: each property named by LocalizableName gets a
	/// line (name, value), ordered by category rank then Rank, optionally under category lines
	/// and a class header line. The value cells are edited as in any PropertyListView.
	/// </summary>
	public class PropertyGridView : PropertyListView
	{
		/// <summary>
		/// The tag of a header line (class or category); drawn bold, with no cell fill.
		/// </summary>
		public sealed class CategoryItem
		{
			public string Name { get; private set; }
			public CategoryItem(string name) { Name = name; }
			public override string ToString() { return Name; }
		}

		private object _Object;
		private readonly ListViewColumnEx _NameColumn = new ListViewColumnEx();
		private readonly ListViewColumnEx _ValueColumn = new ListViewColumnEx();

		public PropertyGridView()
		{
			_NameColumn.Width = 180;
			_ValueColumn.Width = 200;
			Columns.AddRange(new[] { _NameColumn, _ValueColumn });
		}

		[Category("_DalsaVio"), DefaultValue(false)]
		public bool ShowCategories { get; set; }

		[Category("_DalsaVio"), DefaultValue(true)]
		public bool ShowClassHeader { get; set; } = true;

		[Browsable(false)]
		public ArrayList Categories { get; set; } = new ArrayList();

		[Browsable(false)]
		public ArrayList Items { get; set; } = new ArrayList();

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override object Object
		{
			get { return _Object; }
			set
			{
				_Object = value;
				// Every assignment rebuilds all lines, even when the same object is set again.
				UpdateGrid();
			}
		}

		/// <summary>
		/// Builds the lines again from the current object.
		/// </summary>
		public void UpdateGrid()
		{
			BeginRefresh();
			// The selection is cleared along with the lines, so no selected line outlives the
			// rebuild.
			SelectedLines.Clear();
			Lines.Clear();

			if (_Object != null)
			{
				if (ShowClassHeader)
					AddHeader(GetName(_Object.GetType(), _Object.GetType().Name));

				// The category starts as null, so entries without a category add no header. When
				// the category changes to null or empty, no header is added either, and those
				// entries follow the previous group's entries.
				string category = null;
				foreach (var entry in GetProperties(_Object))
				{
					// This relies on GetProperties returning each category's entries together.
					if (ShowCategories && entry.Category != category)
					{
						category = entry.Category;
						if (!string.IsNullOrEmpty(category))
							AddHeader(category);
					}

					var line = new ListViewLineEx(2, Lines, _Object);
					line.Items.Add(new ListViewItemEx(entry.Name, eItemInfo.DataItem | eItemInfo.ReadOnly));
					// The value cell is bound by property name and carries the entry's state
					// (ReadOnly, SpecialLock).
					var value = new ListViewItemEx(entry.Property.Name, entry.Info);
					line.Items.Add(value);
				}
			}

			EndRefresh();
			LockUnlock();
		}

		private void AddHeader(string name)
		{
			// The CategoryItem tag is what marks this as a header line. Both cells are read-only,
			// so nothing on it can be edited.
			var line = new ListViewLineEx(2, Lines, new CategoryItem(name));
			line.Items.Add(new ListViewItemEx(name, eItemInfo.DataItem | eItemInfo.ReadOnly));
			line.Items.Add(new ListViewItemEx(string.Empty, eItemInfo.DataItem | eItemInfo.ReadOnly));
		}

		private static string GetName(MemberInfo member, string fallback)
		{
			var name = (LocalizableNameAttribute)Attribute.GetCustomAttribute(member, typeof(LocalizableNameAttribute));
			// Without LocalizableName the fallback is used; for the class header that is the bare
			// type name.
			return name != null ? name.Name : fallback;
		}

		private sealed class Entry
		{
			public PropertyInfo Property;
			public string Name;
			public string Category;
			public int CategoryRank;
			public int Rank;
			/// <summary>
			/// Order records the position in the reflection result and is used only to break ties.
			/// Reflection does not promise declaration order.
			/// </summary>
			public int Order;
			public eItemInfo Info;
		}

		/// <summary>
		/// The properties to show: named by LocalizableName, browsable, of the current module, and
		/// not hidden by CanBrowseItem; one that CanBrowseItem refuses with the locked state is
		/// shown read-only.
		/// </summary>
		private IEnumerable<Entry> GetProperties(object obj)
		{
			var entries = new List<Entry>();
			int order = 0;
			foreach (PropertyInfo info in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				// Counted before any filter, so skipped properties still use up a number; only the
				// relative order matters.
				order++;
				// Indexers are skipped, since they have no single value to show.
				if (info.GetIndexParameters().Length > 0)
					continue;
				var name = (LocalizableNameAttribute)Attribute.GetCustomAttribute(info, typeof(LocalizableNameAttribute));
				if (name == null)
					continue;
				var browsable = (BrowsableAttribute)Attribute.GetCustomAttribute(info, typeof(BrowsableAttribute));
				if (browsable != null && !browsable.Browsable)
					continue;
				var module = (ModuleAttribute)Attribute.GetCustomAttribute(info, typeof(ModuleAttribute));
				// A Module of -1 shows every property. Otherwise the bits must overlap: for
				// example, module 6 (0b110) with Module 2 (0b010) is shown, and module 4 with
				// Module 2 is hidden.
				if (module != null && Module != -1 && (module.Module & Module) == 0)
					continue;

				// A property without a setter is always read-only, whatever CanBrowseItem says.
				eItemInfo state = info.CanWrite ? eItemInfo.None : eItemInfo.ReadOnly;
				var dynamic = (DynamicBrowsableAttribute)Attribute.GetCustomAttribute(info, typeof(DynamicBrowsableAttribute));
				// Without a CanBrowseItem handler, DynamicBrowsable has no effect.
				if (dynamic != null && CanBrowseItem != null)
				{
					// The handler starts from Browsable = true and the attribute's state. If it
					// refuses with the invisible state the property is dropped; with any other
					// state it is shown locked.
					var args = new BrowsableAttributeEventArgs(info.Name, true, dynamic.State);
					CanBrowseItem(obj, args);
					if (!args.Browsable)
					{
						if (args.State == DynamicBrowsableAttribute.eItemState.invisible)
							continue;
						state |= eItemInfo.ReadOnly | eItemInfo.SpecialLock;
					}
				}

				var category = (LocalizableCategoryAttribute)Attribute.GetCustomAttribute(info, typeof(LocalizableCategoryAttribute));
				var rank = (RankAttribute)Attribute.GetCustomAttribute(info, typeof(RankAttribute));
				entries.Add(new Entry
				{
					Property = info,
					Name = name.Name,
					Category = category != null ? category.Name : null,
					CategoryRank = category != null ? category.CategoryRank : -1,
					Rank = rank != null ? rank.Rank : int.MaxValue,
					Order = order,
					Info = state
				});
			}

			// Without category lines, category rank and name play no part in the order.
			if (!ShowCategories)
				return entries.OrderBy(e => e.Rank).ThenBy(e => e.Order);

			// Ordering by name after rank keeps each category's entries together when two
			// categories share a rank. UpdateGrid needs that to give each category one header.
			return entries.OrderBy(e => e.CategoryRank).ThenBy(e => e.Category).ThenBy(e => e.Rank).ThenBy(e => e.Order);
		}
	}
}
