/*
 * Builds an SDATest over the context's diagram and always reports success; the instance is not
 * kept, so any effect comes from its construction.
 */
using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DiagramInteraction.SDA;

namespace Elrevia.Together.DiagramInteraction.Actions
{
	internal class TestSDAAction : BaseDiagramAction
	{
		public TestSDAAction(ActionInitializer initializer)
			: base(initializer)
		{
		}
		public override bool Apply(IActionContext context)
		{
			new SDATest(context.Diagram);

			return true;
		}
	}
}
