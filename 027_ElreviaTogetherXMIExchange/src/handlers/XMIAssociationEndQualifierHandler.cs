using System;
using System.Collections;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers {
	/// <summary>
	/// Qualifiers reach their association end by idref; for Unisys.JCR files the qualifier name is
	/// also taken from the name attribute.
	/// </summary>
	public class XMIAssociationEndQualifierHandler : XMIHandler {
		public override void setAttrLIst(Hashtable table) {

			// A null table does nothing, not even the exporter check.
			if (table == null)
				return;

			String qualifierName = (String) table["name"];
			if (myXMIElement != null) {
				String oldID = (String) table["xmi.idref"];
				if (oldID != null) {
					// The table is cleared here; the exporter check below uses the "name" value
					// read before the clear.
					table.Clear();
					table["xmi.idref"] = oldID;
					myXMIElement.setProperties(table);
				}
			}

			// Qualifier names incorrectly set in JCR exporter
			if (XMI11Import.getExporterName().StartsWith("Unisys.JCR") && "xmi:association_end".Equals(myXMIElement.getRegClass())) {
				String qualifier = qualifierName;
				if (qualifier != null)
					((XMIAssociationEnd) myXMIElement).setQualifier(qualifier);
			}
		}

		public override void setAttribute(String url, String localName, String value) {
			// The idref names the qualifier attribute of an association end.
			if ("xmi.idref".Equals(localName) && value != null && myXMIElement != null && "xmi:association_end".Equals(myXMIElement.getRegClass()))
				((XMIAssociationEnd) myXMIElement).setAttributeID(value);

			// Qualifier names incorrectly set in JCR exporter
			if ("name".Equals(localName) && value != null && XMI11Import.getPass() == 2 && XMI11Import.getExporterName().StartsWith("Unisys.JCR") && "xmi:association_end".Equals(myXMIElement.getRegClass()))
				((XMIAssociationEnd) myXMIElement).setQualifier(value);
		}

	}
}
