using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.Tests;
using Moq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Elrevia.Together.DiagramClass.Tests
{
	// The class diagram module, created and loaded as the core does it (ModuleHost).
	public class DiagramClassModuleTests : ModuleHost
	{
		public DiagramClassModuleTests()
		{
			myServices[typeof(Elrevia.Together.OpenAPI3.Notify.INotificationDispatcher)] = new Mock<Elrevia.Together.OpenAPI3.Notify.INotificationDispatcher>().Object;
			// The core sets the licence manager; this one allows no diagram.
			Elrevia.Together.InternalAPI.License.LicenseManagerAccess.LicenseManager = new Mock<Elrevia.Together.InternalAPI.License.ILicenseManager>().Object;
		}

		[Fact]
		public void ModuleRegistersTheClassViewmapOnceAndSetsTheSciHelper()
		{
			TogetherPlugin module = Assert.Single(LoadModules(typeof(DiagramModule).Assembly));
			module.OnLoad();

			Assert.Equal(6, myLoaded.Count);
			object classViewmap = null;
			foreach (IRegistryItemDescriptor item in ((DiagramExtensionProvider)Assert.Single(myLoaded.FindAll(p => p is DiagramExtensionProvider))).Viewmaps)
				if (Array.IndexOf(item.getDescriptors(0), "rc:Class") >= 0)
					classViewmap = item.RegistryItem;
			Assert.Equal("SCClassViewmap", classViewmap.GetType().Name);
			Assert.NotNull(Elrevia.Together.OpenAPI3.SCI.SciHelperAccess.SciHelper);
		}

		[Fact]
		public void AClassMayBeTheSourceOfAnAssociationLinkToAClass()
		{
			TogetherPlugin module = Assert.Single(LoadModules(typeof(DiagramModule).Assembly));
			module.OnLoad();

			MetaData[] metas = myLoaded.FindAll(p => p is IModelExtensionProvider).SelectMany(p => ((IModelExtensionProvider)p).MetaDatas).ToArray();
			MetaData association = Array.Find(metas, m => m.TheMetaclass == "Association Link");
			MetaData clazz = Array.Find(metas, m => m.TheRegistrationClass == "rc:Class");
			Assert.True(((System.Collections.IList)clazz.OutgoingLinks[association.TheRegistrationClass]).Contains("rc:Class"));
		}

		// The dependency, generalization and implementation the tools make on a UML 1.5 design project's class
		// diagrams (a package's default one, one made with New) have a viewmap there, by their registration class and
		// the diagram's, as 006's registry looks them up.
		[Fact]
		public void TheDesignLinksOfAUml15ClassDiagramHaveTheirViewmaps()
		{
			LoadModules(typeof(DiagramModule).Assembly);

			foreach (string diagram in new string[] { "rc:Design Package Diagram", "rc:Design Class Diagram" })
			{
				Func<string, string> viewmap = link => myLoaded.OfType<DiagramExtensionProvider>().SelectMany(p => p.Viewmaps.Cast<IRegistryItemDescriptor>())
					.Where(i => link.Equals(i.getDescriptor(0)) && Array.IndexOf(i.getDescriptors(1), diagram) >= 0).Select(i => i.RegistryItem.GetType().Name).FirstOrDefault();
				Assert.Equal("DependencyLinkViewmap", viewmap("rc:design:DependencyLink"));
				Assert.Equal("GeneralizationLinkViewmap", viewmap("rc:design:GeneralizationLink"));
				Assert.Equal("ImplementationLinkViewmap", viewmap("rc:design:ImplementationLink"));
			}
		}

		// The read/write access values code compares a property with are the values the access editor stores.
		[Fact]
		public void TheReadWriteAccessValuesAreTheOnesTheAccessEditorStores()
		{
			Type editor = typeof(DiagramModule).Assembly.GetType("Elrevia.Together.DiagramClass.Properties.RWAccessEditor");
			string[,] data = (string[,])editor.GetMethod("GetData", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
				.Invoke(Activator.CreateInstance(editor, true), null);
			Type values = typeof(DiagramModule).Assembly.GetType("Elrevia.Together.DiagramClass.Properties.ReadWriteAccessValues");
			Assert.Equal(new[] { data[0, 0], data[1, 0], data[2, 0] },
				new[] { "READ_ONLY", "WRITE_ONLY", "READ_AND_WRITE" }.Select(f => (string)values.GetField(f).GetValue(null)).ToArray());
		}
	}
}
