using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.Tests;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Elrevia.Together.Sdr.Tests
{
	// The sequence diagram module, created and loaded as the core does it (ModuleHost).
	public class SdrModuleTests : ModuleHost
	{
		[Fact]
		public void ModuleRegistersTheGenerateActionOnceAcrossRepeatedLoads()
		{
			TogetherPlugin module = Assert.Single(LoadModules(typeof(SdrModule).Assembly));
			module.OnLoad();

			ActionExtensionProvider actions = (ActionExtensionProvider)Assert.Single(myLoaded);
			Assert.Equal("$generate_sd", Assert.Single(actions.Actions).Id);
			Assert.Equal("$generate_sd_action_group", Assert.Single(actions.ActionGroups).Name);
		}

		[Fact]
		public void TheClassFilterDialogOpensWithItsCheckColumns()
		{
			// Mono hands a column no grid when it joins a table style not yet in a grid
			Type expert = typeof(SdrModule).Assembly.GetType("Elrevia.Together.Sdr.Gsd.Ui.GsdExpert");
			using (Form dialog = (Form)Activator.CreateInstance(expert, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { new List<SciClass>(), null }, null))
				Assert.Equal(3, ((DataGrid)dialog.Controls[0]).TableStyles[0].GridColumnStyles.Count);
		}
	}
}
