using System.Collections.Generic;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Notify;
using Xunit;

namespace Elrevia.Together.Model3.Tests
{
	public class ModelTests
	{
		readonly ModelHost myHost = new ModelHost();
		readonly Model myModel = ModelAccess.getInstance();

		List<string> ChildUins(Entity parent)
		{
			List<string> uins = new List<string>();
			EntityEnumeration children = parent.childEntities();
			while (children.hasMoreElements())
				uins.Add(children.next().getUniqueName().getUin());
			return uins;
		}

		List<object> ModelMessagesSince(int index)
		{
			List<object> messages = new List<object>();
			for (int i = index; i < myHost.Notifications.Sent.Count; i++)
				if (myHost.Notifications.Sent[i].Category == EVENT_CATEGORY.EVTCTG_Model)
					messages.Add(myHost.Notifications.Sent[i].Message);
			return messages;
		}

		[Fact]
		public void EntitiesCreatedInTheModelAreReadBack()
		{
			Entity a = myModel.createChildEntity("Class", null);
			Entity b = myModel.createChildEntity("Class", null);

			Assert.Equal(new[] { "test:Class1", "test:Class2" }, ChildUins(myModel));
			Assert.Same(b, myModel.findElement("test:Class2"));
			Assert.Same(a, myModel.findElement(a.getUniqueName().getID()));
			Assert.Equal("Class2", b.getPropertyValue("name"));
		}

		[Fact]
		public void ReferencesAddedToADiagramAreReadBack()
		{
			Entity a = myModel.createChildEntity("Class", null);
			Entity b = myModel.createChildEntity("Class", null);
			ReferenceCollection diagram = myModel.createChildReferenceCollection("Diagram", null);

			Reference ra = diagram.addReference(a, null);
			Reference rb = diagram.addReference(b, null);

			Assert.Same(a, ra.getEntity());
			Assert.Same(diagram, rb.getReferenceCollection());
			List<Entity> shown = new List<Entity>();
			ReferenceEnumeration refs = ((ReferenceCollection)myModel.findElement(diagram.getUniqueName().getUin())).references();
			while (refs.hasMoreElements())
				shown.Add(refs.next().getEntity());
			Assert.Equal(new[] { a, b }, shown);
			Assert.Same(ra, diagram.FindReferenceForOrigin(a));
		}

		[Fact]
		public void PropertySetInABatchIsCommittedAndAnnounced()
		{
			Entity a = myModel.createChildEntity("Class", null);
			int start = myHost.Notifications.Sent.Count;

			myModel.getTransactionHelper().ExecuteBatchProcess(data => a.setPropertyValue("name", "Shape"));

			Assert.Equal("Shape", a.getPropertyValue("name"));
			Assert.Equal(new object[] { MODEL_EVENTS.CommandStarted, MODEL_EVENTS.MODEL_ModelChanged, MODEL_EVENTS.CommandFinished }, ModelMessagesSince(start));
		}

		[Fact]
		public void AVetoedSetRollsTheTransactionBackAndLeavesTheModelUsable()
		{
			Entity a = myModel.createChildEntity("Class", null);
			myHost.Provider.Store.Veto = "Forbidden";
			int start = myHost.Notifications.Sent.Count;

			Assert.Throws<VetoException>(() => a.setPropertyValue("name", "Forbidden"));

			Assert.Equal(new object[] { MODEL_EVENTS.CommandStarted, MODEL_EVENTS.CommandFinished }, ModelMessagesSince(start));
			Assert.Equal("Class1", a.getPropertyValue("name"));
			Assert.NotNull(a.setPropertyValue("name", "Allowed"));
			Assert.Equal("Allowed", a.getPropertyValue("name"));
		}

		[Fact]
		public void ARenamedElementIsFoundUnderItsNewUniqueNameOnly()
		{
			Entity a = myModel.createChildEntity("Class", null);
			int id = a.getUniqueName().getID();

			a.setPropertyValue("name", "Renamed");

			Assert.Equal("test:Renamed", a.getUniqueName().getUin());
			Assert.Same(a, myModel.findElement("test:Renamed"));
			Assert.Null(myModel.findElement("test:Class1"));
			Assert.Equal(id, a.getUniqueName().getID());
		}

		// A class renamed to the name of another is no longer found under its old unique name.
		[Fact]
		public void AClassRenamedToAnotherOnesNameIsNotFoundUnderItsOldName()
		{
			myModel.createChildEntity("Class", null);
			Entity b = myModel.createChildEntity("Class", null);

			b.setPropertyValue("name", "Class1");

			Assert.Equal("test:Class1", b.getUniqueName().getUin());
			Assert.Null(myModel.findElement("test:Class2"));
		}

		// A class renamed in its source is found under its new unique name before the model merged the rename (a
		// fetch following a link to it): the change is told as a merged one's is, so the design model moves the
		// folder of a renamed unit's package (048 PostPackageUinChangePerformer).
		[Fact]
		public void AnElementFoundUnderItsNewUniqueNameHasTheChangeTold()
		{
			Entity a = myModel.createChildEntity("Class", null);
			myHost.Provider.Store.Names["1"] = "Renamed";

			Assert.Same(a, myModel.findElement("test:Renamed"));
			Assert.Equal(new[] { "test:Class1 -> test:Renamed" }, myHost.Provider.Store.UinChanges);
		}

		// A diagram is the child of an element that lists it while its parent is deleted in the step (a unit's package
		// deleted and made again, as the Undo of Rename namespace... does): the model view shows it there.
		[Fact]
		public void ADiagramOfADeletedElementListedUnderAnotherIsItsChild()
		{
			Entity old = myModel.createChildEntity("Class", null);
			ReferenceCollection diagram = old.createChildReferenceCollection("Diagram", null);
			Entity made = myModel.createChildEntity("Class", null);

			myModel.getTransactionHelper().ExecuteBatchProcess(data => {
				old.delete();
				myHost.Provider.Store.Elements.Find(d => d.getMetaclass() == "Diagram").ParentUin = made.getUniqueName().getUin();
				return made.childReferenceCollections();
			});

			Assert.Same(made, diagram.getParent());
			Assert.False(diagram.isDeleted());
		}

		[Fact]
		public void AnInvalidNameIsRefusedAndChangesNothing()
		{
			Entity a = myModel.createChildEntity("Class", null);

			Assert.False(a.canSetPropertyValue("name", "2 words"));
			Assert.Null(a.setPropertyValue("name", "2 words"));
			Assert.Equal("Class1", a.getPropertyValue("name"));
			Assert.Same(a, myModel.findElement("test:Class1"));
		}

		[Fact]
		public void AnElementCopiedToTheClipboardIsPastedAsANewElement()
		{
			Entity a = myModel.createChildEntity("Class", null);
			IModelClipboard clipboard = myModel.getModelClipboard();

			Assert.True(clipboard.Copy(a));
			Element[] pasted = clipboard.Paste(myModel, null);

			Assert.Single(pasted);
			Assert.Equal("Class1Copy", pasted[0].getPropertyValue("name"));
			Assert.Equal(new[] { "test:Class1", "test:Class1Copy" }, ChildUins(myModel));
			Assert.Equal(new[] { a }, clipboard.GetContent());
		}

		// A child created in an element whose children were never listed is kept: the first listing
		// asks the launcher, which may not report it yet (a Delphi project's packages come from its
		// units), and dropped every child the launcher left out.
		[Fact]
		public void AChildCreatedBeforeTheFirstListingIsKept()
		{
			Entity parent = myModel.createChildEntity("Class", null);

			Entity child = parent.createChildEntity("Class", null);

			Assert.NotNull(child);
			Assert.Equal(new[] { child.getUniqueName().getUin() }, ChildUins(parent));
		}

		// An update of an element whose children were never listed (a class whose unit the Undo of Rename namespace...
		// writes back) leaves them to their first listing: listing a class's links made its unit's default diagram
		// file (048 ChildRefCollectionsPerformer), which the unit did not have before the rename.
		[Fact]
		public void AnUpdateListsNoChildrenOfAnElementWhoseChildrenWereNeverListed()
		{
			Entity a = myModel.createChildEntity("Class", null);

			myModel.updateElement(a);

			Assert.DoesNotContain(a.getUniqueName().getUin(), myHost.Provider.Store.Listed);
		}

		// A class deleted takes the links read as ending at it whose source has left (a Delphi field on a Reload or a
		// second Rose import): asked again, their destination throws, which lost the rest of the step.
		[Fact]
		public void AClassDeletedTakesTheLinksEndingAtItWhoseSourceHasLeft()
		{
			Entity a = myModel.createChildEntity("Class", null);
			Entity b = myModel.createChildEntity("Class", null);
			myHost.Provider.Store.Ends["test:Link3"] = b.getUniqueName().getUin();
			Entity link = a.createChildEntity("Link", null);
			myHost.Provider.Store.SourcesGone = true;

			b.delete();

			Assert.True(b.isDeleted());
			Assert.True(link.isDeleted());
		}

		// The Undo of a class's rename deletes the class under its new name while the field's link, asked again,
		// names the class under its restored name: the link stays.
		[Fact]
		public void AClassDeletedKeepsALinkWhoseSourceNowNamesAnotherClass()
		{
			Entity a = myModel.createChildEntity("Class", null);
			Entity b = myModel.createChildEntity("Class", null);
			Entity c = myModel.createChildEntity("Class", null);
			myHost.Provider.Store.Ends["test:Link4"] = b.getUniqueName().getUin();
			Entity link = a.createChildEntity("Link", null);
			myHost.Provider.Store.Ends["test:Link4"] = c.getUniqueName().getUin();

			b.delete();

			Assert.False(link.isDeleted());
		}

		// A language's metadata that declares no destinations of a link takes the language-neutral ones; a further
		// destination that language declares stays its own, the language-neutral metainfo does not gain it.
		[Fact]
		public void ALanguagesLinkDestinationIsNotGainedByTheLanguageNeutralMetaInfo()
		{
			Assert.Equal(new[] { "Class", "Diagram" }, myModel.getMetaInfo("Shape", "csharp").getLinkDestinations("Link"));
			Assert.Equal(new[] { "Class" }, myModel.getMetaInfo("Shape", null).getLinkDestinations("Link"));
		}
	}
}
