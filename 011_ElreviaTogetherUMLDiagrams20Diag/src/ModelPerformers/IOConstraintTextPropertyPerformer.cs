/*
 * Reads and writes the "_text" value of the constraint attached to an interaction operand. The
 * getter passes false to GetIConstraintForInteractionOperand and returns null when nothing is
 * found. The setter passes true and writes without a null check. Each read that finds a nested
 * "Constraint" child also records, in DependencyCache, that child's ID against both the
 * constraint's ID and the operand's ID.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.ModelBasics.DesignPerformers;

namespace Elrevia.Together {
namespace UMLDiagrams20 {

namespace DiagramInteraction {

namespace ModelPerformers
{
	class IOConstraintTextPropertyPerformer : PropertiesPerformer
	{
		override protected String GetValue(Element element, String propName)
		{
			Entity entity = ModelSearchHelper.GetEntity(element);
			Entity constraint = InteractionModelHelper.GetIConstraintForInteractionOperand(entity, false);

			if (constraint == null)
				return null;

			// The nested child is used only for dependency registration; the value itself comes
			// from the outer constraint.
			Entity consEntity = ModelSearchHelper.FindFirstChildEntityByMetaclass(constraint, "Constraint");

			if (consEntity != null)
			{
				// Both entries use the nested Constraint's ID as the key, one with the constraint
				// holder's ID and one with the operand's ID. They are put again on every
				// successful read.
				DependencyCache.Instance.Put(consEntity.getUniqueName().getID(), constraint.getUniqueName().getID());
				DependencyCache.Instance.Put(consEntity.getUniqueName().getID(), entity.getUniqueName().getID());
			}

			// Reads "_text" from the outer constraint entity, not from the nested Constraint
			// child.
			return constraint.getPropertyValue("_text");
		}

		override protected Property SetValue(Element element, string propName, string propValue, Element template)
		{
			Entity entity = ModelSearchHelper.GetEntity(element);
			Entity constraint = InteractionModelHelper.GetIConstraintForInteractionOperand(entity, true);

			constraint.setPropertyValue("_text", propValue);

			return null;
		}
	}
}

}

}

}
