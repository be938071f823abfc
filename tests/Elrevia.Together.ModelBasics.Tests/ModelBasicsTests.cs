using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Xunit;

namespace Elrevia.Together.ModelBasics.Tests
{
	/// <summary>
	/// The model basics' performers as the model reaches them: the project, packages, the default
	/// diagram and the references on it, each kept in the design model. The tests share one
	/// program run, as the design model is one for the process.
	/// </summary>
	public class ModelBasicsTests : IClassFixture<ModelHost>
	{
		readonly ModelHost myHost;
		readonly Model myModel = ModelAccess.getInstance();

		public ModelBasicsTests(ModelHost host)
		{
			myHost = host;
		}

		List<Entity> Children(Entity parent)
		{
			List<Entity> children = new List<Entity>();
			EntityEnumeration e = parent.childEntities();
			while (e.hasMoreElements())
				children.Add(e.next());
			return children;
		}

		Entity Project()
		{
			return Children(myModel)[0];
		}

		Entity Template(string name, string value)
		{
			Entity template = myModel.createEntityTemplate();
			Hashtable properties = new Hashtable();
			properties[name] = value;
			template.setObjectPropertyValue("ElementProperties", properties);
			return template;
		}

		static IDSElement Design(Element element)
		{
			return DesignModelAccess.Model.FindById(element.getUniqueName().getID());
		}

		[Fact]
		public void TheSupportedProjectIsTheModelsChildWithItsName()
		{
			List<Entity> children = Children(myModel);

			Assert.Single(children);
			Assert.Equal("Project", children[0].getPropertyValue("$registrationClass"));
			Assert.Equal("P", children[0].getPropertyValue("$name"));
		}

		[Fact]
		public void APackageCreatedUnderTheProjectTakesItsNameFromTheTemplateAndIsKeptInTheDesignModel()
		{
			Entity project = Project();

			Entity package = project.createChildEntity("Package", Template("$name", "shapes"));

			Assert.Equal("shapes", package.getPropertyValue("$name"));
			IDSPackage design = (IDSPackage)Design(package);
			Assert.Equal(package.getUniqueName().getUin(), design.Uid);
			Assert.Equal(Path.Combine(myHost.Folder, "shapes"), design.Path);
			Assert.Contains(package, Children(project));
		}

		[Fact]
		public void APackageDoesNotTakeTheNameOfAFolderThatIsAlreadyThere()
		{
			Directory.CreateDirectory(Path.Combine(myHost.Folder, "taken"));

			Entity package = Project().createChildEntity("Package", Template("$name", "taken"));

			Assert.NotEqual("taken", package.getPropertyValue("$name"));
			Assert.NotEqual(Path.Combine(myHost.Folder, "taken"), ((IDSPackage)Design(package)).Path);
		}

		[Fact]
		public void ANameThatIsNoNamespaceNameIsRefused()
		{
			Entity package = Project().createChildEntity("Package", Template("$name", "named"));

			Assert.False(package.canSetPropertyValue("$name", "a.b"));
			Assert.False(package.canSetPropertyValue("$name", "1st"));
			Assert.False(package.canSetPropertyValue("$name", " "));
			Assert.Null(package.setPropertyValue("$name", "a.b"));
			Assert.Equal("named", package.getPropertyValue("$name"));
		}

		[Fact]
		public void APackageRenamedBeforeItsFolderIsWrittenTakesTheNewNameAndFolder()
		{
			Entity package = Project().createChildEntity("Package", Template("$name", "draft"));

			Assert.NotNull(package.setPropertyValue("$name", "final"));

			Assert.Equal("final", package.getPropertyValue("$name"));
			Assert.Equal(Path.Combine(myHost.Folder, "final"), ((IDSPackage)Design(package)).Path);
		}

		[Fact]
		public void APackageReadFromItsFolderIsFoundByItsUinAsAPackage()
		{
			IDSPackage design = DesignModelAccess.Model.CreatePackage((IDSPackage)Design(Project()), "read", null, null, false);

			Entity package = (Entity)myModel.findElement(design.Uid);

			Assert.Equal("Package", package.getPropertyValue("$registrationClass"));
		}

		[Fact]
		public void ADeletedPackageLeavesTheDesignModel()
		{
			Entity project = Project();
			Entity package = project.createChildEntity("Package", Template("$name", "deleted"));
			string uid = Design(package).Uid;

			Assert.True(package.canDelete());
			package.delete();

			Assert.Null(DesignModelAccess.Model.FindByUid(uid));
			Assert.True(package.isDeleted());
			Assert.DoesNotContain("deleted", Children(project).ConvertAll(child => child.getPropertyValue("$name")));
		}

		[Fact]
		public void AReferenceAddedToADiagramPointsAtItsOriginAndHasTheDefaultColours()
		{
			Entity shapes = Project().createChildEntity("Package", Template("$name", "drawing"));
			Entity forms = Project().createChildEntity("Package", Template("$name", "forms"));
			ReferenceCollection diagram = shapes.childReferenceCollections().next();

			Reference reference = diagram.addReference(forms, null);

			Assert.Same(forms, reference.getEntity());
			IDSDiagramElement design = (IDSDiagramElement)Design(reference);
			Assert.Equal(forms.getUniqueName().getUin(), design.OriginUid);
			Assert.Equal(Design(diagram).Uid, design.Storage.Uid);
			Assert.Equal("255, 255, 255", reference.getPropertyValue("background_color"));
			Assert.Equal("0, 0, 0", reference.getPropertyValue("foreground_color"));
		}

		/// <summary>
		/// A reference a rename re-pointed at an element (003 DSUtils.ReplaceReferences) while it is still bound to
		/// the element it showed, as a link to a renamed class is when the model makes the link anew: the model's
		/// reference to the new element takes its place and its look (a link's anchors and bends).
		/// </summary>
		[Fact]
		public void AReferenceRePointedAtAnElementGivesItsLookToTheOneTheModelMakesForIt()
		{
			Entity shapes = Project().createChildEntity("Package", Template("$name", "outline"));
			Entity before = Project().createChildEntity("Package", Template("$name", "before"));
			Entity after = Project().createChildEntity("Package", Template("$name", "after"));
			ReferenceCollection diagram = shapes.childReferenceCollections().next();
			IDSElement stale = Design(diagram.addReference(before, null));
			stale.setProperty("bounds", "10,20,30,40");
			stale.OriginUid = after.getUniqueName().getUin();

			Reference reference = diagram.addReference(after, null);

			Assert.Equal("10,20,30,40", Design(reference).getProperty("bounds"));
			Assert.Equal(1, diagram.references().getCount());
		}

		/// <summary>
		/// A link's reference whose design element ReferenceCreatePerformer.Create deleted when it gave its look to
		/// the reference of the link made anew (TBaz -> TFoo, Rename class... TFoo to tfoo2 by F2 or the Object
		/// Inspector with Users's diagram open): the model's delete of it that follows takes it off the diagram.
		/// </summary>
		[Fact]
		public void ALinkReferenceWhoseDesignElementWentWithItsLookLeavesTheDiagram()
		{
			Entity shapes = Project().createChildEntity("Package", Template("$name", "sketch"));
			Entity from = Project().createChildEntity("Package", Template("$name", "baz"));
			Entity to = Project().createChildEntity("Package", Template("$name", "foo"));
			ReferenceCollection diagram = shapes.childReferenceCollections().next();
			diagram.addReference(from, null);
			diagram.addReference(to, null);
			Reference old = diagram.FindReferenceForOrigin(from.createChildEntity("Dependency", TemplateHelper.CreateTemplateForLink(from, to)));
			Design(old).Delete();

			old.delete();

			Assert.True(old.isDeleted());
		}

		/// <summary>
		/// A link the model makes anew while a rename of its source has not reached the diagram's references, as
		/// Rename class... TDog to TPup by F2 or the Object Inspector makes TPup -> TAnimal before it drops
		/// TDog -> TAnimal: the new link's reference takes the look (anchors and bends) of the one it replaces.
		/// </summary>
		[Fact]
		public void ALinkMadeAnewBeforeARenameReachesTheDiagramTakesTheLookOfTheOneItReplaces()
		{
			Entity shapes = Project().createChildEntity("Package", Template("$name", "zoo"));
			Entity from = Project().createChildEntity("Package", Template("$name", "dog"));
			Entity to = Project().createChildEntity("Package", Template("$name", "animal"));
			ReferenceCollection diagram = shapes.childReferenceCollections().next();
			Design(diagram.addReference(from, null)).OriginUid = "uml:package:P:src:pup";
			diagram.addReference(to, null);
			Entity link = from.createChildEntity("Dependency", TemplateHelper.CreateTemplateForLink(from, to));
			Design(diagram.FindReferenceForOrigin(link)).setProperty("LinkPoints", "1,2,3,4");

			Entity anew = from.createChildEntity("Dependency", TemplateHelper.CreateTemplateForLink(from, to));

			Assert.Equal("1,2,3,4", Design(diagram.FindReferenceForOrigin(anew)).getProperty("LinkPoints"));
		}

		/// <summary>
		/// A link that lives on and now ends at another element, on a diagram read again that no longer holds
		/// its old end, as an association (its uin names only its field) after a rename's Undo made its class
		/// anew: the model drops the link's reference, then makes it again where the new end shows, with its
		/// look (anchors and bends).
		/// </summary>
		[Fact]
		public void ALinkThatNowEndsAtAnotherElementKeepsItsLookWhereItsOldEndLeftTheDiagram()
		{
			Entity shapes = Project().createChildEntity("Package", Template("$name", "routes"));
			Entity from = Project().createChildEntity("Package", Template("$name", "from"));
			Entity old = Project().createChildEntity("Package", Template("$name", "old"));
			Entity renewed = Project().createChildEntity("Package", Template("$name", "renewed"));
			ReferenceCollection diagram = shapes.childReferenceCollections().next();
			diagram.addReference(from, null);
			Reference oldEnd = diagram.addReference(old, null);
			Entity link = from.createChildEntity("Dependency", TemplateHelper.CreateTemplateForLink(from, old));
			Design(diagram.FindReferenceForOrigin(link)).setProperty("LinkPoints", "1,2,3,4");
			Design(oldEnd).Delete();

			((Link)link).setParticipants(from, renewed);
			diagram.addReference(renewed, null);

			Assert.Equal("1,2,3,4", Design(diagram.FindReferenceForOrigin(link)).getProperty("LinkPoints"));
		}

		[Fact]
		public void AColourIsStoredInTheDesignModelAndWhatIsNoColourIsRefused()
		{
			Entity shapes = Project().createChildEntity("Package", Template("$name", "painting"));
			Entity forms = Project().createChildEntity("Package", Template("$name", "colours"));
			Reference reference = shapes.childReferenceCollections().next().addReference(forms, null);

			Assert.False(reference.canSetPropertyValue("background_color", "no colour"));
			Assert.NotNull(reference.setPropertyValue("background_color", "255,0,0"));

			Assert.Equal("255, 0, 0", reference.getPropertyValue("background_color"));
			Assert.Equal("255, 0, 0", Design(reference).getProperty("background_color"));
		}

		[Fact]
		public void ADeletedReferenceAndADeletedDiagramLeaveTheDesignModel()
		{
			Entity shapes = Project().createChildEntity("Package", Template("$name", "sketches"));
			Entity forms = Project().createChildEntity("Package", Template("$name", "drafts"));
			ReferenceCollection diagram = shapes.childReferenceCollections().next();
			Reference reference = diagram.addReference(forms, null);
			string referenceUid = Design(reference).Uid;
			string diagramUid = Design(diagram).Uid;

			reference.delete();
			Assert.Null(DesignModelAccess.Model.FindByUid(referenceUid));
			Assert.Equal(0, diagram.references().getCount());

			diagram.delete();
			Assert.Null(DesignModelAccess.Model.FindByUid(diagramUid));
			Assert.Equal(0, shapes.childReferenceCollections().getCount());
		}
	
		[Fact]
		public void APackageMovedIntoAnotherMovesInTheDesignModelToo()
		{
			Entity target = Project().createChildEntity("Package", Template("$name", "target"));
			Entity moving = Project().createChildEntity("Package", Template("$name", "moving"));

			Assert.NotNull(myModel.getCopyHelper().MoveTo(moving, target, null));

			Assert.Same(target, moving.getParent());
			Assert.Equal("uml:package:P:src:target.moving", moving.getUniqueName().getUin());
			Assert.Equal(Path.Combine(myHost.Folder, "target", "moving"), ((IDSPackage)Design(moving)).Path);
		}

		[Fact]
		public void APackageIsNotMovedWhereAFolderOfItsNameIsAlreadyThere()
		{
			Entity project = Project();
			Entity target = project.createChildEntity("Package", Template("$name", "full"));
			Entity moving = project.createChildEntity("Package", Template("$name", "stuck"));
			Directory.CreateDirectory(Path.Combine(myHost.Folder, "full", "stuck"));

			Assert.False(myModel.getCopyHelper().CanMoveTo(moving, target, null));
			Assert.Null(myModel.getCopyHelper().MoveTo(moving, target, null));

			Assert.Same(project, moving.getParent());
			Assert.Equal(Path.Combine(myHost.Folder, "stuck"), ((IDSPackage)Design(moving)).Path);
		}

		/// <summary>
		/// A dependency to a class in a package that repeats the renamed package's name, as lib.core.lib.TFoo
		/// when lib becomes base: only the leading lib is renamed.
		/// </summary>
		[Fact]
		public void ARenameRepointsADependencyEndOnlyAtItsLeadingPackage()
		{
			IDSDiagram diagram = (IDSDiagram)Design(Project().createChildEntity("Package", Template("$name", "uses")).childReferenceCollections().next());
			IDSDiagramElement link = diagram.CreateLink("Dependency20", diagram);
			link.setSource("uml:package:P:src:uses");
			link.setDestination("delphi:class:src:P:lib.core.lib.TFoo");

			DMPerformerUtil.ResetDependencyLinkParticipantsTwo("uml:package:P:src:base", "uml:package:P:src:lib");

			Assert.Equal("delphi:class:src:P:base.core.lib.TFoo", link.getDestination());
		}

		[Fact]
		public void ADesignModelChangeBeforeTheFirstSaveLeavesTheProviderAlone()
		{
			DSDeltaProvider provider = new DSDeltaProvider();
			provider.attach();
			try
			{
				DesignModelAccess.Model.FireChangeEvent();
			}
			finally
			{
				provider.release();
			}
		}
	}
}
