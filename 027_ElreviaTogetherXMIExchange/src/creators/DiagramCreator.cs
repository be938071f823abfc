/*
 * Creates the diagram Entity for an XMI diagram element under its parent's Entity and then applies
 * the element's properties. When the parent's registry class is "xmi:collaboration", nothing is
 * created.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.creators{
	/// <summary>
	/// Diagram creator.
	/// </summary>
	public class DiagramCreator : CreatorBase {
        
        /// <summary>
        /// Create Diagram element on TogetherJ.
        /// </summary>
        public override void createElement(XMIElement parent, XMIElement element) {
            
			// A diagram nested in a collaboration is skipped entirely, so no Entity and no
			// properties are set for it.
			if (parent != null && "xmi:collaboration".Equals(parent.getRegClass()))
                return;
            element.createRwiElement(parent.getRwiElement());
            element.setEntityProperties();
        }
	}
}
