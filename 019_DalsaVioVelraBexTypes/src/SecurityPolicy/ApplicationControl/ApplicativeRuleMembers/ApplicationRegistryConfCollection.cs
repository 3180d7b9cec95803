/*
 * Holds the registry entries of one applicative rule. The copy constructor makes a new copy of
 * each source entry and attaches it to the new collection. GetElementByValue finds the entry that
 * has the same key name and root key. NewValidName always returns an empty string.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;


using DalsaVio._Utils;

using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums;
using DalsaVio.VelraBex.Types.RuleUtilities.ApplicationRule;

namespace DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers
{
	/// <summary>
	/// Collection of registry key entries of an applicative rule.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1010:CollectionsShouldImplementGenericInterface")]
	public sealed class ApplicationRegistryConfCollection :  ApplicationConfBaseCollection, IDiffCollection<ApplicationRegistryConf>
	{
		public ApplicationRegistryConfCollection()
		{}
		
		public ApplicationRegistryConfCollection( ApplicativeRule parent )
			:base(parent){}
		
		
		public ApplicationRegistryConfCollection( ApplicationConfBaseCollection from )
			:base(from)
		{
			if( from==null )
			{
				throw new ArgumentNullException("from");
			}
			
			// The typed foreach casts every item, so a source holding any other entry type throws
			// InvalidCastException; the null check runs only after the base constructor.
			foreach( ApplicationRegistryConf c in from )
			{
				this.List.Add(new ApplicationRegistryConf(c,this));
			}
		}
		
		[Browsable(false)]
		public override System.Type Type
		{
			// Reports the element type that this collection holds.
			get { return typeof(ApplicationRegistryConf); }
		}
		
		public ApplicationRegistryConf GetElementByValue(ApplicationRegistryConf obj)
		{
			if( obj==null )
			{
				throw new ArgumentNullException("obj");
			}
			foreach( ApplicationRegistryConf c in List )
			{
				// The name comparison is case-sensitive, so a match relies on both names having
				// passed through the lower-casing setter.
				if( c.KeyName.Equals(obj.KeyName) &&  c.RegistryRootKey  == obj.RegistryRootKey )
				{
					return c;
				}
			}
			
			return null;
		}
		
		public  override String NewValidName()
		{
			return string.Empty;
		}
		
	}
}
