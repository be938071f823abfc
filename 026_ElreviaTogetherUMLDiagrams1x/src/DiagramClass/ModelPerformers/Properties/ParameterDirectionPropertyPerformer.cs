/*
 * Maps a parameter's direction between stored values and the four choices "in", "out", "inout" and
 * "undefined". Reads turn anything else, including null, into "undefined". Sets accept only those
 * four or null, and SetValue stores "undefined" as null, so an unset direction and "undefined"
 * read back the same.
 */
using System;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Properties;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Utils;
using Elrevia.Together.ModelBasics;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties {
	class ParameterDirectionPropertyPerformer : PropertiesPerformer {
		protected override String GetValue(Element element, String propName) {
			Entity entity = element as Entity;
			if (entity == null) {
				return "";
			}

			String value = "";
			value = base.GetValue(element, propName);
			// Example: a stored "return" or a missing value reads as "undefined".
			if (value != "inout" && value != "out" && value != "in") {
				value = "undefined";
			}
			return value;
		}

		protected override bool CanSetValue(Element element, String propName, String propValue, Element template) {
			bool canSet = false;
			if (base.CanSetValue(element, propName, propValue, template)) {
				if (propValue != null) {
					switch (propValue) {
						case "in":
						case "inout":
						case "out":
						case "undefined":
							canSet = true;
							break;
					}
				} else {
					// Null is accepted as well, matching what SetValue turns "undefined" into.
					canSet = true;
				}
			}
			return canSet;
		}

		protected override Property SetValue(Element element, String propName, String propValue, Element template) {
			if (propValue == "undefined") {
				propValue = null;
			}
			return base.SetValue(element, propName, propValue, template);
		}
	}
}
