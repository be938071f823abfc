using System;
using System.Collections;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Properties {
	/// <summary>
	/// This Class moves values stored under an old internal property name to the current property name
	/// </summary>
	public class QualifierPropertyPerformer : PropertiesPerformer {
		private readonly String myPropertyName;
		private readonly String myOldInternalName;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="propName"></param>
		/// <param name="oldInternalName"></param>
		public QualifierPropertyPerformer(String propName, String oldInternalName) {
			myPropertyName = propName;
			myOldInternalName = oldInternalName;
		}

		/// <summary>
		/// Gets the value of a property
		/// </summary>
		/// <param name="element">Element</param>
		/// <param name="propName">Property</param>
		/// <returns>Returns the value of a property</returns>
		protected override string GetValue(Element element, String propName) {
			// Falls back to the old storage only when nothing exists under the current name. The
			// "_1" suffix selects the old entry; if several match, the last one read wins.
			string _propVal = base.GetValue(element, propName);
			if (_propVal == null) {
				PropertyEnumeration _props = Properties(element, myOldInternalName + "_1");
				while (_props.hasMoreElements()) {
					_propVal = _props.next().getValue();
				}
			}
			return _propVal;
		}

		/// <summary>
		/// Method which returns a PropertyEnumeration of the properties of the object
		/// </summary>
		/// <param name="element">Element</param>
		/// <param name="propName">Property</param>
		/// <returns>PropertyEnumeration containing the properties</returns>
		protected override PropertyEnumeration Properties(Element element, string propName) {
			// Reading this property migrates old values. Every property whose name starts with the
			// old internal name is collected, cleared, and added again under the requested name.
			if (propName == null || propName == myPropertyName) {
				ArrayList retVal = new ArrayList();
				ArrayList oldVals = null;
				PropertyEnumeration baseProps = base.Properties(element, null);
				while (baseProps.hasMoreElements()) {
					Property curProp = baseProps.next();
					// This is a prefix match, so any property name beginning with the old internal
					// name is treated as old storage and moved.
					if (curProp.getName().StartsWith(myOldInternalName)) {
						if (oldVals == null) {
							oldVals = new ArrayList();
						}
						string curVal = curProp.getValue();
						if (curVal != null) {
							oldVals.Add(curVal);
						}
						// Clearing the old entry makes the migration happen once; later reads find
						// no old-named values to move.
						curProp.setValue(null);
					} else if (propName == null || propName == curProp.getName()) {
						retVal.Add(curProp);
					}
				}
				if (oldVals != null) {
					foreach (string oldVal in oldVals) {
						// Values the element refuses to add are not added back, and their old
						// entries have already been cleared.
						if (element.canAddProperty(myPropertyName, oldVal)) {
							retVal.Add(element.addProperty(myPropertyName, oldVal));
						}
					}
				}
				return EnumerationConverter.CreatePropertyEnumeration(retVal);
			}
			return base.Properties(element, propName);
		}
	}
}
