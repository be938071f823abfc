/*
 * Links a diagram reference element to its parent's Entity by its idref, unless the element
 * already carries a reference.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.creators{
	/// <summary>
	/// Reference creator.
	/// </summary>
	public class ReferenceCreator : CreatorBase {

        /// <summary>
        /// Create UML element on TogetherJ.
        /// </summary>
        public override void createElement(XMIElement parent, XMIElement element)
        {
            // The element must be an XMIDiagramElement, or the cast throws.
            XMIDiagramElement xmiDiagramElement = (XMIDiagramElement)element;
            // An element whose reference is already set is left untouched.
            if (xmiDiagramElement.getReference() != null)
                return;

            xmiDiagramElement.setDiagram(parent.getRwiElement(), xmiDiagramElement.getIdref(), 2);
        }
	}
}
