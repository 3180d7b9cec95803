using System;
using System.Collections;
using System.Linq;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex.Interfaces;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.UserManagement.Permissions;
using Xunit;
using OldTypes = DalsaVio.VelraBex._Types;

namespace Security.Tests.Console
{
	public class PluginLoaderTests
	{
		public abstract class TestPlugin : VelraBexPlugin
		{
			public EPermission[] Required = { EPermission.NONE };
			public bool Created;
			public override EPermission[] PermissionRequired => Required;
			public override void Create() { Created = true; }
		}
		public class GpoPlugin : TestPlugin { public GpoPlugin() { LoadingRank = 1; Required = new[] { EPermission.GPO_WRITE }; } }
		public class UserPlugin : TestPlugin { public UserPlugin() { LoadingRank = 2; UserMode = EUserMode.USER_MODE_USER; } }
		public class EnvPlugin : TestPlugin { public EnvPlugin() { LoadingRank = 3; Required = new[] { EPermission.ManageEnvironment }; } }
		public class LocalPlugin : TestPlugin { public LocalPlugin() { LoadingRank = 4; UserMode = EUserMode.LOCAL; } }
		public class FreePlugin : TestPlugin { public FreePlugin() { LoadingRank = 5; } }
		public class SameRankPlugin : TestPlugin { public SameRankPlugin() { LoadingRank = 5; } }
		public class NoPermissionPlugin : TestPlugin { public NoPermissionPlugin() { LoadingRank = 0; Required = new EPermission[0]; } }

		private static PluginCollection Load(EUserMode mode)
		{
			var types = new ArrayList();
			PluginLoader.LoadPluginsFromFile(typeof(PluginLoaderTests).Assembly.Location, types, typeof(IPlugin));
			var permissions = new PermissionCollection();
			// GPO_WRITE is granted and ManageEnvironment denied, so GpoPlugin loads and EnvPlugin
			// is expected to be left out.
			permissions.Add(new Permission { DBName = "GPO_WRITE", DBPermit = EPermit.True });
			permissions.Add(new Permission { DBName = "ManageEnvironment", DBPermit = EPermit.False });
			var list = new PluginCollection();
			// Only the nested plugin types of this class are instantiated, so other plugin types
			// in the test assembly cannot change the expected lists.
			PluginLoader.InstantiatePlugins(new ArrayList(types.Cast<Type>().Where(t => t.DeclaringType == typeof(PluginLoaderTests)).ToList()),
				list, null, permissions, mode);
			return list;
		}

		[Fact]
		public void PluginLoader_FindsPermittedPluginsOfTheUserModeInRankOrder()
		{
			PluginCollection admin = Load(EUserMode.USER_MODE_ADMIN);
			// NoPermissionPlugin has rank 0 and would sort first, so this assert expects a plugin
			// with an empty Required list to be dropped. UserPlugin is expected to be dropped in
			// admin mode.
			Assert.Equal(new[] { typeof(GpoPlugin), typeof(LocalPlugin) }, admin.Take(2).Select(p => p.GetType()));
			// FreePlugin and SameRankPlugin share rank 5 and follow the lower ranks.
			Assert.Equal(new[] { 5, 5 }, admin.Skip(2).Select(p => p.LoadingRank));
			Assert.All(admin, p => Assert.True(((TestPlugin)p).Created));

			// In user mode only the user-mode plugin and the LOCAL one are expected. Plugins with
			// no user mode set stay out.
			Assert.Equal(new[] { typeof(UserPlugin), typeof(LocalPlugin) }, Load(EUserMode.USER_MODE_USER).Select(p => p.GetType()));
		}

		[Fact]
		public void PluginLoader_KeepsLoadOrderAmongEqualRanks()
		{
			var list = new PluginCollection();
			PluginLoader.InstantiatePlugins(new ArrayList { typeof(SameRankPlugin), typeof(GpoPlugin), typeof(FreePlugin), typeof(UserPlugin), typeof(LocalPlugin) },
				list, null, new PermissionCollection(), EUserMode.USER_MODE_ADMIN);
			// With no permissions GpoPlugin drops out, and UserPlugin drops out in admin mode. The
			// two rank 5 plugins are expected in the order they were passed, not by name.
			Assert.Equal(new[] { typeof(LocalPlugin), typeof(SameRankPlugin), typeof(FreePlugin) }, list.Select(p => p.GetType()));
		}

		// older generation (_Types.IPlugin): the policy wizards and their sub categories
		public interface ISubWizard { }
		public abstract class OldPlugin : OldTypes.VelraBexPlugin
		{
			public override OldTypes.ePermissions[] PermissionRequired => new[] { OldTypes.ePermissions.None };
		}
		public class CategoryWizard : OldPlugin { public CategoryWizard() { IWizardType = typeof(ISubWizard); } }
		public class SubWizardB : OldPlugin, ISubWizard { public SubWizardB() { LoadingRank = 2; } }
		public class SubWizardA : OldPlugin, ISubWizard { public SubWizardA() { LoadingRank = 1; } }
		/// <summary>
		/// Advanced mode is expected to keep this one out of a Standard load, so the list at the
		/// end holds only A and B.
		/// </summary>
		public class AdvancedSubWizard : OldPlugin, ISubWizard { public AdvancedSubWizard() { LoadingRank = 0; UserMode = OldTypes.eUserMode.Advanced; } }
		public class UndeclaredPlugin : OldTypes.VelraBexPlugin { public override OldTypes.ePermissions[] PermissionRequired => new OldTypes.ePermissions[0]; }

		[Fact]
		public void TypePermitted_ShowsOlderPluginsWithoutPermissionsInDebugOnly()
		{
			// A plugin of the older generation with an empty permission list is expected to be
			// shown only when the last argument is true.
			Assert.False(PluginLoader.TypePermitted(new UndeclaredPlugin(), null, false));
			Assert.True(PluginLoader.TypePermitted(new UndeclaredPlugin(), null, true));
			// Declaring ePermissions.None counts as a declaration, so the wizard shows outside
			// debug too.
			Assert.True(PluginLoader.TypePermitted(new CategoryWizard(), null, false));
		}

		[Fact]
		public void WizardSubCategoryLoader_LoadsTheSubCategoriesOfTheWizards()
		{
			var wizards = new OldTypes.IPluginCollection();
			PluginLoader.InstanciatePlugins(new ArrayList { typeof(CategoryWizard) }, wizards, null, OldTypes.eUserMode.Standard);
			PluginLoader.WizardSubCategoryLoader.EndInit(typeof(PluginLoaderTests).Assembly.Location, wizards, null, null, OldTypes.eUserMode.Standard);

			OldTypes.IPluginCollection sub = wizards[0].SubCategories;
			// The sub categories are expected in rank order (A is 1, B is 2), not in declaration
			// order.
			Assert.Equal(new[] { typeof(SubWizardA), typeof(SubWizardB) }, Enumerable.Range(0, sub.Count).Select(i => sub[i].GetType()));
		}
	}
}
