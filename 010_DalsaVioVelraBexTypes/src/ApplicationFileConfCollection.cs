/*
 * Holds the file entries of an application rule. It generates unused default names, writes the
 * entries as configuration XML through each entry's ToConfXml, and finds an entry by filename for
 * diff comparison.
 */
using System;
using System.ComponentModel;
using System.Xml;
using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
	[Serializable]
	public sealed class ApplicationFileConfCollection : ApplicationConfBaseCollection, IDiffCollection<ApplicationFileConf>
	{
		#region "New valid name"
		public override string NewValidName()
		{
			return NewValidName("*\\file");
		}

		/// <summary>
		/// Returns the name unchanged when it is free; otherwise it adds an increasing counter
		/// until Exists reports the result as free. Example: if "*\file" is taken, it tries
		/// "*\file(1)", then "*\file(2)". For "abc*" it tries "abc(1)*". For "*abc*" the ends-with
		/// branch overrides the starts-with one and gives "*abc(1)*". The bare "*" is returned as
		/// is.
		/// </summary>
		public override string NewValidName(string name)
		{
			string newname = string.Empty;
			int i = 0;
			if (true != Exists(name, false))
				return name;
			while (true)
			{
				i++;
				try
				{
					if (name.Equals("*"))
						return "*";
					if (name.StartsWith("*"))
						newname = name + "(" + i.ToString() + ")";
					if (name.EndsWith("*"))
						newname = name.Substring(0, name.Length - 1) + "(" + i.ToString() + ")*";
					if (!name.EndsWith("*") && !name.StartsWith("*"))
						newname = name + "(" + i.ToString() + ")";
					if (true != Exists(newname, false))
						return newname;
				}
				catch (Exception) { }
			}
		}
		#endregion

		#region Contructor
		public ApplicationFileConfCollection() { }
		public ApplicationFileConfCollection(ApplicationRule parent) : base(parent){}
		/// <summary>
		/// Copies each entry with this collection as its owner; an element of from that is not an
		/// ApplicationFileConf makes the cast throw.
		/// </summary>
		public ApplicationFileConfCollection(ApplicationConfBaseCollection from)
			: base(from)
		{
			foreach(ApplicationFileConf conf in from)
				List.Add(new ApplicationFileConf(conf, this));
		}

		[Browsable(false)]
		public override Type Type
		{
			get { return typeof(ApplicationFileConf); }
		}
		#endregion


		#region [ Iterator interface ]
		public override void ToConfXml(System.Xml.XmlTextWriter writer)
		{
			throw new NotImplementedException(Messages.GetString("Not Implemented, call Inherited methods instead")); 
		}

		/// <summary>
		/// Writes the entries from last to first; an entry that throws is skipped and the rest are
		/// still written.
		/// </summary>
		public void ToConfXml(System.Xml.XmlTextWriter writer, uint Rid, RuleLID lid)
		{
			for (int i = Count-1; i >= 0; i--)
			{
				try
				{
					((ApplicationFileConf) this[i]).ToConfXml(writer, Rid, lid);
				}
				catch{}
			}
		}
		#endregion

		#region [ IDiffCollection generic method implementation ]
		public void PrepareDiffComparison() { }

		/// <summary>
		/// Matches by filename only, with an ordinal comparison, and returns the first hit or null.
		/// </summary>
		public ApplicationFileConf GetElementByValue(ApplicationFileConf obj)
		{
			foreach (ApplicationFileConf p in List)
			{
				if (p.Filename.Equals(obj.Filename))
					return p; 
			}
			return null; 
		}
		#endregion
	}
}
