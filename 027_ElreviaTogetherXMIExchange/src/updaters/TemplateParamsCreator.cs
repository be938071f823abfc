/*
 * Adds a template parameter's name to the generic-parameters text of its template during import.
 * The template is found by id or taken from the parent element, and the parameter is found by id
 * among the imported XMI elements. The name is appended to any existing comma-separated list, and
 * the property is written back.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;


namespace Elrevia.Together.XMIExchange.updaters {
    public class TemplateParamsCreator : XMIElementUpdaterBase {
        public TemplateParamsCreator() {
        }

        public override void update(XMIElement element, XMIElement parent) {
            if ((Object)element.getRegClass() == (Object)"xmi:template_parameter") {
                XMITemplateParameter param = (XMITemplateParameter)element;

                String templateId = param.getTemplateId();
                String paramId = param.getParameterId();
                String defaultId = param.getDefaultId();

                Entity template = (templateId != null) ? util.XMIImportUtils.getRwiElement(templateId) : null;
                XMIElement paramRef = (paramId != null) ? util.XMIImportUtils.getXMIElement(paramId) : null;
                XMIElement defaultRef = (defaultId != null) ? util.XMIImportUtils.getXMIElement(defaultId) : null;


                // A parameter nested inside its template may omit the template id, so the parent's
                // model element is used instead.
                if (template == null && parent != null) {
                    template = parent.getRwiElement();
                }

                // A missing default id is tolerated, but an unresolved template or parameter
                // aborts this element with an error naming both ids.
                if (template == null || paramRef == null) {
                    throw new XMIException("xmi.import.error.cannot.add.template.parameter", paramId, templateId);
                }

                Diagnostic.print("Setting generic parameter " + paramId + " for element {" + template + "}");

                String pval = template.getPropertyValue(XMIPropertySet.GENERIC_PARAMETERS_TEXT);
                // Example: existing text "T" and new parameter "U" give "T,U"; null or
                // whitespace-only text is replaced by "U" alone.
                if (pval != null && pval.Trim().Length > 0) {
                    pval += "," + ((XMIAbstractElement)paramRef).getAttributeValue("name");
                }
                else {
                    pval = ((XMIAbstractElement)paramRef).getAttributeValue("name");
                }
                Diagnostic.print("  New value GENERIC_PARAMETERS_TEXT=" + pval);

                XMIImportUtils.setPropertyThrow(template, XMIPropertySet.GENERIC_PARAMETERS_TEXT, pval);
            }
        }
    }
}
