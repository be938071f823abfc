/*
 * Like AttributeInitialValueUpdater, stores the attribute's "body" as INITIAL_VALUE. First, in
 * values starting with "new", it rewrites "[]" to "()". It does not touch the TYPE property.
 */
namespace Elrevia.Together.XMIExchange.updaters
{
	using System;
	/// <summary> The importer inserts the '[]' instead of '()'. This update replaces '[]' with '()'.
	/// Set initialValue attribute of Attribute artifact.</summary>
	/// <since>Together 6.0</since>
	public class AttributeInitialValueUpdaterVB : XMIElementUpdaterBase
	{
		public override System.String getPriority()
		{
			return "1.4.2";
		}

		public override void  update(Elrevia.Together.XMIExchange.elements.XMIElement element, Elrevia.Together.XMIExchange.elements.XMIElement parent)
		{
			if (element != null && "xmi:attribute".Equals(element.getRegClass()))
			{
				Elrevia.Together.XMIExchange.elements.XMIAttribute attr = (Elrevia.Together.XMIExchange.elements.XMIAttribute) element;
				System.String val = attr.getAttributeValue("body");
				if (val != null)
				{
					Elrevia.Together.XMIExchange.util.Diagnostic.print("Set initial value to: \"" + val + "\"");
					int firstBrackets = val.IndexOf("[]");
					int firstQuote = val.IndexOf("\"");
					if (firstBrackets > - 1 && val.ToString().StartsWith("new"))
					{
						// Rewrites only when "[]" comes before the first quote or there is no
						// quote. For example, new X("[]") has its quote at index 6 and its
						// brackets at index 7, so it is kept. Once the rewrite applies, every "[]"
						// in the value is replaced.
						if (firstBrackets < firstQuote || firstQuote == - 1)
							val = val.Replace("[]", "()");
					}
					attr.setPropertyThrow(Elrevia.Together.XMIExchange.util.XMIPropertySet.INITIAL_VALUE, val);
				}
			}
		}
	}
}
