/*
 * Defines a single hash identifier row and two equality comparers for it. Assigning Value
 * classifies the text as SHA1 or MD5 by its length and hex digits, and uppercases recognized
 * hashes; unrecognized text is kept as given, with type None. Equality comes in three forms: the
 * static Equals compares values only, AreValuesEqual also compares the description, and the
 * instance Equals prefers the database index when both entries have one.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;

using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;
using System.Diagnostics.CodeAnalysis;

namespace DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration
{
	/// <summary>
	/// Treats two entries as equal when their values match ignoring case, through HashEntry.Equals.
	/// Hash sets built with it drop repeated values.
	/// </summary>
	public class HashEntryValueOnlyComparer : IEqualityComparer< HashEntry >
	{
		public bool Equals( HashEntry x, HashEntry y )
		{
			return HashEntry.Equals(x, y);
		}

		public int GetHashCode( HashEntry obj )
		{
			if ( obj == null )
				return 0;
			return (new { obj.Value }.GetHashCode());
		}
	}

	/// <summary>
	/// Compares both value and description; used for ordered comparison of hash lists.
	/// </summary>
	public class HashEntryValuesComparer : IEqualityComparer< HashEntry >
	{
		public bool Equals( HashEntry x, HashEntry y )
		{
			if ( x == null && y == null )
				return true;
			if ( x == null || y == null )
				return false;
			return x.AreValuesEqual(y);
		}

		public int GetHashCode( HashEntry obj )
		{
			if ( obj == null )
				return 0;
			return (new { Value = obj.Value + obj.Description }.GetHashCode());
		}
	}

	public class HashEntry : CsvEntry
	{
		#region Pattern matching
		/// <summary>
		/// Anchored patterns: exactly 40 hex digits for SHA1 and exactly 32 for MD5, in either
		/// case. Because the lengths differ, a value matches at most one of them.
		/// </summary>
		private static readonly Regex _sha1Regex = new Regex("^[0-9a-fA-F]{40}$");
		private static readonly Regex _md5Regex = new Regex("^[0-9a-fA-F]{32}$");
		#endregion

		#region Properties
		private string _Value = string.Empty;

		[TypeConverter(typeof(HashTypeConverter))]
		public override string Value
		{
			get
			{
				return _Value;
			}
			set
			{
				// Setting Value routes through column 0 of the CSV validation logic.
				ValidateAndSetNewValue(value, 0);
			}
		}

		private EHashType _HashType = EHashType.None;
		[LocalizableName("__g_label_type__")]
		[Rank(-1)]
		public EHashType HashType
		{
			get
			{
				return _HashType;
			}
		}

		[LocalizableName("__g_column_hash_identifier__")]
		[Rank(0)]
		public string HashDisplay
		{
			get
			{
				if (!string.IsNullOrEmpty(_Value))
					return string.Format(CultureInfo.InvariantCulture, "({0}) {1}", _HashType, _Value);
				return string.Empty;
			}
		}

		[LocalizableName("__g_column_description__")]
		[Rank(1)]
		public string Description { get; set; }
        public long DatabaseIndex { get; set; }
		#endregion

		#region Constructors
		public HashEntry()
		{
			_Value = string.Empty;
			_HashType = EHashType.None;
			// -1 marks an entry without a database index, and the instance Equals then falls back
			// to comparing values.
			DatabaseIndex = -1;
			Description = string.Empty;
		}
		#endregion

		#region Methods

		[SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
		public enum EColumn
		{
			/// <summary>
			/// Type is -1, outside the CSV columns Value (0) and Description (1). Count follows at
			/// 2.
			/// </summary>
			Type = -1,
			Value = 0,
			Description = 1,

			Count
		}

		protected override void ValidateAndSetNewValue(string value, int attributeIndex)
		{
			// Null or empty input is ignored, so assigning an empty Value keeps the previous value
			// and type; Clear is what resets them. Only the Value column is handled here, and any
			// other index is ignored.
			if (string.IsNullOrEmpty(value))
				return;
			EColumn column = (EColumn)attributeIndex;
			if (column == EColumn.Value) {
				_HashType = GetHashType(value);
				_Value = value;
				// Example: a 32-character lower-case hex string is typed MD5 and stored in upper
				// case. A 31-character one stays as typed, with type None.
				if (_HashType != EHashType.None)
					_Value = _Value.ToUpperInvariant();
			}
		}

		public override int GetInvalidColumnIndex()
		{
			// Returns 0, the Value column, for an empty or unrecognized value; otherwise returns
			// the base Valid marker.
			if (String.IsNullOrEmpty(_Value) || (_HashType == EHashType.None))
				return ((int)EColumn.Value);
			return Valid;
		}

		public static EHashType GetHashType(string hash)
		{
			if (!string.IsNullOrEmpty(hash)) {
				if (_sha1Regex.Match(hash).Success)
					return (EHashType.SHA1);
				if (_md5Regex.Match(hash).Success)
					return (EHashType.MD5);
			}
			return (EHashType.None);
		}

		public HashEntry Clone()
		{
			HashEntry other = new HashEntry();

			other.Copy(this);
			return (other);
		}

		public override void Copy(CsvEntry from)
		{
			HashEntry other = from as HashEntry;
			if (other == null)
				throw new System.InvalidCastException();

			base.Copy(from);
			Description = other.Description;
			DatabaseIndex = other.DatabaseIndex;
		}

		public override string ToString()
		{
			string str = string.Empty;
			// Produces only the hash type name, for instance "SHA1", or an empty string when the
			// type is None. The value itself is not included.
			if (_HashType != EHashType.None)
			{
				if (!string.IsNullOrEmpty(str))
					str += string.Format(CultureInfo.InvariantCulture, " ({0})", _HashType);
				else
					str += _HashType;
			}
			return str;
		}

		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "Value", Value, w);
			XmlUtils.WriteAttribute(this, "Description", Description, w);
		}

		public bool Matches(string searchTerm)
		{
			return (IsValid()
			   && (string.IsNullOrEmpty(searchTerm)
				   || (Value.IndexOf(searchTerm, StringComparison.OrdinalIgnoreCase) != -1)));
		}

		public override void Clear()
		{
			// Description and DatabaseIndex are left unchanged.
			_Value = string.Empty;
			_HashType = EHashType.None;
		}

		public static bool Equals(CsvEntry first, CsvEntry second)
		{
			// A null on either side gives false, even when both are null.
			if (first == null || second == null)
				return (false);

			// Each flag is true when its value is non-empty, so null and empty values count as the
			// same.
			bool aIsEmpty = !string.IsNullOrEmpty(first.Value);
			bool bIsEmpty = !string.IsNullOrEmpty(second.Value);

			if (aIsEmpty != bIsEmpty)
				return (false);
			if (aIsEmpty && string.Compare(first.Value, second.Value, StringComparison.OrdinalIgnoreCase) != 0)
				return (false);
			return (true);
		}

		public bool AreValuesEqual( HashEntry other )
		{
			if (other == null)
				return (false);
			if (string.Compare(Value, other.Value, StringComparison.OrdinalIgnoreCase) != 0)
				return (false);
			if (string.Compare(Description, other.Description, StringComparison.OrdinalIgnoreCase) != 0)
				return (false);
			return (true);
		}

		public override bool Equals(CsvEntry other)
		{
			HashEntry otherEntry = other as HashEntry;
			if (otherEntry == null)
				return (false);
			// Example: indexes 5 and 5 are equal even with different values, while indexes 5 and
			// -1 fall back to comparing the values ignoring case.
			if (DatabaseIndex == -1 || otherEntry.DatabaseIndex == -1)
				return (Equals( this, otherEntry));
			return (DatabaseIndex == otherEntry.DatabaseIndex);
		}
		#endregion
	}
}
