/*
 * An error handler whose callbacks all do nothing: warnings, errors and fatal errors are dropped,
 * no parser error counts as critical, and ToString gives an empty string.
 */
using System;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers {
	public class XMIErrorHandler : XMLParserErrorHandler {

		public virtual void warning(XMIException exc) {
		}

		public virtual void error(XMIException exc) {
		}

		public virtual void fatalError(XMIException exc) {
		}

		public virtual bool isCritical(XMLParserError error) {
			return false;
		}

		private void inform(XMIException exc, int type) {
		}

		public override String ToString() {
			return "";
		}
	}
}
