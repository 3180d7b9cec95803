/*
 * Abstract base for script statements that form a tree: each may expose a Children collection and
 * a Parent link, carries a Guid, and reads and writes itself as XML. The copy constructor clones
 * children recursively through their own copy constructors, and FromXml loads properties, then
 * children, then re-links parents. The static helpers walk the tree to gather referenced-statement
 * dependencies or to detect antivirus tests and actions.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration;
using System.Linq;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ActionTypes;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.TestTypes;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Enums;
using System.ComponentModel;


namespace DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration
{
	public abstract class SKStatement : XmlGenerable, IGuidIdentifiable, IStackable
	{
		[Browsable(false)]
		public const string SDependsOn = "depends_of";

		/// <summary>
		/// Each new instance gets a fresh Guid; the copy constructor does not copy it, so a clone
		/// has its own identity unless the setter is used.
		/// </summary>
		private Guid _Guid = Guid.NewGuid();

		protected SKStatement()
		:base()
		{
		}

		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
		protected SKStatement(SKStatement statement)
		{
			if (null == statement)
				throw new ArgumentNullException("statement");
			this.Name = statement.Name;
			if (null != statement.Children)
			{
				foreach (SKStatement st in statement.Children)
				{
					// Each child is cloned by calling the public constructor of its runtime type
					// that takes that child. The clone is added through this.Children, so the
					// subclass override must already return a usable collection during base
					// construction, before the subclass constructor body runs.
					SKStatement nst = Activator.CreateInstance(st.GetType(), new object[]{st}) as SKStatement;
					this.Children.Add(nst);
				}
			}
		}

		[Browsable(false)]
		public abstract string Label { get; }
		[Browsable(false)]
		public abstract ScriptConfiguration.Enums.EBatchType EnumType { get; }
		public abstract string DBType { get; }
		[Browsable(false)]
		public IStackable Parent
		{
			get;
			set;
		}
		public virtual SKStatementCollection Children
		{
			get
			{
				// A plain statement has no children; a statement type that holds children must
				// override this.
				return null;
			}
		}

		[Browsable(false)]
		public Guid Guid
		{
			get { return _Guid; }
			set { _Guid = value; }
		}

		public override string ToString()
		{
			return this.Label;
		}

		public virtual string Name { get; set; }

		public static void ListStatementChildDependencies(IStackable statement, ICollection<StatementDependency> dependencies)
		{
			if (null == statement)
				return;

			if (null == dependencies)
				throw new ArgumentNullException("dependencies");

			// A referenced child adds its dependency and is not descended into; any other child
			// with Children is searched recursively, so references at any depth are gathered. If
			// two children reference the same Guid, the Contains check means the collection's
			// equality test decides whether it is recorded once.
			foreach (SKStatement child in statement.Children)
			{
				//Referenced statements, used for Dependecies management
				IReferencedStatement referencedStatement = child as IReferencedStatement;
				if (null != referencedStatement)
				{
					StatementDependency dep = new StatementDependency(referencedStatement.ReferenceGuid, referencedStatement.DependencyType);
					if (!dependencies.Contains(dep))
					{
						dependencies.Add(dep);
					}
				}
				//Check childs
				else if (null != child.Children)
				{
					ListStatementChildDependencies(child, dependencies);
				}
			}
		}

		/// <param name="node"></param>
		/// <param name="ev"></param>
		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			// Properties are filled first, then the children, and only afterwards is each non-null
			// child's Parent set to this, so the tree can be walked upward after a load.
			XmlUtils.FillObjectFromXml(this, node);
			XmlUtils.CallFromXmlFor(this.Children, node);
			if (null != Children)
			{
				foreach (SKStatement st in Children)
				{
					if (null != st)
						st.Parent = this;
				}
			}
		}
        /// <param name="sender"></param>
        /// <param name="w"></param>
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			// Only the Guid is written here; subclasses such as DummyTest call this first and then
			// add their own attributes.
			XmlUtils.WriteAttribute(this, "Guid", Guid, w);
		}

		/// <summary>
		/// Returns true if this statement is one of the listed antivirus tests or actions, or if
		/// any descendant is; the search stops at the first hit.
		/// </summary>
		public bool HasSomeAntivirusReferences()
		{
			//Has any test check
			Test test = this as Test;
			if (test != null)
			{
				if (test.TestType == ECheck.AVCheckSignatureVersion ||
					test.TestType == ECheck.AVGetCurrentState ||
					test.TestType == ECheck.AVScanFinished)
				{
					return true;
				}
			}
			//Has antivirus action
			ActionTypes.Action action = this as ActionTypes.Action;
			if (action != null)
			{
				if (action.ActionType == EAction.AVForceUpdate ||
					action.ActionType == EAction.AVLaunchScan ||
					action.ActionType == EAction.AVStopScan ||
					action.ActionType == EAction.AVSetMode)
				{
					return true;
				}
			}
			//Check children
			if (HasSomeAntivirusReferences(this.Children))
			{
				return true;
			}

			return false;
		}

		public static bool HasSomeAntivirusReferences(SKStatementCollection children)
		{
			// A null collection, as from a statement without children, ends the recursion with
			// false.
			if (null == children)
			{
				return false;
			}
			foreach (SKStatement child in children)
			{
				if (child.HasSomeAntivirusReferences())
				{
					return true;
				}
			}
			return false;
		}


	}
}
