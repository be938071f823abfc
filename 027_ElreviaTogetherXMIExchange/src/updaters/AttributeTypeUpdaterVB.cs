namespace Elrevia.Together.XMIExchange.updaters
{
	/// <summary> The importer inserts the '[]' instead of '()'. This update replaces '[]' with '()'.
	/// Sets the type attribute of Attribute artifact.</summary>
	/// <since>Together 6.0</since>
	public class AttributeTypeUpdaterVB : XMIElementUpdaterBase
	{
		public override System.String getPriority()
		{
			return "1.4.1";
		}

		/// <summary>
		/// As in AttributeTypeUpdater, the model element is checked first, and the result is
		/// not stored when it is "&lt;undefined&gt;".
		/// </summary>
		public override void  update(Elrevia.Together.XMIExchange.elements.XMIElement element, Elrevia.Together.XMIExchange.elements.XMIElement parent)
		{
			Elrevia.Together.XMIExchange.elements.XMIAttribute attr = (Elrevia.Together.XMIExchange.elements.XMIAttribute) element;
			System.String attTypeRaw = attr.getType();
			if (attr.getRwiElement() == null)
				return;
			System.String result = Elrevia.Together.XMIExchange.util.XMIImportUtils.getDataType(attTypeRaw, attr.getRwiElement());
			if ("<undefined>".Equals(result))
				return;
			// The test is > 0, so "[]" at position 0 is kept. Otherwise every occurrence is
			// replaced, for example "Integer[][]" becomes "Integer()()".
			if (result.IndexOf("[]") > 0)
				result = result.Replace("[]", "()");
			attr.setPropertyThrow(Elrevia.Together.XMIExchange.util.XMIPropertySet.TYPE, result);
		}
	}
}
