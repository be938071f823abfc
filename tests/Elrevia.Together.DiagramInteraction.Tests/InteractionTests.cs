using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.Together.ModelBasics.Tests;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.SDA;
using Elrevia.Together.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.ModuleManager.ExtensionProvider;
using Moq;
using Xunit;

namespace Elrevia.Together.DiagramInteraction.Tests
{
	// 048's model host with this part's module loaded as the plugin manager loads it.
	public partial class InteractionHost : ActionModelHost
	{
		public InteractionHost() : base("Elrevia.Together.DiagramInteraction")
		{
			// what the plugin manager does after loading: the module hands the design signature helper over
			new DiagramModule().OnPostload();
			RegisterActions();
		}

		protected override void Loading()
		{
			ClassesFirst();
		}
	}

	[Collection("interaction host")]
	public class InteractionTests
	{
		readonly Model myModel = ModelAccess.getInstance();
		readonly InteractionHost myHost;

		public InteractionTests(LayoutHost host)
		{
			myHost = host;
		}

		Entity Project()
		{
			EntityEnumeration e = myModel.childEntities();
			return e.next();
		}

		Entity Package(string name)
		{
			Entity template = myModel.createEntityTemplate();
			Hashtable properties = new Hashtable();
			properties["$name"] = name;
			template.setObjectPropertyValue("ElementProperties", properties);
			return Project().createChildEntity("Package", template);
		}

		// Like 026's kinds, the sequence and collaboration diagrams are offered by the new-diagram
		// dialog (and the model view's menu) once the module is loaded.
		[Fact]
		public void TheNewDiagramDialogOffersTheSequenceAndCollaborationDiagrams()
		{
			foreach (ActionUseArea area in new ActionUseArea[] { ActionUseArea.InNewDiagramDialog, ActionUseArea.InModelViewContextMenu })
			{
				ActionContext context = new ActionContext();
				context.SetParameter("$usearea", area);
				List<string> offered = myHost.Actions.GetActions(context, false).ConvertAll(a => a.Id);
				Assert.Contains("$create_sequence_diagram", offered);
				Assert.Contains("$create_collaboration_diagram", offered);
			}
		}

		// The toolbox offers statement blocks as one tool, whose chooser asks the block's type; the
		// per-type entries belong to the context menu.
		[Fact]
		public void TheToolboxOffersOneStatementBlockTool()
		{
			ActionContext context = new ActionContext();
			context.SetParameter("$usearea", ActionUseArea.InDiagramToolbox);
			List<string> offered = myHost.Actions.GetActions(context, false).ConvertAll(a => a.Id);
			Assert.Contains("$create_statement_block", offered);
			Assert.DoesNotContain("$create_statement_blockif", offered);
		}

		string RegistrationClass(Entity element)
		{
			return myModel.getMetaInfo(element).TheRegistrationClass;
		}

		// 024 builds its generated diagram through this part's SDA model: a sequence view of an
		// interaction diagram in the package; its view type switches it to a collaboration view
		// and back, and the registration class (which viewmap, layout and actions serve it) follows.
		[Fact]
		public void ADiagramSetUpForGenerationIsASequenceViewThatSwitchesToCollaborationAndBack()
		{
			SdaModel sda = SdaModelAccess.Instance.setupModel(Package("orders"), "Orders");
			ReferenceCollection diagram = sda.CorrespondingDiagram;
			Assert.Equal("Interaction Diagram", diagram.getUniqueName().getMetaclass());
			Assert.Equal("Orders", ((PropertyMap)diagram).getPropertyValue("$name"));
			Assert.Equal("rc:Sequence Diagram", RegistrationClass(diagram));

			((PropertyMap)diagram).setPropertyValue("@ViewType", "Collaboration");
			Assert.Equal("rc:Collaboration Diagram", RegistrationClass(diagram));

			((PropertyMap)diagram).setPropertyValue("@ViewType", "Sequence");
			Assert.Equal("rc:Sequence Diagram", RegistrationClass(diagram));
		}

		// Generated a second time for one method, the diagram takes the next free name instead of the first
		// one's name and file.
		[Fact]
		public void ASecondDiagramSetUpUnderOneNameTakesTheNextFreeName()
		{
			Entity package = Package("till");
			SdaModelAccess.Instance.setupModel(package, "TShop.Swap");

			ReferenceCollection second = SdaModelAccess.Instance.setupModel(package, "TShop.Swap").CorrespondingDiagram;

			Assert.Equal("TShop.Swap(1)", ((PropertyMap)second).getPropertyValue("$name"));
		}

		// The new-diagram actions put the view type on the template they create the diagram from; the
		// collaboration diagram is a collaboration view from the start.
		[Fact]
		public void TheCreateDiagramActionsGiveTheirViewType()
		{
			Entity package = Package("views");
			foreach (string[] kind in new string[][] { new string[] { "$create_collaboration_diagram", "Collaboration" }, new string[] { "$create_sequence_diagram", "Sequence" } })
			{
				ActionContext context = new ActionContext();
				context.SetParameter("$subject", package);
				// the name the new-diagram dialog gives it
				Entity template = myModel.createEntityTemplate();
				Hashtable properties = new Hashtable();
				properties["$name"] = kind[1];
				template.setObjectPropertyValue("ElementProperties", properties);
				context.SetParameter("$template", template);
				Elrevia.Together.Diagram.Basics.Actions.BaseCreateDiagramAction action = (Elrevia.Together.Diagram.Basics.Actions.BaseCreateDiagramAction)myHost.Actions.GetAction(kind[0]);
				Assert.True(action.Apply(context));

				ReferenceCollection diagram = (ReferenceCollection)action.CreatedEntity;
				Assert.Equal(kind[1], ((PropertyMap)diagram).getPropertyValue("@ViewType"));
				Assert.Equal("rc:" + kind[1] + " Diagram", RegistrationClass(diagram));
			}
		}
		internal ReferenceCollection SequenceDiagram(string name)
		{
			ActionContext context = new ActionContext();
			context.SetParameter("$subject", Project());
			// the name the new-diagram dialog gives it
			Entity template = myModel.createEntityTemplate();
			Hashtable properties = new Hashtable();
			properties["$name"] = name;
			template.setObjectPropertyValue("ElementProperties", properties);
			context.SetParameter("$template", template);
			Elrevia.Together.Diagram.Basics.Actions.BaseCreateDiagramAction action = (Elrevia.Together.Diagram.Basics.Actions.BaseCreateDiagramAction)myHost.Actions.GetAction("$create_sequence_diagram");
			Assert.True(action.Apply(context));
			return (ReferenceCollection)action.CreatedEntity;
		}

		internal Reference CreateObject(ReferenceCollection diagram)
		{
			ActionContext context = new ActionContext();
			context.SetParameter("$subject", diagram);
			context.SetParameter("$diagram", diagram);
			Elrevia.Together.Diagram.Basics.Actions.BaseCreateNodeAction action = (Elrevia.Together.Diagram.Basics.Actions.BaseCreateNodeAction)myHost.Actions.GetAction("&create_interaction_object");
			Assert.True(action.Apply(context));
			return action.CreatedReference;
		}

		internal ActionContext LinkContext(ReferenceCollection diagram, Reference source, Reference destination)
		{
			ActionContext context = new ActionContext();
			context.SetParameter("$subject", diagram);
			context.SetParameter("$diagram", diagram);
			context.SetParameter("Source", source);
			context.SetParameter("Destination", destination);
			return context;
		}

		internal List<Entity> Messages(Entity obj)
		{
			List<Entity> messages = new List<Entity>();
			EntityEnumeration activations = obj.childEntities();
			while (activations.hasMoreElements())
			{
				EntityEnumeration children = activations.next().childEntities();
				while (children.hasMoreElements())
				{
					Entity child = children.next();
					if ("Message Link".Equals(child.getUniqueName().getMetaclass()))
						messages.Add(child);
				}
			}
			return messages;
		}

		// Two messages from one object to another are numbered in the order they are made; each
		// starts an activation of its own on the sender and ends on an activation of the receiver.
		[Fact]
		public void MessagesBetweenTwoObjectsAreNumberedInTheirOrder()
		{
			ReferenceCollection diagram = SequenceDiagram("calls");
			Reference client = CreateObject(diagram);
			Reference supplier = CreateObject(diagram);
			IAction message = myHost.Actions.GetAction("$diagram.interaction.tbx.create_message_link");
			for (int i = 0; i < 2; i++)
			{
				ActionContext context = LinkContext(diagram, client, supplier);
				Assert.True(message.CanApply(context));
				message.Apply(context);
			}

			List<Entity> messages = Messages(client.getEntity());
			Assert.Equal(2, messages.Count);
			for (int i = 0; i < 2; i++)
			{
				Assert.Equal((i + 1).ToString(), ((PropertyMap)messages[i]).getPropertyValue("@ChainNumber"));
				Entity receiver = ((Link)messages[i]).Destination as Entity;
				Assert.Equal("Activation", receiver.getUniqueName().getMetaclass());
				Assert.Same(supplier.getEntity(), receiver.getParent());
			}
			Assert.NotSame(messages[0].getParent(), messages[1].getParent());

			// A message called by the first one (1.1) comes before the second (2), and after 1.
			Assert.Equal(-1, Util.InteractionModelUtil.CompareSequenceNumbers(new int[] { 1, 1 }, new int[] { 2 }));
			Assert.Equal(1, Util.InteractionModelUtil.CompareSequenceNumbers(new int[] { 1, 1 }, new int[] { 1 }));
		}

		// A message from an object to itself calls a nested activation of that object; a return
		// is refused where no message called the activation it would leave.
		[Fact]
		public void AMessageToItselfNestsAnActivationAndAReturnNeedsACall()
		{
			ReferenceCollection diagram = SequenceDiagram("self");
			Reference client = CreateObject(diagram);
			Reference supplier = CreateObject(diagram);

			IAction self = myHost.Actions.GetAction("$diagram.interaction.tbx.create_self_message_link");
			ActionContext context = LinkContext(diagram, client, client);
			Assert.True(self.CanApply(context));
			self.Apply(context);
			Entity message = Messages(client.getEntity())[0];
			Entity sender = ((Link)message).Source as Entity;
			Entity receiver = ((Link)message).Destination as Entity;
			Assert.Same(sender, receiver.getParent());
			Assert.Same(client.getEntity(), sender.getParent());

			IAction reply = myHost.Actions.GetAction("$diagram.interaction.tbx.create_return_message_link");
			Assert.False(reply.CanApply(LinkContext(diagram, client, supplier)));
		}
	}
}
