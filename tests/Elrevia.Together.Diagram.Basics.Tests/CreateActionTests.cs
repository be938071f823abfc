using System.Drawing;
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Moq;
using Xunit;

namespace Elrevia.Together.Diagram.Basics.Tests
{
	/// <summary>
	/// The create actions: a diagram created under a package through the create-diagram action, a
	/// node created on a diagram through the create-node action and placed where it was drawn.
	/// </summary>
	public class CreateActionTests
	{
		private readonly TestServices myServices = TestServices.Reset();
		private readonly Mock<Model> myModel = new Mock<Model>();
		private readonly Mock<Entity> myPackage = new Mock<Entity>();
		private readonly Mock<IActionContext> myContext = new Mock<IActionContext>();

		public CreateActionTests()
		{
			myServices.ModelAccessor.Setup(a => a.Instance).Returns(myModel.Object);
			Mock<UniqueName> name = new Mock<UniqueName>();
			name.Setup(n => n.getID()).Returns(7);
			name.Setup(n => n.getMetaclass()).Returns("Package");
			myPackage.Setup(p => p.getUniqueName()).Returns(name.Object);
			myPackage.Setup(p => p.childReferenceCollections()).Returns(new Mock<ReferenceCollectionEnumeration>().Object);
			myModel.Setup(m => m.findElement(7)).Returns(myPackage.Object);
		}

		private static AbstractAction.ActionInitializer Initializer(string id)
		{
			return new AbstractAction.ActionInitializer(id, ActionKind.Universal, null);
		}

		[Fact]
		public void CreateDiagramActionCreatesTheDiagramUnderThePackageAndOpensIt()
		{
			ReferenceCollection created = new Mock<ReferenceCollection>().Object;
			myPackage.Setup(p => p.canCreateChildReferenceCollection("Class Diagram", null)).Returns(true);
			myPackage.Setup(p => p.createChildReferenceCollection("Class Diagram", null)).Returns(created);
			myContext.Setup(c => c.Subject).Returns(myPackage.Object);
			BaseCreateDiagramAction action = new BaseCreateDiagramAction(Initializer("$create_class_diagram"), "Class Diagram");

			Assert.True(action.Apply(myContext.Object));
			action.PostApply(myContext.Object);

			Assert.Same(created, action.CreatedReferenceCollection);
			myServices.ContextCreator.Verify(c => c.AddContextParameter(myContext.Object, "$result", created), Times.Once());
			myServices.DrawingManager.Verify(m => m.openDiagram(created), Times.Once());
		}

		[Fact]
		public void TheNewDiagramDialogOfADiagramOffersTheActionsOfItsPackage()
		{
			Mock<ReferenceCollection> diagram = new Mock<ReferenceCollection>();
			diagram.Setup(d => d.getParent()).Returns(myPackage.Object);
			myContext.Setup(c => c.Subject).Returns(diagram.Object);
			IActionContext dialog = new Mock<IActionContext>().Object;
			myServices.ContextCreator.Setup(c => c.CreateContext(ActionUseArea.InNewDiagramDialog, myPackage.Object)).Returns(dialog);
			myServices.Registry.Setup(r => r.GetActions(dialog)).Returns(new System.Collections.Generic.List<IAction>());

			new AddNewDiagramAction(Initializer("$add_new_diagram")).PostApply(myContext.Object);

			myServices.Registry.Verify(r => r.GetActions(dialog), Times.Once());
		}

		[Fact]
		public void ADiagramRefusedByTheModelIsNotCreatedNorOpened()
		{
			myPackage.Setup(p => p.canCreateChildReferenceCollection("Class Diagram", null)).Returns(false);
			myContext.Setup(c => c.Subject).Returns(myPackage.Object);
			BaseCreateDiagramAction action = new BaseCreateDiagramAction(Initializer("$create_class_diagram"), "Class Diagram");

			Assert.False(action.Apply(myContext.Object));
			action.PostApply(myContext.Object);

			myPackage.Verify(p => p.createChildReferenceCollection(It.IsAny<string>(), It.IsAny<Entity>()), Times.Never());
			myServices.ContextCreator.Verify(c => c.AddContextParameter(myContext.Object, "$result", null), Times.Once());
			myServices.DrawingManager.Verify(m => m.openDiagram(It.IsAny<ReferenceCollection>()), Times.Never());
		}

		[Fact]
		public void NoDiagramCanBeCreatedWhereTheLicenceRefusesItOrInALibrary()
		{
			myPackage.Setup(p => p.canCreateChildReferenceCollection("Class Diagram", null)).Returns(true);
			myContext.Setup(c => c.Subject).Returns(myPackage.Object);
			BaseCreateDiagramAction action = new BaseCreateDiagramAction(Initializer("$create_class_diagram"), "Class Diagram");

			myServices.Licence.Setup(l => l.IsDiagramAllowed("Class Diagram")).Returns(false);
			Assert.False(action.CanApply(myContext.Object));

			myServices.Licence.Setup(l => l.IsDiagramAllowed("Class Diagram")).Returns(true);
			Assert.True(action.CanApply(myContext.Object));

			myPackage.Setup(p => p.getPropertyValue("$libraryImport")).Returns("true");
			Assert.False(action.CanApply(myContext.Object));
		}

		[Fact]
		public void CreateNodeActionCreatesTheNodeOnTheDiagramWhereItWasDrawn()
		{
			// The diagram is the subject: the node is created under the diagram's package and shown
			// on the diagram.
			Mock<ReferenceCollection> diagram = new Mock<ReferenceCollection>();
			Mock<MetaInfo> diagramInfo = new Mock<MetaInfo>();
			diagramInfo.Setup(i => i.TheMetaCategory).Returns(MetaCategory.DIAGRAM);
			myModel.Setup(m => m.getMetaInfo(diagram.Object)).Returns(diagramInfo.Object);
			diagram.Setup(d => d.getModel()).Returns(myModel.Object);
			diagram.Setup(d => d.getParent()).Returns(myPackage.Object);
			diagram.Setup(d => d.getEntity()).Returns(myPackage.Object);
			diagram.Setup(d => d.getReferenceCollection()).Returns(diagram.Object);
			diagram.Setup(d => d.FindReferencesForOrigin(It.IsAny<Entity>(), It.IsAny<ReferenceFilter>())).Returns(new Mock<ReferenceEnumeration>().Object);

			Entity template = new Mock<Entity>().Object;
			Entity created = new Mock<Entity>().Object;
			Mock<Reference> createdReference = new Mock<Reference>();
			createdReference.Setup(r => r.getReferenceCollection()).Returns(diagram.Object);
			myPackage.Setup(p => p.createChildEntity("Class", template)).Returns(created);
			diagram.Setup(d => d.addReference(created, null)).Returns(createdReference.Object);
			myServices.DrawingManager.Setup(m => m.getDiagram(diagram.Object)).Returns(new Mock<IDiagramDrawing>().Object);

			myContext.Setup(c => c.Subject).Returns(diagram.Object);
			myContext.Setup(c => c.Diagram).Returns(diagram.Object);
			myContext.Setup(c => c.Template).Returns(template);
			myContext.Setup(c => c.GetParameter("$bounds")).Returns(new Rectangle(40, 60, 120, 80));
			BaseCreateNodeAction action = new BaseCreateNodeAction(Initializer("$create_class"), "Class");

			Assert.True(action.Apply(myContext.Object));

			Assert.Same(created, action.CreatedEntity);
			Assert.Same(createdReference.Object, action.CreatedReference);
			createdReference.Verify(r => r.setPropertyValue("bounds", "40,60,120,80"), Times.Once());
		}

		[Fact]
		public void ANodeTheParentRefusesIsNotPutOnTheDiagram()
		{
			Mock<MetaInfo> packageInfo = new Mock<MetaInfo>();
			packageInfo.Setup(i => i.TheMetaCategory).Returns(MetaCategory.NODE);
			myModel.Setup(m => m.getMetaInfo(myPackage.Object)).Returns(packageInfo.Object);
			myPackage.Setup(p => p.getModel()).Returns(myModel.Object);
			myPackage.Setup(p => p.createChildEntity("Class", It.IsAny<Entity>())).Throws(new VetoException("no"));
			Mock<ReferenceCollection> diagram = new Mock<ReferenceCollection>();
			myContext.Setup(c => c.Subject).Returns(myPackage.Object);
			myContext.Setup(c => c.Diagram).Returns(diagram.Object);
			myContext.Setup(c => c.Template).Returns(new Mock<Entity>().Object);
			BaseCreateNodeAction action = new BaseCreateNodeAction(Initializer("$create_class"), "Class");

			Assert.False(action.Apply(myContext.Object));

			Assert.Null(action.CreatedEntity);
			diagram.Verify(d => d.addReference(It.IsAny<Entity>(), It.IsAny<Reference>()), Times.Never());
		}

		[Fact]
		public void CreateLinkActionWithoutADiagramCreatesTheLinkInTheModelOnly()
		{
			// The link is owned by the source's entity; with no diagram no reference is drawn.
			Mock<Entity> sourceEntity = new Mock<Entity> { DefaultValue = DefaultValue.Mock };
			Mock<Reference> source = new Mock<Reference> { DefaultValue = DefaultValue.Mock };
			source.Setup(r => r.getEntity()).Returns(sourceEntity.Object);
			Mock<Reference> destination = new Mock<Reference> { DefaultValue = DefaultValue.Mock };
			Entity template = new Mock<Entity>().Object;
			Entity created = new Mock<Entity>().Object;
			sourceEntity.Setup(e => e.createChildEntity("rc:design:DependencyLink", template)).Returns(created);
			myModel.Setup(m => m.createReferenceTemplate()).Returns(new Mock<Reference>().Object);
			myContext.Setup(c => c.GetParameter("Source")).Returns(source.Object);
			myContext.Setup(c => c.GetParameter("Destination")).Returns(destination.Object);
			myContext.Setup(c => c.Template).Returns(template);
			BaseCreateLinkAction action = new BaseCreateLinkAction(Initializer("$create_dependency"), "rc:design:DependencyLink");

			Assert.True(action.Apply(myContext.Object));
			action.PostApply(myContext.Object);

			Assert.Same(created, action.CreatedEntity);
			Assert.Null(action.CreatedReference);
		}
	}
}
