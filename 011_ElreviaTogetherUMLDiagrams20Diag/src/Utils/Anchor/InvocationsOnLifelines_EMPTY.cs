/*
 * Invocation lookup that reports no invocation for any lifeline.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.Anchor
{
	public class InvocationsOnLifelines_EMPTY: InvocationsOnLifelines
	{
		public Entity getInvocation(Entity lifeLineEntity)
		{
			return null;
		}
	}
}
