/*
 * Paste handling for interaction elements. CanMove accepts only a single element and allows moving
 * it within its current parent without further checks. Move handles execution and invocation
 * specifications as "move by copy". It sets template flags and lists, copies the element with the
 * model's copy helper, and then deletes the original together with every entity in
 * "elements_to_delete_after_move". FramePastePerformer.Copy sees the same "move_by_copy" flag and
 * calls AddToDeleteList for frames copied along with the element.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Extension.ModelClipboard;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;
using Elrevia.Together.ModelBasics.BasicPerformers;

namespace Elrevia.Together {

namespace UMLDiagrams20 {

namespace DiagramInteraction {

namespace ModelPerformers
{

	public class InteractionElementsPastePerformer : PastePerformer
	{
		/// <summary>
		/// Overrides :Elrevia.Together.ModelBasics.BasicPerformers.PastePerformer.CanMove.
		/// </summary>
		override protected bool CanMove(Element[] elements, Entity container, Entity template)
		{
			// Multi-element moves are refused. The array must also hold at least one element,
			// because elements[0] is read next.
			if (elements.Length > 1)
				return false;

			// A move within the current parent is accepted without asking the base.
			if (Object.ReferenceEquals(ModelSearchHelper.GetEntity(elements[0]).getParent(), container))
				return true;

			return base.CanMove(elements, container, template);
		}

		/// <summary> 'Move by copy' logic for Invocation and ExecutionSpecification and its subelements</summary>
		override protected Element[] Move(Element[] elements, Entity container, Entity template)
		{
			// Stays null if the copy fails, so a failed move by copy returns null and leaves the
			// original in place.
			Element[] result = null;
			string metaclass = elements[0].getUniqueName().getMetaclass();
			if (("SD20_ExecutionSpecification".Equals(metaclass)) ||
				("SD20_Int_InvocationSpecification".Equals(metaclass)))
			{
				ICopyHelper helper = elements[0].getModel().getCopyHelper();
				// These flags and lists must be on the template before CopyTo, because performers
				// running during the copy read and fill them.
				template.setObjectPropertyValue("move_by_copy", true);
				InteractionModelHelper.InitDeleteList(template);
				InteractionModelHelper.InitCopiedReferencesTable(template);
				template.setObjectPropertyValue("parent_was_copied", System.Boolean.TrueString);
				Element copy = helper.CopyTo(elements[0], container, null, template);
				if (copy != null)
				{
					// The original is deleted only after a copy exists. Listed entities that are
					// already deleted, for example by that delete, are skipped.
					ModelSearchHelper.GetEntity(elements[0]).delete();
					IList lst = template.getObjectPropertyValue("elements_to_delete_after_move") as IList;
					if (lst != null)
					{
						foreach (Entity e in lst)
						{
							if (!e.isDeleted())
								e.delete();
						}
					}
					result = new Element[] { copy };
				}
			}
			else
			{
				result = base.Move(elements, container, template);
			}

			return result;
		}
	}
}

}

}

}
