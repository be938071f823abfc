using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.Ocl.Model.Shapes;
using Elrevia.Together.Tests;
using Moq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Elrevia.Together.Ocl.Model.Tests
{
	// The OCL module (the constraint icons come from the core resources), created and loaded as the core does it (ModuleHost).
	public class OclModuleTests : ModuleHost
	{
		static object Find(IRegistryItemDescriptor[] items, params object[] descriptors)
		{
			foreach (IRegistryItemDescriptor item in items)
				if (Array.TrueForAll(descriptors, d => Array.IndexOf(item.getDescriptors(0), d) >= 0))
					return item.RegistryItem;
			return null;
		}

		[Fact]
		public void ModuleRegistersConstraintMetadataPerformersAndViewmaps()
		{
			Assert.Single(LoadModules(typeof(Shapes.ConstraintViewmap).Assembly));

			Assert.Equal(3, myLoaded.Count);
			MetaData constraint = Array.Find(((ModelExtensionProvider)myLoaded[0]).MetaDatas, d => d.TheMetaclass == "Constraint");
			Assert.True(((IList)constraint.OutgoingLinks["SemanticLink"]).Contains("rc:design:Class"));
			ModelExtensionProvider model = (ModelExtensionProvider)myLoaded[1];
			Assert.Equal("ConstraintLanguagePropertyPerformer",
				Find(model.Performers, "CProperty", "@language", "Constraint").GetType().Name);
			DiagramExtensionProvider diagram = (DiagramExtensionProvider)myLoaded[2];
			Assert.IsType<ConstraintViewmap>(Find(diagram.Viewmaps, "Constraint"));
		}

		[Fact]
		public void DecoratorIsNotApplicableWhereTheConstraintReferencesCannotBeRead()
		{
			ConstraintDecorator decorator = new ConstraintDecorator(false, -14, -6, 6);
			Assert.Equal(DecoratorApplicability.No, decorator.isApplicable(new Mock<IDiagramElement>().Object));
		}
	}
}
