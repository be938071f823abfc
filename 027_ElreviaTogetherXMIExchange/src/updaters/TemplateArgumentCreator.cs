/*
 * Import updater for template-argument elements: when the element's registration class matches the
 * template-argument class, it casts the element to XMITemplateArgument and reads its argument and
 * binding ids.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;


namespace Elrevia.Together.XMIExchange.updaters {
    public class TemplateArgumentCreator : XMIElementUpdaterBase {

        public TemplateArgumentCreator() {
        }

        public override void update(XMIElement element, XMIElement parent) {
            if ((Object)element.getRegClass() == (Object)"xmi:template_argument") {
                XMITemplateArgument arg = (XMITemplateArgument)element;
                String argumentId = arg.getArgumentId();
                String bindingId = arg.getBindingId();
            }
        }
    }
}
