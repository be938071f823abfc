/*
 * Attaches an imported tagged value to the model element it refers to during import. The reference
 * id is resolved to a model element, with a fallback for diagram elements. If nothing resolves,
 * the value is skipped; failures while setting it are logged so the import continues.
 */
namespace Elrevia.Together.XMIExchange.updaters {
    using System;

    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.XMIExchange.elements;

    using Diagnostic = Elrevia.Together.XMIExchange.util.Diagnostic;
    using XMIException = Elrevia.Together.XMIExchange.util.XMIException;
    /**
	* Binds TaggedValue with its element
	*/
    public class SetTaggedValues : XMIElementUpdaterBase {
        public override string getPriority() {
            return "8";
        }

        public SetTaggedValues() {
        }
        public override void update(XMIElement element, XMIElement parent) {
            XMITaggedValue taggedValue = (XMITaggedValue)element;
            String referenceStr = taggedValue.getReference();
            Element rwiElement = util.XMIImportUtils.getRwiElement(referenceStr);
            // Diagram elements carry their model element directly, so that element is used when
            // the id lookup finds nothing.
            if (rwiElement == null && "xmi:diagram_element".Equals(element.getRegClass())) {
                rwiElement = ((XMIDiagramElement)element).getReference();
            }

            if (rwiElement == null) {
                return;
            }
            try {
                taggedValue.setTaggedValue(rwiElement);
            } catch (XMIException exc) {
                Diagnostic.printError(exc);
            } catch (Exception exc) {
                Diagnostic.printError(exc);
            }
        }
    }
}
