using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using DalsaVio.VelraBex.Types.RuleUtilities.ApplicationRule;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers
{
	/// <summary>
	///   Collection off ApplicationConfFile in the applicative rule
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
	public sealed class ApplicationFileConfCollection : ApplicationConfBaseCollection, IDiffCollection<ApplicationFileConf>
	{
		#region Consructors
		/// <summary>
		///   Constrcutor
		/// </summary>
		public ApplicationFileConfCollection()
		{}

		/// <summary>
		/// This builds an empty collection that is attached to a parent rule.
		/// </summary>
		public ApplicationFileConfCollection(ApplicativeRule parent)
			: base(parent)
		{}

		/// <summary>
		///   Constructor by copy
		/// </summary>
		/// <param name="from">This collection is ApplicationConfCollection
		///   type to avoid maximum of casting in the ApplicativeRuleEditor when
		///   the collection ouput is of this type
		/// </param>
		public ApplicationFileConfCollection(ApplicationConfBaseCollection from)
			: base(from)
		{
			// This check runs after base(from) has already received the same argument.
			if (from == null)
				throw new ArgumentNullException("from");

			// Each entry is copied and given this collection as its owner, so edits to the copy do
			// not change the source entries. A source item that is not an ApplicationFileConf
			// makes the foreach cast throw.
			foreach (ApplicationFileConf conf in from)
				List.Add(new ApplicationFileConf(conf, this));
		}
		#endregion

		#region Properties
		/// <summary>
		///   Type of the element
		/// </summary>
		/// <value></value>
		[Browsable(false)]
		public override Type Type
		{
			get { return typeof(ApplicationFileConf); }
		}
		#endregion

		#region Public Methods
		/// <summary>
		///   Give a valid name for a new conf
		/// </summary>
		/// <returns>name of the conf</returns>
		public override String NewValidName()
		{
			// The default base name starts with a wildcard, so NewValidName gives "*\file(1)",
			// "*\file(2)" and so on.
			return NewValidName("*\\file");
		}

		/// <summary>
		///   Give a valid name for the new conf 
		/// </summary>
		/// <returns>Valid name</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public String NewValidName(String name)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			// innerName stays empty if no branch assigns it, but every name that reaches the loop
			// matches at least one branch.
			String innerName = String.Empty;
			int nameNum = 0;
			// A name that is not already used is returned unchanged.
			if (Exists(name, false) == false)
				return name;

			while (true) {
				nameNum += 1;
				try {
					// A lone "*" is returned as is, even if it already exists, so callers can get
					// a duplicate name.
					if (name.Equals("*"))
						return "*";
					else if (name.StartsWith("*", StringComparison.Ordinal))
						innerName = name + "(" + nameNum.ToString(CultureInfo.InvariantCulture) + ")";

					// A trailing wildcard is kept at the end, so "a*" becomes "a(1)*". A name with
					// a wildcard at both ends takes this form, because it overrides the
					// leading-wildcard one.
					if (name.EndsWith("*", StringComparison.Ordinal))
						innerName = name.Substring(0, name.Length - 1) + "(" + nameNum.ToString(CultureInfo.InvariantCulture) + ")" + "*";

					if (!name.EndsWith("*", StringComparison.Ordinal) && !name.StartsWith("*", StringComparison.Ordinal))
						innerName = name + "(" + nameNum.ToString(CultureInfo.InvariantCulture) + ")";

					// nameNum keeps rising until Exists reports the name as free. Exceptions are
					// swallowed, so an Exists that always throws makes this loop run forever.
					if (Exists(innerName, false) == false)
						return innerName;
				}
				catch (Exception)
				{}
			} // While
		}

		/// <summary>
		///   Get a ApplicationFileConf by value
		/// </summary>
		/// <param name="obj">ApplicationFileConf to search</param>
		public ApplicationFileConf GetElementByValue(ApplicationFileConf obj)
		{
			if (obj == null)
				throw new ArgumentNullException("obj");

			// The match is on FileName only, with ordinal, case-sensitive Equals. The first match
			// wins and null is returned when none is found. A conf whose FileName is null throws
			// here.
			foreach (ApplicationFileConf conf in List) {
				if (conf.FileName.Equals(obj.FileName))
					return conf;
			}
			return null;
		}

		#endregion
	}
}
