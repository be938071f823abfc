using System;
using System.Collections.Generic;
using Elrevia.Together.Actions;
using Elrevia.Together.DiagramInteraction.Signature;
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.ModuleManager;
using Elrevia.Together.OpenAPI3.Resources;
using Moq;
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
					// the parts' own strings read as their keys (026's in-place parser keys a table by them)
					Mock<IResProvider> strings = new Mock<IResProvider> { DefaultValue = DefaultValue.Mock };
					strings.Setup(r => r.GetString(It.IsAny<string>())).Returns<string>(key => key);
					Mock.Get((IResManager)GetService(typeof(IResManager))).Setup(m => m.CallerResourceProvider()).Returns(strings.Object);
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
	[Collection("interaction host")]
	public class OperationLinkTests
	{
		readonly Model myModel = ModelAccess.getInstance();
		readonly InteractionHost myHost;
		readonly InteractionTests myDiagrams;

		public OperationLinkTests(LayoutHost host)
		{
			myHost = host;
			myDiagrams = new InteractionTests(host);
		}

		Entity Create(Entity parent, string regClass, string name)
		{
			Entity created = parent.createChildEntity(regClass, null);
			Assert.NotNull(created);
			((PropertyMap)created).setPropertyValue("$name", name);
			return created;
		}

		ActionContext Context(ReferenceCollection diagram, Entity subject)
		{
			ActionContext context = new ActionContext();
			context.SetParameter("$subject", subject);
			context.SetParameter("$diagram", diagram);
			return context;
		}

		// The entries of the message's "Choose operation" submenu.
		IAction[] Offered(ReferenceCollection diagram, Entity message)
		{
			IDynamicAction choose = (IDynamicAction)myHost.Actions.GetAction("$diagram.interaction.choose_operation_dynamic");
			return choose.Actions(Context(diagram, message));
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

		// An object's context menu offers the classes of its package to instantiate (choosing one
		// sets the object's class by its qualified name, which this model without code cannot look up).
		[Fact]
		public void AnObjectsContextMenuOffersTheClassesOfItsPackage()
		{
			Create(myModel.childEntities().next(), "rc:design:Class", "Customer");
			ReferenceCollection diagram = myDiagrams.SequenceDiagram("classes");
			ActionContext context = Context(diagram, myDiagrams.CreateObject(diagram).getEntity());
			context.SetParameter("$usearea", ActionUseArea.InDiagramContextMenu);
			IDynamicAction choose = (IDynamicAction)myHost.Actions.GetAction("$diagram.interaction.choose_class_dynamic");
			IAction entry = Array.Find(choose.Actions(context), a => Text(a) == "Customer");
			Assert.True(entry.IsApplicable(context));
		}

		// The message's context menu offers the operations of the receiver's class; the one chosen
		// is the message's operation (its signature is the message's text) until "Unlink operation".
		[Fact]
		public void AMessageLinkedToAnOperationOfTheReceiversClassHoldsItUntilUnlinked()
		{
			Entity order = Create(myModel.childEntities().next(), "rc:design:Class", "Order");
			Entity total = Create(order, "rc:design:Operation", "total");
			ReferenceCollection diagram = myDiagrams.SequenceDiagram("linked");
			Entity message = Message(diagram, order);

			string signature = SignatureProcessor.Instance.GetOperationSignature(total, true, true);
			IAction[] offered = Offered(diagram, message);
			Assert.Equal(signature, Text(Assert.Single(offered)));
			offered[0].Apply(Context(diagram, message));

			PropertyMap properties = (PropertyMap)message;
			Assert.Same(total, ActionUtil.FindBindedOperation(message));
			Assert.Equal(total.getUniqueName().getID().ToString(), properties.getPropertyValue("@OperationId"));
			Assert.Equal(signature, properties.getPropertyValue("@Operation"));
			Assert.Equal(((PropertyMap)order).getPropertyValue("$qualified_name"), properties.getPropertyValue("@OperationClass"));

			IAction unlink = myHost.Actions.GetAction("$diagram.interaction.unlink_operation");
			Assert.True(unlink.CanApply(Context(diagram, message)));
			unlink.Apply(Context(diagram, message));
			// reading the text must not bind the message again
			Assert.True(String.IsNullOrEmpty(properties.getPropertyValue("@Operation")));
			Assert.Null(ActionUtil.FindBindedOperation(message));
			Assert.Equal("-1", properties.getPropertyValue("@OperationId"));
			Assert.False(unlink.CanApply(Context(diagram, message)));
		}

		// The signature of an operation of the receiver's class, typed in the message's Operation row
		// or in place, links the message to that operation once the text is read.
		[Fact]
		public void ATypedSignatureLinksTheOperationOfTheReceiversClassItNames()
		{
			Entity ledger = Create(myModel.childEntities().next(), "rc:design:Class", "Ledger");
			Entity balance = Create(ledger, "rc:design:Operation", "balance");
			Entity message = Message(myDiagrams.SequenceDiagram("typed"), ledger);

			Assert.True(SignatureProcessor.Instance.CanSetSignatureUI(message, "balance()"));
			((PropertyMap)message).setPropertyValue("@Operation", "balance()");
			Assert.Equal("balance()", ((PropertyMap)message).getPropertyValue("@Operation"));
			Assert.Same(balance, ActionUtil.FindBindedOperation(message));
		}

		// A signature that gives only a new name ("sum", typed for a linked message's operation)
		// renames the operation; its return type and parameters stay.
		[Fact]
		public void ASignatureGivingOnlyANameRenamesTheOperationAndKeepsItsTypeAndParameters()
		{
			Entity till = Create(myModel.childEntities().next(), "rc:design:Class", "Till");
			PropertyMap total = (PropertyMap)Create(till, "rc:design:Operation", "total");
			total.setPropertyValue("$ReturnTypeName", "int");
			total.setPropertyValue("$Params", "p0: int");
			string type = total.getPropertyValue("$ReturnTypeName");
			string parameters = total.getPropertyValue("$Params");
			Assert.False(String.IsNullOrEmpty(type));
			Assert.False(String.IsNullOrEmpty(parameters));

			SignatureProcessor.Instance.RenameMethod((Entity)total, "sum");
			Assert.Equal("sum", total.getPropertyValue("$name"));
			Assert.Equal(type, total.getPropertyValue("$ReturnTypeName"));
			Assert.Equal(parameters, total.getPropertyValue("$Params"));
		}

		// Unlinking the receiver's class asks what becomes of each linked message's text
		// (UnlinkClassDialog): kept, it stays on the message as text bound to nothing; cleared, the
		// message calls nothing.
		[Fact]
		public void UnlinkingTheReceiversClassKeepsOrClearsTheLinkedMessagesText()
		{
			foreach (bool keep in new bool[] { true, false })
			{
				Entity cart = Create(myModel.childEntities().next(), "rc:design:Class", keep ? "Cart" : "Basket");
				Entity total = Create(cart, "rc:design:Operation", "total");
				ReferenceCollection diagram = myDiagrams.SequenceDiagram(keep ? "kept" : "cleared");
				Entity message = Message(diagram, cart);
				Offered(diagram, message)[0].Apply(Context(diagram, message));
				Entity receiver = ActionUtil.GetObjectElementForLink(message);

				System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 200 };
				answer.Tick += delegate
				{
					foreach (System.Windows.Forms.Form dialog in System.Windows.Forms.Application.OpenForms)
						if (dialog is UnlinkClassDialog)
						{
							answer.Stop();
							foreach (System.Windows.Forms.Control option in dialog.Controls)
								if (option is System.Windows.Forms.RadioButton && option.Text.StartsWith(keep ? "Keep" : "Clear"))
									((System.Windows.Forms.RadioButton)option).Checked = true;
							((System.Windows.Forms.Button)dialog.AcceptButton).PerformClick();
							return;
						}
				};
				answer.Start();
				myHost.Actions.GetAction("$unlink_class").Apply(Context(diagram, receiver));
				answer.Stop();

				Assert.Null(ActionUtil.GetInstantiatedClass(receiver));
				Assert.Equal(keep ? "'" + SignatureProcessor.Instance.GetOperationSignature(total, true, true) + "'" : "", ((PropertyMap)message).getPropertyValue("@Operation") ?? "");
				Assert.Null(ActionUtil.FindBindedOperation(message));
			}
		}

		// Operations are offered only for a receiver that instantiates a class, and of that class
		// only those the sender may call: a sender of no class sees the public ones.
		[Fact]
		public void OnlyTheReceiversClassOperationsTheSenderMayCallAreOffered()
		{
			ReferenceCollection diagram = myDiagrams.SequenceDiagram("offered");
			Entity anonymous = Message(diagram, null);
			Assert.False(myHost.Actions.GetAction("$diagram.interaction.choose_operation").IsApplicable(Context(diagram, anonymous)));
			Assert.Empty(Offered(diagram, anonymous));

			Entity order = Create(myModel.childEntities().next(), "rc:design:Class", "Invoice");
			Entity open = Create(order, "rc:design:Operation", "total");
			Entity hidden = Create(order, "rc:design:Operation", "recount");
			((PropertyMap)open).setPropertyValue("@visibility", "public");
			((PropertyMap)hidden).setPropertyValue("@visibility", "private");
			Entity message = Message(diagram, order);
			Assert.True(myHost.Actions.GetAction("$diagram.interaction.choose_operation").IsApplicable(Context(diagram, message)));
			Assert.Equal(SignatureProcessor.Instance.GetOperationSignature(open, true, true), Text(Assert.Single(Offered(diagram, message))));
		}
	}
}
