/*
 * Stores the tag's text, trimmed of surrounding whitespace, as the import-wide exporter version;
 * null passes through.
 */
using System;
using Elrevia.Together.XMIExchange.util;


namespace Elrevia.Together.XMIExchange.handlers {
	public class XMIExporterVersionHandler : XMIHandler {
		public override void setValue(String value) {
			if (value != null)
				value = value.Trim();
			XMI11Import.setExporterVersion(value);
		}
	}
}
