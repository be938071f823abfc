using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils.Batch;
using Xunit;

namespace Elrevia.Together.DiagramInteraction.Tests
{
	[Collection("interaction host")]
	public class MessageDeleteTests
	{
		readonly InteractionTests myDiagrams;
		readonly LayoutHost myHost;

		public MessageDeleteTests(LayoutHost host)
		{
			myHost = host;
			myDiagrams = new InteractionTests(host);
		}

		// The last message between two objects takes their collaboration link with it, and the link
		// leaves that message to its own delete (issue 147 point 1: the link deleted it again, without end).
		[Fact]
		public void TheLastMessageBetweenTwoObjectsIsDeletedAndTheObjectsStay()
		{
			ReferenceCollection diagram = myDiagrams.SequenceDiagram("deleted");
			Reference client = myDiagrams.CreateObject(diagram);
			Reference supplier = myDiagrams.CreateObject(diagram);
			myHost.Actions.GetAction("$diagram.interaction.tbx.create_message_link").Apply(myDiagrams.LinkContext(diagram, client, supplier));
			Entity message = myDiagrams.Messages(client.getEntity())[0];

			ModelAccess.getInstance().getTransactionHelper().ExecuteBatchProcess(new ModelBatch(data => { message.delete(); return null; }));

			Assert.True(message.isDeleted());
			Assert.Empty(myDiagrams.Messages(client.getEntity()));
			Assert.False(client.getEntity().isDeleted());
			Assert.False(supplier.getEntity().isDeleted());
		}

		// A called activation that sends two messages keeps its place when the second message is
		// deleted: the later activation of the same object keeps its order number (the numbers were
		// shifted down as if the called activation had gone).
		[Fact]
		public void DeletingTheSecondMessageOfACalledActivationKeepsItsObjectsActivationOrder()
		{
			ReferenceCollection diagram = myDiagrams.SequenceDiagram("kept");
			Reference client = myDiagrams.CreateObject(diagram);
			Reference supplier = myDiagrams.CreateObject(diagram);
			Reference third = myDiagrams.CreateObject(diagram);
			IAction create = myHost.Actions.GetAction("$diagram.interaction.tbx.create_message_link");
			create.Apply(myDiagrams.LinkContext(diagram, client, supplier));
			Entity called = (Entity)((Link)myDiagrams.Messages(client.getEntity())[0]).Destination;
			create.Apply(myDiagrams.LinkContext(diagram, diagram.FindReferenceForOrigin(called), third));
			create.Apply(myDiagrams.LinkContext(diagram, diagram.FindReferenceForOrigin(called), third));
			create.Apply(myDiagrams.LinkContext(diagram, client, supplier));
			Entity later = (Entity)((Link)myDiagrams.Messages(client.getEntity())[1]).Destination;
			Assert.Equal("2", ((PropertyMap)later).getPropertyValue("@OrderNumber"));
			Entity second = myDiagrams.Messages(supplier.getEntity())[1];

			ModelAccess.getInstance().getTransactionHelper().ExecuteBatchProcess(new ModelBatch(data => { second.delete(); return null; }));

			Assert.True(second.isDeleted());
			Assert.False(called.isDeleted());
			Assert.Equal("1", ((PropertyMap)called).getPropertyValue("@OrderNumber"));
			Assert.Equal("2", ((PropertyMap)later).getPropertyValue("@OrderNumber"));
		}
	}
}
