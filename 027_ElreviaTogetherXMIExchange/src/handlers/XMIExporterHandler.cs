/*
 * Stores the tag's text, trimmed, as the import-wide exporter name that other handlers test.
 */
using System;
using Elrevia.Together.XMIExchange.util;


namespace Elrevia.Together.XMIExchange.handlers {
	public class XMIExporterHandler : XMIHandler {
		public override void setValue(String value) {
			if (value != null)
				value = value.Trim();
			XMI11Import.setExporterName(value);
		}
	}
}
