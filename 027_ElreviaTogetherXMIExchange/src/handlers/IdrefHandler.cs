/*
 * Keeps only the xmi.idref attribute of a tag's attribute table and passes that reduced table to
 * the current XMI element's properties.
 */
using System.Collections;
using Elrevia.Together.XMIExchange.elements;

namespace Elrevia.Together.XMIExchange.handlers {
	public class IdrefHandler : XMIHandler {
		public override void setAttrLIst(Hashtable table) {
			if (myXMIElement != null && table != null) {
				string oldID = (string) table["xmi.idref"];
				if (oldID != null) {
					if (table.Count != 1) {
						table.Clear();
						table["xmi.idref"] = oldID;
					}

					myXMIElement.setProperties(table);
				}
			}
		}

	}
}
