using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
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
	}
}
