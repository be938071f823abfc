using System.Collections.Generic;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Xunit;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Tests
{
	public partial class InteractionModelTests
	{
		// Lifeline1 sends two messages to Lifeline2; the top one's receiving end is dragged onto
		// Lifeline3 (the route tool moves it with a template naming its new parent): the top
		// message, sent first from Lifeline1, stays number 1 and the one below it 2.
		[Fact]
		public void AMessageReroutedToAFartherLifelineKeepsItsNumber()
		{
			ReferenceCollection diagram = CreateDiagram("$create_sequence_diagram_20", "Reroute");
			Reference sender = CreateNode("$create_lifeline", diagram, 50);
			Reference receiver = CreateNode("$create_lifeline", diagram, 250);
			Reference farther = CreateNode("$create_lifeline", diagram, 450);
			CreateMessage(diagram, sender, receiver);
			CreateMessage(diagram, sender, receiver);
			List<Entity> sends = Children(sender.getEntity(), "SD20_Int_InvocationSpecification");
			Reference top = diagram.FindReferenceForOrigin(InteractionModelHelper.GetReceiveExecution(sends[0]));

			Entity template = myModel.createEntityTemplate();
			template.setObjectPropertyValue("ParentReference", farther);
			myModel.getCopyHelper().MoveTo(new Element[] { top }, farther.getEntity(), template);

			sends = Children(sender.getEntity(), "SD20_Int_InvocationSpecification");
			Assert.Same(farther.getEntity(), InteractionModelHelper.GetReceiveExecution(sends[0]).getParent());
			Assert.Equal("1", sends[0].getPropertyValue("call_cachedSequenceNumber"));
			Assert.Equal("2", sends[1].getPropertyValue("call_cachedSequenceNumber"));
		}
	}
}
