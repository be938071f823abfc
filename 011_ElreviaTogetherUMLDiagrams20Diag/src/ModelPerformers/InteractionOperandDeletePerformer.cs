/*
 * Prevents deleting the last interaction operand under its parent. Otherwise it defers to
 * FrameDeletePerformer, which also deletes the operand's mounting regions.
 */
using System;
using System.Collections;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Properties;
using System.Windows.Forms;
using System.Drawing.Design;
using TOG = Elrevia.Together.OpenAPI3.Model;


namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
	public class InteractionOperandDeletePerformer : FrameDeletePerformer
	{
		override protected bool CanDelete(Entity entity)
		{
			Entity parent = entity.getParent();
			IList lstChildren = ModelSearchHelper.FindChildEntitiesByMetaclass(parent,
				"SD20_InteractionOperand", false);

			// The count includes the operand being deleted. With one operand the count is 1 and
			// the delete is refused; with two, the base decides.
			if (lstChildren.Count <= 1)
				return false;

			return base.CanDelete(entity);
		}
	}



}
