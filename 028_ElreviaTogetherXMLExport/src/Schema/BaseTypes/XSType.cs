/*
 * Contract for schema values that render themselves as a string.
 */
using System;

namespace Elrevia.Together.XMLExport.Schema.BaseTypes
{
	public interface XSType {
		String asString();
	}
}
