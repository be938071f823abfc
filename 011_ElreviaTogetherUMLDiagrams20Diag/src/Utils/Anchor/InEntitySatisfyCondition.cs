/*
 * Lifeline condition that accepts a traced lifeline element exactly when the entity following that
 * element is the entity given at construction.
 */
using System;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.Anchor
{
	public class InEntitySatisfyCondition : LifelineSatisfyCondition
	{
		private readonly Entity myEntity;

		public InEntitySatisfyCondition(Entity entity)
		{
			myEntity = entity;
		}

		public bool isSatisfied(LifelineElementTraceable elementTraceable)
		{
			// Compared with ==, so a null entity matches elements that have no following entity.
			return myEntity == elementTraceable.getEntityAfterElement();
		}

		public String toString()
		{
			return "InEntitySatisfyCondition-" + myEntity.ToString();
		}

	}
}
