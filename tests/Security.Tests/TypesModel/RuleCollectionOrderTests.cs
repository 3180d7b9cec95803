using System.Linq;
using DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.KernelComponents;
using Xunit;

namespace Security.Tests.TypesModel
{
	public class RuleCollectionOrderTests
	{
		private static KernelRuleCollection Collection(out KernelRule a, out KernelRule b, out KernelRule c)
		{
			var rules = new KernelRuleCollection();
			rules.Add(a = new KernelRule("a", null));
			rules.Add(b = new KernelRule("b", null));
			rules.Add(c = new KernelRule("c", null));
			return rules;
		}

		private static string Order(KernelRuleCollection rules)
		{
			// Each rule's name is prefixed with its rank, so gaps or duplicated ranks show in the
			// string.
			return string.Join(",", rules.Rules.OrderBy(r => r.Rank).Select(r => r.Rank + ((KernelRule)r).DriverName));
		}

		[Fact]
		public void InsertedRulesTakeTheReferenceSlot()
		{
			KernelRule a, b, c;
			var rules = Collection(out a, out b, out c);
			rules.InsertBefore(new KernelRule("x", null), b);
			rules.InsertAfter(new KernelRule("y", null), c);
			// x takes b's rank 1 and pushes b and c down; y, placed after c, gets rank 4.
			Assert.Equal("0a,1x,2b,3c,4y", Order(rules));
		}

		[Fact]
		public void MovesKeepRanksDense()
		{
			KernelRule a, b, c;
			var rules = Collection(out a, out b, out c);
			// Moving the top rule up must leave the order unchanged.
			rules.MoveRuleUp(a);
			Assert.Equal("0a,1b,2c", Order(rules));
			rules.MoveRuleDown(a);
			rules.MoveRuleToTop(c);
			// MoveRuleDown(a) gave b, a, c; moving c to the top gives c, b, a.
			Assert.Equal("0c,1b,2a", Order(rules));
			rules.MoveRuleToBottom(c);
			Assert.Equal("0b,1a,2c", Order(rules));
		}
	}
}
