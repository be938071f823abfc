/*
 * Stores interaction reference properties under view-specific names. The reference collection's
 * "@ViewType" selects "seq_" for "Sequence" and "col_" for any other value, including null. The
 * prefixed name is then passed to the base get, set, add and enumerate calls, so "Name" on a
 * Sequence view becomes "seq_Name".
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
	public class InteractionRefPropertyPerformer : PropertyPerformer
	{
		internal InteractionRefPropertyPerformer(string propName) : base(propName)
		{
		}
		
		protected override string GetValue(Element element, string propName)
		{
			string mapping = GetPrefix(element as Reference);			
			return base.GetValue(getElementForProperty(element), mapping + propName);
		}

		protected override Property SetValue(Element element, string propName, string propValue, Element template)
		{
			string mapping = GetPrefix(element as Reference);			
			return base.SetValue(getElementForProperty(element), mapping + propName, propValue, template);
		}

		protected override PropertyEnumeration Properties (Element element, string propName)
		{
			// A null property name falls back to this performer's PropertyName before the prefix
			// is added.
			string prop = propName == null ? PropertyName : propName;
			string mapping = GetPrefix(element as Reference);
			return base.Properties (element, mapping + prop);
		}

		protected override bool CanAddProperty(Element element, string propName, string propValue)
		{
			string mapping = GetPrefix(element as Reference);
			return base.CanAddProperty(getElementForProperty(element), mapping + propName, propValue);
		}

		protected override Property AddProperty(Element element, string propName, string propValue)
		{
			string mapping = GetPrefix(element as Reference);			
			return base.AddProperty(getElementForProperty(element), mapping + propName, propValue);
		}
		
		/// <summary>
		/// The string comparison with == also handles a null view type, which yields "col_".
		/// </summary>
		string GetPrefix(Reference reference)
		{
			string viewType = getDiagramViewType(reference);		
			return "Sequence" == viewType ? "seq_" : "col_";
		}
		
	    Element getElementForProperty(Element element)
	    {
            return element;
        }
		
		string getDiagramViewType(Reference objReference)
	    {
	    	// The element must be a Reference with a reference collection, since the "as" cast and
	    	// this call are used without null checks.
	    	ReferenceCollection refColl = objReference.getReferenceCollection();
	    	string viewType = ((PropertyMap) refColl).getPropertyValue("@ViewType");
	    	
	    	return viewType;
	    }
	}
}
