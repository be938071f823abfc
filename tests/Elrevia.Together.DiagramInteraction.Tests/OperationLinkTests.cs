using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.Together.Actions;
using Elrevia.Together.DiagramInteraction.Signature;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Xunit;

namespace Elrevia.Together.DiagramInteraction.Tests
{
	// The interaction host loads 008's and 026's class diagram modules too, each phase just before
	// this part's module (as the plugin list has them before 010), on a UML 1.5 design project: their
	// design classes and operations are what the objects instantiate and the messages call.
	public partial class InteractionHost
	{
		readonly TogetherPlugin[] myClasses = { new Elrevia.Together.DiagramClass.DiagramModule(), new Elrevia.Together.UMLDiagrams1x.DiagramClass.DiagramModule() };
		bool myClassesPreloaded, myClassesLoaded;

		protected override Elrevia.Together.OpenAPI3.IDECore.Project.UMLVersion Version { get { return Elrevia.Together.OpenAPI3.IDECore.Project.UMLVersion.UML15; } }

		// called on each load: when this part's module loads, the class modules go through that phase first
		void ClassesFirst()
		{
			foreach (System.Diagnostics.StackFrame frame in new System.Diagnostics.StackTrace().GetFrames())
			{
				System.Reflection.MethodBase method = frame.GetMethod();
				if (method.DeclaringType != typeof(DiagramModule))
					continue;
				if (method.Name == "OnPreload" && !myClassesPreloaded)
				{
					myClassesPreloaded = true;
					foreach (TogetherPlugin classes in myClasses)
						classes.OnPreload();
				}
				else if (method.Name == "OnLoad" && !myClassesLoaded)
				{
					myClassesLoaded = true;
					foreach (TogetherPlugin classes in myClasses)
						classes.OnLoad();
				}
			}
		}
	}

	// One host for all the test classes: the model it starts is the process's own.
	[CollectionDefinition("Interaction")]
	public class InteractionCollection : ICollectionFixture<InteractionHost>
	{
	}

	[Collection("Interaction")]
	public class OperationLinkTests
	{
		readonly Model myModel = ModelAccess.getInstance();
		readonly InteractionHost myHost;
		readonly InteractionTests myDiagrams;

		public OperationLinkTests(InteractionHost host)
		{
			myHost = host;
			myDiagrams = new InteractionTests(host);
		}

		Entity Create(Entity parent, string regClass)
		{
			Entity created = parent.createChildEntity(regClass, null);
			Assert.NotNull(created);
			return created;
		}

		ActionContext MessageContext(ReferenceCollection diagram, Entity message)
		{
			ActionContext context = new ActionContext();
			context.SetParameter("$subject", message);
			context.SetParameter("$diagram", diagram);
			return context;
		}

		// The entries of the message's "Choose operation" submenu.
		IAction[] Offered(ReferenceCollection diagram, Entity message)
		{
			IDynamicAction choose = (IDynamicAction)myHost.Actions.GetAction("$diagram.interaction.choose_operation_dynamic");
			return choose.Actions(MessageContext(diagram, message));
		}

		static string Text(IAction entry)
		{
			return entry.GetUIDescriptors()[0].GetUIResourceText(ActionUIResource.Text);
		}

		// A message from one object to another on a new sequence diagram; the receiver instantiates
		// the class given (none for null).
		Entity Message(ReferenceCollection diagram, Entity clazz)
		{
			Reference client = myDiagrams.CreateObject(diagram);
			Reference supplier = myDiagrams.CreateObject(diagram);
			if (clazz != null)
				((PropertyMap)supplier.getEntity()).setPropertyValue("$InstantiatesId", clazz.getUniqueName().getID().ToString());
			myHost.Actions.GetAction("$diagram.interaction.tbx.create_message_link").Apply(myDiagrams.LinkContext(diagram, client, supplier));
			return myDiagrams.Messages(client.getEntity())[0];
		}

		// The message's context menu offers the operations of the receiver's class; the one chosen
		// is the message's operation (its signature is the message's text) until "Unlink operation".
		[Fact]
		public void AMessageLinkedToAnOperationOfTheReceiversClassHoldsItUntilUnlinked()
		{
			Entity order = Create(myModel.childEntities().next(), "rc:design:Class");
			Entity total = Create(order, "rc:design:Operation");
			ReferenceCollection diagram = myDiagrams.SequenceDiagram("linked");
			Entity message = Message(diagram, order);

			string signature = SignatureProcessor.Instance.GetOperationSignature(total, true, true);
			IAction[] offered = Offered(diagram, message);
			Assert.Equal(signature, Text(Assert.Single(offered)));
			offered[0].Apply(MessageContext(diagram, message));

			PropertyMap properties = (PropertyMap)message;
			Assert.Same(total, ActionUtil.FindBindedOperation(message));
			Assert.Equal(total.getUniqueName().getID().ToString(), properties.getPropertyValue("@OperationId"));
			Assert.Equal(signature, properties.getPropertyValue("@Operation"));
			Assert.Equal(((PropertyMap)order).getPropertyValue("$qualified_name"), properties.getPropertyValue("@OperationClass"));

			IAction unlink = myHost.Actions.GetAction("$diagram.interaction.unlink_operation");
			Assert.True(unlink.CanApply(MessageContext(diagram, message)));
			unlink.Apply(MessageContext(diagram, message));
			// read twice: the first read must not bind the message again
			Assert.True(String.IsNullOrEmpty(properties.getPropertyValue("@Operation")));
			Assert.Null(ActionUtil.FindBindedOperation(message));
			Assert.Equal("-1", properties.getPropertyValue("@OperationId"));
			Assert.False(unlink.CanApply(MessageContext(diagram, message)));
		}

		// Operations are offered only for a receiver that instantiates a class, and of that class
		// only those the sender may call: a sender of no class sees the public ones.
		[Fact]
		public void OnlyTheReceiversClassOperationsTheSenderMayCallAreOffered()
		{
			ReferenceCollection diagram = myDiagrams.SequenceDiagram("offered");
			Entity anonymous = Message(diagram, null);
			Assert.False(myHost.Actions.GetAction("$diagram.interaction.choose_operation").IsApplicable(MessageContext(diagram, anonymous)));
			Assert.Empty(Offered(diagram, anonymous));

			Entity order = Create(myModel.childEntities().next(), "rc:design:Class");
			Entity open = Create(order, "rc:design:Operation");
			Entity hidden = Create(order, "rc:design:Operation");
			((PropertyMap)open).setPropertyValue("@visibility", "public");
			((PropertyMap)hidden).setPropertyValue("@visibility", "private");
			Entity message = Message(diagram, order);
			Assert.True(myHost.Actions.GetAction("$diagram.interaction.choose_operation").IsApplicable(MessageContext(diagram, message)));
			Assert.Equal(SignatureProcessor.Instance.GetOperationSignature(open, true, true), Text(Assert.Single(Offered(diagram, message))));
		}
	}
}
