/*
 * Vetoes renaming an operation when the new name fails name validation or would give it the same
 * qualified name, parameters included, as another operation under the same parent. The candidate
 * qualified name is rebuilt from the current one, with the trailing name swapped and the parameter
 * list optionally replaced by a normalized "$Params" value taken from the template.
 */
using System;
using System.Collections;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Utils;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties {
	class OperationNamePropertyPerformer : NamePropertyPerformer {
		private static readonly String MSG_DUPLICATE_NAME = ResourcesAccess.ResManager.CallerResourceProvider().GetString("duplicate_name");

		protected override bool CanSetValue(Element element, String propName, String propValue, Element template) {
			bool canSet = false;
			String result;
			if (!InplaceParser.ValidateName(propValue, out result)) {
				throw new VetoException(result);
			}

			String orig = element.getPropertyValue("$qualified_name");
			// The qualified name must contain "(" here, because a -1 index makes Substring throw.
			// Example: "p.C.foo(int)" with name "foo" and new value "bar" gives "p.C.bar" plus
			// "(int)".
			int sep = orig.IndexOf("(");
			String origPath = orig.Substring(0, sep);
			String origParams = orig.Substring(sep);

			String origName = element.getPropertyValue("$name");
			if (origPath.EndsWith(origName)) {
				origPath = origPath.Substring(0, origPath.Length - origName.Length) + propValue;
			}

			if (template != null) {
				Hashtable table = template.getObjectPropertyValue("ElementProperties") as Hashtable;
				if (table != null && table.ContainsKey("$Params")) {
					String value = table["$Params"] as String;
					if (value == null) {
						value = "";
					}
					try {
						value = InplaceParser.NormalizeParameters(value);
					} catch (ParseException) {
						// Template parameters that cannot be parsed refuse the rename without a
						// veto message.
						return false;
					}
					origParams = "(" + value + ")";
				}
			}
			String fullPath = origPath + origParams;

			if (base.CanSetValue(element, propName, propValue, template)) {
				canSet = true;
				// The parent must be a Container, and siblings are compared by their full
				// qualified names.
				EntityEnumeration entities = ((Container)element.getParent()).childEntities();
				while (entities.hasMoreElements()) {
					Entity child = entities.next();
					if (child != element &&
						child.getUniqueName().getMetaclass() == "Operation" &&
						child.getPropertyValue("$qualified_name") == fullPath) {
						canSet = false;
						new VetoException(MSG_DUPLICATE_NAME + propValue);
						break;
					}
				}
			}
			return canSet;
		}
	}
}
