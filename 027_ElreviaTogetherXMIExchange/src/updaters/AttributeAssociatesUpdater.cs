/*
 * During XMI import, copies an "associates" tagged value onto the model element it references. The
 * reference is resolved to a model entity, the value is passed through Renamer.getNewFqn, and the
 * result is stored as the ASSOCIATES property. Tagged values with any other tag are ignored.
 */
namespace Elrevia.Together.XMIExchange.updaters
{
	/// <summary>Sets the associates property of the referenced element from the "associates" tagged value of XMI import file.</summary>
	/// <since>Together 6.0</since>
	public class AttributeAssociatesUpdater : XMIElementUpdaterBase
	{
		public override void update(Elrevia.Together.XMIExchange.elements.XMIElement element, Elrevia.Together.XMIExchange.elements.XMIElement parent)
		{
			// An element that is not an XMITaggedValue makes this cast throw, and updateElements
			// reports that as an unknown error.
			Elrevia.Together.XMIExchange.elements.XMITaggedValue taggedVal = (Elrevia.Together.XMIExchange.elements.XMITaggedValue)element;
			if ("associates".Equals(taggedVal.getTag()))
			{
				System.String xmiRef = taggedVal.getReference();
				Elrevia.Together.OpenAPI3.Model.Elements.Entity rwiEl = Elrevia.Together.XMIExchange.util.XMIImportUtils.getRwiElement(xmiRef);
				System.String value = taggedVal.getValue();
				// Nothing is set when the reference does not resolve or the value is missing.
				if (rwiEl != null && value != null)
				{
					System.String val = Elrevia.Together.XMIExchange.util.Renamer.getNewFqn(value);
					Elrevia.Together.XMIExchange.util.XMIImportUtils.setPropertyThrow(rwiEl, Elrevia.Together.XMIExchange.util.XMIPropertySet.ASSOCIATES, val);
				}
			}
		}
	}
}
