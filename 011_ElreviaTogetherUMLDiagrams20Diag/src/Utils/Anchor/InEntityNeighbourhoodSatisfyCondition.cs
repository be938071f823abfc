using System;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils.Anchor
{
	/// <summary>
	/// Satisfied next to the entity but not inside it: just after its bottom end or just before its
	/// top end.
	/// </summary>
	public class InEntityNeighbourhoodSatisfyCondition  : LifelineSatisfyCondition
	{
		private readonly Entity myEntity;

		public InEntityNeighbourhoodSatisfyCondition(Entity entity)
		{
			myEntity = entity;
		}


//		For candidate to insert paste operation LifelineElementTraceable, InEntitySatisfyCondition checks:
//		if LifelineElementTraceable is NOT lower end of the executionSpecification
//		if immediately upper LifelineElementTraceable is lower end of the executionSpecification 
//		Satisfy conditions for create or paste operations
		public bool isSatisfied(LifelineElementTraceable elementTraceable)
		{
			//step 1
			if (myEntity == elementTraceable.getEntityAfterElement())
			{
				return false;
			}
            
			// step 2
			if (!elementTraceable.isTopNotBottom() &&
				elementTraceable.getPreviousElement().getEntityAfterElement() == myEntity)
			{
				return true;
			}


			// step 3
			LifelineElementTraceable nextElement = elementTraceable.getNextElement();
			// The next element may be null at the end of the lifeline.
			if (nextElement != null
				&& nextElement.isTopNotBottom()
				&& nextElement.getEntityAfterElement() == myEntity)
			{
				return true;
			}

			return false;
		}

		public String toString()
		{
			return "InEntityNeighboudhoodSatisfyCondition for " + myEntity.ToString();
		}

	}
}
