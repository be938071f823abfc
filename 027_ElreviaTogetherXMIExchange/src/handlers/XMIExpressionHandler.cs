/*
 * Creates an XMIExpression named by the handled tag and exposes it, its language and its body to
 * the handler that started it. Every child start tag returns this same handler, so nested tags are
 * handled here. The language and body getters return null until an element exists.
 */
using System;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers {
	// Class to handle the tagged body and language attribute of an XMI element
	public class XMIExpressionHandler : SimpleHandler {
		protected internal override XMIElement createXMIElement() {
			added=false;
			return new XMIExpression(getHandledTag());
		}

		public override XMLParserHandler startElement(String uri, String localName, String qName) {
			return this;
		}

		public virtual XMIExpression getXMIExpression() {
			return (XMIExpression) myXMIElement;
		}

		public virtual String getLanguage() {
			if (myXMIElement != null)
				return ((XMIExpression) myXMIElement).getLanguage();
			return null;
		}

		public virtual String getBody() {
			if (myXMIElement != null)
				return ((XMIExpression) myXMIElement).getBody();
			return null;
		}
	}
}
