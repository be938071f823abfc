using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Elrevia.Together.DesignPatterns.Actions;
using Elrevia.Together.DesignPatterns.UI;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.DesignPatterns;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Moq;
using Xunit;

namespace Elrevia.Together.DesignPatterns.Tests
{
	// One model host for the tests on the real model: the model and the design model it starts are the
	// process's own, so a second host would not get them.
	[CollectionDefinition("Pattern model")]
	public class PatternModelCollection : ICollectionFixture<PatternModelHost>
	{
	}

	// The pattern object's jobs: a participant added, the participants hidden and shown on the
	// diagram, the pattern deleted with its participants; Create Stub's checks.
	[Collection("Pattern model")]
	public class ParticipantTests
	{
		private const string ClassWithSubclass = "{8E3B6C1A-4F2D-4B7E-9C1A-2D5F7E9A0B11}";
		private const string Inheritance = "{4A7D2E90-3B1C-4F6A-8D25-6E0B9C3F1A42}";

		public ParticipantTests(PatternModelHost host)
		{
		}

		private static Entity Project()
		{
			return ModelAccess.getInstance().childEntities().next();
		}

		// the project's default diagram, where the pattern's elements are drawn
		private static ReferenceCollection Diagram()
		{
			return Project().childReferenceCollections().next();
		}

		private static IEnumerable<Entity> Children(Entity parent)
		{
			EntityEnumeration children = parent.childEntities();
			while (children.hasMoreElements())
			{
				yield return children.next();
			}
		}

		private static Entity Child(Entity parent, string registrationClass, string name)
		{
			return Children(parent).FirstOrDefault(c => c.getPropertyValue("$registrationClass") == registrationClass && (name == null || c.getPropertyValue("$name") == name));
		}

		private static Entity[] Participants(Entity pattern)
		{
			return Children(pattern).Where(c => c.getPropertyValue("$registrationClass") == "DesignPatternLink").ToArray();
		}

		private static Entity Destination(Entity link)
		{
			return (Entity)((Link)link).Destination;
		}

		private static Entity Template(string name)
		{
			Entity template = ModelAccess.getInstance().createEntityTemplate();
			System.Collections.Hashtable properties = new System.Collections.Hashtable();
			properties["$name"] = name;
			template.setObjectPropertyValue("ElementProperties", properties);
			return template;
		}

		// Class with Subclass applied on the project (other tests' classes there take other names); its
		// pattern object
		private static Entity ApplyClassWithSubclass()
		{
			IPattern pattern = PatternManagerAccess.Manager.GetPattern(ClassWithSubclass);
			Element created = PatternManagerAccess.Manager.ApplyPatternToNode(pattern, Project());
			Entity patternObject = ((Entity)created).getParent();
			Assert.Contains(created as Entity, Participants(patternObject));
			return patternObject;
		}

		private static IActionContext Context(Element subject, ReferenceCollection diagram)
		{
			Mock<IActionContext> context = new Mock<IActionContext> { DefaultValue = DefaultValue.Mock };
			context.Setup(c => c.Subject).Returns(subject);
			context.Setup(c => c.Diagram).Returns(diagram);
			// the diagram's context menu on that one element
			context.Setup(c => c.UseArea).Returns(ActionUseArea.InDiagramContextMenu);
			context.Setup(c => c.SubjectCount).Returns(1);
			context.Setup(c => c.GetSubjects()).Returns(() =>
			{
				Mock<IElementEnumerator> subjects = new Mock<IElementEnumerator>();
				subjects.SetupSequence(e => e.MoveNext()).Returns(true).Returns(false);
				subjects.Setup(e => e.CurrentElement).Returns(subject);
				return subjects.Object;
			});
			return context.Object;
		}

		private static bool Hidden(ReferenceCollection diagram, Entity participant)
		{
			ReferenceEnumeration references = diagram.FindReferencesForOrigin(participant, diagram.AcceptEntityReferences);
			Assert.True(references.hasMoreElements());
			return Convert.ToBoolean(references.next().getPropertyValue("$hidden"));
		}

		[Fact]
		public void AParticipantIsAddedFromThePatternObjectsMenu()
		{
			Entity pattern = ApplyClassWithSubclass();
			Assert.Equal(new[] { "Base", "Subclass" }, Participants(pattern).Select(l => l.getPropertyValue("@supplierRole")));
			IActionContext context = Context(pattern, null);
			Entity[] before = Participants(pattern);

			// the submenu offers the participant patterns whose parent is this pattern
			IAction[] items = new AddParticipantSubmenu().Actions(context);
			Assert.Equal(new[] { "Subclass" }, items.Select(a => a.GetUIDescriptors()[0].GetUIResourceText(ActionUIResource.Name)));

			// its wizard accepted as it opens
			Timer timer = new Timer { Interval = 200 };
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
				{
					if (form is PatternActionWizard)
					{
						timer.Stop();
						((Button)form.Controls.Find("BtnOk", true).Single()).PerformClick();
					}
				}
			};
			timer.Start();
			items[0].Apply(context);
			timer.Stop();

			Entity participant = Participants(pattern).Except(before).Single();
			Entity added = Destination(participant);
			Assert.Equal("rc:design:Class20", added.getPropertyValue("$registrationClass"));
			Entity baseClass = Destination(Participants(pattern).Single(l => l.getPropertyValue("@supplierRole") == "Base"));
			Assert.Same(baseClass, ((Link)Child(added, "Generalization20", null)).Destination);
			Assert.Equal("Subclass", participant.getPropertyValue("@supplierRole"));
		}

		[Fact]
		public void OnlyAPatternWithParticipantPatternsOffersParticipantsToAdd()
		{
			// a pattern object of the Inheritance pattern, which no participant pattern names
			Entity other = Project().createChildEntity("Pattern", Template("Other"));
			other.setPropertyValue("PatternUPID", Inheritance);
			Assert.Empty(new AddParticipantSubmenu().Actions(Context(other, null)));
			// a class is no pattern object
			Entity cls = Project().createChildEntity("rc:design:Class20", Template("Plain"));
			Assert.Empty(new AddParticipantSubmenu().Actions(Context(cls, null)));
		}

		[Fact]
		public void ParticipantsAreHiddenAndShownOnTheDiagram()
		{
			Entity pattern = ApplyClassWithSubclass();
			ReferenceCollection diagram = Diagram();
			IActionContext context = Context(pattern, diagram);
			HideParticipantsAction hide = new HideParticipantsAction();
			ShowParticipantsAction show = new ShowParticipantsAction();
			Entity[] participants = Participants(pattern).Select(Destination).ToArray();

			Assert.False(show.CanApply(context));
			Assert.True(hide.CanApply(context));
			hide.Apply(context);
			Assert.All(participants, p => Assert.True(Hidden(diagram, p)));
			// the pattern object itself stays
			Assert.False(Hidden(diagram, pattern));

			Assert.False(hide.CanApply(context));
			Assert.True(show.CanApply(context));
			show.Apply(context);
			Assert.All(participants, p => Assert.False(Hidden(diagram, p)));
			Assert.False(show.CanApply(context));
		}

		[Fact]
		public void APatternIsDeletedWithItsParticipants()
		{
			Entity pattern = ApplyClassWithSubclass();
			Entity[] participants = Participants(pattern).Select(Destination).ToArray();
			DeletePatternAction delete = new DeletePatternAction();

			// offered on pattern objects only
			Assert.False(delete.CanApply(Context(participants[0], null)));
			IActionContext context = Context(pattern, null);
			Assert.True(delete.CanApply(context));
			delete.Apply(context);

			Assert.True(pattern.isDeleted());
			Assert.All(participants, p => Assert.True(p.isDeleted()));
		}

		[Fact]
		public void StubsAreMadeOnlyForAClassThatInheritsAContract()
		{
			Entity drawable = Project().createChildEntity("rc:design:Interface20", Template("IDrawable"));
			Entity square = Project().createChildEntity("rc:design:Class20", Template("Square"));
			square.createChildEntity("Implementation20", TemplateHelper.CreateTemplateForLink(square, drawable));
			Entity lone = Project().createChildEntity("rc:design:Class20", Template("Lone"));

			// the design classes' stub pattern, which Create Stub picks for them
			IPatternManager manager = PatternManagerAccess.Manager;
			Assert.True(manager.CanApplyPatternToNode(manager.GetPattern("design-node-Stub Implementation"), square));
			IPattern stub = manager.GetPattern("design-node-Stub Implementation");
			Assert.False(manager.CanApplyPatternToNode(stub, lone));
			Assert.Contains("Lone", string.Join(";", ((System.Collections.IEnumerable)stub.GetProperties()[PatternProperty.OUTPUT_ERRORS]).Cast<Elrevia.Together.DesignPatterns.Core.Templet.Engine.TempletError>().Select(e => e.Message)));

			// Create Stub, as the pattern module's action provider makes it: not offered on a class
			// that inherits nothing, refused while the licence allows no pattern
			IAction createStub = new InvokeCreateNodeByPattern("Create Stub", "Create Stub", "$pattern_stub_implementation", "Create stub");
			Assert.False(createStub.IsApplicable(Context(lone, null)));
			Assert.False(createStub.CanApply(Context(square, null)));
		}
	}
}
