/*
 * Attaches an imported stereotype to the model entity named by its reference id. If the id does
 * not resolve to an entity, the stereotype is skipped without any error being logged.
 */
namespace Elrevia.Together.XMIExchange.updaters {
    using System;

    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.XMIExchange.elements;
    using Elrevia.Together.XMIExchange.util;

    /**
	* Binds stereotypes with its element
	*/
    public class StereotypesUpdater : XMIElementUpdaterBase {

        public StereotypesUpdater() {
        }

        public override void update(XMIElement element, XMIElement parent) {
            XMIStereotype stereotype = (XMIStereotype)element;
            String referenceStr = stereotype.getReference();
            Entity rwiElement = util.XMIImportUtils.getRwiElement(referenceStr);
            if (rwiElement != null) {
                stereotype.setStereotype(rwiElement);
            }

        }
    }

}
