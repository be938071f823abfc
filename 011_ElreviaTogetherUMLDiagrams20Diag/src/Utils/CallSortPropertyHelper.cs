using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils
{
	internal class CallSortPropertyHelper
	{
		/// <summary>
		///  Changes the call sort of a message.
		/// </summary>
		/// <param name="element">Element whose call sort has to be changed, which is a send invocation entity or reference to it.</param>
		/// <param name="newSort">The new call sort.</param>
		internal static bool ChangeCallSort(Element element,  String newSort)
		{
			Entity entity = ModelSearchHelper.GetEntity( element ); 
			Entity parent = entity.getParent();

			Reference elementReference = element as Reference;
			Reference parentReference = null;

			if(elementReference != null)
			{
				parentReference = elementReference.getParentReference();
			}


			// The template only carries options for MoveTo: the new sort and an anchor right after
			// the element itself, so it stays in place.
			Entity transientEntity = element.getModel().createEntityTemplate();

			transientEntity.setObjectPropertyValue("new_sort_value", newSort);

			transientEntity.setObjectPropertyValue("anchorAfter",entity);
			transientEntity.setObjectPropertyValue("ParentReference",parentReference);

			Element[] movedElements = null;

			try
			{
				// the element is moved, no need to create a copy, because we define an element
				// by its qualified name not by an id               
				movedElements = element.getModel().getCopyHelper().MoveTo(new Element[] {element}, parent, transientEntity);
			}
			catch(VetoException){}

			// False when the move was vetoed or MoveTo returned null.
			return movedElements != null;
		}

	}
}
